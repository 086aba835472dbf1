/*
 * Validates a workflow location rule from its typed TaskConfiguration. When AnywhereInWF is true,
 * no checks run and the result has no issues. Otherwise the rule needs at least one queue ID, and
 * at least one of the IDs must resolve to a queue in the repository.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.Rules.ItemInWorkflow;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemInWorkflow
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, System.Threading.CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();
            TaskConfiguration taskConfig = new TaskConfiguration();
            taskConfig.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            if (!taskConfig.AnywhereInWF)
            {
                // With an empty list this Error is added, the loop below does not run and anyExist
                // stays false. An empty list therefore produces two issues.
                if (!taskConfig.QueueIDs.Any())
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Localization.Strings.GetString("STR_RC_NO_QUEUES_WERE_CONFIGURED"), ValidationIssueSeverity.Error, "QueueIds");

                Boolean anyExist = false;
                // The loop stops at the first queue that resolves, and IDs that fail to resolve
                // are not reported one by one. For example, with IDs [5, 9] where only 9 exists,
                // two lookups run and no issue is added.
                foreach (var queueId in taskConfig.QueueIDs)
                {
                    var item = await this.TryGetRepositoryItemAsync(args, new ItemID(RepositoryItemType.Queue, queueId), cancellation);
                    if (item != null)
                    {
                        anyExist = true;
                        break;
                    }
                }

                if (!anyExist)
                    result.AddIssue(new Configuration.ValidationIssues.QueueNotConfiguredIssue(ValidationIssueSeverity.Error, "QueueIds"));
            }

            return result;
        }
    }
}
