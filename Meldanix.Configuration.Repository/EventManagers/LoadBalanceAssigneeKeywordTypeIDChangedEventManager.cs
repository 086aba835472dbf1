using Meldanix.Configuration.Repository.Items.Helpers;
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers
{
    /// <summary>
    /// Manager class for listening to the LoadBalanceBase AssigneeKeywordTypeIDChanged event
    /// </summary>
    public class LoadBalanceAssigneeKeywordTypeIDChangedEventManager : WeakEventManager
    {
        /// <summary>
        /// Constructor
        /// </summary>
        private LoadBalanceAssigneeKeywordTypeIDChangedEventManager()
        {
            // Delivery is direct, on whatever thread raises the event, with no dispatcher
            // hand-off. Listeners that touch the UI must marshal for themselves.
            _handler = new EventHandler((s, a) => CurrentManager.DeliverEvent(s, a));
        }

        /// <summary>
        /// Get the current instance of LoadBalanceAssigneeKeywordTypeIDChangedEventManager
        /// </summary>
        /// <returns>The instance of LoadBalanceAssigneeKeywordTypeIDChangedEventManager</returns>
        public static LoadBalanceAssigneeKeywordTypeIDChangedEventManager CurrentManager
        {
            get
            {
                // The per-type manager is created on first use and registered, so every caller
                // shares one listener table.
                if (!(GetCurrentManager(typeof(LoadBalanceAssigneeKeywordTypeIDChangedEventManager)) is LoadBalanceAssigneeKeywordTypeIDChangedEventManager manager))
                {
                    manager = new LoadBalanceAssigneeKeywordTypeIDChangedEventManager();
                    SetCurrentManager(typeof(LoadBalanceAssigneeKeywordTypeIDChangedEventManager), manager);
                }
                return manager;
            }
        }

        /// <summary>
        /// Listen to the event
        /// </summary>
        /// <param name="item">The LoadBalanceBase whose AssigneeKeywordTypeIDChanged event is being listened to</param>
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
        /// <param name="item">The LoadBalanceBase whose AssigneeKeywordTypeIDChanged event is being listened to</param>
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
            ((LoadBalanceBase)source).AssigneeKeywordTypeIDChanged += _handler;
        }

        /// <summary>
        /// Stop listening
        /// </summary>
        /// <param name="source">The source item stopping listening</param>
        protected override void StopListening(object source)
        {
            ((LoadBalanceBase)source).AssigneeKeywordTypeIDChanged -= _handler;
        }

        /// <summary>
        /// One delegate instance is shared by every source, so that -= removes the same delegate
        /// that += added.
        /// </summary>
        private readonly EventHandler _handler;
    }
}
