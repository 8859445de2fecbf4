using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    /// <summary>
    /// A base <c>ICommand</c> implementation.
    /// </summary>
    /// <remarks>
    /// Your subclass should override the <c>execute</c>
    /// method where your business logic will handle the <c>INotification</c>
    /// </remarks>
    public class SimpleCommand : Notifier, ICommand
    {
        #region ICommand implementation
        /// <summary>
        /// Fulfill the use-case initiated by the given <c>INotification</c>
        /// </summary>
        /// <remarks>
        /// In the Command Pattern, an application use-case typically
        /// begins with some user action, which results in an <c>INotification</c> being broadcast, which
        /// is handled by business logic in the <c>execute</c> method of an
        /// <c>ICommand</c>
        /// </remarks>
        /// <param name="notification">The <c>INotification</c> to handle.</param>
        public virtual void Execute(INotification notification)
        {
        }
        #endregion
    }
}
