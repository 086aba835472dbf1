/*
 * Runs the scan queue keyword focus script on top of KeywordEventExecutor, which reads and checks
 * the parameters and builds KeywordPanel. Its own BeforeExecuteEvent wraps that panel with the
 * existing records, queue, keyword type and value into event arguments. ExecuteEvent passes these
 * to the script, and GetResults returns the panel's updated date, document type, modified flag,
 * keyword records and reverse keyset lookup name.
 */
using Meldanix.Public;
using Meldanix.Unity.Scripts.Utilities;
using Meldanix.Unity.Scripts.Runtime.EventExecutors.Utilities;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Indexing
{
    /// <summary>
    /// Canvas "keyword focus" event executor.
    /// </summary>
    internal class KeywordFocusEventExecutor : KeywordEventExecutor<IScanQueueKeywordFocusEventScript>
    {
        /// <summary>
        /// Set only in BeforeExecuteEvent after the base checks succeed; StatusMessageEventArgs and
        /// GetResults both read it.
        /// </summary>
        private ScanQueueKeywordFocusEventArgs EventArgs { get; set; }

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
        /// Called before event execution.
        /// </summary>
        protected override void BeforeExecuteEvent()
        {
            // Runs first so KeywordPanel is created before the constructor below reads it.
            base.BeforeExecuteEvent();

            this.EventArgs = new ScanQueueKeywordFocusEventArgs(
                this.KeywordPanel,
                this.ExistingKeywordRecords,
                this.ScanQueue,
                this.KeywordType,
                this.KeywordValue);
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

            // Null when BeforeExecuteEvent failed, in which case only the base results are
            // written.
            if (this.EventArgs != null)
            {
                results.SetResult("DocumentDate", Meldanix.Public.Utility.DateTimeToEpoch(EventArgs.Results.KeywordPanelUpdates.DocumentDate));
                results.SetResult("DocumentTypeID", ExecutorUtilities.SafeDocumentTypeID(EventArgs.Results.KeywordPanelUpdates.DocumentType));
                results.SetResult("IsModified", EventArgs.Results.KeywordPanelUpdates.IsModified);
                // Keyword records are serialized with KeywordPanelKeywordRecordSerializer before
                // being added; no ScriptResult entry is written by this executor.
                results.SetResult("KeywordRecords", new KeywordPanelKeywordRecordSerializer().SerializeList(EventArgs.Results.KeywordPanelUpdates.KeywordRecords));
                results.SetResult("ReverseKeysetLookupName", EventArgs.Results.KeywordPanelUpdates.ReverseKeysetLookupName);
            }
        }
    }
}
