/*
 * Configuration service for create-related-entity. All behaviour comes from
 * EntityConfigurationServiceBase.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.CreateRelatedEntity
{
    internal class ConfigurationService<Tconfig> : EntityConfigurationServiceBase<Tconfig> where Tconfig : Configuration
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }
    }
}
