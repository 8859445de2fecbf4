// Stand-in for the rest of the PureMVC framework, written from its callers for this project
// (own code, not recalled from PureMVC's published source).
using System.Collections.Generic;

namespace PureMVC.Interfaces
{
    /// <summary>
    /// A named view mediator that receives the notifications it lists.
    /// </summary>
    public interface IMediator
    {
        string MediatorName { get; }

        IList<string> ListNotificationInterests();

        void HandleNotification(INotification notification);

        void OnRegister();

        void OnRemove();
    }
}
