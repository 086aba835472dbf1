/*
 * Configuration key names shared by this action's configuration, validation and report code.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateMessageItemFromDocumentContent
{
	public class Common
	{
		public const string MessageItemTypeNum = "eismsgitemtypenum";
		public const string LifeCycleID = "lifecycleID";
	}
}
