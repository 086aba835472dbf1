using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Controls.Web.BriskSelect;
using Meldanix.Controls.Web.FileUpload;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Types;
using Meldanix.Public;

namespace Meldanix.Controls.Web.DocumentTypeSelect
{
    /// <summary>
    /// <para>Brisk controls wrap native ASP.NET controls to create a high performance,
    /// lightweight, feature rich layer than can be used within OnBase client applications.
    /// Brisk controls thus can be used to create light, fast user idependent custom applications
    /// using the Meldanix SOA API.</para>
    /// <para>The primary purpose of the DocumentTypeSelect control is to standardize search
    /// parameters between applications.</para>
    /// </summary>
    /// <remarks>
    ///	<para>The DocumentTypeSelect control allows users to select multiple document types when
    ///	searching.  The control creates a drop down list from which a user can select a single
    ///	document type group, and creates a select box from which users can select multiple
    ///	document types.  When a user selects a document type group, the control will update the
    ///	document type list using ajax, with the document type listing all document types in the
    ///	selected document type group.</para>
    ///	<para>If no document type groups are selected, Hide Document Type Groups
    ///	should be used.  In this case, the drop down menu portion of the control is stripped
    ///	away, and only the select box portion is shown.  The select box will list all the
    ///	document types in the system.</para>
    /// </remarks>
    public class DocumentTypeSelect : MeldanixCompositeControl
    {
        #region Members

        private BriskSelect.DropDownList _docTypeGroupList = null;
        private ListControl _docTypeList = null;
        private UpdatePanel _docTypeUpdatePanel = null;
        private FileUploadType _uploadContext = FileUploadType.Default;
        private long docTypeGroupID = -1;
        private long _defaultDocTypeID = -1;
        private bool _docTypeGroupIncludeNone = false;
        private bool _docTypeIncludeNone = false;
        private long _wvClassId = 0;
        private string _wfUserInterfaceKey = "";
        private int _docTypeRows = 6;
        private bool _hideDocTypeGroups = false;
        private int _layoutPadding = 3;
        private DocumentTypeListMode _mode = DocumentTypeListMode.Search;
        private ElementList _predefinedDocTypeIds = null;
        private Element _restrictedDocType = null;
        private Hashtable _queryWarnings = null;
        
        #endregion Members

        #region Methods

        /// <summary>
        /// Constructor method for DocumentTypeSelect control.  
        /// </summary>
        public DocumentTypeSelect() { }

        /// <summary>
        /// Constructor method for DocumentTypeSelect control.  This method allows users to indicate
        /// the context within which the control is being used.
        /// </summary>
        /// <param name="context">Specifies the context within which the control is used.</param>
        public DocumentTypeSelect(FileUploadType context)
        {
            _uploadContext = context;
        }

        /// <summary>
        /// Fires the OnLoad(EventArgs) event. 
        /// </summary>
        /// <param name="e">	The System.EventArgs object that contains the event data that was fired
        /// with the OnLoad(System.EventArgs) event.</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The child controls are created before PreRender touches the lists, and before posted
            // selections are read on postback.
            EnsureChildControls();
        }

        /// <summary>
        /// Called by the ASP.NET framework to advise brisk controls that they need to
        /// create their child controls.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            Table viewTable = new Table();
            viewTable.Width = Width;
            viewTable.CellPadding = 0;
            viewTable.CellSpacing = 0;
            viewTable.CssClass = CssClass;
            if (!HideDocTypeGroups)
            {
                //add document type groups label
                Label docTypeGroupLabel = new Label();
                docTypeGroupLabel.Text = Localize("STR_RC_DOCUMENTTYPEGROUPS");
                docTypeGroupLabel.Attributes.Add("class", "importListLabel");
                // This must equal the drop-down's ID set below, or the label cannot resolve its
                // target control.
                docTypeGroupLabel.AssociatedControlID = "docTypeGroups";
                AddControlToTable(docTypeGroupLabel, viewTable);

                //add document type groups drop down
                _docTypeGroupList = new BriskSelect.DropDownList();
                _docTypeGroupList.ID = "docTypeGroups";
                _docTypeGroupList.Width = Width;
                _docTypeGroupList.CssClass = CssClass;
                // AutoPostBack posts whenever the group changes. OnPreRender registers the
                // drop-down as an async trigger so this becomes a partial postback.
                _docTypeGroupList.AutoPostBack = true;
                AddControlToTable(_docTypeGroupList, viewTable);
            }

