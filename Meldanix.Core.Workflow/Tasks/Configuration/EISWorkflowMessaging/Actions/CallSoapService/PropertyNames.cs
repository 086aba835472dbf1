/*
 * Defines the key strings under which the SOAP call action's settings are stored in the task
 * configuration. The configuration, validation, report and dependency services all read and write
 * through these keys, so changing a string value changes which saved data the keys match.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallSoapService;

public static class PropertyNames
{
    public static readonly string OffRampID = "OffRampID";
    public static readonly string ServiceName = "ServiceName";
    public static readonly string PortName = "PortName";
    public static readonly string OperationName = "OperationName";
    /// <summary>
    /// The stored key text differs from the field name; saved configurations are matched by the
    /// text.
    /// </summary>
    public static readonly string RequestMessageItemTypeID = "RequestMsgTypeID";
    public static readonly string ResponseMessageItemTypeID = "ResponseMsgTypeID";
    public static readonly string ResponseContainerItemName = "ResponseContainerItemName";
    public static readonly string SetContainerActive = "SetContainerItemActive";
    public static readonly string ErrorMessageProperty = "MessageItemErrorProperty";
    public static readonly string StatusProperty = "MessageItemStatusProperty";
    public static readonly string RetryCount = "RetryCount";
    public static readonly string BreakProcessingOnException = "BreakProcessingOnException";
    public static readonly string BreakProcessingOnServiceFault = "BreakProcessingOnServiceFault";
    public static readonly string UseRequestTimeout = "UseRequestTimeout";
    public static readonly string RequestTimeout = "RequestTimeout";
}
