/*
 * Delivers BreakOnChanged notifications from WFTaskList sources to listeners that are referenced
 * weakly, so those listeners can still be collected. The base class hooks a task list on its first
 * listener and unhooks it after its last. Each event is handed to DeliverEvent on the manager's
 * dispatcher thread through a synchronous Dispatcher.Invoke.
 */
using Meldanix.Configuration.Repository.Items;
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class TaskListBreakOnChangedEventManager : WeakEventManager
    {
        /// <summary>
        /// One delegate is stored so that unsubscribing removes the very instance that was
        /// subscribed.
        /// </summary>
        private EventHandler _handler;

        private TaskListBreakOnChangedEventManager()
        {
            // Invoke blocks until every listener has handled the event; the array becomes the
            // sender and args parameters of the action.
            _handler = (s, a) => Dispatcher.Invoke(new Action<object, EventArgs>((s2, a2) 
                => CurrentManager.DeliverEvent(s2, a2)), new[] { s, a });
        }

        public static TaskListBreakOnChangedEventManager CurrentManager
        {
            get
            {
                var manager = GetCurrentManager(typeof(TaskListBreakOnChangedEventManager)) as TaskListBreakOnChangedEventManager;
                if (manager == null)
                {
                    manager = new TaskListBreakOnChangedEventManager();
                    SetCurrentManager(typeof(TaskListBreakOnChangedEventManager), manager);
                }
                return manager;
            }
        }

        public static void AddListener(WFTaskList item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(item, listener);
        }

        public static void RemoveListener(WFTaskList item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(item, listener);
        }

        protected override void StartListening(object source)
        {
            ((WFTaskList)source).BreakOnChanged += _handler;
        }

        protected override void StopListening(object source)
        {
            ((WFTaskList)source).BreakOnChanged -= _handler;
        }
    }
}
