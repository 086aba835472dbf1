/*
 * Holds the configuration keys that the XPath action's configuration, report, dependency and
 * validation code use, so each of them reads and writes the same names.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyXPath
{
	public class Common
	{
		public const string MessageItemTypeNum = "eismsgitemtypenum";
		public const string MessageItemTypeXPathNum = "eismsgitemxpathnum";
		public const string ResultHolderPropName = "result_holder";
		public const string CreateArrayProperty = "UseArrayForAllKeys";
		public const string XPathCollection = "xpathcollection";
        public const string ErrorMessageProperty = "errormessageproperty";
	}
}
