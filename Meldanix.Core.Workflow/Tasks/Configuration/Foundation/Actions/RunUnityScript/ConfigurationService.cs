/*
 * Supplies the unity script action's default configuration and declares that the action supports
 * property bags. The defaults select script-by-ID mode with refresh off. ScriptID is left unset,
 * so the validation service reports that no script is selected until one is chosen.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RunUnityScript
{
	internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RunUnityScript.Configuration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override bool SupportsPropertyBags => true;

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set("GetScriptFromProperty", false);
			args.Configuration.Set("Refresh", false);
		}
	}
}
