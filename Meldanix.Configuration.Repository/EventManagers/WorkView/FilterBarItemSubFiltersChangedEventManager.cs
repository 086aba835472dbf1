/*
 * Passes SubFiltersChanged from WVFilterBarItem sources to weakly held listeners through the WPF
 * WeakEventManager base class. CurrentManager creates and registers the single instance on first
 * access. No dispatcher is involved, so listeners are called on whatever thread raised the event.
 */
using Meldanix.Configuration.Repository.Items;
using System;
using System.Windows;

namespace Meldanix.Configuration.Repository.EventManagers.WorkView
{
    public class FilterBarItemSubFiltersChangedEventManager : WeakEventManager
    {
        /// <summary>
        /// One stored delegate lets the -= in StopListening match the += in StartListening.
        /// </summary>
        private EventHandler _handler;

        private FilterBarItemSubFiltersChangedEventManager()
        {
            // DeliverEvent runs synchronously on the raising thread and calls each live listener
            // registered for the sender.
            _handler = (s, a) => CurrentManager.DeliverEvent(s, a);
        }

        public static FilterBarItemSubFiltersChangedEventManager CurrentManager
        {
            get
            {
                var manager = GetCurrentManager(typeof(FilterBarItemSubFiltersChangedEventManager)) as FilterBarItemSubFiltersChangedEventManager;
                if (manager == null)
                {
                    manager = new FilterBarItemSubFiltersChangedEventManager();
                    SetCurrentManager(typeof(FilterBarItemSubFiltersChangedEventManager), manager);
                }
                return manager;
            }
        }

        public static void AddListener(WVFilterBarItem item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(item, listener);
        }

        public static void RemoveListener(WVFilterBarItem item, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(item, listener);
        }

        /// <summary>
        /// Sources arrive here only through AddListener, which accepts only WVFilterBarItem, so the
        /// cast matches.
        /// </summary>
        protected override void StartListening(object source)
        {
            ((WVFilterBarItem)source).SubFiltersChanged += _handler;
        }

        protected override void StopListening(object source)
        {
            ((WVFilterBarItem)source).SubFiltersChanged -= _handler;
        }
    }
}
