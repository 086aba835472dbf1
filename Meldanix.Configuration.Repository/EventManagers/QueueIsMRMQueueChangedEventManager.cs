/*
 * Wraps a WFQueue's IsMRMQueueChanged event in the WPF weak event pattern. Listeners register via
 * AddListener, and the base class subscribes the manager's handler to a queue only while that
 * queue has listeners. The handler calls DeliverEvent directly, so listeners are notified
 * synchronously on the raising thread.
 */
using System;
using System.Windows;

using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class QueueIsMRMQueueChangedEventManager : WeakEventManager
    {
        private QueueIsMRMQueueChangedEventManager()
        {
            this._handler = delegate(object s, EventArgs a)
            {
                CurrentManager.DeliverEvent( s, a );
            };
        }

        public static QueueIsMRMQueueChangedEventManager CurrentManager
        {
            get
            {
                // GetCurrentManager returns the manager stored for this type, and the as-cast
                // yields null if none has been stored.
                QueueIsMRMQueueChangedEventManager manager = GetCurrentManager( typeof( QueueIsMRMQueueChangedEventManager ) ) as QueueIsMRMQueueChangedEventManager;
                if ( manager == null )
                {
                    manager = new QueueIsMRMQueueChangedEventManager();
                    WeakEventManager.SetCurrentManager( typeof( QueueIsMRMQueueChangedEventManager ), manager );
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
        /// Subscribes once per queue, however many listeners that queue has.
        /// </summary>
        protected override void StartListening( object source )
        {
            ( (WFQueue)( source ) ).IsMRMQueueChanged += this._handler;
        }

        protected override void StopListening( object source )
        {
            ( (WFQueue)( source ) ).IsMRMQueueChanged -= this._handler;
        }

        /// <summary>
        /// The same delegate instance serves every queue.
        /// </summary>
        private EventHandler _handler;
    }
}
