/*
 * BatchItemsJobExecutor reads CancelStatus before and during each pass, asks ComponentLoader for a
 * batch's components, and uses StatusContainerProvider to wrap the pair's processing job before
 * running it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    /// Groups the component loader, status-container factory and shared cancel flag used by the
    /// batch executor.
    /// </summary>
    internal sealed class BatchJobProperties : IBatchJobProperties
    {
        public BatchJobProperties( ILoadJobComponentsProvider loadJobComponentsProvider,
                                   IJobStatusContainerProvider statusContainerProvider,
                                   ICancelStatus cancelStatus)
        {
            // A null argument fails here at construction, so the executor can read all three
            // properties later without null checks.
            Guard.VerifyArgumentNotNull( loadJobComponentsProvider, nameof( loadJobComponentsProvider ) );
            Guard.VerifyArgumentNotNull( statusContainerProvider, nameof( statusContainerProvider ) );
            Guard.VerifyArgumentNotNull(cancelStatus, nameof(cancelStatus));

            ComponentLoader = loadJobComponentsProvider;
            StatusContainerProvider = statusContainerProvider;
            CancelStatus = cancelStatus;
        }

        /// <summary>
        /// The executor's outer loop, wait loop and lock retries all poll this one object, so a
        /// single cancellation stops each of them.
        /// </summary>
        public ICancelStatus CancelStatus { get; }
        public IJobStatusContainerProvider StatusContainerProvider { get; }
        public ILoadJobComponentsProvider ComponentLoader { get; }
    }
}
