using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Types;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using ISession = Meldanix.ISession;

namespace Meldanix.Core.Workflow.Tasks.Configuration.FHIR.Actions.ApplyExternalClinicalDocumentLock
{
  /// <summary>
  /// Represents the task type service for the task.
  /// </summary>
  [SupportsWorkItemContentType (WorkItemType.Document)]
  [TaskTypeDocumentCategory]
  internal class Service : ServiceBase
  {
    /// <summary>
    /// Initializes a TaskTypeService instance.
    /// </summary>
    /// <param name="module">
    /// The instance of the configuration module.
    /// </param>
    public Service (ConfigurationModule module) : base(
      module,
      ActionTypeID,
      ActionName,
      TaskType.Action)
    {
    }

    /// <inheritdoc />
    protected override ITaskTypeConfigurationService2 GetConfigurationService ()
    {
      // A new configuration service is built for this task type on each call.
      return new ConfigurationService (Module, this);
    }

    /// <inheritdoc />
    protected override ITaskTypeLicenseService GetLicenseService ()
    {
      // This action uses its own FHIR license check, which also covers sessions.
      return new LicenseService (Module);
    }

    /// <inheritdoc />
    public override long HelpTopicID => 10122L;

    /// <summary>
    /// The unique ID of the 'Apply External Clinical Document Lock' task type.
    /// </summary>
    public const string ActionTypeID = "28805DE7-53E9-4EDD-94FD-8D89D3141B4F";

    /// <summary>
    /// The name of the task type.
    /// </summary>
    public static readonly string ActionName =
      Strings.GetString ("STR_OS_WF_APPLY_EXTERNAL_CLINICAL_DOCUMENT_LOCK");
  }
}
