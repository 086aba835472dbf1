/*
 * Configuration service for RenderStatement; it overrides nothing, so its defaults come from the
 * base, typed to this action's Configuration.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;

#nullable disable

namespace Meldanix.Core.Workflow.Tasks.Configuration.ImageStatements.Actions.RenderStatement
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }
    }
}
