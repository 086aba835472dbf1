/*
 * Supplies the configuration service for the delete-all-keywords-of-a-type action, binding the
 * generic base to that action's TaskConfiguration type and turning on property-bag support.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DeleteAllKeywordsOfCertainType;


namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteAllKeywordsOfCertainType
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		public override bool SupportsPropertyBags => true;
	}
}
