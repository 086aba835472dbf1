using Meldanix.Configuration.Repository.Items.Helpers;
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers
{
    /// <summary>
    /// Manager class for listening to the LoadBalanceBase LoadBalanceMembersChanged event
    /// </summary>
    public class LoadBalanceMembersChangedEventManager : WeakEventManager
    {
        /// <summary>
        /// Constructor
        /// </summary>
        private LoadBalanceMembersChangedEventManager()
        {
            // Delivery is direct, on the raising thread, with no dispatcher hand-off, so listeners
            // must not assume they run on the UI thread.
            _handler = new EventHandler((s, a) => CurrentManager.DeliverEvent(s, a));
        }

        /// <summary>
        /// Get the current instance of LoadBalanceMembersChangedEventManager
        /// </summary>
        /// <returns>The instance of LoadBalanceMembersChangedEventManager</returns>
        public static LoadBalanceMembersChangedEventManager CurrentManager
        {
            get
            {
                // The per-type manager is created on first use and registered, so every caller
                // shares one listener table.
                if (!(GetCurrentManager(typeof(LoadBalanceMembersChangedEventManager)) is LoadBalanceMembersChangedEventManager manager))
                {
                    manager = new LoadBalanceMembersChangedEventManager();
                    SetCurrentManager(typeof(LoadBalanceMembersChangedEventManager), manager);
                }
                return manager;
            }
        }

        /// <summary>
        /// Listen to the event
        /// </summary>
        /// <param name="item">The LoadBalanceBase whose LoadBalanceMembersChanged event is being listened to</param>
        /// <param name="listener">The listener to listen to the event with</param>
        public static void AddListener(LoadBalanceBase item, IWeakEventListener listener)
        {
            // The source is held weakly. StartListening runs only when the first listener for this
            // source is added.
            CurrentManager.ProtectedAddListener(item, listener);
        }

        /// <summary>
        /// Remove listener from the event
        /// </summary>
        /// <param name="item">The LoadBalanceBase whose LoadBalanceMembersChanged event is being listened to</param>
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
            ((LoadBalanceBase)source).LoadBalanceMembersChanged += _handler;
        }

        /// <summary>
        /// Stop listening
        /// </summary>
        /// <param name="source">The source item stopping listening</param>
        protected override void StopListening(object source)
        {
            ((LoadBalanceBase)source).LoadBalanceMembersChanged -= _handler;
        }

        /// <summary>
        /// One delegate instance is shared by every source, so that -= removes the same delegate
        /// that += added.
        /// </summary>
        private readonly EventHandler _handler;
    }
}
