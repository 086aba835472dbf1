/*
 * Tracks which handler records are executing right now. Each one is keyed by an id taken from a
 * counter that is bumped atomically. TrackExecution takes a fresh id, adds the record to a
 * concurrent dictionary and raises ExecutionStart. It then returns an ExecutionContext, and
 * disposing that context removes the entry and raises ExecutionEnd. Both events run on the
 * caller's thread after a trace line is written. Callers such as ScriptExecutionContext wrap the
 * returned context in a using block, so an entry lives exactly as long as that block.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Engine
{
    internal class HandlerExecutionRegistry
    {
        /// <summary>
        /// Maps each execution id to the record of the handler running under it. An entry exists
        /// only between TrackExecution and the disposal of the context it returned.
        /// </summary>
        private readonly ConcurrentDictionary<long, HandlerRecord> _executionCache = new ConcurrentDictionary<long, HandlerRecord>();

        /// <summary>
        /// Only changed through Interlocked.Increment, so concurrent callers get distinct ids. The
        /// first id handed out is 1.
        /// </summary>
        private long ExecutionIDCounter;

        public int ExecutionCount => ExecutionCache.Count;

        /// <summary>
        /// ConcurrentDictionary.Values returns a snapshot, so the collection does not change when
        /// executions start or end after it was read.
        /// </summary>
        public ICollection<HandlerRecord> ExecutingHandlers => ExecutionCache.Values;

        public ConcurrentDictionary<long, HandlerRecord> ExecutionCache => _executionCache;

        public event EventHandler<TrackExecutionEventArgs> ExecutionStart;

        public event EventHandler<TrackExecutionEventArgs> ExecutionEnd;

        public ExecutionContext TrackExecution(HandlerRecord handler)
        {
            ExecutionContext context = null;
            try
            {
                var id = GenerateExecutionID();

                RegisterExecution(id, handler);

                // The context keeps the id, and its disposal is the only path in this class that
                // calls UnregisterExecution.
                context = new ExecutionContext(this, id, handler);
                return context;
            }
            catch
            {
                DisposeUtility.MaybeDispose(context);
                throw;
            }
        }

        private void RegisterExecution(long id, HandlerRecord handler)
        {
            // Each id comes fresh from the counter, so the add is not expected to meet an existing
            // key; its result is discarded.
            _ = ExecutionCache.TryAdd(id, handler);
            OnExecutionStart(new TrackExecutionEventArgs(handler));
        }

        private void UnregisterExecution(long id)
        {
            // A missing id makes this a no-op, so ExecutionEnd is raised at most once for any id.
            if (!ExecutionCache.TryRemove(id, out var handler))
            {
                return;
            }

            OnExecutionEnd(new TrackExecutionEventArgs(handler));
        }

        private long GenerateExecutionID() => Interlocked.Increment(ref ExecutionIDCounter);

        protected virtual void OnExecutionStart(TrackExecutionEventArgs args)
        {
            // The trace line is written before subscribers run, so it appears even when a
            // subscriber throws.
            UnityScriptTraceLogWriter.Write("Tracking execution start for script {0} ({1})", args.Record.ClassName, args.Record.AssemblyName);

            ExecutionStart?.Invoke(this, args);
        }

        protected virtual void OnExecutionEnd(TrackExecutionEventArgs args)
        {
            UnityScriptTraceLogWriter.Write("Tracking execution end for script {0}", args.Record.ClassName);

            ExecutionEnd?.Invoke(this, args);
        }

        public class TrackExecutionEventArgs : EventArgs
        {
            private readonly HandlerRecord _record;

            public HandlerRecord Record => _record;

            public TrackExecutionEventArgs(HandlerRecord record) => _record = record;
        }

        /// <summary>
        /// Handed out by TrackExecution; disposing it ends the tracked execution it stands for.
        /// </summary>
        public class ExecutionContext : IDisposable
        {
            private readonly HandlerExecutionRegistry _registry;

            private readonly long _id;

            private readonly HandlerRecord _handler;

            public HandlerExecutionRegistry Registry => _registry;

            public HandlerRecord Handler => _handler;

            private long ID => _id;

            private bool IsDisposed { get; set; }

            public ExecutionContext(HandlerExecutionRegistry registry, long id, HandlerRecord handler)
            {
                _registry = registry;
                _id = id;
                _handler = handler;
            }

            protected virtual void Dispose(bool disposing)
            {
                // The flag makes repeated Dispose calls unregister only once.
                if (!IsDisposed)
                {
                    Registry.UnregisterExecution(ID);
                }

                IsDisposed = true;
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }
    }
}
