/*
 * Checks a multiple-property-value action's configuration for property names and adds one error
 * when none are set. ValidateAsync creates an empty result through the base class's Create, then
 * looks up the configuration key registered for the PropertyName setting of
 * SetPropertyValueTaskConfiguration and reads it as a string array. The result is returned as an
 * already completed task, so nothing here runs asynchronously.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValue;
using SetPropertyValueTaskConfiguration = Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValue.SetPropertyValueTaskConfiguration;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetMultiplePropertyValues
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

		/// <summary>
		/// The action is invalid unless at least one property name is configured; a missing array
		/// and an empty array both raise the same error.
		/// </summary>
		public override global::System.Threading.Tasks.Task<global::Meldanix.Common.Core.Workflow.Tasks.IValidationResult> ValidateAsync(global::Meldanix.Common.Core.Repository.ValidationArgs args, global::System.Threading.CancellationToken cancellation)
		{
			Guard.VerifyArgumentNotNull(args, "args");
			IValidationResult validationResult = Create<IValidationResult>();
			// The key is taken from the registered property, not from a literal, so changing the
			// stored name registered there changes which key is read here.
			string configurationPropertyName = SetPropertyValueTaskConfiguration.PropertyNameProperty.ConfigurationPropertyName;
			string[] value;
			bool hasPropertyNames = args.Configuration.TryGetValue(configurationPropertyName, out value);
			if (hasPropertyNames)
			{
				// A present but zero-length array resets the flag to false, so an empty array adds
				// the same error as a missing key.
				hasPropertyNames = value.Length != 0;
			}
			if (!hasPropertyNames)
			{
				((IValidationResult)validationResult).AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_NO_PROPERTY_NAMES_CONFIGURED", new object[0]), ValidationIssueSeverity.Error, new object[1] { "PropertyNames" });
			}
			return Task.FromResult<IValidationResult>(validationResult);
		}
	}
}
