/*
 * Reads document content and page state from the document store for ArchiveLink handlers. Methods
 * that take a Session work inside the caller's session; the others acquire one from the pool
 * returned by ALServiceAgent.GetPool and release it in a finally block. Page lists are read inside
 * OverrideDocumentTypePrivilegeChecks scopes for view and update-pages privileges, and content
 * inside a view-only scope, so document type privilege checks are overridden for these reads.
 * GetDefaultPageData picks a content type from file type and page count, GetCompStatus reports
 * whether every page resolves to a URL, and the text helpers read the first page's raw stream.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Web;
using System.IO;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.Core;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Data;


namespace Meldanix.ServiceHandler.ArchiveLink
{
    internal class ALDocHelpers
    {
        /// <summary>
        /// Overload for callers without a session: the pooled session is released even when the
        /// lookup throws, and the exception still reaches the caller.
        /// </summary>
        internal static string GetCompStatus(DocumentComponentInfo comp)
        {
            Session session = null;
            Pool<Session> pool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);
            string status = "";
            try
            {
                session = pool.Acquire();
                status = GetCompStatus(session, comp);
            }
            finally
            {
                if (session != null)
                    pool.Release(session);
            }
            return status;
        }
        
        /// <summary>
        /// The page count starts at 1 and is replaced only when the default rendition of the latest
        /// revision has a page list, so a document without one counts as a single page.
        /// </summary>
        internal static PageData GetDefaultPageData(Session session, long docID)
        {
            Document doc = Document.FromID(session, docID);
            
            DocumentProperties docProp = DocumentProperties.GetDocumentProperties(session, doc, DocumentProperties.QueryFlags.IncludeGeneralInfo | DocumentProperties.QueryFlags.IncludeRevisionInfo);
            long ftID = docProp.GeneralInfo.FileTypeID;
            string mimeType = docProp.RenderingInfo.MimeType;

            int numPages = 1;

            using (session.Security.OverrideDocumentTypePrivilegeChecks(new System.Collections.Generic.List<DocumentPrivilege>() { DocumentPrivilege.ViewPermission, DocumentPrivilege.UpdatePagesPermission }))
            {
                if (doc.DefaultRenditionOfLatestRevision.Pages != null)
                {
                    numPages = doc.DefaultRenditionOfLatestRevision.Pages.Count;
                }
            }

            // In the test below && binds tighter than ||, so it means (file type ID 2 and more
            // than one page) or (MIME type containing "image" and more than one page); image/tiff
            // with 3 pages gives XFD_CONTENT, with 1 page it stays NORMAL.
            ContentType contentType = ContentType.NORMAL;

            // If the File type is XFD or if the MIMEType is image and the page count > 1, change content type to Forms Server (se we apply no rendering)
            if ((ftID == 2 && numPages > 1)  || mimeType.IndexOf("image") != -1 && numPages > 1)
             {
                 contentType = ContentType.XFD_CONTENT;
             }

            DocumentDataProvider provider = new DocumentDataProvider(session);
            PageData pdResult = null;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewPermission))
            {
                var docRev = doc.LatestRevision;
                // Any exception from the first GetDocument triggers a single retry with NORMAL; if
                // that also fails, its exception goes to the caller.
                try
                {
                    pdResult = provider.GetDocument(docRev.DefaultRendition, contentType);
                }
                catch
                {
                    // If get fails for XFD Document, Fallback to content type normal
                    contentType = ContentType.NORMAL;
                    pdResult = provider.GetDocument(docRev.DefaultRendition, contentType);
                }
            }

            return pdResult;
        }
        /// <summary>
        /// renditionID is used as the key into the latest revision's Renditions; the whole stream
        /// is decoded as UTF-8, and its length must fit in an int, since Convert.ToInt32 throws
        /// OverflowException above int.MaxValue.
        /// </summary>
        public static string GetRenditionAsXMLString(long documentID, long renditionID)
        {
            Stream objStream = GetXMLRenditionPageData(documentID,renditionID).Stream;
            var by=new BinaryReader(objStream).ReadBytes(Convert.ToInt32(objStream.Length));
            return Encoding.UTF8.GetString(by);
        }

        internal static PageData GetXMLRenditionPageData(long docID, long fileTypeID)
        {
          

            Session session = null;
            Pool<Session> pool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);
          
            try
            {
                session = pool.Acquire();
                Document doc = Meldanix.Core.Document.FromID(session, docID);
                DocumentProperties docProp = DocumentProperties.GetDocumentProperties(
                   session,
                   doc,
                    DocumentProperties.QueryFlags.IncludeRevisionInfo);
                ContentType contentType = ContentType.NORMAL;
                DocumentDataProvider provider = new DocumentDataProvider(session);
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewPermission))
                {
                    // Returning from inside the using and try still disposes the privilege scope
                    // and runs the finally, so the session goes back to the pool as soon as
                    // GetDocument returns.
                    return provider.GetDocument(doc.LatestRevision.Renditions[fileTypeID], contentType);
                    
                }
            }
            finally
            {
                if (session != null)
                    pool.Release(session);
            }
        }

        /// <summary>
        /// Starts as "online" and switches to "offline" when any page's ResolveUrl throws or
        /// returns null; every page is visited even after a failure, and a document with no pages
        /// stays "online".
        /// </summary>
        internal static string GetCompStatus(Session session, DocumentComponentInfo comp)
        {
            Document doc = Meldanix.Core.Document.FromID(session, comp.OnBaseDocId);
            Meldanix.Core.PlatterManagement.IRetrieval retrieval = Meldanix.Core.PlatterManagement.Factory.GetRetrieval(session);
            DocumentPageList docs = new DocumentPageList();
            using (session.Security.OverrideDocumentTypePrivilegeChecks(
                new List<DocumentPrivilege> { DocumentPrivilege.ViewPermission, DocumentPrivilege.UpdatePagesPermission }
                ))
            {
                
                docs = doc.DefaultRenditionOfLatestRevision.Pages;
            }
            int count = docs.Count;
            string status = "online";
            for (int x = 0; x < count; x++)
            {
                DocumentPage dp = docs[x];
                bool success = false;
                try
                {
                    var url = retrieval.ResolveUrl(dp);
                    // if an OSR, url is not specified in the config file, we still complete just fine.
                    // no need to check to stored proc result set
                    if (url != null)
                        success = true;
                }
                catch (Exception)
                {
                }

                if (!success)
                {
                    status = "offline";
                }
            }
            return status;
        }


        /// <summary>
        /// Takes page 0 of the default rendition of the latest revision and returns its raw stream
        /// from the retrieval layer.
        /// </summary>
        internal static System.IO.Stream GetTextDocStream(Session session, long onbaseDocId)
        {
            Document doc = Meldanix.Core.Document.FromID(session, onbaseDocId);
            
            DocumentPage dp;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(
                new List<DocumentPrivilege> { DocumentPrivilege.ViewPermission, DocumentPrivilege.UpdatePagesPermission }
                ))
            {

                dp = doc.DefaultRenditionOfLatestRevision.Pages[0];
            }

            Meldanix.Core.PlatterManagement.IRetrieval retrieval = Meldanix.Core.PlatterManagement.Factory.GetRetrieval(session);
            return retrieval.GetDocStream(dp);
        }

        internal static byte[] GetTextDocBytes(Session session, long onbaseDocId)
        {
            System.IO.Stream stream = GetTextDocStream(session, onbaseDocId);

            // Reads Length bytes in one call, returning fewer only if the stream ends early; the
            // stream must support Length and its size must fit in an int.
            return new BinaryReader(stream).ReadBytes(Convert.ToInt32(stream.Length));
        }

    }
}
