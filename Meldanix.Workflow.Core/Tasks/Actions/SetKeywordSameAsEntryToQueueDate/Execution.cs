/*
 * Copies the date a work item entered its lifecycle queue onto a configured keyword of that item.
 * Execute rejects an unset keyword type and marks the run Failed up front. It sets Success only
 * after the item has been stored and the keyword add has not reported failure. Negative IDs are
 * treated as system keywords, and only the document-date ID is accepted. Positive IDs try the
 * intermediate keyword record list first and fall back to adding the keyword directly to the
 * document.
 */
using System;
using Meldanix.Keywords;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetKeywordSameAsEntryToQueueDate;
using WorkflowServerUtils = Meldanix.Core.WorkflowServerUtils;

namespace Meldanix.Workflow.Core.Tasks.Actions.SetKeywordSameAsEntryToQueueDate
{
    internal class   Execution   :   ExecutionBase<TaskConfiguration,   IWorkItemWithKeywords>
    {
        /// <summary>
        /// The only negative (system) keyword type ID this action accepts; it is written to the
        /// item's Date property, not to a keyword record.
        /// </summary>
        private const      long                                      DocumentDateKeywordTypeID   =   -6;

        private readonly   ITaskExecutionUtils                   _taskExecutionUtils;
        private readonly   IIntermediateKeywordRecordListProvider    _intermediateKeywordRecordListProvider;

        public Execution ( ITaskExecutionUtils   taskExecutionUtils,    IIntermediateKeywordRecordListProvider    intermediateKeywordRecordListProvider )
        {
            Guard.VerifyArgumentNotNull     ( taskExecutionUtils,                 nameof ( taskExecutionUtils ) );
            Guard.VerifyArgumentNotNull     ( intermediateKeywordRecordListProvider,   nameof ( intermediateKeywordRecordListProvider ) );

            _taskExecutionUtils                   =   taskExecutionUtils;
            _intermediateKeywordRecordListProvider     =   intermediateKeywordRecordListProvider;
        }

        public   override   ExecutionResult   Execute ( ISession        session,    IWorkItemWithKeywords  item,
                                                           IQueue         queue,      TaskConfiguration configuration,
                                                           ITaskExecutionArgs   args )
        {
            Guard.VerifyArgumentNotNull   ( session,          nameof ( session ) );
            Guard.VerifyArgumentNotNull   ( item,              nameof ( item ) );
            // The queue is not used by this action, so null is allowed.
            Guard.DoNotVerify             ( queue );
            Guard.VerifyArgumentNotNull   ( configuration,     nameof ( configuration ) );
            Guard.VerifyArgumentNotNull   ( args,              nameof ( args ) );

            // Zero means no keyword type was chosen; this throws instead of being recorded as a
            // Failed status.
            if ( configuration.KeywordTypeID   ==   0 )
            {
                throw   new   TaskTypeConfigurationException ( "Keyword type has not been configured" );
            }

            // Every path that does not reach the store step below leaves this Failed: read-only
            // keywords, an unknown keyword type, no entry date, or the intermediate-list path.
            args.LastExecutionStatus   =   LastExecutionStatus.Failed;

            // A true result means the keywords are read-only, and the whole action is skipped.
            if ( !_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly ( item,   args ) )
            {
      // Only the direct document-add fallback can set this to false.
      var                mustSucceed   =   true;
      var                keywordType   =   item.KeywordTypes.Find ( configuration.KeywordTypeID );

                // A positive ID must be a keyword type present on the item, or nothing happens.
                // Negative IDs proceed even when Find returns null, because the system-keyword
                // branch never uses keywordType.
                if ( ( configuration.KeywordTypeID   <   0 ) || ( keywordType   !=   null ) )
                {
      var                documentStorageRequired   =   false;

                    // With no lifecycle, or no entry date for this item in this data source, only
                    // a verbose warning is traced.
                    if ( args.LifeCycle   !=   null   &&   args.LifeCycle.TryGetEntryDateForWorkItem ( session.DataSourceName,   item,    out   var   dt ) )
                    {
                        if ( configuration.KeywordTypeID   <   0 )
                        {
                            // System Keyword
                            if ( configuration.KeywordTypeID   ==   DocumentDateKeywordTypeID )
                            {
                                args.WorkflowTrace.Write ( WorkflowTraceLevel.Verbose,   $"Attempting to set document date to entry to queue '{ dt.ToShortDateString () }'" );
                                item.Date   =   dt;
                            }
                            else
                            {
                                // Any other negative ID throws, leaving the status Failed.
                                throw   new   Exception ( string.Format ( "Action does not support system keyword: {0}",   configuration.KeywordTypeID ) );
                            }

                            documentStorageRequired   =   true;
                        }
                        else
                        {
                            // Real Keyword
                            var                      kw   =   keywordType.CreateKeyword ( session );
                            kw.SetValue ( dt );

                            // If the intermediate list accepts the keyword, no store happens here,
                            // so this method does not set Success on that path.
                            if ( _intermediateKeywordRecordListProvider.GetIntermediateKeywordRecordList ( session ).AddKeyword ( session,   item,    kw ) )
                            {
                                args.WorkflowTrace.Write ( WorkflowTraceLevel.Verbose,   $"Attempting to add keyword of type '{ keywordType.NameLocalized }' with value of entry to queue '{ dt.ToShortDateString () }'" );
                            }
                            else
                            {
                                // Fallback: add the keyword directly; its result decides whether
                                // the store below may report Success.
                                mustSucceed   =   _taskExecutionUtils.Keywords.TryAddKeywordToDocument ( session,   args.WorkflowTrace,   item,   kw );
                                documentStorageRequired   =   true;
                            }
                        }

                        if ( documentStorageRequired )
                        {
                            // The item is stored even when the direct add returned false; only the
                            // status reflects that outcome.
                            WorkflowServerUtils.StoreDocument     ( session,   item,   Meldanix.Core.StorageType.UseDefault,   Meldanix.Core.StorageOptions.Nothing,   true );

                            if ( mustSucceed )
                            {
                                args.LastExecutionStatus   =   LastExecutionStatus.Success;
                            }
                        }
                    }
                    else
                    {
                        args.WorkflowTrace.Write ( WorkflowTraceLevel.Verbose,
                                                  string.Format ( "Warning: Content {0} is not in lifecycle {1}; no keyword is set to Entry to Queue date.",
                                                    item.IdentificationStringShort,   args.LifeCycleID ) );
                    }
                }
            }

            // The outcome is reported only through args.LastExecutionStatus.
            return   ExecutionResult.None;
        }
    }
}
