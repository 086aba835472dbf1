/*
 * Relays SchemaChanged from EISSerializationTypeOperation sources to weakly referenced
 * IWeakEventListener objects through the WPF weak event machinery. Every registration passes
 * through the single manager returned by CurrentManager. The base class subscribes to a source
 * when its first listener arrives and unsubscribes after its last one leaves. Raised events are
 * marshalled to the manager's dispatcher thread before being delivered.
 */
using Meldanix.Configuration.Repository.Items;
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers.EISGateway
{
    public class SerializationTypeSchemaChangedEventManager : WeakEventManager
    {
        private EventHandler _handler;

        private SerializationTypeSchemaChangedEventManager()
        {
            // The array supplies the two Invoke arguments, sender and args, in the order the
            // action declares them; the call waits until delivery has finished.
            _handler = (s, a) => Dispatcher.Invoke(new Action<object, EventArgs>((s2, a2)
                => CurrentManager.DeliverEvent(s2, a2)), new[] { s, a });
        }

        public static SerializationTypeSchemaChangedEventManager CurrentManager
        {
            get
            {
                var manager = GetCurrentManager(typeof(SerializationTypeSchemaChangedEventManager)) as SerializationTypeSchemaChangedEventManager;
                if (manager == null)
                {
                    manager = new SerializationTypeSchemaChangedEventManager();
                    SetCurrentManager(typeof(SerializationTypeSchemaChangedEventManager), manager);
                }
                return manager;
            }
        }

        public static void AddListener(EISSerializationTypeOperation item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(item, listener);
        }

        public static void RemoveListener(EISSerializationTypeOperation item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(item, listener);
        }

        protected override void StartListening(object source)
        {
            ((EISSerializationTypeOperation)source).SchemaChanged += _handler;
        }

        protected override void StopListening(object source)
        {
            ((EISSerializationTypeOperation)source).SchemaChanged -= _handler;
        }
    }
}
