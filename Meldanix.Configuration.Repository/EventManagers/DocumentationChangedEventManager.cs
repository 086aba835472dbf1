using Meldanix.Configuration.Repository.Items.Interfaces;
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers
{
    /// <summary>
    /// Manager class for listening to the IItemDocumentation DocumentationChanged event
    /// </summary>
    public class DocumentationChangedEventManager : WeakEventManager
    {
        /// <summary>
        /// Constructor
        /// </summary>
        private DocumentationChangedEventManager()
        {
            // Delivery is marshalled with a synchronous Dispatcher.Invoke. The raising thread
            // blocks until every listener has run, and an exception thrown in a listener comes
            // back to it.
            _handler = new EventHandler((s, a) => Dispatcher.Invoke(new Action<object, EventArgs>((s2, a2) => CurrentManager.DeliverEvent(s2, a2)), s, a));
        }

        /// <summary>
        /// Get the current instance of DocumentationChangedEventManager
        /// </summary>
        /// <returns>The instance of DocumentationChangedEventManager</returns>
        public static DocumentationChangedEventManager CurrentManager
        {
            get
            {
                // The per-type manager is created lazily and registered, so every caller shares
                // one listener table.
                if (!(GetCurrentManager(typeof(DocumentationChangedEventManager)) is DocumentationChangedEventManager manager))
                {
                    manager = new DocumentationChangedEventManager();
                    SetCurrentManager(typeof(DocumentationChangedEventManager), manager);
                }
                return manager;
            }
        }

        /// <summary>
        /// Listen to the event
        /// </summary>
        /// <param name="item">The IItemDocumentation whose DocumentationChanged event is being listened to</param>
        /// <param name="listener">The listener to listen to the event with</param>
        public static void AddListener(IItemDocumentation item, IWeakEventListener listener)
        {
            // The source is held weakly. StartListening runs only when the first listener for this
            // source is added.
            CurrentManager.ProtectedAddListener(item, listener);
        }

        /// <summary>
        /// Remove listener from the event
        /// </summary>
        /// <param name="item">The IItemDocumentation whose DocumentationChanged event is being listened to</param>
        /// <param name="listener">The listener to remove</param>
        public static void RemoveListener(IItemDocumentation item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(item, listener);
        }

        /// <summary>
        /// Start listening
        /// </summary>
        /// <param name="source">The source item beginning to listen</param>
        protected override void StartListening(object source)
        {
            ((IItemDocumentation)source).DocumentationChanged += _handler;
        }

        /// <summary>
        /// Stop listening
        /// </summary>
        /// <param name="source">The source item stopping listening</param>
        protected override void StopListening(object source)
        {
            ((IItemDocumentation)source).DocumentationChanged -= _handler;
        }

        /// <summary>
        /// One delegate instance is shared by every source, so that unsubscription matches the
        /// subscription exactly.
        /// </summary>
        private readonly EventHandler _handler;
    }
}
