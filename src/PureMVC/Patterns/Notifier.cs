using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    /// <summary>
    /// A base <c>INotifier</c> implementation.
    /// </summary>
    /// <remarks>
    /// <c>MacroCommand, Command, Mediator</c> and <c>Proxy</c> 
    /// all have a need to send <c>Notifications</c>.
    /// 	
    /// The <c>INotifier</c> interface provides a common method called 
    /// <c>SendNotification</c> that relieves implementation code of 
    /// the necessity to actually construct <c>Notifications</c>.
    /// 	
    /// The <c>Notifier</c> class, which all of the above mentioned classes 
    /// extend, also provides an initialized reference to the <c>Facade</c>
    /// Singleton, which is required for the convenience method 
    /// for sending <c>Notifications</c>, but also eases implementation as these 
    /// classes have frequent <c>Facade</c> interactions and usually require 
    /// access to the facade anyway.	
    /// 
    /// In the MultitonMVC framework, since you now have the ability constuct an 
    /// indepent <c>Facade</c>, you will still need to provide some constructor 
    /// overrides that take an arbitrary <c>IFacade</c> instance or an multiton 
    /// key to initialize the <c>Notifier</c> to a specific facade.
    /// </remarks>
    /// <seealso cref="Proxy"/>
    /// <seealso cref="SimpleCommand"/>
    /// <seealso cref="Mediator"/>
    public class Notifier : INotifier
    {
        /// <summary>
        /// Local reference to the Facade Singleton
        /// </summary>
        protected IFacade Facade
        {
            // The facade is read once, when this object is constructed. All three SendNotification
            // overloads forward to that same reference.
            get { return m_facade; }
        }

        // Local reference to the Facade Singleton 
        IFacade m_facade = PureMVC.Patterns.Facade.Instance;

        /// <summary>
        /// Send a notification
        /// </summary>
        /// <param name="notificationName">The name of the notification to send.</param>
        public virtual void SendNotification(string notificationName)
        {
            // Sends with no body and no type.
            m_facade.SendNotification(notificationName);
        }

        /// <summary>
        ///  Send a notification.
        /// </summary>
        /// <remarks>
        /// A new <c>Notification</c> is created and sent.
        /// </remarks>
        /// <param name="notificationName">This Notification name.</param>
        /// <param name="body">The Notification body.</param>
        public virtual void SendNotification(string notificationName, object body)
        {
            // Sends with a body and no type.
            m_facade.SendNotification(notificationName, body);
        }

        /// <summary>
        ///  Send a notification.
        /// </summary>
        /// <remarks>
        /// A new <c>Notification</c> is created and sent.
        /// </remarks>
        /// <param name="notificationName">This Notification name.</param>
        /// <param name="body">The Notification body.</param>
        /// <param name="type">The Notification type.</param>
        public virtual void SendNotification(string notificationName, object body, string type)
        {
            // Body and type are passed through unchanged, either may be null.
            m_facade.SendNotification(notificationName, body, type);
        }
    }
}
