using System;
using System.Threading;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.PlatterManagement.Dependencies;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.Core;
using Meldanix.PlatterManagement.Processors;

namespace Meldanix.Core.PlatterManagementProcesses.Scheduler
{
    /// <summary>
    /// Runs one platter management queue processor for a scheduler task. The processor is taken
    /// from the platter management feature factory over the session the scheduler runs the task
    /// with, as the core's own platter management entry points build it (Factory, CoreCommit).
    /// </summary>
    internal class QueueProcessorSchedulable : ISchedulable
    {
        private readonly Func<IFeatureFactory, IQueueProcessor> _getProcessor;
        /// <summary>
        /// Passed to the processor, which stops between its jobs or files once it is cancelled.
        /// </summary>
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();

        internal QueueProcessorSchedulable(Func<IFeatureFactory, IQueueProcessor> getProcessor)
        {
            _getProcessor = getProcessor;
        }

        public bool WasCancelled
        {
            get { return _cts.IsCancellationRequested; }
        }

        /// <summary>
        /// Returns the count the processor reports (see the meta's ProcessedCountLabel); a run
        /// cancelled by a thrown cancellation returns 0.
        /// </summary>
        public long Execute(Session session, IProgress<ExecuteTaskProgressInfo> progress)
        {
            IQueueProcessor processor = _getProcessor(Production.GetFactory(new DependencyFactory(session)));
            try
            {
                return processor.ProcessQueue(progress, _cts.Token);
            }
            catch (OperationCanceledException) when (_cts.IsCancellationRequested)
            {
                return 0;
            }
        }

        public void OnCancel()
        {
            _cts.Cancel();
        }
    }
}
