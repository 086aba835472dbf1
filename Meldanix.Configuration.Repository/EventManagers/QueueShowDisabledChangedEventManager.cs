/*
 * Notifies weakly held listeners when a WFQueue raises ShowDisabledChanged. Listeners join and
 * leave through AddListener and RemoveListener, and the base class hooks and unhooks _handler on
 * each queue with StartListening and StopListening. _handler passes each raise unchanged to
 * DeliverEvent, which calls the ReceiveWeakEvent method of every live listener.
 */
using System;
using System.Windows;

using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class QueueShowDisabledChangedEventManager : WeakEventManager
    {
        private QueueShowDisabledChangedEventManager()
        {
            this._handler = delegate(object s, EventArgs a)
            {
                // Delivery is synchronous, on the thread where the queue raised the event.
                CurrentManager.DeliverEvent( s, a );
            };
        }

        public static QueueShowDisabledChangedEventManager CurrentManager
        {
            get
            {
                QueueShowDisabledChangedEventManager manager = GetCurrentManager( typeof( QueueShowDisabledChangedEventManager ) ) as QueueShowDisabledChangedEventManager;
                if ( manager == null )
                {
                    manager = new QueueShowDisabledChangedEventManager();
                    WeakEventManager.SetCurrentManager( typeof( QueueShowDisabledChangedEventManager ), manager );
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

        /// <summary>
        /// Attaches the shared handler; the cast expects a WFQueue, which AddListener guarantees
        /// for the sources it registers.
        /// </summary>
        protected override void StartListening( object source )
        {
            ( (WFQueue)( source ) ).ShowDisabledChanged += this._handler;
        }

        protected override void StopListening( object source )
        {
            ( (WFQueue)( source ) ).ShowDisabledChanged -= this._handler;
        }

        /// <summary>
        /// The same delegate must be used for both attach and detach.
        /// </summary>
        private EventHandler _handler;
    }
}
