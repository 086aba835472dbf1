/*
 * Checks a date-against-AutoFill rule configuration and collects every problem into one result
 * instead of stopping at the first. The key set and the checked key type are checked every time.
 * After that, at most one comparison source is checked, chosen by flags. The period is checked
 * only for ordering comparisons.
 */
#region Using Directives

using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using ADCU = Meldanix.ADCU;

using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckDateAutoFillValue;

#endregion

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDateAutoFillValue
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// The keyword set and the checked key type are always required. An ID equal to ItemID.None
        /// counts as not configured.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            // A missing key and ItemID.None are treated alike. Unlike the row-exists rule, a zero
            // DatabaseID on its own is not tested here.
            if (!args.Configuration.TryGetValue("KeySet", out Meldanix.Common.Core.Configuration.ItemID keySet)
                || keySet == Meldanix.Common.Core.Configuration.ItemID.None)
            {
                // This issue states Error severity explicitly, while the period issue below is
                // only a Warning.
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Meldanix.Localization.Strings.GetString("STR_RC_WF_KEYWORD_SET_IS_NOT_CONFIGURED"),
                    ValidationIssueSeverity.Error,
                    "KeySet");
            }

            if (!args.Configuration.TryGetValue("CheckedKeyType", out Meldanix.Common.Core.Configuration.ItemID keyTypeD1)
                || keyTypeD1 == Meldanix.Common.Core.Configuration.ItemID.None)
            {
                result.AddIssue(new KeywordTypeNotConfiguredIssue("CheckedKeyType"));
            }

            // One flag variable serves both lookups, and the second TryGetValue runs only when the
            // constant flag is off. With only CompareToCurrentDate set, neither branch runs and no
            // D2 issue is raised.
            bool bCompareToValue;
            // When both flags are set, the constant takes precedence and the keyword type is not
            // validated.
            if (args.Configuration.TryGetValue("CompareToConstValue", out bCompareToValue) && bCompareToValue == true)
            {
                string sContValue;
                // A constant is only required to be non-blank here and is not parsed as a date,
                // unlike in the other date rules.
                if (!args.Configuration.TryGetValue("ConstDateValue", out sContValue) || string.IsNullOrWhiteSpace(sContValue))
                {
                    // The default configuration selects the constant but stores no ConstDateValue,
                    // so a newly created rule reports this issue until a value is entered.
                    result.AddIssue(new SpecificValueNotConfiguredIssue("ConstDateValue"));
                }
            }
            else if (args.Configuration.TryGetValue("CompareToKeyword", out bCompareToValue) && bCompareToValue == true)
            {
                // In this branch the D2 keyword type is required. A missing one is reported as a
                // keyword value issue under the KeywordType key.
                if (!args.Configuration.TryGetValue("KeywordType", out Meldanix.Common.Core.Configuration.ItemID keyTypeD2) || keyTypeD2 == Meldanix.Common.Core.Configuration.ItemID.None)
                {
                    result.AddIssue(new KeywordValueNotConfiguredIssue("KeywordType"));
                }
            }

            long comparisonType = (long)ComparisonType.Equal;
            args.Configuration.TryGetValue("ComparisonType", out comparisonType);

            // Only the four ordering comparisons need a period count. Equal and Performed, the
            // default, skip the check, so a new rule with Periods 0 gets no warning.
            if (comparisonType == (long)(ComparisonType.GreaterThan)
                || comparisonType == (long)(ComparisonType.GreaterThanOrEqualTo)
                || comparisonType == (long)(ComparisonType.LessThan)
                || comparisonType == (long)(ComparisonType.LessThanOrEqualTo))
            {
                long periods;
                // This rule reads the period from "Periods". A missing or non-positive value gives
                // only a warning.
                if (!args.Configuration.TryGetValue("Periods", out periods) || periods <= 0)
                {
                    // Example: ComparisonType GreaterThan with Periods 0 gives this warning, and
                    // with Periods 3 it gives none.
                    result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Meldanix.Localization.Strings.GetString("STR_NUMBER_OF_PERIODS_N_NOT_CONFIGURED"),
                        ValidationIssueSeverity.Warning,
                        "Periods");
                }
            }

            // All issues gathered above are returned in one already-completed task, and the
            // cancellation token is not read.
            return Task.FromResult(result);
        }
    }
}
