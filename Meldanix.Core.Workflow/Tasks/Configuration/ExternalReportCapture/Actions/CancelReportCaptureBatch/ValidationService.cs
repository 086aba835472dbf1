/*
 * Validates the cancel-batch action's configuration by collecting issues into a fresh result. A
 * missing Batch ID key adds one error, and the result is returned as an already completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.CancelReportCaptureBatch
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module)
		{
		}

		/// <summary>
		/// The only requirement is the presence of the Batch ID key; the cancellation token is
		/// unused.
		/// </summary>
		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			var results = this.Create<IValidationResult>();
			
			ValidateRequiredField("Batch ID", "STR_RC_REPORT_CAPTURE_BATCH_ID_NOT_CONFIGURED", args, results);

			return Task.FromResult(results);
		}

		private static void ValidateRequiredField(string propertyName, string errorKey, ValidationArgs args, IValidationResult results)
		{
			// Only the key's presence as an ItemID is tested, so a stored ItemID.None still
			// passes.
			if (!args.Configuration.TryGetValue(propertyName, out ItemID _))
			{
				// The issue carries the property name as its last argument, tying it to that
				// configuration field.
				results.AddIssue(
					ValidationCategories.TaskConfigurationIssue,
					Strings.GetString(errorKey),
					ValidationIssueSeverity.Error,
					propertyName);
			}
		}
	}
}
