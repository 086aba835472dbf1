/*
 * Keeps, per item type, lists of asynchronous added, deleted and modified callbacks for a
 * repository, and runs them when the repository reports a change. Registration wraps each handler
 * and its optional filter in weak wrappers and files them under the item type and a
 * synchronization context key. Firing takes a filtered snapshot under a read lock, then awaits the
 * handlers outside the lock, grouped by context. Afterwards it takes the write lock to drop
 * callbacks whose invocation returned false. A single ReaderWriterLockSlim guards all three maps,
 * and Dispose releases it.
 */
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository
{
    internal class EventManager : IDisposable
    {
        /// <summary>
        /// Pairs a weakly held handler with its optional weakly held filter and the context key it
        /// was registered under. Entries are matched by reference when they are removed.
        /// </summary>
        private class EventCallbackInfoAsync
        {
            public EventCallbackInfoAsync(SynchronizationContext context, IWeakEventHandlerAsync<RepositoryItemEventArgs> eventHandler, IWeakPredicate<RepositoryItemEventArgs> filter)
            {
                SynchronizationContext = context;
                EventHandler = eventHandler;
                Filter = filter;
            }

            public SynchronizationContext SynchronizationContext { get; private set; }
            public IWeakEventHandlerAsync<RepositoryItemEventArgs> EventHandler { get; private set; }
            public IWeakPredicate<RepositoryItemEventArgs> Filter { get; private set; }
        }

        /// <summary>
        /// Shared key for callbacks that run on whatever context the firing code is on. It
        /// overrides nothing and is never installed as the current context.
        /// </summary>
        private class DummySynchronizationContext : SynchronizationContext
        {
            public static DummySynchronizationContext Instance = new DummySynchronizationContext();
        }

        private readonly Repository _repository;
        private bool _isDisposed;
        private ReaderWriterLockSlim _rwLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
        /// <summary>
        /// Maps item type to context key to callbacks in registration order. Registering the same
        /// handler twice creates two entries, so it runs twice per event.
        /// </summary>
        private readonly Dictionary<RepositoryItemType, Dictionary<SynchronizationContext, List<EventCallbackInfoAsync>>> _itemAddedEventAsyncList = new Dictionary<RepositoryItemType, Dictionary<SynchronizationContext, List<EventCallbackInfoAsync>>>();
        private readonly Dictionary<RepositoryItemType, Dictionary<SynchronizationContext, List<EventCallbackInfoAsync>>> _itemDeletedEventList = new Dictionary<RepositoryItemType, Dictionary<SynchronizationContext, List<EventCallbackInfoAsync>>>();
        private readonly Dictionary<RepositoryItemType, Dictionary<SynchronizationContext, List<EventCallbackInfoAsync>>> _itemModifiedEventList = new Dictionary<RepositoryItemType, Dictionary<SynchronizationContext, List<EventCallbackInfoAsync>>>();

        public EventManager(Repository repository)
        {
            _repository = repository;
        }

        public void RegisterItemAddedAsyncEvent(RepositoryItemType itemType, EventHandlerAsync<RepositoryItemEventArgs> eventHandler, Predicate<RepositoryItemEventArgs> filter, bool useCurrentSynchronizationContext)
        {
            if (itemType == RepositoryItemType.None)
            {
                // None means every item type. The loop registers the handler once under each enum
                // value, None included, so one call creates as many entries as the enum has
                // values.
                var itemTypes = Enum.GetValues(typeof(RepositoryItemType));
                foreach (var enumItemType in itemTypes)
                {
                    RegisterRepositoryItemItemEvent(_itemAddedEventAsyncList, (RepositoryItemType)enumItemType, eventHandler, filter, useCurrentSynchronizationContext);
                }
            }
            else
            {
                RegisterRepositoryItemItemEvent(_itemAddedEventAsyncList, itemType, eventHandler, filter, useCurrentSynchronizationContext);
            }
        }

        internal Task OnRepositoryItemAddedAsync(RepositoryItem item, RepositoryItemEventArgs args = null)
        {
            if (item.Repository.State != RepositoryState.Disabled)
            {
                return Task.CompletedTask;
            }
            else
            {
                return FireEventAsync(_itemAddedEventAsyncList, item, args);
            }
        }

        public void RegisterItemDeletedAsyncEvent(RepositoryItemType itemType, EventHandlerAsync<RepositoryItemEventArgs> eventHandler, Predicate<RepositoryItemEventArgs> filter, bool useCurrentSynchronizationContext)
        {
            if (itemType == RepositoryItemType.None)
            {
                var itemTypes = Enum.GetValues(typeof(RepositoryItemType));
                foreach (var enumItemType in itemTypes)
                {
                    RegisterRepositoryItemItemEvent(_itemDeletedEventList, (RepositoryItemType)enumItemType, eventHandler, filter, useCurrentSynchronizationContext);
                }
            }
            else
            {
                RegisterRepositoryItemItemEvent(_itemDeletedEventList, itemType, eventHandler, filter, useCurrentSynchronizationContext);
            }
        }

        internal Task OnRepositoryItemDeletedAsync(RepositoryItem item, RepositoryItemEventArgs args = null)
        {
            if (item.Repository.State != RepositoryState.Disabled)
            {
                return Task.CompletedTask;
            }
            else
            {
                return FireEventAsync(_itemDeletedEventList, item, args);
            }
        }

        public void RegisterItemModifiedAsyncEvent(RepositoryItemType itemType, EventHandlerAsync<RepositoryItemEventArgs> eventHandler, Predicate<RepositoryItemEventArgs> filter, bool useCurrentSynchronizationContext)
        {
            if (itemType == RepositoryItemType.None)
            {
                var itemTypes = Enum.GetValues(typeof(RepositoryItemType));
                foreach (var enumItemType in itemTypes)
                {
                    RegisterRepositoryItemItemEvent(_itemModifiedEventList, (RepositoryItemType)enumItemType, eventHandler, filter, useCurrentSynchronizationContext);
                }
            }
            else
            {
                RegisterRepositoryItemItemEvent(_itemModifiedEventList, itemType, eventHandler, filter, useCurrentSynchronizationContext);
            }
        }

        internal Task OnRepositoryItemModifiedAsync(RepositoryItem item, RepositoryItemEventArgs args = null)
        {
            // Modified events are dispatched only in the Disabled, ReadOnly and Modeler states. In
            // any other state the method returns a completed task without running a handler.
            if (item.Repository.State == RepositoryState.Disabled || item.Repository.State == RepositoryState.ReadOnly || item.Repository.State == RepositoryState.Modeler)
            {
                return FireEventAsync(_itemModifiedEventList, item, args);
            }
            else
            {
                return Task.CompletedTask;
            }
        }

        private void RegisterRepositoryItemItemEvent(Dictionary<RepositoryItemType, Dictionary<SynchronizationContext, List<EventCallbackInfoAsync>>> eventHandlerMap, RepositoryItemType itemType, EventHandlerAsync<RepositoryItemEventArgs> eventHandler, Predicate<RepositoryItemEventArgs> filter, bool useCurrentSynchronizationContext)
        {
            // The callback goes under the shared dummy key in three cases: the current-context
            // flag is off, no context is current, or the extension reports the current context as
            // single-threaded. Callbacks under that key later run without any context switch.
            SynchronizationContext context = useCurrentSynchronizationContext ? SynchronizationContext.Current : DummySynchronizationContext.Instance;

            if (context == null)
            {
                context = DummySynchronizationContext.Instance;
            }

            if (context.IsSingleThreadedSynchronizationContext())
            {
                context = DummySynchronizationContext.Instance;
            }

            // The reflective wrapping happens before the lock is taken, so that work never holds
            // the write lock.
            var callback = MakeWeakEventHandlerAsync(eventHandler);
            IWeakPredicate<RepositoryItemEventArgs> weakFilter = null;

            if (filter != null)
            {
                weakFilter = MakeWeakPredicate(filter);
            }

            try
            {
                _rwLock.EnterWriteLock();
                Dictionary<SynchronizationContext, List<EventCallbackInfoAsync>> counts;

                // Inner dictionaries and lists are created on first use. FireEventAsync removes
                // them again once they are empty, so a missing key simply means there are no
                // callbacks.
                if (!eventHandlerMap.TryGetValue(itemType, out counts))
                {
                    counts = new Dictionary<SynchronizationContext, List<EventCallbackInfoAsync>>();
                    eventHandlerMap.Add(itemType, counts);
                }

                List<EventCallbackInfoAsync> callbackInfoAsync;

                if (!counts.TryGetValue(context, out callbackInfoAsync))
                {
                    callbackInfoAsync = new List<EventCallbackInfoAsync>();
                    counts.Add(context, callbackInfoAsync);
                }

                callbackInfoAsync.Add(new EventCallbackInfoAsync(context, callback, weakFilter));
            }
            finally
            {
                _rwLock.ExitWriteLock();
            }
        }

        private async Task FireEventAsync(Dictionary<RepositoryItemType, Dictionary<SynchronizationContext, List<EventCallbackInfoAsync>>> eventHandlerMap, RepositoryItem item, RepositoryItemEventArgs args)
        {
            //  this is to sanity check
            if (args == null)
            {
                args = new RepositoryItemEventArgs(item);
            }

            Dictionary<SynchronizationContext, List<EventCallbackInfoAsync>> callbackMap;
            try
            {
                // Filters run while the read lock is held. Under the NoRecursion policy, a filter
                // that calls a Register method on this thread would be refused the write lock.
                _rwLock.EnterReadLock();
                Dictionary<SynchronizationContext, List<EventCallbackInfoAsync>> counts;

                if (!eventHandlerMap.TryGetValue(item.RepositoryItemType, out counts))
                {
                    return;
                }

                // Matching callbacks are copied into new lists so that the awaits below happen
                // after the read lock is released. ReaderWriterLockSlim must be exited on the
                // thread that entered it, which an await cannot guarantee. Handlers may also
                // register further callbacks without lock recursion.
                callbackMap = new Dictionary<SynchronizationContext, List<EventCallbackInfoAsync>>();

                foreach (var pair in counts)
                {
                    var evntCallbackInfoAsyncList = new List<EventCallbackInfoAsync>();

                    foreach (var eventCallbackAsync in pair.Value)
                    {
                        if (eventCallbackAsync.Filter != null)
                        {
                            bool invokeSucceeded;
                            // TryInvoke puts the filter's own result in invokeSucceeded, and
                            // false when the filter's weak target is gone, so either way the
                            // callback is left out.
                            eventCallbackAsync.Filter.TryInvoke(args, out invokeSucceeded);

                            if (!invokeSucceeded)
                            {
                                continue;
                            }
                        }
                        evntCallbackInfoAsyncList.Add(eventCallbackAsync);
                    }

                    if (evntCallbackInfoAsyncList.Count > 0)
                    {
                        callbackMap.Add(pair.Key, evntCallbackInfoAsyncList);
                    }
                }
            }
            finally
            {
                _rwLock.ExitReadLock();
            }

            // Failed callbacks are collected per context key and removed only after every group
            // has run, so the snapshot lists are never changed while they are being iterated.
            var removeList = new List<Tuple<SynchronizationContext, IEnumerable<EventCallbackInfoAsync>>>();

            foreach (var pair in callbackMap)
            {
                // The object cast forces a reference comparison with the singleton, so only the
                // shared dummy key takes the direct path.
                if ((object)pair.Key == DummySynchronizationContext.Instance)
                {
                    var failedCallbacks = await InvokeCallbacksAsync(pair.Value, args);
                    if (failedCallbacks.Any())
                    {
                        removeList.Add(new Tuple<SynchronizationContext, IEnumerable<EventCallbackInfoAsync>>(pair.Key, failedCallbacks.ToList()));
                    }
                }
                else
                {
                    var currentContext = SynchronizationContext.Current;
                    try
                    {
                        // Task.Yield posts its continuation to the context just installed, so the
                        // handlers for this key start on that context. The finally puts back the
                        // context captured just before the switch.
                        SynchronizationContext.SetSynchronizationContext(pair.Key);
                        await Task.Yield();

                        var failedCallbacks = await InvokeCallbacksAsync(pair.Value, args);
                        if (failedCallbacks.Any())
                        {
                            removeList.Add(new Tuple<SynchronizationContext, IEnumerable<EventCallbackInfoAsync>>(pair.Key, failedCallbacks.ToList()));
                        }
                    }
                    finally
                    {
                        SynchronizationContext.SetSynchronizationContext(currentContext);
                    }
                }
            }

            if (removeList.Any())
            {
                try
                {
                    _rwLock.EnterWriteLock();
                    // The item type is looked up again under the write lock because the map may
                    // have changed during the awaits. Context keys that vanished in the meantime
                    // are skipped.
                    if (eventHandlerMap.TryGetValue(item.RepositoryItemType, out var counts))
                    {
                        foreach (var removeItem in removeList)
                        {
                            if (counts.TryGetValue(removeItem.Item1, out var countList))
                            {
                                foreach (var callback in removeItem.Item2)
                                {
                                    // Removal matches callbacks by reference. Example: three
                                    // callbacks under the dummy key where the second returns false
                                    // leave a list of two. If all three fail, the key itself is
                                    // removed, and an item type left with no keys is removed as
                                    // well.
                                    countList.Remove(callback);
                                }

                                //  if we removed the last callback, remove the concurrency key
                                if (countList.Count == 0)
                                {
                                    counts.Remove(removeItem.Item1);
                                }
                            }
                        }

                        if (eventHandlerMap[item.RepositoryItemType].Count == 0)
                        {
                            eventHandlerMap.Remove(item.RepositoryItemType);
                        }
                    }
                }
                finally
                {
                    _rwLock.ExitWriteLock();
                }
            }
        }

        private async Task<IEnumerable<EventCallbackInfoAsync>> InvokeCallbacksAsync(IEnumerable<EventCallbackInfoAsync> callbackList, RepositoryItemEventArgs args)
        {
            var failedList = new List<EventCallbackInfoAsync>();
            foreach (var callbackAsync in callbackList)
            {
                // Handlers run one after another in list order, each awaited before the next
                // starts. A false result marks the callback for removal. An exception thrown here
                // propagates out of FireEventAsync, skipping any remaining groups and the removal
                // step for that call.
                if (!await callbackAsync.EventHandler.TryInvokeAsync(_repository, args))
                {
                    failedList.Add(callbackAsync);
                }
            }

            return failedList;
        }

        private static IWeakEventHandlerAsync<Teventargs> MakeWeakEventHandlerAsync<Teventargs>(EventHandlerAsync<Teventargs> eventHandler)
            where Teventargs : EventArgs
        {
            // Uses reflection to build a WeakEventHandlerAsync closed over the handler method's
            // declaring type and the args type. It then calls the constructor that takes the
            // delegate and casts the result to the interface.
            return (IWeakEventHandlerAsync<Teventargs>)typeof(WeakEventHandlerAsync<,>)
                .MakeGenericType(eventHandler.Method.DeclaringType, typeof(Teventargs))
                .GetConstructor(new Type[] { typeof(EventHandlerAsync<Teventargs>) })
                .Invoke(new object[] { eventHandler });
        }
        private static IWeakPredicate<T> MakeWeakPredicate<T>(Predicate<T> predicate)
        {
            // Same reflective construction as above, applied to WeakPredicate with the predicate
            // method's declaring type.
            return (IWeakPredicate<T>)typeof(WeakPredicate<,>)
                .MakeGenericType(predicate.Method.DeclaringType, typeof(T))
                .GetConstructor(new Type[] { typeof(Predicate<T>) })
                .Invoke(new object[] { predicate });
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag makes repeated calls do nothing. Only the disposing path disposes the lock and
        /// sets the field to null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
                if (disposing)
                {
                    if (_rwLock != null)
                    {
                        _rwLock.Dispose();
                        _rwLock = null;
                    }
                }
            }
        }

    }
}
