/*
 * Supplies the default configuration for a new set-folder-and-template task.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetFolderAndTemplate;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetFolderAndTemplate
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		#region Constructors

		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{ }

		#endregion /Constructors

		#region Public Methods

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			// With these defaults the report shows the none label for folder type and template.
			// Validation passes, because FromKeyword is unset and reads as false. Suppressed
			// refresh is off, so the NamesFolder suspended type is chosen.
			args.Configuration.Set(TaskConfigurationKeys.FolderTypeID, ItemID.None);
			args.Configuration.Set(TaskConfigurationKeys.FolderTemplateID, ItemID.None);
			args.Configuration.Set(TaskConfigurationKeys.SuppressRefresh, false);
		}

		#endregion /Public Methods
	}
}
