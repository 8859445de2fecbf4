using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    /// <summary>
    /// A base <c>IProxy</c> implementation.
    /// </summary>
    /// <remarks>
    /// In PureMVC, <c>Proxy</c> classes are used to manage parts of the application's
    /// data model.
    /// 
    /// A <c>Proxy</c> will usually
    /// also have methods to <i>send/recieve</i> data to/from
    /// remote sources.
    /// 
    /// When  <c>Proxy</c> instances are
    /// registered with the <c>Model</c>, they take on the role
    /// of <i>Service</i> stubs.
    /// 
    /// <P>Define an  method to retrieve the remote
    /// data and <c>sendNotification</c> when the results are
    /// available, passing the result as the <c>body</c> of the
    /// <c>Notification</c>. You may also have the "event
    /// handler" within the
    /// <c>Proxy</c> populate a property on itself with
    /// the results, that way, any object having a reference to the <c>Proxy</c> can
    /// introspect it to retirieve the result.</P>
    /// 
    /// An easy convention to follow is to name the <c>Notification</c>
    /// the same as the remote method you are hitting, and sending the result object
    /// as the payload. Follow this convention and your code reads
    /// as self-documenting, i.e. <c>SendNotification( "FetchProducts", products"");</c>
    /// this lets the rest of the application
    /// know what method the response has come from and that the
    /// results are contained within a list of products.</P>
    /// 
    /// The best practice is that the <c>Command</c>> that
    /// call the remote methods (via interfaces provided by the <c>Proxy</c> base class) to
    /// subsequent local operations. In this fashion, the service
    /// methods return quickly, as opposed to blocking until
    /// all network and processing activities have completed.</P>
    /// </remarks>
    public class Proxy : Notifier, IProxy
    {
        /// <summary>
        /// Default name of the <c>Proxy</c>
        /// </summary>
        public static string NAME = "Proxy";

        /// <summary>
        /// The name of this <c>Proxy</c> instance.
        /// </summary>
        /// <remarks>
        /// <c>Proxy</c> has a convenience method to return this
        /// value <c>getProxyName</c> rather than reference this
        /// property directly.
        /// </remarks>
        protected string m_proxyName; // The name of this proxy

        /// <summary>
        /// The data object constained by this <c>Proxy</c>
        /// </summary>
        /// <remarks>
        /// Proxy has data manipulation methods that operate on
        /// this object, but if you wish to spcialize <c>Proxy</c>
        /// to be typesafe this is how you would get a reference
        /// to your various data objects.
        /// </remarks>
        protected object m_data; // The data object

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public Proxy()
            : this(NAME, null)
        {
        }

        /// <summary> 
        /// Constructor 
        /// </summary> 
        /// <param name="proxyName">The name of the <c>Proxy</c></param> 
        public Proxy(string proxyName)
            : this(proxyName, null)
        {
        }

        /// <summary> 
        /// Constructor 
        /// </summary> 
        /// <param name="proxyName">The name of the <c>Proxy</c></param> 
        /// <param name="data">An initial data payload</param> 
        public Proxy(string proxyName, object data)
        {
            // A null name falls back to NAME, so every unnamed proxy shares that name. NAME is a
            // mutable static, read at construction time.
            m_proxyName = (proxyName != null) ? proxyName : Proxy.NAME;
            // Null data leaves m_data at its default null, so passing null is the same as omitting
            // it.
            if (data != null)
            {
                m_data = data;
            }
        }
        #endregion

        #region IProxy Implementation
        /// <summary> 
        /// Called by the <c>Model</c> when the <c>Proxy</c> is registered 
        /// </summary> 
        public virtual void OnRegister()
        {
        }

        /// <summary> 
        /// Called by the <c>Model</c> when the <c>Proxy</c> is removed 
        /// </summary> 
        public virtual void OnRemove()
        {
        }

        /// <summary> 
        /// Get the proxyName </summary> 
        public virtual string ProxyName
        {
            // The name is fixed after construction. There is no setter.
            get { return m_proxyName; }
        }

        /// <summary> 
        /// Get or set the data object </summary> 
        public virtual object Data
        {
            get { return m_data; }
            // Replacing Data sends no notification. Observers must be told separately.
            set { m_data = value; }
        }
        #endregion
    }
}
