using Meldanix.Common.Core.DocumentComposition;

namespace Meldanix.DocumentComposition.Core.Composer
{
    /// <summary>
    /// Represents cache of outputs for archival model.  To avoid rerunning a composition prior to archival
    /// </summary>
    public class ArchivalCache
    {
        internal long SourceDocId { get; set; }
        internal bool ContainsFormFields { get; set; }
        internal bool ForbidPreview { get; set; }
        internal byte[] DocumentResults { get; set; }
        /// <summary>
        /// Created with the object and get-only, so callers fill this list rather than replace it.
        /// </summary>
        internal KeywordRecordInfoList MappedSecurityEncryptedKeywords { get; } = new KeywordRecordInfoList();
    }
}
