/*
 * Holds the configuration key strings under which the transformation action's settings are stored
 * and looked up.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyTransformation
{
	public class Common
	{
		public const string MessageItemTypeNum = "eismsgitemtypenum";
		public const string MessageItemTypeXsltNum = "eismsgitemtypetrnsfrmnum";
		public const string INCLUDE_WF_PROPERTIES = "IncludeWorkflowProperties";
		public const string ContainerItemName = "eismsgtransformname_holder";
	}
}
