// Stand-in for the rest of the PureMVC framework, written from its callers for this project
// (own code, not recalled from PureMVC's published source).
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    /// <summary>
    /// Base mediator: a name, the view component it looks after, and overridable hooks. By default
    /// it lists no notifications and ignores any it gets.
    /// </summary>
    public class Mediator : Notifier, IMediator
    {
        protected string m_mediatorName;
        protected object m_viewComponent;

        public Mediator(string mediatorName, object viewComponent)
        {
            m_mediatorName = mediatorName;
            m_viewComponent = viewComponent;
        }

        public virtual string MediatorName
        {
            get { return m_mediatorName; }
        }

        public virtual object ViewComponent
        {
            get { return m_viewComponent; }
        }

        public virtual IList<string> ListNotificationInterests()
        {
            return new List<string>();
        }

        public virtual void HandleNotification(INotification notification)
        {
        }

        public virtual void OnRegister()
        {
        }

        public virtual void OnRemove()
        {
        }
    }
}
