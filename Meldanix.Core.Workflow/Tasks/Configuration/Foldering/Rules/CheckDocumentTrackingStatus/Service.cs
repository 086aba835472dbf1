using Meldanix.Types;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foldering.Rules.CheckDocumentTrackingStatus
{
  /// <summary>
  /// Represents the task type service for the check document tracking status rule.
  /// </summary>
  [SupportsWorkItemContentType (WorkItemType.Document)]
  [TaskTypeDocumentCategory]
  [TaskTypeOwnerAttribute (TaskTypeOwner.OnBaseFoldering)]
  internal class Service
    : ServiceBase
  {

    /// <summary>
    /// Initializes a TaskTypeService instance.
    /// </summary>
    /// <param name="module">
    /// The instance of the configuration module.
    /// </param>
    public Service (ConfigurationModule module)
      : base(module, RuleTypeID, RuleName, TaskType.Rule)
    {
    }

    /// <inheritdoc />
    protected override ITaskTypeConfigurationService2 GetConfigurationService ()
    {
      // Each call builds a new service bound to this task type; nothing is cached here.
      return new ConfigurationService (Module, this);
    }

    /// <inheritdoc />
    protected override ITaskTypeValidationService GetValidationService()
    {
      // Validation of this rule depends only on the module, not on the task type service.
      return new ValidationService (Module);
    }

    /// <inheritdoc />
    protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
    {
      // The report service needs this task type service as well as the module.
      return new ConfigurationReportService (Module, this);
    }

    /// <inheritdoc />
    protected override ITaskTypeLicenseService GetLicenseService ()
    {
      // Licensing for this rule is checked against the foldering product.
      return new LicenseService (Module);
    }

    /// <inheritdoc />
    public override long HelpTopicID => 10069L;

    /// <summary>
    /// The unique ID of the 'Check Document Tracking Status' task type.
    /// </summary>
    public const string RuleTypeID = "CC0BDA56-70FE-4318-9672-F1917E8135DF";

    /// <summary>
    /// The name of the task type.
    /// </summary>
    public static string RuleName =
      Localization.Strings.GetString
        ("STR_CHECK_DOC_TRACK_STATUS");
  }
}
