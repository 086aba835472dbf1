using System;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Common.Core.Utility
{
    /// <summary>
    /// Starts the long server-side operations (repository server methods, form and translation
    /// imports) on the thread pool, so the caller gets a task it can await.
    /// </summary>
    public static class AsyncUtility
    {
        /// <summary>
        /// Runs <paramref name="function"/> on the thread pool and gives its result. The function
        /// always runs once started, so its own clean-up (ServerMethodsBase releases its slot in a
        /// finally block) is never skipped; it watches <paramref name="cancellation"/> itself, and an
        /// OperationCanceledException it throws for that token leaves the task cancelled rather
        /// than faulted.
        /// </summary>
        public static Task<TResult> RunAsync<TResult>(Func<TResult> function, CancellationToken cancellation)
        {
            if (function == null)
            {
                throw new ArgumentNullException(nameof(function));
            }

            var completion = new TaskCompletionSource<TResult>();
            Task.Run(() =>
            {
                try
                {
                    completion.SetResult(function());
                }
                catch (OperationCanceledException e) when (e.CancellationToken == cancellation)
                {
                    completion.SetCanceled();
                }
                catch (Exception e)
                {
                    completion.SetException(e);
                }
            });
            return completion.Task;
        }
    }
}
