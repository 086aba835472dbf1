/*
 * Sets the defaults for a new autofill-keyword-set configuration. PromptUser starts false, so the
 * validation service reports no autofill suspension until prompting is turned on.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.AutofillKeywordSet;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AutofillKeywordSet
{
	class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			args.Configuration.Set("PromptUser", false);
		}
	}
}
