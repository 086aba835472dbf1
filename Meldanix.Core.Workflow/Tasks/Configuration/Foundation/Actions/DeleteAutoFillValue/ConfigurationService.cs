/*
 * Supplies the configuration service for the delete-autofill-value action. It enables property
 * bags and seeds new configurations with a value source of 1L, which the report service casts to
 * its value-source enum to choose which value row it shows.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteAutoFillValue
{
	internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Actions.DeleteAutoFillValue.TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule? module, Meldanix.Workflow.Tasks.ITaskTypeService? taskTypeService) 
			: base(module, taskTypeService)
		{ }

		public override bool SupportsPropertyBags => true;

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set(Meldanix.Workflow.Tasks.Actions.DeleteAutoFillValue.TaskConfiguration.ConfigValueFrom, 1L);
		}
	}
}
