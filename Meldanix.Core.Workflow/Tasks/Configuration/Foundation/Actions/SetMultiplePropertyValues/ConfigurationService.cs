/*
 * Configuration service for the set-multiple-property-values action, which differs from the base
 * service only by reporting that property bags are supported.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValue;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetMultiplePropertyValues;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetMultiplePropertyValues
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		/// <summary>
		/// Overridden to true so that this action type can work with property bags.
		/// </summary>
		public override bool SupportsPropertyBags => true;

		public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}
	}
}
