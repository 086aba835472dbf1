using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers
{
    /// <summary>
    /// Manager class for listening to the WFLifeCycle ConfigUserGroupAttached event
    /// </summary>
    public class LifeCycleConfigUserGroupAttachedEventManager : WeakEventManager
    {
        /// <summary>
        /// Constructor
        /// </summary>
        private LifeCycleConfigUserGroupAttachedEventManager()
        {
            // The typed handler is needed to subscribe to the generic event. Its arguments reach
            // listeners as EventArgs and must be cast back to RepositoryItemEventArgs<UserGroup>.
            // Delivery runs synchronously on this manager's dispatcher thread.
            _handler = new EventHandler<RepositoryItemEventArgs<UserGroup>>((s, a) => Dispatcher.Invoke(new Action<object, EventArgs>((s2, a2) => CurrentManager.DeliverEvent(s2, a2)), s, a));
        }

        /// <summary>
        /// Get the current instance of LifeCycleConfigUserGroupAttachedEventManager
        /// </summary>
        /// <returns>The instance of LifeCycleConfigUserGroupAttachedEventManager</returns>
        public static LifeCycleConfigUserGroupAttachedEventManager CurrentManager
        {
            get
            {
                // The per-type manager is created lazily and registered, so every caller shares
                // one listener table.
                if (!(GetCurrentManager(typeof(LifeCycleConfigUserGroupAttachedEventManager)) is LifeCycleConfigUserGroupAttachedEventManager manager))
                {
                    manager = new LifeCycleConfigUserGroupAttachedEventManager();
                    SetCurrentManager(typeof(LifeCycleConfigUserGroupAttachedEventManager), manager);
                }
                return manager;
            }
        }

        /// <summary>
        /// Listen to the event
        /// </summary>
        /// <param name="item">The WFLifeCycle whose ConfigUserGroupAttached event is being listened to</param>
        /// <param name="listener">The listener to listen to the event with</param>
        public static void AddListener(WFLifeCycle item, IWeakEventListener listener)
        {
            // Only WFLifeCycle sources are accepted. The cast in StartListening relies on that,
            // since a source of another type would make it throw.
            CurrentManager.ProtectedAddListener(item, listener);
        }

        /// <summary>
        /// Remove listener from the event
        /// </summary>
        /// <param name="item">The WFLifeCycle whose ConfigUserGroupAttached event is being listened to</param>
        /// <param name="listener">The listener to remove</param>
        public static void RemoveListener(WFLifeCycle item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(item, listener);
        }

        /// <summary>
        /// Start listening
        /// </summary>
        /// <param name="source">The source item beginning to listen</param>
        protected override void StartListening(object source)
        {
            ((WFLifeCycle)source).ConfigUserGroupAttached += _handler;
        }

        /// <summary>
        /// Stop listening
        /// </summary>
        /// <param name="source">The source item stopping listening</param>
        protected override void StopListening(object source)
        {
            ((WFLifeCycle)source).ConfigUserGroupAttached -= _handler;
        }

        /// <summary>
        /// One delegate instance is shared by every source, so that -= removes the same delegate
        /// that += added.
        /// </summary>
        private readonly EventHandler<RepositoryItemEventArgs<UserGroup>> _handler;
    }
}