            //add document types label
            Label docTypeLabel = new Label();
            docTypeLabel.Text = Localize("STR_RC_DOCUMENTTYPES");
            docTypeLabel.Attributes.Add("class", "importListLabel");
            // This must equal the ID given to the type list.
            docTypeLabel.AssociatedControlID = "docTypes";
            AddControlToTable(docTypeLabel, viewTable);

            //Create _docTypeList as a dropdown if displaying only 1 docType.  Otherwise, make it a listbox.
            if (DocTypeRows == 1)
            {
                _docTypeList = new BriskSelect.DropDownList();
            }
            else
            {
                _docTypeList = new BriskSelect.ListBox();
                ((BriskSelect.ListBox)_docTypeList).SelectionMode = ListSelectionMode.Multiple;
                ((BriskSelect.ListBox)_docTypeList).Rows = DocTypeRows;
            }

            //add document type select
            _docTypeList.ID = "docTypes";
            _docTypeList.Width = Width;
            _docTypeList.CssClass = CssClass;
            if (RestrictedDocType != null)
            {
                _docTypeList.Enabled = false;
            }

            //add update panel
            _docTypeUpdatePanel = new UpdatePanel();
            // In Conditional mode the panel re-renders on a partial postback only when Update() is
            // called, as OnPreRender does above.
            _docTypeUpdatePanel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            _docTypeUpdatePanel.ID = "docTypeGroups_panel";
            _docTypeUpdatePanel.ContentTemplateContainer.Controls.Add(_docTypeList);
            AddControlToTable(_docTypeUpdatePanel, viewTable);

