/*
 * Binds the generic configuration-service base to the delete-autofill-value action's
 * TaskConfiguration type, adding nothing of its own; that action's Service creates it.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DeleteAutoFillValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteAutoFillValue
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}
	}
}
