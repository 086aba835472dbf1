/*
 * Handles an ArchiveLink append request: the uploaded form body is added after the existing
 * content of the component named by docId and compId, and the result is stored back over the same
 * document. The document and component are found through DataAccess and their modification times
 * set and saved. A pooled session then reads the current content through
 * ALDocHelpers.GetDefaultPageData, joins the two byte arrays and overwrites the stored document as
 * PDF. Failures in the session part are logged and reported as generic_error; on success the
 * response gets status is_ok.
 */
using System;
using System.Web;
using System.Configuration;
using System.IO;

using Meldanix.Core;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.SAPIntegration.Common.Data;
using System.Collections;
using Meldanix.Logging;
#pragma warning disable CS0618

namespace Meldanix.ServiceHandler.ArchiveLink
{
    public class ALMAppend
    {
        public ALMAppend()
        {
        }

        public static void Execute(Request request, Response response)
        {
            Hashtable parms = request.Parameters.Values;
            string contRep = (string)parms["contRep"];
            string docId = (string)parms["docId"];
            string compId = (string)parms["compId"];
            string pVersion = (string)parms["pVersion"];
            string scanPerformed = null;
            if (parms.Contains("scanPerformed"))
            {
                scanPerformed = (string)parms["scanPerformed"];
            }
            // If the request has no "form" part the cast yields null and reading Body throws a
            // NullReferenceException, before any database change.
            byte[] data = ((MultipartForm)parms["form"]).Body;

            // get document referenced by docId
            // This seems needed since the same docId is used for all renditions/components
            DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            SAPDocumentInfo dinfo = da.GetDocument(docId);
            // A missing document or component gets its own ArchiveLink status rather than
            // generic_error, because these throws happen outside the try below.
            if (dinfo == null)
            {
                throw new ArchiveLinkException(ArchiveLinkStatus.invalid_document, "Document not found.");
            }

            // get the component 
            DocumentComponentInfo cinfo = dinfo.Components[compId];
            if (cinfo == null)
            {
                throw new ArchiveLinkException(ArchiveLinkStatus.invalid_component, "Component not found.");
            }

            DateTime currentTime = System.DateTime.UtcNow;

            dinfo.DateModified = currentTime;
            cinfo.DateModified = currentTime;

            // Both timestamps are saved before the content is touched, so they stay updated even
            // if the append below fails.
            da.Update(dinfo.DataObject);
            da.Update(cinfo.DataObject);

            Session session = null;
            Stream stream = null;
            Pool<Session> pool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);
            try
            {
                session = pool.Acquire();

                DocumentDataProvider client = new DocumentDataProvider(session);
                Meldanix.Core.Document doc = Meldanix.Core.Document.FromID(session,
                    cinfo.OnBaseDocId);

                byte[] docData = null;

                using (PageData pdPrimary = ALDocHelpers.GetDefaultPageData(session, cinfo.OnBaseDocId))
                {
                    stream = pdPrimary.Stream;
                    docData = new byte[stream.Length];

                    int total = 0;
                    // One Read may return fewer bytes than asked, so this loops until the buffer
                    // is full; a stream that ends early throws EndOfStreamException, which the
                    // catch turns into generic_error.
                    while (total < docData.Length)
                    {
                        int n = stream.Read(docData, total, docData.Length - total);
                        if (n <= 0)
                            throw new EndOfStreamException();
                        total += n;
                    }
                }
                // Existing bytes first, upload after: 1000 stored bytes plus a 200-byte upload
                // give a 1200-byte array with the upload starting at index 1000.
                byte[] final = new byte[docData.Length + data.Length];
                docData.CopyTo(final, 0);
                data.CopyTo(final, docData.Length);
                docData = null;

                DocumentStorageProperties docProperties = new DocumentStorageProperties();
                docProperties.DocumentProperties.Document = doc;
                docProperties.DocumentProperties.DocumentType = doc.DocumentType;
                // The stored file type is set to PDF whatever the document's earlier type was.
                FileType ft = FileType.FromID(session.DataSourceName, FileTypes.PDF);
                docProperties.SystemProperties.FileType = ft;
                
                using (PageData pd = PageData.CreatePageDataOnBytes(final, Meldanix.Common.Core.ExtensionString.ctx))
                {
                    StorageProvider datahandler = new StorageProvider(session);
                    datahandler.StoreDocumentOverwrite(pd, docProperties);
                }
            }
            catch (Exception e)
            {
                // The original exception is logged here and not rethrown, so the caller sees only
                // "Append Failed!" with generic_error.
                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
                throw new ArchiveLinkException(ArchiveLinkStatus.generic_error, "Append Failed!");
            }
            finally
            {
                if (session != null)
                    pool.Release(session);
                if (stream != null)
                    stream.Close();
            }

            response.Parameters.Add(new Meldanix.Types.Parameter("status", ArchiveLinkStatus.is_ok));
        }
    }
}
