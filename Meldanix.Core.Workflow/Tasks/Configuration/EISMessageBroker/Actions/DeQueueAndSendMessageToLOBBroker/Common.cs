/*
 * Holds the configuration keys and the default message-ID property name for the send-to-broker
 * action; the other classes of this action mostly spell the same keys as string literals.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Actions.DeQueueAndSendMessageToLOBBroker
{
  public class Common
  {
    public const string MessageIDHolderPropName = "eismsgnum_holder";
    public const string DefaultMessageIDPropertyName = "<message_id>";
    public const string DataErrorExtractXPathPropName = "dataerr_extract_xpath";
    public const string LOBBrokerServerUriPropName = "lobbroker_server_uri";
    public const string LOBBrokerDataSourceNamePropName = "lobbroker_datasourcename";
    public const string LOBBrokerOperationNamePropName = "lobbroker_operationname";
  }
}
