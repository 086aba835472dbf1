/*
 * Binds a configuration service to an empty nested configuration type, so this test action stores
 * only what the generic base configuration provides. The constructor just forwards its arguments.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Test.Actions.PropPageExceptionTest
{
    internal class ConfigurationService: ConfigurationServiceBase<ConfigurationService.Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public class Configuration : GenericTaskConfigurationBase
        {
        }
    }
}
