/*
 * Bundles the scheduler state, load and processing settings, job status provider and batch
 * executor into one object for job creation.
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
    internal class JobCreationProperties
    {
        /// <summary>
        /// Leaves every property null; because the setters are private, an instance built this way
        /// stays empty.
        /// </summary>
        public JobCreationProperties() { }
        /// <summary>
        /// All five arguments must be non-null; the values cannot change after construction because
        /// the setters are private.
        /// </summary>
        public JobCreationProperties( ISchedulableState state,
                                      ILoadItemsProperties load,
                                      IProcessItemsProperties processItem,
                                      IJobStatusProvider jobStatus,
                                      IBatchItemsJobExecutor batchJob )
        {
            Guard.VerifyArgumentNotNull( state, nameof( state ) );
            Guard.VerifyArgumentNotNull( load, nameof( load ) );
            Guard.VerifyArgumentNotNull( processItem, nameof( processItem ) );
            Guard.VerifyArgumentNotNull( batchJob, nameof( batchJob ) );
            Guard.VerifyArgumentNotNull( jobStatus, nameof( jobStatus ) );
            JobStatusProvider = jobStatus;
            StateProperties = state;
            LoadProperties = load;
            ProcessItemProperties = processItem;
            BatchJobExecutor = batchJob;
        }

        public ISchedulableState StateProperties { get; private set; }
        public ILoadItemsProperties LoadProperties { get; private set; }
        public IProcessItemsProperties ProcessItemProperties { get; private set; }
        public IJobStatusProvider JobStatusProvider { get; private set; }
        public IBatchItemsJobExecutor BatchJobExecutor { get; private set; }


    }
}
