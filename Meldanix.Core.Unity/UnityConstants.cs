namespace Meldanix.Core.Unity
{
    /// <summary>
    /// Property names of the keyword modification package a Unity client sends (its
    /// KeywordModificationPackageSerializer writes them).
    /// </summary>
    internal static class UnityConstants
    {
        public const string AddedRecordsKey = "AddedRecords";
        public const string KeywordActionsKey = "KeywordActions";
        public const string KeywordActionTypeKey = "KeywordActionType";
        public const string KeywordsKey = "Keywords";
        public const string RecordIDKey = "RecordID";
        public const string RecordTypeKey = "RecordType";
        public const string RemovedRecordsKey = "RemovedRecords";
        public const string SetRecordsKey = "SetRecords";
    }
}
