/*
 * Validates a queue rule. It first converts the raw studio configuration into a typed
 * TaskConfiguration and then checks its QueueID. A zero ID yields a not-configured issue with its
 * default severity. A nonzero ID that does not resolve to a queue in the repository yields the
 * same issue raised as an Error.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks.Rules.ItemInQueue;
using System;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemInQueue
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
            // The typed QueueID is a plain number, so the lookup below rebuilds an ItemID tagged
            // with RepositoryItemType.Queue.
            taskConfig.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            // The issue names its field through nameof, giving "QueueID", which matches the key
            // the configuration service sets.
            if (taskConfig.QueueID == 0)
                result.AddIssue(new QueueNotConfiguredIssue(nameof(taskConfig.QueueID)));
            else if (await this.TryGetRepositoryItemAsync(args, new ItemID(RepositoryItemType.Queue, taskConfig.QueueID), cancellation) == null)
                result.AddIssue(new QueueNotConfiguredIssue(ValidationIssueSeverity.Error, nameof(taskConfig.QueueID)));

            return result;
        }
    }
}
