/*
 * Forwards a WFQueue's UserGroupDetached event, which carries RepositoryItemEventArgs<UserGroup>,
 * to weakly referenced listeners on the manager's dispatcher thread. The base class attaches the
 * typed _handler to a queue when it gains its first listener and detaches it when none remain.
 * Each raise is handed to Dispatcher.Invoke and then to DeliverEvent, blocking the raising thread
 * until the listeners finish.
 */
using System;
using System.Windows;

using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class QueueUserGroupDetachedEventManager : WeakEventManager
    {
        private QueueUserGroupDetachedEventManager()
        {
            this._handler = delegate(object s, RepositoryItemEventArgs<UserGroup> a)
            {
                // The typed arguments pass through the object array into a delegate whose
                // parameter is EventArgs, and DeliverEvent hands them on as they are, so listeners
                // can cast them back to RepositoryItemEventArgs<UserGroup>.
                base.Dispatcher.Invoke(
                    new Action<object, EventArgs>(delegate(object s2, EventArgs a2)
                    {
                        CurrentManager.DeliverEvent(s2, a2);
                    }),
                    new object[] { s, a }
                    );
            };
        }

        public static QueueUserGroupDetachedEventManager CurrentManager
        {
            get
            {
                QueueUserGroupDetachedEventManager manager = GetCurrentManager(typeof(QueueUserGroupDetachedEventManager)) as QueueUserGroupDetachedEventManager;
                if (manager == null)
                {
                    manager = new QueueUserGroupDetachedEventManager();
                    WeakEventManager.SetCurrentManager(typeof(QueueUserGroupDetachedEventManager), manager);
                }
                return manager;
            }
        }

        public static void AddListener( WFQueue item, IWeakEventListener listener )
        {
            CurrentManager.ProtectedAddListener( item, listener );
        }

        public static void RemoveListener( WFQueue item, IWeakEventListener listener )
        {
            CurrentManager.ProtectedRemoveListener( item, listener );
        }

        protected override void StartListening( object source )
        {
            ( (WFQueue)( source ) ).UserGroupDetached += this._handler;
        }

        protected override void StopListening( object source )
        {
            ( (WFQueue)( source ) ).UserGroupDetached -= this._handler;
        }

        /// <summary>
        /// The generic handler type matches the queue's event signature.
        /// </summary>
        private EventHandler<RepositoryItemEventArgs<UserGroup>> _handler;
    }
}
