/*
 * Delivers a WFQueue's IsInstitutionalChanged event to weakly held listeners on the thread that
 * owns the manager. The base class drives StartListening and StopListening as listeners for a
 * queue come and go, and these attach and detach one shared handler. That handler packs the sender
 * and arguments into an object array and has the dispatcher invoke the delivery delegate with
 * them.
 */
using System;
using System.Windows;

using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class QueueIsInstitutionalChangedEventManager : WeakEventManager
    {
        private QueueIsInstitutionalChangedEventManager()
        {
            this._handler = delegate(object s, EventArgs a)
            {
                // Because this call blocks, raising the event from a worker thread stalls that
                // thread until the dispatcher thread is free and has run all listeners.
                base.Dispatcher.Invoke(
                    new Action<object, EventArgs>(delegate(object s2, EventArgs a2)
                    {
                        CurrentManager.DeliverEvent(s2, a2);
                    }),
                    new object[] { s, a }
                    );
            };
        }

        public static QueueIsInstitutionalChangedEventManager CurrentManager
        {
            get
            {
                QueueIsInstitutionalChangedEventManager manager = GetCurrentManager(typeof(QueueIsInstitutionalChangedEventManager)) as QueueIsInstitutionalChangedEventManager;
                // A null result means no manager exists yet in this thread's table.
                if (manager == null)
                {
                    manager = new QueueIsInstitutionalChangedEventManager();
                    WeakEventManager.SetCurrentManager(typeof(QueueIsInstitutionalChangedEventManager), manager);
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
            ( (WFQueue)( source ) ).IsInstitutionalChanged += this._handler;
        }

        protected override void StopListening( object source )
        {
            ( (WFQueue)( source ) ).IsInstitutionalChanged -= this._handler;
        }

        private EventHandler _handler;
    }
}
