using System;
using System.Collections.Generic;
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
using System.Linq;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    ///     Provides a container structure to build attachment queues for the immediate future
    ///     and wrap up logic as to what gets processed when to prevent bad behavior.
    ///     The component handles the loading of documents and updates their attachment queue
    ///     status for the immediate future based upon data which was supplied before hand.
    ///     Today, that data consists of any immediate queue jobs.
    ///     The intention of this component is to do the following.
    ///     It allows for data access to be encapsulated and abstracted away from the implementation of the task, which
    ///     allows
    ///     for the task functionality to be more deeply documented and improves observability
    ///     This lays the ground work for an eventual asynchronous version of the task, although currently Startup is unable
    ///     to enact that change
    ///     This also keeps all of the behavior pertaining to each junction of the document type mitigated in one place.
    ///     Lastly, it allows for data access to be fully carved away from the implementation functionality.  For instance,
    ///     if you wish to
    ///     remove the recurring portion of the task, or implement a push-feed style operation, the operation can be replaced
    ///     with ease.
    /// </summary>
    /// <remarks>
    ///     This task was moved from a single static class into a few more defined (semi static) classes with a strong
    ///     dependency graph.
    /// </remarks>
    internal interface IAttachmentTaskCreator
    {
        /// <summary>
        /// Status of the queue currently being processed.
        /// </summary>
        IAttachmentTaskStatus Status { get; }

        /// <summary>
        /// Count of documents that have finished processing across runs.
        /// </summary>
        long TotalFinsihedProcessing { get; }

        /// <summary>
        /// Loads the job's documents starting at minDocID and processes them, returning the IDs
        /// that were handled; the caller passes a higher minDocID to continue with the next chunk.
        /// </summary>
        IProcessedDocumentIDs LoadAndProcessDocuments(Common.Core.MedicalRecords.DocumentAttachment.IDocumentAttachmentJob job, long minDocID);
    }
}
