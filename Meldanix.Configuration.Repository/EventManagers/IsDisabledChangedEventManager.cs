using Meldanix.Configuration.Repository.Items.Interfaces;
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers
{
    /// <summary>
    /// Manager class for listening to the IIsDisabled IsDisabledChanged event
    /// </summary>
    public class IsDisabledChangedEventManager : WeakEventManager
    {
        /// <summary>
        /// Constructor
        /// </summary>
        private IsDisabledChangedEventManager()
        {
            // The event is handed to this manager's dispatcher with a blocking Invoke before
            // delivery, so listeners run on that thread while the raiser waits.
            _handler = new EventHandler((s, a) => Dispatcher.Invoke(new Action<object, EventArgs>((s2, a2) => CurrentManager.DeliverEvent(s2, a2)), s, a));
        }

        /// <summary>
        /// Get the current instance of IsDisabledChangedEventManager
        /// </summary>
        /// <returns>The instance of IsDisabledChangedEventManager</returns>
        public static IsDisabledChangedEventManager CurrentManager
        {
            get
            {
                // The per-type manager is created on first use and registered, so every caller
                // shares one listener table.
                if (!(GetCurrentManager(typeof(IsDisabledChangedEventManager)) is IsDisabledChangedEventManager manager))
                {
                    manager = new IsDisabledChangedEventManager();
                    SetCurrentManager(typeof(IsDisabledChangedEventManager), manager);
                }
                return manager;
            }
        }

        /// <summary>
        /// Listen to the event
        /// </summary>
        /// <param name="item">The IIsDisabled whose IsDisabledChanged event is being listened to</param>
        /// <param name="listener">The listener to listen to the event with</param>
        public static void AddListener(IIsDisabled item, IWeakEventListener listener)
        {
            // The source is held weakly. Adding the first listener for this source triggers
            // StartListening.
            CurrentManager.ProtectedAddListener(item, listener);
        }

        /// <summary>
        /// Remove listener from the event
        /// </summary>
        /// <param name="item">The IIsDisabled whose IsDisabledChanged event is being listened to</param>
        /// <param name="listener">The listener to remove</param>
        public static void RemoveListener(IIsDisabled item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(item, listener);
        }

        /// <summary>
        /// Start listening
        /// </summary>
        /// <param name="source">The source item beginning to listen</param>
        protected override void StartListening(object source)
        {
            ((IIsDisabled)source).IsDisabledChanged += _handler;
        }

        /// <summary>
        /// Stop listening
        /// </summary>
        /// <param name="source">The source item stopping listening</param>
        protected override void StopListening(object source)
        {
            ((IIsDisabled)source).IsDisabledChanged -= _handler;
        }

        /// <summary>
        /// One delegate instance is shared by every source, so that -= removes the same delegate
        /// that += added.
        /// </summary>
        private readonly EventHandler _handler;
    }
}
