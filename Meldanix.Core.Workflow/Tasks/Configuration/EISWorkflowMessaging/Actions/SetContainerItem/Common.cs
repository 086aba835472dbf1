/*
 * Key strings shared by the set-container-item action's configuration, validation and report
 * services.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetContainerItem
{
	public class Common
	{
		public const string ContainerItemName = "containeritemname";
		public const string SetContainerItemType = "setcontaineritemtype";
	}
}
