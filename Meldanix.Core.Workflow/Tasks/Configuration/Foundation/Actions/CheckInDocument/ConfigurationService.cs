/*
 * Configuration service for the check-in document action that overrides nothing, so all its
 * behavior comes from ConfigurationServiceBase over TaskConfiguration.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks.Actions.CheckInDocument;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CheckInDocument
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService) { }
    }
}
