using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers
{
    /// <summary>
    /// Manager class for listening to the IUserGroupAccess UserGroupAttached event
    /// </summary>
    public class IUserGroupAccessUserGroupAttachedEventManager : WeakEventManager
    {
        /// <summary>
        /// Constructor
        /// </summary>
        private IUserGroupAccessUserGroupAttachedEventManager()
        {
            // The typed handler is needed to subscribe to a generic event. Its arguments are
            // passed on to DeliverEvent as plain EventArgs, so listeners must cast them back to
            // RepositoryItemEventArgs<UserGroup>. Delivery runs synchronously on this manager's
            // dispatcher thread.
            _handler = new EventHandler<RepositoryItemEventArgs<UserGroup>>((s, a) => Dispatcher.Invoke(new Action<object, EventArgs>((s2, a2) => CurrentManager.DeliverEvent(s2, a2)), s, a));
        }

        /// <summary>
        /// Get the current instance of IUserGroupAccessUserGroupAttachedEventManager
        /// </summary>
        /// <returns>The instance of IUserGroupAccessUserGroupAttachedEventManager</returns>
        public static IUserGroupAccessUserGroupAttachedEventManager CurrentManager
        {
            get
            {
                // The per-type manager is created lazily and registered, so that attach and detach
                // listeners keep separate tables, one per manager type.
                if (!(GetCurrentManager(typeof(IUserGroupAccessUserGroupAttachedEventManager)) is IUserGroupAccessUserGroupAttachedEventManager manager))
                {
                    manager = new IUserGroupAccessUserGroupAttachedEventManager();
                    SetCurrentManager(typeof(IUserGroupAccessUserGroupAttachedEventManager), manager);
                }
                return manager;
            }
        }

        /// <summary>
        /// Listen to the event
        /// </summary>
        /// <param name="item">The IUserGroupAccess whose UserGroupAttached event is being listened to</param>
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
        /// <param name="item">The IUserGroupAccess whose UserGroupAttached event is being listened to</param>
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
            ((IUserGroupAccess)source).UserGroupAttached += _handler;
        }

        /// <summary>
        /// Stop listening
        /// </summary>
        /// <param name="source">The source item stopping listening</param>
        protected override void StopListening(object source)
        {
            ((IUserGroupAccess)source).UserGroupAttached -= _handler;
        }

        /// <summary>
        /// One delegate instance is shared by every source, so that unsubscription matches the
        /// subscription exactly.
        /// </summary>
        private readonly EventHandler<RepositoryItemEventArgs<UserGroup>> _handler;
    }
}
