/*
 * Defines the publish action's configuration keys, used by its default configuration; the report
 * and dependency code spell the same keys as literals, and the holder key has the same text as the
 * send-to-broker action's.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Actions.PublishMessage
{
  public class Common
  {
    public const string MessageIDHolderPropName = "eismsgnum_holder";
    public const string MessageTypeIDPropName = "eismsgtypenum";
    public const string IncludeWorkflowProperties = "IncludeWorkflowProperties";
    public const string IncludeCurrentDocument = "IncludeCurrentDocument";
    public const string IncludeCurrentDocPop = "IncludeCurrentDocPop";
    public const string IncludeCurrentBase64 = "IncludeCurrentBase64";
    public const string IncludeRelatedDocuments = "IncludeRelatedDocuments";
    public const string IncludeRelatedDocPop = "IncludeRelatedDocPop";
    public const string IncludeRelatedBase64 = "IncludeRelatedBase64";
    public const string IgnoreMissingKeywordTypesOnDocument = "IgnoreMissingKeywordTypesOnDocument";
  }
}
