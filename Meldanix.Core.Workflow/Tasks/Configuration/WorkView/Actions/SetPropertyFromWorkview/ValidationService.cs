/*
 * Validates the Set Property From WorkView task, gathering every issue into one result rather than
 * stopping at the first. It first requires a property name, then runs the base
 * ValidateForApplicationClass check. It then picks checks by SourceType: Attribute needs a data
 * address, and Template needs a template, which is then checked by ValidateTemplatesAsync. A
 * missing SourceType, or any other value, adds no source-specific checks.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Enumerations;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetPropertyFromWorkview
{
    /// <summary>
    /// Validation Service
    /// </summary>
    internal class ValidationService : WVValidationServiceBase
    {
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="module"></param>
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Validate the Task
        /// </summary>
        /// <param name="args"></param>
        /// <param name="cancellation"></param>
        /// <returns></returns>
        public async override Task<IValidationResult> ValidateAsync(
            ValidationArgs args,
            CancellationToken cancellation)
        {
            // Create is the base factory for an empty result that the checks below add issues to.
            IValidationResult result = Create<IValidationResult>();

            string propertyName;
            // A missing key and an empty value both produce the same error, tied to the
            // "PropertyName" field.
            if (!args.Configuration.TryGetValue("PropertyName", out propertyName))
            {
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_PROPERTY_NAME_WAS_NOT_CONFIGURED"),
                    ValidationIssueSeverity.Error,
                    "PropertyName");
            }
            else if (StringUtils.IsNullOrEmpty(propertyName))
            {
                result.AddIssue(
                    ValidationCategories.TaskConfigurationIssue,
                    Strings.GetString("STR_PROPERTY_NAME_WAS_NOT_CONFIGURED"),
                    ValidationIssueSeverity.Error,
                    "PropertyName");
            }

            // The helper returns the result to continue with, so it is reassigned here.
            result = ValidateForApplicationClass(result, args, false);

            long sourceType;
            // SourceType is stored as a long and compared with the enum value cast to int.
            if (args.Configuration.TryGetValue("SourceType", out sourceType))
            {
                if (sourceType == (int)SourceType.Attribute)
                {
                    string dataAddress;
                    if (!args.Configuration.TryGetValue("DataAddress", out dataAddress))
                    {
                        result.AddIssue(
                            ValidationCategories.TaskConfigurationIssue,
                            Strings.GetString("STR_WV_ATTRIBUTE_REQUIRED"),
                            ValidationIssueSeverity.Error,
                            "DataAddress");
                    }
                    else if (StringUtils.IsNullOrEmpty(dataAddress))
                    {
                        result.AddIssue(
                            ValidationCategories.TaskConfigurationIssue,
                            Strings.GetString("STR_WV_ATTRIBUTE_REQUIRED"),
                            ValidationIssueSeverity.Error,
                            "DataAddress");
                    }
                }
                else if (sourceType == (int)SourceType.Template)
                {
                    // Unlike the other settings, the template comes from the task's XML
                    // configuration, not from a keyed value.
                    var xmlPropertyConfig = XMLSimpleConfig.LoadSimpleXMLConfig(args.Configuration);
                    var template = xmlPropertyConfig.GetProperty("Template");

                    // An empty template is reported directly; only a non-empty template goes on to
                    // the deeper check.
                    if (StringUtils.IsNullOrEmpty(template))
                    {
                        result.AddIssue(
                            ValidationCategories.TaskConfigurationIssue,
                            Strings.GetString("STR_WV_TEMPLATE_REQUIRED"),
                            ValidationIssueSeverity.Error,
                            "Template");
                    }
                    else
                    {
                        // This is the only awaited step. The cancellation token is passed through,
                        // and ConfigureAwait(false) lets the continuation run without the captured
                        // context.
                        result = await ValidateTemplatesAsync(result, args, template, "Template", cancellation).ConfigureAwait(false); ;
                    }
                }
            }

            // The result may hold several issues, or none when the configuration passed every
            // check.
            return result;
        }
    }
}
