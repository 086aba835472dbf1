/*
 * Checks that copy-property has both a property name and a form field ID. It adds one error issue
 * for each value that is missing or whitespace, tagged with that setting's key. Both checks always
 * run, so one configuration can receive both issues. The work is synchronous and returned as a
 * completed task.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using System.Threading.Tasks;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CopyProperty
{
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, System.Threading.CancellationToken cancellation)
        {
            var result = Create<IValidationResult>();

            args.Configuration.TryGetValue(Configuration.PROPERTYNAME, out string propertyName);

            if (string.IsNullOrWhiteSpace(propertyName))
            {
                // The last argument is the configuration key, which ties the issue to the
                // property-name setting.
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_PROPERTY_NAME_WAS_NOT_CONFIGURED"), ValidationIssueSeverity.Error, Configuration.PROPERTYNAME);
            }

            args.Configuration.TryGetValue(Configuration.FIELDIDPROPERTYNAME, out string fieldID);

            // Whitespace counts as missing, for example a field ID of " " is reported the same as
            // no value.
            if (string.IsNullOrWhiteSpace(fieldID))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_FORM_FIELD_NAME_WAS_NOT_CONFIGURED"), ValidationIssueSeverity.Error, Configuration.FIELDIDPROPERTYNAME);
            }

            return Task.FromResult<IValidationResult>(result);
        }
    }
}
