/*
 * Configuration keys of the call-REST-service action, shared by its configuration, report,
 * dependency and validation services so that each reads the same stored values.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CallRESTService
{
    public static class PropertyNames
    {
        /// <summary>
        /// These are static readonly fields rather than constants, so they are read at run time and
        /// cannot appear in switch case labels or attribute arguments.
        /// </summary>
        public static readonly string OffRampID = "OffRampID";
        public static readonly string OperationName = "OperationName";
        /// <summary>
        /// Several C# names differ from their stored strings. For example,
        /// RestOperationObjectAsString is stored as OperationObject and RequestMessageItemTypeID as
        /// RequestMsgTypeID. The stored string is what existing configurations hold.
        /// </summary>
        public static readonly string RestOperationObjectAsString = "OperationObject";
        public static readonly string AuthInfoObjectAsString = "AuthnObject";
        public static readonly string RequestMessageItemTypeID = "RequestMsgTypeID";
        public static readonly string ResponseMessageItemTypeID = "ResponseMsgTypeID";
        public static readonly string HasRequestSchema = "HasRequestSchema";
        public static readonly string HasResponseSchema = "HasResponseSchema";
        public static readonly string ResponseContainerItemName = "ResponseContainerItemName";
        public static readonly string SetContainerActive = "SetContainerItemActive";
        public static readonly string ErrorMessageProperty = "MessageItemErrorProperty";
        public static readonly string StatusProperty = "MessageItemStatusProperty";
        public static readonly string HTTPStatusProperty = "HttpStatusProperty";
        public static readonly string ResponseMessageProperty = "ResponseMessageProperty";
        public static readonly string RetryCount = "RetryCount";
        public static readonly string BreakProcessingOnException = "BreakProcessingOnException";
        /// <summary>
        /// UseRequestTimeout controls when RequestTimeout is checked, and
        /// BreakProcessingOnStatusCode controls when BadStatusCode is checked, both in
        /// ValidationService and in the report.
        /// </summary>
        public static readonly string UseRequestTimeout = "UseRequestTimeout";
        public static readonly string RequestTimeout = "RequestTimeout";
        public static readonly string BreakProcessingOnStatusCode = "BreakProcessingOnStatusCode";
        public static readonly string BadStatusCode = "BadStatusCode";
    }
}
