using Meldanix.Configuration.Repository.Items.Helpers;
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers
{
    /// <summary>
    /// Manager class for listening to the LoadBalanceBase RolesChanged event
    /// </summary>
    public class LoadBalanceRolesChangedEventManager : WeakEventManager
    {
        /// <summary>
        /// Constructor
        /// </summary>
        private LoadBalanceRolesChangedEventManager()
        {
            // Delivery is direct, on the raising thread, with no dispatcher hand-off. Listeners
            // that touch the UI must marshal for themselves.
            _handler = new EventHandler((s, a) => CurrentManager.DeliverEvent(s, a));
        }

        /// <summary>
        /// Get the current instance of LoadBalanceRolesChangedEventManager
        /// </summary>
        /// <returns>The instance of LoadBalanceRolesChangedEventManager</returns>
        public static LoadBalanceRolesChangedEventManager CurrentManager
        {
            get
            {
                // The per-type manager is created lazily and registered, so every caller shares
                // one listener table.
                if (!(GetCurrentManager(typeof(LoadBalanceRolesChangedEventManager)) is LoadBalanceRolesChangedEventManager manager))
                {
                    manager = new LoadBalanceRolesChangedEventManager();
                    SetCurrentManager(typeof(LoadBalanceRolesChangedEventManager), manager);
                }
                return manager;
            }
        }

        /// <summary>
        /// Listen to the event
        /// </summary>
        /// <param name="item">The LoadBalanceBase whose RolesChanged event is being listened to</param>
        /// <param name="listener">The listener to listen to the event with</param>
        public static void AddListener(LoadBalanceBase item, IWeakEventListener listener)
        {
            // The source is held weakly. Adding the first listener for this source triggers
            // StartListening.
            CurrentManager.ProtectedAddListener(item, listener);
        }
        /// <summary>
        /// Remove listener from the event
        /// </summary>
        /// <param name="item">The LoadBalanceBase whose RolesChanged event is being listened to</param>
        /// <param name="listener">The listener to remove</param>
        public static void RemoveListener(LoadBalanceBase item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(item, listener);
        }

        /// <summary>
        /// Start listening
        /// </summary>
        /// <param name="source">The source item beginning to listen</param>
        protected override void StartListening(object source)
        {
            ((LoadBalanceBase)source).RolesChanged += _handler;
        }

        /// <summary>
        /// Stop listening
        /// </summary>
        /// <param name="source">The source item stopping listening</param>
        protected override void StopListening(object source)
        {
            ((LoadBalanceBase)source).RolesChanged -= _handler;
        }

        /// <summary>
        /// One delegate instance is shared by every source, so that unsubscription matches the
        /// subscription exactly.
        /// </summary>
        private readonly EventHandler _handler;
    }
}
