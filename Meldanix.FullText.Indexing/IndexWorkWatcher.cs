using Meldanix.Core;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Meldanix.FullText.Models;
using Index = Meldanix.FullText.Models.Index;

namespace Meldanix.FullText.Indexing
{
    /// <summary>
    /// Class to watch for work needed to be done for an index.
    /// </summary>
    internal class IndexWorkWatcher : IDisposable
    {
        private Index _index;

        /// <summary>
        /// A slot, in case the worker dies. A new container can be put here to monitor only the state change.
        /// </summary>
        private ConcurrentDictionary<string, Object> _ocrWork = new ConcurrentDictionary<string, Object>();

        /// <summary>
        /// Count of the pending work.
        /// </summary>
        private long _pendingOCRWork;

        /// <summary>
        /// Wait for completion flag.
        /// </summary>
        private readonly ManualResetEventSlim _ocrWorkCompletedEvent = new ManualResetEventSlim(false);

        /// <summary>
        /// Initializes a new instance of the <see cref="IndexWorkWatcher" /> class.
        /// </summary>
        /// <param name="index">The index.</param>
        internal IndexWorkWatcher(Index index)
        {
            _index = index;
        }

        /// <summary>
        /// Gets the index the work applies to.
        /// </summary>
        /// <value>The index.</value>
        internal Index Index
        {
            get
            {
                return _index;
            }
        }

        /// <summary>
        /// Begin collecting OCR work to perform.
        /// </summary>
        /// <param name="workItem">The workItem we're vending to the OCR service.</param>
        public void AddWork(WorkItem workItem)
        {
            // The completion event is reset before counting so a waiter cannot see a stale signal
            // while new work is being added.
            _ocrWorkCompletedEvent.Reset();
            if (_ocrWork.TryAdd(workItem.Identifier.ToString(), null))
            {
                Interlocked.Increment(ref _pendingOCRWork);
            }
        }

        /// <summary>
        /// Decrement the pending OCR work and remove the work item from the expected work.
        /// </summary>
        /// <param name="workItem">The work item that we have received an OCRResponse for.</param>
        public void RemoveWork(WorkItem workItem)
        {
            object nullObj = null;
            // The count goes down only for an item that was really added, so duplicate or late
            // removes cannot push it below zero.
            if (_ocrWork.TryRemove(workItem.Identifier.ToString(), out nullObj) && Interlocked.Decrement(ref _pendingOCRWork) == 0)
            {
                _ocrWorkCompletedEvent.Set();
            }
        }

        /// <summary>
        /// Wait for all the work OCR to be perfomed on an index.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token from the callers code to break out when user is done.</param>
        public void WaitForOCRWork(CancellationToken cancellationToken)
        {
            // The loop checks the count again after each wake-up, and the three-minute timeout
            // guards against a missed signal.
            while (Interlocked.Read(ref _pendingOCRWork) > 0)
            {
                Log.WriteDebug($"Index {_index.ID} has {Interlocked.Read(ref _pendingOCRWork)} items pending OCR. Waiting for work to complete.");
                // just in case we get stuck, let's timeout every 3 minutes to check if it's really done.
                _ocrWorkCompletedEvent.Wait(TimeSpan.FromMinutes(3), cancellationToken);
            }
        }

        /// <inheritdoc />
        /// <summary>
        /// Dispose resources.
        /// </summary>
        public void Dispose()
        {
            _ocrWorkCompletedEvent.Dispose();
        }
    }
}
