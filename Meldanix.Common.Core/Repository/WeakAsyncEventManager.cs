/*
 * Keeps a list of weakly held async handlers under one lock and fires them one after another.
 * AddHandler wraps each delegate in a WeakEventHandlerAsync and, if asked, stores it with the
 * synchronization context current at that moment. FireEventAsync copies the list and awaits each
 * handler, either inline or by posting it to its captured context. Afterwards it removes every
 * entry whose TryInvokeAsync returned false. A handler that throws stops the loop, and the
 * exception reaches the caller of FireEventAsync.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// An event whose handlers are held weakly and awaited in turn when the event fires. A handler
    /// added with useCurrentSynchronizationContext runs on the context it was added from; a
    /// handler whose target has been collected is dropped after the event has fired.
    /// </summary>
    public class WeakAsyncEventManager<TEventArgs>
    {
        private readonly object _sync = new object();
        private readonly List<Entry> _entries = new List<Entry>();

        /// <summary>
        /// Also counts entries whose handler would now fail, since they are only removed at the end
        /// of a fire.
        /// </summary>
        public bool HasListeners
        {
            get
            {
                lock (_sync)
                {
                    return _entries.Count > 0;
                }
            }
        }

        public void AddHandler(EventHandlerAsync<TEventArgs> eventHandler, bool useCurrentSynchronizationContext = true)
        {
            if (eventHandler == null)
            {
                return;
            }

            // Builds a WeakEventHandlerAsync closed over the type that declares the handler's
            // method, through its constructor that takes the delegate.
            var weakHandler = (IWeakEventHandlerAsync<TEventArgs>)typeof(WeakEventHandlerAsync<,>)
                .MakeGenericType(eventHandler.Method.DeclaringType, typeof(TEventArgs))
                .GetConstructor(new[] { typeof(EventHandlerAsync<TEventArgs>) })
                .Invoke(new object[] { eventHandler });
            // A null context means the handler later runs inline on whatever thread fires the
            // event.
            var entry = new Entry(useCurrentSynchronizationContext ? SynchronizationContext.Current : null, weakHandler);
            lock (_sync)
            {
                _entries.Add(entry);
            }
        }

        public async Task FireEventAsync(object sender, TEventArgs args)
        {
            List<Entry> snapshot;
            lock (_sync)
            {
                // Firing works on a copy, so handlers added during a fire run only from the next
                // fire on.
                snapshot = _entries.ToList();
            }

            var failed = new List<Entry>();
            foreach (var entry in snapshot)
            {
                bool invoked;
                if (entry.Context == null || entry.Context == SynchronizationContext.Current)
                {
                    invoked = await entry.Handler.TryInvokeAsync(sender, args);
                }
                else
                {
                    // Carries the handler's result or exception from the posted callback back to
                    // the await below.
                    var completion = new TaskCompletionSource<bool>();
                    entry.Context.Post(async _ =>
                    {
                        try
                        {
                            completion.SetResult(await entry.Handler.TryInvokeAsync(sender, args));
                        }
                        catch (System.Exception ex)
                        {
                            completion.SetException(ex);
                        }
                    }, null);
                    invoked = await completion.Task;
                }

                if (!invoked)
                {
                    failed.Add(entry);
                }
            }

            if (failed.Count > 0)
            {
                lock (_sync)
                {
                    _entries.RemoveAll(failed.Contains);
                }
            }
        }

        private sealed class Entry
        {
            public Entry(SynchronizationContext context, IWeakEventHandlerAsync<TEventArgs> handler)
            {
                Context = context;
                Handler = handler;
            }

            public SynchronizationContext Context { get; private set; }

            public IWeakEventHandlerAsync<TEventArgs> Handler { get; private set; }
        }
    }
}
