/*
 * Adds item scheduling to the job status container, so one object both tracks a job's saved state
 * and writes that job's items.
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
#region Using Directives

using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad;

#endregion

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    internal interface IJobContainer : IJobStatusContainer
    {
        void DeleteScheduledItemsForJob();
        /// <summary>
        /// Takes the same range type that IJobItemInserter.InsertJobItemEntries accepts along with
        /// a job.
        /// </summary>
        void InsertJobItems(IDocumentIDRange range);
    }
}
