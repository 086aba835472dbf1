/*
 * Configuration service for the check-item-approval-level rule. It overrides nothing, so any
 * defaults come only from ConfigurationServiceBase.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Rules.CheckItemApprovalLevel;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WAM.Rules.CheckItemApprovalLevel
{
    internal class ConfigurationService
        : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }
    }
}
