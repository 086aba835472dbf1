/*
 * Blocks the calling thread for the given time and returns early without an exception when the
 * token is canceled. A cancellation wrapped in an AggregateException is swallowed, and Handle
 * rethrows any other inner exception.
 */
using System.Threading;
using System;

namespace Meldanix.PlatterManagement.Core.Processors
{
    internal static class ProcessingUtil
    {
        public static void Delay( int milliseconds, CancellationToken cancelToken )
        {
            try
            {
                System.Threading.Tasks.Task.Delay( milliseconds, cancelToken ).Wait();
            }
            catch( System.Threading.Tasks.TaskCanceledException ) { }
            catch( AggregateException ae )
            {
                // Suppress TaskCanceledException's, rethrow anything unexpected
                ae.Handle( ex => ex is System.Threading.Tasks.TaskCanceledException );
            }
        }
    }
}
