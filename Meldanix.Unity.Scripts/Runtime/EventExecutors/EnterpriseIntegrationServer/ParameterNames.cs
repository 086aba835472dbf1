/*
 * Parameter key names for the enterprise integration server scripts: message broker enrichment,
 * fault handling, response handling and message normalization, plus a general script that takes a
 * message and an on-ramp payload. The response handler keys are split across a shared group and
 * two suffixed groups. Those two hold the document key and the WorkView object key.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.EnterpriseIntegrationServer
{
    public static class ParameterNames
    {
        public static class IEISMessageBrokerEnrichmentScript
        {
            public const string MessagePayload = "MessagePayload";
        }

        /// <summary>
        /// FaultId and MessageObjectId end in "Id", not the "ID" used in most other keys. Any code
        /// matching them by exact string must use this spelling.
        /// </summary>
        public static class IEISMessageBrokerOnMessageFaultScript
        {
            public const string FaultId = "FaultId";
            public const string MessageInstanceNumber = "MessageInstanceNumber";
            public const string FaultDate = "FaultDate";
            public const string FaultMessage = "FaultMessage";
            public const string MessageObjectId = "MessageObjectId";
            public const string MessageObjectType = "MessageObjectType";
        }

        /// <summary>
        /// Carries three property bags, scoped, session and persistent, alongside the response
        /// payload and queue ID.
        /// </summary>
        public static class IEISMessageBrokerResponseHandlerScript
        {
            public const string ResponsePayload = "ResponsePayload";
            public const string QueueID = "QueueID";
            public const string ScopedPropertyBag = "ScopedPropertyBag";
            public const string SessionPropertyBag = "SessionPropertyBag";
            public const string PersistentPropertyBag = "PersistentPropertyBag";
        }

        public static class IEISMessageBrokerResponseHandlerScript_Document
        {
            public const string Document = "Document";
        }

        public static class IEISMessageBrokerResponseHandlerScript_WorkViewObject
        {
            public const string WorkViewObject = "WorkViewObject";
        }

        /// <summary>
        /// Uses the same "MessagePayload" value as the enrichment group.
        /// </summary>
        public static class IEISMessageItemNormalizationScript
        {
            public const string MessagePayload = "MessagePayload";
        }

        public static class IEISScript
        {
            public const string Message = "Message";
            public const string OnRampPayload = "OnRampPayload";
        }
    }
}
