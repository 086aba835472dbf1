/*
 * Counts the work items related to a document and stores that count as a keyword value on the
 * document, then saves the document. The count comes from the related-item results selected by
 * RelatedConfiguration. The keyword is written only when the item's keywords are not read-only and
 * its item type carries the configured keyword type. The outcome is reported through
 * args.LastExecutionStatus, and ExecutionResult.None is returned whenever the method does not
 * throw.
 */
using System;
using Meldanix.Core;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.StoreRelatedDocumentCount;
using Meldanix.Workflow.WorkItemQuery.Results;
using ExecutionResult = Meldanix.Workflow.Tasks.ExecutionResult;
using StorageType = Meldanix.Core.StorageType;

namespace Meldanix.Workflow.Core.Tasks.Actions.StoreRelatedDocumentCount
{
    internal class Execution :
        ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");

            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute( ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args )
        {
            Guard.VerifyArgumentNotNull( session, "session" );
            Guard.VerifyArgumentNotNull( item, "item" );
            Guard.DoNotVerify( queue );
            Guard.VerifyArgumentNotNull( configuration, "configuration" );
            Guard.VerifyArgumentNotNull( args, "args" );

            // A keyword type ID of zero means the task was never configured, so it throws before
            // any keyword or related-item lookup.
            if ( configuration.KeywordTypeID == 0 )
            {
                throw new TaskTypeConfigurationException( "Keyword type has not been configured" );
            }

            // When keywords are read-only, nothing is counted or stored and LastExecutionStatus is
            // left as it was.
            if ( ! _taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly( item, args ) )
            {
                if ( WorkflowUtils.IsKeywordTypeOnDocument( item, configuration.KeywordTypeID ) )
                {
                    int count = 0;
                    // The using block disposes the results after counting. The count is just the
                    // number of successful MoveNext calls, so three related items store "3", and
                    // no related items store "0".
                    using (IRelatedWorkItemResults relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration))
                    {
                        while (relatedItems.MoveNext())
                        {
                            count++;
                        }
                    }

                    _taskExecutionUtils.Keywords.TryAddKeywordToDocumentLocalized( session, args.WorkflowTrace, item, configuration.KeywordTypeID, count.ToString() );
                    args.WorkflowTrace.Write( string.Format( "A keyword of type #{0} is added to document with related item count '{1}'", configuration.KeywordTypeID, count ) );

                    // Save changes
                    WorkflowServerUtils.StoreDocument( session, item, StorageType.Modified, StorageOptions.Cache | StorageOptions.WriteAnnTextToAttachment, true );

                    args.LastExecutionStatus = LastExecutionStatus.Success;
                }
                else
                {
                    args.WorkflowTrace.Write(
                        String.Format( "Keyword type (#{0}) is not on content {1} item type (#{2})", configuration.KeywordTypeID,
                                       item.IdentificationStringShort, item.ItemTypeID ) );
                    // Only a keyword type missing from the item type marks the task Failed. The
                    // read-only case sets no status at all.
                    args.LastExecutionStatus = LastExecutionStatus.Failed;
                }
            }
            return ExecutionResult.None;
        }
    }
}
