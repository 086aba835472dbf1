/*
 * Handles an ArchiveLink create request: it reads the query values, refuses a document id that is
 * already stored, turns the supplied content into one or more components and stores the SAP
 * document record. Execute picks one of three builders: a cached file under the temp directory
 * when FilePath is given, every non-empty part of a multipart form when no compId is given, or the
 * single request body otherwise. Each builder creates the content through InternalCreate and
 * attaches the resulting ids to docInfo before Execute stores it, so the record is not stored if a
 * builder throws.
 */
using System;
using System.Collections;
using System.Configuration;
using System.IO;

using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.Types;

namespace Meldanix.ServiceHandler.ArchiveLink
{
    public class ALMCreate
    {
        public ALMCreate()
        {
        }

        public static void Execute(Request request, Response response)
        {
            Hashtable values = request.Parameters.Values;

            string contRep = (string)values["contRep"];

            string docId = (string)values["docId"];

            string pVersion = (string)values["pVersion"];            

            // Used when the request names no content type; CreateDocFromPut falls back to it only
            // when the body headers leave the component's content type blank.
            string contentType = "???";
            string compId = "";
            string saveChanges = null;
            string docProt = null;
            string FilePath = "";
            
            if (values.Contains("contentType"))
            {
                contentType = (string)values["contentType"];
            }

            if (values.Contains("compId"))
            {
                compId = (string)values["compId"];
            }

            if (values.Contains("scanPerformed"))
            {
                saveChanges = (string)values["scanPerformed"];
            }

            if (values.Contains("docProt"))
            {
                docProt = (string)values["docProt"];
            }
            else
            {
                // Without docProt in the request, the configured DefaultProtection value applies.
                docProt = DataAccess.ConfigInfo["DefaultProtection"];
            }

            if (values.Contains("FilePath"))
            {
                try
                {
                    string currentPath = (string)values["FilePath"];
                    // The decoded path is resolved against the temp directory only, and argument
                    // errors from the decoder are returned as bad request instead of escaping as
                    // server errors.
                    FilePath = new FileAndPathUrlDecoder().SafeDecodeFullFilePath(new string[] { Path.GetTempPath() }, currentPath);
                }
                catch (Exception e) when (e is ArgumentNullException || e is ArgumentException)
                {
                    throw new ArchiveLinkException(ArchiveLinkStatus.llsBadRequest, e.Message);
                }
            }

            DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            // A create for an id that already has a record is refused, so a repeated create cannot
            // replace existing components.
            if (da.GetDocument(docId) != null)
                throw new ArchiveLinkException(ArchiveLinkStatus.llsResourceNotAllowed, "Document already exists.");

            DateTime currentDate = DateTime.UtcNow;
            SAPDocumentInfo docInfo = new SAPDocumentInfo(contRep, docId, docProt, currentDate);

            if(FilePath.Length > 0)
            {
                // charset and version are not checked; a missing key gives null from the
                // Hashtable, and that null is stored on the component.
                string charset = (string)values["charset"];
                string version = (string)values["version"];

                if (values.Contains("xcompId"))
                {
                    // xcompId overrides compId only on the cached-file path.
                    compId = (string)values["xcompId"];
                }

                CreateDocFromCachedMultiForm(values, contRep, currentDate, contentType, compId, charset, version, FilePath, ref docInfo);
            }
            else if (compId.Length == 0)
            {
                // With no compId the body is read as a multipart form whose parts each become a
                // component; with one, the whole body becomes a single component named by compId.
                CreateDocFromMultiForm(values, contRep, currentDate, ref docInfo);
            }
            else
            {
                CreateDocFromPut(values, contRep, currentDate, contentType, compId, ref docInfo);
            }

            // Stored only after the chosen builder has filled docInfo.Components.
            da.StoreSAPDocument(docInfo);
            response.Parameters.Add(new Parameter("status", ArchiveLinkStatus.llsCreated));
        }

        /// <summary>
        /// Builds exactly one component from the file at filePath, with content type, charset and
        /// version taken from the request and not from part headers.
        /// </summary>
        private static void CreateDocFromCachedMultiForm(Hashtable values, string contRep, DateTime currentDate, string contentType, string compId, string charset, string version, string filePath, ref SAPDocumentInfo docInfo)
        {
            DocumentComponentInfoList comps = new DocumentComponentInfoList();
            DocumentComponentInfo comp = new DocumentComponentInfo(docInfo.ID, currentDate);
            comp.SAPCompId = compId;
            comp.ContentType = contentType;
            comp.CharSet = charset;
            comp.Version = version;

            long onBaseDocId = ArchiveLinkCreateInternalMethods.InternalCreate(filePath, contRep, contentType);

            comp.OnBaseDocId = onBaseDocId;
            comp.SAPCompId = compId;
            comps.Add(comp);
            docInfo.Components = comps;
        }

        private static void CreateDocFromMultiForm(Hashtable values, string contRep, DateTime currentDate, ref SAPDocumentInfo docInfo)
        {
            MultipartFormPartList parts = ((MultipartForm)values["form"]).Parts;
            DocumentComponentInfoList comps = new DocumentComponentInfoList();
            // Each part with a non-empty body becomes one component whose content type and other
            // header data come from that part; empty parts are skipped, so a form with only empty
            // parts yields an empty component list.
            foreach (MultipartFormPart part in parts)
            {
                byte[] doc = part.Body;
                if (doc.Length > 0)
                {
                    DocumentComponentInfo comp = new DocumentComponentInfo(docInfo.ID, currentDate);
                    ArchiveLinkCreateInternalMethods.AppendHeaderInformationToComponent(part.Headers, ref comp);
                    long onBaseDocId = ArchiveLinkCreateInternalMethods.InternalCreate(doc, contRep, comp.ContentType);
                    comp.OnBaseDocId = onBaseDocId;
                    comps.Add(comp);
                }
            }
            docInfo.Components = comps;
        }

        private static void CreateDocFromPut(Hashtable values, string contRep, DateTime currentDate, string contentType, string compId, ref SAPDocumentInfo docInfo)
        {
            DocumentComponentInfoList comps = new DocumentComponentInfoList();
            MultipartForm rowpart1 = (MultipartForm)values["form"];
            byte[] doc = rowpart1.Body;
            DocumentComponentInfo comp = new DocumentComponentInfo(docInfo.ID, currentDate);
            ArchiveLinkCreateInternalMethods.AppendHeaderInformationToComponent(rowpart1.Headers, ref comp);

            // Header data wins; the query contentType is used only when
            // AppendHeaderInformationToComponent leaves ContentType null, empty or whitespace, in
            // which case a request with no contentType value gets "???".
            if (string.IsNullOrWhiteSpace(comp.ContentType))
            {
                comp.ContentType = contentType;
            }

            long onBaseDocId = ArchiveLinkCreateInternalMethods.InternalCreate(doc, contRep, comp.ContentType);
            
            comp.OnBaseDocId = onBaseDocId;
            comp.SAPCompId = compId;
            comps.Add(comp);
            docInfo.Components = comps;
        }
    }
}
