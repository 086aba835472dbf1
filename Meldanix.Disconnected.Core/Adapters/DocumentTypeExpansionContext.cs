/*
 * Carries a document-type keyset expansion: skeleton records and the document type go in, and the
 * expansion strategy fills KeywordRecords.
 */
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Disconnected.Core.Adapters
{
    internal class DocumentTypeExpansionContext : KeysetExpansionContext
    {
        public DocumentTypeExpansionContext()
        {
        }

        public KeywordRecordList KeywordRecordSkeletons { get; set; }

        /// <summary>
        /// Has no setter, so it keeps one list that is only added to.
        /// </summary>
        public KeywordRecordList KeywordRecords { get; } = new KeywordRecordList();

        public IDocumentType DocumentType { get; set; }

        internal void AddKeywordRecord( KeywordRecord keywordRecord )
        {
            KeywordRecords.Add( keywordRecord );
        }
    }
}
