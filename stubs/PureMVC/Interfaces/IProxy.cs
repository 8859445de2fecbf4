// Stand-in for the rest of the PureMVC framework, written from its callers for this project
// (own code, not recalled from PureMVC's published source).
namespace PureMVC.Interfaces
{
    /// <summary>
    /// A named holder of model data, registered with the facade.
    /// </summary>
    public interface IProxy
    {
        string ProxyName { get; }

        void OnRegister();
    }
}
