/*
 * Routes a WFQueue's MRMQueueTypeChanged event through a weak event manager, so listeners
 * registered with AddListener are not kept alive by the queue. The base class attaches _handler in
 * StartListening when a queue gains its first listener and detaches it in StopListening when the
 * queue has none. _handler calls DeliverEvent synchronously.
 */
using System;
using System.Windows;

using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class QueueMRMQueueTypeChangedEventManager : WeakEventManager
    {
        private QueueMRMQueueTypeChangedEventManager()
        {
            this._handler = delegate(object s, EventArgs a)
            {
                // Runs on the thread that raised the event; no marshalling is done.
                CurrentManager.DeliverEvent( s, a );
            };
        }

        public static QueueMRMQueueTypeChangedEventManager CurrentManager
        {
            get
            {
                QueueMRMQueueTypeChangedEventManager manager = GetCurrentManager( typeof( QueueMRMQueueTypeChangedEventManager ) ) as QueueMRMQueueTypeChangedEventManager;
                if ( manager == null )
                {
                    manager = new QueueMRMQueueTypeChangedEventManager();
                    WeakEventManager.SetCurrentManager( typeof( QueueMRMQueueTypeChangedEventManager ), manager );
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
            ( (WFQueue)( source ) ).MRMQueueTypeChanged += this._handler;
        }

        /// <summary>
        /// Removes exactly the delegate added in StartListening, since _handler is set only in the
        /// constructor.
        /// </summary>
        protected override void StopListening( object source )
        {
            ( (WFQueue)( source ) ).MRMQueueTypeChanged -= this._handler;
        }

        private EventHandler _handler;
    }
}
