/*
 * Validates a Copy Property configuration. PropertyName must always be present and non-blank.
 * Depending on CopyPropertyType, one further setting must also be present and non-blank:
 * DestProperty, EFormField or XPath. A missing PropertyName adds a PropertyNotConfiguredIssue. A
 * missing type-specific setting adds a TaskConfigurationIssue with Warning severity and a
 * localized message naming the field.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks.Actions.CopyProperty;

namespace Meldanix.Core.Workflow.Tasks.Configuration.
    Foundation.Actions.CopyProperty
{
    /// <summary>
    /// Implements an <see cref="ITaskTypeValidationService"/> for the Copy
    /// Property action.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
	{
        /// <summary>
        /// Initializes a new <see cref="ValidationService" />.
        /// </summary>
        /// <param name="module">The module.</param>
        public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

        /// <inheritdoc />
		public override async Task<IValidationResult> ValidateAsync(
		    ValidationArgs args, CancellationToken cancellation)
		{
			// All issues go into this one result, so a missing PropertyName and a missing
			// type-specific setting are both reported.
			var result = Create<IValidationResult>();

		    var propertyName = string.Empty;
            // The check fails both when the key is missing and when the value is blank, for
            // example "" or "  ".
            if (!args.Configuration.TryGetValue<string>("PropertyName", out propertyName) || string.IsNullOrWhiteSpace(propertyName))
                result.AddIssue(new PropertyNotConfiguredIssue(nameof(TaskConfiguration.PropertyName)));

            // If CopyPropertyType is absent, no type-specific check runs.
            if (args.Configuration.TryGetValue("CopyPropertyType", out long copyPropertyTypeNum))
            {
                // The stored long is cast to the enum, and a value that matches none of the cases
                // adds no issue.
                switch ((CopyPropertyType)copyPropertyTypeNum)
                {
                    case CopyPropertyType.PropertyToProperty:
                        // propertyName is reused as the out target for each lookup; its earlier
                        // value does not matter here.
                        if(!args.Configuration.TryGetValue(nameof(TaskConfiguration.DestProperty), out propertyName) || string.IsNullOrWhiteSpace(propertyName))
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_DEST_PROP_NAME_WAS_NOT_SPECIFIED"), ValidationIssueSeverity.Warning, nameof(TaskConfiguration.DestProperty));
                        break;
                    case CopyPropertyType.EFormFieldToProperty:
                        if (!args.Configuration.TryGetValue(nameof(TaskConfiguration.EFormField), out propertyName) || string.IsNullOrWhiteSpace(propertyName))
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_EFORM_FIELD_NAME_WAS_NOT_SPECIFIED"), ValidationIssueSeverity.Warning, nameof(TaskConfiguration.EFormField));
                        break;
                    case CopyPropertyType.XPathToProperty:
                        if (!args.Configuration.TryGetValue(nameof(TaskConfiguration.XPath), out propertyName) || string.IsNullOrWhiteSpace(propertyName))
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_XPATH_WAS_NOT_SPECIFIED"), ValidationIssueSeverity.Warning, nameof(TaskConfiguration.XPath));
                        break;
                }
            }
            // Awaiting an already completed task simply hands back the result.
            return await Task.FromResult(result);
		}

    }
}
