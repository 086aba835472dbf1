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
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Interfaces;
using System;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    ///     Loads and processes a single Job (consisting of a load and a process queue) in a batch fashion where
    ///     the Date Range is evaluated and the DocumentAttachment operation only takes place once a week.
    /// </summary>
    internal interface IBatchItemsJobExecutor
    {
        /// <summary>
        ///     Loads each queue which is ready to be loaded and optionally processes the job.
        /// </summary>
        /// <param name="currentLoadJob"></param>
        /// <param name="processLock"></param>
        void LoadAndProcessBatchItems(Meldanix.Common.Core.MedicalRecords.DocumentAttachment.IDocumentAttachmentJob currentLoadJob, ILeaseLock processLock);

    }
}
