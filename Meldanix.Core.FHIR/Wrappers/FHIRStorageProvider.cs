using Meldanix.Common;
using Meldanix.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.FHIR.Wrappers
{
    /// <summary>
    /// Provides storage functionality.
    /// </summary>
    internal sealed class FHIRStorageProvider : IFHIRStorageProvider
    {
        /// <summary>Constructor.</summary>
        public FHIRStorageProvider()
        {
        }

        /// <summary>
        /// Updates existing Document
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="pageData">Page data</param>
        /// <param name="props">Document storage properties</param>
        /// <returns>Updated rendition.</returns>
        public IRendition UpdateDocument(Session session, PageData pageData, DocumentStorageProperties props)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(pageData, nameof(pageData));
            Guard.VerifyArgumentNotNull(props, nameof(props));

            // Overwrites the existing rendition in place instead of creating a new revision.
            return new StorageProvider(session).StoreDocumentOverwrite(pageData, props);
        }

        /// <summary>
        /// Stores new FHIR Document, creates Document with container, revision, and rendition.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="pageData">Page data</param>
        /// <param name="props">Document storage properties</param>
        /// <returns>Document that stored.</returns>
        public Document StoreNewDocument(Session session, PageData pageData, DocumentStorageProperties props)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(pageData, nameof(pageData));
            Guard.VerifyArgumentNotNull(props, nameof(props));

            // Each call builds a new storage provider bound to the given session, so no state is
            // kept between calls.
            return new StorageProvider(session).StoreNewDocument(pageData, props);
        }

        /// <summary>
        /// Purges FHIR Document
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="document">Document</param>
        public void PurgeDocument(Session session, Document document)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));

            // All purge flags are passed, the same as the rollback paths in the core wrapper.
            Document.Purge(session, document, PurgeFlags.All);
        }
    }
}
