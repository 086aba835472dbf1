/*
 * Sends a staged document, or a zip package of several documents, to the browser as a file
 * download, and records an export entry for each document. Page_Load gathers query values: either
 * a single docID with optional revision, file type, page range and a session-held PDF password, or
 * a comma-separated docIDs list. It checks save-to-file rights for every id in one batched
 * request, then stages a single document or a zip and resolves the staging token to a stream id.
 * SaveFile writes that stream as an attachment named from the document name and extension. History
 * logging runs after the download attempt whether or not a stream id was found, and it reuses and
 * overwrites the per-document fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Applications.Web.Security;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Drawing;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services.Client;
using Meldanix.Types;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    public partial class HtmlSaveFileDialog : WebClientBase
    {
        public HtmlSaveFileDialog()
        {
        }

        protected string strRcSaveToFile = string.Empty;
        protected string strRcInsufficientPrivileges = string.Empty;

        /// <summary>
        /// Shared request state. GetDocumentProperties overwrites extension, fileTypeID,
        /// documentName and, when it is -1, revisionID. LogToHistory overwrites these fields again
        /// for each document it logs.
        /// </summary>
        private string documentID = string.Empty;
        private string documentName = string.Empty;
        private long revisionID = -1L;
        private string fileTypeID = string.Empty;
        private string contentType = string.Empty;
        private string extension = string.Empty;
        private string pageRange = string.Empty;
        private string password = string.Empty;
        /// <summary>
        /// Null unless the query has docIDs, or a zip is requested for a single docID. StageZipFile
        /// and LogToHistory enumerate it.
        /// </summary>
        private List<long> documentIDs;
        /// <summary>
        /// Note-rendering flags sent to staging. An exportNote of true forces both showIcon and
        /// showNoteText on.
        /// </summary>
        private bool showIcon = false;
        private bool showNoteText = false;
        private bool exportNote = false;

        protected string ContextLocation => Request.QueryString["context"];
        /// <summary>
        /// True when GetBrowserType reports Internet Explorer or Edge. In that case SaveFile
        /// percent-encodes the file name.
        /// </summary>
        protected bool IsIEOrEdge => (Meldanix.Applications.Web.RequestExtensions.GetBrowserType(System.Web.HttpContext.Current.Request) == BrowserType.InternetExplorer || Meldanix.Applications.Web.RequestExtensions.GetBrowserType(System.Web.HttpContext.Current.Request) == BrowserType.Edge);

        protected void Page_Load(object sender, EventArgs e)
        {
            LocalizeStrings();
            GetRequestParameters();

            bool hasAccess = this.CheckPrivileges();

            if (hasAccess)
            {
                // An empty token covers a failed staging, a missing id, and a docIDs list without
                // a zip extension. All are reported as missing privileges.
                string documentToken = GetDocumentToken();
                if (documentToken.IsNullOrEmpty())
                {
                    Response.Write(this.strRcInsufficientPrivileges);
                }
                else
                {
                    this.SaveFileAndLog(documentToken);
                }
            }
            else
            {
                Response.Write(this.strRcInsufficientPrivileges);
            }

            // Response.End stops page processing after the download or message has been written.
            Response.End();
        }

        private void LocalizeStrings()
        {
            this.strRcSaveToFile = this.Localize("STR_RC_SAVETOFILE");
            this.strRcInsufficientPrivileges = this.Localize("STR_RC_INSUFFICIENTPRIVILEGESTOSAVE");
        }

        private void GetRequestParameters()
        {
            string contextAutoID = string.Empty;
            // A docID takes precedence: when it is present, any docIDs value is ignored.
            if (Request.QueryString["docID"] != null)
            {
                this.documentID = Request.QueryString["docID"];
                contextAutoID = this.documentID;
                if (Request.QueryString["FileTypeID"] != null)
                {
                    long tempFileTypeID = 0L;
                    if (long.TryParse(Request.QueryString["FileTypeID"], out tempFileTypeID) && tempFileTypeID > 0)
                    {
                        this.fileTypeID = tempFileTypeID.ToString();
                    }
                }
                if (Request.QueryString["RevisionID"] != null)
                {
                    long tempRevisionID = 0L;
                    if (long.TryParse(Request.QueryString["RevisionID"], out tempRevisionID) && tempRevisionID > 0)
                    {
                        this.revisionID = tempRevisionID;
                    }
                }
                if (Request.QueryString["pageRange"] != null)
                {
                    this.pageRange = Request.QueryString["pageRange"];
                }
                // The PDF password is taken from session under "pdfPassword" plus the docID and
                // then removed, so it is used for one request only.
                if (Session["pdfPassword" + documentID] != null)
                {
                    this.password = Session["pdfPassword" + documentID].ToString();
                    Session.Remove("pdfPassword" + documentID);
                }
            }
            else if (Request.QueryString["docIDs"] != null)
            {
                this.documentIDs = new List<long>();
                contextAutoID = Request.QueryString["docIDs"];
                // Entries that fail long.TryParse are dropped. Surrounding spaces are allowed, so
                // "12, 15,x" yields [12, 15].
                string[] docIDCollection = contextAutoID.Split(',');
                foreach (string docID in docIDCollection)
                {
                    long tempDocID = -1;
                    if (long.TryParse(docID, out tempDocID))
                    {
                        this.documentIDs.Add(tempDocID);
                    }
                }
            }
            if (Request.QueryString["contentType"] != null)
            {
                this.contentType = Request.QueryString["contentType"];
            }
            if (Request.QueryString["extension"] != null)
            {
                this.extension = Request.QueryString["extension"];
            }
            if (Request.QueryString["showIcon"] != null)
            {
                // bool.TryParse accepts "true" or "false" in any case. For any other text it
                // stores false in the field.
                bool.TryParse(Request.QueryString["showIcon"], out this.showIcon);
            }
            if (Request.QueryString["showNoteText"] != null)
            {
                bool.TryParse(Request.QueryString["showNoteText"], out this.showNoteText);
            }
            if (Request.QueryString["exportNote"] != null)
            {
                bool.TryParse(Request.QueryString["exportNote"], out this.exportNote);
            }
            if (exportNote)
            {
                showIcon = true;
                showNoteText = true;
            }
        }

        /// <summary>
        /// Check if the user has privileges to save the file contents to disk
        /// </summary>
        /// <returns>true if the user has privilege</returns>
        private bool CheckPrivileges()
        {
            // Builds one rights-check request per id, the docID first and then the docIDs list,
            // and sends them as one list. The result is true only if every response grants the
            // right; the first denial stops the loop. With no ids, false is returned.
            bool isPrivileged = false;
            try
            {
                List<long> docIDs = new List<long>();
                if (this.documentID.IsNotNullOrEmpty())
                {
                    // A non-numeric docID throws here; the catch logs it and false is returned.
                    docIDs.Add(Convert.ToInt64(this.documentID));
                }
                if (this.documentIDs != null)
                {
                    docIDs.AddRange(this.documentIDs);
                }

                RequestList requestList = new RequestList();
                foreach (long documentId in docIDs)
                {
                    Meldanix.Public.IRequest request = MeldanixBasePage.Soa.CreateRequest("OnBase\\Client", "ContextMenuActions\\CheckSaveToFileRights");
                    request.AddParameter("documentID", documentId);
                    requestList.Add(request);
                }
                ResponseList responseList = MeldanixBasePage.Soa.ExecuteRequestList(requestList) as ResponseList;
                foreach (Meldanix.Public.IResponse response in responseList)
                {
                    if (Convert.ToBoolean(response.Parameters.Values["hasSaveToFileRights"]))
                    {
                        isPrivileged = true;
                    }
                    else
                    {
                        isPrivileged = false;
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                ErrorViewerWriter.Write(exc);
            }
            return isPrivileged;
        }

        /// <summary>
        /// Prepares and stages the file and returns the document token of the staged file
        /// </summary>
        /// <returns>string of the token</returns>
        private string GetDocumentToken()
        {
            string token = string.Empty;
            // The zip path is taken when extension equals "zip" in any case. A lone numeric docID
            // is wrapped into documentIDs so that StageZipFile has a list to package.
            var extensionIsZip = this.extension.IsNotNullOrEmpty() && this.extension.Equals("zip", StringComparison.InvariantCultureIgnoreCase);

            if (extensionIsZip)
            {
                long tempDocID = 0L;
                if (this.documentIDs == null && long.TryParse(this.documentID, out tempDocID))
                {
                    this.documentIDs = new List<long>();
                    this.documentIDs.Add(tempDocID);
                }
                token = this.StageZipFile();
            }
            else if (this.documentID.IsNotNullOrEmpty())
            {
                // Properties are fetched first because StageDocument sends the revisionID and
                // fileTypeID they provide. SaveFile also uses documentName for the download name.
                // On the zip path this step is skipped, so documentName stays empty there.
                GetDocumentProperties();
                token = this.StageDocument();
            }
            return token;
        }

        /// <summary>
        /// Gets the Extension and File Type associated with the doc id
        /// </summary>
        private void GetDocumentProperties()
        {
            try
            {
                // Same model request as for a single document, but it also keeps DocumentName. On
                // failure the error is logged and earlier field values remain.
                Meldanix.Public.IRequest request = MeldanixBasePage.Soa.CreateRequest("GenericViewer", "GenericViewer\\GetDocumentModel");
                if (!string.IsNullOrEmpty(this.ContextLocation))
                {
                    request.AddParameter("Context", this.ContextLocation);
                }
                if (this.fileTypeID.IsNotNullOrEmpty())
                {
                    request.AddParameter("FileTypeId", fileTypeID);
                }
                if (this.revisionID >= 0)
                {
                    request.AddParameter("RevisionId", revisionID);
                }
                request.AddParameter("DocumentHandle", this.documentID);
                Meldanix.Public.IResponse response = MeldanixBasePage.Soa.ExecuteRequest(request);
                DocumentModel model = DocumentModel.Deserialize(response.Parameters.AccessElement("DocumentModel"));
                if (this.revisionID < 0)
                {
                    this.revisionID = model.RevisionId;
                }
                this.extension = model.FileExtension;
                this.fileTypeID = model.FileTypeId.ToString();
                this.documentName = model.DocumentName;
            }
            catch (Exception exc)
            {
                ErrorViewerWriter.Write(exc);
            }
        }

        /// <summary>
        /// Stages the document on the server and returns the document token of the staged file
        /// </summary>
        /// <returns>string of the token</returns>
        private string StageDocument()
        {
            string token = string.Empty;
            try
            {
                // Stages a single document with action "file", the one-time PDF password, the page
                // range and both note-rendering flags. A null token becomes an empty string.
                Meldanix.Public.IRequest request = MeldanixBasePage.Soa.CreateRequest("OnBase\\Controls", "Viewer\\StageDocumentForSavingMailOrClipboard");
                request.AddParameter("action", "file");
                request.AddParameter("documentID", this.documentID);
                request.AddParameter("pdfPassword", this.password);
                request.AddParameter("revisionID", this.revisionID);
                request.AddParameter("fileTypeID", this.fileTypeID);
                request.AddParameter("contentType", this.contentType);
                request.AddParameter("pageRange", this.pageRange);
                request.AddParameter("renderNoteAnnotation", this.showIcon);
                request.AddParameter("renderNoteText", this.showNoteText);

                Meldanix.Public.IResponse response = MeldanixBasePage.Soa.ExecuteRequest(request);
                token = Convert.ToString(response.Parameters.Values["documentToken"]);
            }
            catch (Exception exc)
            {
                ErrorViewerWriter.Write(exc);
            }
            return token;
        }

        /// <summary>
        /// Stages the documents as a zip on the server and returns the document token of the staged zip
        /// </summary>
        /// <returns>string of the token</returns>
        private string StageZipFile()
        {
            string token = string.Empty;
            try
            {
                // Each id becomes a Document element with ftID and revID of -1, sent with
                // packageType "zip". The content type goes as requestedContentType, and no page
                // range or password is sent.
                Meldanix.Public.IRequest request = MeldanixBasePage.Soa.CreateRequest("OnBase\\Controls", "DocumentSelect\\StageSignedPackage");
                ElementList docs = new ElementList();
                foreach (long documentID in this.documentIDs)
                {
                    PropertyBag bag = new PropertyBag();
                    bag.Add("docID", documentID);
                    bag.Add("ftID", -1);
                    bag.Add("revID", -1);
                    Element document = new Element("Document", bag);
                    docs.Add(document);
                }
                request.AddParameter("documents", docs);
                request.AddParameter("action", "file");
                request.AddParameter("packageType", "zip");
                request.AddParameter("requestedContentType", this.contentType);
                request.AddParameter("renderNoteText", this.showNoteText);
                request.AddParameter("renderNoteAnnotation", this.showIcon);
                Meldanix.Public.IResponse response = MeldanixBasePage.Soa.ExecuteRequest(request);
                token = Convert.ToString(response.Parameters.Values["documentToken"]);
            }
            catch (Exception exc)
            {
                ErrorViewerWriter.Write(exc);
            }
            return token;
        }

        /// <summary>
        /// Returns the documents stream id and file extension
        /// </summary>
        /// <param name="documentToken">document token of the staged file to pull</param>
        /// <returns>guid of stream id and updated extension</returns>
        private Guid? GetPageData(string documentToken)
        {
            Guid? result;
            result = null;
            result = new Guid();
            string streamId = string.Empty;
            try
            {
                Meldanix.Public.IResponse response = null;
                // Sends the same request again until the service returns a non-empty streamID, or
                // until a call throws.
                while (string.IsNullOrEmpty(streamId))
                {
                    Meldanix.Public.IRequest request = MeldanixBasePage.Soa.CreateRequest("OnBase\\Controls", "Viewer\\GetDocumentStreamId");
                    request.AddParameter("documentToken", documentToken);
                    response = MeldanixBasePage.Soa.ExecuteRequest(request);

                    streamId = response.Parameters.Values["streamID"].ToString();
                }
                result = new Guid(streamId);
                string responseExtension = response.Parameters.Values["fileExtension"].ToString();
                if (responseExtension != null)
                {
                    // An extension of exactly "html" is kept; any other is replaced by the
                    // service's fileExtension. For example, "pdf" with a response of "tif" becomes
                    // "tif".
                    extension = extension.Equals("html") ? extension : responseExtension;
                }
            }
            catch (Exception exc)
            {
                result = null;
                ErrorViewerWriter.Write(exc);
            }
            return result;
        }

        /// <summary>
        /// Sends the file to the client as an attachment
        /// </summary>
        /// <param name="streamID">stream id of the file</param>
        private void SaveFile(Guid streamID)
        {
            try
            {
                // The name is the converted document name, or "SavedDocument" if that is empty,
                // percent-escaped for IE or Edge, followed by "." and the extension. For example,
                // a converted name "Q1 Report" with extension "pdf" in Edge becomes
                // "Q1%20Report.pdf".
                string fileName = FilenameUtility.GetFileNameWithUnicode(this.documentName);
                if (fileName.IsNullOrEmpty())
                {
                    fileName = "SavedDocument";
                }
                if (this.IsIEOrEdge)
                {
                    fileName = Uri.EscapeDataString(fileName);
                }
                fileName = $"{fileName}.{this.extension}";
                // Both headers go through HeaderNameValueEncode, and only the encoded value is
                // used for Content-Type.
                string contentType = MeldanixHttpEncoder.HeaderNameValueEncode("Content-Type", this.contentType).Item2;
                var header = MeldanixHttpEncoder.HeaderNameValueEncode("Content-Disposition", $"attachment; filename=\"{fileName}\"");
                string headerName = header.Item1;
                string headerValue = header.Item2;

                Response.ClearHeaders();
                Response.ContentType = contentType;
                Response.AppendHeader(headerName, headerValue);
                // With buffering off, bytes go to the client as they are copied, rather than being
                // held until the response ends.
                Response.BufferOutput = false;
                Meldanix.Applications.Web.Utilities.StreamServerUtility.CopyFileTransferStreamToOutput(Response, MeldanixBasePage.Soa.ServiceClient, ServiceClientConfiguration.Instance.Url, streamID);
            }
            catch (Exception exc)
            {
                ErrorViewerWriter.Write(exc);
            }
        }

        /// <summary>
        /// gets the stream id for the staged file, then saves the file and logs to history
        /// </summary>
        /// <param name="documentToken">document token of the staged file to pull</param>
        private void SaveFileAndLog(string documentToken)
        {
            Guid? streamID = this.GetPageData(documentToken);
            if (!streamID.HasValue)
            {
                this.Response.Write(this.Localize("STR_RC_ERRORSAVINGFILE"));
            }
            else
            {
                this.SaveFile(streamID.Value);
            }
            // Logging runs even when no stream id was found, so an export entry can be recorded
            // for a download that did not happen.
            this.LogToHistory();
        }

        /// <summary>
        /// logs the save to file as an export action
        /// </summary>
        private void LogToHistory()
        {
            try
            {
                // A single docID with a known revision is logged once. Otherwise each id in
                // documentIDs is reloaded through GetDocumentProperties to find its current
                // revision before logging. This loop overwrites documentID, revisionID and
                // fileTypeID, so it runs after the download. An exception stops logging for the
                // remaining documents.
                if (this.documentID.IsNotNullOrEmpty() && this.revisionID > -1)
                {
                    this.LogExportAction();
                }
                else
                {
                    foreach (long docID in this.documentIDs)
                    {
                        this.documentID = docID.ToString();
                        this.revisionID = -1;
                        this.fileTypeID = string.Empty;
                        this.GetDocumentProperties();
                        this.LogExportAction();
                    }
                }
            }
            catch (Exception exc)
            {
                ErrorViewerWriter.Write(exc);
            }
        }

        /// <summary>
        /// Logs an export action for the saved document.
        /// </summary>
        private void LogExportAction()
        {
            // The response is not inspected. Exceptions propagate to LogToHistory's catch.
            Meldanix.Public.IRequest request = MeldanixBasePage.Soa.CreateRequest("OnBase\\Controls", "Viewer\\LogExportDocumentAction");
            request.AddParameter("documentID", this.documentID);
            request.AddParameter("revisionID", this.revisionID);
            request.AddParameter("logAction", "Export");
            MeldanixBasePage.Soa.ExecuteRequest(request);
        }

        protected override void OnInit(EventArgs e)
        {
            // The session is not required. Page_Load is attached through InitializeComponent
            // before base.OnInit runs.
            SessionRequired = false;
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            Load += new EventHandler(Page_Load);
        }

    }
}
