using System.Diagnostics.CodeAnalysis;

using Meldanix.Common;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// Utility methods for getting documents and renditions.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502")]
    public static class DocumentUtils
    {

        /// <summary>
        /// Gets the document.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="documentID">The document ID.</param>
        /// <returns></returns>
        public static Document GetDocument(Session session, long documentID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            // Zero and negative IDs throw before any lookup; a missing document is signalled by
            // Document.FromID, which callers here treat as a null result.
            Guard.VerifyArgumentGreaterThanZero(documentID, "documentID");

            return Document.FromID(session, documentID);
        }






        /// <summary>
        /// Gets the revision.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="documentID">The document ID.</param>
        /// <param name="revisionID">Revision ID. If this parameter is not passed, the latest revision will be returned.</param>
        /// <returns></returns>
        public static Revision GetRevision(Session session, long documentID, long revisionID = -1)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(documentID, "documentID");

            Document doc = GetDocument(session, documentID);
            if (doc == null)
            {
                return null;
            }

            // Any negative revisionID selects the latest revision; zero is a real ID and passes
            // through unchanged.
            return GetRevision(session, doc, revisionID < 0 ? doc.LatestRevisionID : revisionID);
        }






        /// <summary>
        /// Gets the revision.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="document">The document.</param>
        /// <param name="revisionID">The revision ID.</param>
        /// <returns></returns>
        public static Revision GetRevision(Session session, Document document, long revisionID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(document, "document");
            Guard.VerifyArgumentGreaterThanEqualZero(revisionID, "revisionID");

            // Privilege checks on document types are suspended only for the lookup; the using
            // block restores them even if Find throws.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.CanOverrideGroups))
            {

                // The cast assumes Revisions is always a DataObjectListBase<Revision>; any other
                // list type throws InvalidCastException here.
                Revision revision = ((DataObjectListBase<Revision>)document.Revisions).Find(revisionID);


                return revision;
            }
        }

        /// <summary>
        /// Gets the rendition.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="documentID">The document ID.</param>
        /// <param name="revisionID">The revision ID.</param>
        /// <param name="renditionID">The rendition ID.</param>
        /// <returns></returns>
        public static Rendition GetRendition(Session session, long documentID, long revisionID, long renditionID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentGreaterThanZero(documentID, "documentID");
            Guard.VerifyArgumentGreaterThanEqualZero(revisionID, "revisionID");
            // Only zero is rejected, so negative rendition IDs reach the indexer.
            Guard.VerifyArgumentNotZero(renditionID, "renditionID");

            Document doc = GetDocument(session, documentID);
            if (doc == null)
            {
                return null;
            }

            return GetRendition(session, doc, revisionID, renditionID);
        }






        /// <summary>
        /// Gets the rendition.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="document">The document.</param>
        /// <param name="revisionID">The revision ID.</param>
        /// <param name="renditionID">The rendition ID.</param>
        /// <returns></returns>
        public static Rendition GetRendition(Session session, Document document, long revisionID, long renditionID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(document, "document");
            Guard.VerifyArgumentGreaterThanEqualZero(revisionID, "revisionID");
            Guard.VerifyArgumentNotZero(renditionID, "renditionID");

            Revision revision;
            // The override covers only the revision lookup; the rendition indexer below runs with
            // normal privilege checks.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.CanOverrideGroups))
            {
                revision = ((DataObjectListBase<Revision>)document.Revisions).Find(revisionID);
            }

            if (revision == null)
            {
                return null;
            }

            // Behaviour for an unknown rendition ID is whatever the Renditions indexer does; this
            // method adds no null check.
            return revision.Renditions[renditionID];
        }
    }
}
