/*
 * Contract for queuing the work of a document attachment job from a minimum document ID onward,
 * reporting back through a queuing state whether the run can go on.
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
namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    #region Using Directives

    using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;

    #endregion

    internal interface IJobQueuer
    {
        /// <summary>
        /// Lets callers see whether a queuing pass is underway without calling QueueJobs.
        /// </summary>
        bool IsCurrentlyProcessing { get; }
        long TotalProcessed { get; }

        IJobQueuingState QueueJobs(IDocumentAttachmentJob documentAttachment, long minDocID);
    }
}
