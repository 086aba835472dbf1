/*
 * Relays DatabaseIDChanged from any RepositoryItem to weakly held listeners, running them on the
 * thread that owns this manager. AddListener and RemoveListener accept any RepositoryItem. The
 * base class calls StartListening on an item's first listener and StopListening after its last.
 * The attached handler marshals every raise through a blocking Dispatcher.Invoke before
 * DeliverEvent.
 */
using System;
using System.Windows;

using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class RepositoryItemDatabaseIDChangedEventManager : WeakEventManager
    {
        private RepositoryItemDatabaseIDChangedEventManager()
        {
            this._handler = delegate(object s, EventArgs a)
            {
                // The raising thread waits here until every listener has been called on the
                // dispatcher thread.
                base.Dispatcher.Invoke(
                    new Action<object, EventArgs>(delegate(object s2, EventArgs a2)
                    {
                        CurrentManager.DeliverEvent(s2, a2);
                    }),
                    new object[] { s, a }
                    );
            };
        }

        public static RepositoryItemDatabaseIDChangedEventManager CurrentManager
        {
            get
            {
                // Managers are looked up per type in the current thread's weak event table, so
                // each thread that uses this manager gets its own instance.
                RepositoryItemDatabaseIDChangedEventManager manager = GetCurrentManager(typeof(RepositoryItemDatabaseIDChangedEventManager)) as RepositoryItemDatabaseIDChangedEventManager;
                if (manager == null)
                {
                    manager = new RepositoryItemDatabaseIDChangedEventManager();
                    WeakEventManager.SetCurrentManager(typeof(RepositoryItemDatabaseIDChangedEventManager), manager);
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
            ( (RepositoryItem)( source ) ).DatabaseIDChanged += this._handler;
        }

        protected override void StopListening( object source )
        {
            ( (RepositoryItem)( source ) ).DatabaseIDChanged -= this._handler;
        }

        private EventHandler _handler;
    }
}
