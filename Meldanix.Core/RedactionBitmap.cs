/*
 * Presents documents of the redaction-bitmap system document type as bitmap entries. Each entry
 * takes its ID and localized name from the document, and its stream is the first page of the
 * latest revision's default rendition. GetRedactionBitmaps runs a document query for that type and
 * wraps each result.
 */
using System.IO;
using Meldanix.Core.PlatterManagement;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    public class RedactionBitmap : IDataIndexedById
    {
        private readonly Document _document;

        public RedactionBitmap()
        {
        }

        private RedactionBitmap(Document document)
        {
            _document = document;
        }

        public long ID => _document.ID;

        public string Name => _document.NameLocalized;

        /// <summary>
        /// Each read fetches a new stream for page 0 through the retrieval service of the
        /// document's session.
        /// </summary>
        public Stream Stream => Factory.GetRetrieval(_document.Session).GetDocStream(_document.DefaultRenditionOfLatestRevision.Pages[0]);

        public static RedactionBitmapList GetRedactionBitmaps(Session session)
        {
            var list = (RedactionBitmapList)null;
            var systemDocumentType = DocumentType.GetSystemDocumentType(session.DataSourceName, Meldanix.Common.Core.SystemDocumentTypes.RedactionBitmap);
            var query = new DocumentQuery(session) { ConsumeQuery = false };
            query.AddDocumentType(systemDocumentType);
            var documentResults = query.Execute();
            // When the query yields no result collection the method returns null, not an empty
            // list.
            if (documentResults != null)
            {
                list = new RedactionBitmapList();
                foreach (Document obj in documentResults)
                    list.Add(new RedactionBitmap(obj));
            }
            return list;
        }
    }

}
