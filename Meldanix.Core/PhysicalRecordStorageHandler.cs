using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;

namespace Meldanix.Core {
    /// <summary>
    /// This storage handler creates page entries that do NOT require any libraries on the client machine. This is usefull for heterogeneous indexing.
    /// </summary>
    public class PhysicalRecordStorageHandler : StorageHandler {
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="session">Session used for this request</param>
        public PhysicalRecordStorageHandler(Session session) : base(session) {
        }
        /// <summary>
        /// Create a list of pages required by this type of record.
        /// </summary>
        /// <param name="pageDataList">Page data (not used)</param>
        /// <param name="props">Storage properties</param>
        /// <returns>A list of the document pages created</returns>
        protected internal override DocumentPageList CreatePages(PageDataList pageDataList, DocumentStorageProperties props) {
            return createDocumentPageList(props);
        }

        protected internal override DocumentPageList MigratePages(PageDataList pageDataList, DocumentStorageProperties props) {
            return createDocumentPageList(props);
        }

        /// <summary>
        /// Builds exactly one empty page entry that carries only the file type. No content is
        /// stored and the page data is ignored.
        /// </summary>
        private DocumentPageList createDocumentPageList(DocumentStorageProperties props) {
            DocumentPage page = new CoreDocumentPage(_session);
            page.FileTypeID = props.SystemProperties.FileType.ID;
            DocumentPageList documentPages = new DocumentPageList();
            // Pages can only be added inside the writable context, and the context is closed
            // before the list is returned.
            using (documentPages.WritableContext()) {
                documentPages.Add(page);
            }
            return documentPages;
        }

    }
}
