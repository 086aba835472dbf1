/*
 * String keys under which the LOB broker operation action stores its settings in a task
 * configuration. Configuration, ConfigurationService and ConfigurationReportService all read and
 * write through these same keys. If one of these strings is changed, values already stored under
 * the old string are no longer found by TryGetValue.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallLOBBrokerOperation
{
    public class Common
    {
        public const string ErrorMessagePropName = "errormsg_holder";
        public const string RetryCount = "retry_count";
        public const string Status = "messageitem_status";

        public const string LOBBrokerServerUriPropName = "lobbroker_server_uri";
        public const string LOBBrokerDataSourceNamePropName = "lobbroker_datasourcename";
        public const string LOBBrokerOperationNamePropName = "lobbroker_operationname";
        
        public const string LOBBOpRequestTypePropName = "lobboperation_request_tnroot";

        public const string LOBBOpResponseTypePropName = "lobboperation_response_tnroot";

        /// <summary>
        /// These two keys hold item IDs rather than plain text: Configuration reads them as IItemID
        /// and writes them with IDType.MessageItemTypeId.
        /// </summary>
        public const string MessageItemTypeIDRequest = "RequestMessageItemTypeID";
        public const string MessageItemTypeIDResponse = "ResponseMessageItemTypeID";

        public const string ReceiveContainerItemName = "containeritemname_receive";
        public const string ReceivedContainerItemActive = "containeritem_active";
    }
}
