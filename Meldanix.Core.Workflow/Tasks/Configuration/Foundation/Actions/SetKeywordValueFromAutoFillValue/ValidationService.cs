/*
 * Validates the auto-fill keyword task in two stages and records at most one warning. The key set
 * is checked first, and the keyword type is examined only once a key set is present. A
 * configuration lacking both therefore shows only the key set warning.
 */
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordValueFromAutoFillValue
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args,
            System.Threading.CancellationToken cancellation)
        {
            var issues = Create<IValidationResult>();

            // Starting at 0 puts a missing KeySetID and an id with DatabaseID 0 into the same
            // not-configured case.
            long keySetID = 0;
            if (args.Configuration.TryGetValue("KeySetID", out Meldanix.Common.Core.Configuration.ItemID itemID))
            {
                keySetID = itemID.DatabaseID;
            }

            if (keySetID == 0)
            {
                issues.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_AUTOFILL_KEYSET_NOT_CONFIGURED"),
                    ValidationIssueSeverity.Warning, "KeySetID");
            }
            else
            {
                // The same pattern applies to the keyword type: a missing key or a DatabaseID of 0
                // leaves this at 0. Any non-zero id passes, including a negative one, and no
                // repository lookup confirms it.
                long keyWordTypeID = 0;
                if (args.Configuration.TryGetValue("KeywordTypeID", out Meldanix.Common.Core.Configuration.ItemID keyWordTypeId))
                {
                    keyWordTypeID = keyWordTypeId.DatabaseID;
                }

                if (keyWordTypeID == 0)
                {
                    issues.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_NO_KEYWORD_TYPE"), ValidationIssueSeverity.Warning, "KeywordTypeID");
                }
            }

            // Returned through Task.FromResult, as nothing here awaits.
            return Task.FromResult(issues);
        }
    }
}
