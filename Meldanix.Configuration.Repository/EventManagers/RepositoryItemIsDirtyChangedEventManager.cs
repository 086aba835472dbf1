/*
 * Passes a RepositoryItem's IsDirtyChanged event to weakly referenced listeners by queuing
 * delivery on the manager's dispatcher thread. The base class subscribes _handler when an item
 * gets its first listener and unsubscribes it when the last one leaves. Each raise is posted with
 * BeginInvoke, and DeliverEvent runs later, when the dispatcher processes the queued call.
 */
using System;
using System.Windows;

using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class RepositoryItemIsDirtyChangedEventManager : WeakEventManager
    {
        private RepositoryItemIsDirtyChangedEventManager()
        {
            this._handler = delegate(object s, EventArgs a)
            {
                // BeginInvoke returns at once, so listeners run after the raising code has moved
                // on and may see the item in a later state than when the event fired. The sender
                // and arguments are captured in the array at raise time.
                base.Dispatcher.BeginInvoke(
                    new Action<object, EventArgs>(delegate(object s2, EventArgs a2)
                    {
                        CurrentManager.DeliverEvent(s2, a2);
                    }),
                    new object[] { s, a }
                    );
            };
        }

        public static RepositoryItemIsDirtyChangedEventManager CurrentManager
        {
            get
            {
                RepositoryItemIsDirtyChangedEventManager manager = GetCurrentManager(typeof(RepositoryItemIsDirtyChangedEventManager)) as RepositoryItemIsDirtyChangedEventManager;
                // The first use on a thread creates the manager.
                if (manager == null)
                {
                    manager = new RepositoryItemIsDirtyChangedEventManager();
                    WeakEventManager.SetCurrentManager(typeof(RepositoryItemIsDirtyChangedEventManager), manager);
                }
                return manager;
            }
        }

        public static void AddListener( RepositoryItem item, IWeakEventListener listener )
        {
            CurrentManager.ProtectedAddListener( item, listener );
        }

        public static void RemoveListener( RepositoryItem item, IWeakEventListener listener )
        {
            CurrentManager.ProtectedRemoveListener( item, listener );
        }

        protected override void StartListening( object source )
        {
            ( (RepositoryItem)( source ) ).IsDirtyChanged += this._handler;
        }

        protected override void StopListening( object source )
        {
            ( (RepositoryItem)( source ) ).IsDirtyChanged -= this._handler;
        }

        private EventHandler _handler;
    }
}
