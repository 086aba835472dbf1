/*
 * Removes either the work item's document or each document related to it from a configured reading
 * group through the knowledge-transfer module. Execute checks the configuration, and then either
 * removes the work item's own document or walks the items found by the related-item configuration.
 * Each removal goes through the private helper. The status starts as Failure and becomes Success
 * after the direct removal, or once any related item is found. The returned result is
 * ExecutionResult.None on every path.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Flags;
using Meldanix.Core.Collaboration.KnowledgeTransfer;
using Meldanix.Core.Workflow.Tasks.Configuration.DKT.Actions.RemoveDocumentFromReadingGroup;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Core.Workflow.Tasks.DKT.Actions.RemoveDocumentFromReadingGroup
{
    internal class Execution : ExecutionBase<Configuration.DKT.Actions.RemoveDocumentFromReadingGroup.Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession session, IWorkItem item,
                                                        IQueue queue, Configuration.DKT.Actions.RemoveDocumentFromReadingGroup.Configuration config, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(config, "config");
            Guard.VerifyArgumentNotNull(args, "args");

            // The reading group is only required when the module-configured flag is set, and zero
            // or negative values are rejected. With the flag cleared, even a ReadingGroup of 0
            // passes through unchecked to RemoveDocumentFromRG.
            if (config.Flags.IsFlagSet(RemoveDocFromRGFlags.ReadingGroupModuleConfigured) && config.ReadingGroup <= 0)
            {
                throw new TaskTypeConfigurationException("Missing required reading group.");
            }

            // This resolves the work item as a document up front, even though the related-item
            // path never uses it.
            var document = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            
            var result = ExecutionResult.None;
            // Starting at Failure means that an exception during removal, or a related query that
            // yields nothing, leaves the run marked as failed.
            args.LastExecutionStatus = LastExecutionStatus.Failure;
            if (config.RelatedConfiguration == null)
            {
                RemoveDocumentFromReadingGroup(session, document, config);
                args.LastExecutionStatus = LastExecutionStatus.Success;    
            } 
            else
            {
                // The using block disposes the related-item enumerator once the loop ends or
                // throws.
                using (var results = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, config.RelatedConfiguration))
                {
                    while (results.MoveNext())
                    {
                        // This is set before the removal call, so finding any related item marks
                        // the run as a success.
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                        var relatedDoc = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(results.Current);
                        RemoveDocumentFromReadingGroup(session, relatedDoc, config);
                    }
                }
            }

            return result;
        }

        private void RemoveDocumentFromReadingGroup(ISession session, IDocument document, Configuration.DKT.Actions.RemoveDocumentFromReadingGroup.Configuration config)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(document, "document");
            Guard.VerifyArgumentNotNull(config, "config");

            // The cast to the concrete Session type throws InvalidCastException for any other
            // ISession implementation.
            var module = new Meldanix.Core.Collaboration.Module((Session)session);
            KnowledgeTransfer knowledgeTransfer = module.GetKnowledgeTransfer();
            // The removal targets the document's MaximumRevisionID, together with the
            // RemoveAllDuplicates flag read below.
            long currentRevision = document.MaximumRevisionID;
            bool removeDuplicates = config.Flags.IsFlagSet(RemoveDocFromRGFlags.RemoveAllDuplicates);
            knowledgeTransfer.RemoveDocumentFromRG(document.ID, currentRevision, config.ReadingGroup, removeDuplicates);
        }
    }
}
