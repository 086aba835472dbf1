/*
 * ASP.NET server control that shows a stored file either through an ActiveX object driven by an
 * inline script or through an HTML and JavaScript page, with an optional context menu bar above
 * it. The constructor gathers translated strings, the context-menu switch and the menu's
 * permission values from the viewer model. OnInit then picks the rendering mode and builds a
 * tokenized download URL. CreateChildControls relies on both of these: it registers scripts, adds
 * the menu, and adds either the ActiveX script or the HTML markup. Client script blocks are
 * registered under fixed keys, so each is emitted once per page.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Net.Http;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Security.SerializableObjects;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Common;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Logging;

#endregion

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// This class is the new representation of the FileService web control that will
    /// render the control differently based on configuration. The control
    /// will render an ActiveX object, if gathered to be necessary, or will render the
    /// control using HTML and JavaScript.
    /// </summary>
    [DefaultProperty("Text")]
    [ToolboxData("<{0}:FileService runat=server></{0}:FileService>")]
    internal class FileService : ViewerControlBase
    {
        #region Local Variables

        /// <summary>
        /// Type key for script registration and web resources. Its namespace prefixes every
        /// embedded resource name built below.
        /// </summary>
        private static Type _instanceType = typeof(FileService);
        private StringDictionary _translatedStrings;

        #endregion

        #region Convenience Accessors
        /// <summary>
        /// Should the control be rendered as an ActiveX object?
        /// </summary>
        private bool _useActiveX { get; set; }

        /// <summary>
        /// The file download location Uri object
        /// </summary>
        private Uri _fileDownloadLocation { get; set; }

        /// <summary>
        /// Gets the ViewerModel.
        /// </summary>
        private ViewerModel<FileServiceViewerDataModel> _viewerModel { get; set; }

        #endregion

        #region Local Variables

        /// <summary>
        /// True only when the configuration enables context menus and the request's context
        /// location is not the one excluded in the constructor.
        /// </summary>
        private bool _contextMenuEnabled = false;
        /// <summary>
        /// Permission flags passed to the web menu, keyed by names the menu reads.
        /// </summary>
        private StringDictionary _ctxMenuVals = null;

        #endregion

        internal FileService(ViewerModel<FileServiceViewerDataModel> ViewerModel)
           : base(ViewerModel, ViewerModel.DataModel)
        {
            // Assigned before the helper calls below because each of them reads the data model
            // through it.
            _viewerModel = ViewerModel;

            _translatedStrings = GetTranslatedStrings();
            _contextMenuEnabled = _viewerModel.Configuration.EnableContextMenu == ContextMenus.Enabled
                    && _viewerModel.DocumentRequest.ContextLocation != Contexts.Kofax;
            // Built even when the menu is disabled. BuildMenuBar is the only reader.
            _ctxMenuVals = GetContextMenuValues();
        }

        /// <summary>
        /// Creates all of the child controls within the OLE viewer HTML
        /// </summary>
        protected override void CreateChildControls()
        {
            // Register client side scripts the file service requires
            embeddedResourceManager.Styles.Include<OleAndPDFControl>(
                "Meldanix.Controls.Web.GenericViewer.UtilityControls.OleAndPdfControl.OleAndPdfControl_17.css");
            // Registration is guarded per page, so several instances on one page emit the workflow
            // task array only once.
            RegisterClientScripts();

            // The menu table is added before the viewer so it renders above it. _useActiveX and
            // _fileDownloadLocation are read from here on, so OnInit must already have set them.
            BuildMenuBar();

            // ActiveX mode adds the init script as raw markup. HTML mode registers script
            // variables and the script resource, then adds the HTML template.
            if (_useActiveX)
            {
                LiteralControl activexObj = new LiteralControl(GetClientSideScript());
                Controls.Add(activexObj);
            }
            else
            {
                // Build the HTML File Service Control
                BuildHTMLFileServiceControl();
            }

            // Set the id attribute of the container.
            Attributes.Add("id", "OleAndPdfContainer");

            base.CreateChildControls();
        }

        /// <summary>
        /// Determines the rendering mode and creates the download location.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnInit(EventArgs e)
        {
            //Determine whether to use ActiveX
            if (!_viewerModel.Configuration.HTMLOnlyViewer)
            {
                // Any configuration that is not HTML-only renders through ActiveX; otherwise
                // _useActiveX keeps its default of false.
                _useActiveX = true;
            }

            //If a context menu will be rendered and no script manager 
            //exists within the page yet, add a new scriptmanager.
            if (_contextMenuEnabled && ScriptManager.GetCurrent(Page) == null)
            {
                // Inserted at index 0 so it comes before the menu and other child controls. It is
                // skipped when the page already has one, because a page may hold only one
                // ScriptManager.
                Controls.AddAt(0, new ScriptManager());
            }

            // Runs before base.OnInit so the download URL exists before any child control is
            // built.
            CreateDownloadableStream();

            base.OnInit(e);
        }

        #region Rendering Emthods

        /// <summary>
        /// Creates the downloadable stream for either the file service or active x case.
        /// </summary>
        private void CreateDownloadableStream()
        {
            //package file info into object and serialize
            DownloadableStream fileStream = new DownloadableStream();
            // The stream and its metadata are packaged into one object that is exchanged for a
            // token. The URL carries only that token, not the file data.
            fileStream.stream = _viewerModel.DataModel.FileStream.FileStream;
            fileStream.fileName = FilenameUtility.GetFileName(_viewerModel.DataModel.Document.DocumentName);
            fileStream.fileExtension = _viewerModel.DataModel.Document.FileExtension;
            fileStream.contentType = _viewerModel.DataModel.FileStream.ContentType;
            // Example: a token abc gives the virtual root followed by
            // /DocumentDataHandler.ashx?action=getfile&downloadToken=abc. When OBToken is not
            // empty, &OBToken= and its URL-encoded form are appended. FormattableString.Invariant
            // formats the interpolated part with the invariant culture.
            string downloadToken = Meldanix.Applications.Web.Security.SecurityTokenMap.CreateToken(fileStream);

            //create the download url
            _fileDownloadLocation =
                new Uri(FormattableString.Invariant(
                    $"{_viewerModel.Configuration.VirtualRoot}/DocumentDataHandler.ashx?action=getfile&downloadToken={downloadToken}") +
                    (StringUtils.IsNullOrEmpty(OBToken) ? string.Empty : "&OBToken=" + OBTokenUrlEncoded));
        }

        /// <summary>
        /// Registers the Client Side Script Blocks needed for the FileService
        /// </summary>
        private void RegisterClientScripts()
        {
            // Emits a JavaScript array named workflowSystemTasks, built from each task's Name and
            // ID.
            if (!Page.ClientScript.IsClientScriptBlockRegistered(_instanceType, "WorkflowSystemTasks"))
            {
                // Register the Workflow System Task information in the 'workflowSystemTasks' array.
                string output = Json.FromElementList("workflowSystemTasks", _viewerModel.DataModel.Workflow.WorkflowSystemTasks,
                                                     "Name", "ID");
                Page.ClientScript.RegisterClientScriptBlock(_instanceType, "WorkflowSystemTasks", output, true);
            }
        }

        /// <summary>
        /// Builds the HTML File service mechanism .
        /// </summary>
        private void BuildHTMLFileServiceControl()
        {
            // Called only in HTML mode. The parameters it registers include _fileDownloadLocation,
            // which OnInit has already set.
            RegisterClientScriptVariables();
            Page.ClientScript.RegisterClientScriptResource(_instanceType,
                                                           _instanceType.Namespace +
                                                           ".UtilityControls.FileService.FileService.js");

            LiteralControl htmlMarkup = new LiteralControl() { Text = ResourceManager.GetHTMLResource(_instanceType.Namespace + ".UtilityControls.FileService.FileService.html") };
            Controls.Add(htmlMarkup);
        }

        /// <summary>
        /// Serializes the download URL, the web resource URL of the generic-document icon and the
        /// document name into one JSON object assigned to window.initializationParams. A second
        /// registration under the same type and key is ignored.
        /// </summary>
        private void RegisterClientScriptVariables()
        {
            Dictionary<string, object> initObject = new Dictionary<string, object>();

            initObject.Add("fileDownloadLocation", _fileDownloadLocation);
            initObject.Add("iconSource",
                           Page.ClientScript.GetWebResourceUrl(_instanceType,
                                                               _instanceType.Namespace +
                                                               ".UtilityControls.Images.GenericDocument.png"));
            initObject.Add("documentName", _viewerModel.DataModel.Document.DocumentName);
            Page.ClientScript.RegisterClientScriptBlock(_instanceType, "initializationParams",
                                                        string.Format("window.initializationParams = {0};",
                                                                      Json.SerializeObject(initObject)), true);
        }

        /// <summary>
        /// Returns the file extension to use as a value in the file extension property
        /// of the scripts
        /// </summary>
        private string GetFileExtension(long fileType)
        {
            string fileExtension = "";
            // Falls back to tmp when the document has no extension, or when its extension equals
            // .??? ignoring case. Any other extension is returned unchanged.
            if (!string.IsNullOrEmpty(_viewerModel.DataModel.Document.FileExtension))
            {
                if (string.Compare(_viewerModel.DataModel.Document.FileExtension, ".???", true) == 0)
                {
                    fileExtension = "tmp";
                }
                else
                {
                    fileExtension = _viewerModel.DataModel.Document.FileExtension;
                }
            }
            else
            {
                fileExtension = "tmp";
            }
            return fileExtension;
        }

        #endregion

        #region Scripts

        /// <summary>
        /// Returns the client-side init script for the FileService web control.
        /// </summary>
        /// <returns>A string containing the Script.</returns>
        private string GetClientSideScript()
        {
            // Builds an inline script bound to the OnInitControl event of dll_OBXFileSvc1 through
            // the for and event attributes. When the event fires, the script hides objectHolder,
            // sets the language id and OBToken, and starts the download from
            // _fileDownloadLocation. It then reports this document handle to the parent container,
            // but only if the container still displays that document.
            string fileExtension = GetFileExtension(_viewerModel.DataModel.Document.FileTypeId);
            // Converted to an unsigned integer so the script receives it as a plain number.
            uint langId = OnBaseUtility.ConvertToUInt32( _viewerModel.Configuration.LanguageId);
            string _clientSideScript = "<script type='text/javascript' for='dll_OBXFileSvc1' event='OnInitControl()'>\r\n" +
                         "document.getElementById('objectHolder').style.visibility = 'hidden';\r\n" +
                         "dll_OBXFileSvc1.LangID =" + langId.ToString() + ";\r\n" +
                         "dll_OBXFileSvc1.OBToken ='" + OBToken + "';\r\n" +
                         "dll_OBXFileSvc1.Download('" + _fileDownloadLocation?.ToString() + "');\r\n" +
                         "var container = window.parent.DocumentContainer || window.parent;\r\n" +
                         "if ( container.getCurrentDisplayDocID!= null && container.getCurrentDisplayDocID() == '" +
                         _viewerModel.DataModel.Document.DocumentHandle.ToString() + "')\r\n" +
                         "{\r\n" +
                         "\tcontainer.setLatestFileSvcDisplayedDocID('" +
                         _viewerModel.DataModel.Document.DocumentHandle.ToString() + "')\r\n" +
                         "}\r\n" +
                         "</script>";
            return _clientSideScript;
        }

        #endregion

        #region Convenience Methods

        private void BuildMenuBar()
        {
            // With the context menu disabled nothing is added here, including the ActiveX iframe.
            if (_contextMenuEnabled)
            {
                Type controlType = this.GetType();
                // The translated strings are emitted once per page as a languageStrings object for
                // the menu scripts.
                if (!Page.ClientScript.IsClientScriptBlockRegistered(controlType, "languageStrings"))
                {
                    // Register the language strings in the 'languageStrings' dictionary.
                    string output = Json.FromDictionary("languageStrings", _translatedStrings);
                    Page.ClientScript.RegisterClientScriptBlock(controlType, "languageStrings", output, true);
                }

                Page.ClientScript.RegisterClientScriptResource(controlType,
                                                               controlType.Namespace + ".Scripts.WebMenuEvents.js");

                // When CreateWebMenu returns null, neither the table nor the iframe is added.
                var webMenu = WebDataMenuControl.CreateWebMenu(Controls, _viewerModel, _viewerModel.DataModel, _viewerModel.DataModel.Workflow, _ctxMenuVals, false, false, true);

                if (webMenu != null)
                {
                    // The menu sits in a single full-width cell, with no cell padding or spacing,
                    // in a row with id MenuRow.
                    Table table = new Table();
                    table.Width = Unit.Percentage(100.0);
                    table.CellPadding = 0;
                    table.CellSpacing = 0;

                    TableRow row = new TableRow();
                    row.Attributes.Add("id", "MenuRow");
                    row.Attributes.Add("class", "oleAndPdfControlMenu");
                    row.Style.Add(HtmlTextWriterStyle.Width, "100%");

                    TableCell cell = new TableCell();
                    cell.Attributes.Add("class", "MenuRow_cell");
                    cell.Controls.Add(webMenu);
                    row.Cells.Add(cell);

                    table.Rows.Add(row);
                    Controls.Add(table);

                    if (_useActiveX)
                    {
                        // In ActiveX mode a zero-size, absolutely positioned iframe with id
                        // AXControl, loading blank.aspx, is added after the menu table.
                        LiteralControl frameActiveX = new LiteralControl("<iframe id='AXControl' src='" + _viewerModel.Configuration.VirtualRoot + "/blank.aspx' style='position:absolute;width:0;height:0;'></iframe>");
                        Controls.Add(frameActiveX);
                    }
                }
            }
        }

        /// <summary>
        /// Determine whether we use the HE_PageOnClose to close the page or just close the window
        /// </summary>
        private bool CloseContainingPage()
        {
            bool retValue = Context.Request.QueryString["CloseContainingPage"] != null
                                ? Convert.ToBoolean(Context.Request.QueryString["CloseContainingPage"])
                                : false;
            return retValue;
        }

        /// <summary>
        /// Gets the proper Javascript to close the window based upon whether we want
        /// to close just the current window or the parent containing this one.
        /// </summary>
        private string GetCloseWindowScript()
        {
            string returnValue = "";
            if (!CloseContainingPage())
            {
                returnValue = "window.close();";
            }
            else
            {
                returnValue = "window.top.close();";
            }

            return returnValue;
        }

        /// <summary>
        /// Gets a dictionary of translated strings for the file service
        /// </summary>
        /// <returns></returns>
        private StringDictionary GetTranslatedStrings()
        {
            // Each key is looked up through AddTranslationToDict. The resulting dictionary becomes
            // the languageStrings object registered in BuildMenuBar.
            StringDictionary dict = new StringDictionary();
            // Translated strings that will be used by Context Menu / JavaScript code.
            AddTranslationToDict(dict, "STR_RC_KEYWORDS");
            AddTranslationToDict(dict, "STR_RC_HISTORY");
            AddTranslationToDict(dict, "STR_RC_REINDEX");
            AddTranslationToDict(dict, "STR_RC_PROPERTIES");
            AddTranslationToDict(dict, "STR_RC_CROSSREFERENCES");
            // Only this entry passes the localized document type name as an extra argument.
            AddTranslationToDict(dict, "STR_RC_XREFNOTCONFIGURED", _viewerModel.DataModel.Document.DocumentTypeLocalizedName);
            AddTranslationToDict(dict, "STR_RC_NOTES");
            AddTranslationToDict(dict, "STR_RC_REVISIONRENDITION");
            AddTranslationToDict(dict, "STR_RC_PRINT");
            AddTranslationToDict(dict, "STR_RC_FILE");
            AddTranslationToDict(dict, "STR_RC_SHOW_FOLDER_LOCATIONS");

            AddTranslationToDict(dict, "STR_RC_EXECUTEFILTER");
            AddTranslationToDict(dict, "STR_RC_CREATEOBJECT");
            AddTranslationToDict(dict, "STR_RC_EXECUTEWORKFLOW");
            AddTranslationToDict(dict, "STR_RC_OPENWORKFLOW");
            AddTranslationToDict(dict, "STR_RC_WORKFLOWQUEUES");
            AddTranslationToDict(dict, "STR_RC_PREVIOUSDOCUMENT");
            AddTranslationToDict(dict, "STR_RC_NEXTDOCUMENT");

            AddTranslationToDict(dict, "STR_RC_VIEW_IN_NATIVE_APP");
            AddTranslationToDict(dict, "STR_RC_REMOVEFROMENVELOPE");
            AddTranslationToDict(dict, "STR_RC_PLEASEWAIT");

            AddTranslationToDict(dict, "STR_RC_DOCUMENT");
            AddTranslationToDict(dict, "STR_RC_EDIT");
            AddTranslationToDict(dict, "STR_RC_PROCESS");
            AddTranslationToDict(dict, "STR_RC_WORKVIEW");

            AddTranslationToDict(dict, "STR_RC_REVISIONNUMBER");
            AddTranslationToDict(dict, "STR_RC_OF");
            AddTranslationToDict(dict, "STR_RC_WORKFLOW");
            AddTranslationToDict(dict, "STR_RC_SYSTEM_TASKS");
            AddTranslationToDict(dict, "STR_RC_LOADING");
            AddTranslationToDict(dict, "STR_RC_LOADING_OLE_DOCUMENT");
            AddTranslationToDict(dict, "STR_RC_WORD_DOCUMENT");
            AddTranslationToDict(dict, "STR_RC_EXCEL_DOCUMENT");
            AddTranslationToDict(dict, "STR_RC_POWERPOINT_DOCUMENT");

            AddTranslationToDict(dict, "STR_RC_VIEWNOTES");
            AddTranslationToDict(dict, "STR_RC_VIEWTHREADS");
            AddTranslationToDict(dict, "STR_RC_NO_FOLDERS_FOUND");
            AddTranslationToDict(dict, "STR_RC_CLICK_DOWNLOAD_LINK");

            AddTranslationToDict(dict, "STR_RC_GENERATE_PACKET");

            return dict;
        }

        /// <summary>
        /// Gets a dictionary of string values for the file service
        /// </summary>
        /// <returns></returns>
        private StringDictionary GetContextMenuValues()
        {
            // Every value is a bool turned into text, so the menu receives True or False.
            // StringDictionary stores keys in lower case, so folderingRights,
            // hasRevisionRenditionRights and fromWorkflow come back as lower-case keys. Adding a
            // duplicate key throws.
            StringDictionary dict = new StringDictionary();
            dict.Add("documenthistoryrights", _viewerModel.DataModel.UserAccessPermissions.DocumentHistory.ToString());
            dict.Add("printrights", _viewerModel.DataModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.DocumentPrint).ToString());
            dict.Add("folderingRights", _viewerModel.DataModel.UserAccessPermissionsWithOverrides.ViewFolder.ToString());
            dict.Add("overlay", _viewerModel.DataModel.Document.IsOverlayConfigured.ToString());
            // Delete is offered when either whole-document delete or page delete is granted.
            dict.Add("deleterights", (_viewerModel.DataModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.DocumentDelete) || _viewerModel.DataModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.GdPageDelete)).ToString());
            dict.Add("addnoterights", _viewerModel.DataModel.Note.HasNoteTypes.ToString());
            dict.Add("readonly", _viewerModel.DataModel.Document.ReadOnly.ToString());
            dict.Add("readonlyhtml", _viewerModel.DataModel.Document.ReadOnlyHTML.ToString());
            dict.Add("reindexrights", _viewerModel.DataModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.DocumentReIndex).ToString());
            // The workflow entries need both the license and the matching user permission; the
            // WorkView entry below follows the same rule.
            dict.Add("workflowrights", (_viewerModel.DataModel.License.Workflow && _viewerModel.DataModel.UserAccessPermissions.Workflow).ToString());
            dict.Add("workflowrestrictedrights", (_viewerModel.DataModel.License.Workflow && _viewerModel.DataModel.UserAccessPermissions.WorkflowRestricted).ToString());
            // && binds tighter than ||, so this is true with RevisionRendition alone. With
            // AutomatedDocumentStamping it is true only when the document also has a stamped
            // version.
            dict.Add("hasRevisionRenditionRights", (_viewerModel.DataModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.RevisionRendition)
                || _viewerModel.DataModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.AutomatedDocumentStamping) && _viewerModel.DataModel.Document.HasStampedVersion).ToString());
            dict.Add("workviewrights", (_viewerModel.DataModel.License.WorkView && _viewerModel.DataModel.UserAccessPermissions.WorkView).ToString());
            // True only when the request's context location is the workflow context.
            dict.Add("fromWorkflow", (_viewerModel.DocumentRequest.ContextLocation == Contexts.Workflow).ToString());
            dict.Add("discussionthreadrights", _viewerModel.DataModel.License.Collaboration.ToString());
            dict.Add("adddoctoworkspacerights", _viewerModel.DataModel.UserAccessPermissions.AddToWorkspacePrivilege.ToString());
            dict.Add("adddoctoreadinggrouprights", _viewerModel.DataModel.UserAccessPermissions.AddToReadingGroupPrivilege.ToString());
            dict.Add("viewkeywordsrights", _viewerModel.DataModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.ViewKeywords).ToString());
            dict.Add("propertiesrights", _viewerModel.DataModel.UserAccessPermissions.DocumentInformation.ToString());
            dict.Add("saveencoding", _viewerModel.DataModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.SaveEncoding).ToString());
            dict.Add("saveandcopyrights", _viewerModel.DataModel.DocumentPrivileges.Privileges.IsFlagSet(DocumentPrivilege.SaveAndCopy).ToString());
            dict.Add("documentpacketsrights", HasDocumentPacketsRights(_viewerModel.DataModel.License, _viewerModel.DataModel.UserAccessPermissionsWithOverrides).ToString());
            
            return dict;
        }

        #endregion
    }
}
