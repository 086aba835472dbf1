/*
 * Supplies the configuration service for the Transition to Final Disposition action, adding
 * nothing beyond the generic base behavior for its Configuration type.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foldering.Actions.TransitionToFinalDisposition
{
  internal class ConfigurationService :
    ConfigurationServiceBase<Configuration>
  {
    ///<inheritdoc/>
    public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
    {
    }
  }
}
