/*
 * Relays a WFQueue's AddsToLifeCyclesAndQueuesChanged event to listeners that are held only
 * weakly, so subscribing never keeps a listener alive. Callers go through AddListener and
 * RemoveListener. The WPF base class calls StartListening when a source gets its first listener
 * and StopListening when none remain. Each raise is marshalled onto the manager's dispatcher
 * thread before DeliverEvent hands it to every registered listener.
 */
using System;
using System.Windows;

using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class QueueAddsToLifeCyclesAndQueuesChangedEventManager : WeakEventManager
    {
        private QueueAddsToLifeCyclesAndQueuesChangedEventManager()
        {
            this._handler = delegate(object s, EventArgs a)
            {
                // Invoke is synchronous: the thread raising the event waits until all listeners
                // have run on the dispatcher thread.
                base.Dispatcher.Invoke(
                    new Action<object, EventArgs>(delegate(object s2, EventArgs a2)
                    {
                        CurrentManager.DeliverEvent(s2, a2);
                    }),
                    new object[] { s, a }
                    );
            };
        }

        public static QueueAddsToLifeCyclesAndQueuesChangedEventManager CurrentManager
        {
            get
            {
                QueueAddsToLifeCyclesAndQueuesChangedEventManager manager = GetCurrentManager(typeof(QueueAddsToLifeCyclesAndQueuesChangedEventManager)) as QueueAddsToLifeCyclesAndQueuesChangedEventManager;
                // The base class stores the manager per thread, so the first access on a thread
                // creates and registers one.
                if (manager == null)
                {
                    manager = new QueueAddsToLifeCyclesAndQueuesChangedEventManager();
                    WeakEventManager.SetCurrentManager(typeof(QueueAddsToLifeCyclesAndQueuesChangedEventManager), manager);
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
            ( (WFQueue)( source ) ).AddsToLifeCyclesAndQueuesChanged += this._handler;
        }

        protected override void StopListening( object source )
        {
            ( (WFQueue)( source ) ).AddsToLifeCyclesAndQueuesChanged -= this._handler;
        }

        private EventHandler _handler;
    }
}
