/*
 * Handles named request operations by reading inputs from the request's parameter Hashtable,
 * calling the data access layer or link helpers, and adding results to the response. Each
 * operation except the license check reports a "status" of ArchiveLinkStatus.OK on success. The
 * repository and document lookups raise ArchiveLinkException with an internal-server-error status
 * when nothing is found. The data-access operations build a DataAccess from the "dmsDataSource"
 * app setting on each call, while the license check borrows a pooled session and returns it in a
 * finally block.
 */
namespace Meldanix.ServiceHandler.ArchiveLink {
    using Meldanix.SAPIntegration.Common.Data;
    using Meldanix.SAPIntegration.Data;
    using System;
    using System.Collections;
    using System.Configuration;
    using System.IO;
    using System.Text;
    using System.Xml;

    public class ArchiveLinkOLEViewer {
        
        public ArchiveLinkOLEViewer() {
        }
        
        public static void Execute(Meldanix.Types.Request request, Meldanix.Types.Response response) {
            Hashtable parameters = request.Parameters.Values;
            // A missing "docId" converts to 0, because Convert.ToInt64 returns zero for null.
            long docId = Convert.ToInt64(parameters["docId"]);
            string repo = "";
            if (parameters.ContainsKey("contentRepository")) {
                repo = ((string)(parameters["contentRepository"]));
            }
            string docName = "";
            // The helper's returned string replaces the numeric input and is sent back under the
            // same "docId" name.
            docName = ArchiveLinkCreateInternalMethods.CreateLinkOnBaseToSAP(docId, repo);
            response.Parameters.Add(new Meldanix.Types.Parameter("status", ArchiveLinkStatus.OK));
            response.Parameters.Add(new Meldanix.Types.Parameter("docId", docName));
        }
        
        public static void getOnBaseDocumentType(Meldanix.Types.Request request, Meldanix.Types.Response response) {
            Hashtable parameters = request.Parameters.Values;
            string repository = ((string)(parameters["contRep"]));
            DataAccess access = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            // Find returns null when no repository matches "contRep", and that case is turned into
            // an ArchiveLinkException here.
            Meldanix.SAPIntegration.Common.Data.RepositoryInfo info = access.GetRepositories().Find(repository);
            if ((info == null)) {
                throw new ArchiveLinkException(ArchiveLinkStatus.InternalServerError, "Repository not found on content server");
            }
            long type = info.DocumentTypeId;
            response.Parameters.Add(new Meldanix.Types.Parameter("status", ArchiveLinkStatus.OK));
            response.Parameters.Add(new Meldanix.Types.Parameter("documentTypeId", type));
        }
        
        public static void getOnBaseDocId(Meldanix.Types.Request request, Meldanix.Types.Response response) {
            Hashtable parameters = request.Parameters.Values;
            string docId = ((string)(parameters["docId"]));
            DataAccess access = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            Meldanix.SAPIntegration.Common.Data.SAPDocumentInfo info = access.GetDocument(docId);
            if ((info == null)) {
                throw new ArchiveLinkException(ArchiveLinkStatus.InternalServerError, string.Format("The document \"{0}\"does not exist on the current SAP content server", docId));
            }
            Meldanix.SAPIntegration.Common.Data.DocumentComponentInfo comp;
            // We are looking for a component that is defined as "data".  If that doesn't exist, then we find the first component.
            if (parameters.Contains("compId") && !string.IsNullOrWhiteSpace((string)(parameters["compId"]))) {
                string dComp = ((string)(parameters["compId"]));
                comp = info.Components[dComp];
            }
            else {
                comp = info.Components["data"];
            }
            // The first-component fallback applies both when a requested compId is not found and
            // when no "data" component exists.
            if (((comp == null) 
                        && (info.Components.Count > 0))) {
                comp = info.Components[0];
            }
            response.Parameters.Add(new Meldanix.Types.Parameter("status", ArchiveLinkStatus.OK));
            response.Parameters.Add(new Meldanix.Types.Parameter("docId", comp.OnBaseDocId));
        }

        public static void IsLicensedForFIORI(Meldanix.Types.Request request, Meldanix.Types.Response response)
        {
            Meldanix.Core.Session session = null;
            Meldanix.Services.Pool<Meldanix.Core.Session> pool = ALServiceAgent.GetPool(DataAccess.ConfigInfo);
            bool bIsFioriLicesned = false;
            try
            {
                session = pool.Acquire();
                bIsFioriLicesned = Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed((Meldanix.ServerProductCode)342);
            }
            finally
            {
                // The session goes back to the pool only when Acquire succeeded, so a failed
                // acquire does not hand null to Release.
                if (session != null)
                {
                    pool.Release(session);
                }
            }
            // Unlike the other operations, this one adds only a "result" flag and no "status"
            // parameter.
            response.Parameters.Add(new Meldanix.Types.Parameter("result", bIsFioriLicesned));
        }

        public static void getDocumentsPendingTransfer(Meldanix.Types.Request request, Meldanix.Types.Response response) {
            Hashtable parameters = request.Parameters.Values;
            long batch = Convert.ToInt64(parameters["batchnum"]);
            byte[] body;
            using (MemoryStream ms = new MemoryStream()) {
                using (XmlWriter writer = new XmlTextWriter(ms, Encoding.ASCII)) {
                    writer.WriteStartElement("sapPendingTransfer");
                    try {
                        DataAccess access = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
                        var docs = access.GetDocsPendingTransfer(batch);
                        foreach (long id in docs) {
                            writer.WriteStartElement("document");
                            writer.WriteStartElement("id");
                            writer.WriteString(id.ToString());
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }
                    }
                    finally {
                        // The root element is closed whether or not the query throws; a thrown
                        // exception still propagates, so no body or status is added.
                        writer.WriteEndElement();
                    }
                    // Flush pushes buffered output into the MemoryStream before ToArray reads it;
                    // without it the array could be incomplete.
                    writer.Flush();
                    body = ms.ToArray();
                }
            }
            response.Parameters.Add(new Meldanix.Types.Parameter("body", body));
            response.Parameters.Add(new Meldanix.Types.Parameter("status", ArchiveLinkStatus.OK));
        }
    }
}
