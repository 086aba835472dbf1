using Meldanix.Configuration.Repository.Items.Interfaces;
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers
{
    /// <summary>
    /// Manager class for listening to the ILargeImage LargeImageIDChanged event
    /// </summary>
    public class LargeImageIDChangedEventManager : WeakEventManager
    {
        /// <summary>
        /// Constructor
        /// </summary>
        private LargeImageIDChangedEventManager()
        {
            // Unlike the dispatcher-marshalled managers, this one delivers directly on whatever
            // thread raises the event. Listeners that touch the UI must marshal for themselves.
            _handler = new EventHandler((s, a) => CurrentManager.DeliverEvent(s, a));
        }

        /// <summary>
        /// Get the current instance of LargeImageIDChangedEventManager
        /// </summary>
        /// <returns>The instance of LargeImageIDChangedEventManager</returns>
        public static LargeImageIDChangedEventManager CurrentManager
        {
            get
            {
                // The per-type manager is created on first use and registered, so every caller
                // shares one listener table.
                if (!(GetCurrentManager(typeof(LargeImageIDChangedEventManager)) is LargeImageIDChangedEventManager manager))
                {
                    manager = new LargeImageIDChangedEventManager();
                    SetCurrentManager(typeof(LargeImageIDChangedEventManager), manager);
                }
                return manager;
            }
        }

        /// <summary>
        /// Listen to the event
        /// </summary>
        /// <param name="item">The ILargeImage whose LargeImageIDChanged event is being listened to</param>
        /// <param name="listener">The listener to listen to the event with</param>
        public static void AddListener(ILargeImage item, IWeakEventListener listener)
        {
            // The source is held weakly. Adding the first listener for this source triggers
            // StartListening.
            CurrentManager.ProtectedAddListener(item, listener);
        }

        /// <summary>
        /// Remove listener from the event
        /// </summary>
        /// <param name="item">The ILargeImage whose LargeImageIDChanged event is being listened to</param>
        /// <param name="listener">The listener to remove</param>
        public static void RemoveListener(ILargeImage item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(item, listener);
        }

        /// <summary>
        /// Start listening
        /// </summary>
        /// <param name="source">The source item beginning to listen</param>
        protected override void StartListening(object source)
        {
            ((ILargeImage)source).LargeImageIDChanged += _handler;
        }

        /// <summary>
        /// Stop listening
        /// </summary>
        /// <param name="source">The source item stopping listening</param>
        protected override void StopListening(object source)
        {
            ((ILargeImage)source).LargeImageIDChanged -= _handler;
        }

        /// <summary>
        /// One delegate instance is shared by every source, so that unsubscription matches the
        /// subscription exactly.
        /// </summary>
        private readonly EventHandler _handler;
    }
}
