using Meldanix.Common.Core;
using Meldanix.Common.Core.Adapters;



namespace Meldanix.Core.Adapters
{
    /// <summary>
    /// IKeysetExpansionContext concrete class for .NET where DocumentType exists
    /// </summary>
    public class DocumentTypeExpansionContext : KeysetExpansionContext, IDocumentTypeExpansionContext
    {
        private DocumentType InternalDocumentType
        {
            get;
            set;
        }

        /// <summary>
        /// Private copy of the records, so later changes to the caller's list do not affect this
        /// context.
        /// </summary>
        private readonly Common.Core.Keywords.KeywordRecordList _list = new Common.Core.Keywords.KeywordRecordList();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session"></param>
        /// <param name="docType"></param>
        /// <param name="keywordRecords"></param>
        public DocumentTypeExpansionContext(Session session, DocumentType docType, Common.Core.Keywords.KeywordRecordList keywordRecords)
        {
            Session = session;
            InternalDocumentType = docType;

            // Copies each record reference into the private list; the records themselves are
            // shared with the caller's list, not cloned.
            foreach (Common.Core.Keywords.KeywordRecord skel in keywordRecords)
            {
                // A null keywordRecords argument throws at the foreach above.
                _list.Add(skel);
            }
        }

        /// <summary>
        /// The Keyword records for this expansion context
        /// </summary>
        public Common.Core.Keywords.KeywordRecordList KeywordRecordSkeletons
        {
            get
            {
                return _list;
            }
        }

        /// <summary>
        /// The DocumentType for this expansion context
        /// </summary>
        public Meldanix.IDocumentType DocumentType
        {
            get
            {
                return InternalDocumentType;
            }
        }
    }
}
