/*
 * Validates the attribute-check rule's configuration by adding issues to one result. It runs
 * application and class checks from the base class and requires a DataAddress and at least one of
 * the current and previous comparisons. For each enabled comparison it checks the operator, the
 * source type, and the constant or property field the source selects. Constant values are also
 * passed to ValidateAttributeValueAsync with the attribute address. Issues only accumulate, so one
 * call can report several errors; the operator and source codes match those
 * ConfigurationReportService shows.
 */
using ValidationCategories = Meldanix.Configuration.Repository.ValidationCategories;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.CheckAttributeValue
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Localization;
    using Meldanix.Workflow.Tasks;
    using Meldanix.WorkView;

    /// <summary>
    /// Validation logic for the WorkView Check attribute value task type
    /// </summary>
    internal class ValidationService : WVValidationServiceBase
    {
        public ValidationService(
            ConfigurationModule module)
            : base(module)
        {
        }
        
        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            // result starts from Create and is then replaced by the value
            // ValidateForApplicationClass returns, so all later issues go onto that returned
            // object.
            IValidationResult result = this.Create<IValidationResult>();

            // Pass false for attributes to our app class helper: this rule is not for clone rule
            result = this.ValidateForApplicationClass(result, args, false);

            // A missing key and an empty value raise the same error on DataAddress. dataAddress is
            // still passed to the constant checks below even when this error was raised.
            if (!args.Configuration.TryGetValue("DataAddress", out string dataAddress))
            {
                result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_WV_ATTRIBUTE_REQUIRED"),
                        ValidationIssueSeverity.Error,
                        "DataAddress");
            }
            else
            {
                if (dataAddress.IsNullOrEmpty())
                {
                    result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_WV_ATTRIBUTE_REQUIRED"),
                        ValidationIssueSeverity.Error,
                        "DataAddress");
                }
            }

            // value is the shared out target for each text field checked below, first in the
            // current branch and then in the previous one.
            string value = "";

            args.Configuration.TryGetValue("CompareCurrentValue", out bool checkCurrent);

            args.Configuration.TryGetValue("ComparePreviousValue", out bool checkPreviousValue);
            // One error, attached to CompareCurrentValue, covers both flags being off; neither
            // branch below runs in that case.
            if (checkCurrent == false && checkPreviousValue == false)
            {
                    result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_WV_CHECKATTR_NOTHING_TO_TEST"),
                        ValidationIssueSeverity.Error,
                        "CompareCurrentValue");
            }    

            if (checkCurrent == true)
            {
                // get the selected comparison operator
                var operatorId = GetComparisonOperator(result, args, "ComparisonOperator");

                //// if can't get ID from drop down, but there was no validation error, could mean they didn't set the value...ensure it's set
                if (operatorId == -2)
                {
                    // operatorId is overwritten through the out argument, and that value decides
                    // whether the source fields below are required.
                    CheckForRequiredField(result, args, "ComparisonOperator", out operatorId);
                }

                // if using is not null, or is null, no need for these extra fields
                if (operatorId != (long)wvOperator.wvOpIsNull && operatorId != (long)wvOperator.wvOpIsNotNull)
                {
                    // sourceId then selects which value field is required; any source other than
                    // ConstantValue or PropertyValue needs nothing further.
                    CheckForRequiredField(result, args, "SourceType", out long sourceId);

                    if (sourceId == (long)ConfigurationReportService.SetPropertySourceType.ConstantValue)
                    {
                        CheckForRequiredField(result, args, "ConstantValue", out value);

                        // The constant is passed on only when CheckForRequiredField yielded
                        // non-null text, together with the attribute address and the ConstantValue
                        // key.
                        if (value != null)
                        {
                            await this.ValidateAttributeValueAsync(
                                result,
                                args,
                                "ConstantValue",
                                dataAddress,
                                value,
                                SetterType.Constant,
                                true,
                                cancellation);
                        }
                    }
                    else if (sourceId == (long)ConfigurationReportService.SetPropertySourceType.PropertyValue)
                    {
                        CheckForRequiredField(result, args, "PropertyValue", out value);
                    }
                }
            }

            if (checkPreviousValue == true)
            {
                var operatorId = GetComparisonOperator(result, args, "PrevComparisonOperator");
                if (operatorId == -2)
                {
                    CheckForRequiredField(result, args, "PrevComparisonOperator", out operatorId);
                }

                // Here an operator id of -1 also skips the source fields, in addition to IsNull
                // and IsNotNull.
                if (operatorId != -1 && operatorId != (long)wvOperator.wvOpIsNull && operatorId != (long)wvOperator.wvOpIsNotNull)
                {
                    CheckForRequiredField(result, args, "PrevSourceType", out long sourceId);

                    if (sourceId == (long)ConfigurationReportService.SetPropertySourceType.ConstantValue)
                    {
                        CheckForRequiredField(result, args, "PrevConstantValue", out value);

                        // The previous constant is checked against the same attribute address,
                        // under the PrevConstantValue key.
                        await this.ValidateAttributeValueAsync(
                                result,
                                args,
                                "PrevConstantValue",
                                dataAddress,
                                value,
                                SetterType.Constant,
                                true,
                                cancellation);
                    }
                    else if (sourceId == (long)ConfigurationReportService.SetPropertySourceType.PropertyValue)
                    {
                        CheckForRequiredField(result, args, "PrevPropertyValue", out value);
                    }
                }
            }

            return result;
        }
    }
}
