/*
 * Validates a delete-object configuration. Only the property source is checked, so the
 * current-object source, a missing source and any unknown value all pass with no issues. The work
 * is synchronous and the result is returned as an already completed task.
 */
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;

using static Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DeleteObject.ConfigurationReportService;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DeleteObject
{
    internal class ValidationService : WVValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = this.Create<IValidationResult>();

            long objectDeleteSource = 0;
            args.Configuration.TryGetValue("ObjectDeleteSource", out objectDeleteSource);
            var sourceType = (ObjectDeleteSourceType)objectDeleteSource;

            if (sourceType == ObjectDeleteSourceType.IDFromPropertyValue)
            {
                // ensure property is configured
                args.Configuration.TryGetValue("PropertyName", out string propertyName);
                // A missing property name is the only issue raised at the invalid level; the
                // application and class checks below still run and only warn.
                if (StringUtils.IsNullOrEmpty(propertyName))
                {
                    result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_PROPERTY_NAME_WAS_NOT_CONFIGURED"),
                        ValidationIssueSeverity.Invalid,
                        "PropertyName");
                }

                // Ensure configurations are configured from the GetWVItem action for validation.
                args.Configuration.TryGetValue("ApplicationID", out ItemID attachmentTypeID);
                // The class is checked only when an application is set, so at most one of these
                // two warnings appears; a configuration lacking both reports only the application.
                if (attachmentTypeID == null)
                {
                    result.AddIssue(
                        ValidationCategories.TaskConfigurationIssue,
                        Strings.GetString("STR_WV_APPLICATION_RECOMMENDED"),
                        ValidationIssueSeverity.Warning,
                        "ApplicationID");
                }
                else
                {
                    args.Configuration.TryGetValue("ClassID", out ItemID attachmentID);
                    if (attachmentID == null)
                    {
                        result.AddIssue(
                            ValidationCategories.TaskConfigurationIssue,
                            Strings.GetString("STR_WV_CLASS_RECOMMENDED"),
                            ValidationIssueSeverity.Warning,
                            "ClassID");
                    }
                }
            }

            return Task.FromResult(result);
        }
    }
}
