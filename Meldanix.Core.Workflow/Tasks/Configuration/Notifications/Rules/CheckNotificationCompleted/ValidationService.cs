/*
 * Validates a check-notification-completed rule. In property mode PropertyNameKey must be a
 * non-empty string; otherwise KeywordTypeID must be an ItemID other than None. With
 * UsePropertyName absent nothing is checked, and the returned result has no issues.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Rules.CheckNotificationCompleted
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
                    // The value must be readable as an ItemID; None or a missing value adds the
                    // keyword issue.
                    if (!args.Configuration.TryGetValue("KeywordTypeID", out ItemID keywordTypeID) || KWInvalid(keywordTypeID))
                    {
                        result.AddIssue(new KeywordTypeNotConfiguredIssue("KeywordTypeID"));
                    }
                }
            }

            return System.Threading.Tasks.Task.FromResult(result);
        }
    }
}
