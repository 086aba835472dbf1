/*
 * Sets up the defaults for a new set-message-item-response action and declares that the action
 * supports property bags.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMessageItemResponse;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMessageItemResponse
{
	internal class ConfigurationService : ConfigurationServiceBase<Configuration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override bool SupportsPropertyBags => true;

		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			// Only the response type is set, with MessageText mode as the default; the text and
			// header keys start out absent.
			args.Configuration.Set("messageitemresponsetype", (long)MessageItemResponseType.MessageText);
		}
	}
}
