/*
 * Defines the configuration key strings that the serialize-to-XML action's Configuration reads and
 * writes, so that both directions use the same stored names.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SerializeObjectToXmlMessage
{
	public class Common
	{
		public const string MessageItemTypeNum = "eismsgitemtypenum";
		public const string LifeCycleID = "lifecycleID";
		public const string IncludeWorkflowProperties = "IncludeWorkflowProperties";
		public const string IncludeCurrentDocument = "IncludeCurrentDocument";
		public const string IncludeCurrentDocPop = "IncludeCurrentDocPop";
		/// <summary>
		/// The stored key text differs from the constant's name; saved configurations depend on the
		/// text, not on the identifier.
		/// </summary>
		public const string IncludeCurrentDocBytes = "IncludeCurrentBase64";
		public const string IncludeRelatedDocuments = "IncludeRelatedDocuments";
		public const string IncludeRelatedDocPop = "IncludeRelatedDocPop";
		public const string IncludeRelatedDocBytes = "IncludeRelatedBase64";

	}
}
