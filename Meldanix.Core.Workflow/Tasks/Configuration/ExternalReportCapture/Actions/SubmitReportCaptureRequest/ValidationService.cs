/*
 * Checks a submit-request task configuration and returns all of its issues in one result, as an
 * already completed task. Missing document types, account number, medical record number or batch
 * ID are errors. A missing facility is only an information notice, and unlike the patient action
 * there is no printer check.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.SubmitReportCaptureRequest
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module)
		{
		}

		/// <summary>
		/// Synchronous despite the task-returning signature, so the cancellation token is never
		/// read. Every check runs even after an earlier one fails, so all issues appear together.
		/// </summary>
		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			var results = this.Create<IValidationResult>();
			if (!args.Configuration.TryGetValue("SelectedDocumentTypes", out ItemID[] _))
			{
				results.AddIssue(
					ValidationCategories.TaskConfigurationIssue,
					Strings.GetString("STR_RC_WF_NO_DOCUMENT_TYPE"),
					ValidationIssueSeverity.Error,
					"SelectedDocumentTypes");
			}

			// These are presence checks only: a value read as ItemID.None passes, and each failure
			// names its property as the issue target.
			ValidateRequiredField("Account Number", "STR_RC_REPORT_CAPTURE_ACCOUNT_NOT_CONFIGURED", args, results);

			ValidateRequiredField("Medical Record Number", "STR_RC_REPORT_CAPTURE_MEDICAL_RECORD_NUMBER_NOT_CONFIGURED", args, results);

			ValidateRequiredField("Batch ID", "STR_RC_REPORT_CAPTURE_BATCH_ID_NOT_CONFIGURED", args, results);

			ValidateOptionalField("Facility Name", "STR_RC_REPORT_CAPTURE_FACILITY_NOT_CONFIGURED", args, results);
			
			return Task.FromResult(results);
		}

		private static void ValidateRequiredField(string propertyName, string errorKey, ValidationArgs args, IValidationResult results)
		{
			if(!args.Configuration.TryGetValue(propertyName, out ItemID _))
			{
				results.AddIssue(
					ValidationCategories.TaskConfigurationIssue,
					Strings.GetString(errorKey),
					ValidationIssueSeverity.Error,
					propertyName);
			}
		}

		private static void ValidateOptionalField(string propertyName, string informationKey, ValidationArgs args, IValidationResult results)
		{
			if (!args.Configuration.TryGetValue(propertyName, out ItemID _))
			{
				results.AddIssue(
					ValidationCategories.TaskConfigurationIssue,
					Strings.GetString(informationKey),
					ValidationIssueSeverity.Information,
					propertyName);
			}
		}
	}
}
