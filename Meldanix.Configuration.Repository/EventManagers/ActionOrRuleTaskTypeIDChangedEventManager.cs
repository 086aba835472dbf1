using Meldanix.Configuration.Repository.Items.Interfaces;
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers
{
    /// <summary>
    /// Manager class for listening to the IActionOrRule TaskTypeIDChanged event
    /// </summary>
    public class ActionOrRuleTaskTypeIDChangedEventManager : WeakEventManager
    {
        /// <summary>
        /// Constructor
        /// </summary>
        private ActionOrRuleTaskTypeIDChangedEventManager()
        {
            // Delivery is marshalled onto this manager's dispatcher thread. Dispatcher.Invoke is
            // synchronous, so the raising thread waits until every listener has run, and an
            // exception thrown in a listener comes back to it. CurrentManager is looked up at
            // delivery time, not captured.
            _handler = new EventHandler((s, a) => Dispatcher.Invoke(new Action<object, EventArgs>((s2, a2) => CurrentManager.DeliverEvent(s2, a2)), s, a));
        }

        /// <summary>
        /// Get the current instance of ActionOrRuleTaskTypeIDChangedEventManager
        /// </summary>
        /// <returns>The instance of ActionOrRuleTaskTypeIDChangedEventManager</returns>
        public static ActionOrRuleTaskTypeIDChangedEventManager CurrentManager
        {
            get
            {
                // One manager per type is kept through the WeakEventManager table. If none is
                // registered yet, one is created and stored, so later calls share its listener
                // list.
                if (!(GetCurrentManager(typeof(ActionOrRuleTaskTypeIDChangedEventManager)) is ActionOrRuleTaskTypeIDChangedEventManager manager))
                {
                    manager = new ActionOrRuleTaskTypeIDChangedEventManager();
                    SetCurrentManager(typeof(ActionOrRuleTaskTypeIDChangedEventManager), manager);
                }
                return manager;
            }
        }

        /// <summary>
        /// Listen to the event
        /// </summary>
        /// <param name="item">The IActionOrRule whose TaskTypeIDChanged event is being listened to</param>
        /// <param name="listener">The listener to listen to the event with</param>
        public static void AddListener(IActionOrRule item, IWeakEventListener listener)
        {
            // The source is held weakly. StartListening runs only when the first listener for this
            // source is added.
            CurrentManager.ProtectedAddListener(item, listener);
        }

        /// <summary>
        /// Remove listener from the event
        /// </summary>
        /// <param name="item">The IActionOrRule whose TaskTypeIDChanged event is being listened to</param>
        /// <param name="listener">The listener to remove</param>
        public static void RemoveListener(IActionOrRule item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(item, listener);
        }

        /// <summary>
        /// Start listening
        /// </summary>
        /// <param name="source">The source item beginning to listen</param>
        protected override void StartListening(object source)
        {
            ((IActionOrRule)source).TaskTypeIDChanged += _handler;
        }

        /// <summary>
        /// Stop listening
        /// </summary>
        /// <param name="source">The source item stopping listening</param>
        protected override void StopListening(object source)
        {
            ((IActionOrRule)source).TaskTypeIDChanged -= _handler;
        }

        /// <summary>
        /// A single delegate instance is shared by every source, so that the -= in StopListening
        /// removes exactly the delegate that += added.
        /// </summary>
        private readonly EventHandler _handler;
    }
}
