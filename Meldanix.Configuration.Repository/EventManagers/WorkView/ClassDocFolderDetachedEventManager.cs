/*
 * Forwards DocFolderDetached from WVClass items to weakly held listeners by way of the WPF
 * WeakEventManager base class. All listeners share the single manager that CurrentManager creates
 * and registers on first access. Each event is handed to DeliverEvent on the manager's dispatcher
 * thread through a synchronous Dispatcher.Invoke.
 */
using Meldanix.Configuration.Repository.Events.WorkView;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers.WorkView
{
    public class ClassDocFolderDetachedEventManager : WeakEventManager
    {
        /// <summary>
        /// One stored delegate ensures the -= in StopListening removes the same handler the +=
        /// added.
        /// </summary>
        private EventHandler<WVDocFolderEventArgs> _handler;

        private ClassDocFolderDetachedEventManager()
        {
            // The WVDocFolderEventArgs value travels in the object array as the args parameter,
            // and the call waits until delivery finishes.
            _handler = (s, a) => Dispatcher.Invoke(new Action<object, EventArgs>((s2, a2)
                => CurrentManager.DeliverEvent(s2, a2)), new[] { s, a });
        }

        public static ClassDocFolderDetachedEventManager CurrentManager
        {
            get
            {
                var manager = GetCurrentManager(typeof(ClassDocFolderDetachedEventManager)) as ClassDocFolderDetachedEventManager;
                if (manager == null)
                {
                    manager = new ClassDocFolderDetachedEventManager();
                    SetCurrentManager(typeof(ClassDocFolderDetachedEventManager), manager);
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
            ((WVClass)source).DocFolderDetached += _handler;
        }

        /// <summary>
        /// Called by the base class once the last listener for this source has gone.
        /// </summary>
        protected override void StopListening(object source)
        {
            ((WVClass)source).DocFolderDetached -= _handler;
        }
    }
}
