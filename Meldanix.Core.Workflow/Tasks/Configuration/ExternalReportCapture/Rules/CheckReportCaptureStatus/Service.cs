using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture.Rules.CheckReportCaptureStatus
{
  /// <summary>
  /// Represents the task type service for the external report capture status task.
  /// </summary>
  [SupportsWorkItemContentType(WorkItemType.Document)]
  [TaskTypeDocumentCategory]
  internal class Service
    : ServiceBase
  {
    /// <summary>
    /// The unique ID of the 'Check Report Capture Status' task type.
    /// </summary>
    public const string RuleTypeID = "00082FF3-65F3-483E-B15D-E90769ED79DB";

    /// <summary>
    /// The name of the task type.
    /// </summary>
    public static string RuleName = Strings.GetString("STR_RC_CHECK_EXTERNAL_REPORT_CAPTURE_STATUS");

    /// <summary>
    /// Initializes a Service instance.
    /// </summary>
    /// <param name="module">The instance of the configuration module.</param>
    public Service(ConfigurationModule module)
      : base(module, RuleTypeID, RuleName, TaskType.Rule)
    {
    }

    /// <inheritdoc />
    protected override ITaskTypeConfigurationService2 GetConfigurationService()
    {
      // A new configuration service is built for this task type on each call.
      return new ConfigurationService(Module, this);
    }

    /// <inheritdoc />
    protected override ITaskTypeValidationService GetValidationService()
    {
      // Validation requires both the batch and the status type to be present.
      return new ValidationService(Module);
    }

    /// <inheritdoc />
    protected override ITaskTypeLicenseService GetLicenseService()
    {
      // Licensing uses the report capture license service shared in the parent namespace.
      return new LicenseService(Module);
    }

    /// <inheritdoc />
    protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
    {
      // The report shows the batch name and the status label.
      return new ConfigurationReportService(Module, this);
    }

    /// <inheritdoc />
    public override long HelpTopicID => 10044L;
  }
}
