/*
 * Delivers DocFolderSequenceChanged from WVClass items to listeners held only weakly, so those
 * listeners can still be collected. The base class attaches to a class on its first listener and
 * detaches after the last. Events are marshalled to the manager's dispatcher thread with a
 * blocking Dispatcher.Invoke before DeliverEvent runs.
 */
using Meldanix.Configuration.Repository.Items;
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers.WorkView
{
    public class ClassDocFolderSequenceChangedEventManager : WeakEventManager
    {
        /// <summary>
        /// The same instance is attached and detached so the unsubscription matches the
        /// subscription.
        /// </summary>
        private EventHandler _handler;

        private ClassDocFolderSequenceChangedEventManager()
        {
            // The sender and args are passed to the action in the object array; the raising thread
            // waits until delivery finishes.
            _handler = (s, a) => Dispatcher.Invoke(new Action<object, EventArgs>((s2, a2)
                => CurrentManager.DeliverEvent(s2, a2)), new[] { s, a });
        }

        public static ClassDocFolderSequenceChangedEventManager CurrentManager
        {
            get
            {
                var manager = GetCurrentManager(typeof(ClassDocFolderSequenceChangedEventManager)) as ClassDocFolderSequenceChangedEventManager;
                if (manager == null)
                {
                    // Only a first access on a given registration creates a manager; later calls
                    // return the stored one.
                    manager = new ClassDocFolderSequenceChangedEventManager();
                    SetCurrentManager(typeof(ClassDocFolderSequenceChangedEventManager), manager);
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
            ((WVClass)source).DocFolderSequenceChanged += _handler;
        }

        protected override void StopListening(object source)
        {
            ((WVClass)source).DocFolderSequenceChanged -= _handler;
        }
    }
}
