/*
 * Supplies the defaults for a new auto-folder configuration. AutoFolderTypeID starts as
 * ItemID.All, which the report service shows as the localized all text for the folder type.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.AutoFolderDocument;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AutoFolderDocument
{
	class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set("AutoFolderTypeID", (IItemID)ItemID.All);
		}
	}
}
