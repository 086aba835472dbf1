/*
 * Drives a dialog where the user picks an existing document and chooses how a newly imported file
 * is saved against it: as a revision, an appended revision, appended pages, a rendition or a new
 * document. The properties read their settings from the query string once and cache them in view
 * state, so the settings survive postbacks. On first load, Page_Load fills the list box. It uses a
 * single entry when an eform ID is given, and otherwise parent documents fetched by a service
 * request. When the selected document changes, a second service request returns its file types,
 * lock state and rights, and the handler enables or disables each radio option from them.
 * LocalizeStrings must run before GetInitValues, which reuses the date it computes.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Types;
using Meldanix.Common;
using System.Web;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    /// <summary>
    /// Each request builds a new instance, so the plain fields below go back to their initial
    /// values, while the properties read back what view state carried over.
    /// </summary>
    public class DocumentRevisionDlg : WebClientBase
    {
        #region Controls

        /// <summary>
        /// Server controls bound by ID from the page markup; InitializeComponent relies on
        /// parentDocListBox already being assigned when OnInit runs.
        /// </summary>
        protected HtmlForm frmRevision;
        protected ListBox parentDocListBox;
        /// <summary>
        /// Each radio button is paired with the label declared after it; the selection handler
        /// disables both together so the label turns gray as well.
        /// </summary>
        protected HtmlInputRadioButton radioSaveAsRevision;
        protected HtmlGenericControl lblSaveAsRevision;
        protected HtmlInputRadioButton radioAppendRevision;
        protected HtmlGenericControl lblAppendRevision;
        protected HtmlInputRadioButton radioAppendPages;
        protected HtmlGenericControl lblAppendPages;
        protected HtmlInputRadioButton radioSaveAsRendition;
        protected HtmlGenericControl lblSaveAsRendition;
        protected HtmlInputRadioButton radioSaveAsNewDocument;
        protected HtmlGenericControl lblSaveAsNewDocument;

        #endregion

        #region Resource Strings

         /// <summary>
         /// Filled by LocalizeStrings on every request; they start empty so no field is null if
         /// Page_Load fails before localizing.
         /// </summary>
         protected string strRcSelectOriginalDoc = string.Empty;
         protected string strRcExistingDoc = string.Empty;
         protected string strRcComment = string.Empty;
         protected string strRcUserName = string.Empty;
         protected string strRcDate = string.Empty;
         protected string strRcCommentRequired = string.Empty;
         protected string strExistingDocumentLocked = string.Empty;
         protected string strRcReindexExistingWarning = string.Empty;
         protected string strRcSaveAsRevision = string.Empty;
         protected string strRcAppendRevision = string.Empty;
         protected string strRcAppendPages = string.Empty;
         protected string strRcSaveAsRendition = string.Empty;
         protected string strRcSaveAsNewDoc = string.Empty;
         protected string strRcCancel = string.Empty;
         protected string strRcSave = string.Empty;
         protected string strRcSaveOptions = string.Empty;
         protected string strRcRequired = string.Empty;
         /// <summary>
         /// Stays empty unless the selection handler finds the chosen document locked; it then
         /// holds the localized word in parentheses.
         /// </summary>
         protected string strRcLocked = string.Empty;
         protected string strRcCommentLengthOverLimit = string.Empty;

        #endregion

         /// <summary>
         /// These descriptions are HTML-escaped by Localize and then attribute-encoded, so they can
         /// sit inside an HTML attribute value.
         /// </summary>
         protected string strRcSaveAsRevisionDesc = string.Empty;
         protected string strRcSaveAsRenditionDesc = string.Empty;
         protected string strRcAppendRevisionDesc = string.Empty;
         protected string strRcAppendPagesDesc = string.Empty;
         protected string strRcSaveAsNewDocumentDesc = string.Empty;

        #region Member Variables

         /// <summary>
         /// Copied from ImportUserName by GetInitValues; it is still empty when LocalizeStrings
         /// first formats strRcCreatedByOn.
         /// </summary>
         protected string importUserName = string.Empty;
         /// <summary>
         /// Today's short date with digit substitution and right-to-left markers applied, set in
         /// LocalizeStrings.
         /// </summary>
         protected string importDate = string.Empty;
         protected string strRcCreatedByOn = string.Empty;
         protected string dialogTitle = string.Empty;

         /// <summary>
         /// True when the list box holds at least one document; it is recomputed on every load,
         /// postbacks included.
         /// </summary>
         protected bool hasParentDocs = false;
         /// <summary>
         /// These defaults last only until GetInitValues, which overwrites enableComment,
         /// forceComment and fileTypeID from the properties.
         /// </summary>
         protected bool enableComment = true;
         protected bool forceComment = false;
         protected long fileTypeID = -1;

        #endregion

        #region Properties 

        /// <summary>
        /// The import document's user name
        /// </summary>
        private string ImportUserName
        {
            // Convert.ToString gives an empty string for a missing key, so the name reads empty
            // until FillInOriginalDocs stores it; the eform path never stores it.
            get { return Convert.ToString(ViewState["_importUserName"]);  }
            set { ViewState["_importUserName"] = value; }
        }

        /// <summary>
        /// The string results key for the original document list results
        /// </summary>
        private string DocResultsKey
        {
            get 
            {
                // The query value is copied on first read. If the query string lacks it, null is
                // stored, the check repeats on the next read, and the result is an empty string.
                if(ViewState["_docResultsKey"] == null)
                {
                    ViewState["_docResultsKey"] = Request.QueryString["parentDocResultsKey"];
                }

                return Convert.ToString(ViewState["_docResultsKey"]); 
            }
        }

        /// <summary>
        /// The document id to revise
        /// </summary>
        private long EFormID
        {
            get 
            {
                // A missing or empty query value is cached as 0, which Page_Load treats as no
                // eform, so it falls back to the results key. Text that is not a number makes
                // Convert.ToInt64 throw.
                if(ViewState["eformID"] == null)
                {
                    if(!string.IsNullOrEmpty(Request.QueryString["eformID"]))
                    {
                        ViewState["eformID"] = Convert.ToInt64(Request.QueryString["eformID"]);
                    }
                    else
                    {
                        ViewState["eformID"] = 0;
                    }
                }
                return Convert.ToInt64(ViewState["eformID"]);
            }
        }

        /// <summary>
        /// The document name to revise
        /// </summary>
        private string EFormName
        {
            get
            {
                // A missing name is cached as an empty string, which then becomes the list item's
                // text.
                if (ViewState["docName"] == null)
                {
                    if (!string.IsNullOrEmpty(Request.QueryString["docName"]))
                    {
                        ViewState["docName"] = Request.QueryString["docName"];
                    }
                    else
                    {
                        ViewState["docName"] = string.Empty;
                    }
                }
                return Convert.ToString(ViewState["docName"]);
            }
        }

        /// <summary>
        /// The document id to revise
        /// </summary>
        private long DocumentID
        {
            get 
            {
                // Cached on first read; a missing or empty query value is stored as 0.
                if(ViewState["docID"] == null)
                {
                    if(!string.IsNullOrEmpty(Request.QueryString["docID"]))
                    {
                        ViewState["docID"] = Convert.ToInt64(Request.QueryString["docID"]);
                    }
                    else
                    {
                        ViewState["docID"] = 0;
                    }
                }
                
                return Convert.ToInt64(ViewState["docID"]); 
            }
        }
        
        /// <summary>
        /// Indicates if dialog was opened from new document screen
        /// </summary>
        protected bool FromCreateNewDocument
        {
            
            get
            {
                if (ViewState["fromCreateNewDocument"] == null)
                {
                    // Convert.ToBoolean on a string accepts only true or false in any letter case;
                    // any other text throws.
                    if (!string.IsNullOrEmpty(Request.QueryString["fromCreateNewDocument"]))
                    {
                        ViewState["fromCreateNewDocument"] = Convert.ToBoolean(Request.QueryString["fromCreateNewDocument"]);
                    }
                    else
                    {
                        ViewState["fromCreateNewDocument"] = false;
                    }
                }
                
                return Convert.ToBoolean(ViewState["fromCreateNewDocument"]);
            }
        }


        /// <summary>
        /// The file type value for the document being imported
        /// </summary>
        private long NewDocFileTypeID
        {
            get 
            {
                // When the query value is absent nothing is cached, and Convert.ToInt64(null)
                // yields 0. An absent file type therefore reads as 0 and never passes the
                // selection handler's test against 2.
                if(ViewState["_newDocFileTypeID"] == null)
                {
                    if(!string.IsNullOrEmpty(Request.QueryString["fileTypeId"]))
                    {
                        ViewState["_newDocFileTypeID"] = Convert.ToInt64(Request.QueryString["fileTypeId"]);
                    }
                }
                
                return Convert.ToInt64(ViewState["_newDocFileTypeID"]); 
            }
        }

        private long DocTypeID
        {
            get
            {
                // Same caching as NewDocFileTypeID; the selection handler sends this value only
                // together with a workflow key.
                if (ViewState["_docTypeID"] == null)
                {
                    if (!string.IsNullOrEmpty(Request.QueryString["docTypeID"]))
                    {
                        ViewState["_docTypeID"] = Convert.ToInt64(Request.QueryString["docTypeID"]);
                    }
                }

                return Convert.ToInt64(ViewState["_docTypeID"]);
            }
        }

        /// <summary>
        /// Indicates if the import document can be revised
        /// </summary>
        private bool Revisible
        {
            get 
            {
                // An absent value leaves view state null and reads as false; the query string is
                // checked again on each access until a value is cached.
                if(ViewState["_revisible"] == null)
                {
                    if(!string.IsNullOrEmpty(Request.QueryString["revisible"]))
                    {
                        ViewState["_revisible"] = Convert.ToBoolean(Request.QueryString["revisible"]);
                    }
                }
                
                return Convert.ToBoolean(ViewState["_revisible"]); 
            }
        }

        /// <summary>
        /// Indicates if the import document can be rendered
        /// </summary>
        private bool Renditionable
        {
            get 
            {
                if(ViewState["_renditionable"] == null)
                {
                    if(!string.IsNullOrEmpty(Request.QueryString["renditionable"]))
                    {
                        ViewState["_renditionable"] = Convert.ToBoolean(Request.QueryString["renditionable"]);
                    }
                }
                
                return Convert.ToBoolean(ViewState["_renditionable"]); 
            }
        }

        /// <summary>
        /// Indicates if you must enter a revision comment to save.
        /// </summary>
        private bool ForceComment
        {
            get
            {
                // A non-revisable import caches false outright. A revisable one takes the query
                // value, and when that is absent nothing is cached and the result is false.
                // Example: revisible=true and forceComment=true give true; revisible=false and
                // forceComment=true give false.
                if(ViewState["_forceComment"] == null && Revisible)
                {
                    if(!string.IsNullOrEmpty(Request.QueryString["forceComment"]))
                    {
                        ViewState["_forceComment"] = Convert.ToBoolean(Request.QueryString["forceComment"]);
                    }
                }
                else if(ViewState["_forceComment"] == null && !Revisible)
                {
                    ViewState["_forceComment"] = false;
                }
                return Convert.ToBoolean(ViewState["_forceComment"]);
            }
        }

        /// <summary>
        /// Indicates if you can enter a revision comment to save.
        /// </summary>
        private bool DisableComments
        {
            get
            {
                // Follows the same rules as ForceComment; GetInitValues negates the result into
                // enableComment.
                if(ViewState["_disableComments"] == null && Revisible)
                {
                    if(!string.IsNullOrEmpty(Request.QueryString["disableComments"]))
                    {
                        ViewState["_disableComments"] = Convert.ToBoolean(Request.QueryString["disableComments"]);
                    }
                }
                else if(ViewState["_disableComments"] == null && !Revisible)
                {
                    ViewState["_disableComments"] = false;
                }
                return Convert.ToBoolean(ViewState["_disableComments"]);
            }
        }

        /// <summary>
        /// Indicates if the import document has previous revisions.
        /// </summary>
        protected bool HasPreviousRevisions
        {
            get
            {
                if(ViewState["_previousRevisions"] == null)
                {
                    // The query value counts only when the import is revisable; otherwise false is
                    // cached whatever the query string says.
                    if(Request.QueryString["hasPreviousRevisions"] != null && Revisible)
                    {
                        ViewState["_previousRevisions"] = Convert.ToBoolean(Request.QueryString["hasPreviousRevisions"]);

                    }
                    else
                    {
                        ViewState["_previousRevisions"] = false;
                    }
                }
                return Convert.ToBoolean(ViewState["_previousRevisions"]);
            }
        }

        /// <summary>
        /// Indicates the default option the user has chosen to perform.
        /// </summary>
        protected string DefaultSelection
        {
            get
            {
                if (ViewState["_defaultSelection"] == null)
                {
                    // When absent, the boolean false is cached, so the property returns the text
                    // "False". The selection handler compares it with "revision" ignoring case, so
                    // that case never matches.
                    if (Request.QueryString["defaultSelection"] != null)
                    {
                        ViewState["_defaultSelection"] = Convert.ToString(Request.QueryString["defaultSelection"]);
                    }
                    else
                    {
                        ViewState["_defaultSelection"] = false;
                    }
                }
                return Convert.ToString(ViewState["_defaultSelection"]);

            }
        }
        #endregion

        protected override void OnInit(EventArgs e)
        {
            // Handlers are attached before base.OnInit, so Load is subscribed before the page
            // raises it.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Wires up the page and control event handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new EventHandler(Page_Load);
            parentDocListBox.SelectedIndexChanged += new EventHandler(parentDocListBox_SelectedIndexChanged);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Runs on every request, postbacks included, after the base pre-render work.
            EmbedScriptResource(ResourceType.WebClient);
        }

        /// <summary>
        /// Handles the Page Loaded event.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any failure, such as a failed service call or a bad query value, is written by
            // ErrorViewerWriter instead of stopping the page.
            try
            {
                //load localized strings
                LocalizeStrings();

                // The list is bound only on first load. Postbacks keep the items from view state,
                // so the selected value survives and the selection handler can read it.
                if(!IsPostBack)
                {
                    ListItemCollection liCol = new ListItemCollection();

                    // A positive eform ID shows only that one item. Zero, the default when the ID
                    // is missing, fetches parent documents through the results key.
                    if(EFormID > 0)
                    {
                        liCol = PopulateDocListForEform(EFormID, EFormName);
                    }
                    else
                    {
                        liCol = FillInOriginalDocs(DocResultsKey);
                    }
                    
                    // Binding uses ListItem's Text and Value properties, so the items carry the
                    // names and ID strings built by the helper methods.
                    parentDocListBox.DataSource = liCol;
                    parentDocListBox.DataTextField = "Text";
                    parentDocListBox.DataValueField = "Value";
                    parentDocListBox.DataBind();
                }
                hasParentDocs = (parentDocListBox.Items.Count > 0);

                //If there is no documents to revise, hide the control from the user
                if (!hasParentDocs)
                {
                    // With no document to revise, the whole form is hidden rather than showing
                    // options that cannot apply.
                    frmRevision.Visible = false;
                }

                // Must follow LocalizeStrings, whose importDate it formats into strRcCreatedByOn.
                // It must also follow the list fill, because FillInOriginalDocs sets
                // ImportUserName on first load.
                GetInitValues();
                
            }//Exception
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);
            }
        }

        /// <summary>
        /// Localize the resource strings
        /// </summary>
        private void LocalizeStrings()
        {
            // Runs on every request, postbacks included, so these strings are never restored from
            // view state.
            strRcSelectOriginalDoc = Localize("STR_RC_DOCREVDESC");
            strRcExistingDoc = Localize("STR_RC_EXISTINGDOCS");
            // Keys passed EscapeType.EscapeHtml are requested in HTML-escaped form; the other keys
            // are used as Localize returns them.
            strRcComment = Localize("STR_RC_COMMENT", EscapeType.EscapeHtml);
            strRcUserName = Localize("STR_RC_USERNAME");
            strRcDate = Localize("STR_RC_DATE");
            strExistingDocumentLocked = Localize("STR_RC_IMPORT_ACTIONS_NOT_AVAILABLE");
            dialogTitle = Localize("STR_RC_DOCUMENTREVISIONS");
            strRcReindexExistingWarning = Localize("STR_RC_REINDEX_EXISTING_WARNING", EscapeType.EscapeHtml);
            strRcCommentRequired = Localize("STR_RC_MUSTENTERCOMMENT", EscapeType.EscapeHtml);
            strRcCommentLengthOverLimit = Localize("STR_RC_COMMENT_LENGTH_OVER_LIMIT", EscapeType.EscapeHtml);

            strRcSaveAsRevision = Localize("STR_RC_SAVEASREVISION", EscapeType.EscapeHtml);
            strRcAppendRevision = Localize("STR_RC_APPENDREVISION", EscapeType.EscapeHtml);
            strRcAppendPages = Localize("STR_RC_APPENDPAGES", EscapeType.EscapeHtml);
            strRcSaveAsRendition = Localize("STR_RC_SAVEASRENDITION", EscapeType.EscapeHtml);
            strRcSaveAsNewDoc = Localize("STR_RC_SAVEASNEWDOC", EscapeType.EscapeHtml);
            strRcCancel = Localize("STR_RC_CANCEL");
            strRcSave = Localize("STR_RC_SAVE");
            strRcSaveOptions = Localize("STR_RC_SAVE_OPTIONS");
            strRcRequired = Localize("STR_RC_REQUIRED", EscapeType.EscapeHtml);

            strRcSaveAsRevisionDesc = HttpUtility.HtmlAttributeEncode( Localize("STR_RC_SAVE_AS_REVISION_DESC", EscapeType.EscapeHtml) );
            strRcSaveAsRenditionDesc = HttpUtility.HtmlAttributeEncode(Localize("STR_RC_SAVE_AS_RENDITION_DESC", EscapeType.EscapeHtml) );
            strRcAppendRevisionDesc = HttpUtility.HtmlAttributeEncode(Localize("STR_RC_APPEND_REVISION_DESC", EscapeType.EscapeHtml));
            strRcAppendPagesDesc = HttpUtility.HtmlAttributeEncode(Localize("STR_RC_APPEND_PAGES_DESC", EscapeType.EscapeHtml));
            strRcSaveAsNewDocumentDesc = HttpUtility.HtmlAttributeEncode(Localize("STR_RC_SAVE_AS_NEW_DOCUMENT_DESC", EscapeType.EscapeHtml));

            // Uses the server's current date in short form, with digits substituted and
            // right-to-left markers added.
            importDate = DateTimeFormatUtility.AddRTLUnicodeMarkers(DateTimeFormatUtility.PerformDigitSubstitution(DateTime.Now.ToShortDateString()), true);
            // importUserName is filled by GetInitValues, which runs after this method in
            // Page_Load and formats this text again.
            strRcCreatedByOn = string.Format(Localize("STR_RC_CREATED_BY_ON"), importUserName, importDate);
        }

        /// <summary>
        /// Fills in the list of parent docs from the given
        /// XML that is contained in a results service object type
        /// </summary>
        /// <param name="resultsKey"></param>
        /// <returns>A ListItemCollection of parent docs</returns>
        private ListItemCollection FillInOriginalDocs(string resultsKey)
        {
            ListItemCollection parentDocs = new ListItemCollection();

            IRequest soaSrvrRequest;

            // Asks the service for the parent documents stored under resultsKey; the same response
            // also carries the importing user's name.
            soaSrvrRequest = MeldanixBasePage.Soa.CreateRequest("OnBase\\Client", "DocumentImport\\GetParentDocs");
            soaSrvrRequest.AddParameter("parentDocResultsKey", resultsKey);

            IResponse soaSrvrResponse = MeldanixBasePage.Soa.ExecuteRequest(soaSrvrRequest);

            // Kept in view state so GetInitValues can still read it on postbacks, when this method
            // is not called.
            ImportUserName = Convert.ToString(soaSrvrResponse.Parameters.Values["userName"]);

            //Fill in the list control
            ElementList eList = new ElementList();
            // parentDocList holds XML whose elements each supply Name and ID; an ID that cannot
            // convert to a long throws, and Page_Load catches it.
            eList.ReadXml(soaSrvrResponse.Parameters.Values["parentDocList"]);

            foreach (Element itr in eList)
            {
                string name = Convert.ToString(itr["Name"]);
                long id = Convert.ToInt64(itr["ID"]);

                // The ID goes in as text; the selection handler converts SelectedValue back to a
                // long.
                ListItem li = new ListItem(name, id.ToString());
                // Links each option to the element whose ID is DocumentInfo for assistive
                // technology.
                li.Attributes.Add("aria-labelledby", "DocumentInfo");
                parentDocs.Add(li);

            }

            return parentDocs;
        }

        /// <summary>
        /// Builds a single-item list from the eform's ID and name without a service call.
        /// ImportUserName is not set on this path, so the created-by text gets an empty name.
        /// </summary>
        private ListItemCollection PopulateDocListForEform(long docID, string docName)
        {
            ListItemCollection liCol = new ListItemCollection();
            ListItem li = new ListItem(docName, docID.ToString());
            li.Attributes.Add("aria-labelledby", "DocumentInfo");
            liCol.Add(li);
            return liCol;
        }


        /// <summary>
        /// Handles the changed event of the document selected from the
        /// list box.
        /// </summary>
        protected void parentDocListBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //get the currently selected document
            long selectedDocID  = Convert.ToInt64(parentDocListBox.SelectedValue);

            // Set when any of the existing document's file types has ID 2, the same value
            // NewDocFileTypeID is compared against below.
            bool docIsTypeImage = false;

            // Every option starts off except save as new document; the checks below only switch
            // options on or force them off.
            bool showAppendRevisionOption = false;
            bool showAppendPagesOption = false;
            bool showSaveAsRevisionOption = false;
            bool showSaveAsRenditionOption = false;
            bool showSaveAsNewDocumentOption = true;

            // Get info about document
            IRequest request;
            request = MeldanixBasePage.Soa.CreateRequest("OnBase\\Client", "DocumentImport\\GetDocRevRenInfo");
            request.AddParameter("documentID", selectedDocID);

            // The document type and workflow key are sent only when wfUserInterfaceKey, taken from
            // the query string or form, parses as a GUID; otherwise the request carries only the
            // document ID.
            if (Guid.TryParse(MeldanixWebUtility.QueryStringOrForm(Request, "wfUserInterfaceKey"), out Guid wfUserInterfaceKey))
            {
                request.AddParameter("documentTypeID", DocTypeID);
                request.AddParameter("wfUserInterfaceKey", wfUserInterfaceKey.ToString());
            }

            IResponse response = MeldanixBasePage.Soa.ExecuteRequest(request);

            // The IDs of the existing document's file types are collected for the Contains checks
            // that decide revision against rendition.
            ElementList fileTypes = new ElementList("fileTypeIDList");
            fileTypes.ReadXml(response.Parameters.Values["fileTypeIDList"]);

            IList<long> fileTypeIDs = new List<long>();
            bool existingDocLocked = false;

            // Lock state is read only when no eform ID was given, so an eform's document counts as
            // unlocked. A missing isLocked parameter also counts as unlocked.
            if(EFormID == 0 && response.Parameters.Values["isLocked"] != null)
            {
                existingDocLocked = Convert.ToBoolean(response.Parameters.Values["isLocked"]);
                if (existingDocLocked)
                { 
                    // Fields reset on each request, so this marker is empty unless the current
                    // selection is locked.
                    strRcLocked = "(" + Localize("STR_RC_LOCKED") + ")";
                }
            }
            foreach (Element el in fileTypes)
            {
                long tempVal = Convert.ToInt64(el.Properties["ID"]);
                fileTypeIDs.Add(tempVal);
                docIsTypeImage = docIsTypeImage || tempVal == 2;
            }

            //If the New Document is an Image file type (Multi-Page TIFF) and the import action is 'against a Document',
            //we need to set the appripriate boolean flags.
            //Check this to see if we are importing a Multi-Page TIF, because if we are, we allow them to Append Pages if they have the
            //proper context right and the docs is an Image file type.
            if (NewDocFileTypeID == 2)
            {
                // Append options need the new file and the existing document both to be type 2. A
                // revisable import then offers append as revision, otherwise append pages, each
                // only when the service allows appending pages.
                if (docIsTypeImage)
                {
                    bool allowAppendingPages = Convert.ToBoolean(response.Parameters.Values["allowAppendingPages"]);

                    if (Revisible)
                    {
                        showAppendRevisionOption = allowAppendingPages;
                    }
                    else
                    {
                        showAppendPagesOption = allowAppendingPages;
                    }
                }
            }

            //Determine if the user has the Create Revisions privilege.
            bool userHasCreateRevisionsPrivilege = Convert.ToBoolean(response.Parameters.Values["hasCreateRevisionsPrivilege"]);

            // If we are trying to create a rev or rendition for a document
            // that is locked, then we don't want to permit those options
            if (existingDocLocked)
            {
                // A lock turns off every option except save as new document, overriding the append
                // choice made above.
                showSaveAsRevisionOption = false;
                showSaveAsRenditionOption = false;
                showAppendRevisionOption = false;
                showAppendPagesOption = false;
            }
            else
            {
                // A revision needs the existing document to already have the new file's type, and
                // a rendition needs a type it lacks, so at most one of the two is on. Example:
                // existing types 2 and 5 with new type 5 and a revisable import turn revision on
                // and rendition off; new type 7 with a renditionable import gives the reverse.
                if (userHasCreateRevisionsPrivilege) 
                {
                    showSaveAsRevisionOption = fileTypeIDs.Contains(NewDocFileTypeID) && Revisible;
                    showSaveAsRenditionOption = !fileTypeIDs.Contains(NewDocFileTypeID) && Renditionable;
                }
                else
                {                    
                    // Without the privilege, append pages keeps the value set above, so it can
                    // stay enabled while the revision options are off.
                    showSaveAsRevisionOption = false;
                    showSaveAsRenditionOption = false;
                    showAppendRevisionOption = false;
                }      
            }

            // Enable all radio options
            // This method below must be called, as the previous values would continue to be remembered
            // and the option would be disabled incorrectly            
            EnableAllRadioOptions();

            //This is for 'Create New Document' button. Import purpose doesn't use this setting.
            if (FromCreateNewDocument && string.Equals(DefaultSelection, "revision", StringComparison.InvariantCultureIgnoreCase))
            {
                // Comes after EnableAllRadioOptions, which removes checked attributes; in the
                // reverse order this choice would be cleared. It applies only from the
                // new-document screen with a default of revision, and only when that option is
                // allowed.
                if (showSaveAsRevisionOption)
                {
                    radioSaveAsRevision.Checked = true;
                }
            }


            //Disable the options that we don't want to permit, so their labels appear gray.
            if (!showSaveAsRevisionOption)
            {
                // Disabling sets the input's disabled attribute and gives its label the disabled
                // class; options left enabled keep the clean state EnableAllRadioOptions set up.
                radioSaveAsRevision.Attributes["disabled"] = "disabled";
                lblSaveAsRevision.Attributes.Add("class", "disabled");
            }
            if (!showSaveAsRenditionOption)
            {
                radioSaveAsRendition.Attributes["disabled"] = "disabled";
                lblSaveAsRendition.Attributes.Add("class", "disabled");
            }
            if (!showSaveAsNewDocumentOption)
            {
                radioSaveAsNewDocument.Attributes["disabled"] = "disabled";
                lblSaveAsNewDocument.Attributes.Add("class", "disabled");
            }
            if (!showAppendRevisionOption)
            {
                radioAppendRevision.Attributes["disabled"] = "disabled";
                lblAppendRevision.Attributes.Add("class", "disabled");
            }
            if (!showAppendPagesOption)
            {
                radioAppendPages.Attributes["disabled"] = "disabled";
                lblAppendPages.Attributes.Add("class", "disabled");
            }

        }

        /// <summary>
        /// Re-enables all radio options for save as.  If an option was disabled previously, it would
        /// still remember the disabled option and not show correct functionality.
        /// </summary>
        private void EnableAllRadioOptions()
        {
            // HtmlControl attributes are kept in view state across postbacks, so without this
            // reset the disabled or checked state from an earlier selection would carry into this
            // one.
            radioSaveAsRevision.Attributes.Remove("disabled");
            radioSaveAsRevision.Attributes.Remove("checked");
            lblSaveAsRevision.Attributes.Remove("class");

            radioSaveAsRendition.Attributes.Remove("disabled");
            radioSaveAsRendition.Attributes.Remove("checked");
            lblSaveAsRendition.Attributes.Remove("class");

            radioSaveAsNewDocument.Attributes.Remove("disabled");
            radioSaveAsNewDocument.Attributes.Remove("checked");
            lblSaveAsNewDocument.Attributes.Remove("class");

            radioAppendRevision.Attributes.Remove("disabled");
            radioAppendRevision.Attributes.Remove("checked");
            lblAppendRevision.Attributes.Remove("class");

            radioAppendPages.Attributes.Remove("disabled");
            radioAppendPages.Attributes.Remove("checked");
            lblAppendPages.Attributes.Remove("class");
        }

        private void GetInitValues()
        {
            // Copies the property values into the plain fields on every load, postbacks included,
            // since those fields reset with each request.
            fileTypeID = NewDocFileTypeID;
            enableComment = !DisableComments;
            forceComment = ForceComment;
            importUserName = ImportUserName;
            strRcCreatedByOn = string.Format(Localize("STR_RC_CREATED_BY_ON"), importUserName, importDate);
        }

    }
}
