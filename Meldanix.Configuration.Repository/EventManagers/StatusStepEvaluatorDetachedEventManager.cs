/*
 * Carries a StatusStep's EvaluatorDetached event to weakly held listeners, delivering on the
 * thread that owns this manager. The base class attaches _handler through StartListening when a
 * step gets its first listener and detaches it through StopListening after the last. _handler
 * marshals each raise with Dispatcher.Invoke, blocking the raiser, before DeliverEvent notifies
 * every live listener.
 */
using System;
using System.Windows;

using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class StatusStepEvaluatorDetachedEventManager : WeakEventManager
    {
        private StatusStepEvaluatorDetachedEventManager()
        {
            this._handler = delegate(object s, EvaluatorEventArgs a)
            {
                // The sender and EvaluatorEventArgs are packed into an object array and unpacked
                // as the delivery delegate's two parameters.
                base.Dispatcher.Invoke(
                    new Action<object, EventArgs>(delegate(object s2, EventArgs a2)
                    {
                        CurrentManager.DeliverEvent(s2, a2);
                    }),
                    new object[] { s, a }
                    );
            };
        }

        public static StatusStepEvaluatorDetachedEventManager CurrentManager
        {
            get
            {
                StatusStepEvaluatorDetachedEventManager manager = GetCurrentManager(typeof(StatusStepEvaluatorDetachedEventManager)) as StatusStepEvaluatorDetachedEventManager;
                // Creates and registers the manager only when this thread's table has none.
                if (manager == null)
                {
                    manager = new StatusStepEvaluatorDetachedEventManager();
                    WeakEventManager.SetCurrentManager(typeof(StatusStepEvaluatorDetachedEventManager), manager);
                }
                return manager;
            }
        }

        public static void AddListener( StatusStep item, IWeakEventListener listener )
        {
            CurrentManager.ProtectedAddListener( item, listener );
        }

        public static void RemoveListener( StatusStep item, IWeakEventListener listener )
        {
            CurrentManager.ProtectedRemoveListener( item, listener );
        }

        protected override void StartListening( object source )
        {
            ( (StatusStep)( source ) ).EvaluatorDetached += this._handler;
        }

        protected override void StopListening( object source )
        {
            ( (StatusStep)( source ) ).EvaluatorDetached -= this._handler;
        }

        /// <summary>
        /// Typed to match the step's event, and shared across all watched steps.
        /// </summary>
        private EventHandler<EvaluatorEventArgs> _handler;
    }
}
