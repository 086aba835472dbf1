/*
 * Serves document data and file content to a web viewer over HTTP. ProcessHandlerRequest reads an
 * action name, dispatches it to one helper, and most helpers build a request through
 * MeldanixWebBase.Soa, execute it and write the result to the response as plain text, XML, JSON, a
 * downloaded file or a byte range of media. Request parameters are read through private properties
 * that cache the value in a backing field once it is non-empty or parses to a number other than
 * -1. An exception from a helper is caught in the dispatcher and passed to ErrorViewerWriter;
 * StreamPDF and ServeMedia also catch some errors themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Configuration;
using System.Web.SessionState;
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Applications.Web.Extensions;
using Meldanix.Applications.Web.Security;
using Meldanix.Applications.Web.Security.SerializableObjects;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services.Client;
using Meldanix.Types;
using Microsoft.Extensions.Logging;

namespace Meldanix.Applications.Web.Handlers
{
    /// <summary>
    /// IReadOnlySessionState extends IRequiresSessionState, so ASP.NET gives this handler read-only
    /// session access, which is enough because the actions only read the "sessionId" entry.
    /// </summary>
    public class DocumentDataHandler : MeldanixBaseHandler, IRequiresSessionState, IReadOnlySessionState
    {
        #region Private Members

        /// <summary>
        /// Parsed from app settings on every read; Convert.ToBoolean returns false when the setting
        /// is absent (null) and throws FormatException on text other than true or false.
        /// </summary>
        private bool setNoCacheNoStore => Convert.ToBoolean(WebConfigurationManager.AppSettings["PreventViewerClientCaching"]);
        /// <summary>
        /// Cached only once non-empty, so a missing action is looked up again on each access; the
        /// value comes through MeldanixWebUtility.QueryStringOrForm rather than one fixed
        /// collection.
        /// </summary>
        private string Action
        {
            get
            {
                if (StringUtils.IsNullOrEmpty(_action))
                    _action = MeldanixWebUtility.QueryStringOrForm(HttpContext.Current.Request, "action");

                return _action;
            }
        }

        /// <summary>
        /// Read from the posted form only, unlike Action and DocumentID; it holds a comma-delimited
        /// list that GetDocumentListProperties splits.
        /// </summary>
        private string DocumentIDList
        {
            get
            {
                if (StringUtils.IsNullOrEmpty(_documentIDList))
                    _documentIDList = HttpContext.Current.Request.Form["docIdList"];
                return _documentIDList;
            }
        }

        private string DocumentIDXml
        {
            get
            {
                if (StringUtils.IsNullOrEmpty(_documentIdXml))
                    _documentIdXml = HttpContext.Current.Request.Form["documentIdXml"];
                return _documentIdXml;
            }
        }

        /// <summary>
        /// Read from the query string only; StreamFileToClient uses it as a SecurityTokenMap key
        /// and StreamPDF parses it as a GUID.
        /// </summary>
        private string DownloadToken
        {
            get
            {
                if (StringUtils.IsNullOrEmpty(_downloadToken))
                    _downloadToken = HttpContext.Current.Request.QueryString["downloadToken"];
                return _downloadToken;
            }
        }

        /// <summary>
        /// Read from the query string; ServeMedia URL-decodes it before using it as a
        /// SecurityTokenMap key.
        /// </summary>
        private string DocumentGUID
        {
            get
            {
                if (StringUtils.IsNullOrEmpty(_documentGUID))
                    _documentGUID = HttpContext.Current.Request.QueryString["docGUID"];

                return _documentGUID;
            }
        }

        private long DocumentID
        {
            get
            {

                // -1 marks "not resolved yet"; the lookup is repeated on each access while the
                // field still holds -1.
                if (_documentID == -1)
                {
                    // long.TryParse writes 0 into the field when it fails, so the reset to -1
                    // keeps -1 as the single "absent" value; a missing HttpContext also yields -1,
                    // and a docID of "-1" cannot be told apart from a missing one.
                    if ((HttpContext.Current == null || !long.TryParse(MeldanixWebUtility.QueryStringOrForm(HttpContext.Current.Request, "docID"), out _documentID)))
                        _documentID = -1;
                }

                return _documentID;
            }
        }

        private long RevisionID
        {
            get
            {

                if (_revisionID == -1)
                {
                    // Same sentinel scheme as DocumentID, but read only from the posted form;
                    // callers send it only when it is above zero or pass it through unchanged.
                    if ((HttpContext.Current == null || !long.TryParse(HttpContext.Current.Request.Form["revisionID"], out _revisionID)))
                        _revisionID = -1;
                }
                return _revisionID;
            }
        }

        private long RenditionID
        {
            get
            {
                if (_renditionID == -1)
                {
                    if ((HttpContext.Current == null || !long.TryParse(HttpContext.Current.Request.Form["revisionID"], out _renditionID)))
                        _renditionID = -1;
                }
                return _renditionID;
            }
        }

        /// <summary>
        /// Backing caches for the lazy properties; an empty string or -1 means the request has not
        /// been read yet or held no usable value.
        /// </summary>
        private string _action = string.Empty;
        private string _documentIDList = string.Empty;
        private string _documentIdXml = string.Empty;
        private string _downloadToken = string.Empty;
        private string _documentGUID = string.Empty;
        private long _documentID = -1;
        private long _revisionID = -1;
        private long _renditionID = -1;
        #endregion

        #region Protected Members

        protected override void ProcessHandlerRequest(HttpContext context)
        {
            try
            {
                // Convert.ToString turns a missing session entry into an empty string rather than
                // null, and that empty id is passed on to every service call.
                string sessionId = Convert.ToString(context.Session["sessionId"]);

                // Matching is case-insensitive, so "GetFile" and "getfile" take the same branch.
                switch (Action.ToLowerInvariant())
                {
                    case "getdocumentname":
                        // The name is HTML-encoded because it is written as bare text; the
                        // properties XML in the next branches is written unencoded.
                        context.Response.Write(HttpUtility.HtmlEncode(GetDocumentName(sessionId)));
                        break;
                    case "getdocumentproperties":
                        context.Response.Write(GetDocumentProperties(sessionId));
                        break;
                    case "getmultipledocumentproperties":
                        context.Response.Write(GetMultipleDocumentProperties(sessionId));
                        break;
                    case "getmediabytes":
                        ServeMedia();
                        break;
                    case "getfile":
                        StreamFileToClient();
                        break;
                    case "getcontextmenuproperties":
                        GetDocumentListProperties(context, sessionId);
                        break;
                    case "canprint":
                        context.Response.Write(GetCanPrint(sessionId));
                        break;
                    case "getpermissions":
                        context.Response.Write(GetPermissions(sessionId, context.Request.Form["permissionTypes"]));
                        break;
                    case "hasvalidocrformat":
                        docTypeHasValidOCRFormat(context, sessionId);
                        break;
                    case "streampdf":
                        StreamPDF();
                        break;
                    case "getmanagedfolderid":
                        getAndWriteManagedFolderId(context, sessionId);
                        break;
                    case "cancheckout":
                        // The action name itself becomes the service method name in
                        // GetDocumentData; with no docID the result is an empty string, which
                        // Convert.ToBoolean rejects with a FormatException that reaches the catch
                        // below.
                        context.Response.Write(Convert.ToBoolean(GetDocumentData(sessionId, Action)));
                        break;
                    default:
                        // An unknown action produces an error message through ErrorViewerWriter
                        // instead of throwing.
                        ErrorViewerWriter.WriteMessage("Unsupported action: " + Action);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception from a branch ends here, so partial output already written to the
                // response may be followed by the error written here.
                ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);
            }
        }

        /// <summary>
        /// Overridden with an empty body so the base handler adds no cache header;
        /// StreamFileToClient and ServeMedia set caching themselves.
        /// </summary>
        protected override void SetCacheHeader(HttpContext context)
        {
            // Do not cache this handler
        }

        /// <summary>
        /// A DownloadToken is required before any output is touched; without one ArgumentException
        /// goes to the dispatcher's catch.
        /// </summary>
        private void StreamFileToClient()
        {
            if (StringUtils.IsNullOrEmpty(DownloadToken))
                throw new ArgumentException("A Valid Download Token Required To Initiate File Request");

            HttpResponse response = HttpContext.Current.Response;

            // The token is looked up and removed in one call; the explicit cast throws
            // InvalidCastException if the entry holds another type.
            var fileStream = (DownloadableStream)SecurityTokenMap.RetrieveAndRemove(DownloadToken);

            // Headers and content are cleared first so that the download headers below are the
            // only ones sent with the file.
            response.ClearHeaders();
            response.ClearContent();

            response.Cache.SetCacheability(HttpCacheability.Private);

            // Joins name and extension with a dot, for example "report" and "pdf" give
            // "report.pdf".
            string fileNameAndExtension = fileStream.fileName + "." + fileStream.fileExtension;

            // Two file name parameters are sent: a plain one passed through
            // FilenameUtility.GetFileName, and an RFC 5987 filename* form in which
            // Uri.EscapeDataString percent-encodes the UTF-8 bytes, for example "résumé.pdf"
            // becomes "r%C3%A9sum%C3%A9.pdf".
            response.AddHeader("Content-Disposition",
                "attachment; filename=\"" + FilenameUtility.GetFileName(fileNameAndExtension) + "\"" +
                "; filename*=UTF-8''" + Uri.EscapeDataString(fileNameAndExtension));
            // The length comes from the stored stream so the client can show progress before the
            // body is copied.
            response.AddHeader("Content-Length", fileStream.stream.Length.ToString());

            response.AddHeader("Extension", fileStream.fileExtension);

            // Falls back to the generic binary type when the stored stream carries no content
            // type.
            response.ContentType = StringUtils.IsNullOrEmpty(fileStream.contentType)
                ? "application/octet-stream"
                : fileStream.contentType;

            // The body is copied from the file transfer service by the stored stream's Id, not
            // from local memory.
            Meldanix.Applications.Web.Utilities.StreamServerUtility.CopyFileTransferStreamToOutput(response, MeldanixWebBase.Soa.ServiceClient, ServiceClientFactory.Url, fileStream.stream.Id);
        }

        /// <summary>
        /// Streams the PDF version of the document that this handler is targeted at.  The
        /// document ID is passed as the docID param.  Alternatively, the downloadToken query
        /// string param can be passed, which holds the id of an already generated PDF.
        /// </summary>
        private void StreamPDF()
        {
            var response = HttpContext.Current.Response;
            response.Clear();

            Guid tempStorageGuid;
            string documentFileName;
            try
            {
                // A positive docID takes precedence; the download token is used only when no
                // document ID is present.
                if (DocumentID > 0)
                {
                    GetGuidFromDocumentID(out tempStorageGuid, out documentFileName);
                }
                else if (StringUtils.IsNotNullOrEmpty(DownloadToken))
                {
                    GetGuidFromDownloadToken(out tempStorageGuid, out documentFileName);
                }
                else
                {
                    throw new NotSupportedException(MeldanixWebBase.Localize("STR_RC_STREAMPDF_ERROR", EscapeType.HTML));
                }

                response.ContentType = "application/pdf";
                // The .pdf extension is always appended to whatever base name the helper produced.
                response.AddHeader("Content-Disposition", "Filename=\"" + documentFileName + ".pdf\"");

                // Stream the PDF we generated to the client.
                Meldanix.Applications.Web.Utilities.StreamServerUtility.CopyFileTransferStreamToOutput(response, MeldanixWebBase.Soa.ServiceClient, ServiceClientConfiguration.Instance.Url, tempStorageGuid);
            }
            catch (Exception ex)
            {
                // On failure the partial response is cleared and replaced by the HTML-encoded
                // message as plain text, so the dispatcher's catch is not reached for these
                // errors.
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                response.Clear();
                response.ContentType = "text/plain";
                response.Write(HttpUtility.HtmlEncode(ex.Message));
            }
        }

        /// <summary>
        /// Asks the service to render the document as PDF and returns the temporary storage GUID of
        /// the result and a base file name through the out parameters.
        /// </summary>
        private void GetGuidFromDocumentID(out Guid guid, out string fileName)
        {
            // Call the engine to get a PDF version of the document
            try
            {
                string sessionId = Convert.ToString(HttpContext.Current.Session["sessionId"]);
                IRequest documentAsPDF = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT", "DocumentData\\GetDocumentAsPDF", sessionId);
                documentAsPDF.AddParameter("documentId", DocumentID);

                IResponse byteResponse = MeldanixWebBase.Soa.ExecuteRequest(documentAsPDF);

                // Use a file name unless the chars are multi-byte
                fileName = Locale.AsciiCharactersOnly() ? FilenameUtility.GetFileName(
                    Convert.ToString(byteResponse.Parameters.Values["documentName"])) : "PDFDocument";

                // Get the underlying StreamedFile object from the response
                var streamedFile = StreamedFile.FromResponse(byteResponse as Response, "streamedFile");
                guid = streamedFile.Id;
            }
            catch (Exception ex)
            {
                // Any failure, including a missing response parameter, is rethrown with a
                // localized message and the original exception as the inner one.
                throw new Exception(MeldanixWebBase.Localize("STR_RC_PDFPOP_INSUFFICIENT_RIGHTS", EscapeType.HTML), ex);
            }
        }

        /// <summary>
        /// The download token is itself the GUID of an already stored PDF, and the file name is a
        /// fixed localized label.
        /// </summary>
        private void GetGuidFromDownloadToken(out Guid guid, out string fileName)
        {
            try
            {
                fileName = MeldanixWebBase.Localize("STR_UC_DOCUMENT_PACKET_PREVIEW", EscapeType.JavaScript);
                // Guid.Parse throws FormatException for a token that is not a GUID, which the
                // catch below wraps in a localized error.
                guid = Guid.Parse(DownloadToken);
            }
            catch (Exception ex)
            {
                throw new Exception(MeldanixWebBase.Localize("STR_RC_GENERATING_DOCUMENT_PACKET_PREVIEW_ERROR", EscapeType.HTML), ex);
            }
        }

        /// <summary>
        /// Returns whether or not the given document can be printed, based on the
        /// CanPrint property returned by the context menu properties request.
        /// </summary>
        protected bool GetCanPrint(string sessionID)
        {
            // Defaults to false, so a missing docID or an empty property list both report that
            // printing is not allowed.
            bool canPrint = false;
            if (DocumentID != -1)
            {
                // Just retrieve the "CanPrint" property. 

                var docIDList = new ElementList("DocumentIDList");
                var doc = new Element("Item");
                // A one-item list with the numeric ID is sent to the same context menu method that
                // GetDocumentListProperties uses.
                doc.Properties.Add("ID", DocumentID);
                docIDList.Add(doc);

                // Create the request for properties
                IRequest onBaseRequest = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CONTROLS", "DocumentSelect\\GetContextMenuProperties", sessionID);
                onBaseRequest.AddParameter("DocIDList", docIDList);

                // Call the server
                IResponse resp = MeldanixWebBase.Soa.ExecuteRequest(onBaseRequest);
                var items = (ElementList)resp.Parameters.AccessList("DocPropertiesList");

                // Only the first returned item is read, since exactly one ID was sent.
                if (items.Count > 0)
                {
                    canPrint = Convert.ToBoolean(items[0].Properties["CanPrint"]);
                }
            }

            return canPrint;
        }

        /// <summary>
        /// Writes a JSON list of properties regarding the documents that are specified by the user
        /// in the comma-delimited request.Form["docIdList"] parameter.
        /// </summary>
        protected void GetDocumentListProperties(HttpContext context, string sessionID)
        {
            // Empty entries are dropped, so "12,,34," yields the two IDs "12" and "34".
            string[] docIdList = DocumentIDList.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

            var docIDList = new ElementList("DocumentIDList");

            foreach (string docId in docIdList)
            {
                var doc = new Element("Item");
                // IDs are added as the raw strings from the form, whereas GetCanPrint adds a long.
                doc.Properties.Add("ID", docId);
                docIDList.Add(doc);
            }

            // Create the request for properties
            IRequest onBaseRequest;
            // Convert.ToBoolean returns false for a missing DocMaint field, so the standard
            // context menu method is the default.
            if (Convert.ToBoolean(context.Request.Form["DocMaint"]))
            {
                onBaseRequest = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CONTROLS", "DocumentSelect\\GetContextMenuPropsForDocMaintenance", sessionID);
            }
            else
            {
                onBaseRequest = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CONTROLS", "DocumentSelect\\GetContextMenuProperties", sessionID);
            }
            onBaseRequest.AddParameter("DocIDList", docIDList);

            // Call the server
            IResponse resp = MeldanixWebBase.Soa.ExecuteRequest(onBaseRequest);
            var items = (ElementList)resp.Parameters.AccessList("DocPropertiesList");

            var results = new ContextMenuPropertyResults();
            results.DocProperties = new List<DocumentListProperty>();
            // Each returned element is copied field by field into a DocumentListProperty,
            // converting the values to long or bool.
            foreach (Element e in items)
            {
                var listItem = new DocumentListProperty();
                listItem.DocID = Convert.ToInt64(e.Properties["ID"]);
                listItem.DocTypeID = Convert.ToInt64(e.Properties["DocTypeID"]);
                listItem.FileTypeID = Convert.ToInt64(e.Properties["FileTypeID"]);
                listItem.IsReadOnlyHtml = Convert.ToBoolean(e.Properties["IsReadOnlyHtml"]);
                listItem.IsLocked = Convert.ToBoolean(e.Properties["IsLocked"]);
                listItem.IsLockedAndEmpty = Convert.ToBoolean(e.Properties["IsLockedAndEmpty"]);
                listItem.IsInWorkflow = Convert.ToBoolean(e.Properties["IsInWorkflow"]);
                listItem.CanCheckout = Convert.ToBoolean(e.Properties["CanCheckout"]);
                listItem.IsGeoLocationEnabled = Convert.ToBoolean(e.Properties["IsGeoLocationEnabled"]);
                listItem.DocumentPrivileges = Convert.ToInt64(e.Properties["DocumentPrivileges"]);
                listItem.DocumentTypeEdmOptions = Convert.ToInt64(e.Properties["DocumentTypeEdmOptions"]);
                listItem.HasDocRetention = Convert.ToBoolean(e.Properties["HasDocRetention"]);
                listItem.MaxDocumentVersion = Convert.ToInt64(e.Properties["MaxDocumentVersion"]);
                listItem.DisplayTypeID = Convert.ToInt64(e.Properties["DisplayTypeID"]);
                listItem.RevisionID = Convert.ToInt64(e.Properties["RevisionID"]);
                results.DocProperties.Add(listItem);
            }

            context.Response.ContentType = "application/json";
            // The JSON has the shape {"DocProperties":[{...},...]}, one entry per element the
            // service returned.
            context.Response.Write(MeldanixWebUtility.ScriptSerializer.Serialize(results));
        }

        /// <summary>
        /// Contains the results of the getContextMenuProperties call
        /// </summary>
        public class ContextMenuPropertyResults
        {
            /// <summary>
            /// Contains a list of DocumentListProperty objects indicating the properties of
            /// each document that was submitted in the request.
            /// </summary>
            public List<DocumentListProperty> DocProperties { get; set; }
        }

        protected void docTypeHasValidOCRFormat(HttpContext context, string sessionID)
        {
            // A missing docTypeID converts to 0, which passes the check below and is sent to the
            // service; a non-numeric value throws FormatException.
            long docTypeId = Convert.ToInt64(context.Request.Form["docTypeID"]);
            bool hasValidOCRFormat = false;
            if (docTypeId > -1)
            {
                // Create the request for document type properties.
                IRequest onBaseRequest = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT", "DocumentData\\docTypeHasValidOCRFormat", sessionID);
                onBaseRequest.AddParameter("docTypeId", docTypeId);

                // Call the server
                IResponse resp = MeldanixWebBase.Soa.ExecuteRequest(onBaseRequest);

                hasValidOCRFormat = Convert.ToBoolean(resp.Parameters.Values["hasValidOCRFormat"]);
            }

            context.Response.ContentType = "application/json";
            // The JSON body is a bare boolean such as true or false, not an object.
            context.Response.Write(MeldanixWebUtility.ScriptSerializer.Serialize(hasValidOCRFormat));
        }

        protected void getAndWriteManagedFolderId(HttpContext context, string sessionId)
        {
            // The current action name doubles as the service method name through GetDocumentData.
            var managedFolderId = GetDocumentData(sessionId, Action);
            // Round-tripping through Int64 normalizes the text, for example "0042" becomes "42";
            // an empty result stays empty and non-numeric text throws.
            managedFolderId = managedFolderId.Length > 0 ? Convert.ToInt64(managedFolderId).ToString() : "";
           
            context.Response.Write(managedFolderId);
        }

        /// <summary>
        /// Returns the properties XML for the documents that are specified by the user
        /// in the request.Form["documentIdXml"] parameter.
        /// </summary>
        private string GetMultipleDocumentProperties(string sessionId)
        {
            var multipleDocumentProperties = string.Empty;

            // Without documentIdXml no service call is made and an empty string is written.
            if (StringUtils.IsNotNullOrEmpty(DocumentIDXml))
            {
                IRequest onBaseRequest = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CONTROLS", "DocumentSelect\\GetMultipleDocumentProperties", sessionId);
                onBaseRequest.AddParameter("documentIdXML", DocumentIDXml);

                IResponse response = MeldanixWebBase.Soa.ExecuteRequest(onBaseRequest);
                multipleDocumentProperties = Convert.ToString(response.Parameters.Values["documentPropertiesXML"]);
            }

            return multipleDocumentProperties;
        }

        /// <summary>
        /// Gets the properties XML of the document specified by the "docID" param, for the
        /// requested revision and rendition.
        /// </summary>
        private string GetDocumentProperties(string sessionId)
        {
            var documentPropertiesString = string.Empty;

            // Revision and rendition are sent as they are, so a request without them sends -1 for
            // each.
            if (DocumentID != -1)
            {
                IRequest onBaseRequest = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CONTROLS", "DocumentSelect\\GetDocumentProperties", sessionId);
                onBaseRequest.AddParameter("documentID", DocumentID);
                onBaseRequest.AddParameter("revisionID", RevisionID);
                onBaseRequest.AddParameter("renditionID", RenditionID);

                IResponse response = MeldanixWebBase.Soa.ExecuteRequest(onBaseRequest);
                documentPropertiesString = Convert.ToString(response.Parameters.Values["documentPropertiesXML"]);
            }

            return documentPropertiesString;
        }

        /// <summary>
        /// Gets the name of the document requested in the query string.
        /// </summary>
        private string GetDocumentName(string sessionId)
        {
            string docName = string.Empty;

            if (DocumentID != -1)
            {
                // request document model from engine
                IRequest onBaseRequest = MeldanixWebBase.Soa.CreateRequest("GenericViewer", "GenericViewer\\GetDocumentModel", sessionId);
                onBaseRequest.AddParameter("DocumentHandle", DocumentID);

                IResponse response = MeldanixWebBase.Soa.ExecuteRequest(onBaseRequest);
                var documentModel = DocumentModel.Deserialize(response.Parameters.AccessElement("DocumentModel"));

                docName = documentModel.DocumentName;
            }

            return docName;
        }

        private string GetPermissions(string sessionId, string permissions)
        {
            string permissionsRes = string.Empty;
            if (DocumentID != -1)
            {
                Element permissionTypes = new Element();
                // The types are joined by underscores, so "View_Print" becomes an element with
                // properties View and Print, each with an empty value; permissionTypes must be
                // posted whenever docID is.
                foreach ( string permission in permissions.Split('_') )
                {
                    permissionTypes.SetProperty(permission, string.Empty);
                }
                IRequest onBaseRequest = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT", "DocumentData\\GetPermissions", sessionId);
                onBaseRequest.AddParameter("permissionTypes", permissionTypes);
                onBaseRequest.AddParameter("documentId", DocumentID);
                // The revision is sent only when above zero, so a missing (-1) or zero revision
                // leaves the service to pick the revision.
                if ( RevisionID > 0 )
                {
                    onBaseRequest.AddParameter("revisionId", RevisionID);
                }

                var response = MeldanixWebBase.Soa.ExecuteRequest(onBaseRequest);
                Element permissionResults = response.Parameters.AccessElement("result") as Element;

                // The result element is serialized to JSON; with no docID an empty string is
                // written instead.
                permissionsRes = MeldanixWebBase.Json.SerializeObject(permissionResults);
            }
            return permissionsRes;
        }
        /// <summary>
        /// Generic call: the action text is appended to "DocumentData\", so "cancheckout" targets
        /// "DocumentData\cancheckout", and the "result" value comes back as a string, empty when
        /// there is no docID.
        /// </summary>
        private string GetDocumentData(string sessionId, string action)
        {
            string permissionsRes = string.Empty;
            if (DocumentID != -1)
            {
                IRequest onBaseRequest = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT", $"DocumentData\\{action}", sessionId);
                onBaseRequest.AddParameter("documentId", DocumentID);
                if (RevisionID > 0)
                {
                    onBaseRequest.AddParameter("revisionId", RevisionID);
                }
                var response = MeldanixWebBase.Soa.ExecuteRequest(onBaseRequest);
                permissionsRes = Convert.ToString(response.Parameters.Values["result"]) ;
            }
            return permissionsRes;
        }

        private void ServeMedia()
        {
            var response = HttpContext.Current.Response;
            var request = HttpContext.Current.Request;

            response.ClearContent();
            response.ClearHeaders();

            // Disable client side compression, since we aren't compressing responses right now.
            HttpContext.Current.Request.Headers["Accept-Encoding"] = "";

            // A docID must be present even though the media itself is found through the docGUID
            // token.
            if (DocumentID == -1)
            {
                throw new HttpException(404, "Media File Not Found");
            }

            // Unlike StreamFileToClient this uses Retrieve rather than RetrieveAndRemove.
            var fileHandle = (MediaFileHandle)SecurityTokenMap.Retrieve(HttpUtility.UrlDecode(DocumentGUID));

            response.ContentType = fileHandle.MimeType;
            response.AppendHeader("Accept-Ranges", "bytes");

            // Internet Explorer sends a request with a range header prior to serving the media file
            // This request must be ignored otherwise the file is not served to the user
            if (!request.Headers["User-Agent"].ToLower().Contains("windows-media-player"))
            {
                MeldanixBaseHandler.SetCacheHeaderForViewer();

                // With buffering off, each chunk is sent as it is read instead of the whole file
                // being held in memory.
                response.BufferOutput = false;            // Stream to server bit rate.

                // Without a Range header the full file is sent: offset 0 and end equal to the
                // length, used as an exclusive end.
                long offset = 0, end = fileHandle.FileLength;

                var fileTransferStream = new FileTransferStream(
                    MeldanixWebBase.Soa.ServiceClient,
                    ServiceClientConfiguration.Instance.Url,
                    Convert.ToString(fileHandle.FileStreamID));

                try
                {

                    string rangeHeader = request.Headers["Range"];
                    if (!string.IsNullOrWhiteSpace(rangeHeader))
                    {
                        // With a Range header end is treated as inclusive; for a 1000-byte file
                        // "bytes=0-499" gives offset 0 and end 499.
                        MediaFileHelper.findRangeHeaderValues(rangeHeader, fileHandle.FileLength, out offset,
                            out end);
                        // Continuing the example: "bytes 0-499/1000", Content-Length (499+1)-0 =
                        // 500, and the copy runs to the exclusive position 500.
                        string rangeValue = $"bytes {offset}-{end}/{fileHandle.FileLength}";

                        if (offset < 0 || end > fileHandle.FileLength || offset > end)
                        {
                            response.AddHeader("Content-Range", "bytes */" + fileHandle.FileLength.ToString());
                            throw new HttpException(416, "Requested Range Not Satisfiable");
                        }

                        // 206 Partial Content tells the client that only the requested range
                        // follows.
                        response.StatusCode = 206;
                        response.AppendHeader("Content-Range", rangeValue);
                        response.AppendHeader("Content-Length", ((end + 1) - offset).ToString());
                        
                        fileTransferStream.CopyToHttpResponse(response, fileHandle.FileLength, offset, end + 1, 65536);
                    }
                    else
                    {
                        response.AppendHeader("Content-Length", end.ToString());
                        
                        fileTransferStream.CopyToHttpResponse(response, fileHandle.FileLength, offset, end, 65536);
                    }
                }
                catch (HttpException ex)
                {
                    // The 416 thrown above is caught here and only logged as a warning, so it does
                    // not reach ProcessHandlerRequest's catch.
                    WarningLogWriter.Write(ex.Message);
                }
                finally
                {
                    // Runs on every path, so the transfer stream is aborted after a full copy, a
                    // range copy or an error.
                    fileTransferStream.Abort();
                }
            }
        }

        #endregion
    }
}