            Controls.Add(viewTable);
        }

        /// <summary>
        /// Creates an instruction for the control to save necessary state when
        /// the page is serialized.  DocumentTypeSelect requires control state
        /// so fileupload controls will reinitialize upon postback.
        /// </summary>
        /// <param name="e">	The System.EventArgs object that contains the event data that was fired with the OnInit(EventArgs) event.</param>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            //specify that control registers control state.  call will invoke LoadControlState/SaveControlState
            this.Page.RegisterRequiresControlState(this);
        }

        /// <summary>
        /// Saves control state.  DocumentTypeSelect requires control state
        /// so fileupload controls will reinitialize upon postback.
        /// </summary>
        /// <returns>Returns the server control's current control state.</returns>
        protected override object SaveControlState()
        {
            // Only the upload context is persisted. Everything else, including the lists, is
            // rebuilt from properties and service calls on every request.
            return _uploadContext;
        }

        /// <summary>
        /// Allows the control to load saved state.  DocumentTypeSelect requires control state
        /// so fileupload controls will reinitialize upon postback.
        /// </summary>
        /// <param name="savedState">The SavedState obtained from the server control.</param>
        protected override void LoadControlState(object savedState)
        {
            if (savedState != null)
            {
                // State that is not a FileUploadType is handed to the base class unchanged.
                if (savedState is FileUploadType)
                {
                    _uploadContext = (FileUploadType)savedState;
                }
                else
                {
                    base.LoadControlState(savedState);
                }
            }
        }
        /// <summary>
        /// Raises the System.Web.UI.Control.PreRender event.
        /// </summary>
        /// <param name="e">The System.EventArgs object that contains the event data that was fired with the OnPreRender(System.EventArgs) event.</param>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            if (_docTypeGroupList != null)
            {
                // On first load the groups are filled first, so the drop-down has a selected
                // value, which is its first item. The types are then loaded for that group, for
                // example 0 for "<<None>>" or -1 for "<All>".
                if (!Page.IsPostBack)
                {
                    //add document type groups
                    AddDocTypeGroups();

                    //add document types from select document type group
                    AddDocTypes(Convert.ToInt64(_docTypeGroupList.SelectedValue));
                }
                else
                {
                    //add document types from selected document type group
                    AddDocTypes(DocTypeGroupID);

                    //check which control caused the partial postback to decide whether the panel must be updated
                    string partialPostbackTarget = MeldanixWebUtility.GetPartialPostbackTargetUniqueId(Page);
                    // Refresh the conditional panel unless the partial postback came from a
                    // control outside it. It always refreshes when there is no partial postback
                    // target, when the target is inside the panel, or when the target is the group
                    // drop-down, whose change means the type list was rebuilt.
                    if (!(!string.IsNullOrEmpty(partialPostbackTarget) && _docTypeUpdatePanel.FindControl(partialPostbackTarget) == null) || (_docTypeGroupList.UniqueID == partialPostbackTarget))
                    {
                        //Either there was no partial postback target, the target lies within our panel,
                        //or the postback is from our document type group list and the doc type list must be repopulated
                        _docTypeUpdatePanel.Update();
                    }
                }

                // This is required for the dropdown to cause a partial postback when using an update panel.
                ScriptManager sm = ScriptManager.GetCurrent(Page);
                if (sm != null && sm.EnablePartialRendering)
                {
                    // Without this, the AutoPostBack drop-down would cause a full postback instead
                    // of a partial update of the panel.
                    sm.RegisterAsyncPostBackControl(_docTypeGroupList);
                }
            }
            else
            {
                //if we currently are not on a postback, then populate the doc type list
                if (!Page.IsPostBack)
                {
                    // With the groups hidden, -1 asks for all document types, unless a restricted
                    // or predefined list takes precedence in AddDocTypes.
                    AddDocTypes(-1);
                }
            }

            // Reference our script to enable checking the document type list to make sure a selection is made
            Page.ClientScript.RegisterClientScriptResource(GetType(), "Meldanix.Controls.Web.DocumentTypeSelect.Scripts.DocumentTypeSelect.js");

            //register the startup script creating the control
            string startupScript = string.Format("__documentTypeSelect.create(\"{0}\");", this.ClientID);
            // The check uses ClientID as the key, so each instance registers its create script
            // once per page even when PreRender runs again.
            if (!Page.ClientScript.IsStartupScriptRegistered(ClientID))
            {
                Page.ClientScript.RegisterStartupScript(GetType(), ClientID, startupScript, true);
            }

            //ajax register the document type selection check handler
            string docTypeGroupChangedScript = string.Format(
                "document.getElementById(\"{0}\").ensureDocTypeSelectedHandler(true);",
                this.ClientID);
            // This is registered through ScriptManager against the list inside the panel, so the
            // selection-check handler is re-attached after each partial update that re-renders the
            // list.
            ScriptManager.RegisterStartupScript(
                _docTypeList,
                _docTypeList.GetType(),
                ClientID,
                docTypeGroupChangedScript,
                true);
        }

        /// <summary>
        /// Create list items of all document type groups to be shown in the document
        /// type group list control.
        /// </summary>
        private void AddDocTypeGroups()
        {
            //clear the document type groups dropdown
            _docTypeGroupList.Items.Clear();

            //add "none" item to document type groups
            if (DocTypeGroupIncludeNone)
            {
                // The value 0 marks the "<<None>>" group. It sorts first because it is added
                // before "<All>".
                _docTypeGroupList.Items.Add(CreateDocTypeGroupItem(string.Format("<<{0}>>", Localize("STR_RC_NONE", EscapeType.None)), 0, false, 0));
            }

            //add WV Defaults group name
            if (WVClassID > 0)
            {
                // The value -2 is the marker that AddDocTypes treats as "list the WorkView class's
                // document types".
                _docTypeGroupList.Items.Add(CreateDocTypeGroupItem(String.Format("<{0}>", Localize("STR_RC_WVCLASSDEFAULTS", EscapeType.None)), -2, false, 0));
            }

            //add "listing all document type groups"
            _docTypeGroupList.Items.Add(CreateDocTypeGroupItem(string.Format("<{0}>", Localize("STR_RC_ALL", EscapeType.None)), -1, false, 0));

            //iterate the document type groups returned
            ElementList docTypeGroups = GetDocTypeGroups();
            foreach (Element docTypeGroup in docTypeGroups)
            {
                //get values from return
                string name = Convert.ToString(docTypeGroup["Name"]);
                // Each service element must carry ID, GroupSearch and QueryWarningLevel values
                // that convert, or these conversions throw.
                long id = Convert.ToInt64(docTypeGroup["ID"]);
                bool groupSearch = Convert.ToBoolean(docTypeGroup["GroupSearch"]);
                long queryWarningLevel = Convert.ToInt64(docTypeGroup["QueryWarningLevel"]);

                //create value and add the item to the document type select
                _docTypeGroupList.Items.Add(CreateDocTypeGroupItem(name, id, groupSearch, queryWarningLevel));
            }
        }

        /// <summary>
        /// Gets a list of document type groups to be added to the document type group
        /// list control.
        /// </summary>
        /// <returns>A list of document type groups</returns>
        private ElementList GetDocTypeGroups()
        {
            //create the soa
            IRequest request = Soa.CreateRequest("OnBase\\Client",
                "Retrieve\\GetDocumentTypeGroups",
                Convert.ToString(this.Context.Session["sessionId"]));
            IResponse response = Soa.ExecuteRequest(request);

            //get document information and fill the Element
            ElementList docTypeGroupList = new ElementList();
            // The response must contain "documentTypeGroups". The session ID is read from session
            // state, so a request without a session fails before this point.
            docTypeGroupList.ReadXml(response.Parameters.Values["documentTypeGroups"]);
            return docTypeGroupList;
        }

        /// <summary>
        /// Make a list item for the document type group list control.  The group search flag
        /// and the query warning are stored as attributes of the item.
        /// </summary>
        /// <param name="groupSearch">Whether or not the corresponding document type group is a search type group.</param>
        /// <param name="id">The group id for the document type group.</param>
        /// <param name="name">The name of the group to be displayed in the list</param>
        /// <param name="queryWarningLevel">The query warning level of the document type group</param>
        /// <returns>A list item to be added to the document type group list control.</returns>
        private ListItem CreateDocTypeGroupItem(string name, long id, bool groupSearch, long queryWarningLevel)
        {
            ListItem item = new ListItem(name, id.ToString());
            item.Attributes.Add("groupSearch", groupSearch.ToString());
            // A level of 0 to 8 maps to its warning text. Any other level finds no key, and the
            // Hashtable indexer then yields null for the attribute. The long is cast to int first,
            // because the table's keys are boxed ints and a boxed long would never match them.
            item.Attributes.Add("queryWarning", QueryWarnings[(int)queryWarningLevel] as string);
            return item;
        }

        /// <summary>
        /// Adds document types based on a document type group to the document type list
        /// control embedded in the control.
        /// </summary>
        /// <param name="groupId">Identifier of the document type group document types are to
        /// be added from.</param>
        private void AddDocTypes(long groupId)
        {
            //clear the document type select
            _docTypeList.Items.Clear();

            //grab the listing from the desired doc types
            ElementList docTypes = null;
            if (RestrictedDocType != null)
            {
                docTypes = new ElementList("DocumentType");
                docTypes.Add(RestrictedDocType);
            }
            else if (PredefinedDocTypeIds != null)
            {
                // Predefined IDs replace the group filter entirely, so the selected group is
                // ignored.
                docTypes = GetDocTypes(PredefinedDocTypeIds);
            }
            else if (groupId == -2)
            {
                docTypes = GetDocTypes();
                //if we have no document types associated with the workview class we've selected, revert back to a false WV Defaults group grouping and default to a none selected view of all document types
                if (docTypes.Count < 1)
                {
                    // The class has no document types, so its "<WV Defaults>" entry is removed and
                    // the list falls back to all types. The retry passes -1, not -2, so it cannot
                    // recurse again.
                    _docTypeGroupList.Items.Remove(_docTypeGroupList.Items.FindByText(String.Format("<{0}>", Localize("STR_RC_WVCLASSDEFAULTS", EscapeType.None))));
                    AddDocTypes(-1);
                    return;
                }
            }
            else
            {
                docTypes = GetDocTypes(groupId);
            }
            
            //add "select a document type"
            if (DocTypeIncludeNone || _uploadContext == FileUploadType.Scan)
            {
                Element docType = new Element();
                docType.SetProperty("Name", Localization.Format("<{STR_RC_SELECTDOCUMENTTYPE}>"));
                docType.SetProperty("ID", -1);
                docType.SetProperty("fileTypeID", Convert.ToInt64(FileTypes.Default));

                // The placeholder goes at index 0 so it renders first. Its ID of -1 matches the
                // default DefaultDocTypeID of -1, so it is the item preselected unless a default
                // of 0 or more was set.
                docTypes.Insert(0, docType);
            }

            //populate the document type select
            foreach (Element docType in docTypes)
            {
                //get the values from the return
                string name = Convert.ToString(docType["Name"]);
                string id = Convert.ToString(docType["ID"]);
                ListItem item = new ListItem(name, id);

                //add attributes for document types from the search mode
                if (Mode == DocumentTypeListMode.Search)
                {
                    item.Attributes.Add("unrestrictedQueryWarning", Convert.ToString(docType["UnrestrictedQueryWarning"]));
                } //add attributes from the document type mode
                else if (Mode == DocumentTypeListMode.DocumentType)
                {
                    item.Attributes.Add("fileTypeID", Convert.ToString(docType["FileTypeID"]));
                    item.Attributes.Add("respectCustomFileTypes", Convert.ToString(docType["RespectCustomFileTypes"]));
                    item.Attributes.Add("docDateLabel", Convert.ToString(docType["DocumentDateLabel"]));
                    item.Attributes.Add("allowsOCR", Convert.ToString(docType["AllowsOCR"]));
                }

                //set the default doc type
                if (Convert.ToInt64(id) == DefaultDocTypeID)
                {
                    item.Selected = true;
                }

                //add the item to the document type select
                _docTypeList.Items.Add(item);
            }
        }

        /// <summary>
        /// Gets a list of document types belonging to the selected document type group.
        /// </summary>
        /// <param name="groupId">The document type group to get document types from.</param>
        /// <returns>A list of all document types in the document type group.</returns>
        private ElementList GetDocTypes(long groupId)
        {
            //call soa method to get the list of document types
            IRequest request =
                Soa.CreateRequest("OnBase\\Client", "Retrieve\\GetDocumentTypes",
                Convert.ToString(this.Context.Session["sessionId"]));
            request.AddParameter("documentTypeGroupId", groupId);
            request.AddParameter("mode", Mode);

            // The key is sent only when it is set, so an empty key leaves the service result
            // unfiltered.
            if(StringUtils.IsNotNullOrEmpty(WFUserInterfaceKey))
            {
                request.AddParameter("wfUserInterfaceKey", WFUserInterfaceKey);
            }

            IResponse response = Soa.ExecuteRequest(request);

            //read the results into an elementlist
            ElementList docTypeList = new ElementList();
            docTypeList.ReadXml(response.Parameters.Values["documentTypes"]);
            return docTypeList;
        }

        /// <summary>
        /// Gets a list of document types belonging to the workview class.
        /// </summary>
        /// <returns>A list of all document types in the workview class.</returns>
        private ElementList GetDocTypes()
        {
            //call soa method to get the list of document types
            IRequest request =
                Soa.CreateRequest("Workview", "Client\\GetClassDocumentTypes",
                Convert.ToString(this.Context.Session["sessionId"]));
            request.AddParameter("classId", WVClassID);
            IResponse response = Soa.ExecuteRequest(request);

            //read the results into an elementlist
            ElementList docTypeList = new ElementList();
            docTypeList.ReadXml(response.Parameters.Values["documentTypes"]);
            return docTypeList;
        }

        /// <summary>
        /// Gets a list of document types based on predefined Modis Document Type Ids.
        /// </summary>
        /// <param name="docTypeIds">Modis ids of the requested document types.</param>
        /// <returns>A list of all document types found to match input Modis Ids.</returns>
        private ElementList GetDocTypes(ElementList docTypeIds)
        {
            //call soa method to get the list of document types
            IRequest request =
                Soa.CreateRequest("OnBase\\Client", "Retrieve\\GetPredefinedDocumentTypes",
                Convert.ToString(this.Context.Session["sessionId"]));
            request.AddParameter("documentTypeIds", docTypeIds);
            request.AddParameter("mode", Mode);
            IResponse response = Soa.ExecuteRequest(request);

            //read the results into an elementlist
            ElementList docTypeList = new ElementList();
            docTypeList.ReadXml(response.Parameters.Values["documentTypes"]);
            return docTypeList;
        }

        /// <summary>
        /// Adds control to an ASP.NET table.
        /// </summary>
        /// <param name="control">The control to add to the table.</param>
        /// <param name="table">The table the control is to be added to.</param>
        private void AddControlToTable(Control control, Table table)
        {
            //create a table cell
            TableCell cell = new TableCell();
            cell.Style.Add("padding-bottom", LayoutPadding.ToString() + "px");
            cell.Style.Add("padding-top", LayoutPadding.ToString() + "px");
            cell.Controls.Add(control);

            //create a table row
            TableRow row = new TableRow();
            row.Cells.Add(cell);

            //add the row to the table
            table.Rows.Add(row);
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets/Sets the document type group the document type list is based on.  When the
        /// control is not in postback and the user has been idle for a while, this property gets
        /// the last document type group to access the database.  Reset the document type group
        /// in that case.  So (DocTypeGroupID) always contains a valid document type group.
        /// If there is no session, for example when called by Mojo, there would be a run-time exception
        /// thrown when reading (this.Context) below.  To work this situation,an attempt is made to get
        /// the document type group from the NameValueCollection returned by Request.Form.  If either step
        /// fails, either the DocTypeGroupID property is not set to a valid document type group (the idle user
        /// case above), or the control has never been loaded  (Mojo case above).
        /// </summary>
        protected long DocTypeGroupID
        {
            get
            {
                // The un-suffixed key is tried first. When it is missing or empty, the key
                // suffixed with InstanceID is tried, so several instances on one page can post
                // separate values.
                string docTypeGroupIdAsString = Context.Request.Form["docTypeGroupID"];
                if (StringUtils.IsNullOrEmpty(docTypeGroupIdAsString))
                {
                    docTypeGroupIdAsString = Context.Request.Form["docTypeGroupID" + InstanceID];
                }

                if (docTypeGroupID == -1 && docTypeGroupIdAsString != null)
                {
                    // This runs only while the cached field is still -1 and the form carried the
                    // key. An empty form value falls back to the drop-down's selected value. A
                    // failed parse sets the field to 0, and after that the form is never read
                    // again for this instance.
                    long.TryParse((docTypeGroupIdAsString == String.Empty ?
                        _docTypeGroupList.SelectedValue :
                        docTypeGroupIdAsString), out docTypeGroupID);
                }
                  
                return docTypeGroupID;
            }
            set
            {
                docTypeGroupID = value;
            }
        }

        /// <summary>
        /// Unique Id of the DocumentTypeSelect instance.
        /// Primarily used to generate unique ids when searching Form item collections.
        /// </summary>
        public long InstanceID { get; set; }

        /// <summary>
        /// Gets/Sets the default document type to use in the control.
        /// </summary>
        /// <remarks>
        /// The ID of the default document type.
        /// If this value is 0 no document type will be preselected.
        /// </remarks>
        public long DefaultDocTypeID
        {
            get
            {
                return _defaultDocTypeID;
            }
            set
            {
                // Negative values are ignored, so the default can never be set back to -1 once
                // changed. Setting 0 selects nothing unless some type actually has ID 0.
                if (value >= 0)
                {
                    _defaultDocTypeID = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets the value that indicates whether to include the "<none>"
        /// document type group in the list of available document type groups.
        /// So, when true,the corresponding &lt;none&gt; option to the list of
        /// available document type groups, allowing users the option to not select
        /// any document type groups when trying to select document types.
        /// </summary>
        /// <remarks>
        /// True if "<none>" should be included in the list of available 
        /// document type groups, false otherwise.  Defaults to false.
        /// </remarks>
        public bool DocTypeGroupIncludeNone
        {
            get
            {
                return _docTypeGroupIncludeNone;
            }
            set
            {
                _docTypeGroupIncludeNone = value;
            }
        }

        /// <summary>
        /// Gets/Sets the value that indicates whether to include the "Select a document type"
        /// document type in the list of available document types.  When true, then this option
        /// is placed at the top of the document type list allowing searchies to not select
        /// any document types when executing the search.
        /// </summary>
        /// <remarks>
        /// True if if "Select a document type" should be included in the list of available
        /// document types, false otherwise.  Defaults to false.
        /// </remarks>
        public bool DocTypeIncludeNone
        {
            get
            {
                return _docTypeIncludeNone;
            }
            set
            {
                _docTypeIncludeNone = value;
            }
        }

        /// <summary>
        /// Gets/Sets the workview class Id used when searching the
        /// document type group listing to see if any
        /// associated document type groups are associated with the
        /// document types matching the class.
        /// </summary>
        /// <remarks>
        /// A number of 1 or greater is assumed to be a valid Workview Class Id,
        /// 0 or less will turn this functionality off.
        /// </remarks>
        public long WVClassID
        {
            get
            {
                return _wvClassId;
            }
            set
            {
                _wvClassId = value;
            }
        }

        /// <summary>
        /// Gets/Sets the workflow user interface (WIN) key used when searching the
        /// document type group listing to see if any
        /// associated document type groups are associated with the
        /// document types matching the WIN.
        /// </summary>
        /// <remarks>
        /// Once you set the workflow user interface, it should not be changed.
        /// </remarks>
        public string WFUserInterfaceKey
        {
            get
            {
                return _wfUserInterfaceKey;
            }
            set
            {
                _wfUserInterfaceKey = value;
            }
        }

        /// <summary>
        /// Gets/Sets the number of rows that are used to show the available
        /// document types.  The default is 6.
        /// </summary>
        /// <remarks>
        /// The number of rows to show for document types.  Defaults to 6.
        /// </remarks>
        public int DocTypeRows
        {
            get
            {
                return _docTypeRows;
            }
            set
            {
                // Zero or negative row counts are ignored. Exactly 1 selects the drop-down form.
                if (value > 0)
                {
                    _docTypeRows = value;
                } 
            }
        }

        /// <summary>
        /// Gets/Sets the value that indicates whether to include the document type
        /// groups aspect of the DocumentTypeSelect control which allows users to
        /// filter the document type list based on groupings called 'document type 
        /// groups'.  The default is false; document type groups are enabled.
        /// </summary>
        public bool HideDocTypeGroups
        {
            get
            {
                return _hideDocTypeGroups;
            }
            set
            {
                _hideDocTypeGroups = value;
            }
        }

        /// <summary>
        /// Gets/Sets a value for the vertical padding between controls.  The default is 3.
        /// </summary>
        /// <remarks>
        /// A number greater than 0 for how much padding should exist between controls.
        /// </remarks>
        public int LayoutPadding
        {
            get
            {
                return _layoutPadding;
            }
            set
            {
                // Zero or negative padding is ignored. The value is applied in pixels to both the
                // top and the bottom of every cell.
                if (value > 0)
                {
                    _layoutPadding = value;
                }
            }
        }

        /// <summary>
        /// Gets/Sets the value that indicates the type of search to perform.  By default
        /// the DocTypeSelect controls works to aid users with searches.  Use this setting to
        /// also make the control useful for imports.
        /// </summary>
        public DocumentTypeListMode Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
                if(_mode == DocumentTypeListMode.DocumentType)
                {
                    // DocumentType mode forces one row, which makes CreateChildControls build a
                    // drop-down instead of a multi-select list box. Mode must therefore be set
                    // before the child controls are created.
                    DocTypeRows = 1;
                }
            }
        }

        /// <summary>
        /// Gets/Sets a predefined list of document types to be used.  The resulting document type list will be
        /// limited to only the selected document types.
        /// </summary>
        public ElementList PredefinedDocTypeIds
        {
            get
            {
                return _predefinedDocTypeIds;
            }
            set
            {
                _predefinedDocTypeIds = value;
                //Identifying the usage of this specialized mode should stop the group list from rendering.
                //User can still override it afterwards though through the HideDocTypeGroups property.
                if (_predefinedDocTypeIds != null && _predefinedDocTypeIds.Count > 0)
                {
                    // Only a non-empty list hides the groups. Setting HideDocTypeGroups afterwards
                    // overrides this, so the order in which the two are set matters.
                    this.HideDocTypeGroups = true;
                }
            }
        }

        /// <summary>
        /// Gets/Sets a document type to use for document type restriction.  The document type list and group list will be limited
        /// to only the document types lineaged above or below this document type.
        /// </summary>
        public Element RestrictedDocType
        {
            get
            {
                return _restrictedDocType;
            }
            set
            {
                _restrictedDocType = value;
                //Identifying the usage of this specialized mode should stop the group list from rendering.
                //User can still override it afterwards though through the HideDocTypeGroups property.
                if (_restrictedDocType != null)
                {
                    // Any non-null restriction hides the group drop-down. AddDocTypes then shows
                    // only this one type, and CreateChildControls disables the list.
                    this.HideDocTypeGroups = true;
                }
            }
        }

        /// <summary>
        /// Returns a hashtable of constants to their query warning text.
        /// </summary>
        private Hashtable QueryWarnings
        {

            get
            {
                if (_queryWarnings == null)
                {
                    _queryWarnings = new Hashtable();
                    _queryWarnings.Add(0, "noWarning");
                    _queryWarnings.Add(1, "runQueryWithWarningEitherDateOrKeywordRequired");
                    _queryWarnings.Add(2, "runQueryWithWarningDateRequired");
                    _queryWarnings.Add(3, "runQueryWithWarningKeywordRequired");
                    _queryWarnings.Add(4, "runQueryWithWarningBothDateAndKeywordRequired");
                    _queryWarnings.Add(5, "cancelQueryWithWarningEitherDateOrKeywordRequired");
                    _queryWarnings.Add(6, "cancelQueryWithWarningDateRequired");
                    _queryWarnings.Add(7, "cancelQueryWithWarningKeywordRequired");
                    _queryWarnings.Add(8, "cancelQueryWithWarningBothDateAndKeywordRequired");
                }
               
                return _queryWarnings;
            }
        }

        #endregion Properties

        /// <summary>
        /// Property for the underlying document type dropdown or select box. Can be used
        /// to modify the match value.
        /// </summary>
        public ListControl DocumentTypeList
        {
            get
            {
                return _docTypeList;
            }
        }
    }
}
