using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core.Adapters
{
    /// <summary>
    /// Implementation class of DataAdapterBase to create a document adapter used from NET
    /// </summary>
    public class DocumentAdapter : DocumentAdapterBase<Document>
    {
        /// <summary>
        /// Default constructor for this DocumentAdapter
        /// </summary>
        /// <param name="o"></param>
        public DocumentAdapter(Document o)
            : base(o)
        {
        }

        /// <summary>
        /// Returns the ID of the current document
        /// </summary>
        public override long ID
        {
            // Straight pass-through to the wrapped document, so the ID is read live on every call
            // rather than captured at construction.
            get
            {
                return DataObject.ID;
            }
        }

        /// <summary>
        /// Gets the first page of this document
        /// </summary>
        /// <returns>An IDocumentPageAdapter of the first page</returns>
        public override IDocumentPageAdapter GetPage()
        {
            // Export and print privilege checks are suspended only for the duration of the using
            // block, so page retrieval works for users who lack those document type privileges.
            var security = DataObject.Session.Security;
            var list = new List<Meldanix.DocumentPrivilege>();
            list.Add(Meldanix.DocumentPrivilege.Export_Document);
            list.Add(Meldanix.DocumentPrivilege.Print);
            // The override is disposed when the block exits, including on the return, so the
            // relaxed checks never outlive this call.
            using (security.OverrideDocumentTypePrivilegeChecks(list))
            {
                // Always the first page of the default rendition of the latest revision; a
                // document with no pages throws from the indexer.
                return new DocumentPageAdapter(DataObject.DefaultRenditionOfLatestRevision.Pages[0]);
            }
        }

        /// <summary>
        /// Returns a KeywordList class of the keywords on the current document
        /// </summary>
        public override KeywordList Keywords
        {
            get
            {
                // Returns the flattened keywords of the record list, whereas KeywordRecords
                // returns the records themselves.
                return DataObject.KeywordRecords.Keywords;
            }
        }

        /// <summary>
        /// Returns a KeywordRecordList class of the keywords on the current document
        /// </summary>
        public override Meldanix.Common.Core.Keywords.KeywordRecordList KeywordRecords
        {
            get
            {
                return DataObject.KeywordRecords;
            }
        }

        /// <summary>
        /// Returns a DocumentType object speciifying the document type of this adapter
        /// </summary>
        public override Meldanix.IDocumentType DocumentType
        {
            get
            {
                return DataObject.DocumentType;
            }
        }
    }
}
