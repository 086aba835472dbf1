using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.StampVersion;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.StampVersion
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

		/// <summary>
		/// Property bags are on so this action's settings can be used in replacement phrases and
		/// condition rules.
		/// </summary>
		public override bool SupportsPropertyBags
		{
			// Changing to true will allow task configuration to be used in replacement
			// phrases and condition rules
			get { return true; }
		}
	}
}
