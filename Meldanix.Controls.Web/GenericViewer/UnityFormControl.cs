/*
 * Renders a form page inside an iframe, together with its stylesheet, script includes, a
 * client-side start-up function, a right-click context menu and an optional status bar. There are
 * three ways to construct it. The public constructors take ready-made viewer properties. The
 * internal constructor derives properties, menu privileges and status-bar data from a ViewerModel.
 * CreateChildControls first emits the resource links, including the script that defines the init
 * function, and then the container holding the iframe and menu. The iframe's onload handler later
 * calls that init function and the menu's init function. GetContextMenuControl turns the feature
 * tree from GetContextMenuFeatures into menu items. That tree merges the privileges with the site
 * configuration.
 */
using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Common;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Controls.Web.ContextMenu;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Controls.Web.Viewer;
using Meldanix.Core.ServiceHandlers.Enumerations;
using Meldanix.Public.Generic;
using Meldanix.Workflow;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.Script.Serialization;
using DocumentPrivilege = Meldanix.DocumentPrivilege;

namespace Meldanix.Controls.Web.GenericViewer
{
    public class UnityFormControl: ViewerControlBase
    {

        /// <summary>
        /// Supplies the iframe source URL, the init-script arguments, the Create and IsShared flags
        /// and the revision number; every constructor sets it, and most members read it without a
        /// null check.
        /// </summary>
        private UnityFormViewerProperties _properties;
        /// <summary>
        /// When this stays null, the context menu is still created and bound to the iframe but gets
        /// no items; the internal constructor fills it only when context menus are enabled in the
        /// configuration.
        /// </summary>
        private ContextMenuPrivileges _contextMenuPrivileges;
        /// <summary>
        /// When null, IncludeStatusBar is false, so GetStatusBarControl is never called and never
        /// dereferences it.
        /// </summary>
        private StatusBarProperties _statusBarProperties;
        /// <summary>
        /// Assigned only by the internal constructor; with either public constructor it stays null,
        /// and the cross-reference, staple, system-task and GenerateScripts paths test for that.
        /// </summary>
        private ViewerModel<UnityFormViewerDataModel> _viewerModel
        {
            get;
            set;
        }
        /// <summary>
        /// A status bar is shown only when status-bar data exists and the form is not being
        /// created; for example, Create set to true suppresses it even when the data is present.
        /// </summary>
        protected virtual bool IncludeStatusBar
        {
            get
            {
                return
                    _statusBarProperties != null
                    && !_properties.Create;
            }
        }

