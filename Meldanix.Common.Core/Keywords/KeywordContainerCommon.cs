namespace Meldanix.Common.Core.Keywords
{
    public class KeywordContainerCommon
    {
        public void ApplyKeywordRecords(System.Collections.Generic.IEnumerable<Meldanix.Keywords.IKeywordRecord> keywordRecords, Meldanix.Keywords.KeywordCopyOptions options)
        {
            throw new System.NotImplementedException();
        }
        public Meldanix.Common.Core.Keywords.KeywordRecordList GetKeywordRecordsOfType(Meldanix.Keywords.IKeywordRecordType keywordRecordType)
        {
            throw new System.NotImplementedException();
        }
        public System.Collections.Generic.IEnumerable<Meldanix.Common.Core.Keywords.Keyword> GetKeywordsOfType(System.Collections.Generic.IEnumerable<Meldanix.Keywords.IKeywordType> requestedKeywordTypes)
        {
            throw new System.NotImplementedException();
        }
        public Meldanix.ICoreObjectList<Meldanix.Keywords.IKeyword> GetSecurityKeywords(Meldanix.ISession session, Meldanix.Keywords.SecurityKeywordType type)
        {
            throw new System.NotImplementedException();
        }
        public void InvalidatePackage()
        {
            throw new System.NotImplementedException();
        }
        public bool IsKeywordPackageLoaded { get; set; }
        public object KeywordPackage { get; set; }
        public Meldanix.Common.Core.Keywords.KeywordRecordList KeywordRecords { get; set; }
        public bool SaveKeywordPackageChanges(Meldanix.Keywords.KeywordValidationProperties properties)
        {
            throw new System.NotImplementedException();
        }
        public bool TryAddKeyword(Meldanix.Keywords.IKeyword keyword, Meldanix.Keywords.KeywordCopyOptions options, Meldanix.FailureOptions failureOptions)
        {
            throw new System.NotImplementedException();
        }
        public bool TryAddKeywordRecord(Meldanix.Keywords.IKeywordRecord keywordRecord, Meldanix.Keywords.KeywordCopyOptions options, Meldanix.FailureOptions failureOptions)
        {
            throw new System.NotImplementedException();
        }
        public static bool TryGetFirstNonBlankKeyword(System.Collections.Generic.IEnumerable<Meldanix.Common.Core.Keywords.Keyword> arg0, out Meldanix.Common.Core.Keywords.Keyword keyword)
        {
            throw new System.NotImplementedException();
        }
        public bool TryGetKeywordRecord(Meldanix.Keywords.IKeywordRecordType keywordRecordType, long instanceID, out Meldanix.Common.Core.Keywords.KeywordRecord keywordRecord)
        {
            throw new System.NotImplementedException();
        }
        public bool TryGetKeywords(Meldanix.Keywords.IKeywordType keywordType, Meldanix.FailureOptions options, out System.Collections.Generic.IEnumerable<Meldanix.Common.Core.Keywords.Keyword> keywordList)
        {
            throw new System.NotImplementedException();
        }
        public bool TryRemoveKeyword(Meldanix.Keywords.IKeyword keyword)
        {
            throw new System.NotImplementedException();
        }
        public bool TryRemoveKeywordRecord(Meldanix.Keywords.IKeywordRecord keywordRecord)
        {
            throw new System.NotImplementedException();
        }
        public KeywordContainerCommon()
        {
        }
        public KeywordContainerCommon(object session, object arg1)
        {
        }
    }
}
