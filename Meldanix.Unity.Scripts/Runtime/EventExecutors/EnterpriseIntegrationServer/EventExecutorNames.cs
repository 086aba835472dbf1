namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.EnterpriseIntegrationServer
{
    /// <summary>
    /// Names of the EIS event executors, resolved from their types, so renaming or moving a class
    /// changes its name.
    /// </summary>
    public static class EventExecutorNames
    {
        /// <summary>Name for <see cref="EISEventExecutor"/>.</summary>
        public static readonly string IEISScript = typeof(EISEventExecutor).FullName;

        /// <summary>Name for <see cref="EISMessageBrokerEnrichmentEventExecutor"/>.</summary>
        public static readonly string IEISMessageBrokerEnrichmentScript = typeof(EISMessageBrokerEnrichmentEventExecutor).FullName;

        /// <summary>Name for <see cref="EISMessageItemNormalizationEventExecutor"/>.</summary>
        public static readonly string IEISMessageItemNormalizationScript = typeof(EISMessageItemNormalizationEventExecutor).FullName;

        /// <summary>Name for <see cref="EISMessageBrokerOnMessageFaultEventExecutor"/>.</summary>
        public static readonly string IEISMessageBrokerOnMessageFaultScript = typeof(EISMessageBrokerOnMessageFaultEventExecutor).FullName;

        /// <summary>Name for <see cref="EISMessageBrokerResponseHandlerDocumentEventExecutor"/>.</summary>
        public static readonly string IEISMessageBrokerResponseHandlerScript_Document = typeof(EISMessageBrokerResponseHandlerDocumentEventExecutor).FullName;

        /// <summary>Name for <see cref="EISMessageBrokerResponseHandlerWorkViewObjectEventExecutor"/>.</summary>
        public static readonly string IEISMessageBrokerResponseHandlerScript_WorkViewObject = typeof(EISMessageBrokerResponseHandlerWorkViewObjectEventExecutor).FullName;
    }
}
