/*
 * Stores new documents, updates existing ones and purges documents within a session. Updates
 * return an IRendition rather than a Document.
 */
using Meldanix;


namespace Meldanix.Core.FHIR.Wrappers
{
    public interface IFHIRStorageProvider
    {
        IRendition UpdateDocument(Session session, PageData pageData, DocumentStorageProperties props);

        Document StoreNewDocument(Session session, PageData pageData, DocumentStorageProperties props);

        void PurgeDocument(Session session, Document document);
    }
}
