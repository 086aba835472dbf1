using System.Linq;
using Meldanix.Public;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Utilities;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Indexing
{
    /// <summary>
    /// Canvas keyword event executor
    /// </summary>
    /// <typeparam name="TScriptInterface">The interface for the script event to execute.</typeparam>
    internal abstract class KeywordEventExecutor<TScriptInterface> : CanvasEventExecutor<TScriptInterface> where TScriptInterface : class, IUnityEvent
    {
        /// <summary>Gets or sets the document type id</summary>
        public LongID DocumentTypeID { get; set; }

        /// <summary>Gets or sets the document date in epoch format</summary>
        public long DocumentDateEpoch { get; set; }

        /// <summary>
        /// Gets or sets the keyword records
        /// </summary>
        public KeywordRecordList KeywordRecords { get; set; }

        /// <summary>
        /// Gets or sets the existing keyword records
        /// </summary>
        public KeywordRecordList ExistingKeywordRecords { get; set; }

        /// <summary>
        /// Gets or sets the scan queue
        /// </summary>
        public ScanQueue ScanQueue { get; set; }

        /// <summary>
        /// Gets or sets the keyword type
        /// </summary>
        public KeywordType KeywordType { get; set; }

        /// <summary>
        /// Gets or sets the keyword value
        /// </summary>
        public string KeywordValue { get; set; }

        /// <summary>
        /// Gets or sets the keyword panel.
        /// </summary>
        protected IndexKeywordPanel KeywordPanel { get; set; }

        /// <summary>
        /// Sets event parameters from a collection
        /// </summary>
        /// <param name="parameters">The parameters collection</param>
        public override void SetParameters(EventExecutor.ISetParametersCollection parameters)
        {
            // Base parameters are read first so that Application is available for the lookups
            // below.
            base.SetParameters(parameters);

            DefaultSetParametersCollection paramCollection = new DefaultSetParametersCollection(parameters);

            this.DocumentTypeID = paramCollection.GetLongIDParameter("DocumentTypeID");
            this.DocumentDateEpoch = paramCollection.GetLongParameter("DocumentDate");

            Meldanix.Types.ElementList keywordRecordsElementList = paramCollection.GetParameter<Meldanix.Types.ElementList>("KeywordRecords");
            // The records are built against DocumentTypeID, so that ID must be read first.
            this.KeywordRecords = KkrSerializer.CreateKeywordRecordList(
                this.Application,
                keywordRecordsElementList,
                this.DocumentTypeID);

            long documentID = paramCollection.GetLongParameter("DocumentID");
            // A DocumentID of zero or less means there is no stored document yet, so no stored
            // keywords are loaded.
            if (documentID > 0)
            {
                this.ExistingKeywordRecords = ExecutorUtilities.GetExistingKeywordRecords(
                    this.Application,
                    new LongID(documentID));
            }
            else
            {
                // An empty list rather than null, so BeforeExecuteEvent does not reject a new
                // document for a missing DocumentID.
                this.ExistingKeywordRecords = new KeywordRecordList();
            }

            LongID scanQueueID = paramCollection.GetLongIDParameter("ScanQueueID");
            this.ScanQueue = this.Application.Core.BatchManagement.ScanQueues.Find(scanQueueID);

            LongID keywordTypeID = paramCollection.GetLongIDParameter("KeywordTypeID");
            // Find may return null for an unknown ID; this is reported as KeywordTypeID before
            // execution.
            this.KeywordType = this.Application.Core.KeywordTypes.Find(keywordTypeID);

            this.KeywordValue = paramCollection.GetStringParameter("KeywordValue");
        }

        /// <summary>
        /// Called before event execution.
        /// </summary>
        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            // Zero is allowed here, so the event can run before a document type is chosen.
            if (this.DocumentTypeID < 0)
            {
                throw new InvalidParameterException("DocumentTypeID");
            }

            // Keyword records are required only once a document type is set; with DocumentTypeID
            // 0, an empty or null list passes.
            if (this.DocumentTypeID != 0 && (this.KeywordRecords == null || !this.KeywordRecords.Any()))
            {
                throw new InvalidParameterException("KeywordRecords");
            }

            if (this.ExistingKeywordRecords == null)
            {
                // A null list can only come from the lookup for a positive DocumentID, so the
                // error names DocumentID.
                throw new InvalidParameterException("DocumentID");
            }

            if (this.ScanQueue == null)
            {
                throw new InvalidParameterException("ScanQueueID");
            }

            if (this.KeywordType == null)
            {
                throw new InvalidParameterException("KeywordTypeID");
            }

            // Locks are cleared only after validation succeeds.
            this.Application.DocumentLocks.Clear();

            // Derived classes read KeywordPanel when they build their event arguments, so they
            // must call this base method first.
            this.KeywordPanel = new IndexKeywordPanel(
                this.Application,
                this.DocumentTypeID,
                Meldanix.Public.Utility.EpochToDateTime(this.DocumentDateEpoch),
                this.KeywordRecords);
        }
    }
}
