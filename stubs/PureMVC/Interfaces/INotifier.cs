// Stand-in for the rest of the PureMVC framework, written from its callers for this project
// (own code, not recalled from PureMVC's published source).
namespace PureMVC.Interfaces
{
    /// <summary>
    /// Something that can send notifications through the facade.
    /// </summary>
    public interface INotifier
    {
        void SendNotification(string notificationName);

        void SendNotification(string notificationName, object body);

        void SendNotification(string notificationName, object body, string type);
    }
}
