using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.FHIR.Actions.RemoveExternalClinicalDocumentLock
{
  /// <summary>
  /// Property bags are switched off for this action.
  /// </summary>
  internal class ConfigurationService :
    ConfigurationServiceBase<Configuration>
  {
    /// <summary>
    /// Initializes a ConfigurationService instance.
    /// </summary>
    /// <param name="module">
    /// The instance of the configuration module.
    /// </param>
    /// <param name="taskTypeService">
    /// The instance of the task type service.
    /// </param>
    public ConfigurationService(
      ConfigurationModule module,
      ITaskTypeService taskTypeService)
        : base(module, taskTypeService)
    {
    }

    /// <inheritdoc/>
    public override bool SupportsPropertyBags => false;
  }
}
