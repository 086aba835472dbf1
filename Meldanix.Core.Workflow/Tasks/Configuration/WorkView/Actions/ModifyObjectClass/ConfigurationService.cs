/*
 * Supplies the modify-object-class configuration service, typed to its Configuration class and
 * reporting that property bags are supported.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.ModifyObjectClass {

    class ConfigurationService : WorkviewConfigurationServiceBase<Configuration> {

        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) {}

       	public override bool SupportsPropertyBags { get { return true; } }
	}
}
