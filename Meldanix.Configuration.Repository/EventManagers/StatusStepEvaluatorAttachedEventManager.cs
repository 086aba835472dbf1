/*
 * Forwards a StatusStep's EvaluatorAttached event, carrying EvaluatorEventArgs, to weakly
 * referenced listeners on the manager's dispatcher thread. Listeners register per StatusStep
 * through AddListener. The base class subscribes _handler when a step gains its first listener and
 * unsubscribes it when none remain. Every raise is handed to a blocking Dispatcher.Invoke, which
 * then calls DeliverEvent.
 */
using System;
using System.Windows;

using Meldanix.Configuration.Repository.EventManagers;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class StatusStepEvaluatorAttachedEventManager : WeakEventManager
    {
        private StatusStepEvaluatorAttachedEventManager()
        {
            this._handler = delegate(object s, EvaluatorEventArgs a)
            {
                // The EvaluatorEventArgs instance travels through the object array into a delegate
                // parameter typed EventArgs and reaches listeners unchanged, so they can cast it
                // back.
                base.Dispatcher.Invoke(
                    new Action<object, EventArgs>(delegate(object s2, EventArgs a2)
                    {
                        CurrentManager.DeliverEvent(s2, a2);
                    }),
                    new object[] { s, a }
                    );
            };
        }

        public static StatusStepEvaluatorAttachedEventManager CurrentManager
        {
            get
            {
                StatusStepEvaluatorAttachedEventManager manager = GetCurrentManager(typeof(StatusStepEvaluatorAttachedEventManager)) as StatusStepEvaluatorAttachedEventManager;
                if (manager == null)
                {
                    manager = new StatusStepEvaluatorAttachedEventManager();
                    WeakEventManager.SetCurrentManager(typeof(StatusStepEvaluatorAttachedEventManager), manager);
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

        /// <summary>
        /// Subscribes only once per step, on its first listener; the cast expects a StatusStep.
        /// </summary>
        protected override void StartListening( object source )
        {
            ( (StatusStep)( source ) ).EvaluatorAttached += this._handler;
        }

        protected override void StopListening( object source )
        {
            ( (StatusStep)( source ) ).EvaluatorAttached -= this._handler;
        }

        private EventHandler<EvaluatorEventArgs> _handler;
    }
}
