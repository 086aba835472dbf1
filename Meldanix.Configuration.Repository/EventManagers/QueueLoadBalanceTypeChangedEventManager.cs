/*
 * Carries a WFQueue's LoadBalanceTypeChanged event to weakly referenced listeners and makes sure
 * they are called on the manager's dispatcher thread. AddListener and RemoveListener delegate to
 * the base class. The base class subscribes _handler through StartListening for a queue's first
 * listener and removes it through StopListening. Each raise then passes through Dispatcher.Invoke
 * before DeliverEvent runs.
 */
using System;
using System.Windows;

using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class QueueLoadBalanceTypeChangedEventManager : WeakEventManager
    {
        private QueueLoadBalanceTypeChangedEventManager()
        {
            this._handler = delegate(object s, EventArgs a)
            {
                // The delivery delegate receives the sender and arguments from the object array,
                // and CurrentManager is resolved inside it on the dispatcher thread.
                base.Dispatcher.Invoke(
                    new Action<object, EventArgs>(delegate(object s2, EventArgs a2)
                    {
                        CurrentManager.DeliverEvent(s2, a2);
                    }),
                    new object[] { s, a }
                    );
            };
        }

        public static QueueLoadBalanceTypeChangedEventManager CurrentManager
        {
            get
            {
                QueueLoadBalanceTypeChangedEventManager manager = GetCurrentManager(typeof(QueueLoadBalanceTypeChangedEventManager)) as QueueLoadBalanceTypeChangedEventManager;
                // A manager is constructed and handed to SetCurrentManager only on the first
                // access from a thread.
                if (manager == null)
                {
                    manager = new QueueLoadBalanceTypeChangedEventManager();
                    WeakEventManager.SetCurrentManager(typeof(QueueLoadBalanceTypeChangedEventManager), manager);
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
            ( (WFQueue)( source ) ).LoadBalanceTypeChanged += this._handler;
        }

        protected override void StopListening( object source )
        {
            ( (WFQueue)( source ) ).LoadBalanceTypeChanged -= this._handler;
        }

        private EventHandler _handler;
    }
}
