/*
 * Result key names for four of the integration server scripts. Each returns ScriptResult, and
 * normalization also returns the normalized messages and an error message.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.EnterpriseIntegrationServer
{
    public static class ResultNames
    {
        public static class IEISMessageBrokerEnrichmentScript
        {
            public const string ScriptResult = "ScriptResult";
        }

        public static class IEISMessageBrokerResponseHandlerScript
        {
            public const string ScriptResult = "ScriptResult";
        }

        /// <summary>
        /// The only group in this class with more than a ScriptResult key.
        /// </summary>
        public static class IEISMessageItemNormalizationScript
        {
            public const string NormalizedMessages = "NormalizedMessages";
            public const string ErrorMessage = "ErrorMessage";
            public const string ScriptResult = "ScriptResult";
        }

        public static class IEISScript
        {
            public const string ScriptResult = "ScriptResult";
        }
    }
}
