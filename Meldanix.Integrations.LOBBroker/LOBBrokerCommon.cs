namespace Meldanix.Integrations.LOBBroker
{
    /// <summary>
    /// Values the broker and its web service interface share.
    /// </summary>
    public static class LOBBrokerCommon
    {
        public static class CommonConstants
        {
            /// <summary>The code an operation's failed or unreadable result is reported under.</summary>
            public const ErrorCode ERR_GENERAL_ERROR = ErrorCode.ERRC_BASE_GENERAL_ERROR;
        }
    }
}
