/*
 * Rule that evaluates to True when the work item's document, at its latest revision, is in the
 * reading group named by the task configuration, and False otherwise. The group ID comes from the
 * ItemID stored under the "ReadingGroup" option. The group itself is loaded through the
 * knowledge-transfer module, which then answers the membership question. A missing or zero ID, or
 * a group that cannot be found, raises TaskTypeConfigurationException instead of producing False.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Collaboration.KnowledgeTransfer;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Core.Workflow.Tasks.Configuration.DKT.Rules.DocumentAssignedToReadingGroup;
using Meldanix.Keywords;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Workflow.Tasks.DKT.Rules.DocumentAssignedToReadingGroup
{
    internal class Execution : ExecutionBase<Configuration.DKT.Rules.DocumentAssignedToReadingGroup.Configuration, IWorkItem>
    {
        /// <summary>
        /// This is the key under which TaskConfiguration holds the reading group's ItemID.
        /// </summary>
        private const string ReadingGroupOption = "ReadingGroup";

        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration.DKT.Rules.DocumentAssignedToReadingGroup.Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // Both the module initialisation and DoesDocumentExist need the concrete Session, so a
            // different ISession implementation fails with InvalidCastException.
            var session = (Session)sessionIn;
            var result = ExecutionResult.False;
            var document = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            // The ID stays 0 when the option is absent, and the check below turns that into a
            // configuration error.
            var readingGroupId = 0L;
            ItemID readingGroupItemId;
            if (configuration.TaskConfiguration.TryGetValue(ReadingGroupOption, out readingGroupItemId))
            {
                readingGroupId = readingGroupItemId.DatabaseID;
            }

            if (readingGroupId == 0)
            {
                throw new TaskTypeConfigurationException("No Reading group configured");
            }
            // The module is created empty and bound to the session through Initialize before the
            // knowledge-transfer object is requested from it.
            var module = new Meldanix.Core.Collaboration.Module();
            module.Initialize(session);
            var knowledgeTransfer = module.GetKnowledgeTransfer();
            // Membership is tested for LatestRevisionID only, so a document present in the group
            // at an older revision yields False.
            var currentRevision = document.LatestRevisionID;
            var readingGroup = knowledgeTransfer.GetReadingGroupByID(readingGroupId);
            if (readingGroup == null)
            {
                throw new TaskTypeConfigurationException("Reading group ID {0} does not exist", readingGroupId);
            }
            // The rule returns True only when the group reports the document at that revision, and
            // False in every other case.
            if (readingGroup.DoesDocumentExist(session, document.ID, currentRevision))
            {
                result = ExecutionResult.True;
            }

            return result;
        }
    }
}
