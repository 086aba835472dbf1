/*
 * Provides the delete-document configuration service on top of the base class typed to the
 * delete-document task configuration, keeping the base behaviour for defaults and property bags.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteDocument
{
	internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Actions.DeleteDocument.TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule? module, Meldanix.Workflow.Tasks.ITaskTypeService? taskTypeService) 
			: base(module, taskTypeService)
		{ }
	}
}
