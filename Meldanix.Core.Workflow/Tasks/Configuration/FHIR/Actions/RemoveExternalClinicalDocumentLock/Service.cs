using System;
using System.Runtime.CompilerServices;
using Meldanix.Types;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using ISession = Meldanix.ISession;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.FHIR.Actions.RemoveExternalClinicalDocumentLock
{
  /// <summary>
  /// Represents the task type service for Remove External Clinical Document Lock.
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
    public Service (
      ConfigurationModule module) : base(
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
      // Licensing for this action goes to the FHIR product.
      return new LicenseService (Module);
    }

    /// <inheritdoc />
    public override long HelpTopicID => 10121L;

    /// <summary>
    /// The unique ID of the 'Remove External Clinical Document Lock' task type.
    /// </summary>
    public const string ActionTypeID = "76EC1495-35F8-4E6C-8302-F3CC9FFC2E2B";

    /// <summary>
    /// The name of the task type.
    /// </summary>
    public static readonly string ActionName =
      Strings.GetString ("STR_OS_WF_REMOVE_EXTERNAL_CLINICAL_DOCUMENT_LOCK");

  }
}