        /// <summary>
        /// Case-insensitive substring test of the current request's user agent for "ipad", "iphone"
        /// or "ipod", so it needs HttpContext.Current to hold a request.
        /// </summary>
        private bool IsIOSDevice
        {
            get
            {
                return
                    (StringUtils.Contains(HttpContext.Current.Request.UserAgent, "ipad", StringComparison.OrdinalIgnoreCase) ||
                     StringUtils.Contains(HttpContext.Current.Request.UserAgent, "iphone", StringComparison.OrdinalIgnoreCase)) ||
                    StringUtils.Contains(HttpContext.Current.Request.UserAgent, "ipod", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Defined as a client function by GetServiceProviderInitializationScript and invoked from
        /// the iframe onload, so both places depend on this single value.
        /// </summary>
        protected static readonly string ScriptInitMethodName = "InitUnityFormControl";
        /// <summary>
        /// Only placed in the onload call of shared forms; no script emitted by this class defines
        /// it.
        /// </summary>
        protected static readonly string ViewportInitMethodName = "InitParentViewport";
        /// <summary>
        /// Used as a static client ID and passed to the init script, the print command, the
        /// viewport call and CreateIFrameMenu, so all of these must see the same value.
        /// </summary>
        protected string iframeClientID = "uf_hostframe";
        /// <summary>
        /// Turns values into JavaScript literals for generated script, so strings are quoted and
        /// escaped, and booleans become true or false.
        /// </summary>
        protected JavaScriptSerializer _serializer = new JavaScriptSerializer();

        /// <summary>
        /// Stores the arguments as given; it sets neither _docGuid nor _viewerModel.
        /// </summary>
        public UnityFormControl(
            UnityFormViewerProperties properties,
            ContextMenuPrivileges contextMenuPrivileges,
            StatusBarProperties statusBarProperties = null)
        {
            _properties = properties;
            _contextMenuPrivileges = contextMenuPrivileges;
            _statusBarProperties = statusBarProperties;

        }

        /// <summary>
        /// Builds everything from the model. The document handle, revision, file type, virtual root
        /// and the request's read-only flag feed BuildInternalViewProperties.
        /// </summary>
        internal UnityFormControl(ViewerModel<UnityFormViewerDataModel> viewerModel)
            : base(viewerModel, viewerModel.DataModel)
        {
            _viewerModel = viewerModel;
            // A fresh identifier per instance, "uform_" followed by the 36-character hyphenated
            // GUID text, so two controls on one page do not share it.
            _docGuid = "uform_" + Guid.NewGuid().ToString();
            _properties = UnityFormViewerProperties.BuildInternalViewProperties(
                _viewerModel.Configuration.VirtualRoot,
                _viewerModel.DataModel.Document.DocumentHandle,
                _viewerModel.DataModel.Document.RevisionId,
                _viewerModel.DataModel.Document.FileTypeId,
                _docGuid,
                viewerModel.DocumentRequest.ReadOnly);

            // Privileges are computed from the data model only here; GetContextMenuValues reads
            // _viewerModel, which was assigned above, so this must stay after that assignment.
            if (_viewerModel.Configuration.EnableContextMenu == ContextMenus.Enabled)
            {
                _contextMenuPrivileges = new ContextMenuPrivileges(GetContextMenuValues(_viewerModel.DataModel, _viewerModel.DocumentRequest.ContextLocation));
            }

            // Status-bar data is built only when the configuration asks for it; otherwise
            // _statusBarProperties stays null.
            if (viewerModel.Configuration.DisplayStatusBar)
            {
                _statusBarProperties = new StatusBarProperties
                {
                    NoteCount = _viewerModel.DataModel.Document.NumNotesOnDoc,
                    ThreadCount = _viewerModel.DataModel.Collaboration.ThreadCount,
                    IsCollaborationLicensed = _viewerModel.DataModel.License.Collaboration
                };
            }


        }

        /// <summary>
        /// Chains to the first constructor with null privileges and status bar, so this form gets
        /// an empty context menu and no status bar.
        /// </summary>
        public UnityFormControl(UnityFormViewerProperties properties)
            : this(properties, null, null)
        {
            _docGuid = properties.DocGuid;

            // Stores a DocumentPrivileges entry in session under "priv_" plus the guid; for guid
            // "uform_x" the key is "priv_uform_x". FromWorkflow is false, and Context must expose
            // a live session when this runs.
            Context.Session["priv_" + _docGuid] = new DocumentPrivileges
            {
                DocumentId = properties.DocumentHandle,
                FromWorkflow = false,
            };        
        }

        /// <summary>
        /// The script tag takes its src from the configured jQuery path, which is inserted into the
        /// markup as it stands.
        /// </summary>
        private static string CreateJQueryScript()
        {
            return string.Format("<script type=\"text/javascript\" src=\"{0}\"></script>",
                WebClientConfig.Instance.JQueryPath);
        }

        /// <summary>
        /// Same shape as the jQuery tag, but for the jQuery Migrate path; CreateResourceLinks adds
        /// it after jQuery.
        /// </summary>
        private static string CreateJQueryMigrateScript()
        {
            return string.Format("<script type=\"text/javascript\" src=\"{0}\"></script>",
                WebClientConfig.Instance.JQueryMigratePath);
        }

        /// <summary>
        /// The returned tag defines the init function, which calls initializeServiceProviderObject
        /// with eight serialized arguments in a fixed order. They are: iframe id, session key,
        /// target page, disconnect-on-submit flag, localized strings, doc guid, document handle and
        /// embedded flag. Reordering them here would shift every client parameter.
        /// </summary>
        protected virtual string GetServiceProviderInitializationScript()
        {

            // Serialized as a JSON object that maps each string key to its localized text, so
            // client code can look up the text by key.
            Dictionary<string, string> localizedStrings = new Dictionary<string, string>();
            localizedStrings.Add("STR_RC_COMPLETEANOTHERFORM", MeldanixWebControl.Localize("STR_RC_COMPLETEANOTHERFORM", EscapeType.Html));
            // Side effect: registers the loading-indicator script block on the Page, so this
            // method requires Page to be set.
            AddLoadingIndicatorAssets();
            return
            "<script type='text/javascript'>" + Environment.NewLine
            + "function " + ScriptInitMethodName + "() { "
            + "initializeServiceProviderObject(" + Environment.NewLine
            + _serializer.Serialize(iframeClientID) + ", " + _serializer.Serialize(_properties.SessionIdentifierKey) + ", " + _serializer.Serialize(_properties.TargetPage) + ","
            + _serializer.Serialize(_properties.DisconnectOnSubmit) + ", "
            + _serializer.Serialize(localizedStrings) + ", " + _serializer.Serialize(_properties.DocGuid) + ", " + _serializer.Serialize(_properties.DocumentHandle) + ", "
            + _serializer.Serialize(_properties.isEmbeddedForm)
            + Environment.NewLine + "); };"
            + Environment.NewLine + Environment.NewLine
            + "</script>";
        }

        /// <summary>
        /// Registers the localized loading text used by the loading indicator script on the Page.
        /// </summary>
        protected void AddLoadingIndicatorAssets()
        {
            // The text is HTML-escaped and then inserted between single quotes in a JavaScript
            // object literal.
            string localizedLoadingText = MeldanixWebControl.Localize("STR_UC_FORM", EscapeType.Html);
            string script = string.Format("var UnityFormControlLoadAssets = {{ strRcUnityForm: '{0}'}};", localizedLoadingText);
            // Registration is keyed by type and name, so repeated calls add the block once; the
            // final true makes the manager wrap it in script tags.
            this.Page.ClientScript.RegisterClientScriptBlock(GetType(), "UnityFormControlLoadAssets", script, true);
        }

        /// <summary>
        /// Build order matters: resource links come first, so the init function is defined before
        /// the iframe whose onload calls it, and the status bar follows the content.
        /// </summary>
        protected override void CreateChildControls()
        {
            CreateResourceLinks();

            // For example, on an iPhone the outer element gets class "uformViewerContainer isIOS".
            var classes = new List<string>{"uformViewerContainer"};
            UpdateClassForIOS(classes);

            Attributes.Add("class", string.Join(" ", classes));

            HtmlGenericControl viewerContent = new HtmlGenericControl("div");
            IList<string> classNames = new List<string>();
            classNames.Add("uformViewerContainer_content");
            // This second iOS check uses the page's own IsIOS flag when the page is a
            // WebClientBase, independent of the user-agent test above.
            if (IsWebClientBase && ((WebClientBase)Page).IsIOS)
            {
                classNames.Add("ios-iframe-wrapper");
            }
            viewerContent.Attributes.Add("class", string.Join(" ", classNames));

            HtmlGenericControl iframe = GetIFrameElement();

            viewerContent.Controls.Add(iframe);

            viewerContent.Controls.Add(GetContextMenuControl());

            Controls.Add(viewerContent);

            if (IncludeStatusBar)
            {
                Controls.Add(GetStatusBarControl());
            }
            base.CreateChildControls();

            // Marks the tree as built so Render does not build it a second time.
            this.ChildControlsCreated = true;
        }

        /// <summary>
        /// Unity forms have no page number, so -1 is passed. The collaboration indicator is always
        /// visible when licensed and hidden otherwise. Staple drag-and-drop is enabled only when a
        /// viewer model exists and its note data allows creating staples.
        /// </summary>
        protected virtual StatusBarCtrl GetStatusBarControl()
        {
            var statusBarControl = new StatusBarCtrl(
                _properties.RevisionNumber,
                -1, //unity forms don't have a page number
                false, //isShared
                _statusBarProperties.ThreadCount,
                new StatusBarDisplayProperties
                {
                    CollaborationThreadsIndicatorMode = _statusBarProperties.IsCollaborationLicensed ? DisplayMode.VisibleAlways : DisplayMode.Hidden,
                    StapleDragDropAreaEnabled = _viewerModel != null && _viewerModel.DataModel.Note.CreateStaple
                }
                );

            // Note count is applied after construction because the constructor does not take it.
            statusBarControl.NoteCount = _statusBarProperties.NoteCount;

            statusBarControl.Attributes.Add("class", "uformViewerContainer_statusBar");
            return statusBarControl;
        }

        /// <summary>
        /// Static ID mode makes the rendered id exactly "uf_hostframe" rather than a
        /// container-prefixed one, which the generated scripts pass by that value.
        /// </summary>
        protected virtual HtmlGenericControl GetIFrameElement()
        {
            var iframe = new HtmlGenericControl("iframe");
            iframe.ID = iframeClientID;
            iframe.Attributes.Add("name", iframe.ID);
            iframe.ClientIDMode = ClientIDMode.Static;
            // For a non-shared form the handler is "javascript:InitUnityFormControl();" followed
            // by the context menu's init call; menu init happens here because the menu does not
            // attach its own init script.
            var onLoad = "javascript:" + ScriptInitMethodName + "();" + ContextMenu.ContextMenu.ScriptInitMethodName + "();";
            if (_properties.IsShared)
            {
                // Shared forms also get, for example, InitParentViewport("uf_hostframe",true);
                // when the user agent is an iPad.
                onLoad = onLoad + ViewportInitMethodName + "(" + _serializer.Serialize(iframeClientID) + "," + _serializer.Serialize(IsIOSDevice) + ");";
            }
            iframe.Attributes.Add("onload", onLoad);
            // The source URL comes from the properties, which use the current HTTP context to
            // write it.
            string iframeSourceUrl = _properties.WriteSourceUrl(Context);
            iframe.Attributes.Add("src", iframeSourceUrl);
            iframe.Attributes.Add("class", "uformViewerContainer_contentFrame");
            return iframe;
        }
        /// <summary>
        /// Emits the stylesheet and then the scripts in dependency order: jQuery, jQuery Migrate,
        /// the service-provider script, the control script, and finally the init script. Because of
        /// this order, libraries load before the code that uses them.
        /// </summary>
        protected void CreateResourceLinks()
        {
            // Placeholder {1} is a newline that surrounds the link tag; {0} is the embedded
            // stylesheet resource URL.
            var styleScriptMarkup = string.Format(
                "{1}<link id='UnityFormControlStyle' rel='stylesheet' type='text/css' href='{0}' />{1}", 
                Page.ClientScript.GetWebResourceUrl(typeof(UnityFormControl), "Meldanix.Controls.Web.GenericViewer.UtilityControls.UnityForms.UnityFormControlStyle.css"),
                Environment.NewLine);

            Controls.Add(new LiteralControl(styleScriptMarkup));

            LiteralControl jQuery = new LiteralControl(CreateJQueryScript());
            Controls.Add(jQuery);
            LiteralControl jQueryMigrate = new LiteralControl(CreateJQueryMigrateScript());
            Controls.Add(jQueryMigrate);
            // The resource URL is HTML-encoded because it sits in an attribute, and its query
            // string may contain ampersands.
            LiteralControl sps = new LiteralControl(@"<script type=""text/javascript"" src=""" + HttpUtility.HtmlEncode(EmbeddedScripts.GetWebResourceUrl(Page, @"Meldanix.Web.Resources.Scripts.WebServiceProvider.js")) + @"""></script>");
            Controls.Add(sps);
            LiteralControl control = new LiteralControl(@"<script type=""text/javascript"" src=""" + HttpUtility.HtmlEncode(Page.ClientScript.GetWebResourceUrl(typeof(UnityFormControl), "Meldanix.Controls.Web.GenericViewer.UtilityControls.UnityForms.UnityFormControl.js")) + @"""></script>");
            Controls.Add(control);
            LiteralControl initScript = new LiteralControl(GetServiceProviderInitializationScript());
            Controls.Add(initScript);
        }

        /// <summary>
        /// The init script is not attached because the iframe onload calls the menu init. Items
        /// follow a fixed order with separators between groups, and each item is added only when
        /// its feature is visible. Enabled controls whether the item is usable.
        /// </summary>
        protected ContextMenu.ContextMenu GetContextMenuControl()
        {
            var contextMenuControl = new ContextMenu.ContextMenu();
            contextMenuControl.ID = "contextMenuControl";
            contextMenuControl.AttachInitScript = false;

            // Without privileges the menu keeps no items and no post-load handler, but it is still
            // bound to the iframe below.
            if (_contextMenuPrivileges != null)
            {
                ContextMenuFeature features = GetContextMenuFeatures();
                // The feature key is all lowercase, while the item name may use camel case, for
                // example "crossreferences" and "crossReferences"; client code sees only the name.
                if (features["keywords"].Visible)
                {
                    contextMenuControl.Items.Add(
                        new ContextMenuItem
                        {
                            text = MeldanixWebControl.Localize("STR_RC_KEYWORDS", EscapeType.Html),
                            command = "GenericViewer.PerformDocumentAction('keywords');",
                            isEnabled = features["keywords"].Enabled,
                            name = "keywords"
                        }
                        );
                }
                if (features["history"].Visible)
                {
                    contextMenuControl.Items.Add(
                        new ContextMenuItem
                        {
                            text = MeldanixWebControl.Localize("STR_RC_HISTORY", EscapeType.Html),
                            command = "GenericViewer.PerformDocumentAction('history');",
                            isEnabled = features["history"].Enabled,
                            name = "history"
                        }
                        );
                }

                if (features["crossreferences"].Visible)
                {
                    contextMenuControl.Items.Add(
                        new ContextMenuItem
                        {
                            text = MeldanixWebControl.Localize("STR_RC_CROSSREFERENCES", EscapeType.Html),
                            command = "GenericViewer.PerformDocumentAction('crossreferences');",
                            isEnabled = features["crossreferences"].Enabled,
                            name = "crossReferences"
                        }
                        );
                }

                // One separator closes the first group if any of its three items was visible; for
                // example, with only history visible, a single separator follows it.
                addSeparatorIfAnyVisible(contextMenuControl, features, new[] { "keywords", "history", "crossreferences" });

                // This item carries its own trailing separator rather than using the group helper.
                if (features["removefromenvelope"].Visible)
                {
                    contextMenuControl.Items.Add(
                        new ContextMenuItem
                        {
                            text = MeldanixWebControl.Localize("STR_RC_REMOVEFROMENVELOPE", EscapeType.Html),
                            command = "GenericViewer.PerformDocumentAction('removefromenvelope');",
                            isEnabled = features["removefromenvelope"].Enabled,
                            name = "removeFromEnvelope"
                        }
                        );

                    contextMenuControl.Items.Add(ContextMenuItem.Separator);
                }

                // Notes are always visible, because GetContextMenuFeatures shows them
                // unconditionally, so the separator after this group is always added.
                if (features["notes"].Visible)
                {
                    contextMenuControl.Items.Add(
                        new ContextMenuItem
                        {
                            text = MeldanixWebControl.Localize("STR_RC_NOTES", EscapeType.Html),
                            command = "GenericViewer.viewNotes();",
                            isEnabled = features["notes"].Enabled,
                            name = "notes"
                        }
                        );
                }
                if (features["reindex"].Visible)
                {
                    contextMenuControl.Items.Add(
                        new ContextMenuItem
                        {
                            text = MeldanixWebControl.Localize("STR_RC_REINDEX", EscapeType.Html),
                            command = "GenericViewer.PerformDocumentAction('reindex');",
                            isEnabled = features["reindex"].Enabled,
                            name = "reIndex"
                        }
                        );
                }


                if (features["print"].Visible)
                {
                    contextMenuControl.Items.Add(new ContextMenuItem
                    {
                        text = MeldanixWebControl.Localize("STR_RC_PRINT", EscapeType.Html),
                        command = "PrintForm(" + _serializer.Serialize(iframeClientID) + ");",
                        isEnabled = features["print"].Enabled,
                        name = "print"
                    }
                    );
                }

                if (features["deletedocument"].Visible)
                {
                    contextMenuControl.Items.Add(
                        new ContextMenuItem
                        {
                            text = MeldanixWebControl.Localize("STR_RC_DELETEDOCUMENT", EscapeType.Html),
                            command = "GenericViewer.PerformDocumentAction('deletedocument');",
                            isEnabled = features["deletedocument"].Enabled,
                            name = "deleteDocument"
                        }
                        );
                }

                addSeparatorIfAnyVisible(contextMenuControl, features, new[] { "notes", "reindex", "print", "deletedocument" });

                if (features["generatepacket"].Visible)
                {
                    contextMenuControl.Items.Add(new ContextMenuItem
                    {
                        text = MeldanixWebControl.Localize("STR_RC_GENERATE_PACKET", EscapeType.Html),
                        command = "GenericViewer.PerformDocumentAction('generatepacket');",
                        isEnabled = features["generatepacket"].Enabled,
                        name = "generatePacket"
                    }
                    );
                }

                addSeparatorIfAnyVisible(contextMenuControl, features, new[] { "generatepacket" });

                // A parent item has no command; its children go into its own items list and appear
                // as a submenu.
                if (features["workflow"].Visible)
                {
                    ContextMenuItem workflowParentMenuItem =
                        new ContextMenuItem
                        {
                            text = MeldanixWebControl.Localize("STR_RC_WORKFLOW", EscapeType.Html),
                            isEnabled = features["workflow"].Enabled,
                            name = "workflow"
                        };
                    contextMenuControl.Items.Add(workflowParentMenuItem);
                    if (features["workflow"]["executeworkflow"].Visible)
                    {
                        workflowParentMenuItem.items.Add(
                            new ContextMenuItem
                            {
                                text = MeldanixWebControl.Localize("STR_RC_EXECUTEWORKFLOW", EscapeType.Html),
                                command = "GenericViewer.PerformDocumentAction('executeworkflow');",
                                isEnabled = features["workflow"]["executeworkflow"].Enabled,
                                name = "executeWorkflow"
                            }
                            );
                    }
                    if (features["workflow"]["showworkflowlocations"].Visible)
                    {
                        workflowParentMenuItem.items.Add(
                            new ContextMenuItem
                            {
                                text = MeldanixWebControl.Localize("STR_RC_WORKFLOWQUEUES", EscapeType.Html),
                                command = "GenericViewer.PerformDocumentAction('showworkflowlocations');",
                                isEnabled = features["workflow"]["showworkflowlocations"].Enabled,
                                name = "showWorkflowLocations"
                            }
                            );
                    }
                    if (features["workflow"]["openworkflow"].Visible)
                    {
                        workflowParentMenuItem.items.Add(
                            new ContextMenuItem
                            {
                                text = MeldanixWebControl.Localize("STR_RC_OPENWORKFLOW", EscapeType.Html),
                                command = "GenericViewer.PerformDocumentAction('openworkflow');",
                                isEnabled = features["workflow"]["openworkflow"].Enabled,
                                name = "openWorkflow"
                            }
                            );
                    }
                }
                // Checked outside the workflow block, so this submenu is a top-level item. It
                // appears only when the system-task feature is visible, a viewer model exists and
                // the task list is non-empty.
                if (features["workflow"]["systemtasks"].Visible)
                {
                    ServiceObjectList<Meldanix.Types.Element> systemTasks = _viewerModel != null ? _viewerModel.DataModel.Workflow.WorkflowSystemTasks : null;
                    if ((systemTasks != null) && (systemTasks.Count > 0))
                    {
                        ContextMenuItem systemTaskParentMenuItem =
                            new ContextMenuItem
                            {
                                text = MeldanixWebControl.Localize("STR_RC_WORKFLOWSYSTEMTASKS", EscapeType.Html),
                                isEnabled = features["workflow"]["systemtasks"].Enabled,
                                name = "systemTasks"
                            };
                        contextMenuControl.Items.Add(systemTaskParentMenuItem);
                        foreach (var systemTask in systemTasks)
                        {
                            // Each task element is read through its "ID" and "Name" fields and
                            // converted to strings.
                            string id = Convert.ToString(systemTask["ID"]);
                            string name = Convert.ToString(systemTask["Name"]);
                            systemTaskParentMenuItem.items.Add(new ContextMenuItem
                            {
                                text = HttpUtility.HtmlEncode(name),
                                command = String.Format("OnMenuActionWorkflowSystemTask({0},'{1}');", id, HttpUtility.JavaScriptStringEncode(name))
                            }
                                    );
                        }
                    }
                }


                // Collaboration, knowledge transfer and workview all follow the same pattern: a
                // parent item added when visible, then each visible child nested under it.
                if (features["collaboration"].Visible)
                {
                    ContextMenuItem collaborateParentMenuItem =
                        new ContextMenuItem
                        {
                            text = MeldanixWebControl.Localize("STR_RC_COLLABORATION", EscapeType.Html),
                            isEnabled = features["collaboration"].Enabled,
                            name = "collaboration"
                        };
                    contextMenuControl.Items.Add(collaborateParentMenuItem);


                    if (features["collaboration"]["createnewthread"].Visible)
                    {
                        collaborateParentMenuItem.items.Add(
                            new ContextMenuItem
                            {
                                text = MeldanixWebControl.Localize("STR_RC_CREATENEWTHREAD", EscapeType.Html),
                                command = "GenericViewer.PerformDocumentAction('createnewthread');",
                                isEnabled = features["collaboration"]["createnewthread"].Enabled,
                                name = "createNewThread"
                            }
                            );
                    }
                    if (features["collaboration"]["viewthreads"].Visible)
                    {
                        collaborateParentMenuItem.items.Add(
                            new ContextMenuItem
                            {
                                text = MeldanixWebControl.Localize("STR_RC_VIEWTHREADS", EscapeType.Html),
                                command = "GenericViewer.PerformDocumentAction('viewthreads');",
                                isEnabled = features["collaboration"]["viewthreads"].Enabled,
                                name = "viewThreads"
                            }
                            );
                    }
                    if (features["collaboration"]["addtoworkspace"].Visible)
                    {
                        collaborateParentMenuItem.items.Add(
                            new ContextMenuItem
                            {
                                text = MeldanixWebControl.Localize("STR_RC_ADDTOWORKSPACE", EscapeType.Html),
                                command = "GenericViewer.PerformDocumentAction('addtoworkspace');",
                                isEnabled = features["collaboration"]["addtoworkspace"].Enabled,
                                name = "addToWorkspace"
                            }
                            );
                    }
                }
                if (features["knowledgetransfer"].Visible)
                {
                    ContextMenuItem knowledgeTransferMenuItem =
                        new ContextMenuItem
                        {
                            text = MeldanixWebControl.Localize("STR_RC_KNOWLEDGETRANSFER", EscapeType.Html),
                            isEnabled = features["knowledgetransfer"].Enabled,
                            name = "knowledgeTransfer"
                        };
                    contextMenuControl.Items.Add(knowledgeTransferMenuItem);
                    if (features["knowledgetransfer"]["addtoreadinggroup"].Visible)
                    {
                        knowledgeTransferMenuItem.items.Add(
                            new ContextMenuItem
                            {
                                text = MeldanixWebControl.Localize("STR_RC_ADDTOREADINGGROUP", EscapeType.Html),
                                command = "GenericViewer.PerformDocumentAction('addtoreadinggroup');",
                                isEnabled = features["knowledgetransfer"]["addtoreadinggroup"].Enabled,
                                name = "addToReadingGroup"
                            }
                            );
                    }
                }
                if (features["workview"].Visible)
                {
                    ContextMenuItem workviewParentMenuItem =
                        new ContextMenuItem
                        {
                            text = MeldanixWebControl.Localize("STR_RC_WORKVIEW", EscapeType.Html),
                            isEnabled = features["workview"].Enabled,
                            name = "workview"
                        };
                    contextMenuControl.Items.Add(workviewParentMenuItem);

                    if (features["workview"]["executefilter"].Visible)
                    {
                        workviewParentMenuItem.items.Add(
                            new ContextMenuItem
                            {
                                text = MeldanixWebControl.Localize("STR_RC_EXECUTEFILTER", EscapeType.Html),
                                command = "GenericViewer.PerformDocumentAction('executefilter');",
                                isEnabled = features["workview"]["executefilter"].Enabled,
                                name = "executeFilter"
                            }
                            );
                    }
                    if (features["workview"]["createobject"].Visible)
                    {
                        workviewParentMenuItem.items.Add(
                            new ContextMenuItem
                            {
                                text = MeldanixWebControl.Localize("STR_RC_CREATEOBJECT", EscapeType.Html),
                                command = "GenericViewer.PerformDocumentAction('createobject');",
                                isEnabled = features["workview"]["createobject"].Enabled,
                                name = "createObject"
                            }
                            );
                    }
                }

                // The separator is always added, and its visibility follows the properties
                // feature, so the item list keeps the same shape either way.
                contextMenuControl.Items.Add(
                        new ContextMenuItem
                        {
                            isSeparator = true,
                            name = "navigationSeparator",
                            isVisible = features["properties"].Visible
                        }
                        );

                if (features["properties"].Visible)
                {
                    contextMenuControl.Items.Add(
                        new ContextMenuItem
                        {
                            text = MeldanixWebControl.Localize("STR_RC_PROPERTIES", EscapeType.Html),
                            command = "GenericViewer.PerformDocumentAction('properties');",
                            isEnabled = features["properties"].Enabled,
                            name = "properties"
                        }
                        );
                }
                // Previous and next items are always added, with the visible and enabled flags
                // copied from the features. GetContextMenuFeatures leaves them not visible but
                // enabled.
                contextMenuControl.Items.Add(
                        new ContextMenuItem
                        {
                            name = "previousdocument",
                            text = MeldanixWebControl.Localize("STR_RC_PREVIOUSDOCUMENT", EscapeType.Html),
                            command = "GenericViewer.PerformDocumentAction('previousdocument');",
                            isVisible = features["previousdocument"].Visible,
                            isEnabled = features["previousdocument"].Enabled
                        }
                   );
                contextMenuControl.Items.Add(
                        new ContextMenuItem
                        {
                            name = "nextdocument",
                            text = MeldanixWebControl.Localize("STR_RC_NEXTDOCUMENT", EscapeType.Html),
                            command = "GenericViewer.PerformDocumentAction('nextdocument');",
                            isVisible = features["nextdocument"].Visible,
                            isEnabled = features["nextdocument"].Enabled
                        }
                   );

                // This script is run by the menu after load; it creates the global action handler
                // and applies the initial menu options. It is added only when privileges exist.
                contextMenuControl.PostOnLoadFunctions.Add(
                    "viewerMenuActionHandler = new ViewerMenuActionHandler(); \r\n" +
                    "                    viewerMenuActionHandler.setInitialMenuOptions();");

            }
            // Binds the menu to the iframe by its client ID; this runs whether or not any items
            // were added.
            contextMenuControl.CreateIFrameMenu(iframeClientID);

            return contextMenuControl;
        }

        private void UpdateClassForIOS(List<string> classes)
        {
            if (IsIOSDevice)
            {
                classes.Add("isIOS");
            }
        }

        /// <summary>
        /// Adds one separator when at least one named feature is visible; every name must exist in
        /// the tree, or the indexer throws. The callers ignore the returned flag.
        /// </summary>
        private bool addSeparatorIfAnyVisible(ContextMenu.ContextMenu contextMenu, ContextMenuFeature features, IEnumerable<string> checkedFeatures)
        {
            bool didAdd = false;
            if (checkedFeatures.Any(featureName => features[featureName].Visible))
            {
                contextMenu.Items.Add(ContextMenuItem.Separator);
                didAdd = true;
            }
            return didAdd;
        }



        /// <summary>
        /// First builds the complete tree with every node hidden and disabled, then shows nodes
        /// according to the privileges. Site configuration flags run last, so they can hide a node
        /// even when a privilege showed it. Every key that GetContextMenuControl reads must be
        /// declared here, or the lookup throws KeyNotFoundException. The caller ensures
        /// _contextMenuPrivileges is non-null.
        /// </summary>
        private ContextMenuFeature GetContextMenuFeatures()
        {
            ContextMenuFeature features = new ContextMenuFeature
            {
                {"keywords", new ContextMenuFeature()},
                {"history", new ContextMenuFeature()},
                {"crossreferences", new ContextMenuFeature()},
                {"removefromenvelope", new ContextMenuFeature()},
                {"notes", new ContextMenuFeature()},
                {"reindex", new ContextMenuFeature()},
                {"print", new ContextMenuFeature()},
                {"deletedocument", new ContextMenuFeature()},
                {"generatepacket", new ContextMenuFeature()},
                {"workflow", new ContextMenuFeature
                    {
                        {"executeworkflow", new ContextMenuFeature()},
                        {"showworkflowlocations", new ContextMenuFeature()},
                        {"openworkflow", new ContextMenuFeature()},
                        {"systemtasks", new ContextMenuFeature()}
                     }
                },
                {"collaboration", new ContextMenuFeature
                    {
                        {"createnewthread", new ContextMenuFeature()},
                        {"viewthreads", new ContextMenuFeature()},
                        {"addtoworkspace", new ContextMenuFeature()}
                     }
                },
                {"knowledgetransfer", new ContextMenuFeature
                    {
                        {"addtoreadinggroup", new ContextMenuFeature()}
                    }
                },
                {"workview", new ContextMenuFeature
                    {
                        {"executefilter", new ContextMenuFeature()},
                        {"createobject", new ContextMenuFeature()}
                    }
                },
                {"properties", new ContextMenuFeature()},
                {"previousdocument", new ContextMenuFeature()},
                {"nextdocument", new ContextMenuFeature()}
            };

            if (_contextMenuPrivileges.ViewKeywordRights) { features["keywords"].Show(); }
            if (_contextMenuPrivileges.DocumentHistoryRights) { features["history"].Show(); }
            // Cross-references need a viewer model, the configuration switch and a document type
            // that has cross-references, so they are never shown for the public constructors.
            if (_viewerModel != null && _viewerModel.Configuration.EnableCrossReferences && _viewerModel.DataModel.Document.DocTypeHasCrossReferences) { features["crossreferences"].Show(); }
            if (_contextMenuPrivileges.RemoveFromEnvelope) { features["removefromenvelope"].Show(); }

            // always show notes
            features["notes"].Show();
            if (_contextMenuPrivileges.ReIndexRights) { features["reindex"].Show(); }
            if (_contextMenuPrivileges.HasPrintRights) { features["print"].Show(); }
            if (_contextMenuPrivileges.HasDeleteDocumentRights) { features["deletedocument"].Show(); }
            if (_contextMenuPrivileges.HasDocumentPacketsRights) { features["generatepacket"].Show(); }
            // Either full or restricted workflow rights show the parent item; which child items
            // appear depends on whether the viewer was opened from workflow.
            if (_contextMenuPrivileges.WorkflowRights || _contextMenuPrivileges.WorkflowRestrictedRights)
            {
                features["workflow"].Show();
                if (!_contextMenuPrivileges.FromWorkflow)
                {
                    // Only full workflow rights allow executing a workflow; restricted rights
                    // alone leave this child hidden.
                    if (_contextMenuPrivileges.WorkflowRights)
                    {
                        features["workflow"]["executeworkflow"].Show();
                    }
                    // Outside workflow these two items are always visible but are enabled only
                    // when the document is in workflow; for a document in no workflow they appear
                    // disabled.
                    features["workflow"]["showworkflowlocations"].Visible = true;
                    features["workflow"]["openworkflow"].Visible = true;
                    if (_contextMenuPrivileges.IsInWorkflow)
                    {
                        features["workflow"]["showworkflowlocations"].Enabled = true;
                        features["workflow"]["openworkflow"].Enabled = true;
                    }
                    features["workflow"]["systemtasks"].Show();
                }
                else
                {
                    // When opened from workflow, only the locations item is shown, already
                    // enabled, and system tasks stay hidden.
                    features["workflow"]["showworkflowlocations"].Show();
                }
            }

            // Either right shows the collaboration parent; thread items need discussion rights and
            // the workspace item needs workspace rights.
            if (_contextMenuPrivileges.DiscussionThreadRights || _contextMenuPrivileges.AddToWorkspaceRights)
            {
                features["collaboration"].Show();
                if (_contextMenuPrivileges.DiscussionThreadRights)
                {
                    features["collaboration"]["createnewthread"].Show();
                    features["collaboration"]["viewthreads"].Show();
                }
                if (_contextMenuPrivileges.AddToWorkspaceRights) { features["collaboration"]["addtoworkspace"].Show(); }
            }
            if (_contextMenuPrivileges.HasAddToReadingGroupRights)
            {
                features["knowledgetransfer"].Show();
                features["knowledgetransfer"]["addtoreadinggroup"].Show();
            }
            if (_contextMenuPrivileges.WorkViewRights)
            {
                features["workview"].Show();
                features["workview"]["executefilter"].Show();
                features["workview"]["createobject"].Show();
            }
            if (_contextMenuPrivileges.PropertiesRights) { features["properties"].Show(); }
            // Previous and next start not visible yet enabled; Show would set both flags, so they
            // are assigned directly.
            features["previousdocument"].Visible = false;
            features["previousdocument"].Enabled = true;
            features["nextdocument"].Visible = false;
            features["nextdocument"].Enabled = true;

            WebConfig config = WebConfig.Instance;
            // Each disabled configuration flag hides its item through Hide, clearing both flags
            // after any earlier Show.
            if (!config.documentPropertiesMenu)
            {
                features["properties"].Hide();
            }
            if (!config.historyMenu)
            {
                features["history"].Hide();
            }
            if (!config.keywordsMenu)
            {
                features["keywords"].Hide();
            }
            if (!config.printMenu)
            {
                features["print"].Hide();
            }
            if (!config.reindexMenu)
            {
                features["reindex"].Hide();
            }
            if (!config.workflowMenu)
            {
                features["workflow"].Hide();
                // System tasks are read independently of the workflow parent in
                // GetContextMenuControl, so hiding the parent alone would leave that top-level
                // submenu showing.
                features["workflow"]["systemtasks"].Hide();
            }
            return features;
        }

        /// <summary>
        /// Builds the child controls if they were not created earlier in the life cycle, so the
        /// markup is complete when rendered.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (!ChildControlsCreated)
            {
                CreateChildControls();
            }
            base.Render(writer);
        }

        /// <summary>
        /// Packs each privilege as a bool.ToString() value, "True" or "False", into a
        /// StringDictionary for the ContextMenuPrivileges constructor. Keys are case-insensitive
        /// there, so "folderingRights" and "folderingrights" name the same entry, and adding a key
        /// twice throws.
        /// </summary>
        private StringDictionary GetContextMenuValues(UnityFormViewerDataModel ServiceModel, Contexts context)
        {
            StringDictionary values = new StringDictionary();

            // The reason for changing these to string from bool is the way the Convert.ToBoolean
            // method in JavaScript reads the bool values.
            values.Add("documenthistoryrights", ServiceModel.UserAccessPermissions.DocumentHistory.ToString());

            // Most rights come from testing one flag in the document privilege bits; for example,
            // Print set gives "True".
            values.Add("printrights",
                FlagUtility.IsFlagSet(ServiceModel.DocumentPrivileges.Privileges,
                    DocumentPrivilege.Print).ToString());

            values.Add("folderingRights", ServiceModel.UserAccessPermissionsWithOverrides.ViewFolder.ToString());
            values.Add("overlay", ServiceModel.Document.IsOverlayConfigured.ToString());

            // Delete is granted by either soft-delete or full delete privilege.
            values.Add("deleterights",
                (FlagUtility.IsFlagSet(ServiceModel.DocumentPrivileges.Privileges,
                    DocumentPrivilege.SoftDelete) ||
                 FlagUtility.IsFlagSet(ServiceModel.DocumentPrivileges.Privileges,
                    DocumentPrivilege.DeleteDocuments)).ToString());

            values.Add("addnoterights", ServiceModel.Note.HasNoteTypes.ToString());

            values.Add("readonly", ServiceModel.Document.ReadOnly.ToString());

            values.Add("readonlyhtml", ServiceModel.Document.ReadOnlyHTML.ToString());

            values.Add("reindexrights",
                FlagUtility.IsFlagSet(ServiceModel.DocumentPrivileges.Privileges,
                    DocumentPrivilege.Index).ToString());

            // Workflow rights need both the license and the user permission; a licensed user
            // without permission gets "False".
            values.Add("workflowrights", 
                (ServiceModel.License.Workflow && ServiceModel.UserAccessPermissions.Workflow).ToString());

            values.Add("workflowrestrictedrights",
                (ServiceModel.License.Workflow && ServiceModel.UserAccessPermissions.WorkflowRestricted).ToString());

            // && binds tighter than ||: VersionRendition alone gives "True"; otherwise
            // StampedVersionRendition counts only when the document has a stamped version.
            values.Add("hasRevisionRenditionRights",
                (FlagUtility.IsFlagSet(ServiceModel.DocumentPrivileges.Privileges,
                    DocumentPrivilege.VersionRendition) ||
                 FlagUtility.IsFlagSet(ServiceModel.DocumentPrivileges.Privileges,
                    DocumentPrivilege.StampedVersionRendition) && ServiceModel.Document.HasStampedVersion).ToString());

            values.Add("workviewrights", (ServiceModel.License.WorkView && ServiceModel.UserAccessPermissions.WorkView).ToString());

            // Only the Workflow context gives "True".
            values.Add("fromWorkflow", (context == Contexts.Workflow).ToString());
            // Reads _viewerModel rather than the parameter, so it relies on the internal
            // constructor having assigned it first.
            values.Add("isinworkflow", Convert.ToString(_viewerModel.DataModel.Workflow.IsInWorkflow));
            values.Add("discussionthreadrights", ServiceModel.License.Collaboration.ToString());

            values.Add("adddoctoworkspacerights", ServiceModel.UserAccessPermissions.AddToWorkspacePrivilege.ToString());

            values.Add("adddoctoreadinggrouprights", ServiceModel.UserAccessPermissions.AddToReadingGroupPrivilege.ToString());

            values.Add("viewkeywordsrights",
                FlagUtility.IsFlagSet(ServiceModel.DocumentPrivileges.Privileges,
                    DocumentPrivilege.ViewDocKeywords).ToString());

            values.Add("propertiesrights",
                ServiceModel.UserAccessPermissions.DocumentInformation.ToString());

            values.Add("saveencoding",
                FlagUtility.IsFlagSet(ServiceModel.DocumentPrivileges.Privileges,
                    DocumentPrivilege.SaveEncoding).ToString());

            values.Add("hasCrossReferences", ServiceModel.Document.DocTypeHasCrossReferences.ToString());

            values.Add("documentpacketsrights", HasDocumentPacketsRights(ServiceModel.License,
                ServiceModel.UserAccessPermissionsWithOverrides).ToString());

            // True when the user owns the envelope or may update it, and the envelope id is not
            // negative; an owner with id -1 still gets "False".
            values.Add("removefromenvelope",
                ((_viewerModel.DataModel.Envelope.IsEnvelopeOwner
                  ||
                  FlagUtility.IsFlagSet(_viewerModel.DataModel.Envelope.EnvelopePermissions, EnvelopePermissionFlags.UpdateEnvelope)) &&
                 _viewerModel.DataModel.Envelope.EnvelopeId > -1).ToString());
            return values;
        }

        /// <summary>
        /// Base script generation runs only when a viewer model exists, so the public constructors
        /// skip it.
        /// </summary>
        protected override void GenerateScripts()
        {
            if (_viewerModel != null)
            {
                base.GenerateScripts();
            }
        }

        /// <summary>
        /// A node in the menu feature tree: flags for this item plus named child nodes. Adding a
        /// key twice in an initializer throws, because initializers call Add. Show sets both flags
        /// and Hide clears both; assigning the properties directly allows the visible-but-disabled
        /// state.
        /// </summary>
        private class ContextMenuFeature : Dictionary<string, ContextMenuFeature>
        {
            public bool Visible
            {
                get;
                set;
            }

            public bool Enabled
            {
                get;
                set;
            }

            public ContextMenuFeature()
            {
                Visible = false;
                Enabled = false;
            }

            public void Show()
            {
                Visible = true;
                Enabled = true;
            }

            public void Hide()
            {
                Visible = false;
                Enabled = false;
            }
        }

    }
}
