/*
 * Checks a submit-patient task configuration and collects every issue into one result, returned as
 * an already completed task. Missing document types, inpatient admit type or batch ID are errors.
 * A missing printer or facility is an information notice, and a chosen printer with no facility is
 * an error.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Actions.SubmitReportCapturePatient
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module)
		{
		}

		/// <summary>
		/// Runs all checks in a fixed order without awaiting anything, so the cancellation token is
		/// never read.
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

			// The helpers test only whether the key reads as an ItemID, so a stored ItemID.None
			// counts as configured here.
			ValidateRequiredField("Inpatient Admit Type", "STR_RC_REPORT_CAPTURE_INPATIENT_ADMIT_TYPE_NOT_CONFIGURED", args, results);

			ValidateRequiredField("Batch ID", "STR_RC_REPORT_CAPTURE_BATCH_ID_NOT_CONFIGURED", args, results);

			ValidateOptionalField("Printer Name", "STR_RC_REPORT_CAPTURE_PRINTER_NOT_CONFIGURED", args, results);

			ValidateOptionalField("Facility Name", "STR_RC_REPORT_CAPTURE_FACILITY_NOT_CONFIGURED", args, results);
			// Example: with a real printer set and the Facility Name key missing, Facility Name
			// gets two issues, the information notice above and the error below. If the facility
			// is stored as ItemID.None, only the error is raised.
			if (args.Configuration.TryGetValue("Printer Name", out ItemID printerFieldID) && printerFieldID != Meldanix.Common.Core.Configuration.ItemID.None)
            {
				if (!args.Configuration.TryGetValue("Facility Name", out ItemID facilityId) || (args.Configuration.TryGetValue("Facility Name", out ItemID test) && test == Meldanix.Common.Core.Configuration.ItemID.None))
				{
					results.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_REPORT_CAPTURE_FACILITY_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "Facility Name");
				}
			}
			return Task.FromResult(results);
		}

		/// <summary>
		/// Adds an Error-severity issue targeted at the property name when the value cannot be read
		/// as an ItemID.
		/// </summary>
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

		/// <summary>
		/// Same test as ValidateRequiredField, but the issue is only Information severity, so it
		/// does not mark the configuration as failing.
		/// </summary>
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
