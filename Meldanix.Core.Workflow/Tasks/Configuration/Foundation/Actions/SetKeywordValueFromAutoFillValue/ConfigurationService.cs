/*
 * Gives new set-keyword-from-autofill actions their starting configuration, in which the optional
 * second keyword type is set to ItemID.None, meaning no second type.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetKeywordValueFromAutoFillValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordValueFromAutoFillValue
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override void SetDefaultConfiguration(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
		{
			// Only this key is defaulted; the keyword set and target keyword type keys are left
			// unset until configured.
			args.Configuration.Set("SecondKeywordTypeID", (IItemID)(object)ItemID.None);
		}
	}
}
