/*
 * Supplies the default configuration for a new task of this action by setting the optional second
 * keyword type to ItemID.None.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetEntryToQueueDateEqualToAutoFillValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetEntryToQueueDateEqualToAutoFillValue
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
			// Only the second keyword type gets a default; KeySetID and KeywordTypeID stay absent,
			// so ValidationService reports an error until they are chosen.
			args.Configuration.Set(TaskConfigurationKeys.SecondKeywordTypeID, ItemID.None);
		}

		#endregion /Public Methods
	}
}
