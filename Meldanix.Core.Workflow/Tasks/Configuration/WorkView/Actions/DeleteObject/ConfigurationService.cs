/*
 * Supplies the delete-object action's configuration service, which differs from the WorkView base
 * only in enabling property bags.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

using static Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DeleteObject.ConfigurationReportService;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DeleteObject
{
    internal class ConfigurationService : WorkviewConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        /// <inheritdoc />
        public override bool SupportsPropertyBags => true;
    }
}
