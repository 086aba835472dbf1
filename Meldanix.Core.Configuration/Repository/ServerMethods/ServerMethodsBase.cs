/*
 * Lets derived server-method classes run a synchronous function as a task, one call at a time per
 * instance. A call that arrives while another runs blocks on the semaphore until the earlier task
 * body ends.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Utility;

namespace Meldanix.Core.Configuration.Repository.ServerMethods
{
    public class ServerMethodsBase
    {
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        private String _methodNameInProgress = null;

        public ServerMethodsBase()
        {

        }

        protected Task<Tresult> RunAsync<Tresult>(Func<Tresult> fnFunc, CancellationToken cancellation, [CallerMemberName] string asyncMethodName = "")
        {
            // A blocking wait on the calling thread, not awaited; the semaphore is released only
            // in the task body's finally block.
            this._semaphore.Wait(cancellation);

            if (this._methodNameInProgress != null)
            {
                throw new InvalidOperationException("There was an attempt to start an asynchronous operation (" + asyncMethodName
                    + ") which failed because another asynchronous operation (" + this._methodNameInProgress + ") is already in progress");
            }

            return AsyncUtility.RunAsync(() =>
            {
                try
                {
                    this._methodNameInProgress = asyncMethodName;
                    return fnFunc();
                }
                finally
                {
                    // Cleared before the release, so the next caller to get past Wait finds no
                    // operation in progress.
                    this._methodNameInProgress = null;
                    this._semaphore.Release();
                }
            }, cancellation);   
        }
    }
}
