/*
 * Exposes a WFQueue's LoadBalanceMemberTypeChanged event to weak listeners, so a listener can be
 * collected while still registered. Registration goes through the single manager returned by
 * CurrentManager. The base class calls StartListening and StopListening to attach and detach
 * _handler per queue. _handler forwards each notification to DeliverEvent on the raising thread,
 * without any dispatcher marshalling.
 */
using System;
using System.Windows;

using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class QueueLoadBalanceMemberTypeChangedEventManager : WeakEventManager
    {
        private QueueLoadBalanceMemberTypeChangedEventManager()
        {
            this._handler = delegate(object s, EventArgs a)
            {
                CurrentManager.DeliverEvent( s, a );
            };
        }

        public static QueueLoadBalanceMemberTypeChangedEventManager CurrentManager
        {
            get
            {
                QueueLoadBalanceMemberTypeChangedEventManager manager = GetCurrentManager( typeof( QueueLoadBalanceMemberTypeChangedEventManager ) ) as QueueLoadBalanceMemberTypeChangedEventManager;
                if ( manager == null )
                {
                    manager = new QueueLoadBalanceMemberTypeChangedEventManager();
                    WeakEventManager.SetCurrentManager( typeof( QueueLoadBalanceMemberTypeChangedEventManager ), manager );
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
            ( (WFQueue)( source ) ).LoadBalanceMemberTypeChanged += this._handler;
        }

        /// <summary>
        /// The base class calls this when a queue has no listeners left, so the queue stops holding
        /// a reference to this manager's handler.
        /// </summary>
        protected override void StopListening( object source )
        {
            ( (WFQueue)( source ) ).LoadBalanceMemberTypeChanged -= this._handler;
        }

        /// <summary>
        /// Created once in the constructor and shared by every queue this manager watches.
        /// </summary>
        private EventHandler _handler;
    }
}
