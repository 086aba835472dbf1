/*
 * Validates the transition-item action by checking the source and destination queue settings
 * independently, so a result holds between zero and two error issues. On each side the matching
 * flag decides what is required: a non-blank property name, or a stored queue ID that resolves in
 * the repository. Every issue highlights the field that caused it.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.TransitionItem;

using XSharpModel = Meldanix.Configuration.Repository.Items;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.TransitionItem
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module) { }

		override public async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult result = Create<IValidationResult>();

			bool isFromQFromPropV = false;
			args.Configuration.TryGetValue(TaskConfiguration.IsFromQFromPropFieldName, out isFromQFromPropV);
			if (isFromQFromPropV)
			{
				string sourceQueuePropertyNameV = string.Empty;
				args.Configuration.TryGetValue(TaskConfiguration.SourceQueuePropertyName_FieldName, out sourceQueuePropertyNameV);
				// A name that is missing, empty or only whitespace, such as two spaces, fails
				// because Trim leaves a length of 0.
				if (sourceQueuePropertyNameV == null || sourceQueuePropertyNameV.Trim().Length == 0)
				{
					result.AddIssue(
						category: ValidationCategories.TaskConfigurationIssue,
						message: Strings.GetString("STR_RC_FROM_QUEUE_PROPERTY_NAME_WAS_NOT_CONFIGURED"),
						severity: ValidationIssueSeverity.Error,
						doctorHightlightContext: TaskConfiguration.SourceQueuePropertyName_FieldName);
				}
			}
			else
			{
				ItemID sourceQueueIDV = null;
				// The source queue fails when no ID is stored, or when a nonzero ID does not
				// resolve. The lookup is skipped for DatabaseID 0, so the default
				// Service.CurrentQueueID passes without a repository call.
				if (!args.Configuration.TryGetValue(TaskConfiguration.SourceQueueID_FieldName, out sourceQueueIDV) ||
					(sourceQueueIDV.DatabaseID != 0 &&
					await TryGetRepositoryItemAsync(args, sourceQueueIDV, cancellation) == null)) // DatabaseID == 0 is a valid value: current queue
				{
					result.AddIssue(
						category: ValidationCategories.TaskConfigurationIssue,
						message: Strings.GetString("STR_RC_FROM_QUEUE_WAS_NOT_CONFIGURED"),
						severity: ValidationIssueSeverity.Error,
						doctorHightlightContext: TaskConfiguration.SourceQueueID_FieldName);
				}
			}


			bool isToQFromPropV = false;
			args.Configuration.TryGetValue(TaskConfiguration.IsToQFromPropFieldName, out isToQFromPropV);
			if (isToQFromPropV)
			{
				string destQueuePropertyNameV = string.Empty;
				args.Configuration.TryGetValue(TaskConfiguration.DestQueuePropertyName_FieldName, out destQueuePropertyNameV);
				// Mirrors the source property-name check and reports against
				// DestQueuePropertyName.
				if (destQueuePropertyNameV == null || destQueuePropertyNameV.Trim().Length == 0)
				{
					result.AddIssue(
						category: ValidationCategories.TaskConfigurationIssue,
						message: Strings.GetString("STR_RC_TO_QUEUE_PROPERTY_NAME_WAS_NOT_CONFIGURED"),
						severity: ValidationIssueSeverity.Error,
						doctorHightlightContext: TaskConfiguration.DestQueuePropertyName_FieldName);
				}
			}
			else
			{
				ItemID destQueueIDV = null;
				// The destination has no zero exemption. A missing ID fails, and any ID that was
				// read, including DatabaseID 0, must resolve through TryGetRepositoryItemAsync,
				// which also receives the cancellation token.
				if (!args.Configuration.TryGetValue(TaskConfiguration.DestQueueID_FieldName, out destQueueIDV) ||
					await TryGetRepositoryItemAsync(args, destQueueIDV, cancellation) == null)
				{
					result.AddIssue(
						category: ValidationCategories.TaskConfigurationIssue,
						message: Strings.GetString("STR_RC_TO_QUEUE_WAS_NOT_CONFIGURED"),
						severity: ValidationIssueSeverity.Error,
						doctorHightlightContext: TaskConfiguration.DestQueueID_FieldName);
				}
			}

			return result;
		}
	}
}
