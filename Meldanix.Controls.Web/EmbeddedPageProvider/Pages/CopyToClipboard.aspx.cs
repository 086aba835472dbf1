/*
 * Serves a document's content for a copy-to-clipboard action as the body of a single response.
 * Page_Load reads query values into the private fields and asks the service whether the user may
 * save the document to a file. If allowed, it stages the document, turns the staging token into a
 * stream id, and writes the stream either as plain text or as a base64 PNG string. A denied right
 * or an empty staging token both produce the localized insufficient-privileges text, and a failed
 * stream lookup produces the error-saving-file text. The response is then ended.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Drawing;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services.Client;
using Meldanix.Types;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    public partial class CopyToClipboard : WebClientBase
    {
        public CopyToClipboard()
        {
        }

        /// <summary>
        /// Localized texts, empty until LocalizeStrings runs at the start of Page_Load.
        /// </summary>
        protected string strRcCopyToClipboard = string.Empty;
        protected string strRcInsufficientPrivileges = string.Empty;

        /// <summary>
        /// Request state shared by the methods below. The -1 in revisionID means no revision was
        /// given. GetDocumentProperties replaces that value, and it always overwrites extension and
        /// fileTypeID with the document model's values.
        /// </summary>
        private string documentID = string.Empty;
        private long revisionID = -1L;
        private string fileTypeID = string.Empty;
        private string contentType = string.Empty;
        private string extension = string.Empty;
        private string pageRange = string.Empty;

        /// <summary>
        /// Read from the query string on each access. When it is null or empty, no Context
        /// parameter is sent with the model request.
        /// </summary>
        protected string ContextLocation => Request.QueryString["context"];

        protected void Page_Load(object sender, EventArgs e)
        {
            // Strings are localized first so that each failure branch below has its message ready.
            LocalizeStrings();
            GetRequestParameters();

            // False covers both a denied right and any error during the check, because
            // CheckPrivileges logs and swallows exceptions.
            bool hasAccess = this.CheckPrivileges();

            if (hasAccess)
            {
                string documentToken = GetDocumentToken();
                // An empty token means there was no docID or staging failed. Either case is
                // reported as missing privileges.
                if (documentToken.IsNullOrEmpty())
                {
                    Response.Write(this.strRcInsufficientPrivileges);
                }
                else
                {
                    this.GetPageDataAndStream(documentToken);
                }
            }
            else
            {
                Response.Write(this.strRcInsufficientPrivileges);
            }

            // Response.End stops page processing, so no page markup is rendered after the text or
            // stream written above.
            Response.End();
        }

        private void LocalizeStrings()
        {
            this.strRcCopyToClipboard = this.Localize("STR_RC_COPYTOCLIPBOARD");
            this.strRcInsufficientPrivileges = this.Localize("STR_RC_INSUFFICIENTPRIVILEGESFORCOPYTOCLIPBOARD");
        }

        /// <summary>
        /// FileTypeID, RevisionID and pageRange are read only when docID is present. FileTypeID and
        /// RevisionID are kept only if they parse as a long greater than zero. For example,
        /// RevisionID=12 sets revisionID to 12, while "0", "-3" or "abc" leave it at -1.
        /// </summary>
        private void GetRequestParameters()
        {
            if (Request.QueryString["docID"] != null)
            {
                this.documentID = Request.QueryString["docID"];
                if (Request.QueryString["FileTypeID"] != null)
                {
                    long tempFileTypeID = 0L;
                    if (long.TryParse(Request.QueryString["FileTypeID"], out tempFileTypeID) && tempFileTypeID > 0)
                    {
                        // The parsed number is stored back as text, so FileTypeID=007 becomes "7".
                        // StreamDocumentData compares this text with "1".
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
            }
            // contentType and extension are read whether or not docID is present.
            if (Request.QueryString["contentType"] != null)
            {
                this.contentType = Request.QueryString["contentType"];
            }
            if (Request.QueryString["extension"] != null)
            {
                this.extension = Request.QueryString["extension"];
            }
        }

        /// <summary>
        /// Check if the user has privileges to save the file contents to disk
        /// </summary>
        /// <returns>true if the user has privilege</returns>
        private bool CheckPrivileges()
        {
            bool isPrivileged = false;
            try
            {
                // Without a docID no request is made and false is returned. A non-numeric docID
                // makes Convert.ToInt64 throw; the catch logs it and false is returned.
                if (this.documentID.IsNotNullOrEmpty())
                {
                    long docID = Convert.ToInt64(this.documentID);
                    Meldanix.Public.IRequest request = MeldanixBasePage.Soa.CreateRequest("OnBase\\Client", "ContextMenuActions\\CheckSaveToFileRights");
                    request.AddParameter("documentID", docID);
                    Meldanix.Public.IResponse response = MeldanixBasePage.Soa.ExecuteRequest(request);
                    // Access is granted only when the service reports hasSaveToFileRights as a
                    // value that converts to true.
                    if (Convert.ToBoolean(response.Parameters.Values["hasSaveToFileRights"]))
                    {
                        isPrivileged = true;
                    }
                    else
                    {
                        isPrivileged = false;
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
            if (this.documentID.IsNotNullOrEmpty())
            {
                // This must run before staging, because StageDocument sends the revisionID and
                // fileTypeID that GetDocumentProperties fills in.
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
                // Asks the viewer service for the document model. Context, FileTypeId and
                // RevisionId are sent only when set. If this fails, the error is logged and the
                // fields keep their request values, so staging still goes ahead with them.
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
                // A revision supplied in the query is kept; otherwise the model's current
                // RevisionId is used.
                if (this.revisionID < 0)
                {
                    this.revisionID = model.RevisionId;
                }
                this.extension = model.FileExtension;
                this.fileTypeID = model.FileTypeId.ToString();
            }
            catch (Exception exc)
            {
                ErrorViewerWriter.Write(exc);
            }
        }

        /// <summary>
        /// Stages the file for saving and returns the document token of the staged file
        /// </summary>
        /// <returns>string of the token</returns>
        private string StageDocument()
        {
            string token = string.Empty;
            try
            {
                // Stages the document with action "file" and all gathered fields. Convert.ToString
                // turns a null documentToken into an empty string, which Page_Load treats as
                // failure.
                Meldanix.Public.IRequest request = MeldanixBasePage.Soa.CreateRequest("OnBase\\Controls", "Viewer\\StageDocumentForSavingMailOrClipboard");
                request.AddParameter("action", "file");
                request.AddParameter("documentID", this.documentID);
                request.AddParameter("revisionID", this.revisionID);
                request.AddParameter("fileTypeID", this.fileTypeID);
                request.AddParameter("contentType", this.contentType);
                request.AddParameter("pageRange", this.pageRange);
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
        /// Returns the documents stream id
        /// </summary>
        /// <param name="documentToken">document token of the staged file to pull</param>
        /// <returns>guid of stream id</returns>
        private Guid? GetPageData(string documentToken)
        {
            // Returns null on any error, including a streamID that is not a valid Guid. The caller
            // reports null as an error saving the file.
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
            }
            catch (Exception exc)
            {
                result = null;
                ErrorViewerWriter.Write(exc);
            }
            return result;
        }

        /// <summary>
        /// Streams the document data to the client as text or image
        /// </summary>
        /// <param name="streamID">stream id of the file</param>
        private void StreamDocumentData(Guid streamID)
        {
            try
            {
                // Headers are cleared before the stream-content-type header is added by StreamText
                // or StreamImage.
                Response.ClearHeaders();
                // A contentType containing "Native" streams text only when fileTypeID is "1", and
                // an image otherwise. Any other contentType containing "image" streams an image,
                // and everything else streams text. For example, "Native" with fileTypeID "2"
                // gives StreamImage. Contains is case-sensitive, so "Image" falls through to text.
                if(this.contentType.Contains("Native"))
                {
                    switch (this.fileTypeID)
                    {
                        case "1":
                            this.StreamText(streamID);
                            break;
                        default:
                            this.StreamImage(streamID);
                            break;
                    }
                }
                else if(contentType.Contains("image"))
                {
                    this.StreamImage(streamID);
                }
                else
                {
                    this.StreamText(streamID);
                }

            }
            catch (Exception exc)
            {
                ErrorViewerWriter.Write(exc);
            }
        }

        /// <summary>
        /// Streams an image file to the client
        /// </summary>
        /// <param name="streamID">id of the stream file to pull</param>
        private void StreamImage(Guid streamID)
        {
            // Loads the whole transfer stream as an image and writes it re-encoded as base64 PNG
            // text. If encoding fails, only the header is sent.
            Response.AddHeader("stream-content-type", "image/png");
            Meldanix.Drawing.IImage pngImage = Meldanix.Drawing.Image.FromStream(Meldanix.Applications.Web.Utilities.StreamServerUtility.CopyFileTransferStreamToStream(MeldanixBasePage.Soa.ServiceClient, ServiceClientConfiguration.Instance.Url, streamID));
            string encodedImage = this.GetPreviewData(pngImage);
            if (encodedImage != string.Empty)
            {
                Response.Write(encodedImage);
            }
        }

        /// <summary>
        /// Steams a text file to the client
        /// </summary>
        /// <param name="streamID">id of the stream file to pull</param>
        private void StreamText(Guid streamID)
        {
            // Copies the transfer stream straight to the response output, labelled through the
            // custom stream-content-type header.
            Response.AddHeader("stream-content-type", "text/plain");
            Meldanix.Applications.Web.Utilities.StreamServerUtility.CopyFileTransferStreamToOutput(Response, MeldanixBasePage.Soa.ServiceClient, ServiceClientConfiguration.Instance.Url, streamID);
        }

        /// <summary>
        /// Returns the converted image as a base64 string
        /// </summary>
        /// <param name="pngImage">png image file</param>
        /// <returns>string of base64 file</returns>
        private string GetPreviewData(Meldanix.Drawing.IImage pngImage)
        {
            // Saves the image to memory as PNG and base64-encodes the bytes. Any exception from
            // saving or encoding returns an empty string, which StreamImage then does not write.
            Meldanix.Drawing.ImageSaveProps saveProps = new Meldanix.Drawing.ImageSaveProps()
            {
                FileType = ImageFileType.Png
            };
            try
            {
                return Convert.ToBase64String(pngImage.SaveToMemory(saveProps));
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// gets the stream id for the staged file, then streams the file
        /// </summary>
        /// <param name="documentToken">document token of the staged file to pull</param>
        private void GetPageDataAndStream(string documentToken)
        {
            // A null stream id writes the localized error text; otherwise the staged content is
            // streamed.
            Guid? streamID = this.GetPageData(documentToken);
            if (!streamID.HasValue)
            {
                this.Response.Write(this.Localize("STR_RC_ERRORSAVINGFILE"));
            }
            else
            {
                this.StreamDocumentData(streamID.Value);
            }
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
