/*
 * Validates a set-recipients action. The source of the distribution id is checked according to
 * UsePropertyName: property mode needs a non-empty PropertyNameKey, and the other mode needs a
 * keyword type other than None. When UsePropertyName is absent, neither is checked. RecipPropName
 * is required in every case, and all issues are gathered into one result that is returned as a
 * completed task.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SetNotificationRecipients
{
    class ValidationService : DistIDValidationBase
    {
        public ValidationService(ConfigurationModule module) : base(module) { }

        public override System.Threading.Tasks.Task<IValidationResult> ValidateAsync(ValidationArgs args, System.Threading.CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            if (args.Configuration.TryGetValue("UsePropertyName", out bool usePropName))
            {
                if (usePropName)
                {
                    // A missing key and an invalid value both add the same issue for
                    // PropertyNameKey.
                    if (!args.Configuration.TryGetValue("PropertyNameKey", out string propNameKey) || PropInvalid(propNameKey))
                    {
                        result.AddIssue(new PropertyNotConfiguredIssue("PropertyNameKey"));
                    }
                }
                else
                {
                    // The keyword must be readable as an ItemID; a missing value or None adds the
                    // keyword issue.
                    if (!args.Configuration.TryGetValue("KeywordTypeID", out ItemID keywordTypeID) || KWInvalid(keywordTypeID))
                    {
                        result.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));
                    }
                }
            }

            // Checked in both modes, so an action with defaults reports at least this issue.
            if (!args.Configuration.TryGetValue("RecipPropName", out string recipPropName) || PropInvalid(recipPropName))
            {
                result.AddIssue(new PropertyNotConfiguredIssue("RecipPropName"));
            }

            return System.Threading.Tasks.Task.FromResult(result);
        }
    }
}
