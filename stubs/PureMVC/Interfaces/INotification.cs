// Stand-in for the rest of the PureMVC framework, written from its callers for this project
// (own code, not recalled from PureMVC's published source).
namespace PureMVC.Interfaces
{
    /// <summary>
    /// A message sent through the facade: a name, an optional body and an optional type.
    /// </summary>
    public interface INotification
    {
        string Name { get; }

        object Body { get; }

        string Type { get; }
    }
}
