// Stand-in for the rest of the PureMVC framework, written from its callers for this project
// (own code, not recalled from PureMVC's published source).
namespace PureMVC.Interfaces
{
    /// <summary>
    /// The single entry point that holds the mediators and proxies and delivers notifications.
    /// </summary>
    public interface IFacade : INotifier
    {
        void RegisterMediator(IMediator mediator);

        IMediator RetrieveMediator(string mediatorName);

        IMediator RemoveMediator(string mediatorName);

        void RegisterProxy(IProxy proxy);

        IProxy RetrieveProxy(string proxyName);
    }
}
