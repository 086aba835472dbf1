/*
 * Validates the keyword type source chosen by the IsKwtFromProp flag. In ID mode, a missing or
 * zero keyword type ID is an error. In property mode, a null, empty or whitespace property name is
 * an error. Only the setting for the active mode is checked.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateSameAsKeyword;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetEntryToQueueDateSameAsKeyword
{
	internal class ValidationService : ValidationServiceBase
	{
		#region Constructors

		public ValidationService(ConfigurationModule module)
			: base(module)
		{ }

		#endregion /Constructors

		#region Public Methods

		/// <summary>
		/// Runs synchronously and returns a completed task; the cancellation token is not used.
		/// </summary>
		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult result = Create<IValidationResult>();

			// A missing flag reads as false, so an unset configuration is validated in ID mode.
			args.Configuration.TryGetValue("IsKwtFromProp", out bool isKwtFromPropName);
			if (!isKwtFromPropName)
			{
				ItemID keytypeConfigID = null;
				// Both a missing key and a stored ID whose DatabaseID is 0 lead to the same
				// KeywordTypeNotConfiguredIssue.
				if (args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.KeywordTypeID, out keytypeConfigID))
				{
					if (keytypeConfigID.DatabaseID == 0)
					{
						result.AddIssue(new KeywordTypeNotConfiguredIssue(TaskConfiguration.TaskConfigurationConstants.KeywordTypeID));
					}
				}
				else
				{
					result.AddIssue(new KeywordTypeNotConfiguredIssue(TaskConfiguration.TaskConfigurationConstants.KeywordTypeID));
				}
			}
			else
			{
				// In property mode the keyword type ID is ignored even if it is stored and valid.
				args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.KeywordTypePropertyName, out string kwtPropertyName);
				if (string.IsNullOrWhiteSpace(kwtPropertyName))
				{
					// Example: IsKwtFromProp true and the property name "   " gives one
					// PropertyNotConfiguredIssue on KeywordTypePropertyName.
					result.AddIssue(new PropertyNotConfiguredIssue(TaskConfiguration.TaskConfigurationConstants.KeywordTypePropertyName));
				}
			}

			return Task.FromResult(result);
		}

		#endregion /Public Methods
	}
}
