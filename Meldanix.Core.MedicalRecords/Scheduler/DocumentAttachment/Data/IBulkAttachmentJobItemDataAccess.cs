using System;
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
using System.Collections.Generic;
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data
{
    /// <summary>
    ///     Represents a Data driver for active document attachment processing queue items.
    ///     This object allows the interaction, generation, and deletion of particular document
    ///     attachment queue item objects
    /// </summary>
    internal interface IBulkAttachmentJobItemDataAccess
    {

        /// <summary>
        /// Flag if the session is allowing 64 bit numbers for insertion/updates.
        /// </summary>
        bool Supports64BitNumbers { get; }


        /// <summary>
        /// Removes a single documentID from the set of IDs which are to be processed for
        /// a given Job, and updated the queueJobProgress count by one to indicate that the document is no longer to be processed
        /// </summary>
        /// <remarks>
        /// Helps to keep the count in syc at all times
        /// </remarks>
        /// <param name="jobID"></param>
        /// <param name="docID"></param>
        void DeleteJobDocumentAndIncrementProcessCount(long jobID, long docID);

        /// <summary>
        /// Deletes the document attachment job items corresponding to the given documentIDs
        /// </summary>
        /// <param name="documentAttachmentJobsDocumentIds"></param>
        void DeleteDocumentAttachmentJobItemsByDocumentIDs(IEnumerable<long> documentAttachmentJobsDocumentIds);

        /// <summary>
        ///     Deletes all of the document attachment job items for a given StarDocumentAttachmentJob ID.
        ///     This action is performed when a job is rescheduled and the items are no longer valid.
        /// </summary>
        /// <param name="jobID"></param>
        void DeleteScheduledJobItems(long jobID);

        /// <summary>
        ///     Attempts to load the max document ID
        /// </summary>
        /// <param name="documentTypeID"></param>
        /// <returns></returns>
        long GetMaxDocumentIDForDocumentType(long documentTypeID);

        /// <summary>
        ///  Returns the maximum document ID for orphaned documents.
        /// </summary>
        /// <returns></returns>
        long GetMaxDocumentIDForOrphanedDocuments();

        /// <summary>
        /// Returns the minimum document ID to be attached for orphaned documents
        /// </summary>
        /// <returns></returns>
        long GetMinDocumentIDForOrphanedDocuments();

        /// <summary>
        ///     Attempts to load the Minimum Document ID
        /// </summary>
        /// <param name="documentTypeID"></param>
        /// <returns></returns>
        long GetMinDocumentIDForDocumentType(long documentTypeID);

        /// <summary>
        ///     Gets the MIN document ID which is ready to attach for a given job ID
        /// </summary>
        /// <param name="jobID"></param>
        long GetMinDocumentIDForJob(long jobID);

        /// <summary>
        ///  Returns the maximum document ID to attach for a given batch of documents.
        /// </summary>
        /// <param name="batchID"></param>
        /// <returns></returns>
        long GetMaxDocumentIDForBatch(long batchID);

        /// <summary>
        /// Returns the minimum document ID to attach for a given queue ID
        /// </summary>
        /// <param name="batchID"></param>
        /// <returns></returns>
        long GetMinDocumentIDForBatch(long batchID);

        /// <summary>
        ///     Inserts the given document ID into the document attachment item queue
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="documentTypeID"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        long InsertMissingPatientAttachForDocumentType(long jobID, long documentTypeID, IDocumentIDRange range);

        /// <summary>
        ///     Inserts the given document ID into the document attachment item queue for all orphaned documents
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        long InsertMissingPatientAttachForOrphanedDocuments(long jobID, IDocumentIDRange range);

        /// <summary>
        ///     Creates the required document attachment items for a single task.
        ///     The import attach queues are more or less linear in nature and built from the MIN-MAX document ID and document
        ///     type.
        ///     IE its an inefficient query due to its dependence on the document ID for ordering.  The queue may be reevaluated
        ///     in the
        ///     future to attempt to squeeze out performance where/when possible.
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="batchID"></param>
        /// <param name="range"></param>
        long InsertMissingDocumentAttachmentItemsForBatch(long jobID, long batchID, IDocumentIDRange range);

        /// <summary>
        ///     Gets an enumerable of all Document attachment queue items to be processed and returns it.  This is a read only
        ///     operation and does not perform any Lease Lock type operations on the object
        /// </summary>
        /// <param name="jobID"></param>
        /// <param name="minDocID"></param>
        /// <returns></returns>
        IEnumerable<Common.Core.MedicalRecords.DocumentAttachment.IDocumentAttachmentJobItem> GetNextItemsToProcess(long jobID, long minDocID);
    }
}
