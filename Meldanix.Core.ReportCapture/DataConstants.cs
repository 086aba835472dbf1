namespace Meldanix.Core.ReportCapture
{
    /// <summary>
    /// Constants of the report capture data layer.
    /// </summary>
    public static class DataConstants
    {
        /// <summary>
        /// External system metadata that a captured report must carry.
        /// </summary>
        public static class ExternalMappings
        {
            /// <summary>
            /// The external keywords checked on every report; AccountNumber and UnitNumber are
            /// filled from the request's ACCT and MRN parameters when the report lacks them.
            /// </summary>
            public static readonly string[] RequiredKeywordList = { "AccountNumber", "UnitNumber" };
        }
    }
}
