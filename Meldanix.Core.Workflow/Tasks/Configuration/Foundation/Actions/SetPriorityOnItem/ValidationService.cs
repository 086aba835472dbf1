/*
 * Checks that the configured priority source is usable and wraps the result in a completed task. A
 * keyword source needs a KeywordType with a nonzero database ID, and a property source needs a
 * non-blank PropertyName. The specific-value source is not checked. The keyword flag is tested
 * first, so when both flags are set only the keyword check runs.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPriorityOnItem
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository;
    using Meldanix.Localization;
    using Meldanix.Workflow.DatabaseFlags;
    using System.Threading;
    using System.Threading.Tasks;

    class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();
            
            // The flags are masked directly here instead of going through IsFlagSet, but each test
            // is still "any bit of this flag is set".
            args.Configuration.TryGetValue("Flags", out long flags);

            // Keyword Total Priority
            if ((flags & (long)ActionFlags.FROM_KEYWORD) != 0)
            {
                // Verify Keywordtype configuration
                long keywordTypeDBID = 0;
                // A missing KeywordType and one stored with database ID 0 both leave
                // keywordTypeDBID at 0 and raise the same error.
                if (args.Configuration.TryGetValue("KeywordType", out ItemID kt))
                    keywordTypeDBID = kt.DatabaseID;

                if (keywordTypeDBID == 0)
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_NO_KEYWORD_TYPE"), ValidationIssueSeverity.Error, "KeywordType");
            }
            // PropertyName
            else if ((flags & (long)ActionFlags.FROM_PROPERTY) != 0)
            {
                // Verify PropertyName was configured
                string propertyName = string.Empty;
                args.Configuration.TryGetValue("PropertyName", out propertyName);
                // The null test covers a name that TryGetValue leaves unset, and Trim makes a
                // whitespace-only name such as "  " fail as well.
                if (propertyName == null || propertyName.Trim().Length == 0)
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WFPROP_NOT_SPECIFIED"), ValidationIssueSeverity.Error, "PropertyName");
            }

            return Task.FromResult(result);
        }
    }
}
