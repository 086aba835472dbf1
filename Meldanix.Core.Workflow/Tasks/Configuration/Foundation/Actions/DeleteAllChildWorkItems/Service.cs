/*
 * Registers the action that deletes all child work items, limited to server-side use and to real
 * work items. It supplies only its own configuration service, which binds the base handling to
 * this action's TaskConfiguration type; the other services come from ServiceBase.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks.Actions.DeleteAllChildWorkItems;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteAllChildWorkItems
{
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}
	}

	[TaskTypeSystemCategory]
	[SupportsWorkItemContentType(WorkItemType.Real)]
	[TaskTypeOwner(TaskTypeOwner.Workflow)]
	internal class Service : ServiceBase
	{
		public const string ActionTypeID = "4E5DECDA-E2F4-4545-BEAE-E2C4E651123C";
		/// <summary>
		/// Static readonly, so the localized name is resolved once when the type initializes and
		/// stays fixed afterwards.
		/// </summary>
		public static readonly string ActionName = Strings.GetString("STR_WFACTION_DELALLCHILDWORKITEMS");

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, ActionName, TaskType.Action)
		{
		}

		/// <summary>
		/// Restricts the action to running on the server only.
		/// </summary>
		public override TaskTypeAvailableIn AvailableIn => TaskTypeAvailableIn.ServerOnly;

		public override long HelpTopicID => 1146;

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}
	}
}
