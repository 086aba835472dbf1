/*
 * Relays AttributeDataTypeChanged from WVClass items to listeners held through weak references, so
 * a class does not keep its listeners alive. The base class subscribes to a class when the first
 * listener is added and unsubscribes when the last is removed. Events carry WVAttributeEventArgs
 * and are delivered on the manager's dispatcher thread.
 */
using Meldanix.Configuration.Repository.Events.WorkView;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers.WorkView
{
    public class ClassAttributeDataTypeChangedEventManager : WeakEventManager
    {
        /// <summary>
        /// Kept as one instance so the += and -= in StartListening and StopListening refer to the
        /// same delegate.
        /// </summary>
        private EventHandler<WVAttributeEventArgs> _handler;

        private ClassAttributeDataTypeChangedEventManager()
        {
            // Sender and args travel in the object array to the action; Invoke blocks the raising
            // thread until all listeners have run.
            _handler = (s, a) => Dispatcher.Invoke(new Action<object, EventArgs>((s2, a2)
                => CurrentManager.DeliverEvent(s2, a2)), new[] { s, a });
        }

        public static ClassAttributeDataTypeChangedEventManager CurrentManager
        {
            get
            {
                // A missing registration yields null from the as-cast, which triggers creation
                // below.
                var manager = GetCurrentManager(typeof(ClassAttributeDataTypeChangedEventManager)) as ClassAttributeDataTypeChangedEventManager;
                if (manager == null)
                {
                    manager = new ClassAttributeDataTypeChangedEventManager();
                    SetCurrentManager(typeof(ClassAttributeDataTypeChangedEventManager), manager);
                }
                return manager;
            }
        }

        public static void AddListener(WVClass item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(item, listener);
        }

        public static void RemoveListener(WVClass item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(item, listener);
        }

        protected override void StartListening(object source)
        {
            ((WVClass)source).AttributeDataTypeChanged += _handler;
        }

        protected override void StopListening(object source)
        {
            ((WVClass)source).AttributeDataTypeChanged -= _handler;
        }
    }
}
