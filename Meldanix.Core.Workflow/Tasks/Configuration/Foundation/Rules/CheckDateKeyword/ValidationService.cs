/*
 * Validates the saved settings of the check-date-keyword rule and collects every problem into one
 * result, so a single run can report several issues. The from-date and to-date groups are checked
 * separately: each must have at least one source selected, and each selected source must carry its
 * own value. A missing source is an error. A missing period for an ordering comparison is only a
 * warning. The owning Service creates this class with its module whenever it needs a validation
 * service.
 */
#region Using Directives

using System;
using System.Threading;
using System.Threading.Tasks;


using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Data;
using Meldanix.Security;
using Meldanix.Types;
using Meldanix.Unity;

using ADCU = Meldanix.ADCU;
using StringUtils = Meldanix.StringUtils;

using Meldanix.Workflow;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckDateKeyword;


using Strings = Meldanix.Localization.Strings;

#endregion

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDateKeyword
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// The checks follow the same pattern as the date-property rule, but read different key
        /// names. The constant date is stored under "ToKeyValueChar", and the keywords under
        /// "FromKeywordTypeID" and "ToKeywordTypeID".
        /// </summary>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            // Both flags start false, so a key missing from the configuration reads as unchecked.
            // The defaults store CompareFromQueueDate as true but never set CompareFromKeyword.
            bool bCompareFromQueueDate = false;
            bool bCompareFromKeyword = false;
            args.Configuration.TryGetValue("CompareFromQueueDate", out bCompareFromQueueDate);
            args.Configuration.TryGetValue("CompareFromKeyword", out bCompareFromKeyword);

            // If no check box was selected
            if (!bCompareFromKeyword && !bCompareFromQueueDate)
            {
                // The issue is keyed to CompareFromDate, which stands for both from-date check
                // boxes together rather than one stored key.
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_NO_COMPARE_FROM_DATE_SELECTED"),
                    ValidationIssueSeverity.Error,
                    "CompareFromDate");
            }

            // The keyword type is checked only when this source is selected. The FromKeywordTypeID
            // that the defaults store is therefore not validated while CompareFromKeyword is
            // unset.
            if (bCompareFromKeyword)
            {
                // An ID with DatabaseID 0 counts as not configured, just like a missing value.
                if (!args.Configuration.TryGetValue("FromKeywordTypeID", out Meldanix.Common.Core.Configuration.ItemID keywordTypeForFrom) || keywordTypeForFrom.DatabaseID == 0)
                {
                    result.AddIssue(new KeywordValueNotConfiguredIssue("FromKeywordTypeID"));
                }
            }

            // This rule has three to-date sources, not four. It reads no CompareToProperty flag,
            // so such a key would have no effect here.
            bool bCompareToCurrentDate = false;
            bool bCompareToConstantValue = false;
            bool bCompareToKeyword = false;

            args.Configuration.TryGetValue("CompareToCurrentDate", out bCompareToCurrentDate);
            args.Configuration.TryGetValue("CompareToConstantValue", out bCompareToConstantValue);
            args.Configuration.TryGetValue("CompareToKeyword", out bCompareToKeyword);

            // If no check box was selected
            if (!bCompareToCurrentDate && !bCompareToConstantValue && !bCompareToKeyword)
            {
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_NO_COMPARE_TO_DATE_SELECTED"),
                    ValidationIssueSeverity.Error,
                    "CompareToDate");
            }

            // This mirrors the from-keyword check, and the issue names ToKeywordTypeID so it
            // points at the to-side keyword field.
            if (bCompareToKeyword)
            {
                if (!args.Configuration.TryGetValue("ToKeywordTypeID", out Meldanix.Common.Core.Configuration.ItemID keywordTypeForTo) || keywordTypeForTo.DatabaseID == 0)
                {
                    result.AddIssue(new KeywordValueNotConfiguredIssue("ToKeywordTypeID"));
                }
            }

            if (bCompareToConstantValue)
            {
                // The flag starts true and is cleared by either failure, so a missing value and an
                // unparsable one both add the same single issue.
                bool specificDatetimeConfigured = true;
                // Unlike the date-property rule there is no separate blank check, because an empty
                // or whitespace string also fails DateTime.TryParse.
                if (!args.Configuration.TryGetValue("ToKeyValueChar", out string specificConstantValue))
                {
                    specificDatetimeConfigured = false;
                }
                else
                {
                    // DateTime.TryParse uses the current culture, so the same stored text can pass
                    // on one machine and fail on another. The parsed date is only a test and is
                    // discarded.
                    if (!DateTime.TryParse(specificConstantValue, out DateTime specificTempDate))
                    {
                        specificDatetimeConfigured = false;
                    }
                }

                if (!specificDatetimeConfigured)
                {
                    result.AddIssue(new SpecificValueNotConfiguredIssue("ToKeyValueChar"));
                }
            }

            // With no saved comparison type, Equal is assumed, and the period check is skipped.
            long comparisonType = (long)ComparisonType.Equal;
            args.Configuration.TryGetValue("ComparisonType", out comparisonType);
            // A period matters only for the four ordering comparisons. For example, GreaterThan
            // with Period 0 adds a warning, while Equal with Period 0 adds nothing.
            if (comparisonType == (long)(ComparisonType.GreaterThan)
                || comparisonType == (long)(ComparisonType.GreaterThanOrEqualTo)
                || comparisonType == (long)(ComparisonType.LessThan)
                || comparisonType == (long)(ComparisonType.LessThanOrEqualTo))
            {
                long period;
                // A missing or non-positive period gives a warning, not an error.
                if (!args.Configuration.TryGetValue("Period", out period) || period <= 0)
                {
                    result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_NUMBER_OF_PERIODS_N_NOT_CONFIGURED"),
                        ValidationIssueSeverity.Warning,
                        "Period");
                }
            }

            // Every check runs synchronously, so the finished result is returned inside an
            // already-completed task.
            return Task.FromResult(result);
        }
    }
}
