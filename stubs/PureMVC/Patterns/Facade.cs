// Stand-in for the rest of the PureMVC framework, written from its callers for this project
// (own code, not recalled from PureMVC's published source).
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    /// <summary>
    /// The facade singleton. It keeps the registered mediators and proxies by name and delivers
    /// each sent notification to every mediator that listed its name.
    /// </summary>
    public class Facade : IFacade
    {
        /// <summary>
        /// The one facade. A subclass sets it to its own instance; otherwise Instance makes a plain
        /// Facade on first use.
        /// </summary>
        protected static IFacade m_instance;

        private readonly Dictionary<string, IMediator> m_mediators = new Dictionary<string, IMediator>();
        // Notification name to the mediators interested in it, in registration order.
        private readonly Dictionary<string, List<IMediator>> m_interests = new Dictionary<string, List<IMediator>>();
        private readonly Dictionary<string, IProxy> m_proxies = new Dictionary<string, IProxy>();

        public static IFacade Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new Facade();
                }
                return m_instance;
            }
        }

        protected Facade()
        {
            InitializeFacade();
        }

        protected virtual void InitializeFacade()
        {
            InitializeController();
        }

        protected virtual void InitializeController()
        {
        }

        /// <summary>
        /// Registers the mediator under its name for each notification it lists, then calls its
        /// OnRegister. A null mediator, or a name already registered, is ignored.
        /// </summary>
        public virtual void RegisterMediator(IMediator mediator)
        {
            if (mediator == null || mediator.MediatorName == null || m_mediators.ContainsKey(mediator.MediatorName))
            {
                return;
            }
            m_mediators[mediator.MediatorName] = mediator;

            IList<string> interests = mediator.ListNotificationInterests();
            if (interests != null)
            {
                foreach (string name in interests)
                {
                    if (name == null)
                    {
                        continue;
                    }
                    List<IMediator> list;
                    if (!m_interests.TryGetValue(name, out list))
                    {
                        list = new List<IMediator>();
                        m_interests[name] = list;
                    }
                    if (!list.Contains(mediator))
                    {
                        list.Add(mediator);
                    }
                }
            }

            mediator.OnRegister();
        }

        public virtual IMediator RetrieveMediator(string mediatorName)
        {
            IMediator mediator;
            if (mediatorName != null && m_mediators.TryGetValue(mediatorName, out mediator))
            {
                return mediator;
            }
            return null;
        }

        /// <summary>
        /// Removes the mediator registered under the name, drops it from every notification it
        /// listed and calls its OnRemove. Returns the removed mediator, or null for an unknown or
        /// null name.
        /// </summary>
        public virtual IMediator RemoveMediator(string mediatorName)
        {
            IMediator mediator = RetrieveMediator(mediatorName);
            if (mediator == null)
            {
                return null;
            }
            m_mediators.Remove(mediatorName);

            List<string> emptied = new List<string>();
            foreach (KeyValuePair<string, List<IMediator>> pair in m_interests)
            {
                pair.Value.Remove(mediator);
                if (pair.Value.Count == 0)
                {
                    emptied.Add(pair.Key);
                }
            }
            foreach (string name in emptied)
            {
                m_interests.Remove(name);
            }

            mediator.OnRemove();
            return mediator;
        }

        /// <summary>
        /// Registers the proxy under its name, replacing any earlier one, and calls its OnRegister.
        /// </summary>
        public virtual void RegisterProxy(IProxy proxy)
        {
            if (proxy == null || proxy.ProxyName == null)
            {
                return;
            }
            m_proxies[proxy.ProxyName] = proxy;
            proxy.OnRegister();
        }

        public virtual IProxy RetrieveProxy(string proxyName)
        {
            IProxy proxy;
            if (proxyName != null && m_proxies.TryGetValue(proxyName, out proxy))
            {
                return proxy;
            }
            return null;
        }

        public virtual void SendNotification(string notificationName)
        {
            SendNotification(notificationName, null, null);
        }

        public virtual void SendNotification(string notificationName, object body)
        {
            SendNotification(notificationName, body, null);
        }

        /// <summary>
        /// Builds a Notification and hands it to every mediator interested in its name. The list
        /// is copied first, so a handler may register or remove mediators.
        /// </summary>
        public virtual void SendNotification(string notificationName, object body, string type)
        {
            List<IMediator> list;
            if (notificationName == null || !m_interests.TryGetValue(notificationName, out list))
            {
                return;
            }
            INotification notification = new Notification(notificationName, body, type);
            foreach (IMediator mediator in list.ToArray())
            {
                mediator.HandleNotification(notification);
            }
        }
    }
}
