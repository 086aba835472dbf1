/*
 * Builds a dialog page that lets a user choose how one or more documents should be mailed: content
 * format, page range, annotation options, an optional PDF password and a mail template. It then
 * sends the browser on to a mail page with those choices in its query string. On a first request
 * Page_Load reads the posted document and context identifiers, asks the service layer whether the
 * user may mail each document, and fills the format and template lists. A later post with action
 * "okclick" runs OK_Click instead. Values needed by that later post are kept in ViewState through
 * the properties, and client script passes the user's selections in through hidden inputs.
 */
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Applications.Web.SOA;
using Meldanix.Controls.Web.GenericViewer;
using Meldanix.Types;
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    /// <summary>
    /// Code-behind for the mail dialog; its fields hold the controls bound by the markup, the
    /// localized labels, and the state shared between the first render and the okclick post.
    /// </summary>
    public class SendToMail : WebClientBase
    {
        #region Fields
        /// <summary>
        /// Not stored in ViewState, so this is null at the start of every request until
        /// GetRequestParams or OK_Click splits DocumentID; null means a single document.
        /// </summary>
        private string[] _documentIDs;
        /// <summary>
        /// Filled from the posted "fromHitList" value; bool.TryParse leaves it false when the value
        /// is absent or not a boolean.
        /// </summary>
        private bool _fromHitList;
        // Protected controls
        protected HtmlForm frmSendToMail;
        protected HtmlSelect selectContent;
        protected HtmlInputText txtPageRange;
        protected DropDownList selectedNotification;
        protected Label lblSampleTextValue;
        protected HtmlInputPassword pdfPassword;
        // Hidden controls used for getting JS selection
        protected HtmlInputHidden hdnContent;
        /// <summary>
        /// "current" and "pages" pick a page range in OK_Click; any other value leaves the range
        /// empty.
        /// </summary>
        protected HtmlInputHidden hdnRadioOption;
        protected HtmlInputHidden hdnShowIcon;
        protected HtmlInputHidden hdnShowNoteText;
        protected HtmlInputHidden hdnClose;
        #endregion

        #region Translation Strings
        /// <summary>
        /// Localized labels start empty and are filled by TranslateStrings at the start of every
        /// Page_Load.
        /// </summary>
        protected string strRcMailDocuments = string.Empty;
        protected string strRcContentType = string.Empty;
        protected string strRcNotification = string.Empty;
        protected string strRcSampleText = string.Empty;
        protected string strRcNativeFormat = string.Empty;
        protected string strRcAutoDetectFormat = string.Empty;
        protected string strRcAll = string.Empty;
        protected string strRcCurrentPage = string.Empty;
        protected string strRcPages = string.Empty;
        protected string strRcErrorMailingDoc = string.Empty;
        protected string strRcPageRange = string.Empty;
        protected string strRcOptions = string.Empty;
        protected string strRcIconOnDocument = string.Empty;
        protected string strRcNoteTextOnDocument = string.Empty;
        protected string strRcNone = string.Empty;
        protected string strRcPassword = string.Empty;
        protected string strRcEncryptedPdf = string.Empty;
        protected string strRcClose = string.Empty;
        protected string strRcPasswordError = string.Empty;
        protected string strRcInvalidPageRange = string.Empty;
        protected string strRcSend = string.Empty;
        protected string strRcCancel = string.Empty;
        protected string strRcPleaseWait = string.Empty;
        /// <summary>
        /// These MIME type strings are not localized and serve as the display text of the matching
        /// format options in selectContent.
        /// </summary>
        protected string strRcZip = "application/zip";
        protected string strRcPDF = "application/pdf";
        protected string strRcTiff = "image/tiff";
        protected string strRcText = "text/plain";
        protected string strRcHtml = "text/html";
        /// <summary>
        /// Becomes true only at the end of OK_Click, after the redirect script has been written.
        /// </summary>
        protected bool mailSendSuccess = false;
        #endregion
        #region Page Load
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                IsDialog = true;
                // Runs before the rights check so that strRcErrorMailingDoc already holds its text
                // if access is denied.
                TranslateStrings();
                bool.TryParse(Request.Form["fromHitList"], out _fromHitList);
                // A missing or empty action becomes the empty string and falls through to the
                // default branch.
                string strAction = string.IsNullOrEmpty(Request.Form["action"]) ? string.Empty : Request.Form["action"];
                switch (strAction)
                {
                    case "okclick":
                        // The okclick path skips GetRequestParams and the rights check, so it
                        // works only from the ViewState values saved when the dialog was first
                        // rendered.
                        this.OK_Click();
                        break;
                    default:
                        this.GetRequestParams();
                        bool hasMailRecipientRights = CheckPrivileges();
                        if (hasMailRecipientRights)
                        {
                            // The lists are filled only on the first load; on later postbacks the
                            // controls restore their items from view state, so filling them again
                            // would duplicate the entries.
                            if (Page.IsPostBack == false)
                            {
                                this.SetupFileOptions();
                                this.GetEmailTemplates();
                            }
                        }
                        else
                        {
                            Response.Write(strRcErrorMailingDoc);
                            // Response.End stops the request here, so the page is never rendered
                            // for a user without mailing rights.
                            Response.End();
                        }
                        break;
                }
                // Keeps the format selection made in the browser when the page is rendered again.
                selectContent.Value = hdnContent.Value;
                var selectedItem = selectedNotification.SelectedItem;
                long selectedNotificationID = -1;
                // The "None" entry has value "-1", which fails the first test and clears the
                // sample text. A value such as "12" looks up the template with ID "12". If the
                // value cannot be parsed, TryParse yields 0, neither branch runs, and the label is
                // left as it was.
                if (long.TryParse(selectedItem.Value, out selectedNotificationID)
                    && selectedNotificationID > -1)
                {
                    // The lookup compares against the ID as a string, matching how
                    // GetEmailTemplates used the ID as the option value.
                    var emailTemplate = EmailTemplates.FindByProperty("ID", selectedNotificationID.ToString()) as ElementList;
                    Element firstEmailTemplate = null;
                    if (emailTemplate.TryGetFirstItem(out firstEmailTemplate))
                    {
                        // Encoding first shows the template text literally, and the later replace
                        // inserts real line breaks that the encoding does not escape.
                        lblSampleTextValue.Text = HttpUtility.HtmlEncode(firstEmailTemplate["SampleText"])
                                                             .Replace(Environment.NewLine, "<br/>"); //8172 - account for multi-line messages
                    }
                }
                else if (selectedNotificationID == -1)
                {
                    lblSampleTextValue.Text = string.Empty;
                }
            }
            catch (InvalidAppServerSessionException)
            {
            }
        }
        #endregion


        #region Private Methods
        /// <summary>
        /// Copies the posted contextLocation, documentID and pageID into the ViewState-backed
        /// properties. A comma-separated documentID such as "101,102" gives DocumentIDs
        /// {"101","102"}; a single ID leaves DocumentIDs null. When no documentID is posted, the ID
        /// already in ViewState is split instead.
        /// </summary>
        private void GetRequestParams()
        {
            if (Request.Form["contextLocation"] != null && Request.Form["contextLocation"] != null)
            {
                this.ContextLocation = Request.Form["contextLocation"];
            }
            if (Request.Form["documentID"] != null && Request.Form["documentID"] != null)
            {
                this.DocumentID = Request.Form["documentID"];
                if (this.DocumentID.Contains(","))
                {
                    this.DocumentIDs = this.DocumentID.Split(',');
                }
            }
            else if (this.DocumentID != null || this.DocumentID != string.Empty)
            {
                if (this.DocumentID.Contains(","))
                {
                    this.DocumentIDs = this.DocumentID.Split(',');
                }
            }
            if (Request.Form["pageID"] != null && Request.Form["pageID"] != null)
            {
                // PageID is later used to build the "current" page range in OK_Click.
                this.PageID = Convert.ToInt64(Request.Form["pageID"]);
            }
        }

        /// <summary>
        /// Returns whether the user may mail the document or documents. A single ID sends one
        /// request. Several IDs are sent as one batch, and the result is true only if every
        /// response grants the right. For example, answers true, false, true give false, and the
        /// loop stops at the second answer. An empty response list leaves the result false.
        /// </summary>
        private bool CheckPrivileges()
        {
            bool hasMailRecipientRights = false;
            if (DocumentIDs == null)
            {
                var checkRecipientRequest = MeldanixBasePage.Soa.CreateRequest("OnBase\\Client", "ContextMenuActions\\CheckMailRecipientRights");
                checkRecipientRequest.AddParameter("documentID", this.DocumentID);
                var response = MeldanixBasePage.Soa.ExecuteRequest(checkRecipientRequest);
                hasMailRecipientRights = Convert.ToBoolean(response.Parameters.Values["hasMailRecipientRights"]);
            }
            else
            {
                var requestList = new RequestList();
                foreach (string docId in DocumentIDs)
                {
                    var checkRecipientRequest = MeldanixBasePage.Soa.CreateRequest("OnBase\\Client", "ContextMenuActions\\CheckMailRecipientRights");
                    checkRecipientRequest.AddParameter("documentID", docId);
                    requestList.Add(checkRecipientRequest);
                }
                // All per-document checks go to the service in a single ExecuteRequestList call
                // rather than one round trip each.
                var responseList = MeldanixBasePage.Soa.ExecuteRequestList(requestList) as ResponseList;
                foreach (Response response in responseList)
                {
                    if (Convert.ToBoolean(response.Parameters.Values["hasMailRecipientRights"]))
                    {
                        //Don't reset hasMailRecipientRights to false if
                        //false was found in earlier iterations
                        hasMailRecipientRights = true;
                    }
                    else
                    {
                        hasMailRecipientRights = false;
                        // One denied document is enough to refuse the whole set, so the remaining
                        // responses are not examined.
                        break;
                    }
                }
            }
            return hasMailRecipientRights;
        }

        /// <summary>
        /// Adds a "None" entry with value "-1" as the first item, then one entry per notification
        /// returned by the service. The notification list is saved in EmailTemplates so Page_Load
        /// can find the sample text on later posts.
        /// </summary>
        private void GetEmailTemplates()
        {
            ListItem li = new ListItem("None", "-1");
            selectedNotification.Items.Add(li);

            var notificationListRequest =
                MeldanixBasePage.Soa.CreateRequest(
                    "CANVAS", "Core\\ClientNotifications\\GetClientNotifications");
            var notificationListResponse =
                MeldanixBasePage.Soa.ExecuteRequest(notificationListRequest);
            if (notificationListResponse.Parameters.Values.Contains("notifications"))
            {
                EmailTemplates = notificationListResponse.Parameters.AccessList("notifications") as ElementList;

                foreach (Element emailTemplate in EmailTemplates)
                {
                    ListItem newItem = new ListItem(Convert.ToString(emailTemplate["Name"]),
                                                    Convert.ToString(emailTemplate["ID"]));
                    // The sample text also travels as an attribute on the rendered option, in
                    // addition to the ViewState copy used on the server.
                    newItem.Attributes.Add("SampleText", Convert.ToString(emailTemplate["SampleText"]));
                    selectedNotification.Items.Add(newItem);
                }
            }
            // When only "None" is present, the list is disabled because there is nothing else to
            // choose.
            if (selectedNotification.Items.Count <= 1)
            {
                selectedNotification.Enabled = false;
            }
        }

        /// <summary>
        /// For a single document, fetches its properties, sets a default page range covering all
        /// pages (12 pages gives "1-12"), and builds the format list from its display and file
        /// type. For several documents the only format offered is zip.
        /// </summary>
        private void SetupFileOptions()
        {
            if (DocumentIDs == null)
            {
                this.GetDocumentProperties();
                txtPageRange.Value = "1-" + this.PageCount.ToString();
                // The stored numbers are cast to the enums that PopulateDropDown compares against.
                DisplayType displayTypeId = (DisplayType)DisplayTypeId;
                FileTypes fileTypeId = (FileTypes)Convert.ToInt64(FileTypeID);
                this.PopulateDropDown(displayTypeId, fileTypeId);
            }
            else if (EnumerableUtils.HasItems(DocumentIDs))
            {
                ListItem zIPFileFormat = new ListItem(strRcZip, "zip");
                selectContent.Items.Add(zIPFileFormat);
            }
        }

        /// <summary>
        /// Adds format options in a fixed order: native, PDF and encrypted PDF, zip, auto, TIFF,
        /// HTML, text. Each block adds its options only for certain display types. For example, a
        /// Text document gets native, PDF, encrypted PDF, zip, auto, TIFF and text.
        /// </summary>
        private void PopulateDropDown(DisplayType displayTypeName, FileTypes fileTypeName)
        {
            // The negated chain of "!=" tests is true when the type equals any listed value,
            // including 0 for an unknown type; Pdf is added explicitly.
            if (!(displayTypeName != 0 && displayTypeName != DisplayType.Image && displayTypeName != DisplayType.Text &&
               displayTypeName != DisplayType.Executable && displayTypeName != DisplayType.Database &&
               displayTypeName != DisplayType.OleActivePage && displayTypeName != DisplayType.OleServer &&
               displayTypeName != DisplayType.SpicerDocument && displayTypeName != DisplayType.LotusNotes &&
               displayTypeName != DisplayType.Xml) || displayTypeName == DisplayType.Pdf)
            {
                ListItem nativeFormat = new ListItem(strRcNativeFormat, "native");
                selectContent.Items.Add(nativeFormat);
            }
            // PDF and encrypted PDF are offered for Text, Image, the PCL-family, AFP, DJDE and
            // dynamic types, and for HPPcl2.
            if (!(displayTypeName != DisplayType.Text && displayTypeName != DisplayType.Image
                && displayTypeName != DisplayType.HPPcl && displayTypeName != DisplayType.PCLFilter
                && displayTypeName != DisplayType.DynamicDocument && displayTypeName != DisplayType.AFP
                && displayTypeName != DisplayType.PclDictionary && displayTypeName != DisplayType.DJDE
                && displayTypeName != DisplayType.PclFullSize && displayTypeName != DisplayType.PclSelfContain
                && displayTypeName != DisplayType.PclOld) || displayTypeName == DisplayType.HPPcl2)
            {
                ListItem autoItem = new ListItem(strRcPDF, "pdf");
                ListItem pdfEncrypItem = new ListItem(strRcEncryptedPdf, "encryptedPdf");

                selectContent.Items.Add(autoItem);
                selectContent.Items.Add(pdfEncrypItem);
            }
            else if (displayTypeName == DisplayType.Xml && fileTypeName == FileTypes.XML)
            {
                ListItem autoItem = new ListItem(strRcPDF, "pdf");
                ListItem pdfEncrypItem = new ListItem(strRcEncryptedPdf, "encryptedPdf");

                selectContent.Items.Add(autoItem);
                selectContent.Items.Add(pdfEncrypItem);
            }
            else if ((displayTypeName == DisplayType.OleActivePage & fileTypeName == FileTypes.Pdf) || displayTypeName == DisplayType.Pdf)//Office documentation - docx/xlsx/pptx - merging - has a pdf file type.
            {
                ListItem pdfEncrypItem = new ListItem(strRcEncryptedPdf, "encryptedPdf");
                selectContent.Items.Add(pdfEncrypItem);
            }
            // Zip and auto-detect are added for every display type.
            ListItem zIPFileFormat = new ListItem(strRcZip, "zip");
            selectContent.Items.Add(zIPFileFormat);
            ListItem autoFileFormat = new ListItem(strRcAutoDetectFormat, "auto");
            selectContent.Items.Add(autoFileFormat);
            // TIFF is offered only for Text and Image documents.
            if (displayTypeName == DisplayType.Text || displayTypeName == DisplayType.Image)
            {
                ListItem tiffFileFormat = new ListItem(strRcTiff, "tiff");
                selectContent.Items.Add(tiffFileFormat);
            }

            // HTML is offered for form, HTML, LotusNotes, Xml, DICOMStudy and XDP types, and for
            // UnityFormHtml.
            if (!(displayTypeName != DisplayType.ElectronicForm && displayTypeName != DisplayType.VirtualEForm &&
                displayTypeName != DisplayType.Html && displayTypeName != DisplayType.HtmlUnicode &&
                displayTypeName != DisplayType.LotusNotes && displayTypeName != DisplayType.Xml &&
                displayTypeName != DisplayType.DICOMStudy && displayTypeName != DisplayType.XDP) || displayTypeName == DisplayType.UnityFormHtml)
            {
                ListItem htmlFormat = new ListItem(strRcHtml, "html");
                selectContent.Items.Add(htmlFormat);
            }
            if (displayTypeName == DisplayType.Text)
            {
                ListItem textFormat = new ListItem(strRcText, "text");
                selectContent.Items.Add(textFormat);
            }
        }

        /// <summary>
        /// Sends one GetDocumentModel request, adding Context only when it is set. It stores the
        /// file type, display type, extension, page count and destruction flag in ViewState so that
        /// OK_Click can read them on the later post.
        /// </summary>
        private void GetDocumentProperties()
        {
            var prepareFileRequest =
                MeldanixBasePage.Soa.CreateRequest("GenericViewer", "GenericViewer\\GetDocumentModel");
            if (!string.IsNullOrEmpty(this.ContextLocation))
            {
                prepareFileRequest.AddParameter("Context", this.ContextLocation);
            }
            prepareFileRequest.AddParameter("DocumentHandle", this.DocumentID);
            var prepareFileResponse = MeldanixBasePage.Soa.ExecuteRequest(prepareFileRequest);
            var docModel = DocumentModel.Deserialize(prepareFileResponse.Parameters.AccessElement("DocumentModel"));
            // True when either the records-management flag or the retention destruction flag is
            // set.
            CertificateOfDestruction = docModel.IsDestroyedByRecordsManagement || docModel.IsDestroyedByDocumentRetention;
            FileTypeID = docModel.FileTypeId.ToString();
            DisplayTypeId = docModel.DisplayTypeId;
            NativeExtension = docModel.FileExtension;
            // Documents with a plain-text MIME type always get the "txt" extension, whatever the
            // model reports.
            if (docModel.MimeType.Equals("text/plain"))
            {
                NativeExtension = "txt";
            }
            PageCount = docModel.PageCount;
        }

        protected string ContextLocation
        {
            get
            {
                // Returns an empty string, never null, when no context was stored.
                string value = string.Empty;

                if (ViewState["Context"] != null)
                {
                    value = ViewState["Context"].ToString();
                }

                return value;
            }
            set
            {
                ViewState["Context"] = value;
            }
        }
        protected string DocumentID
        {
            // Assumes a DocumentID was stored earlier in this page's ViewState.
            get { return ViewState["DocumentID"].ToString(); }
            set { ViewState["DocumentID"] = value; }
        }
        protected string[] DocumentIDs
        {
            get { return _documentIDs; }
            set { _documentIDs = value; }
        }
        protected string FileTypeID
        {
            // An empty string means the type was never loaded; OK_Click then passes fileTypeId -1.
            get { return ViewState["FileTypeID"] != null ? ViewState["FileTypeID"].ToString() : ""; }
            set { ViewState["FileTypeID"] = value; }
        }
        protected long DisplayTypeId
        {
            // A missing value reads as 0, which PopulateDropDown treats as a type that allows the
            // native format.
            get { return ViewState["DisplayTypeId"] != null ? long.Parse(ViewState["DisplayTypeId"].ToString()) : 0; }
            set { ViewState["DisplayTypeId"] = value; }
        }
        protected long RevisionId
        {
            // Read from the current form on each access rather than from ViewState; returns -1
            // when revisionID is absent or empty.
            get
            {
                if (StringUtils.IsNotNullOrEmpty(Request.Form["revisionID"]))
                {
                    return Convert.ToInt64(Request.Form["revisionID"]);
                }

                return -1;
            }
        }
        protected bool CertificateOfDestruction
        {
            // A missing entry converts to false.
            get { return Convert.ToBoolean(ViewState["CertOfDestruction"]); }
            set { ViewState["CertOfDestruction"] = value; }
        }
        protected string NativeExtension
        {
            // Reports "zip" whenever several document IDs are present, regardless of the stored
            // extension.
            get { return DocumentIDs != null && EnumerableUtils.HasItems(DocumentIDs) ? "zip" : ViewState["NativeExtension"].ToString(); }
            set { ViewState["NativeExtension"] = value; }
        }
        protected long PageID
        {
            // A missing entry converts to 0, so with no stored page count SetupFileOptions would
            // write the range "1-0".
            get { return Convert.ToInt64(ViewState["PageID"]); }
            set { ViewState["PageID"] = value; }
        }
        protected long PageCount
        {
            get { return Convert.ToInt64(ViewState["PageCount"]); }
            set { ViewState["PageCount"] = value; }
        }
        protected ElementList EmailTemplates
        {
            // Null until GetEmailTemplates has loaded the notifications on a first render.
            get { return ViewState["EmailTemplates"] as ElementList; }
            set { ViewState["EmailTemplates"] = value; }
        }
        protected bool FromHitList
        {
            // Backed only by the field, so the value is reset on every request.
            get { return _fromHitList; }
            set { _fromHitList = value; }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Reads the choices reported by the hidden inputs and works out the page range, content
        /// type and extension. It keeps any PDF password in Session and builds the CloudMail.aspx
        /// URL with its values URL-encoded. It then writes a script that opens that URL in the
        /// dialog's own window once the page loads.
        /// </summary>
        protected void OK_Click()
        {
            bool showIcon = default(bool), showNote = default(bool);
            // Missing or non-boolean values leave both flags false.
            bool.TryParse(this.hdnShowIcon.Value, out showIcon);
            bool.TryParse(this.hdnShowNoteText.Value, out showNote);

            string pageRange = string.Empty;
            switch (hdnRadioOption.Value)
            {
                case "current":
                    // A single-page range, for example PageID 4 gives "4-4".
                    pageRange = PageID.ToString() + "-" + PageID.ToString();
                    break;
                case "pages":
                    pageRange = txtPageRange.Value;
                    break;
                default:
                    break;
            }
            string contentType = string.Empty;
            // DocumentIDs is not persisted between requests, so it is rebuilt here from the
            // ViewState DocumentID.
            if (this.DocumentID.Contains(","))
            {
                this.DocumentIDs = this.DocumentID.Split(',');
            }
            // Starts from the native extension, which is "zip" when several documents are being
            // mailed.
            string extension = NativeExtension;
            switch (hdnContent.Value)
            {
                case "text":
                    contentType = "text/plain";
                    extension = "txt";
                    break;
                case "pdf":
                case "encryptedPdf":
                    contentType = "application/pdf";
                    extension = "pdf";
                    break;
                case "tiff":
                    contentType = "image/tiff";
                    extension = "tif";
                    break;
                case "zip":
                    contentType = "application/zip";
                    extension = "zip";
                    break;
                case "html":
                    contentType = "text/html";
                    extension = "html";
                    break;
                case "native":
                    // The native choice keeps NativeExtension as the extension.
                    contentType = "Native Format";
                    break;
                default:
                    // Choices such as "auto" send the FileTypes enum name followed by "/" and the
                    // native extension as the content type.
                    contentType = ((FileTypes)Convert.ToInt64(FileTypeID)).ToString() + "/" + NativeExtension;
                    break;
            }
            string encodedDocumentHandle = HttpUtility.UrlEncode(this.DocumentID);
            // Both forms carry the same encoded DocumentID string; the docIDs form holds the
            // comma-separated list.
            string query = DocumentIDs != null && EnumerableUtils.HasItems(DocumentIDs) ? "docIDs=" + encodedDocumentHandle
                : "docID=" + encodedDocumentHandle;

            string pwd = this.pdfPassword.Value;
            if (StringUtils.IsNotNullOrEmpty(pwd))
            {
                // The password is stored only when one was entered, under a key made of
                // "pdfPassword" and the DocumentID string, not in the URL.
                Session[$"pdfPassword{DocumentID}"] = pwd;
            }
            // The template's option value is sent as tId, which is "-1" when "None" is selected.
            ListItem selectedItem = selectedNotification.Items[selectedNotification.SelectedIndex];
            // Falls back to -1 when no file type was loaded, as in the multi-document case where
            // GetDocumentProperties never ran.
            var fileTypeId = !string.IsNullOrEmpty(FileTypeID) ? Convert.ToInt64(FileTypeID) : -1;
            // Free-text values are URL-encoded; the two booleans and the revision ID are written
            // as .NET formats them.
            string link = String.Format(
                @"{0}/EmbeddedPage/CloudMail.aspx?{1}&contentType={2}&extension={3}&pageRange={4}&showIcon={5}&showNoteText={6}&revisionId={7}&fileTypeId={8}&context={9}&tId={10}&OBToken={11}",
                            this.WebConfiguration.VirtualRoot, query, HttpUtility.UrlEncode(contentType), HttpUtility.UrlEncode(extension),
                            HttpUtility.UrlEncode(pageRange), showIcon, showNote, RevisionId, fileTypeId,
                            HttpUtility.UrlEncode(this.ContextLocation), HttpUtility.UrlEncode(selectedItem.Value), OBTokenUrlEncoded);
            // The link is JavaScript-encoded because it sits inside a single-quoted script
            // literal, and the braces are doubled because the script passes through string.Format.
            // Opening the link with "_self" replaces the dialog's content.
            Response.Write(string.Format(@"<script type='text/javascript'>
				window.onload = function() 
				{{
					window.open('{0}', '_self', 'menubar=no,scrollbars=no,toolbar=no,location=no,resizable=no,status=no,width=400,height=300');
				}}
				</script>", HttpUtility.JavaScriptStringEncode(link)));
            mailSendSuccess = true;
        }
        #endregion
        /// <summary>
        /// Fills the label fields from the localization resources using three escape modes: None
        /// for most labels, Default for the format option texts, and JavaScriptString for the
        /// password, page-range and close messages.
        /// </summary>
        private void TranslateStrings()
        {
            strRcMailDocuments = Localize("STR_RC_MAILDOCUMENTS", EscapeType.None);
            strRcContentType = Localize("STR_RC_CONTENTTYPE", EscapeType.None);
            strRcNotification = Localize("STR_RC_EMAIL_TEMPLATE", EscapeType.None);
            strRcSampleText = Localize("STR_RC_SAMPLE_TEXT", EscapeType.None);
            strRcPassword = Localize("STR_RC_PASSWORD", EscapeType.None);
            strRcPageRange = Localize("STR_RC_PAGERANGE", EscapeType.None);
            strRcAll = Localize("STR_RC_ALL", EscapeType.None);
            strRcCurrentPage = Localize("STR_RC_CURRENTPAGE", EscapeType.None);
            strRcPages = Localize("STR_RC_PAGES", EscapeType.None);
            strRcOptions = Localize("STR_RC_OPTIONS", EscapeType.None);
            strRcIconOnDocument = Localize("STR_RC_ANNOTATIONONDOCUMENTPRINT", EscapeType.None);
            strRcNoteTextOnDocument = Localize("STR_RC_NOTETEXTONDOCUMENT", EscapeType.None);
            strRcNone = Localize("STR_RC_NONE", EscapeType.None);
            strRcSend = Localize("STR_RC_SEND", EscapeType.None);
            strRcCancel = Localize("STR_RC_CANCEL", EscapeType.None);
            strRcErrorMailingDoc = Localize("STR_EXTERNMAILPRIV", EscapeType.None);
            strRcNativeFormat = Localize("STR_RC_NATIVEFORMAT", EscapeType.Default);
            strRcAutoDetectFormat = Localize("STR_RC_AUTOFORMAT", EscapeType.Default);
            strRcEncryptedPdf = Localize("STR_RC_40_BIT_RC4_ENCRYPTED_PDF", EscapeType.Default);
            strRcPasswordError = Localize("STR_NOENCRYPTEDPDFPASSWORD", EscapeType.JavaScriptString);
            strRcInvalidPageRange = Localize("STR_RC_INVALIDPAGERANGE", EscapeType.JavaScriptString);
            strRcClose = Localize("STR_RC_CLOSE", EscapeType.JavaScriptString);
            strRcPleaseWait = Localize("STR_RC_PREPARING_EMAIL", EscapeType.None);
        }
    }
}
