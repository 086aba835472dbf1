/*
 * Checks a user-approval-status configuration and collects every problem found instead of stopping
 * at the first. ProcessID must be present. When UserFromType is 2, KeywordTypeID must also be
 * present. When it is 3, PropertyName must be present and non-empty. Value 1 needs no extra
 * setting. The work is synchronous, and the result is returned as an already completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Rules.CheckUserApprovalStatus
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module )
            : base(module)
        {
        }
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            // Only the key's presence is tested. The stored ID is not looked up, so any stored
            // value passes.
            if (!args.Configuration.TryGetValue("ProcessID", out Meldanix.Common.Core.Configuration.ItemID processID))
                result.AddIssue(new ApprovalProcessNotConfiguredIssue("ProcessID"));

            // If UserFromType is missing, TryGetValue leaves userFromType at 0. The else-if below
            // is then false too, and no user check runs.
            if (args.Configuration.TryGetValue("UserFromType", out long userFromType) && userFromType == 2)
            {
                // For example, UserFromType 2 with no KeywordTypeID adds one High-severity issue
                // tied to the KeywordTypeID setting.
                if (!args.Configuration.TryGetValue("KeywordTypeID", out Meldanix.Common.Core.Configuration.ItemID keywordTypeID))
                    result.AddIssue(new ValidationIssueImpl(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_KEYWORD_TYPE_NOT_CONFIGURED"), ValidationIssueSeverity.High, "KeywordTypeID"));
            }
            else if (userFromType == 3)
            {
                // Both an absent key and a value that StringUtils.IsNullOrEmpty rejects produce
                // the same High-severity issue on PropertyName.
                if (!args.Configuration.TryGetValue("PropertyName", out string propertyName) || StringUtils.IsNullOrEmpty(propertyName))
                    result.AddIssue(new ValidationIssueImpl(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_PROPERTY_NAME_NOT_CONFIGURED"), ValidationIssueSeverity.High, "PropertyName"));
            }

            // The cancellation token is not used, since no step awaits.
            return Task.FromResult(result);
        }
    }
}
