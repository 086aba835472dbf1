/*
 * Runs the scan queue point and shoot indexing script for one document and keyword type.
 * SetParameters reads the document type, date, keyword records, target DocumentID and FieldText,
 * and looks up the scan queue and keyword type through Application.Core. BeforeExecuteEvent checks
 * these values, clears document locks, builds an IndexKeywordPanel and stores event arguments that
 * also receive the application; ExecuteEvent then passes those arguments to the script. GetResults
 * reports the field text held in the event results together with the script's execution status.
 */
using System;
using System.Linq;
using Meldanix.Public;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Indexing
{
    /// <summary>
    /// Canvas "point and shoot indexing" event executor.
    /// </summary>
    internal class PointAndShootIndexingEventExecutor : CanvasEventExecutor<IScanQueuePointAndShootIndexingEventScript>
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
        /// The document ID.
        /// </summary>
        public LongID DocumentID { get; internal set; }

        /// <summary>
        /// The scan queue.
        /// </summary>
        public ScanQueue ScanQueue { get; internal set; }

        /// <summary>
        /// The keyword type.
        /// </summary>
        public KeywordType KeywordType { get; internal set; }

        /// <summary>
        /// The field text.
        /// </summary>
        public string FieldText { get; private set; }

        /// <summary>
        /// Null until BeforeExecuteEvent succeeds; ExecuteEvent, StatusMessageEventArgs and
        /// GetResults all read it.
        /// </summary>
        private ScanQueuePointAndShootIndexingEventArgs EventArgs { get; set; }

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

            // Read before the keyword records because their conversion is built against this
            // document type ID.
            this.DocumentTypeID = paramCollection.GetLongIDParameter("DocumentTypeID");
            this.DocumentDateEpoch = paramCollection.GetLongParameter("DocumentDate");

            Meldanix.Types.ElementList keywordRecordsElementList = paramCollection.GetParameter<Meldanix.Types.ElementList>("KeywordRecords");
            this.KeywordRecords = KkrSerializer.CreateKeywordRecordList(
                this.Application,
                keywordRecordsElementList,
                this.DocumentTypeID);

            // Kept as the raw ID; unlike the scan queue and keyword type it is not resolved to an
            // object, only range-checked later.
            this.DocumentID = paramCollection.GetLongIDParameter("DocumentID");

            LongID scanQueueID = paramCollection.GetLongIDParameter("ScanQueueID");
            this.ScanQueue = this.Application.Core.BatchManagement.ScanQueues.Find(scanQueueID);

            LongID keywordTypeID = paramCollection.GetLongIDParameter("KeywordTypeID");
            this.KeywordType = this.Application.Core.KeywordTypes.Find(keywordTypeID);

            // FieldText is not checked in BeforeExecuteEvent and is passed to the event arguments
            // as read.
            this.FieldText = paramCollection.GetStringParameter("FieldText");
        }

        /// <summary>
        /// Called before event execution.
        /// </summary>
        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // Both zero and negative values fail, so for example DocumentTypeID 0 throws here
            // before KeywordRecords is looked at.
            if (this.DocumentTypeID <= 0)
            {
                throw new InvalidParameterException("DocumentTypeID");
            }

            if (this.KeywordRecords == null || !this.KeywordRecords.Any())
            {
                throw new InvalidParameterException("KeywordRecords");
            }

            // DocumentID must be positive; a value of 0 is rejected here rather than treated as no
            // document.
            if (this.DocumentID <= 0)
            {
                throw new InvalidParameterException("DocumentID");
            }

            if (this.ScanQueue == null)
            {
                throw new InvalidParameterException("ScanQueueID");
            }

            // The checks run in a fixed order, so when several parameters are bad the exception
            // names the first one that fails.
            if (this.KeywordType == null)
            {
                throw new InvalidParameterException("KeywordTypeID");
            }

            // Only reached once every check has passed, so an invalid call does not clear the
            // locks.
            this.Application.DocumentLocks.Clear();

            // The panel receives the date as a DateTime converted from the epoch parameter.
            IndexKeywordPanel keywordPanel = new IndexKeywordPanel(
                this.Application,
                this.DocumentTypeID,
                Meldanix.Public.Utility.EpochToDateTime(this.DocumentDateEpoch),
                this.KeywordRecords);

            this.EventArgs = new ScanQueuePointAndShootIndexingEventArgs(
                this.Application,
                this.ScanQueue,
                this.DocumentID,
                keywordPanel,
                this.KeywordType,
                this.FieldText);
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
                // FieldText is read back from the event results, not from the FieldText property
                // set in SetParameters.
                results.SetResult("FieldText", this.EventArgs.Results.FieldText);
                results.SetResult("ScriptResult", this.EventArgs.ScriptResult.ExecutionStatus);
            }
        }
    }
}
