/*
 * Forwards a WFQueue's IsCircleShapeInGraphicalLayoutChanged event to weakly referenced listeners.
 * AddListener and RemoveListener go through the shared manager instance. The base class hooks the
 * queue's event in StartListening on the first listener and unhooks it in StopListening once none
 * are left. The stored handler passes each raise straight to DeliverEvent.
 */
using System;
using System.Windows;

using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class QueueIsCircleShapeInGraphicalLayoutChangedEventManager : WeakEventManager
    {
        private QueueIsCircleShapeInGraphicalLayoutChangedEventManager()
        {
            this._handler = delegate(object s, EventArgs a)
            {
                // There is no dispatcher hop here: listeners run synchronously on whatever thread
                // raised the event.
                CurrentManager.DeliverEvent( s, a );
            };
        }

        public static QueueIsCircleShapeInGraphicalLayoutChangedEventManager CurrentManager
        {
            get
            {
                QueueIsCircleShapeInGraphicalLayoutChangedEventManager manager = GetCurrentManager( typeof( QueueIsCircleShapeInGraphicalLayoutChangedEventManager ) ) as QueueIsCircleShapeInGraphicalLayoutChangedEventManager;
                // The manager is created lazily and registered with the base class, so AddListener
                // and RemoveListener work against one instance per thread.
                if ( manager == null )
                {
                    manager = new QueueIsCircleShapeInGraphicalLayoutChangedEventManager();
                    WeakEventManager.SetCurrentManager( typeof( QueueIsCircleShapeInGraphicalLayoutChangedEventManager ), manager );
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
            ( (WFQueue)( source ) ).IsCircleShapeInGraphicalLayoutChanged += this._handler;
        }

        protected override void StopListening( object source )
        {
            ( (WFQueue)( source ) ).IsCircleShapeInGraphicalLayoutChanged -= this._handler;
        }

        /// <summary>
        /// Kept in a field so that StopListening detaches the same delegate that StartListening
        /// attached.
        /// </summary>
        private EventHandler _handler;
    }
}
