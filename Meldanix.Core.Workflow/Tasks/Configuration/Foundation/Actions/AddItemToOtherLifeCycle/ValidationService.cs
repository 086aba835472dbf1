/*
 * Validates the add-to-another-lifecycle action: the lifecycle must come either from a named
 * property or from a configured LifeCycleID, and the queue must be configured unless it comes from
 * a property. Lifecycle and queue are checked independently, so both issues can be reported in one
 * pass.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using System.Threading.Tasks;
using System.Threading;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddItemToOtherLifeCycle
{
    internal class ValidationService:
        ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            // If we're not configured to get a lifecycle from a property, we need to make
            // sure the lifecycle id is set
            bool getLifeCycleFromProperty = false;
            args.Configuration.TryGetValue(
              "GetLifeCycleFromProperty",
              out getLifeCycleFromProperty);
            // When the lifecycle comes from a property, only a non-empty property name is
            // required; for example, an empty LifeCyclePropertyName gives a
            // LifeCycleNotConfiguredIssue keyed to that setting.
            if (getLifeCycleFromProperty) {
                var lifeCycleProperty = string.Empty;
                args.Configuration.TryGetValue(
                  "LifeCyclePropertyName",
                  out lifeCycleProperty);
                if (StringUtils.IsNullOrEmpty(lifeCycleProperty)) {
                    result.AddIssue(
                      new LifeCycleNotConfiguredIssue(
                        "LifeCyclePropertyName"));
                }
            }
            else {
                // A missing ID, a null ID or one whose DatabaseID is -1 all count as an unset
                // lifecycle.
                if (!args.Configuration.TryGetValue(
                  "LifeCycleID",
                  out ItemID id)
                    || id == null
                    || id.DatabaseID == -1
                ) {
                    result.AddIssue(
                      new LifeCycleNotConfiguredIssue(
                        "LifeCycleID"));
                }
            }
            // If we're not configured to get a queue from a property, we need to
            // make sure the queue was configured
            bool getQueueFromProperty = false;
            args.Configuration.TryGetValue(
              "GetQueueFromProperty",
              out getQueueFromProperty);
            // When the queue comes from a property, no queue setting is checked here.
            if (!getQueueFromProperty) {
                // The queue ID is judged unset by the same three cases as the lifecycle ID above.
                if (!args.Configuration.TryGetValue(
                  "QueueID",
                  out ItemID id)
                    || id == null
                    || id.DatabaseID == -1
                ) {
                    result.AddIssue(
                      new QueueNotConfiguredIssue(
                        "QueueID"));
                }
            }

            // Nothing is awaited, so the result is wrapped in a completed task.
            return Task.FromResult (result);
        }
    }
}
