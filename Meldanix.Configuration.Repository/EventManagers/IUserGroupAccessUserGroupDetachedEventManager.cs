using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers
{
    /// <summary>
    /// Manager class for listening to the IUserGroupAccess UserGroupDetached event
    /// </summary>
    public class IUserGroupAccessUserGroupDetachedEventManager : WeakEventManager
    {
        /// <summary>
        /// Constructor
        /// </summary>
        private IUserGroupAccessUserGroupDetachedEventManager()
        {
            // The typed handler is needed to subscribe to the generic Detached event. Its
            // arguments reach listeners as EventArgs and must be cast back. Delivery runs
            // synchronously on this manager's dispatcher thread.
            _handler = new EventHandler<RepositoryItemEventArgs<UserGroup>>((s, a) => Dispatcher.Invoke(new Action<object, EventArgs>((s2, a2) => CurrentManager.DeliverEvent(s2, a2)), s, a));
        }

        /// <summary>
        /// Get the current instance of IUserGroupAccessUserGroupDetachedEventManager
        /// </summary>
        /// <returns>The instance of IUserGroupAccessUserGroupDetachedEventManager</returns>
        public static IUserGroupAccessUserGroupDetachedEventManager CurrentManager
        {
            get
            {
                // The per-type manager is created lazily and registered, so every caller shares
                // one listener table.
                if (!(GetCurrentManager(typeof(IUserGroupAccessUserGroupDetachedEventManager)) is IUserGroupAccessUserGroupDetachedEventManager manager))
                {
                    manager = new IUserGroupAccessUserGroupDetachedEventManager();
                    SetCurrentManager(typeof(IUserGroupAccessUserGroupDetachedEventManager), manager);
                }
                return manager;
            }
        }

        /// <summary>
        /// Listen to the event
        /// </summary>
        /// <param name="item">The IUserGroupAccess whose UserGroupDetached event is being listened to</param>
        /// <param name="listener">The listener to listen to the event with</param>
        public static void AddListener(IUserGroupAccess item, IWeakEventListener listener)
        {
            // The source is held weakly. StartListening runs only when the first listener for this
            // source is added.
            CurrentManager.ProtectedAddListener(item, listener);
        }

        /// <summary>
        /// Remove listener from the event
        /// </summary>
        /// <param name="item">The IUserGroupAccess whose UserGroupDetached event is being listened to</param>
        /// <param name="listener">The listener to remove</param>
        public static void RemoveListener(IUserGroupAccess item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(item, listener);
        }

        /// <summary>
        /// Start listening
        /// </summary>
        /// <param name="source">The source item beginning to listen</param>
        protected override void StartListening(object source)
        {
            ((IUserGroupAccess)source).UserGroupDetached += _handler;
        }

        /// <summary>
        /// Stop listening
        /// </summary>
        /// <param name="source">The source item stopping listening</param>
        protected override void StopListening(object source)
        {
            ((IUserGroupAccess)source).UserGroupDetached -= _handler;
        }

        /// <summary>
        /// One delegate instance is shared by every source, so that -= removes the same delegate
        /// that += added.
        /// </summary>
        private readonly EventHandler<RepositoryItemEventArgs<UserGroup>> _handler;
    }
}
