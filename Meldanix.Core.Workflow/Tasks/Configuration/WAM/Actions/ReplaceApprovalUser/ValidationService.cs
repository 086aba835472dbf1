/*
 * Checks a replace-approval-user configuration and reports whether it can suspend. ValidateAsync
 * collects one issue per missing required setting. Which settings are required depends on the
 * replaced-approver and replacement modes. GetSuspendedTaskTypesImplAsync returns
 * ReplaceApprovalUser when either mode prompts for an approver.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.ReplaceApprovalUser;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Actions.ReplaceApprovalUser
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // Every check adds to this one result and none returns early, so all missing settings
            // are reported together.
            var context = Create<IValidationResult>();

            // validate life cycle
            if (!args.Configuration.TryGetValue("LifeCycleID", out ItemID lifeCycleID))
            {
                // Only presence is checked here and for the queue; the stored ID's value is not
                // inspected.
                context.AddIssue(new LifeCycleNotConfiguredIssue("LifeCycleID"));
            }

            // validate approval queue
            if (!args.Configuration.TryGetValue("QueueID", out ItemID queueID))
            {
                context.AddIssue(new ValidationIssueImpl(ValidationCategories.TaskConfigurationIssue,
                                                         Strings.GetString("STR_APPRQ_NOT_CONFIGURED"),
                                                         ValidationIssueSeverity.Error, "QueueID"));
            }

            // validate replaced approver settings
            if (args.Configuration.TryGetValue("ReplacedApproverType", out long replacedApproverType))
            {
                // Runs only when ReplacedApproverType is stored. CurrentUser, PromptForApprover
                // and any other value need no extra setting.
                switch ((TaskConfiguration.ReplacedApproverTypeEnum)replacedApproverType)
                {
                    // validate keyword type
                    case TaskConfiguration.ReplacedApproverTypeEnum.GetApproverFromKey:
                        if (!args.Configuration.TryGetValue("KeywordTypeID", out ItemID keywordTypeID))
                        {
                            context.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));
                        }
                        break;
                    // validate property
                    case TaskConfiguration.ReplacedApproverTypeEnum.GetApproverFromProperty:
                        // A property name that is stored but empty or whitespace counts as
                        // missing.
                        if (!args.Configuration.TryGetValue("ReplacedPropertyName", out string propertyName)
                             || string.IsNullOrWhiteSpace(propertyName))
                        {
                            context.AddIssue(new PropertyNotConfiguredIssue("ReplacedPropertyName"));
                        }
                        break;
                }
            }

            // validate approver settings
            if (args.Configuration.TryGetValue("ApproverType", out long approverType))
            {
                // Runs only when ApproverType is stored. PromptForApprover and any value other
                // than User or Role need no extra setting.
                switch ((TaskConfiguration.ApproverTypeEnum)approverType)
                {
                    case TaskConfiguration.ApproverTypeEnum.User:
                        if (!args.Configuration.TryGetValue("UserID", out ItemID userID))
                        {
                            context.AddIssue(new UserNotConfiguredIssue("UserID"));
                        }
                        break;
                    case TaskConfiguration.ApproverTypeEnum.Role:
                        if (!args.Configuration.TryGetValue("RoleID", out ItemID roleID))
                        {
                            context.AddIssue(new RoleNotConfiguredIssue("RoleID"));
                        }
                        break;
                }
            }

            // The work is synchronous, so the result is wrapped in an already completed task.
            return Task.FromResult(context);
        }

        public override async Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(
            ValidationArgs args,
            CancellationToken cancellation)
        {
            var options = new List<SuspendedTaskType>();

            // Neither TryGetValue result is checked, so a missing setting is compared using
            // whatever the out parameter holds.
            args.Configuration.TryGetValue("ReplacedApproverType", out long replacedApproverType);
            args.Configuration.TryGetValue("ApproverType", out long approverType);

            // For example, the defaults ReplacedApproverType = CurrentUser and ApproverType =
            // PromptForApprover give one entry. With User or Role as the replacement and a
            // non-prompting replaced approver, the list is empty.
            if (replacedApproverType == (long)TaskConfiguration.ReplacedApproverTypeEnum.PromptForApprover
                || approverType == (long)TaskConfiguration.ApproverTypeEnum.PromptForApprover)
            {
                options.Add(SuspendedTaskType.ReplaceApprovalUser);
            }

            return options;
        }
    }
}
