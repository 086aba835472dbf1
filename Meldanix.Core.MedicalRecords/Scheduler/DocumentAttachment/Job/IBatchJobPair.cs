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
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Interfaces;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    ///     Represents a bulk processing operation for a direct file access based document attachment job.
    ///     The Load Batch represents the set of documents which are going to be evaluated as part of the
    ///     Job.
    ///     If the set exists then that means that the Job can execute, in which case the BatchProcessingJob exists
    ///     to represent the overall batch operation for all of its members.
    /// </summary>
    internal interface IBatchJobPair
    {

        /// <summary>
        ///     The batch job generates a pair of jobs.  The first job loads all items which are to
        ///     be processed for a given batch, the second queue contains all of the items which
        ///     match the conditions as loaded in the batch.
        /// </summary>
        Meldanix.Common.Core.MedicalRecords.DocumentAttachment.IDocumentAttachmentJob ProcessingJob { get; }


        /// <summary>
        ///     The job which loads the batch job items.
        /// </summary>
        Meldanix.Common.Core.MedicalRecords.DocumentAttachment.IDocumentAttachmentJob LoadJob { get; }

        /// <summary>
        ///  Flag which is true when the batch job pair has already been ran at least once
        /// </summary>
        bool HasExecutedBefore { get; }

        /// <summary>
        /// The ID which is used to batch together all of the document ids.
        /// </summary>
        long BatchID { get; }
        
    }
}
