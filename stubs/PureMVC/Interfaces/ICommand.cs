// Stand-in for the rest of the PureMVC framework, written from its callers for this project
// (own code, not recalled from PureMVC's published source).
namespace PureMVC.Interfaces
{
    /// <summary>
    /// A command that handles a notification.
    /// </summary>
    public interface ICommand
    {
        void Execute(INotification notification);
    }
}
