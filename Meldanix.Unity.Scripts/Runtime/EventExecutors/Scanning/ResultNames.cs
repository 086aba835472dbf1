/*
 * Result key names for three scanning scripts. Custom processing returns document results.
 * Pre-scan and input file list processing both return a keyword panel flag, required keyword
 * types, keyword record types and document fields. Pre-scan also returns scan settings and
 * ScriptResult, and file list processing also returns Files.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Scanning
{
    public static class ResultNames
    {
        public static class IScanQueueCustomProcessingScript
        {
            public const string DocumentResults = "DocumentResults";
        }

        /// <summary>
        /// Holds two flags, IsKeywordPanelModified and IsScanSettingsModified, next to the keyword
        /// keys and the scan mode and format keys.
        /// </summary>
        public static class IScanQueuePreScanEventScript
        {
            public const string IsKeywordPanelModified = "IsKeywordPanelModified";
            public const string DocumentTypeID = "DocumentTypeID";
            public const string KeywordTypesRequiredForArchival = "KeywordTypesRequiredForArchival";
            public const string KeywordRecordTypes = "KeywordRecordTypes";
            public const string KeywordRecords = "KeywordRecords";
            public const string DocumentDate = "DocumentDate";
            public const string IsScanSettingsModified = "IsScanSettingsModified";
            public const string ScanMode = "ScanMode";
            /// <summary>
            /// Returns "ScanFormat", matching the pre-scan parameter key rather than
            /// "ScanFormatID".
            /// </summary>
            public const string ScanFormat = "ScanFormat";
            public const string ReverseKeysetLookupName = "ReverseKeysetLookupName";
            public const string ScriptResult = "ScriptResult";
        }

        /// <summary>
        /// Has no ScriptResult and no scan settings keys, but does have Files, as in its
        /// parameters.
        /// </summary>
        public static class IScanQueueProcessInputFileListEventScript
        {
            public const string IsKeywordPanelModified = "IsKeywordPanelModified";
            public const string DocumentTypeID = "DocumentTypeID";
            public const string KeywordRecords = "KeywordRecords";
            public const string KeywordTypesRequiredForArchival = "KeywordTypesRequiredForArchival";
            public const string KeywordRecordTypes = "KeywordRecordTypes";
            public const string DocumentDate = "DocumentDate";
            public const string ReverseKeysetLookupName = "ReverseKeysetLookupName";
            public const string Files = "Files";
        }
    }
}
