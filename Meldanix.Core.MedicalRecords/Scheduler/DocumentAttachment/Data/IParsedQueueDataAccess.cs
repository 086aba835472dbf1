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
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data
{
    /// <summary>
    ///     Represents a Data driver for active document attachment processing queue items.
    ///     This object allows the interaction, generation, and deletion of particular document
    ///     attachment queue item objects
    /// </summary>
    internal interface IParsedQueueDataAccess
    {

        /// <summary>
        ///     Gets the StarParsedQueue info given the job, or otherwise
        ///     returns null.
        /// </summary>
        /// <param name="job"></param>
        /// <returns></returns>
        IParsedQueue FindWithAsyncAttachmentSet(IDocumentAttachmentJob job);

        /// <summary>
        ///     Using the database updates the parsed queue setting the status to "completed".
        /// </summary>
        void SetEvaluatedAttachmentBatchCompleted(IParsedQueue parsedQueue);

        /// <summary>
        /// Gets the parsed queue based on the batch ID.
        /// </summary>
        IParsedQueue FromBatchID(long batchID);
    }
}
