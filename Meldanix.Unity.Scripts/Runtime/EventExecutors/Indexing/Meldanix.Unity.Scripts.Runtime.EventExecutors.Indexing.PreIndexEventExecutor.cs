/*
 * Runs the scan queue pre index script. SetParameters reads the document type, epoch date and new
 * keyword records, loads the existing keyword records for the given document ID and looks up the
 * scan queue. BeforeExecuteEvent validates these values, clears document locks, builds an
 * IndexKeywordPanel and stores the event arguments, which ExecuteEvent passes to the script and
 * StatusMessageEventArgs exposes. GetResults writes back the panel's modified flag, document type,
 * serialized keyword records, epoch date and reverse keyset lookup name, along with the script's
 * execution status.
 */
using System;
using System.Linq;
using Meldanix.Public;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Utilities;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Indexing
{
    /// <summary>
    /// Canvas "pre index event" event executor.
    /// </summary>
    internal class PreIndexEventExecutor : CanvasEventExecutor<IScanQueuePreIndexEventScript>
    {
        /// <summary>
        /// The document type ID.
        /// </summary>
        public LongID DocumentTypeID { get; internal set; }

        /// <summary>
        /// The document date epoch.
        /// </summary>
        public long DocumentDateEpoch { get; private set; }

        /// <summary>
        /// The keyword records.
        /// </summary>
        public KeywordRecordList KeywordRecords { get; internal set; }

        /// <summary>
        /// The existing keyword records.
        /// </summary>
        public KeywordRecordList ExistingKeywordRecords { get; internal set; }

        /// <summary>
        /// The scan queue.
        /// </summary>
        public ScanQueue ScanQueue { get; internal set; }

        /// <summary>
        /// Null until BeforeExecuteEvent succeeds; GetResults skips its own entries while it is
        /// null.
        /// </summary>
        private ScanQueuePreIndexEventArgs EventArgs { get; set; }

        /// <summary>
        /// Gets the status message event arguments
        /// </summary>
        protected override IStatusMessageEventArgs StatusMessageEventArgs
        {
            get
            {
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

            // Read first because the keyword record conversion below needs the document type ID.
            this.DocumentTypeID = paramCollection.GetLongIDParameter("DocumentTypeID");
            this.DocumentDateEpoch = paramCollection.GetLongParameter("DocumentDate");

            Meldanix.Types.ElementList keywordRecordsElementList = paramCollection.GetParameter<Meldanix.Types.ElementList>("KeywordRecords");
            this.KeywordRecords = KkrSerializer.CreateKeywordRecordList(
                this.Application,
                keywordRecordsElementList,
                this.DocumentTypeID);

            // The ID is passed straight to GetExistingKeywordRecords; a null result is reported as
            // an invalid DocumentID in BeforeExecuteEvent.
            LongID documentID = paramCollection.GetLongIDParameter("DocumentID");
            this.ExistingKeywordRecords = ExecutorUtilities.GetExistingKeywordRecords(this.Application, documentID);

            LongID scanQueueID = paramCollection.GetLongIDParameter("ScanQueueID");
            this.ScanQueue = this.Application.Core.BatchManagement.ScanQueues.Find(scanQueueID);
        }

        /// <summary>
        /// Called before event execution.
        /// </summary>
        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // Only negative IDs fail here; 0 is allowed.
            if (this.DocumentTypeID < 0)
            {
                throw new InvalidParameterException("DocumentTypeID");
            }

            // With a document type of 0 the keyword records may be null or empty, while any other
            // type needs at least one record; for example, type 0 with no records passes, but type
            // 5 with no records throws.
            if (this.DocumentTypeID != 0 && (this.KeywordRecords == null || !this.KeywordRecords.Any()))
            {
                throw new InvalidParameterException("KeywordRecords");
            }

            // A null here comes from the lookup by DocumentID, so the error names that parameter
            // rather than this property.
            if (this.ExistingKeywordRecords == null)
            {
                throw new InvalidParameterException("DocumentID");
            }

            if (this.ScanQueue == null)
            {
                throw new InvalidParameterException("ScanQueueID");
            }

            // Reached only after all checks pass, so a rejected call leaves the document locks as
            // they were.
            this.Application.DocumentLocks.Clear();

            // The epoch date becomes a DateTime for the panel and is converted back to epoch in
            // GetResults.
            IndexKeywordPanel keywordPanel = new IndexKeywordPanel(
                this.Application,
                this.DocumentTypeID,
                Meldanix.Public.Utility.EpochToDateTime(this.DocumentDateEpoch),
                this.KeywordRecords);

            this.EventArgs = new ScanQueuePreIndexEventArgs(keywordPanel, this.ExistingKeywordRecords, this.ScanQueue);
        }

        /// <summary>
        /// Executes the specific Canvas event.
        /// </summary>
        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();
            TypedEvent.OnItemExecute(this.Application, this.EventArgs);
        }

        /// <summary>
        /// Gets the results
        /// </summary>
        /// <param name="results">The results collection</param>
        public override void GetResults(EventExecutor.IGetResultsCollection results)
        {
            base.GetResults(results);

            if (this.EventArgs != null)
            {
                // Every value written here comes from the panel updates after the script ran, not
                // from the input properties.
                results.SetResult("IsModified", this.EventArgs.Results.KeywordPanelUpdates.IsModified);
                results.SetResult("DocumentTypeID", ExecutorUtilities.SafeDocumentTypeID(this.EventArgs.Results.KeywordPanelUpdates.DocumentType));
                results.SetResult("KeywordRecords", new KeywordPanelKeywordRecordSerializer().SerializeList(EventArgs.Results.KeywordPanelUpdates.KeywordRecords));
                results.SetResult("DocumentDate", Meldanix.Public.Utility.DateTimeToEpoch(this.EventArgs.Results.KeywordPanelUpdates.DocumentDate));
                results.SetResult("ReverseKeysetLookupName", EventArgs.Results.KeywordPanelUpdates.ReverseKeysetLookupName);
                // ScriptResult reports only the execution status of the script result.
                results.SetResult("ScriptResult", this.EventArgs.ScriptResult.ExecutionStatus);
            }
        }
    }
}
