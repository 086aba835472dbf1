/*
 * Lets listeners observe a WFQueue's IsDiamondShapeInGraphicalLayoutChanged event through weak
 * references, so the queue does not hold them in memory. The base class calls StartListening to
 * subscribe _handler the first time a listener is added for a given queue. It calls StopListening
 * to unsubscribe it when the last listener is gone. _handler itself hands every raise directly to
 * DeliverEvent.
 */
using System;
using System.Windows;

using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class QueueIsDiamondShapeInGraphicalLayoutChangedEventManager : WeakEventManager
    {
        private QueueIsDiamondShapeInGraphicalLayoutChangedEventManager()
        {
            this._handler = delegate(object s, EventArgs a)
            {
                // Delivery happens on the raising thread, with the original sender and arguments.
                CurrentManager.DeliverEvent( s, a );
            };
        }

        public static QueueIsDiamondShapeInGraphicalLayoutChangedEventManager CurrentManager
        {
            get
            {
                QueueIsDiamondShapeInGraphicalLayoutChangedEventManager manager = GetCurrentManager( typeof( QueueIsDiamondShapeInGraphicalLayoutChangedEventManager ) ) as QueueIsDiamondShapeInGraphicalLayoutChangedEventManager;
                if ( manager == null )
                {
                    manager = new QueueIsDiamondShapeInGraphicalLayoutChangedEventManager();
                    WeakEventManager.SetCurrentManager( typeof( QueueIsDiamondShapeInGraphicalLayoutChangedEventManager ), manager );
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
        /// The cast throws for a source that is not a WFQueue; AddListener only accepts WFQueue, so
        /// sources added through it pass.
        /// </summary>
        protected override void StartListening( object source )
        {
            ( (WFQueue)( source ) ).IsDiamondShapeInGraphicalLayoutChanged += this._handler;
        }

        protected override void StopListening( object source )
        {
            ( (WFQueue)( source ) ).IsDiamondShapeInGraphicalLayoutChanged -= this._handler;
        }

        private EventHandler _handler;
    }
}
