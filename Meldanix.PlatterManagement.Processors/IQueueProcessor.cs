/*
 * Works through a queue under a cancellation token, reports progress, and returns a long.
 */
using Meldanix.Common.Core.Scheduler;
using System.Threading;

namespace Meldanix.PlatterManagement.Processors
{
    public interface IQueueProcessor
    {
        long ProcessQueue(System.IProgress<ExecuteTaskProgressInfo> progress, CancellationToken cancelToken);
    }
}
