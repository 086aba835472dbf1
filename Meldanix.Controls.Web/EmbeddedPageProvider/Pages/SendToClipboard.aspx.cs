/*
 * Serves the copy-to-clipboard dialog for one document. Page_Load loads the dialog script,
 * localizes captions and copies documentID, pageID and contextLocation from the posted form into
 * ViewState. It then asks the app server through Soa whether the document may be saved to file,
 * and without that right it writes the localized error and ends the response. On the first request
 * SetupFileOptions fetches the document model, stores its file type, display type, extension and
 * page count in ViewState, and fills the content drop-down with the formats that display type
 * allows. Postbacks only restore the chosen content from a hidden field.
 */
using Meldanix.Applications.Web;
using Meldanix.Controls.Web.EmbeddedPageProvider.Resources;
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Meldanix.Types;
using DisplayType = Meldanix.Controls.Web.GenericViewer.DisplayType;
using FileTypes = Meldanix.Controls.Web.GenericViewer.FileTypes;
using GenericViewerDocumentModel = Meldanix.Applications.Web.Controls.GenericViewer.Models.DocumentModel;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    /// <summary>
    /// Provides a dialog for the Copy to Clipboard context menu command. Allows the user to select document content and range.
    /// </summary>
    /// <version>  4.6.0 </version>
    public class SendToClipboard : WebClientBase
    {
        /// <summary>
        /// Controls declared in the markup. hdnContent carries the chosen content value back on
        /// postback.
        /// </summary>
        protected HtmlForm frmSaveToFile;
        protected HtmlSelect selectContent;
        protected HtmlInputText txtPageRange;
        protected HtmlInputHidden hdnContent;
        protected HtmlInputHidden hdnRadioOption;
        protected HtmlInputHidden hdnClose;

        /// <summary>
        /// Captions for the markup, filled by TranslateStrings on every load, postbacks included.
        /// </summary>
        protected string strRcCopyToClipboard = string.Empty;
        protected string strRcContentType = string.Empty;
        protected string strRcAll = string.Empty;
        protected string strRcCurrentPage = string.Empty;
        protected string strRcPages = string.Empty;
        protected string strRcErrorCopyPrivilegeMissing = string.Empty;
        protected string strRcPageRange = string.Empty;
        protected string strRcClose = string.Empty;
        protected string strRcInvalidPageRange = string.Empty;
        protected string strRcOk = string.Empty;
        protected string strRcCancel = string.Empty;
        protected string strRcOriginalFormat = string.Empty;
        protected string strRcRenderedFormat = string.Empty;
        protected string strRcImage = string.Empty;
        protected string strRcText = string.Empty;
        protected string strRcCopySuccess = string.Empty;
        protected string strRcCopyError = string.Empty;
        protected string strRcCopyPrompt = string.Empty;

        protected bool copySuccess = false;

        /// <summary>
        /// Gets the contextLocation passed in on the request.
        /// </summary>
        protected string ContextLocation
        {
            // Returns an empty string when nothing is stored, so callers can test it with
            // string.IsNullOrEmpty.
            get
            {
                var cl = string.Empty;
                if (ViewState["Context"] != null)
                {
                    cl = ViewState["Context"].ToString();
                }
                return cl;
            }
            set
            {
                ViewState["Context"] = value;
            }
        }

        protected string DocumentID
        {
            get
            {
                // Calls ToString on the ViewState entry directly, so GetRequestParams must have
                // stored a documentID before anything reads this.
                return ViewState["DocumentID"].ToString();
            }
            set
            {
                ViewState["DocumentID"] = value;
            }
        }

        /// <summary>
        /// Reads a positive ViewState value, or else the posted fileTypeID. A positive result is
        /// written back to ViewState so later reads and postbacks reuse it. When neither source has
        /// a positive number the result is 0, and GetDocumentProperties then omits FileTypeId from
        /// its request.
        /// </summary>
        protected long FileTypeID
        {
            get
            {
                long fileTypeId = GetViewStateOrFormValue("fileTypeID");
                if (fileTypeId > 0)
                {
                    FileTypeID = fileTypeId;
                }
                return fileTypeId;
            }
            set
            {
                ViewState["fileTypeID"] = value;
            }
        }

        protected long DisplayTypeId
        {
            get
            {
                // Returns 0 until GetDocumentProperties stores the model's display type. The
                // stored long is parsed back from its string form.
                return ViewState["DisplayTypeId"] != null ? long.Parse(ViewState["DisplayTypeId"].ToString()) : 0;
            }
            set
            {
                ViewState["DisplayTypeId"] = value;
            }
        }

        protected long RevisionId
        {
            get
            {
                // Uses -1 as the missing value so that revision 0 still counts as known and is
                // stored back. GetViewStateOrFormValue only accepts ViewState values above 0, so a
                // stored 0 makes it look at the form again on each read.
                long revisionId = GetViewStateOrFormValue("revisionID", -1);
                if (revisionId >= 0)
                {
                    RevisionId = revisionId;
                }
                return revisionId;
            }
            set
            {
                ViewState["revisionID"] = value;
            }
        }

        protected string NativeExtension
        {
            get
            {
                // Set by GetDocumentProperties. The getter does not check for a missing entry.
                return ViewState["NativeExtension"].ToString();
            }
            set
            {
                ViewState["NativeExtension"] = value;
            }
        }

        protected long PageID
        {
            get
            {
                // Convert.ToInt64 turns a missing entry into 0.
                return Convert.ToInt64(ViewState["PageID"]);
            }
            set
            {
                ViewState["PageID"] = value;
            }
        }

        protected long PageCount
        {
            get
            {
                // Stays 0 until GetDocumentProperties stores the model's page count.
                return Convert.ToInt64(ViewState["PageCount"]);
            }
            set
            {
                ViewState["PageCount"] = value;
            }
        }

        protected bool IsIE
        {
            get
            {
                // Checked by PopulateDropDown to leave the image option out for IE.
                return System.Web.HttpContext.Current.Request.GetBrowserType() == BrowserType.IE;
            }
        }

        /// <summary>
        /// Resolved once, when the page object is constructed, from the current HTTP context.
        /// </summary>
        private Meldanix.Applications.Web.EmbeddedResourceProvider.EmbeddedResourceManager _embeddedResourceManager = Meldanix.Applications.Web.EmbeddedResourceProvider.EmbeddedResourceManager.GetEmbeddedResourceManager(System.Web.HttpContext.Current);

        public static class SendToClipboardUtility
        {
            public static bool CanCopyAsNativeFormat(DisplayType displayTypeName, FileTypes fileTypeName)
            {
                // True when the display type is 0, Image, Text, PclSelfContain or one of the
                // listed PCL types. For example, DisplayType.Image gives true, and any display
                // type outside that set gives false.
                return !(displayTypeName != 0 && displayTypeName != DisplayType.Image && displayTypeName != DisplayType.Text
                    && displayTypeName != DisplayType.HPPcl && displayTypeName != DisplayType.HPPcl2 && displayTypeName != DisplayType.PclDictionary
                    && displayTypeName != DisplayType.PclFullSize && displayTypeName != DisplayType.PclOld && displayTypeName != DisplayType.PCLFilter) || displayTypeName == DisplayType.PclSelfContain;
            }

            public static bool CanCopyAsTiffImage(DisplayType displayTypeName, FileTypes fileTypeName)
            {
                // Only the Text and Image display types allow a TIFF copy.
                return displayTypeName == DisplayType.Text || displayTypeName == DisplayType.Image;
            }

            public static bool CanCopyAsText(DisplayType displayTypeName, FileTypes fileTypeName)
            {
                return displayTypeName == DisplayType.Text;
            }
        }

        /// <summary>
        /// Flags computed once in SetupFileOptions and read by PopulateDropDown.
        /// </summary>
        public class SendToClipboardOptions
        {
            public bool supportNativeFormat;
            public bool supportTiffImage;
            public bool supportText;
        }

        /// <summary>
        /// Handles when the page loads.
        /// </summary>
        /// <param name="sender">The sender of the method call</param>
        /// <param name="e">The event arguments</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // An InvalidAppServerSessionException is caught and dropped here. OnPreInit sets
            // InvalidAppServerSessionMode to CloseWindow for this page.
            try
            {
                this.IsDialog = true;
                Resources.EmbeddedResources.AddCopyToClipboard(_embeddedResourceManager);
                // Localized before the privilege check because the denial path writes
                // strRcErrorCopyPrivilegeMissing.
                TranslateStrings();
                // Must run before CheckPrivileges, which sends DocumentID.
                GetRequestParams();
                bool previleges = CheckPrivileges();
                if (previleges)
                {
                    if (!Page.IsPostBack)
                    {
                        SetupFileOptions();
                    }
                    else
                    {
                        // Restores the user's choice from the hidden field,
                        // HTML-attribute-encoded.
                        selectContent.Value = System.Web.HttpUtility.HtmlAttributeEncode(hdnContent.Value);
                    }
                }
                else
                {
                    Response.Write(strRcErrorCopyPrivilegeMissing);
                    // Ends the request at once, so the dialog markup is not rendered after the
                    // error text.
                    Response.End();
                }
            }
            catch (Applications.Web.SOA.InvalidAppServerSessionException)
            {
            }
        }

        private void GetRequestParams()
        {
            // Each value is copied only when it is posted, so a postback without these fields
            // keeps the ViewState values from the first request.
            if (Request.Form["contextLocation"] != null)
            {
                ContextLocation = Request.Form["contextLocation"];
            }
            if (Request.Form["documentID"] != null)
            {
                DocumentID = Request.Form["documentID"];
            }

            if (Request.Form["pageID"] != null)
            {
                // Convert.ToInt64 throws FormatException for a non-numeric pageID.
                PageID = Convert.ToInt64(Request.Form["pageID"]);
            }
        }

        private bool CheckPrivileges()
        {
            bool rights = false;
            // The copy dialog is gated on the document's save-to-file right, returned by the app
            // server.
            var request = MeldanixBasePage.Soa.CreateRequest("OnBase\\Client", "ContextMenuActions\\CheckSaveToFileRights");
            request.AddParameter("documentID", DocumentID);
            var response = MeldanixBasePage.Soa.ExecuteRequest(request);
            rights = Convert.ToBoolean(response.Parameters.Values["hasSaveToFileRights"]);
            return rights;
        }

        private void SetupFileOptions()
        {
            // Must run first: it overwrites FileTypeID and DisplayTypeId with the model's values,
            // which the checks below read.
            GetDocumentProperties();

            // The default range covers every page. For example, PageCount 12 gives 1-12.
            txtPageRange.Value = "1-" + PageCount;

            var displayType = (DisplayType)DisplayTypeId;
            var fileType = (FileTypes)FileTypeID;
            var sendToClipboardOptions = new SendToClipboardOptions()
            {
                supportNativeFormat = SendToClipboardUtility.CanCopyAsNativeFormat(displayType, fileType),
                supportTiffImage = SendToClipboardUtility.CanCopyAsTiffImage(displayType, fileType),
                supportText = SendToClipboardUtility.CanCopyAsText(displayType, fileType),
            };

            PopulateDropDown(sendToClipboardOptions);
        }

        private void PopulateDropDown(SendToClipboardOptions sendToClipboardOptions)
        {
            // Items are added in the fixed order native, tiff, text. For example, an Image display
            // type gives native and tiff on other browsers but only native on IE.
            if (sendToClipboardOptions.supportNativeFormat)
            {
                var natvieVersion = new ListItem(strRcOriginalFormat, "native");
                selectContent.Items.Add(natvieVersion);
            }
            if (sendToClipboardOptions.supportTiffImage && !IsIE)
            {
                var tiffImage = new ListItem(strRcImage, "tiff");
                selectContent.Items.Add(tiffImage);
            }
            if (sendToClipboardOptions.supportText)
            {
                var textVersion = new ListItem(strRcText, "text");
                selectContent.Items.Add(textVersion);
            }
        }

        private void GetDocumentProperties()
        {
            var request = MeldanixBasePage.Soa.CreateRequest("GenericViewer", "GenericViewer\\GetDocumentModel");
            // Optional parameters are sent only when known: context when non-empty, file type when
            // positive, revision when 0 or more.
            if (!string.IsNullOrEmpty(ContextLocation))
            {
                request.AddParameter("Context", ContextLocation);
            }

            if (FileTypeID > 0)
            {
                request.AddParameter("FileTypeId", FileTypeID);
            }

            if (RevisionId >= 0)
            {
                request.AddParameter("RevisionId", RevisionId);
            }

            request.AddParameter("DocumentHandle", DocumentID);

            var response = MeldanixBasePage.Soa.ExecuteRequest(request);
            var model = GenericViewerDocumentModel.Deserialize(response.Parameters.AccessElement("DocumentModel"));

            // The model's values replace any posted ones in ViewState for later postbacks.
            FileTypeID = model.FileTypeId;
            DisplayTypeId = model.DisplayTypeId;
            NativeExtension = model.FileExtension;

            // Workaround to poor mime-type implementation
            // (ie. It is erroring on the side of generic mimeTypes such as text/plain instead of text/xml).
            if (model.MimeType.Equals("text/plain"))
            {
                NativeExtension = "txt";
            }

            PageCount = model.PageCount;
        }

        /// <summary>
        /// Prefers a positive ViewState value. Otherwise it parses the posted field, falling back
        /// to defaultValue when the field is missing, empty or not a number. For example, an empty
        /// ViewState with fileTypeID=42 gives 42, and a ViewState value of 7 gives 7 whatever was
        /// posted. An empty ViewState with revisionID=abc and default -1 gives -1.
        /// </summary>
        private long GetViewStateOrFormValue(string key, long defaultValue = 0)
        {
            //Try viewstate
            var outputValue = defaultValue;
            var viewStateValue = defaultValue;
            if (ViewState[key] != null)
            {
                // A ViewState entry that does not parse counts as missing.
                if (!long.TryParse(ViewState[key].ToString(), out viewStateValue))
                {
                    viewStateValue = defaultValue;
                }
            }

            /* Intent: If ViewState value is null or 0 => try form value */
            if (viewStateValue <= 0)
            {
                //Try form value
                var formValue = Request.Form[key];
                if (StringUtils.IsNotNullOrEmpty(formValue))
                {
                    if (!long.TryParse(formValue, out outputValue))
                    {
                        outputValue = defaultValue;
                    }
                }
            }
            else
            {
                outputValue = viewStateValue;
            }

            return outputValue;
        }

        /// <summary>
        /// Gets the strings from resource file and populates them with client ids.
        /// </summary>
        private void TranslateStrings()
        {
            // Captions without an EscapeType use Localize's default. The three format captions use
            // EscapeType.None because they become ListItem text.
            strRcCopyToClipboard = Localize("STR_RC_COPYTOCLIPBOARD");
            strRcCopySuccess = Localize("STR_COPYSUCCESS");
            strRcContentType = Localize("STR_RC_CONTENTTYPE");
            strRcPageRange = Localize("STR_RC_PAGERANGE");
            strRcAll = Localize("STR_RC_ALL");
            strRcCurrentPage = Localize("STR_RC_CURRENTPAGE");
            strRcPages = Localize("STR_RC_PAGES");
            strRcOk = Localize("STR_RC_OK");
            strRcCancel = Localize("STR_RC_CANCEL");
            strRcErrorCopyPrivilegeMissing = Localize("STR_RC_INSUFFICIENTPRIVILEGESFORCOPYTOCLIPBOARD");
            strRcOriginalFormat = Localize("STR_RC_SAVEASORIGINALFILEFORMAT", EscapeType.None);
            strRcImage = Localize("STR_RC_SAVEASIMAGEFILEFORMAT", EscapeType.None);
            strRcText = Localize("STR_RC_SAVEASTEXTFILEFORMAT", EscapeType.None);
            //escapeJsMessageString used to correctly escape the bracket character
            strRcInvalidPageRange = Localize("STR_RC_INVALIDPAGERANGE", EscapeType.EscapeJsMessageString);
            strRcClose = Localize("STR_RC_CLOSE", EscapeType.EscapeJsMessageString);
            strRcCopyError = Localize("STR_RC_COPYFAILURE");
            strRcCopyPrompt = Localize("STR_RC_COPYCLIPBOARDPROMPT");
        }

        /// <summary>
        /// Occurs when the page object is initialized.
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected override void OnPreInit(EventArgs e)
        {
            // Set before base.OnPreInit runs.
            this.InvalidAppServerSessionMode = InvalidAppServerSessionBehavior.CloseWindow;
            base.OnPreInit(e);
        }
    }
}
