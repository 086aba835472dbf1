/*
 * Builds a read-only properties dialog for the document named by the docID request value. On load
 * it localizes every label, then asks the service layer which of two sections the user may see. It
 * fills the document fields and an HTML string of page rows from a lazily created
 * OBDocumentProperties, and fetches retention status as JSON. The document, revision and file-type
 * IDs are read from the query string or form and cached. The first read of Properties uses them
 * with the session's sessionID to make one property request, and every value built afterward
 * shares that single response.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Meldanix.Applications.Web;
using Meldanix.Controls.Web.EmbeddedPageProvider.Pages;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services.Client;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    /// <summary>
    /// Summary description for DocumentProperties
    /// </summary>
    public class DocumentProperties : WebClientBase
    {
        public Table PageTable;
        public Table DocumentTable;

        /// <summary>
        /// Default-constructed so the retention result is never null before GetRetentionStatus
        /// runs; without retention rights this default instance is the one left in place.
        /// </summary>
        protected Meldanix.Common.Core.DocumentRetentionResult result = new Meldanix.Common.Core.DocumentRetentionResult();

        protected bool fromOLEMenu = false;
        protected bool propertiesRights = true;
        protected bool retentionRights = true;
        protected bool openAsDialog = false;

        protected string strRcDocument = String.Empty;
        protected string strRcDocumentRetention = String.Empty;
        protected string strRcClose = String.Empty;
        protected string strRcCannotSet = String.Empty;
        protected string strRcDocRetentionNotConfigured = String.Empty;
        protected string strRcDocRetentionPermanentConfigured = String.Empty;
        protected string strRcDocRetentionDestroyedDate = String.Empty;
        protected string iconPath = String.Empty;
        protected string strRcPages = String.Empty;
        protected string strPageRows = String.Empty;

        protected string strRcDocumentName = String.Empty;
        protected string strRcDocumentID = String.Empty;
        protected string strRcBatchNumber = String.Empty;
        protected string strRcDocumentDate = String.Empty;
        protected string strRcDateStored = String.Empty;
        protected string strRcTimeStored = String.Empty;
        protected string strRcDocumentTypeNumber = String.Empty;
        protected string strRcDocumentTypeName = String.Empty;
        protected string strRcDocumentStatus = String.Empty;
        protected string strRcDocumentTypeRevision = String.Empty;
        protected string strRcRevision = String.Empty;
        protected string strRcCreatedBy = String.Empty;
        protected string strRcSecurityValue = String.Empty;

        protected string strDocumentNameVal = String.Empty;
        protected string strDocumentIdVal = String.Empty;
        protected string strBatchNumberVal = String.Empty;
        protected string strDocumentDateVal = String.Empty;
        protected string strDateStoredVal = String.Empty;
        protected string strTimeStoredVal = String.Empty;
        protected string strDocumentTypeNumberVal = String.Empty;
        protected string strDocumentTypeNameVal = String.Empty;
        protected string strDocumentStatusVal = String.Empty;
        protected string strDocumentTypeRevisionVal = String.Empty;
        protected string strRevisionVal = String.Empty;
        protected string strCreatedByVal = String.Empty;
        protected string strSecurityValueVal = String.Empty;

        protected string strRcPage = String.Empty;
        protected string strRcDiskGroup = String.Empty;
        protected string strRcVolume = String.Empty;
        protected string strRcNumPages = String.Empty;
        protected string strRcNumLines = String.Empty;
        protected string strRcFileFormat = String.Empty;
        protected string strRcItemOffset = String.Empty;
        protected string strRcItemSize = String.Empty;
        protected string strRcFilePath = String.Empty;

        /// <summary>
        /// These per-page values are overwritten on each pass of AddPageTableValues, so afterward
        /// they hold only the last page's values, or String.Empty when there are no pages.
        /// </summary>
        protected string strPageVal = String.Empty;
        protected string strDiskGroupVal = String.Empty;
        protected string strVolumeVal = String.Empty;
        protected string strNumPagesVal = String.Empty;
        protected string strNumLinesVal = String.Empty;
        protected string strFileFormatVal = String.Empty;
        protected string strItemOffsetVal = String.Empty;
        protected string strItemSizeVal = String.Empty;
        protected string strFilePathVal = String.Empty;

        protected string strRcDispositionDate = String.Empty;
        protected string strRcRetentionType = String.Empty;
        protected string strRcRetentionPeriod = String.Empty;
        protected string strRcDateOption = String.Empty;
        protected string strRcDocumentOnHold = String.Empty;
        protected string strRcYes = String.Empty;
        protected string strRcNo = String.Empty;

        /// <summary>
        /// Null means the title has not been built yet; GetPageTitle fills it once, including when
        /// it falls back to the fixed text.
        /// </summary>
        private string _pageTitle = null;

        private OBDocumentProperties _properties = null;

        /// <summary>
        /// -1 marks "not read yet"; while the field is still -1, each access of DocumentId reads
        /// the request again.
        /// </summary>
        private long _documentId = -1;


        private long _revisionId = -1;


        private long _fileTypeId = -1;

        #region Event Handlers
        /// <summary>
        /// Page_Load event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            IsDialog = true;
            
            // Only the presence of the parameter matters, so any value, even "false", sets the
            // flag.
            if (MeldanixWebUtility.QueryStringOrForm(Request, "fromOLEMenu") != null)
            {
                fromOLEMenu = true;
            }

            string sOnlyProp = MeldanixWebUtility.QueryStringOrForm(Request, "openAsDialog");
            if (sOnlyProp != null)
            {
                // Convert.ToBoolean accepts "true" or "false" in any letter case; any other text
                // throws FormatException and ends the load.
                openAsDialog = Convert.ToBoolean(sOnlyProp);
            }

                // Localize our strings
            LocalizeStrings();

            //Determine if user has rights to view DocumentProperties. Default to true
            IRequest secureRequest = Soa.CreateRequest("ONBASE\\CLIENT", "ContextMenuActions\\DocumentPropertyPrivileges");
            // One privilege request answers both sections, and its two values replace the true
            // field initializers on every load.
            IResponse secureResponse = Soa.ExecuteRequest(secureRequest);
            propertiesRights = Convert.ToBoolean(secureResponse.Parameters.Values["DocumentInformation"]);


            //Determine if user has rights to view DocRetention. Default to  true
            retentionRights = Convert.ToBoolean(secureResponse.Parameters.Values["RetentionProperties"]);

            /************if the user has rights to view them***************/

            //retrieve Document Properties
            if (propertiesRights)
            {
                // The first touch of Properties here sends the document-property request;
                // AddPageTableValues then reuses the cached object instead of asking again.
                AddDocumentTableValues();

                AddPageTableValues();
            }

            //determine if user has rights to view DocRetention
            if (retentionRights)
            {
                // Skipped without retention rights, which leaves result at its default instance
                // and strRcDocRetentionDestroyedDate empty.
                GetRetentionStatus();
            }
        }

        #endregion

        /// <summary>
        /// Section containing localized strings
        /// </summary>
        #region Strings

        /// <summary>
        /// Apply the current culture to all of our strings
        /// </summary>
        private void LocalizeStrings()
        {
            // Labels are localized before the rights check, so they are filled even when both
            // sections are hidden.
            strRcClose = Localize("STR_RC_CLOSE");
            strRcDocument = Localize("STR_RC_DOCUMENT");
            strRcDocumentRetention = Localize("STR_RC_DOCUMENTRETENTION");
            strRcPages = Localize("STR_RC_PAGES");

            strRcDispositionDate = Localize("STR_RC_DISPOSITIONDATE");
            strRcRetentionType = Localize("STR_RC_RETENTION_TYPE");
            strRcRetentionPeriod = Localize("STR_RC_RETENTION_PERIOD");
            strRcDateOption = Localize("STR_RC_DATEOPTION");
            strRcDocumentOnHold = Localize("STR_RC_DOCUMENTONHOLD");
            strRcYes = Localize("STR_RC_YES");
            strRcNo = Localize("STR_RC_NO");

            strRcDocumentName = Localize("STR_RC_DOCUMENTNAME");
            strRcDocumentID = Localize("STR_RC_DOCUMENTID");
            strRcBatchNumber = Localize("STR_RC_BATCHNUMBER2");
            strRcDocumentDate = Localize("STR_RC_DOCUMENTDATE");
            strRcDateStored = Localize("STR_RC_DATESTORED");
            strRcTimeStored = Localize("STR_RC_TIMESTORED");
            strRcDocumentTypeNumber = Localize("STR_RC_DOCUMENTTYPENUMBER");
            strRcDocumentTypeName = Localize("STR_RC_DOCUMENTTYPENAME");
            strRcDocumentStatus = Localize("STR_RC_DOCUMENTSTATUS");
            strRcDocumentTypeRevision = Localize("STR_RC_DOCUMENTTYPEREVISION");
            strRcRevision = Localize("STR_RC_REVISION_STAMP_TEXT2");
            strRcCreatedBy = Localize("STR_RC_CREATEDBY");
            strRcSecurityValue = Localize("STR_RC_SECURITYVALUE");

            strRcPage = Localize("STR_RC_PAGE");
            strRcDiskGroup = Localize("STR_RC_DISKGROUP");
            strRcVolume = Localize("STR_RC_VOLUME");
            strRcNumPages = Localize("STR_RC_NUMBEROFPAGES");
            strRcNumLines = Localize("STR_RC_NUMBEROFLINES");
            strRcFileFormat = Localize("STR_RC_FILEFORMAT");
            strRcItemOffset = Localize("STR_RC_ITEMOFFSET");
            strRcItemSize = Localize("STR_RC_ITEMSIZE");
            strRcFilePath = Localize("STR_RC_FILEPATH");

            strRcDocRetentionNotConfigured = Localize("STR_RC_DOCRETENTION_NOTCONFIGURED");
            strRcDocRetentionPermanentConfigured = Localize("STR_RC_DOCRETENTION_PERMANENTCONFIGURED");
        }

        #endregion

        /// <summary>
        /// Each value goes through digit substitution first; free text and IDs are then
        /// HTML-encoded, and text that may run right-to-left gets RTL markers last, outside the
        /// encoding. Batch, status, revision and security values are only digit-substituted.
        /// </summary>
        private void AddDocumentTableValues()
        {
            strDocumentNameVal = Meldanix.Common.DateTimeFormatUtility.AddRTLUnicodeMarkers(HttpUtility.HtmlEncode(Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(this.Properties.DocumentName)), true);
            strDocumentIdVal = HttpUtility.HtmlEncode(Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(DocumentId.ToString()));
            strBatchNumberVal = Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(this.Properties.BatchId.ToString());
            // ToShortDateString and ToShortTimeString use the current culture's short patterns
            // before digits are substituted.
            strDocumentDateVal = Meldanix.Common.DateTimeFormatUtility.AddRTLUnicodeMarkers(Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(this.Properties.DocumentDate.ToShortDateString()), true);
            strDateStoredVal = Meldanix.Common.DateTimeFormatUtility.AddRTLUnicodeMarkers(Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(this.Properties.ArchivalDate.ToShortDateString()), true);
            strTimeStoredVal = Meldanix.Common.DateTimeFormatUtility.AddRTLUnicodeMarkers(Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(this.Properties.ArchivalDate.ToShortTimeString()), true);
            strDocumentTypeNumberVal = HttpUtility.HtmlEncode(Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(this.Properties.TypeId.ToString()));
            strDocumentTypeNameVal = Meldanix.Common.DateTimeFormatUtility.AddRTLUnicodeMarkers(HttpUtility.HtmlEncode(Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(this.Properties.TypeName)), true);
            strDocumentStatusVal = Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(this.Properties.Status.ToString());
            strDocumentTypeRevisionVal = Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(this.Properties.DocumentTypeRevision.ToString());
            strRevisionVal = Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(this.Properties.Revision.ToString());
            strCreatedByVal = HttpUtility.HtmlEncode(this.Properties.Creator);
            strSecurityValueVal = Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(this.Properties.SecurityValue.ToString());

            // IconId is 0 when the document has no icon and also when the property is missing or
            // unparsable, so iconPath stays empty then. With IconId 12 the path becomes the
            // virtual root followed by /ImageHandler.ashx?type=DocumentType&id=12.
            if (this.Properties.IconId != 0)
            {
                iconPath = string.Format("{0}/ImageHandler.ashx?type=DocumentType&id={1}", WebConfiguration.VirtualRoot, this.Properties.IconId );
            }
        }

        /// <summary>
        /// Turns each page element into one HTML table row and joins the rows into strPageRows in
        /// page order.
        /// </summary>
        private void AddPageTableValues()
        {

            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // With an empty page list the loop never runs and strPageRows becomes an empty string.
            for (int i = 0; i < this.Properties.PageProperties.Count; i++)
            {
                OBPageProperties page = (OBPageProperties)this.Properties.PageProperties[i];

                // Number is the zero-based position of the page element, so the first row shows 0
                // after digit substitution.
                strPageVal = Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(page.Number.ToString());
                strDiskGroupVal = Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(page.DiskGroup.ToString());
                strVolumeVal = Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(page.Platter.ToString());
                strNumPagesVal = Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(page.PageCount.ToString());
                strNumLinesVal = Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(page.LineCount.ToString());
                strFileFormatVal = Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(page.FileFormat.ToString());
                strItemOffsetVal = Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(page.Offset.ToString());
                strItemSizeVal = Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(page.Size.ToString());
                strFilePathVal = Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(page.Path);

                // Each row has nine cells in this fixed order: page, disk group, volume, page
                // count, line count, file format, offset, size, path.
                builder.Append("<tr>");
                builder.AppendFormat("<td>{0}</td>", strPageVal);
                builder.AppendFormat("<td>{0}</td>", strDiskGroupVal);
                builder.AppendFormat("<td>{0}</td>", strVolumeVal);
                builder.AppendFormat("<td>{0}</td>", strNumPagesVal);
                builder.AppendFormat("<td>{0}</td>", strNumLinesVal);
                builder.AppendFormat("<td>{0}</td>", strFileFormatVal);
                builder.AppendFormat("<td>{0}</td>", strItemOffsetVal);
                builder.AppendFormat("<td>{0}</td>", strItemSizeVal);
                builder.AppendFormat("<td>{0}</td>", strFilePathVal);
                builder.Append("</tr>");
            }
            strPageRows = builder.ToString();

        }

        /// <summary>
        /// Asks the service layer for the retention status of this document, replaces result with
        /// the deserialized contract, and builds the destroyed-date message from it.
        /// </summary>
        private void GetRetentionStatus()
        {
            IRequest drRequest = Soa.CreateRequest("ONBASE\\CLIENT", "ContextMenuActions\\DocRetentionStatus");
            drRequest.AddParameter("DocID", DocumentId);
            IResponse drResponse = Soa.ExecuteRequest(drRequest);
            // The status arrives as a JSON string in ResultContract, and Json.NET maps it onto
            // DocumentRetentionResult.
            string resultContract = Convert.ToString(drResponse.Parameters.Values["ResultContract"]);

            result = Newtonsoft.Json.JsonConvert.DeserializeObject<Meldanix.Common.Core.DocumentRetentionResult>(resultContract);

            // The destroyed date is formatted as a short date, digit-substituted, HTML-encoded and
            // wrapped in RTL markers, and then passed as the argument of the localized template.
            this.strRcDocRetentionDestroyedDate = Localize("STR_RC_DOCRETENTION_DESTROYEDDATE", Meldanix.Common.DateTimeFormatUtility.AddRTLUnicodeMarkers(HttpUtility.HtmlEncode(Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(result.DestroyedDate.ToShortDateString()))));
        }

        /// <summary>
        /// Builds the localized title once and caches it in _pageTitle.
        /// </summary>
        public string GetPageTitle()
        {
            if (_pageTitle == null)
            {
                try
                {
                    // The localized prefix and the document ID are joined by one space; for
                    // document 1234 the result is the prefix, a space, then 1234 with digits
                    // substituted.
                    _pageTitle = string.Format("{0} {1}", Localize("STR_RC_DOCUMENTINFORMATIONFORDOCUMENTHANDLE", EscapeType.None), Meldanix.Common.DateTimeFormatUtility.PerformDigitSubstitution(this.DocumentId.ToString()));
                }
                catch
                {
                    // Any exception from localization, digit substitution or reading DocumentId
                    // gives this fixed text, which is cached like a normal title.
                    _pageTitle = "Document Information";
                }
            }
            return _pageTitle;
        }

        /// <summary>
        /// Returns an instance of the OBDocumentProperties class for the document specified by the 
        /// current page URL.
        /// </summary>
        public OBDocumentProperties Properties
        {
            get
            {
                // Created only once per page instance; every later access returns the same object
                // and its cached values.
                if (_properties == null)
                {
                    // With DocumentId 0 no object is made and null is returned, so the check runs
                    // again on the next access. A value of -1, left when docID is absent, still
                    // passes this test.
                    if (DocumentId != 0)
                    {
                        // Needs Session["sessionID"]; the session ID, revision and file type are
                        // all passed through to the property request.
                        _properties = new OBDocumentProperties(DocumentId, RevisionId, FileTypeId, Session["sessionID"].ToString());
                    }
                }
                return _properties;
            }
        }

        public long DocumentId
        {
            get
            {
                if (_documentId == -1)
                {
                    // Parsing uses Convert.ToInt64, so a non-numeric docID throws; a parsed value
                    // of -1 is indistinguishable from "not read" and is read again next time.
                    string stringId = Convert.ToString(MeldanixWebUtility.QueryStringOrForm(Request, "docID"));

                    if (stringId != null)
                    {
                        _documentId = Convert.ToInt64(stringId);
                    }
                }
                return _documentId;
            }
        }


        public long RevisionId
        {
            get
            {
                if (_revisionId == -1)
                {
                    string stringId = Convert.ToString(MeldanixWebUtility.QueryStringOrForm(Request, "revisionID"));

                    // A missing or empty revisionID leaves -1, and OBDocumentProperties then
                    // leaves revisionID out of its request.
                    if ((stringId != null) && (stringId != ""))
                    {
                        _revisionId = Convert.ToInt64(stringId);
                    }
                }
                return _revisionId;
            }
        }


        public long FileTypeId
        {
            get
            {
                if (_fileTypeId == -1)
                {
                    string stringId = Convert.ToString(MeldanixWebUtility.QueryStringOrForm(Request, "fileTypeID"));

                    // As with RevisionId, a missing or empty value keeps -1, so no fileTypeID is
                    // sent to the service.
                    if ((stringId != null) && (stringId != ""))
                    {
                        _fileTypeId = Convert.ToInt64(stringId);
                    }
                }
                return _fileTypeId;
            }
        }

        #region Web Form Designer generated code

        /// <summary>
        /// OnPreInit event handler
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreInit(EventArgs e)
        {
            // Set before base.OnPreInit runs, so the base class's pre-init handling already sees
            // the local handling mode.
            InvalidAppServerSessionMode = InvalidAppServerSessionBehavior.HandleLocally;
            base.OnPreInit(e);
        }


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs first so Page_Load is attached to Load before the base
            // initialization continues.
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
