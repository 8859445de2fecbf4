// Stand-in for the rest of the PureMVC framework, written from its callers for this project
// (own code, not recalled from PureMVC's published source).
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    /// <summary>
    /// A plain notification: name, body and type as given.
    /// </summary>
    public class Notification : INotification
    {
        private readonly string m_name;
        private readonly object m_body;
        private readonly string m_type;

        public Notification(string name, object body, string type)
        {
            m_name = name;
            m_body = body;
            m_type = type;
        }

        public string Name
        {
            get { return m_name; }
        }

        public object Body
        {
            get { return m_body; }
        }

        public string Type
        {
            get { return m_type; }
        }
    }
}
