using Meldanix.Core.Canvas;
using System;

namespace Meldanix.Core.Canvas
{
    /// <summary>
    /// A group of methods to help with Document related functions.
    /// </summary>
    public static class DocumentHelper
    {
        /// <summary>
        /// Retrieves a rendition if valid ids are provided.
        /// </summary>
        /// <param name="session">The Unity session to use to retrieve a rendition.</param>
        /// <param name="documentId">The id of the document.</param>
        /// <param name="revisionId">The id of the revision, use -1 for all revisions.</param>
        /// <param name="renditionId">The id of the rendition to retrieve, pass in -1 to retrieve the default rendition.</param>
        /// <param name="overrideSecurity">True to override the system security model to allow for Document Type Retrieve Document Access.
        /// This is used for the Unity Viewer, so that users can have access to bitmap icons without read access for the bitmapIcon documents.</param>
        /// <param name="loadMinimalRevisionInformation">True if the revision information is not required when retrieving 
        /// the revisions collection from the document. False otherwise.</param>
        /// <exception cref="System.ArgumentException">Thrown if either the document or rendition cannot be retrieved.</exception>
        ///Note: This should be deprecated when each Client that uses this has direct control over this type of code.
        public static Rendition GetRenditionFromIds(Session session, long documentId, long revisionId, long renditionId, bool overrideSecurity=false, bool loadMinimalRevisionInformation = false)
        {
            var doc = GetDocument(session, documentId, overrideSecurity, loadMinimalRevisionInformation);
            if (doc == null)
            {
                throw new ApplicationException(string.Format(@"Error retrieving rendition '{0}' for revision '{1}' for document with ID '{2}'; document not found.", renditionId, revisionId, documentId));
            }
            // A negative revision id means the latest revision.
            if (revisionId < 0)
            {
                revisionId = doc.LatestRevisionID;
            }
            if (revisionId > 0)
            {
                // The revision of a destroyed document is forced to 0, so that revision 0 is
                // looked up instead of a revision that has been destroyed.
                if (doc.IsDestroyedByRecordsManagement || doc.IsDestroyedByDocumentRetention)
                {
                    //This block of code prevents Destroyed documents in the Audit Trail"
                    revisionId = 0;
                }
            }
            Revision revision = null;
            // A null IDisposable in a using statement is allowed, so the override is applied only
            // when overrideSecurity is true.
            using(IDisposable rightOverride = (overrideSecurity ? session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RenderingEntryPoint) : null))
            {
                // This check always passes, because revisionId is never negative once the code
                // above has run. LatestRevision is therefore never reached.
                if (revisionId > -1)
                {
                    revision = doc.Revisions[revisionId];
                }
                else
                {
                    revision = doc.LatestRevision;
                }
            }
            if (revision == null)
            {
                throw new ApplicationException(string.Format(@"Error retrieving rendition '{0}' for revision '{1}' for document with ID '{2}'; revision not found.", renditionId, revisionId, documentId));
            }
            Rendition rendition = null;
            // A negative rendition id means the default rendition.
            if (renditionId > -1)
            {
                rendition = revision.Renditions[renditionId];
            }
            else
            {
                rendition = revision.DefaultRendition;
            }
            if (rendition == null)
            {
                throw new ApplicationException(string.Format(@"Error retrieving rendition '{0}' for revision '{1}' for document with ID '{2}'; rendition not found.", renditionId, revisionId, documentId));
            }
            return rendition;
        }

        /// <summary>
        /// Given a Docid, returns the Document object, or null if not found.
        /// </summary>
        /// <param name="session">The Unity session used to query for document information</param>
        /// <param name="documentId">ID (Docid) of the document</param>
        /// <param name="overrideSecurity">True to override The default behavior of the Unity document querying to allow for Retrieve Document access when using a 
        /// filter query. This is used by the Unity Viewer so that users can see BitmapIcons without consuming a license or having document view permissions
        /// for the BitmapIcons.</param>
        /// <param name="loadMinimalRevisionInformation">True if the only required information on the revisions are the rendition names. </param>
        /// <returns>Document object if found or null if not found</returns>
        public static Document GetDocument(Session session, long documentId, bool overrideSecurity = false, bool loadMinimalRevisionInformation = false)
        {
            Document doc = null;
            // When no override is requested the using gets null, which is a no-op.
            using (getDocumentQueryOverride(session, overrideSecurity))
            {
                doc = Document.FromID(session, documentId);
            }
            if (doc != null)
            {
                // The flag is set after the document has been fetched, so it only affects revision
                // data that is loaded later.
                doc.LoadMinimalRevisionInformation = loadMinimalRevisionInformation;
            }
            return doc;
        }

        private static IDisposable getDocumentQueryOverride(Session session, bool overridesecurity)
        {
            if (overridesecurity)
            {
                return session.Security.OverrideDocumentQuerySecurityChecks();
            }
            return null;
        }
    }
}
