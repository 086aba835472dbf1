/*
 * Validates the shared settings of tasks that create child work items after a subclass has
 * validated its own. The sealed ValidateAsync takes the result of ValidateOverrideAsync and adds
 * an error issue, tagged with the matching property name, for each referenced repository item that
 * does not exist. Which destination is checked depends on whether ChildLifeCycleID equals the
 * registered default life cycle.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    internal abstract class ChildWorkItemsValidationServiceBase : ValidationServiceBase
    {
        public ChildWorkItemsValidationServiceBase(ConfigurationModule module) : base(module)
        {
        }

        public sealed override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // The subclass result is the object returned, so ValidateOverrideAsync must return a
            // non-null result that can take further issues.
            IValidationResult result = await ValidateOverrideAsync(args, cancellation);

            var taskConfiguration = new ChildWorkItemsConfiguration(args.Configuration);

            // The parent transition queue is checked in every case, independent of the life-cycle
            // branch below.
            if (!await DoesRepositoryItemExistAsync(args, taskConfiguration.TransitionParentToQueueID, cancellation))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_OS_TRANS_TO_PARENT_QUEUE_NOT_CONFIG"),
                    ValidationIssueSeverity.Error, ChildWorkItemsConfiguration.TransitionParentToQueueIDProperty.PropertyName);
            }

            // Only an ID equal to a life-cycle ID with database ID 0 switches to checking the
            // child queue; any other value is checked as a life cycle and the queue is then
            // ignored.
            if (taskConfiguration.ChildLifeCycleID == new ItemID(RepositoryItemType.LifeCycle, 0))
            {
                if (!await DoesRepositoryItemExistAsync(args, taskConfiguration.ChildQueueID, cancellation))
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_OS_CHILD_WORK_ITEM_QUEUE_NOT_CONFIG"),
                        ValidationIssueSeverity.Error, ChildWorkItemsConfiguration.ChildQueueIDProperty.PropertyName);
                }
            }
            else
            {
                if (!await DoesRepositoryItemExistAsync(args, taskConfiguration.ChildLifeCycleID, cancellation))
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_OS_CHILD_WORK_ITEM_LC_NOT_CONFIG"),
                        ValidationIssueSeverity.Error, ChildWorkItemsConfiguration.ChildLifeCycleIDProperty.PropertyName);
                }
            }

            return result;
        }

        /// <summary>
        /// Runs first, so its issues appear ahead of the shared issues added by ValidateAsync.
        /// </summary>
        protected abstract Task<IValidationResult> ValidateOverrideAsync(ValidationArgs args, CancellationToken cancellation);
    }
}
