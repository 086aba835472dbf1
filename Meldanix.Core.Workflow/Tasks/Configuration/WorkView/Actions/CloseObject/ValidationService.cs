/*
 * Checks a close-object configuration and reports the suspended type it causes. ValidateAsync
 * reads the object ID source, and only for the property-value source adds an error for a missing
 * property name and recommendations for a missing application or class; any other source leaves
 * the result empty. Both methods finish synchronously, return completed tasks and never read the
 * cancellation token.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CloseObject
{
    /// <summary>
    /// Validates the close-object action; the property name, application and class are checked only
    /// when the ID comes from a property.
    /// </summary>
    class ValidationService : WVValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(Meldanix.Common.Core.Repository.ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            // Starts as the current-object source so a configuration without the key skips the
            // property checks.
            long objSource = (long)ObjectIDSourceType.CurrentWorkflowObject;
            args.Configuration.TryGetValue("ObjectIDSource", out objSource);

            // Only a property-value source needs a property to read the ID from; for example the
            // current-object source skips this block and returns no issues.
            if (objSource == (long)ObjectIDSourceType.PropertyValue)
            {
                string propertyName;
                args.Configuration.TryGetValue("PropertyName", out propertyName);
                // A missing name is added at Error severity, while the application and class gaps
                // below are only Recommendations; those checks still run, so one result can carry
                // up to two issues.
                if (StringUtils.IsNullOrEmpty(propertyName))
                {
                    result.AddIssue(Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue,
                            Meldanix.Localization.Strings.GetString("STR_PROPERTY_NAME_WAS_NOT_CONFIGURED"),
                            ValidationIssueSeverity.Error, "PropertyName");
                }

                ItemID applicationID;
                // The return value is ignored; the null test below alone decides whether an
                // application is configured.
                args.Configuration.TryGetValue<ItemID>("ApplicationID", out applicationID);
                // A missing application is only a recommendation, and the class is checked only
                // once an application is set.
                if (applicationID == null)
                {
                    result.AddIssue(Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue,
                        Meldanix.Localization.Strings.GetString("STR_WV_APPLICATION_RECOMMENDED"),
                        ValidationIssueSeverity.Recommendation, "ApplicationID");
                }
                else
                {
                    ItemID classID;
                    args.Configuration.TryGetValue<ItemID>("ClassID", out classID);
                    // Reached only with an application set, so at most one of the two
                    // recommendations is ever added.
                    if (classID == null)
                    {
                        result.AddIssue(Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue,
                            Meldanix.Localization.Strings.GetString("STR_WV_CLASS_RECOMMENDED"),
                            ValidationIssueSeverity.Recommendation, "ClassID");
                    }
                }
            }

            // Nothing is awaited, so the finished result is wrapped in a completed task.
            return Task.FromResult<IValidationResult>(result);
        }

        /// <summary>
        /// Close-object always reports the close-object suspended type, whatever the configuration.
        /// </summary>
        public override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesAsync(Meldanix.Common.Core.Repository.ValidationArgs args, CancellationToken cancellation)
        {
            // A new single-item list is built on each call; the arguments and token are not read.
            return Task.FromResult<IEnumerable<Meldanix.Workflow.Tasks.SuspendedTaskType>>(
                new List<SuspendedTaskType>
                {
                    Meldanix.Workflow.Tasks.SuspendedTaskType.CloseObject,
                });
        }
    }
}
