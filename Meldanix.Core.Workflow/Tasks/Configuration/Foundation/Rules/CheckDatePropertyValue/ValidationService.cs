/*
 * Validates the configuration of the date property check and collects every problem into one
 * result instead of stopping at the first. It checks that a D1 source is chosen and, for a
 * property source, that a property name is set. It checks that a D2 source is chosen and that each
 * chosen source has the keyword type, property name or constant date it needs. For ordered
 * comparisons it checks that the period is positive. Missing sources are errors and the period
 * problem is a warning; the work is synchronous and the cancellation token is not read.
 */
#region Using Directives

using System;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.ADCU;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Data;
using Meldanix.Security;
using Meldanix.Types;
using Meldanix.Unity;

using StringUtils = Meldanix.StringUtils;

using Meldanix.Workflow;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;

using Strings = Meldanix.Localization.Strings;

#endregion

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDatePropertyValue
{
    using Meldanix.Workflow.Tasks.Rules.CheckDatePropertyValue;

    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            bool compareFromQueueDate = false;
            bool compareFromProperty = false;
            args.Configuration.TryGetValue("CompareFromQueueDate", out compareFromQueueDate);
            args.Configuration.TryGetValue("CompareFromProperty", out compareFromProperty);

            // Both D1 flags may be true at once. Only the case with neither selected is an error,
            // reported under CompareFromDate.
            if (!compareFromProperty && !compareFromQueueDate)
            {
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_NO_COMPARE_FROM_DATE_SELECTED"),
                    ValidationIssueSeverity.Error,
                    "CompareFromDate");
            }

            if (compareFromProperty)
            {
                string fromPropertyName;
                // A missing key and an empty name raise the same PropertyNotConfiguredIssue.
                if (!args.Configuration.TryGetValue("PropertyName", out fromPropertyName)
                    || StringUtils.IsNullOrEmpty(fromPropertyName))
                {
                    result.AddIssue(new PropertyNotConfiguredIssue("PropertyName"));
                }
            }

            bool compareToCurrentDate = false;
            bool compareToConstantValue = false;
            bool compareToKeyword = false;
            bool compareToProperty = false;
            args.Configuration.TryGetValue("CompareToCurrentDate", out compareToCurrentDate);
            args.Configuration.TryGetValue("CompareToConstantValue", out compareToConstantValue);
            args.Configuration.TryGetValue("CompareToKeyword", out compareToKeyword);
            args.Configuration.TryGetValue("CompareToProperty", out compareToProperty);

            // If no check box was selected
            if (!compareToCurrentDate && !compareToConstantValue && !compareToKeyword && !compareToProperty)
            {
                // Several D2 flags may be true at once, and each selected source is checked below
                // on its own.
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_RC_NO_COMPARE_TO_DATE_SELECTED"),
                    ValidationIssueSeverity.Error,
                    "CompareToDate");
            }

            if (compareToKeyword)
            {
                // A keyword type ID whose DatabaseID is zero counts as not configured, the same as
                // a missing key.
                if (!args.Configuration.TryGetValue("KeywordType", out Meldanix.Common.Core.Configuration.ItemID keywordType) || keywordType.DatabaseID == 0)
                {
                    result.AddIssue(new KeywordValueNotConfiguredIssue("KeywordType"));
                }
            }

            if (compareToProperty)
            {
                string againstPropertyName;
                if (!args.Configuration.TryGetValue("AgainstPropertyName", out againstPropertyName)
                    || StringUtils.IsNullOrEmpty(againstPropertyName))
                {
                    result.AddIssue(new PropertyNotConfiguredIssue("AgainstPropertyName"));
                }
            }

            if (compareToConstantValue)
            {
                // The flag starts true and is cleared by any of three failures: a missing key,
                // blank or whitespace text, or text that DateTime.TryParse rejects under the
                // current culture. For example, "  " and "not a date" each raise one
                // SpecificValueNotConfiguredIssue.
                bool specificDatetimeConfigured = true;
                string constDateValue;
                if (!args.Configuration.TryGetValue("ConstDateValue", out constDateValue))
                {
                    specificDatetimeConfigured = false;
                }
                else if (string.IsNullOrWhiteSpace(constDateValue))
                {
                    specificDatetimeConfigured = false;
                }
                else
                {
                    DateTime specificTempDate;
                    if (!DateTime.TryParse(constDateValue, out specificTempDate))
                    {
                        specificDatetimeConfigured = false;
                    }
                }

                if (!specificDatetimeConfigured)
                {
                    result.AddIssue(new SpecificValueNotConfiguredIssue("ConstDateValue"));
                }
            }

            // The comparison type starts at Equal. Only the four ordered comparisons require a
            // period.
            long comparisonType = (long) ComparisonType.Equal;
            args.Configuration.TryGetValue("ComparisonType", out comparisonType);
            if (comparisonType == (long) (ComparisonType.GreaterThan)
                || comparisonType == (long) (ComparisonType.GreaterThanOrEqualTo)
                || comparisonType == (long) (ComparisonType.LessThan)
                || comparisonType == (long) (ComparisonType.LessThanOrEqualTo))
            {
                long period;
                // A missing period or one of zero or less is only a warning. For example,
                // GreaterThan with Period 0 warns, while Equal with Period 0 passes.
                if (!args.Configuration.TryGetValue("Period", out period) || period <= 0)
                {
                    result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_NUMBER_OF_PERIODS_N_NOT_CONFIGURED"),
                        ValidationIssueSeverity.Warning,
                        "Period");
                }
            }

            // Task.FromResult wraps the finished result because nothing in this method awaits.
            return Task.FromResult(result);
        }
    }
}
