/*
 * Applies the weak event pattern to a WFQueue's PrevLoadBalanceMemberTypeChanged event. A queue
 * holds only this manager's _handler, not the listeners, so listeners can be collected without
 * calling RemoveListener first. The base class subscribes and unsubscribes _handler per queue
 * through StartListening and StopListening. _handler forwards each raise to DeliverEvent on the
 * raising thread.
 */
using System;
using System.Windows;

using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class QueuePrevLoadBalanceMemberTypeChangedEventManager : WeakEventManager
    {
        private QueuePrevLoadBalanceMemberTypeChangedEventManager()
        {
            this._handler = delegate(object s, EventArgs a)
            {
                CurrentManager.DeliverEvent( s, a );
            };
        }

        public static QueuePrevLoadBalanceMemberTypeChangedEventManager CurrentManager
        {
            get
            {
                QueuePrevLoadBalanceMemberTypeChangedEventManager manager = GetCurrentManager( typeof( QueuePrevLoadBalanceMemberTypeChangedEventManager ) ) as QueuePrevLoadBalanceMemberTypeChangedEventManager;
                // Creates and registers the manager if this thread has none yet; later calls reuse
                // it.
                if ( manager == null )
                {
                    manager = new QueuePrevLoadBalanceMemberTypeChangedEventManager();
                    WeakEventManager.SetCurrentManager( typeof( QueuePrevLoadBalanceMemberTypeChangedEventManager ), manager );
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
        /// The base class invokes this only for a queue's first listener, so repeated AddListener
        /// calls for the same queue do not subscribe twice.
        /// </summary>
        protected override void StartListening( object source )
        {
            ( (WFQueue)( source ) ).PrevLoadBalanceMemberTypeChanged += this._handler;
        }

        protected override void StopListening( object source )
        {
            ( (WFQueue)( source ) ).PrevLoadBalanceMemberTypeChanged -= this._handler;
        }

        private EventHandler _handler;
    }
}
