/*
 * Checks the multiple-property task's stored property list and warns when the list is present but
 * holds no entries.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMultiplePropFromMsgItem
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var validationResult = Create<IValidationResult>();

            // An issue is raised only when the key exists, its string is non-empty and it
            // deserializes to a collection with zero properties; a missing key or an empty string
            // passes with no issue, and the issue is a warning tied to PropertyNames, not an
            // error.
            if (args.Configuration.TryGetValue(Configuration.PropertyList, out string value))
            {
                if (!string.IsNullOrEmpty(value))
                {
                    PropertyInfoCollection propertyCollection = XmlSerializerUtility.Deserialize<PropertyInfoCollection>(value);
                    if (propertyCollection != null && propertyCollection.Properties.Count <= 0)
                    {
                        validationResult.AddIssue(
                            Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue,
                            Strings.GetString(nameof(Strings.STR_NO_PROPERTY_NAMES_CONFIGURED)),
                            Meldanix.Common.Core.Repository.ValidationIssueSeverity.Warning, "PropertyNames");
                    }
                }
            }

            // The checks run synchronously, so the result is wrapped in a completed task.
            return Task.FromResult(validationResult);
        }
    }
}
