using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Common.Services.Handlers
{
    /// <summary>
    /// Gathers single-key requests made within a short delay into one batch and hands the batch,
    /// one completion source per distinct key, to a handler that answers them all at once (for
    /// example with one server request). A key asked for again while its batch is pending shares
    /// the pending task.
    /// </summary>
    /// <typeparam name="TKey">The key of one request.</typeparam>
    /// <typeparam name="TResult">The result of one request.</typeparam>
    public class BatchTaskHandler<TKey, TResult>
    {
        private readonly Func<Dictionary<TKey, TaskCompletionSource<TResult>>, Task> _batchHandler;
        private readonly int _delayMilliseconds;
        private readonly object _lock = new object();
        private Dictionary<TKey, TaskCompletionSource<TResult>> _pending = new Dictionary<TKey, TaskCompletionSource<TResult>>();

        /// <summary>
        /// Creates a BatchTaskHandler.
        /// </summary>
        /// <param name="batchHandler">Answers one batch by setting a result on each completion source.</param>
        /// <param name="delayMilliseconds">How long a batch gathers requests after its first one.</param>
        public BatchTaskHandler(Func<Dictionary<TKey, TaskCompletionSource<TResult>>, Task> batchHandler, int delayMilliseconds)
        {
            Guard.VerifyArgumentNotNull(batchHandler, nameof(batchHandler));
            _batchHandler = batchHandler;
            _delayMilliseconds = delayMilliseconds;
        }

        /// <summary>
        /// Adds a request to the pending batch.
        /// </summary>
        /// <returns>A task that completes when the batch holding the request is answered.</returns>
        public Task<TResult> AddAsync(TKey key)
        {
            lock (_lock)
            {
                TaskCompletionSource<TResult> completion;
                if (!_pending.TryGetValue(key, out completion))
                {
                    completion = new TaskCompletionSource<TResult>(TaskCreationOptions.RunContinuationsAsynchronously);
                    _pending.Add(key, completion);
                    // The first request of a batch starts the run that answers the whole batch.
                    if (_pending.Count == 1)
                    {
                        Task.Delay(_delayMilliseconds).ContinueWith(t => runBatchAsync(), TaskScheduler.Default);
                    }
                }
                return completion.Task;
            }
        }

        private async Task runBatchAsync()
        {
            Dictionary<TKey, TaskCompletionSource<TResult>> batch;
            lock (_lock)
            {
                batch = _pending;
                _pending = new Dictionary<TKey, TaskCompletionSource<TResult>>();
            }

            try
            {
                await _batchHandler(batch).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // A failed batch fails every request it left unanswered, so no caller waits forever.
                foreach (var completion in batch.Values)
                {
                    completion.TrySetException(e);
                }
            }
        }
    }
}
