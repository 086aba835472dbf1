/*
 * Checks that the report capture status rule has both of its settings, adding one error per
 * missing setting so a single pass can report both.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;

#pragma warning disable 1998

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Rules.CheckReportCaptureStatus
{
  /// <summary>
  /// Task Configuration Validation Service
  /// </summary>
  internal class ValidationService
    : ValidationServiceBase
  {
    /// <summary>
    /// Initializes a ValidationService instance.
    /// </summary>
    /// <param name="module">
    /// The instance of the configuration module.
    /// </param>
    public ValidationService(ConfigurationModule module) : base(module)
    {
    }

    /// <inheritdoc />
    /// <remarks>
    /// The configuration performed with this service is on the repository side.
    /// </remarks>
    public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
    {
      var result = Create<IValidationResult>();

      // Only the success of the lookup is checked; the ItemID value itself is not inspected, and
      // the issue is tied to the "Batch ID" setting that the report service also reads.
      if (!args.Configuration.TryGetValue("Batch ID", out ItemID _))
      {
        result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        Meldanix.Localization.Strings.GetString("STR_RC_REPORT_CAPTURE_BATCH_ID_NOT_CONFIGURED"),
                        Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error,
                        "Batch ID");
      }
      // The status is read as a long, the same type the report service reads it as before casting
      // it to its enum.
      if (!args.Configuration.TryGetValue("SelectedStatusType", out long _))
      {
        result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                        Meldanix.Localization.Strings.GetString("STR_RC_REPORT_CAPTURE_STATUS_TYPE_NOT_SPECIFIED"),
                        Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error,
                        "SelectedStatusType");
      }

      // Nothing here awaits, so the result is wrapped in a completed task.
      return Task.FromResult(result);
    }
  }
}
