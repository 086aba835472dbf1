/*
 * Runs a dialog page that lets a user save one document, or several submitted as a comma-separated
 * ID list, to a file in a chosen format. A request without action "okclick" reads the document,
 * page and context IDs from the form and checks save-to-file rights through one or more SOA
 * requests. On the first load it also fetches document models and offers only the output formats
 * that every selected document supports. An "okclick" request maps the chosen format to a content
 * type and extension, keeps any PDF password in session, and writes a script that navigates to
 * HtmlSaveFileDialog.aspx. Values needed across requests (document ID, page, file type, revision,
 * extension, counts) live in ViewState, so the okclick request depends on an earlier request
 * having stored them.
 */
using Meldanix.Types;
using Meldanix.Controls.Web.GenericViewer;
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Controls.Web;
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using System.Collections.Generic;
using apiClientBase = Meldanix.Applications.Web.WebClientBase;


namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    /// <summary>
    /// Dialog used to save one or more documents to a file in a chosen output format.
    /// </summary>
    public class SendToFile : apiClientBase
    {
        #region fields
        /// <summary>
        /// Server-side controls bound to the markup; the hidden inputs carry the client's choices
        /// into OK_Click and back into the dropdown on postback.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm frmSaveToFile;
        /// <summary>
        /// Format dropdown filled by PopulateDropDown; each item's value ("auto", "native", "pdf",
        /// "encryptedPdf", "tiff", "html", "text", "zip") is what OK_Click later switches on
        /// through hdnContent.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlSelect selectContent;
        /// <summary>
        /// Defaults to "1-PageCount" on first load; OK_Click passes its raw text on as the page
        /// range when the "pages" option is chosen.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputText txtPageRange;
        protected System.Web.UI.HtmlControls.HtmlInputPassword pdfPassword;
        
        /// <summary>
        /// Holds the chosen format value; OK_Click reads it, and a non-okclick postback copies it
        /// back into selectContent.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnContent;
        /// <summary>
        /// Expected to hold "current" or "pages"; any other value leaves the page range sent on as
        /// an empty string.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnRadioOption;
        /// <summary>
        /// The three flag fields are parsed with Boolean.TryParse in OK_Click, so empty or
        /// unparsable values count as false.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnShowIcon;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnShowNoteText;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnExportNote;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnClose;

        /// <summary>
        /// Localized texts filled by TranslateStrings at the start of every Page_Load; protected
        /// fields are reachable from the .aspx markup, which inherits from this class.
        /// </summary>
        protected string strRcSaveToFile = string.Empty;
        protected string strRcSaveAs = string.Empty;
        protected string strRcAll = string.Empty;
        protected string strRcCurrentPage = string.Empty;
        protected string strRcPages = string.Empty;
        protected string strRcErrorSendingDocToFile = string.Empty;
        
        protected string strRcPageRange = string.Empty;
        protected string strRcOptions = string.Empty;
        protected string strRcIconOnDocument = string.Empty;
        protected string strRcNoteTextOnDocument = string.Empty;
        protected string strRCExportNotesWithDocument = string.Empty;
        protected string strRcNone = string.Empty;
        protected string strRcPassword = string.Empty;
        protected string strRcEncryptedPdf = string.Empty;
        protected string strRcClose = string.Empty;
        protected string strRcPasswordError = string.Empty;
        protected string strRcInvalidPageRange = string.Empty;
        protected string strRcSave = string.Empty;
        protected string strRcCancel = string.Empty;

        /// <summary>
        /// Dropdown labels: PopulateDropDown pairs strRcRenderedFormat with value "auto" and
        /// strRcOriginalFormat with value "native".
        /// </summary>
        protected string strRcOriginalFormat = string.Empty;
        protected string strRcRenderedFormat = string.Empty;
        protected string strRcZip = string.Empty;

        protected string strRcPDF = string.Empty;
        protected string strRcImage = string.Empty;
        protected string strRcText = string.Empty;
        protected string strRcHtml = string.Empty;
        
        /// <summary>
        /// Starts as strRcSafeToCloseWindow on every load; OK_Click prefixes the multiple-document
        /// zip message when more than one ID was submitted.
        /// </summary>
        private string strRcSafeToCloseWindow = string.Empty;
        private string strRcMultipleDocumentsZipDownload = string.Empty;
        protected string downloadMessage = string.Empty;
        /// <summary>
        /// Set to true only at the end of OK_Click, after the navigation script has been written.
        /// </summary>
        protected bool fileDownloadSuccess = false;

        /// <summary>
        /// Non-null only when the submitted document ID contained a comma; null selects the
        /// single-document path. It is not kept in ViewState, so OK_Click splits DocumentID again.
        /// </summary>
        private string[] _documentIDs = null;
        /// <summary>
        /// Filled by GetMultipleDocumentProperties with one model per ID, in the same order as
        /// DocumentIDs.
        /// </summary>
        private List<DocumentModel> _documentModels = null;

        /// <summary>
        /// Computed in SetupFileOptions; allFilesPDF makes PDF the preselected dropdown item.
        /// </summary>
        protected bool allFilesPDF = false;
        protected bool allFilesMSOffice = false;
        /// <summary>
        /// Parsed from the posted "fromHitList" field on every Page_Load; a missing or unparsable
        /// value gives false.
        /// </summary>
        private bool _fromHitList;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the load context of the document 
        /// </summary>
        protected string ContextLocation
        {
            get
            {
                string value = string.Empty;
                // Missing context yields an empty string, which GetDocumentProperties treats as
                // "send no Context parameter".
                if (this.ViewState["Context"] != null)
                {
                    value = this.ViewState["Context"].ToString();
                }

                return value;
            }
            set
            {
                this.ViewState["Context"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the DocumentID property for this class.
        /// </summary>
        protected string DocumentID
        {
            // Holds the raw posted value, which may be a comma list such as "101,102"; the getter
            // expects GetRequestParams to have stored it on an earlier or the current request.
            get { return ViewState["DocumentID"].ToString(); }
            set { ViewState["DocumentID"] = value; }
        }

        /// <summary>
        /// Gets or sets the DocumentIDs property for this class - used when multiple documents are selected in Hitlist.
        /// </summary>
        protected string[] DocumentIDs
        {
            // Plain field, so the value lasts only for the current request.
            get { return _documentIDs; }
            set { _documentIDs = value; }
        }

        /// <summary>
        /// Gets or sets the DocumentModels property for this class - used when multiple documents are selected in Hitlist.
        /// </summary>
        protected List<DocumentModel> DocumentModels
        {
            get { return _documentModels; }
            set { _documentModels = value; }
        }

        /// <summary>
        /// Gets or sets the FileType property for this class.
        /// </summary>
        protected Int64 FileTypeID
        {
            get { 
                // Reads ViewState first and falls back to the form with default 0; a positive
                // result is written back to ViewState so a form-supplied value survives later
                // postbacks. For example, empty ViewState and form "5" return 5 and store 5;
                // nothing positive anywhere returns 0 and stores nothing.
                Int64 filetypeid = GetViewStateOrFormValue("fileTypeID");
                if (filetypeid > 0) {
                    FileTypeID = filetypeid; 
                } 
                return filetypeid;
            }
            set { ViewState["fileTypeID"] = value; }
        }

        /// <summary>
        /// Get/Set DisplayTypeId from ViewState
        /// </summary>
        protected long DisplayTypeId
        {
            get
            {
                // Returns 0 when nothing has been stored; GetDocumentProperties stores the value
                // from the document model.
                return (ViewState["DisplayTypeId"] != null ? long.Parse(ViewState["DisplayTypeId"].ToString()) : 0);
            }
            set
            {
                ViewState["DisplayTypeId"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the RevisionId property for this class.
        /// </summary>
        protected Int64 RevisionId
        {
            get
            {
                // Uses -1 as the default because 0 is accepted as a revision: any value of 0 or
                // more is stored back and returned. For example, empty ViewState and form "0" give
                // 0, while no value at all gives -1.
                Int64 value = GetViewStateOrFormValue("revisionID", -1);
               

                if (value >= 0)
                {
                    RevisionId = value;
                }

                return value;

            }
            set { ViewState["revisionID"] = value; }
        }

        /// <summary>
        /// Gets or sets the CertOfDestruction property for this class.
        /// </summary>
        protected bool CertificateOfDestruction
        {
            get
            {
                // Convert.ToBoolean on a missing (null) entry returns false.
                return Convert.ToBoolean(ViewState["CertOfDestruction"]);
            }
            set
            {
                ViewState["CertOfDestruction"] = value;
            }
        }

        /// <summary>
        /// Gets or sets native extension to create a filename if extensions is unknown.
        /// For example, if only MIME Type is know, hence FileType is null
        /// </summary>
        protected string NativeExtension
        {
            get
            {
                // For a non-empty multiple-document list the extension is always "zip", whatever
                // was stored; otherwise the value stored by GetDocumentProperties is returned.
                return (DocumentIDs != null) && EnumerableUtils.HasItems(DocumentIDs) ? "zip" : ViewState["NativeExtension"].ToString();
            }
            set { ViewState["NativeExtension"] = value; }
        }

        /// <summary>
        /// Gets or sets the PageID property for this class.
        /// </summary>
        protected Int64 PageID
        {
            get
            {
                // Convert.ToInt64 of a missing entry gives 0, so PageID is 0 until the form
                // supplies one.
                return (Convert.ToInt64(ViewState["PageID"]));
            }
            set
            {
                ViewState["PageID"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the PageCount property for this class.
        /// </summary>
        protected Int64 PageCount
        {
            get
            {
                // Stored by GetDocumentProperties and used for the default "1-N" page range.
                return (Convert.ToInt64(ViewState["PageCount"]));
            }
            set
            {
                ViewState["PageCount"] = value;
            }
        }
        /// <summary>
        /// Backed by a plain field, so unlike most properties here it does not persist across
        /// postbacks.
        /// </summary>
        protected bool FromHitList
        {
            get => _fromHitList;
            set => _fromHitList = value;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Page load event handler, handle post back events
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            // Only InvalidAppServerSessionException is caught here; any other exception leaves the
            // handler.
            try
            {

                

                // set page to be a dialog page
                this.IsDialog = true;

                // Must run first: downloadMessage and the privilege error text read the localized
                // fields it fills.
                TranslateStrings();
                downloadMessage = strRcSafeToCloseWindow;
                
                // TryParse writes straight into the backing field, leaving false when the value is
                // absent or not a boolean.
                System.Boolean.TryParse(Request.Form["fromHitList"], out _fromHitList);
                String actionString = string.IsNullOrEmpty(Request.Form["action"]) ? string.Empty : Request.Form["action"];
                switch (actionString)
                {
                    // The okclick request does not call GetRequestParams, so OK_Click works from
                    // the IDs, page and type values stored in ViewState by the earlier request.
                    case "okclick":
                        OK_Click();
                        break;


                    default:

                        // Covers the first load and any postback without the okclick action; the
                        // IDs must be read before CheckPrivileges uses them.
                        GetRequestParams();

                        Boolean hasPrivilege = CheckPrivileges();

                        if (!hasPrivilege)
                        {
                            // On missing rights the error text replaces the dialog and
                            // Response.End stops the rest of the page from running.
                            Response.Write(this.strRcErrorSendingDocToFile);
                            Response.End();
                        }
                        else if (!this.Page.IsPostBack)
                        {
                            // Document lookups and dropdown setup run only on the first load.
                            SetupFileOptions();
                        }
                        else
                        {
                            // On other postbacks the choice held in hdnContent is shown as the
                            // dropdown's selection.
                            this.selectContent.Value = this.hdnContent.Value;
                        }

                        break;
                }
            }
            catch (Meldanix.Applications.Web.SOA.InvalidAppServerSessionException)
            {
                // ignore the exception since we will handle it on the base class level
            }
        }

        #endregion

        /// <summary>
        /// Get params from the request object and set the page level variables.
        /// </summary>
        private void GetRequestParams()
        {
            
            // Each value is overwritten only when posted, so values stored on earlier requests
            // stay when a field is absent.
            if (Request.Form["contextLocation"] != null)
            {
                this.ContextLocation = Request.Form["contextLocation"];
            }
            if (Request.Form["documentID"] != null)
            {
                this.DocumentID = Request.Form["documentID"];
                // A comma marks several documents: "101,102" gives DocumentIDs ["101","102"] while
                // DocumentID keeps the whole string; "101" leaves DocumentIDs null.
                if (this.DocumentID.Contains(","))
                {
                    this.DocumentIDs = this.DocumentID.Split(',');
                }
            }
            if (Request.Form["pageID"] != null)
            {
                // Convert.ToInt64 throws on a non-numeric pageID.
                this.PageID = Convert.ToInt64(Request.Form["pageID"]);
            }
        }

        /// <summary>
        /// Check user privileges to use Save to File
        /// </summary>
        private Boolean CheckPrivileges()
        {
            // Starts false, so the result stays false unless a response grants rights.
            Boolean checkPrivilege = false;

            // Single document: one rights request for DocumentID.
            if (this.DocumentIDs == null)
            {
               Meldanix.Public.IRequest savetofileprivilege = MeldanixBasePage.Soa.CreateRequest("OnBase\\Client", "ContextMenuActions\\CheckSaveToFileRights");

                ((Meldanix.Public.IParameterized)savetofileprivilege).AddParameter("documentID", this.DocumentID);

                Meldanix.Public.IResponse response = MeldanixBasePage.Soa.ExecuteRequest(savetofileprivilege);

                // The response parameter "hasSaveToFileRights" is converted with Convert.ToBoolean
                // and becomes the result.
                checkPrivilege = Convert.ToBoolean(((Meldanix.Public.IParameterized)response).Parameters.Values["hasSaveToFileRights"]);
            }
            else
            {
                // Multiple documents: one rights request per ID, sent together in a single
                // ExecuteRequestList call.
                Meldanix.Types.RequestList requestList = new Meldanix.Types.RequestList();
                foreach(string documentID in this.DocumentIDs)
                {
                    Meldanix.Public.IRequest savetofileprivilege = MeldanixBasePage.Soa.CreateRequest("OnBase\\Client", "ContextMenuActions\\CheckSaveToFileRights");

                    ((Meldanix.Public.IParameterized)savetofileprivilege).AddParameter("documentID", documentID);

                    requestList.Add(savetofileprivilege);
                }

                Meldanix.Types.ResponseList responseList = MeldanixBasePage.Soa.ExecuteRequestList(requestList) as Meldanix.Types.ResponseList;

                // The result is true only if every response grants rights; the first denial sets
                // false and stops the loop. For responses true, false, true the result is false
                // after the second. An empty response list leaves false.
                foreach (Meldanix.Public.IResponse response in responseList)
                {
                    if (Convert.ToBoolean(((Meldanix.Public.IParameterized)response).Parameters.Values["hasSaveToFileRights"]))
                    {
                        checkPrivilege = true;
                    }
                    else
                    {
                        // if any of the documents in the list don't have rights, we're done checking -- just bail
                        checkPrivilege = false;
                        break;
                    }
                }
            }

            

            return checkPrivilege;
        }

        /// <summary>
        /// Setup the appropriate options available on the page based on the type of document 
        /// and configuration settings for output types.
        /// </summary>
        private void SetupFileOptions()
        {
            // set default values

            if (this.DocumentIDs == null)
            {
                // Fills FileTypeID, DisplayTypeId, NativeExtension and PageCount in ViewState,
                // which the next steps read.
                GetDocumentProperties();

                // For PageCount 12 the default range is "1-12".
                this.txtPageRange.Value = "1-" + PageCount.ToString();

                // The stored numbers are cast to the enums; a value with no named member still
                // casts and simply matches none of the utility's cases.
                DisplayType displayTypeName = (DisplayType)this.DisplayTypeId;         
                FileTypes fileTypeName = (FileTypes)this.FileTypeID;

                allFilesPDF = SendToFileUtility.isPDFDocument(displayTypeName, fileTypeName);
                allFilesMSOffice = SendToFileUtility.isMSOfficeDocument(displayTypeName, fileTypeName);

                // For one document each format flag comes straight from the matching
                // SendToFileUtility rule.
                SaveAsOptions saveAsOptions = new SaveAsOptions
                {
                    supportAutoDetect = SendToFileUtility.CanSaveAsAutoDetect(displayTypeName, fileTypeName),
                    supportNativeFormat = SendToFileUtility.CanSaveAsNativeFormat(displayTypeName, fileTypeName),
                    supportPDF = SendToFileUtility.CanSaveAsPDF(displayTypeName, fileTypeName),
                    supportEncryptedPDF = SendToFileUtility.CanSaveAsEncryptedPDF(displayTypeName, fileTypeName),
                    supportTiffImage = SendToFileUtility.CanSaveAsTiffImage(displayTypeName, fileTypeName),
                    supportHTML = SendToFileUtility.CanSaveAsHTML(displayTypeName, fileTypeName),
                    supportText = SendToFileUtility.CanSaveAsText(displayTypeName, fileTypeName),
                    supportZip = SendToFileUtility.CanSaveAsZip(displayTypeName, fileTypeName),
                };

                PopulateDropDown(saveAsOptions);
            }
            else if (EnumerableUtils.HasItems(DocumentIDs))
            {
                // Fetches one model per ID into DocumentModels, which the loop below reads.
                GetMultipleDocumentProperties();

                // Every flag starts true and the loop clears any format that at least one document
                // cannot use, so only formats common to all documents are offered. For a Text and
                // an Image document, "text" is dropped (Image fails CanSaveAsText) while "tiff"
                // stays.
                SaveAsOptions saveAsOptions = new SaveAsOptions
                {
                    supportAutoDetect = true,
                    supportNativeFormat = true,
                    supportPDF = true,
                    supportEncryptedPDF = true,
                    supportTiffImage = true,
                    supportHTML = true,
                    supportText = true,
                    supportZip = true,
                };

                // Same intersection for the two "all documents" flags: a single non-PDF document
                // clears allFilesPDF.
                allFilesPDF = true;
                allFilesMSOffice = true;
                foreach (DocumentModel documentModel in DocumentModels)
                {
                    DisplayType displayTypeName = (DisplayType)documentModel.DisplayTypeId;
                    FileTypes fileTypeName = (FileTypes)documentModel.FileTypeId;

                    if (!SendToFileUtility.isPDFDocument(displayTypeName, fileTypeName))
                    {
                        allFilesPDF = false;
                    }
                    if (!SendToFileUtility.isMSOfficeDocument(displayTypeName, fileTypeName))
                    {
                        allFilesMSOffice = false;
                    }
                    if (!SendToFileUtility.CanSaveAsAutoDetect(displayTypeName, fileTypeName))
                    {
                        saveAsOptions.supportAutoDetect = false;
                    }
                    if (!SendToFileUtility.CanSaveAsNativeFormat(displayTypeName, fileTypeName))
                    {
                        saveAsOptions.supportNativeFormat = false;
                    }
                    if (!SendToFileUtility.CanSaveAsPDF(displayTypeName, fileTypeName))
                    {
                        saveAsOptions.supportPDF = false;
                    }
                    if (!SendToFileUtility.CanSaveAsEncryptedPDF(displayTypeName, fileTypeName))
                    {
                        saveAsOptions.supportEncryptedPDF = false;
                    }
                    if (!SendToFileUtility.CanSaveAsTiffImage(displayTypeName, fileTypeName))
                    {
                        saveAsOptions.supportTiffImage = false;
                    }
                    if (!SendToFileUtility.CanSaveAsHTML(displayTypeName, fileTypeName))
                    {
                        saveAsOptions.supportHTML = false;
                    }
                    if (!SendToFileUtility.CanSaveAsText(displayTypeName, fileTypeName))
                    {
                        saveAsOptions.supportText = false;
                    }
                    if (!SendToFileUtility.CanSaveAsZip(displayTypeName, fileTypeName))
                    {
                        saveAsOptions.supportZip = false;
                    }
                }
                PopulateDropDown(saveAsOptions);
            }
        }

        /// <summary>
        /// Populate the drop down with all the supported options
        /// </summary>
        /// <param name="saveAsOptions">An object of boolean to decide which listitems should be visible</param>
        private void PopulateDropDown(SaveAsOptions saveAsOptions)
        {
            // Items are added in a fixed order, and only for flags that are true.
            if (saveAsOptions.supportAutoDetect)
            {
                // Value "auto" has no case in OK_Click, so choosing it lands in the default branch
                // that derives the content type from FileTypeID.
                ListItem liOriginalFormat = new ListItem(this.strRcRenderedFormat, "auto");
                selectContent.Items.Add(liOriginalFormat);
            }
            if (saveAsOptions.supportNativeFormat)
            {
                // Value "native" makes OK_Click send "Native Format" and keep the stored
                // extension.
                ListItem liRnderedFormat = new ListItem(this.strRcOriginalFormat, "native");
                selectContent.Items.Add(liRnderedFormat);
            }
            if (saveAsOptions.supportPDF)
            {
                ListItem liPdf = new ListItem(this.strRcPDF, "pdf");
                selectContent.Items.Add(liPdf);
            }
            if (saveAsOptions.supportEncryptedPDF)
            {
                ListItem liEncryptedPdf = new ListItem(this.strRcEncryptedPdf, "encryptedPdf");
                selectContent.Items.Add(liEncryptedPdf);
            }
            if (saveAsOptions.supportTiffImage)
            {
                ListItem liImage = new ListItem(this.strRcImage, "tiff");
                selectContent.Items.Add(liImage);
            }
            if (saveAsOptions.supportHTML)
            {
                ListItem liHTML = new ListItem(this.strRcHtml, "html");
                selectContent.Items.Add(liHTML);
            }
            if (saveAsOptions.supportText)
            {
                ListItem liText = new ListItem(this.strRcText, "text");
                selectContent.Items.Add(liText);
            }
            if (saveAsOptions.supportZip)
            {
                ListItem liZip = new ListItem(this.strRcZip, "zip");
                selectContent.Items.Add(liZip);
            }

            // Preselects PDF only when every document is a PDF document.
            if (allFilesPDF) //all the documents being sent are PDF files
            {
                // FindByValue returns null when the PDF item was not added, in which case the
                // selection is left unchanged.
                ListItem defaultListItem = selectContent.Items.FindByValue("pdf");

                if (defaultListItem != null)
                {
                    selectContent.SelectedIndex = selectContent.Items.IndexOf(defaultListItem);
                }            
            }
        }

        /// <summary>
        /// Perform the OK click action from the form.
        /// </summary>
        protected void OK_Click()
        {
            // Each flag stays false when its hidden field is empty or not a boolean.
            Boolean showIcon = false;
            Boolean.TryParse(this.hdnShowIcon.Value, out showIcon);

            Boolean showNoteText = false;
            Boolean.TryParse(this.hdnShowNoteText.Value, out showNoteText);

            Boolean exportNote = false;
            Boolean.TryParse(this.hdnExportNote.Value, out exportNote);

            String radioOption = String.Empty;
            // Builds the page range text: "current" with PageID 7 gives "7-7", "pages" passes the
            // text field through unchanged, and anything else leaves an empty string.
            switch (this.hdnRadioOption.Value)
            {
                
                case "current":
                    radioOption = PageID.ToString() + "-" + PageID.ToString();
                    break;

                case "pages":
                    radioOption = this.txtPageRange.Value;                
                    break;
            }

            String contentType = String.Empty;
            Boolean isMultipleDocuments = false;

            // DocumentIDs is not kept between requests, so the multiple-document case is detected
            // again from the comma list stored in ViewState.
            if (this.DocumentID.Contains(","))
            {
                this.DocumentIDs = this.DocumentID.Split(',');
                isMultipleDocuments = true;
                //update download message based on multiple document zip download
                downloadMessage = strRcMultipleDocumentsZipDownload + "<br/><br/>" + strRcSafeToCloseWindow;
            }

            // Read after DocumentIDs is set above, so for several documents the property already
            // yields "zip"; otherwise it is the extension stored by GetDocumentProperties.
            string nativeExtension = NativeExtension;

            //If the user has selected to saveAsText, change the mime type to text/plain
            switch (this.hdnContent.Value)
            {
                // Each explicit format sets both the content type and the extension it implies.
                case "text":
                    contentType = "text/plain";
                    // set extension from requested content type
                    nativeExtension = "txt";
                    break;

                case "pdf":
                case "encryptedPdf":    
                    contentType = "application/pdf";
                    // set extension from requested content type
                    nativeExtension = "pdf";
                    break;

                case "tiff":
                    contentType = "image/tiff";
                    nativeExtension = "tif";
                    break;

                case "zip":
                    contentType = "application/zip";
                    nativeExtension = "zip";
                    break;
                case "html":
                    contentType = "text/html";
                    nativeExtension = "html";
                    break;
                // Native format sends a fixed content type text and keeps the extension read
                // above.
                case "native":
                    contentType = "Native Format";
                    break;

                // Handles "auto" and any unexpected value. File type ID 2 sends "Image
                // AutoDetect"; otherwise the content type is the enum name plus "/" plus the
                // stored extension, e.g. FileTypes.Pdf with extension "pdf" gives "Pdf/pdf", and
                // an undefined ID renders as its number.
                default:
                    if (FileTypeID == 2)
                    {
                        contentType = "Image AutoDetect";
                    }
                    else
                    {
                        contentType = ((FileTypes)FileTypeID).ToString() + "/" + NativeExtension;
                    }
                    break;
            }

            // Several documents always download as a zip, so a "pdf" choice for two documents
            // sends content type application/pdf with extension zip.
            if (isMultipleDocuments)
            {
                nativeExtension = "zip";
            }

            //Force document handle to be fully encoded.
            var encodedDocID = HttpUtility.UrlEncode(this.DocumentID);
            // The query parameter name tells the receiving page whether it gets one handle (docID)
            // or a comma list (docIDs).
            var docParam = isMultipleDocuments ? $"docIDs={encodedDocID}" : $"docID={encodedDocID}";

            //Stores PDF password in session if user chooses to encrypt the exported copy
            String pdfEncryptionPassword = this.pdfPassword.Value;
            // Only a non-empty password is stored; the session key is "pdfPassword" followed by
            // the full DocumentID string, so for IDs 101 and 102 it is "pdfPassword101,102".
            if (StringUtils.IsNotNullOrEmpty(pdfEncryptionPassword))
            {
                Session["pdfPassword" + this.DocumentID] = pdfEncryptionPassword;
            }

            // redirect to the SaveFileDialog.aspx page to handle setting up the save to file dialog
            string webLink = string.Format($"{this.WebConfiguration.VirtualRoot}/EmbeddedPage/HtmlSaveFileDialog.aspx?{docParam}&contentType={HttpUtility.UrlEncode(contentType)}&extension={HttpUtility.UrlEncode(nativeExtension)}&pageRange={HttpUtility.UrlEncode(radioOption)}&showIcon={showIcon}&showNoteText={showNoteText}&exportNote={exportNote}&revisionId={RevisionId}&fileTypeId={FileTypeID}&context={HttpUtility.UrlEncode(this.ContextLocation)}&OBToken={this.OBTokenUrlEncoded}");

            //Invoke the navigation to an iFrame just like Adobe and other modal dialogs do.
            Response.Write($@"<script type='text/javascript'>
				window.onload = function(){{
					$OB.deferredNavigate('{HttpUtility.JavaScriptStringEncode(webLink)}');
				}}</script>");
            // The script written above defers navigation until window.onload, and the link is
            // JavaScript-string encoded because it is embedded in a quoted script literal;
            // booleans in its query string render as "True" or "False".
            fileDownloadSuccess = true;
        }

        /// <summary>
        /// Gets the document properties from the server.
        /// </summary>
        private void GetDocumentProperties()
        {
            // Call GetDocModelInternal
            Meldanix.Public.IRequest request = MeldanixBasePage.Soa.CreateRequest("GenericViewer", "GenericViewer\\GetDocumentModel");

            // Optional parameters are sent only when set: context when non-empty, file type when
            // positive, revision when 0 or more.
            if (!string.IsNullOrEmpty(this.ContextLocation))
                ((Meldanix.Public.IParameterized)request).AddParameter("Context", this.ContextLocation);

            // Reading FileTypeID here may also pull it from the form and store it in ViewState.
            if (FileTypeID > 0)
                ((Meldanix.Public.IParameterized)request).AddParameter("FileTypeId", FileTypeID);

            if (RevisionId >= 0)
                ((Meldanix.Public.IParameterized)request).AddParameter("RevisionId", RevisionId);

            ((Meldanix.Public.IParameterized)request).AddParameter("DocumentHandle", this.DocumentID);

            // One synchronous SOA call; the model comes back under the "DocumentModel" element.
            Meldanix.Public.IResponse response = MeldanixBasePage.Soa.ExecuteRequest(request);

            DocumentModel documentModel = DocumentModel.Deserialize(((Meldanix.Public.IParameterized)response).Parameters.AccessElement("DocumentModel"));
            // The certificate flag is true when either destruction flag on the model is set.
            CertificateOfDestruction = (documentModel.IsDestroyedByRecordsManagement || documentModel.IsDestroyedByDocumentRetention);
            // Server values overwrite what the form supplied, so OK_Click later works with the
            // document's real file type, display type and extension.
            FileTypeID = documentModel.FileTypeId;
            this.DisplayTypeId = documentModel.DisplayTypeId;
            NativeExtension = documentModel.FileExtension;

            // A text/plain document always gets extension "txt", replacing the model's own
            // extension.
            if(documentModel.MimeType.Equals("text/plain"))
            {
                NativeExtension = "txt"; // SendToFile.aspx not using .txt on export of text file.
            }

            // Stored for the default page range built in SetupFileOptions.
            PageCount = documentModel.PageCount;
        }

        /// <summary>
        /// Gets the document properties from the server.
        /// </summary>
        private void GetMultipleDocumentProperties()
        {
            // One request per ID, run one after another; unlike the single-document call, no
            // context, file type or revision is sent.
            List<DocumentModel> documentModels = new List<DocumentModel>();
            foreach (String documentId in this.DocumentIDs)
            {
                // Call GetDocModelInternal
                Meldanix.Public.IRequest request = MeldanixBasePage.Soa.CreateRequest("GenericViewer", "GenericViewer\\GetDocumentModel");

                ((Meldanix.Public.IParameterized)request).AddParameter("DocumentHandle", documentId);

                Meldanix.Public.IResponse response = MeldanixBasePage.Soa.ExecuteRequest(request);

                DocumentModel documentModel = DocumentModel.Deserialize(((Meldanix.Public.IParameterized)response).Parameters.AccessElement("DocumentModel"));

                documentModels.Add(documentModel);
            }

            // Stored for SetupFileOptions to intersect the supported formats.
            DocumentModels = documentModels;
        }

        /// <summary>
        /// Gets value of the supplied state object
        /// </summary>
        /// <returns>Returns long value of the object or defaultValue</returns>
        private long GetViewStateOrFormValue(String key, long defaultValue = 0)
        {
            Int64 formValue = defaultValue;
            Int64 viewStateValue = defaultValue;

            // ViewState wins only when it holds a number above defaultValue. Otherwise the form
            // field is used. For example, with the default of 0, ViewState "0" with form "7" gives
            // 7, and ViewState "abc" with no form field gives defaultValue.
            if (ViewState[key] != null)
            {
                if (!Int64.TryParse(ViewState[key].ToString(), out viewStateValue))
                {
                    viewStateValue = defaultValue;
                }
            }

            // A ViewState value not above defaultValue counts as absent. This means a stored
            // default never blocks a later form value.
            if (!(viewStateValue > defaultValue))
            {
                var formStateValue = Request.Form[key];

                // An empty or missing form field keeps defaultValue, and a non-numeric one is
                // reset to it.
                if (StringUtils.IsNotNullOrEmpty(formStateValue))
                {
                    // The parsed form value is not range-checked: form "-5" with default 0 returns
                    // -5, which FileTypeID then declines to store.
                    if (!Int64.TryParse(formStateValue, out formValue))
                    {
                        formValue = defaultValue;
                    }
                }
            }
            else
            {
                formValue = viewStateValue;
            }

            // Nothing is written back here; the FileTypeID and RevisionId getters decide when to
            // save the result into ViewState.
            return formValue;
        }

        #region OnInitValues

        /// <summary>
        /// Translation of command strings
        /// </summary>
        private void TranslateStrings()
        {
            // Texts shown in the page are HTML-escaped, the format labels are localized with no
            // escape type and go into dropdown ListItems, and the password, page range and close
            // texts use a JavaScript escape type.
            strRcSaveToFile = this.Localize("STR_RC_SAVETOFILE", EscapeType.HtmlEscapeQuotes);
            strRcSaveAs = this.Localize("STR_RC_SAVEAS", EscapeType.HtmlEscapeQuotes);
            strRcPassword = this.Localize("STR_RC_PASSWORD", EscapeType.HtmlEscapeQuotes);
            strRcPageRange = this.Localize("STR_RC_PAGERANGE", EscapeType.HtmlEscapeQuotes);
            strRcAll = this.Localize("STR_RC_ALL", EscapeType.HtmlEscapeQuotes);
            strRcCurrentPage = this.Localize("STR_RC_CURRENTPAGE", EscapeType.HtmlEscapeQuotes);
            strRcPages = this.Localize("STR_RC_PAGES", EscapeType.HtmlEscapeQuotes);
            strRcOptions = this.Localize("STR_RC_OPTIONS", EscapeType.HtmlEscapeQuotes);
            strRcIconOnDocument = this.Localize("STR_RC_ANNOTATIONONDOCUMENTPRINT", EscapeType.HtmlEscapeQuotes);
            strRcNoteTextOnDocument = this.Localize("STR_RC_NOTETEXTONDOCUMENT", EscapeType.HtmlEscapeQuotes);
            strRCExportNotesWithDocument = this.Localize("STR_RC_EXPORTNOTESWITHDOCUMENT", EscapeType.HtmlEscapeQuotes);
            strRcNone = this.Localize("STR_RC_NONE", EscapeType.HtmlEscapeQuotes);
            strRcSave = this.Localize("STR_RC_SAVE", EscapeType.HtmlEscapeQuotes);
            strRcCancel = this.Localize("STR_RC_CANCEL", EscapeType.HtmlEscapeQuotes);
            strRcErrorSendingDocToFile = this.Localize("STR_RC_INSUFFICIENTPRIVILEGESTOSAVE", EscapeType.HtmlEscapeQuotes);     
            strRcOriginalFormat = this.Localize("STR_RC_SAVEASORIGINALFILEFORMAT");
            strRcRenderedFormat = this.Localize("STR_RC_SAVEASRENDEREDFILEFORMAT");
            strRcImage = this.Localize("STR_RC_SAVEASIMAGEFILEFORMAT");
            strRcText = this.Localize("STR_RC_SAVEASTEXTFILEFORMAT");
            strRcHtml = this.Localize("STR_RC_SAVEASHTMLFILEFORMAT");
            strRcPDF = this.Localize("STR_RC_SAVEASPDFFILEFORMAT");
            strRcEncryptedPdf = this.Localize("STR_RC_SAVEASENCRYPTEDPDFFILEFORMAT");
            strRcZip = this.Localize("STR_RC_SAVEASZIPFILEFORMAT");
            strRcPasswordError = this.Localize("STR_NOENCRYPTEDPDFPASSWORD", EscapeType.JavaScriptEscapeQuotesAndMoreModern); 
            strRcInvalidPageRange = this.Localize("STR_RC_INVALIDPAGERANGE", EscapeType.JavaScriptEscapeQuotesAndMoreModern);
            strRcClose = this.Localize("STR_RC_CLOSE", EscapeType.JavaScriptEscapeQuotesAndMoreModern);
            // Read by Page_Load right after this method returns to set the default
            // downloadMessage.
            strRcSafeToCloseWindow = this.Localize("STR_RC_DL_SAFE_TO_CLOSE_WINDOW", EscapeType.HtmlEscapeQuotes);
            strRcMultipleDocumentsZipDownload = this.Localize("STR_RC_MULTIPLEDOCUMENTSZIPDOWNLOAD", EscapeType.HtmlEscapeQuotes);
        }

        #endregion

        /// <summary>
        /// Sets the invalid app server session behavior.
        /// </summary>
        protected override void OnPreInit(EventArgs e)
        {
            //--Need to do this, for this page
            InvalidAppServerSessionMode = apiClientBase.InvalidAppServerSessionBehavior.CallInvalidAppServerSession;
            // The session mode is assigned before base.OnPreInit runs, so it is already in place
            // during the base class's PreInit.
            base.OnPreInit(e);
        }

        /// <summary>
        /// Static rules that decide from a document's display type and file type which output
        /// formats it supports; most rules look only at the display type, and auto-detect and zip
        /// are allowed for every document.
        /// </summary>
        public static class SendToFileUtility
        {
            public static bool CanSaveAsAutoDetect(DisplayType displayTypeName, FileTypes fileTypeName)
            {
                return true;
            }

            public static bool CanSaveAsNativeFormat(DisplayType displayTypeName, FileTypes fileTypeName)
            {
                // Native format is allowed for the listed display types; the file type is not
                // consulted.
                return (displayTypeName == DisplayType.Unknown ||
                   displayTypeName == DisplayType.Image ||
                   displayTypeName == DisplayType.Text ||
                   displayTypeName == DisplayType.Executable ||
                   displayTypeName == DisplayType.Database ||
                   displayTypeName == DisplayType.OleActivePage ||
                   displayTypeName == DisplayType.OleServer ||
                   displayTypeName == DisplayType.SpicerDocument ||
                   displayTypeName == DisplayType.LotusNotes ||
                   displayTypeName == DisplayType.Xml) ||
                   displayTypeName == DisplayType.Pdf;
            }

            /// <summary>
            /// PDF output is allowed for the listed display types, for XML documents, for Office
            /// documents and for PDF documents.
            /// </summary>
            public static bool CanSaveAsPDF(DisplayType displayTypeName, FileTypes fileTypeName)
            {
                return (displayTypeName == DisplayType.Text ||
                   displayTypeName == DisplayType.Image ||
                   displayTypeName == DisplayType.HPPcl ||
                   displayTypeName == DisplayType.PCLFilter ||
                   displayTypeName == DisplayType.DynamicDocument ||
                   displayTypeName == DisplayType.AFP ||
                   displayTypeName == DisplayType.PclDictionary ||
                   displayTypeName == DisplayType.DJDE ||
                   displayTypeName == DisplayType.PclFullSize ||
                   displayTypeName == DisplayType.PclSelfContain ||
                   displayTypeName == DisplayType.PclOld ||
                   displayTypeName == DisplayType.HPPcl2 ||
                   isXMLDocument(displayTypeName, fileTypeName) ||
                   isMSOfficeDocument(displayTypeName, fileTypeName)) ||
                   isPDFDocument(displayTypeName, fileTypeName);
            }

            /// <summary>
            /// Same display types as CanSaveAsPDF plus XML documents, but not Office or PDF
            /// documents: an OleServer document with file type Pdf may be saved as PDF but not as
            /// encrypted PDF.
            /// </summary>
            public static bool CanSaveAsEncryptedPDF(DisplayType displayTypeName, FileTypes fileTypeName)
            {
                return (displayTypeName == DisplayType.Text ||
                displayTypeName == DisplayType.Image ||
                displayTypeName == DisplayType.HPPcl ||
                displayTypeName == DisplayType.PCLFilter ||
                displayTypeName == DisplayType.DynamicDocument ||
                displayTypeName == DisplayType.AFP ||
                displayTypeName == DisplayType.PclDictionary ||
                displayTypeName == DisplayType.DJDE ||
                displayTypeName == DisplayType.PclFullSize ||
                displayTypeName == DisplayType.PclSelfContain ||
                displayTypeName == DisplayType.PclOld ||
                displayTypeName == DisplayType.HPPcl2) ||
                isXMLDocument(displayTypeName, fileTypeName);
            }

            /// <summary>
            /// TIFF output only for Text, Image and UnityFormHtml display types.
            /// </summary>
            public static bool CanSaveAsTiffImage(DisplayType displayTypeName, FileTypes fileTypeName)
            {
                return (displayTypeName == DisplayType.Text || 
                    displayTypeName == DisplayType.Image) ||
                    displayTypeName == DisplayType.UnityFormHtml;
            }

            /// <summary>
            /// HTML output only for the listed form, HTML, XML, LotusNotes, DICOMStudy and XDP
            /// display types.
            /// </summary>
            public static bool CanSaveAsHTML(DisplayType displayTypeName, FileTypes fileTypeName)
            {
                return (displayTypeName == DisplayType.ElectronicForm ||
                    displayTypeName == DisplayType.VirtualEForm ||
                    displayTypeName == DisplayType.Html ||
                    displayTypeName == DisplayType.HtmlUnicode ||
                    displayTypeName == DisplayType.LotusNotes ||
                    displayTypeName == DisplayType.Xml ||
                    displayTypeName == DisplayType.DICOMStudy ||
                    displayTypeName == DisplayType.XDP) ||
                    displayTypeName == DisplayType.UnityFormHtml;
            }

            /// <summary>
            /// Text output only for the Text display type.
            /// </summary>
            public static bool CanSaveAsText(DisplayType displayTypeName, FileTypes fileTypeName)
            {
                return (displayTypeName == DisplayType.Text);
            }

            public static bool CanSaveAsZip(DisplayType displayTypeName, FileTypes fileTypeName)
            {
                return true;
            }

            /// <summary>
            /// Both parts must hold: a Pdf display type with file type MsWord is not a PDF
            /// document.
            /// </summary>
            public static bool isPDFDocument(DisplayType displayTypeName, FileTypes fileTypeName)
            {
                return (displayTypeName == DisplayType.OleServer ||
                displayTypeName == DisplayType.OleActivePage ||
                displayTypeName == DisplayType.Pdf) &&
                 fileTypeName == FileTypes.Pdf;
            }

            /// <summary>
            /// Requires an OLE or Outlook display type together with one of the four Office file
            /// types.
            /// </summary>
            public static bool isMSOfficeDocument(DisplayType displayTypeName, FileTypes fileTypeName)
            {
                return (displayTypeName == DisplayType.OleServer ||
                displayTypeName == DisplayType.OleActivePage ||
                displayTypeName == DisplayType.Outlook) &&
                (fileTypeName == FileTypes.MsWord ||
                fileTypeName == FileTypes.MsExcel ||
                fileTypeName == FileTypes.MsPowerPoint ||
                fileTypeName == FileTypes.MSOutlook);
            }

            /// <summary>
            /// XML only when both the display type and the file type are XML.
            /// </summary>
            public static bool isXMLDocument(DisplayType displayTypeName, FileTypes fileTypeName)
            {
                return displayTypeName == DisplayType.Xml && fileTypeName == FileTypes.XML;
            }
        }

        /// <summary>
        /// One flag per dropdown item; all start false, and PopulateDropDown adds an item for each
        /// flag that is true.
        /// </summary>
        public class SaveAsOptions
        {
            public bool supportAutoDetect = false;
            public bool supportNativeFormat = false;
            public bool supportPDF = false;
            public bool supportEncryptedPDF = false;
            public bool supportTiffImage = false;
            public bool supportHTML = false;
            public bool supportText = false;
            public bool supportZip = false;

        }
    }
}
