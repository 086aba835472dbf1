/*
 * Forwards the SchemaChanged event of EISMessagingOperation sources to listeners that are held
 * only weakly, so a subscription does not keep the listener alive. AddListener and RemoveListener
 * go through the one manager that CurrentManager creates on first use. The WeakEventManager base
 * class calls StartListening when a source gets its first listener and StopListening when it loses
 * its last.
 */
using Meldanix.Configuration.Repository.Items;
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers.EISGateway
{
    public class MessageTypeSchemaChangedEventManager : WeakEventManager
    {
        /// <summary>
        /// A single delegate instance is kept so that StopListening detaches exactly the handler
        /// StartListening attached.
        /// </summary>
        private EventHandler _handler;

        private MessageTypeSchemaChangedEventManager()
        {
            // Dispatcher.Invoke blocks the raising thread until DeliverEvent has run on the
            // manager's dispatcher thread; the object array holds the sender and args for the
            // action.
            _handler = (s, a) => Dispatcher.Invoke(new Action<object, EventArgs>((s2, a2)
                => CurrentManager.DeliverEvent(s2, a2)), new[] { s, a });
        }

        public static MessageTypeSchemaChangedEventManager CurrentManager
        {
            get
            {
                var manager = GetCurrentManager(typeof(MessageTypeSchemaChangedEventManager)) as MessageTypeSchemaChangedEventManager;
                if (manager == null)
                {
                    manager = new MessageTypeSchemaChangedEventManager();
                    SetCurrentManager(typeof(MessageTypeSchemaChangedEventManager), manager);
                }
                return manager;
            }
        }

        public static void AddListener(EISMessagingOperation item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(item, listener);
        }

        public static void RemoveListener(EISMessagingOperation item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(item, listener);
        }

        protected override void StartListening(object source)
        {
            ((EISMessagingOperation)source).SchemaChanged += _handler;
        }

        protected override void StopListening(object source)
        {
            ((EISMessagingOperation)source).SchemaChanged -= _handler;
        }
    }
}
