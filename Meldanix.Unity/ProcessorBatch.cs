using System;

using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// Represents a processor batch.
    /// </summary>
    public sealed class ProcessorBatch : UnityObject, IBatch
    {
        /// <summary>
        /// The user who created the batch.
        /// </summary>
        public User CreatedBy
        {
            // Only ID and Name are supported on a processor batch; CreatedBy, EndDate, StartDate,
            // Status, AddDocuments, Lock and Transition always throw.
            get { throw new NotImplementedException("Not yet implemented for ProcessorBatch."); }
        }

        /// <summary>
        /// The date the batch ended indexing.
        /// </summary>
        public DateTime EndDate
        {
            get { throw new NotImplementedException("Not yet implemented for ProcessorBatch."); }
        }

        /// <summary>
        /// The system wide unique identifier for the batch object.
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// A name of the batch object.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// The the batch started indexing.
        /// </summary>
        public DateTime StartDate
        {
            get { throw new NotImplementedException("Not yet implemented for ProcessorBatch."); }
        }

        /// <summary>
        /// The status of the object.
        /// </summary>
        public BatchStatus Status
        {
            get { throw new NotImplementedException("Not yet implemented for ProcessorBatch."); }
        }



        internal ProcessorBatch(Application app)
            :
            base(app)
        {
        }



        /// <summary>
        /// Gets the number of unindexed documents in this processor batch.
        /// </summary>
        /// <returns>An object containing the document counts of this processor batch.</returns>
        public ProcessorBatchDocumentCounts GetDocumentCounts()
        {
            // Requires ID to be set, since counts are looked up by it.
            ProcessorBatchDocumentCounts ret =
                Application.CoreContext.ProcessorBatchServiceAccess.GetDocumentCounts(ID);

            // Links the counts back to this batch.
            ret.ProcessorBatch = this;

            return ret;
        }
        /// <summary>
        /// Adds documents to the processor batch.
        /// </summary>
        /// <param name="documents">A list of documents.</param>
        public void AddDocuments(System.Collections.Generic.IEnumerable<Document> documents)
        {
            throw new NotImplementedException("Not yet implemented for ProcessorBatch.");
        }

        /// <summary>
        /// Lock the processor batch.
        /// </summary>
        /// <returns>A lock object.</returns>
        public BatchLock Lock()
        {
            throw new NotImplementedException("Not yet implemented for ProcessorBatch.");
        }

        /// <summary>
        /// Transition the processor batch.
        /// </summary>
        /// <returns>The new batch status.</returns>
        public BatchStatus Transition()
        {
            throw new NotImplementedException("Not yet implemented for ProcessorBatch.");
        }
    }
}
