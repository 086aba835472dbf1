/*
 * Runs the scan queue script that indexes a document into an existing one. SetParameters turns the
 * raw parameter collection into typed values: it builds both keyword record lists against the
 * document type and looks up the scan queue and the revised document through Application.Core.
 * BeforeExecuteEvent rejects missing or invalid values, clears the application's document locks,
 * wraps the new keywords in an IndexKeywordPanel and stores the event arguments. ExecuteEvent
 * hands those arguments to the script, and StatusMessageEventArgs exposes them, so both depend on
 * BeforeExecuteEvent having succeeded first. No results are added beyond what the base class
 * writes.
 */
using System;
using System.Linq;
using Meldanix.Public;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Indexing
{
    /// <summary>
    /// Canvas "index document into existing" event executor.
    /// </summary>
    internal class IndexDocumentIntoExistingEventExecutor : CanvasEventExecutor<IScanQueueIndexDocumentIntoExistingEventScript>
    {
        /// <summary>
        /// The document type ID.
        /// </summary>
        public LongID DocumentTypeID { get; set; }

        /// <summary>
        /// The document date epoch.
        /// </summary>
        public long DocumentDateEpoch { get; set; }

        /// <summary>
        /// The keyword records.
        /// </summary>
        public KeywordRecordList KeywordRecords { get; set; }

        /// <summary>
        /// The existing keyword records.
        /// </summary>
        public KeywordRecordList ExistingKeywordRecords { get; set; }

        /// <summary>
        /// The scan queue.
        /// </summary>
        public ScanQueue ScanQueue { get; set; }

        /// <summary>
        /// The revised document.
        /// </summary>
        public Meldanix.Unity.Document RevisedDocument { get; set; }

        /// <summary>
        /// Null until BeforeExecuteEvent passes all of its checks; the arguments then carry the
        /// queue, the existing keywords, the panel and the revised document.
        /// </summary>
        private ScanQueueIndexDocumentIntoExistingEventArgs EventArgs { get; set; }

        /// <summary>
        /// Gets the status message event arguments
        /// </summary>
        protected override IStatusMessageEventArgs StatusMessageEventArgs
        {
            get
            {
                // Returns null if BeforeExecuteEvent has not yet built the arguments or threw
                // before doing so.
                return this.EventArgs;
            }
        }

        /// <summary>
        /// Sets event parameters from a collection
        /// </summary>
        /// <param name="parameters">The parameters collection</param>
        public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            DefaultSetParametersCollection paramCollection = new DefaultSetParametersCollection(parameters);

            // DocumentTypeID is read first because both keyword list conversions below are built
            // against it.
            this.DocumentTypeID = paramCollection.GetLongIDParameter("DocumentTypeID");
            this.DocumentDateEpoch = paramCollection.GetLongParameter("DocumentDate");

            Meldanix.Types.ElementList keywordRecordsElementList = paramCollection.GetParameter<Meldanix.Types.ElementList>("KeywordRecords");

            this.KeywordRecords = KkrSerializer.CreateKeywordRecordList(
                this.Application,
                keywordRecordsElementList,
                this.DocumentTypeID);
            // Converted with the same document type ID as the new records; unlike KeywordRecords,
            // an empty result is accepted later and only null is rejected.
            var existingKeywordRecordsElementList = paramCollection.GetParameter<Meldanix.Types.ElementList>("ExistingKeywordRecords");

            this.ExistingKeywordRecords = KkrSerializer.CreateKeywordRecordList(
                this.Application,
                existingKeywordRecordsElementList,
                this.DocumentTypeID);

            LongID scanQueueID = paramCollection.GetLongIDParameter("ScanQueueID");
            // A null lookup result is kept here and reported as an invalid ScanQueueID in
            // BeforeExecuteEvent.
            this.ScanQueue = this.Application.Core.BatchManagement.ScanQueues.Find(scanQueueID);

            LongID revisedDocumentID = paramCollection.GetLongIDParameter("RevisedDocumentID");
            this.RevisedDocument = this.Application.Core.GetDocumentByID(revisedDocumentID);
        }

        /// <summary>
        /// Called before event execution.
        /// </summary>
        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // Zero and negative IDs are both rejected, so this event always needs a concrete
            // document type; for example, an ID of 0 throws before any keyword check.
            if (this.DocumentTypeID <= 0)
            {
                throw new InvalidParameterException("DocumentTypeID");
            }

            // The new keyword set must hold at least one record, whereas ExistingKeywordRecords
            // may be empty.
            if (this.KeywordRecords == null || !this.KeywordRecords.Any())
            {
                throw new InvalidParameterException("KeywordRecords");
            }

            if (this.ExistingKeywordRecords == null)
            {
                throw new InvalidParameterException("ExistingKeywordRecords");
            }

            if (this.ScanQueue == null)
            {
                throw new InvalidParameterException("ScanQueueID");
            }

            if (this.RevisedDocument == null)
            {
                throw new InvalidParameterException("RevisedDocumentID");
            }

            // Reached only after every check passes, so a rejected call leaves the document locks
            // untouched.
            this.Application.DocumentLocks.Clear();

            // The panel receives the date as a DateTime converted from the epoch parameter.
            IndexKeywordPanel keywordPanel = new IndexKeywordPanel(
                this.Application,
                this.DocumentTypeID,
                Meldanix.Public.Utility.EpochToDateTime(this.DocumentDateEpoch),
                this.KeywordRecords);

            this.EventArgs = new ScanQueueIndexDocumentIntoExistingEventArgs(
                this.ScanQueue,
                this.ExistingKeywordRecords,
                keywordPanel,
                this.RevisedDocument);
        }

        /// <summary>
        /// Executes the specific Canvas event.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();
            TypedEvent.OnItemExecute(this.Application, this.EventArgs);
        }
    }
}
