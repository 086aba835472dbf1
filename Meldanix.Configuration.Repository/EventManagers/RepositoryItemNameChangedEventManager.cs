/*
 * Provides weak subscription to a RepositoryItem's NameChanged event, so listeners registered with
 * AddListener are referenced only weakly. The base class drives StartListening and StopListening
 * to keep _handler attached to an item while it has listeners. _handler forwards each raise to
 * DeliverEvent synchronously, on the thread that raised it.
 */
using System;
using System.Windows;

using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class RepositoryItemNameChangedEventManager : WeakEventManager
    {
        private RepositoryItemNameChangedEventManager()
        {
            this._handler = delegate(object s, EventArgs a)
            {
                // The dispatcher is not involved: if the name changes on a background thread,
                // listeners run there too.
                CurrentManager.DeliverEvent( s, a );
            };
        }

        public static RepositoryItemNameChangedEventManager CurrentManager
        {
            get
            {
                RepositoryItemNameChangedEventManager manager = GetCurrentManager( typeof( RepositoryItemNameChangedEventManager ) ) as RepositoryItemNameChangedEventManager;
                if ( manager == null )
                {
                    manager = new RepositoryItemNameChangedEventManager();
                    WeakEventManager.SetCurrentManager( typeof( RepositoryItemNameChangedEventManager ), manager );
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
            ( (RepositoryItem)( source ) ).NameChanged += this._handler;
        }

        /// <summary>
        /// Runs once an item has no remaining listeners, dropping the item's reference to this
        /// manager's handler.
        /// </summary>
        protected override void StopListening( object source )
        {
            ( (RepositoryItem)( source ) ).NameChanged -= this._handler;
        }

        private EventHandler _handler;
    }
}
