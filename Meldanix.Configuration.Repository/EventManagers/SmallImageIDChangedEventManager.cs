/*
 * Passes SmallImageIDChanged from ISmallImage sources to weakly held listeners by way of the
 * WeakEventManager base class. CurrentManager creates and registers the only instance on first
 * access. Events are delivered on the thread that raised them, with no dispatcher marshalling.
 */
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers
{
    public class SmallImageIDChangedEventManager : WeakEventManager
    {
        /// <summary>
        /// Reusing one delegate lets the -= in StopListening remove the same handler that the += in
        /// StartListening added.
        /// </summary>
        private EventHandler _handler;

        private SmallImageIDChangedEventManager()
        {
            // DeliverEvent runs synchronously here and calls each live listener registered for the
            // sender.
            _handler = (s, a) => CurrentManager.DeliverEvent(s, a);
        }

        public static SmallImageIDChangedEventManager CurrentManager
        {
            get
            {
                var manager = GetCurrentManager(typeof(SmallImageIDChangedEventManager)) as SmallImageIDChangedEventManager;
                if (manager == null)
                {
                    manager = new SmallImageIDChangedEventManager();
                    SetCurrentManager(typeof(SmallImageIDChangedEventManager), manager);
                }
                return manager;
            }
        }

        public static void AddListener(Items.Interfaces.ISmallImage item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(item, listener);
        }

        public static void RemoveListener(Items.Interfaces.ISmallImage item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(item, listener);
        }

        protected override void StartListening(object source)
        {
            ((Items.Interfaces.ISmallImage)source).SmallImageIDChanged += _handler;
        }

        protected override void StopListening(object source)
        {
            ((Items.Interfaces.ISmallImage)source).SmallImageIDChanged -= _handler;
        }
    }
}
