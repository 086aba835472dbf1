/*
 * Decides which viewer commands and menus are visible and enabled for one document, from
 * per-document privilege flags, context-menu settings, web configuration settings, request
 * parameters and the viewer and document models. CreateFeatureSet picks the class to build from
 * the hosting context, which the envelopepage request parameter or the fromworkflow setting can
 * replace, and then calls ApplyWebConfigOverrides on the result. Each feature property builds its
 * Feature object on first read, caches it in a private field, and returns that same object on
 * every later read, so hiding done by the overrides persists. DKTFeatureSet overrides selected
 * properties, either to return fixed hidden features or to adjust the base result.
 */
using System;
using System.Web;
using Meldanix.Applications.Web;
using static Meldanix.Controls.Web.GenericViewer.ImageViewer;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;
using Meldanix.Core.ServiceHandlers.Enumerations;
using System.Collections.Specialized;
using Meldanix.Common;

namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features.Instance
{
    /// <summary>
    /// Class used to define functionality within the control based on vendor configuration.
    /// </summary>
    public class ViewerFeatureSet
    {
        #region [ Internal Accessors ]

        /// <summary>
        /// Captured once, when the type is first initialised, and shared by every feature set;
        /// ApplyWebConfigOverrides reads its menu switches instead of the per-instance
        /// webConfigSettings dictionary.
        /// </summary>
        internal static WebConfig _webConfig = WebConfig.Instance;

        #endregion

        #region [ Constructors ]

        /// <summary>
        /// Constructor.  This method should not be used to instantiate an instance of this class.  Rather, an
        /// instance of this class will be available within the HtmlImageViewer.
        /// </summary>
        internal ViewerFeatureSet(ContextMenus ctxMenuState,
                                 DocumentModel documentModel,
                                 StringDictionary docPrivileges,
                                 StringDictionary ctxMenuSettings,
                                 StringDictionary webConfigSettings,
                                 StringDictionary requestParameters,
                                 ViewerModel<HtmlImageViewerDataModel> viewerModel)
        {
            // Only stores references; nothing is evaluated here. Every rule runs later, on the
            // first read of each feature property, so these dictionaries and models must still
            // hold their data at that point, and a null argument surfaces only as a
            // NullReferenceException from the first getter that reads it.
            _docPrivileges = docPrivileges;
            _contextMenuSettings = ctxMenuSettings;
            _webConfigSettings = webConfigSettings;
            _requestParameters = requestParameters;
            _contextMenuState = ctxMenuState;
            _viewerModel = viewerModel;
            _documentModel = documentModel;
        }

        #endregion

        #region [ Protected Accessors ]

        // Dictionaries containing configuration data:
        protected StringDictionary _docPrivileges = null;
        /// <summary>
        /// StringDictionary keys are case-insensitive and a missing key yields null, which
        /// Convert.ToBoolean turns into false, so an absent setting reads as not granted. A value
        /// that is not "true" or "false" makes Convert.ToBoolean throw a FormatException.
        /// </summary>
        protected StringDictionary _contextMenuSettings = null;
        protected StringDictionary _webConfigSettings = null;
        protected StringDictionary _requestParameters = null;
        protected DocumentModel _documentModel = null;
        /// <summary>
        /// These initial values are replaced by the constructor, whose body runs after field
        /// initialisers.
        /// </summary>
        protected ContextMenus _contextMenuState = ContextMenus.Disabled;
        protected ViewerModel<HtmlImageViewerDataModel> _viewerModel = null;

        /// <summary>
        /// Read on each access rather than cached, and only valid during an ASP.NET request,
        /// because HttpContext.Current is null outside one.
        /// </summary>
        protected bool IsIE
        {
            get { return HttpContext.Current.Request.GetBrowserType() == BrowserType.IE; }
        }

        /// <summary>
        /// Also read from the current request on every access; sendTo uses it to decide whether the
        /// clipboard target is offered at all.
        /// </summary>
        protected bool IsSecureConnection
        {
            get { return HttpContext.Current.Request.IsSecureConnection; }
        }

        #endregion

        #region [ Properties ]

        /// <summary>
        /// The server control's electronic signature configurable settings.
        /// </summary>
        public virtual ESignatureFeature eSignature
        {
            get
            {
                // The null check makes this a build-once cache: the first read computes the result
                // and later reads return the same object, including any changes made to it
                // afterwards by ApplyWebConfigOverrides.
                if (_eSignature == null)
                {
                    _eSignature = new ESignatureFeature();
                    // All three conditions must hold before either signature command appears: the
                    // signwithsignaturepad privilege, the license's signature pad interface flag,
                    // and the document model's isRedactionSupportedByDocType value. If any is
                    // false the feature is returned exactly as a new ESignatureFeature leaves it.
                    bool capturebtn = Convert.ToBoolean(_docPrivileges["signwithsignaturepad"]);
                    bool sigPad = Convert.ToBoolean(_viewerModel.DataModel.License.SignaturePadInterface);
                    bool supported = _documentModel.isRedactionSupportedByDocType;
                    if (sigPad && capturebtn && supported)
                    {
                        _eSignature.captureSignature.visible = true;
                        _eSignature.captureSignature.enabled = true;
                        _eSignature.saveSignature.visible = true;
                        _eSignature.saveSignature.enabled = true;
                        bool isAlreadyLocked = Convert.ToBoolean(_viewerModel.DataModel.DocumentLockStatus.IsAlreadyLocked);
                        // By De Morgan this disables both commands when the document is already
                        // locked, is not the latest revision, or is read-only. For example,
                        // unlocked, latest revision and writable gives !(true && true) || false,
                        // which is false, so both stay enabled; an older revision gives !(true &&
                        // false), which is true, so both are disabled while remaining visible.
                        if (!(!isAlreadyLocked && _viewerModel.DataModel.Document.IsLatestRevision) || _viewerModel.DataModel.Document.ReadOnly)
                        {
                            _eSignature.captureSignature.enabled = false;
                            _eSignature.saveSignature.enabled = false;
                        }

                        // Called only inside the qualifying branch, so when any of the three
                        // conditions fails the whole signature group keeps its default state.
                        _eSignature.Show();
                    }
                }

                return _eSignature;
            }
        }

        /// <summary>
        /// Manages keyword visibility from the UI
        /// </summary>
        public virtual Feature keywords
        {
            get
            {
                // Same pattern as most single-privilege features below: a new Feature is created,
                // and Show is called only when one privilege flag reads true.
                if (_keywords == null)
                {
                    // The dictionary lookup ignores case, so "ViewKeywords" and "viewkeywords"
                    // reach the same entry.
                    bool canViewKeywords = Convert.ToBoolean(_docPrivileges["ViewKeywords"]);
                    _keywords = new Feature();
                    if (canViewKeywords)
                    {
                        _keywords.Show();
                    }
                }

                return _keywords;
            }
        }

        /// <summary>
        /// Manages re-index visibility from the UI
        /// </summary>
        public virtual Feature reIndex
        {
            get
            {
                if (_reIndex == null)
                {
                    // Visibility depends only on the reindex privilege, while enabling also
                    // requires the lockGranted setting. For example, reindexrights true and
                    // lockGranted false gives a visible but disabled item; reindexrights false
                    // hides and disables it whatever the lock state.
                    bool canViewReindex = Convert.ToBoolean(_docPrivileges["reindexrights"]);
                    bool isLockGranted = Convert.ToBoolean(_contextMenuSettings["lockGranted"]);

                    // Set through the initialiser rather than Show, so both flags come directly
                    // from the two booleans.
                    _reIndex = new Feature { visible = canViewReindex, enabled = canViewReindex && isLockGranted };
                }

                return _reIndex;
            }
        }

        public virtual Feature deleteDocument
        {
            get
            {
                if (_deleteDocument == null)
                {
                    // The same key, deleterights, must be true in both the privilege dictionary
                    // and the context-menu settings.
                    bool canDelete = Convert.ToBoolean(_docPrivileges["deleterights"]) &&
                                          Convert.ToBoolean(_contextMenuSettings["deleterights"]);
                    _deleteDocument = new Feature();
                    if (canDelete)
                    {
                        _deleteDocument.Show();
                        // Assigned after Show, so whatever Show leaves in enabled is overwritten
                        // by the lock state: the item can be shown but disabled when the lock was
                        // not granted.
                        _deleteDocument.enabled = _viewerModel.DataModel.DocumentLockStatus.IsLockGranted;
                    }
                }

                return _deleteDocument;
            }
        }

        public virtual Feature history
        {
            get
            {
                if (_history == null)
                {
                    // Requires documentHistory in the privileges and documenthistoryright in the
                    // context-menu settings; either missing hides the item.
                    bool canViewHistory = Convert.ToBoolean(_docPrivileges["documentHistory"]) &&
                                          Convert.ToBoolean(_contextMenuSettings["documenthistoryright"]);
                    _history = new Feature();
                    if (canViewHistory)
                    {
                        _history.Show();
                    }
                }

                return _history;
            }
        }

        public virtual Feature removeEnvelope
        {
            get
            {
                if (_removeFromEnvelope == null)
                {
                    // Reads no input at all: in this class the item is always hidden.
                    _removeFromEnvelope = Feature.Hidden();
                }

                return _removeFromEnvelope;
            }
        }

        public virtual Feature print
        {
            get
            {
                if (_print == null)
                {
                    // Controlled by the printrights privilege only; ApplyWebConfigOverrides can
                    // still hide it afterwards through the printMenu switch.
                    bool canPrint = Convert.ToBoolean(_docPrivileges["printrights"]);
                    _print = new Feature();
                    if (canPrint)
                    {
                        _print.Show();
                    }
                }

                return _print;
            }
        }

        public virtual Feature contextMenu
        {
            get
            {
                if (_contextMenu == null)
                {
                    // Driven by the ContextMenus value passed to the constructor, which defaults
                    // to Disabled before construction; only Enabled shows it.
                    bool showCtxMenu = (_contextMenuState == ContextMenus.Enabled);
                    _contextMenu = new Feature();
                    if (showCtxMenu)
                    {
                        _contextMenu.Show();
                    }
                }

                return _contextMenu;
            }
        }

        public virtual Feature dataMine
        {
            get
            {
                if (_dataMine == null)
                {
                    // Shown only when the dataminemenu privilege is true.
                    bool canDataMine = Convert.ToBoolean(_docPrivileges["dataminemenu"]);
                    _dataMine = new Feature();
                    if (canDataMine)
                    {
                        _dataMine.Show();
                    }
                }

                return _dataMine;
            }
        }

        /// <summary>
        /// Can user add document to knowledge transfer project?
        /// Manages property value of show or hide
        /// </summary>
        public virtual Feature knowledgeTransfer
        {
            get
            {
                if (_knowledgeTransfer == null)
                {
                    // Shown only when the addtoreadinggroupprivilege flag is true.
                    bool canKnowledgeTrans = Convert.ToBoolean(_docPrivileges["addtoreadinggroupprivilege"]);
                    _knowledgeTransfer = new Feature();
                    if (canKnowledgeTrans)
                    {
                        _knowledgeTransfer.Show();
                    }
                }

                return _knowledgeTransfer;
            }
        }

        /// <summary>
        /// Manages workview visibility from the UI
        /// </summary>
        public virtual Feature workView
        {
            get
            {
                if (_workview == null)
                {
                    // Shown only when the workviewrights privilege is true.
                    bool canWorkview = Convert.ToBoolean(_docPrivileges["workviewrights"]);
                    _workview = new Feature();
                    if (canWorkview)
                    {
                        _workview.Show();
                    }
                }

                return _workview;
            }
        }

        /// <summary>
        /// Manages folders visibility from the UI
        /// </summary>
        public virtual Feature folders
        {
            get
            {
                if (_folders == null)
                {
                    // Shown only when the folderingrights privilege is true.
                    bool canFolder = Convert.ToBoolean(_docPrivileges["folderingrights"]);
                    _folders = new Feature();
                    if (canFolder)
                    {
                        _folders.Show();
                    }
                }

                return _folders;
            }
        }

        /// <summary>
        /// Manages record mgmt visibility from the UI
        /// </summary>
        public virtual Feature dispositionStatus
        {
            get
            {
                if (_dispositionStatus == null)
                {
                    // Shown only when the recordsmanagementlicense entry in the privilege
                    // dictionary is true.
                    bool canRecordMgmt = Convert.ToBoolean(_docPrivileges["recordsmanagementlicense"]);
                    _dispositionStatus = new Feature();
                    if (canRecordMgmt)
                    {
                        _dispositionStatus.Show();
                    }
                }

                return _dispositionStatus;
            }
        }

        public virtual Feature documentProperties
        {
            get
            {
                if (_documentProperties == null)
                {
                    // Shown only when documentpropertiesviewright is true; the
                    // documentPropertiesMenu switch in ApplyWebConfigOverrides can hide it again.
                    bool canViewDocProperties = Convert.ToBoolean(_docPrivileges["documentpropertiesviewright"]);
                    _documentProperties = new Feature();
                    if (canViewDocProperties)
                    {
                        _documentProperties.Show();
                    }
                }

                return _documentProperties;
            }
        }

        /// <summary>
        /// Manages retrieve transaction visibility from the UI
        /// </summary>
        public virtual Feature retrieveTransaction
        {
            get
            {
                if (_retrieveTransaction == null)
                {
                    // Unlike most features this reads the webConfigSettings dictionary rather than
                    // the document privileges, and ApplyWebConfigOverrides checks the separate
                    // RetrieveTransaction switch on the shared WebConfig.
                    bool canRetrieveTransaction = Convert.ToBoolean(_webConfigSettings["retrievetransaction"]);
                    _retrieveTransaction = new Feature();
                    if (canRetrieveTransaction)
                    {
                        _retrieveTransaction.Show();
                    }
                }

                return _retrieveTransaction;
            }
        }

        /// <summary>
        /// Manages digital signatures visibility
        /// </summary>
        public virtual Feature digitalSignatures
        {
            get
            {
                if (_digitalSignatures == null)
                {
                    // Shown only when the systemcertificatebasedusersignaturesrights privilege is
                    // true.
                    bool canViewDigitalSignatures = Convert.ToBoolean(_docPrivileges["systemcertificatebasedusersignaturesrights"]);
                    _digitalSignatures = new Feature();
                    if (canViewDigitalSignatures)
                    {
                        _digitalSignatures.Show();
                    }
                }

                return _digitalSignatures;
            }
        }

        /// <summary>
        /// Manages text search visibility
        /// </summary>
        public virtual Feature textSearch
        {
            get
            {
                if (_textSearch == null)
                {
                    // Depends on the document's display type, not on any privilege: only the Image
                    // display type shows text search.
                    bool canTextSearch = (_documentModel.displayType == (long)Meldanix.DisplayType.Image);
                    _textSearch = new Feature();
                    if (canTextSearch)
                    {
                        _textSearch.Show();
                    }
                }

                return _textSearch;
            }
        }

        /// <summary>
        /// Manages generate packet visibility
        /// </summary>
        public virtual Feature generatePacket
        {
            get
            {
                if (_generatePacket == null)
                {
                    // The key comes from DocOverridePrivilegeKeys rather than a literal, but the
                    // lookup behaves the same: missing or null reads as false.
                    var documentPacketsRightsKey = DocOverridePrivilegeKeys.DocumentPacketsRights;
                    _generatePacket = new Feature();
                    if (Convert.ToBoolean(_docPrivileges[documentPacketsRightsKey]))
                    {
                        _generatePacket.Show();
                    }
                }

                return _generatePacket;
            }
        }

        /// <summary>
        /// Manages document rotation visibility
        /// </summary>
        public virtual Feature rotation
        {
            get
            {
                if (_rotation == null)
                {
                    // Rotation is offered only for the Tiff display type, with no privilege check.
                    bool isTiff = (_documentModel.displayType == (long)DisplayType.Tiff);
                    _rotation = new Feature();
                    if (isTiff)
                    {
                        _rotation.Show();
                    }
                }

                return _rotation;
            }
        }

        /// <summary>
        /// Manages overlay visibility
        /// </summary>
        public virtual Feature overlay
        {
            get
            {
                if (_overlay == null)
                {
                    // Visibility and enabling come from two separate document model flags: an
                    // overlay that is configured but locked is shown disabled.
                    bool isLockExist = _documentModel.lockOverlay;
                    bool isOverlayConfigured = _documentModel.isOverlayConfigured;

                    // For example, isOverlayConfigured true and lockOverlay true give visible true
                    // and enabled false.
                    _overlay = new Feature { visible = isOverlayConfigured, enabled = !isLockExist };
                }

                return _overlay;
            }
        }

        /// <summary>
        /// Manages revision rendition visibility
        /// </summary>
        public virtual Feature revisionRendition
        {
            get
            {
                if (_revisionRendition == null)
                {
                    bool addRevRendNotAllowed = false;
                    // When the viewer configuration turns revision renditions off, the flag stays
                    // false and the feature stays hidden regardless of privileges.
                    if (_viewerModel.Configuration.EnableRevisionRenditions)
                    {
                        // The flag becomes true if the CreateRevisionRendition privilege is set,
                        // or if the DrmRight privilege is set and the document has a stamped
                        // version.
                        addRevRendNotAllowed = FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges,
                            DocumentPrivilege.CreateRevisionRendition) ||
                            (FlagUtility.IsFlagSet(_viewerModel.DataModel.DocumentPrivileges.Privileges, DocumentPrivilege.DrmRight) &&
                             _viewerModel.DataModel.Document.HasStampedVersion);
                    }
                    // The document must also be revisionable or renditionable. For example,
                    // CreateRevisionRendition set on a document that is neither gives false, so
                    // the item is not shown.
                    bool canRevRend = (addRevRendNotAllowed &&
                                       (_documentModel.revisionable || _documentModel.renditionable));
                    _revisionRendition = new Feature();
                    if (canRevRend)
                    {
                        _revisionRendition.Show();
                    }
                }

                return _revisionRendition;
            }
        }

        /// <summary>
        /// A feature set for Workflow.
        /// </summary>
        public virtual WorkflowFeature workflow
        {
            get
            {
                if (_workflow == null)
                {
                    _workflow = new WorkflowFeature();
                    // The license flag comes from the privileges, while both rights flags come
                    // from the context-menu settings.
                    bool hasWorkflow = Convert.ToBoolean(_docPrivileges["hasworkflowlicense"]);
                    bool hasRights = Convert.ToBoolean(_contextMenuSettings["workflowrights"]);
                    bool isResAppEnabled = Convert.ToBoolean(_contextMenuSettings["workflowrestrictedrights"]);
                    // Needs the license plus either full or restricted workflow rights; restricted
                    // rights alone show the group but never executeWorkflow, which needs hasRights
                    // below.
                    if (hasWorkflow && (hasRights || isResAppEnabled))
                    {
                        _workflow.Show();

                        // Splits the layout by entry point: opened from workflow, only the queue
                        // list is offered; otherwise the full set of workflow commands is built.
                        bool isFromWorkflow = Convert.ToBoolean(_contextMenuSettings["fromworkflow"]);
                        if (!isFromWorkflow)
                        {
                            if (hasRights)
                            {
                                _workflow.executeWorkflow.Show();
                            }

                            // Queue listing and opening the workflow item are always visible on
                            // this path but start with whatever enabled value a new
                            // WorkflowFeature holds; they are enabled only when the document is in
                            // workflow.
                            _workflow.showWorkflowQueues.visible = true;
                            _workflow.openWorkflowItem.visible = true;

                            if (_viewerModel.DataModel.Workflow.IsInWorkflow)
                            {
                                _workflow.showWorkflowQueues.enabled = true;
                                _workflow.openWorkflowItem.enabled = true;
                            }

                            // System tasks are shown whenever the document was not opened from
                            // workflow and the license and rights check passed.
                            _workflow.systemTasks.Show();
                        }
                        else
                        {
                            // The else branch handles documents opened from workflow: only the
                            // queue list is shown, with executeWorkflow, openWorkflowItem and
                            // systemTasks left at their defaults.
                            _workflow.showWorkflowQueues.Show();
                        }
                    }
                }

                return _workflow;
            }
        }

        /// <summary>
        /// Provides user configuration to determine if the user is able to send the document to the various
        /// services (printQueue, file, internalUser, clipboard, and envelope).
        /// </summary>
        public virtual SendToFeature sendTo
        {
            get
            {
                if (_sendTo == null)
                {
                    _sendTo = new SendToFeature();

                    // This one privilege gates the file target, the clipboard target and, further
                    // down, document creation.
                    bool canSaveAndCopy = Convert.ToBoolean(_docPrivileges[DocOverridePrivilegeKeys.SaveAndCopyRights]);
                    if (canSaveAndCopy)
                    {
                        _sendTo.file.Show();
                        // The clipboard is touched only on a secure connection; otherwise it keeps
                        // its default state from the new SendToFeature.
                        if (IsSecureConnection)
                        {
                            // Hidden for items whose FileTypeId is Document when the browser is
                            // detected as IE, and shown otherwise. For example, an image item over
                            // HTTPS in IE still gets the clipboard target.
                            if (_viewerModel.DataModel.Document.FileTypeId == (long)FileTypes.Document && IsIE)
                            {
                                _sendTo.clipboard.Hide();
                            }
                            else
                            {
                                _sendTo.clipboard.Show();
                            }
                        }
                    }
                    // Print queue needs both the privilege and the sendToPrintQueueMenu web
                    // configuration setting; ApplyWebConfigOverrides checks the matching switch on
                    // the shared WebConfig again.
                    bool isPrint = Convert.ToBoolean(_docPrivileges[DocOverridePrivilegeKeys.PrintQueueRights]);
                    bool isPrintMenu = Convert.ToBoolean(_webConfigSettings["sendToPrintQueueMenu"]);
                    bool isPrintQueue = isPrint && isPrintMenu;
                    if (isPrintQueue)
                    {
                        _sendTo.printQueue.Show();
                    }

                    bool isSendInternalMail = Convert.ToBoolean(_docPrivileges[DocOverridePrivilegeKeys.InternalMailRights]);
                    // Internal mail is always listed and only enabled by its privilege, unlike
                    // file or print queue, which are shown only when allowed.
                    _sendTo.internalUser.visible = true;
                    _sendTo.internalUser.enabled = isSendInternalMail;

                    // Envelope follows the same always-visible rule, enabled by the enveloperights
                    // context-menu setting.
                    bool isSendEnvelope = Convert.ToBoolean(_contextMenuSettings["enveloperights"]);
                    _sendTo.envelope.visible = true;
                    _sendTo.envelope.enabled = isSendEnvelope;

                    // Map visibility and enabling come from two different settings, so the map can
                    // be shown but disabled when geolocation is off.
                    bool isShowSendMap = Convert.ToBoolean(_contextMenuSettings["esrimaprights"]);
                    bool isEnableSendMap = Convert.ToBoolean(_contextMenuSettings["geolocationenabled"]);
                    _sendTo.map.visible = isShowSendMap;
                    _sendTo.map.enabled = isEnableSendMap;

                    // The docPop target depends on the createhyperlinkrights setting; the
                    // IsDocPopConfigured switch can hide it later.
                    bool isHyperlink = Convert.ToBoolean(_contextMenuSettings["createhyperlinkrights"]);
                    if (isHyperlink)
                    {
                        _sendTo.docPop.Show();
                    }
                    // Document creation needs both save-and-copy and create-document rights, and
                    // is enabled only when the document lock was granted.
                    if (canSaveAndCopy && Convert.ToBoolean(_docPrivileges[DocOverridePrivilegeKeys.CreateDocumentRights]))
                    {
                        _sendTo.createNewDocument.Show();
                        _sendTo.createNewDocument.enabled = canSaveAndCopy && _viewerModel.DataModel.DocumentLockStatus.IsLockGranted;
                    }

                    // External mail is always visible and enabled only by its privilege.
                    bool isEmail = Convert.ToBoolean(_docPrivileges[DocOverridePrivilegeKeys.ExternalMailRights]);
                    _sendTo.mail.visible = true;
                    _sendTo.mail.enabled = isEmail;

                    // Because internalUser, envelope and mail are made visible unconditionally
                    // above, this check always passes and the sendTo group is always shown. The
                    // map and clipboard targets are not part of the check.
                    bool showMenu = false;
                    if (_sendTo.file.visible ||
                         _sendTo.printQueue.visible ||
                         _sendTo.internalUser.visible ||
                         _sendTo.envelope.visible ||
                         _sendTo.docPop.visible ||
                         _sendTo.createNewDocument.visible ||
                         _sendTo.mail.visible)
                    {
                        showMenu = true;
                    }
                    if (showMenu)
                    {
                        _sendTo.Show();
                    }
                }

                return _sendTo;
            }
        }

        /// <summary>
        /// A feature representing the note related features; namely note viewing and creation.
        /// </summary>
        public virtual NoteFeature notes
        {
            get
            {
                if (_notes == null)
                {
                    _notes = new NoteFeature();

                    // A missing or non-true hasnotetypes entry leaves adding notes disabled but
                    // still visible.
                    bool hasNoteTypesPrivilege = Convert.ToBoolean(_docPrivileges["hasnotetypes"]);

                    _notes.addNote.visible = true;
                    // Adding notes is also disabled when the document lock status reports
                    // IsLockedByDocLock, even when note types exist.
                    _notes.addNote.enabled = hasNoteTypesPrivilege && !_viewerModel.DataModel.DocumentLockStatus.IsLockedByDocLock;
                    _notes.viewNotes.Show();

                    // addNote.visible was just set true and viewNotes was shown, so this test
                    // always passes and the notes group is always shown.
                    bool showFeature = _notes.addNote.visible || _notes.viewNotes.visible;
                    if (showFeature)
                    {
                        _notes.Show();
                    }
                }

                return _notes;
            }
        }

        /// <summary>
        /// A feature representing the navigation related features; namely previous/next document and goto page.
        /// </summary>
        public virtual NavigationFeature navigation
        {
            get
            {
                if (_navigate == null)
                {
                    // Navigation ignores privileges: the group and its three commands are shown
                    // for every document in this class; DKTFeatureSet removes the document
                    // stepping commands.
                    _navigate = new NavigationFeature();
                    _navigate.Show();

                    _navigate.gotoPage.Show();
                    _navigate.nextDocument.Show();
                    _navigate.previousDocument.Show();
                }

                return _navigate;
            }
        }

        /// <summary>
        /// A feature representing the process related features; namely invert, rotate left 90, rotate right 90,
        /// rotate 180, and save rotation.
        /// </summary>
        public virtual ProcessFeature process
        {
            get
            {
                if (_process == null)
                {
                    // The process group and invert are shown for every document; only the
                    // Tiff-specific commands below depend on the display type.
                    _process = new ProcessFeature();
                    _process.Show();
                    _process.invert.Show();

                    // Rotation commands apply only to the Tiff display type.
                    bool docIsTiff = (_documentModel.displayType == (long)Meldanix.DisplayType.Tiff);
                    if (docIsTiff)
                    {
                        // Saving rotation needs the SaveRotation privilege; without it
                        // rotateAllPages180 is still shown for Tiff documents.
                        bool canSaveRotation = Convert.ToBoolean(_docPrivileges["SaveRotation"]);
                        if (canSaveRotation)
                        {
                            _process.saveRotation.Show();
                            // The save rotation item is shown first and then disabled when
                            // lockGranted is false, so users see it but cannot use it without the
                            // lock.
                            bool isLockedGranted = Convert.ToBoolean(_contextMenuSettings["lockGranted"]);
                            if (!isLockedGranted)
                            {
                                _process.saveRotation.enabled = false;
                            }
                        }
                        // Shown for any Tiff document, independent of the save-rotation privilege.
                        _process.rotateAllPages180.Show();
                    }
                }

                return _process;
            }
        }

        /// <summary>
        /// A feature representing collaboration related features; namely discussion threads and work space.
        /// </summary>
        public virtual CollaborationFeature collaboration
        {
            get
            {
                if (_collaboration == null)
                {
                    // Either discussion threads or the workspace add-document right is enough to
                    // show the collaboration group.
                    bool hasDiscussPrivs = Convert.ToBoolean(_docPrivileges["discussionthreadsrights"]);
                    bool hasWorkspaceAddRightsPrivs = Convert.ToBoolean(_docPrivileges["workspaceadddocumentrights"]);
                    bool collabPrivRight = hasDiscussPrivs || hasWorkspaceAddRightsPrivs;
                    _collaboration = new CollaborationFeature();
                    if (collabPrivRight)
                    {
                        _collaboration.Show();
                    }

                    // Only the workspace right adds addWorkSpace. For example, discussion rights
                    // alone show the group with addWorkSpace left at its default.
                    if (hasWorkspaceAddRightsPrivs)
                    {
                        _collaboration.addWorkSpace.Show();
                    }
                }

                return _collaboration;
            }
        }

        /// <summary>
        /// A feature representing thumbnail related features.
        /// </summary>
        public virtual ThumbnailsFeature thumbnails
        {
            get
            {
                if (_thumbnails == null)
                {
                    _thumbnails = new ThumbnailsFeature();
                    _thumbnails.Show();
                }

                return _thumbnails;
            }
        }

        /// <summary>
        /// Manages annotations visibility
        /// </summary>
        public virtual Feature annotations
        {
            get
            {
                if (_annotations == null)
                {
                    // Always shown in this class; only enabling depends on the lock status.
                    _annotations = new Feature();
                    _annotations.Show();
                    // Assigned after Show, so a document locked by a doc lock gets visible but
                    // disabled annotations.
                    _annotations.enabled = !_viewerModel.DataModel.DocumentLockStatus.IsLockedByDocLock;
                }

                return _annotations;
            }
        }


        /// <summary>
        /// Manages redactions visibility
        /// </summary>
        public virtual Feature redactions
        {
            get
            {
                if (_redactions == null)
                {
                    _redactions = new Feature();
                    // Visibility comes only from the CanSaveRedaction privilege on the data model.
                    if (_viewerModel.DataModel.DocumentPrivileges.CanSaveRedaction)
                    {
                        _redactions.Show();
                    }
                    // The disabling runs even when redactions were not shown, so a hidden feature
                    // can also end up disabled. Read-only documents, older revisions and
                    // doc-locked documents all disable it.
                    if (_viewerModel.DataModel.Document.ReadOnly ||
                        !_viewerModel.DataModel.Document.IsLatestRevision ||
                        _viewerModel.DataModel.DocumentLockStatus.IsLockedByDocLock)
                    {
                        _redactions.enabled = false;
                    }
                }

                return _redactions;
            }
        }

        /// <summary>
        /// Manages markups visibility
        /// </summary>
        public virtual Feature markups
        {
            get
            {
                if (_markups == null)
                {
                    _markups = new Feature();
                    // All three must hold to show markups: the document must allow markups and the
                    // user needs both modify and create/delete revision rights.
                    if (_viewerModel.DataModel.Document.AllowsMarkups &&
                        Convert.ToBoolean(_docPrivileges[DocOverridePrivilegeKeys.ModifyDocumentRights]) &&
                        Convert.ToBoolean(_docPrivileges[DocOverridePrivilegeKeys.CreateDeleteRevisionsRights]))
                    {
                        _markups.Show();
                    }
                    // Uses IsAlreadyLocked here, while redactions and annotations check
                    // IsLockedByDocLock, so the lock condition differs between these features.
                    if (_viewerModel.DataModel.Document.ReadOnly ||
                        _viewerModel.DataModel.DocumentLockStatus.IsAlreadyLocked ||
                        !_viewerModel.DataModel.Document.IsLatestRevision)
                    {
                        _markups.enabled = false;
                    }
                }

                return _markups;
            }
        }

        /// <summary>
        /// Manages toolbar visibility
        /// </summary>
        public virtual Feature toolbar
        {
            get
            {
                if (_toolbar == null)
                {
                    // The toolbar has no conditions in this class and is always shown.
                    _toolbar = new Feature();
                    _toolbar.Show();
                }

                return _toolbar;
            }
        }

        /// <summary>
        /// Manages character set encoding option visibility
        /// </summary>
        public virtual EncodingFeature encoding
        {
            get
            {
                if (_encoding == null)
                {
                    // The long display type is cast to the enum to test membership in
                    // StreamUtils.TextEncodedTypes; only listed types show the encoding option.
                    bool docIsTextEncoded = StreamUtils.TextEncodedTypes.Contains((Meldanix.DisplayType)_documentModel.displayType);
                    // The lookup ignores case, so this reads the same entry as "Modify" in
                    // documentPageOperationsFeature.
                    bool canEdit = Convert.ToBoolean(_docPrivileges["modify"]);

                    _encoding = new EncodingFeature();
                    if (docIsTextEncoded)
                    {
                        _encoding.Show();
                        if (canEdit)
                        {
                            // Saving an encoding is offered only for text-encoded documents when
                            // the modify flag is true; otherwise the encoding group is shown
                            // without it.
                            _encoding.saveEncoding.Show();
                        }
                    }
                }

                return _encoding;
            }
        }

        /// <summary>
        /// Manages cross-references visibility which is a configurable field on a doc type.
        /// </summary>
        public virtual Feature crossReferences
        {
            get
            {
                if (_crossReferences == null)
                {
                    _crossReferences = new Feature();
                    // Visibility comes from the viewer configuration and enabling from the
                    // document type, so a type without cross-references shows the item disabled.
                    _crossReferences.visible = _viewerModel.Configuration.EnableCrossReferences;
                    _crossReferences.enabled = _viewerModel.DataModel.Document.DocTypeHasCrossReferences;
                }

                return _crossReferences;
            }
        }

        /// <summary>
        /// Manages the invert control
        /// </summary>
        public virtual Feature invertControl
        {
            get
            {
                if (_invertDocument == null)
                {
                    // Reads no inputs; always hidden in this class.
                    _invertDocument = new Feature();
                    _invertDocument.Hide();
                }

                return _invertDocument;
            }
        }

        /// <summary>
        /// Manages the Add Page, Reorder Pages, Create/Delete Revisions, Create New Document button visibility
        /// </summary>
        public virtual DocumentPageOperationsFeature documentPageOperationsFeature
        {
            get
            {
                if (_documentPageOperationsFeature == null)
                {
                    _documentPageOperationsFeature = new DocumentPageOperationsFeature();

                    // All five flags are read up front even though only the Document file type
                    // path below uses them.
                    bool canModify = Convert.ToBoolean(_docPrivileges["Modify"]);
                    bool canDelPage = Convert.ToBoolean(_docPrivileges["DocDeletePageRights"]);
                    //Checks for the Privilege for Document DeleteRevision Creation
                    bool canCreateDelRev = Convert.ToBoolean(_docPrivileges["CreateDeleteRevisionsRights"]);
                    //Checks for the Privilege for New Document Creation
                    bool hasCreateDocIntPriv = Convert.ToBoolean(_docPrivileges["CreateDocument"]);
                    //Checks for the Privilege to check status of Create Document privilege in our License/VendorKeys 
                    bool hasCreateDocExtPriv = Convert.ToBoolean(_docPrivileges["Create"]);
                    // Non-Document items or users without Modify skip every page operation, yet
                    // the group itself is still shown at the end.
                    if (_viewerModel.DataModel.Document.FileTypeId == (long)FileTypes.Document && canModify)
                    {
                        // Revisable documents need create/delete revision rights to get any page
                        // operations; non-revisable documents get add and reorder without that
                        // right.
                        if (_viewerModel.DataModel.Document.Revisable)
                        {
                            if (canCreateDelRev)
                            {
                                _documentPageOperationsFeature.addPage.Show();
                                _documentPageOperationsFeature.reorderPage.Show();
                                _documentPageOperationsFeature.deletePage.Show();
                                _documentPageOperationsFeature.createDeleteRevisions.Show();
                                //If the user has the above privileges, now checks for Create Doc Privilege.
                                if (hasCreateDocExtPriv && hasCreateDocIntPriv)
                                {
                                    _documentPageOperationsFeature.createDocument.Show();
                                }
                                else
                                {
                                    // Without both create-document flags the item is only marked
                                    // visible, leaving enabled as a new feature holds it, rather
                                    // than calling Show.
                                    _documentPageOperationsFeature.createDocument.visible = true;
                                }
                            }
                        }
                        else
                        {
                            // On non-revisable documents delete page additionally needs
                            // DocDeletePageRights, while add and reorder need only Modify.
                            _documentPageOperationsFeature.addPage.Show();
                            _documentPageOperationsFeature.reorderPage.Show();
                            if (canDelPage)
                            {
                                _documentPageOperationsFeature.deletePage.Show();
                            }
                        }
                        // Applied after the show decisions, so read-only, already-locked or
                        // older-revision documents keep the buttons visible but disabled.
                        // createDocument and createDeleteRevisions are not affected here.
                        if (_viewerModel.DataModel.Document.ReadOnly ||
                            _viewerModel.DataModel.DocumentLockStatus.IsAlreadyLocked ||
                            !_viewerModel.DataModel.Document.IsLatestRevision)
                        {
                            _documentPageOperationsFeature.addPage.enabled = false;
                            _documentPageOperationsFeature.reorderPage.enabled = false;
                            _documentPageOperationsFeature.deletePage.enabled = false;
                        }
                        // A single page cannot be reordered or deleted. For example, a revisable
                        // one-page document with all rights shows addPage, reorderPage and
                        // deletePage, but reorder and delete end up disabled.
                        if (_viewerModel.DataModel.Document.PageCount == 1)
                        {
                            _documentPageOperationsFeature.reorderPage.enabled = false;
                            _documentPageOperationsFeature.deletePage.enabled = false;
                        }
                    }

                    // Runs on every path, so the group is shown even when none of its operations
                    // were.
                    _documentPageOperationsFeature.Show();
                }
                return _documentPageOperationsFeature;
            }
        }

        #endregion

        #region [ Privates ]

        /// <summary>
        /// Caches for the lazy properties above; null means the feature has not been built yet.
        /// They are private, so DKTFeatureSet keeps its own separate cache fields.
        /// </summary>
        private ESignatureFeature _eSignature                                  = null;
        private Feature _keywords                                              = null;
        private Feature _reIndex                                               = null;
        private Feature _deleteDocument                                        = null;
        private Feature _history                                               = null;
        private Feature _removeFromEnvelope                                    = null;
        private Feature _print                                                 = null;
        private Feature _contextMenu                                           = null;
        private Feature _dataMine                                              = null;
        private Feature _knowledgeTransfer                                     = null;
        private Feature _workview                                              = null;
        private Feature _folders                                               = null;
        private Feature _dispositionStatus                                     = null;
        private Feature _documentProperties                                    = null;
        private Feature _retrieveTransaction                                   = null;
        private Feature _digitalSignatures                                     = null;
        private Feature _textSearch                                            = null;
        private Feature _generatePacket                                        = null;
        private Feature _rotation                                              = null;
        private Feature _overlay                                               = null;
        private Feature _revisionRendition                                     = null;
        private WorkflowFeature _workflow                                      = null;
        private SendToFeature _sendTo                                          = null;
        private NoteFeature _notes                                             = null;
        private NavigationFeature _navigate                                    = null;
        private ProcessFeature _process                                        = null;
        private CollaborationFeature _collaboration                            = null;
        private ThumbnailsFeature _thumbnails                                  = null;
        private Feature _annotations                                           = null;
        private Feature _redactions                                            = null;
        private Feature _markups                                               = null;
        private Feature _toolbar                                               = null;
        private EncodingFeature _encoding                                      = null;
        private Feature _crossReferences                                       = null;
        private Feature _invertDocument                                        = null;
        private DocumentPageOperationsFeature _documentPageOperationsFeature   = null;

        #endregion

        /// <summary>
        /// Each check reads a property, which builds the feature if needed and then hides it in
        /// place; because every property caches its object, the hidden state is what later reads
        /// return. The properties are virtual, so a derived set's overrides are the ones hidden.
        /// </summary>
        public void ApplyWebConfigOverrides()
        {
            // apply overrides from the web.config here
            if (!_webConfig.documentPropertiesMenu)
            {
                // Hide is applied after the privilege rules, so a web configuration switch that is
                // off wins over any granted privilege.
                documentProperties.Hide();
            }
            if (!_webConfig.historyMenu)
            {
                history.Hide();
            }
            if (!_webConfig.keywordsMenu)
            {
                keywords.Hide();
            }
            if (!_webConfig.addNoteMenu)
            {
                // Only the add action is hidden; viewing notes is untouched.
                notes.addNote.Hide();
            }
            if (!_webConfig.printMenu)
            {
                print.Hide();
            }
            if (!_webConfig.reindexMenu)
            {
                reIndex.Hide();
            }
            if (!_webConfig.RetrieveTransaction)
            {
                retrieveTransaction.Hide();
            }
            if (!_webConfig.createDocumentMenu)
            {
                // The next four switches reach into sendTo's sub-features, so they hide individual
                // targets while the sendTo group itself stays as its getter left it.
                sendTo.createNewDocument.Hide();
            }
            if (!_webConfig.fileMenu)
            {
                sendTo.file.Hide();
            }
            if (!_webConfig.sendToPrintQueueMenu)
            {
                sendTo.printQueue.Hide();
            }
            if (!_webConfig.IsDocPopConfigured)
            {
                sendTo.docPop.Hide();
            }
            if (!_webConfig.workflowMenu)
            {
                // Workflow uses HideAll, while the other switches call Hide.
                workflow.HideAll();
            }
        }

        #region [ Static Methods ]

        /// <summary>
        /// Factory for the feature set. The given location can be replaced by a request flag or a
        /// setting, the matching class is constructed, and web configuration overrides are applied
        /// before the set is returned.
        /// </summary>
        internal static ViewerFeatureSet CreateFeatureSet(Contexts location,
                                                          DocumentModel model,
                                                          ContextMenus menuStatus,
                                                          StringDictionary docPrivileges,
                                                          StringDictionary contextMenuSettings,
                                                          StringDictionary webConfigSettings,
                                                          StringDictionary queryString,
                                                          ViewerModel<HtmlImageViewerDataModel> viewerModel)
        {
            ViewerFeatureSet features = null;

            // The envelopepage request flag is checked first and wins over fromworkflow; when
            // neither is present or true, the caller's location is kept. A value that is not
            // "true" or "false" makes Convert.ToBoolean throw here.
            if (queryString.ContainsKey("envelopepage") && Convert.ToBoolean(queryString["envelopepage"]))
            {
                location = Contexts.Envelope;
            }
            else if (contextMenuSettings.ContainsKey("fromworkflow") && Convert.ToBoolean(contextMenuSettings["fromworkflow"]))
            {
                location = Contexts.Workflow;
            }

            // Maps the hosting context to a feature set class; every branch passes the same
            // arguments to its constructor.
            switch (location)
            {
                // Proof of delivery, RIMS and knowledge packet contexts share the DKTFeatureSet
                // restrictions.
                case Contexts.ProofOfDelivery:
                case Contexts.RIMS:
                case Contexts.KnowledgePacket:
                    features = new DKTFeatureSet(menuStatus, model, docPrivileges, contextMenuSettings, webConfigSettings, queryString, viewerModel);
                    break;
                case Contexts.Collab:
                    features = new CollaborationFeatureSet(menuStatus, model, docPrivileges, contextMenuSettings, webConfigSettings, queryString, viewerModel);
                    break;
                case Contexts.Indexing:
                    features = new IndexingFeatureSet(menuStatus, model, docPrivileges, contextMenuSettings, webConfigSettings, queryString, viewerModel);
                    break;
                case Contexts.Envelope:
                    features = new EnvelopeFeatureSet(menuStatus, model, docPrivileges, contextMenuSettings, webConfigSettings, queryString, viewerModel);
                    break;
                case Contexts.Workflow:
                case Contexts.Search:
                case Contexts.Generic:
                case Contexts.CaseManagement:
                case Contexts.AppWorkspace:
                // Workflow, search, generic, case management, workspace and any unlisted context
                // all fall to the base class, so the switch always assigns a non-null set.
                default:
                    features = new ViewerFeatureSet(menuStatus, model, docPrivileges, contextMenuSettings, webConfigSettings, queryString, viewerModel);
                    break;
            }

            // Runs on the chosen subclass, so its overridden properties are what the web
            // configuration switches act on.
            features.ApplyWebConfigOverrides();

            return features;
        }

        #endregion
    }

    #region [ Additional FeatureSets for special ControlHost contexts  ]

    /// <summary>
    /// Restricted feature set used by CreateFeatureSet for the proof of delivery, RIMS and
    /// knowledge packet contexts. It replaces many base features with hidden ones and trims
    /// navigation, notes and send-to targets.
    /// </summary>
    internal class DKTFeatureSet : ViewerFeatureSet
    {
        #region [ Private members ]

        /// <summary>
        /// Separate caches from the base class's private fields; each override keeps the build-once
        /// pattern with its own field.
        /// </summary>
        private Feature _keywords                 = null;
        private Feature _revisionRendition        = null;
        private Feature _reIndex                  = null;
        private Feature _deleteDocument           = null;
        private WorkflowFeature _workflow         = null;
        private Feature _removeEnvelope           = null;
        private Feature _dataMine                 = null;
        private Feature _knowledgeTransfer        = null;
        private Feature _workview                 = null;
        private Feature _dispositionStatus        = null;
        private Feature _retrieveTransaction      = null;
        private Feature _digitalSignatures        = null;
        private NavigationFeature _navigate       = null;
        private NoteFeature _notes                = null;
        private SendToFeature _sendTo             = null;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        internal DKTFeatureSet(ContextMenus ctxMenuState,
                               DocumentModel documentModel,
                               StringDictionary docPrivileges,
                               StringDictionary ctxMenuSettings,
                               StringDictionary webConfigSettings,
                               StringDictionary requestParameters,
                               ViewerModel<HtmlImageViewerDataModel> viewerModel)
            : base(ctxMenuState, documentModel, docPrivileges, ctxMenuSettings, webConfigSettings, requestParameters, viewerModel)
        {
            // Empty constructor.
        }

        public override Feature keywords
        {
            get
            {
                if (_keywords == null)
                {
                    // Keywords stay visible but are never enabled here, whatever the privileges
                    // say.
                    _keywords = new Feature { visible=true,enabled=false };
                }

                return _keywords;
            }
        }

        public override Feature revisionRendition
        {
            get
            {
                if (_revisionRendition == null)
                {
                    // Like the other Feature.Hidden() overrides in this class, this reads no
                    // privilege or setting.
                    _revisionRendition = Feature.Hidden();
                }

                return _revisionRendition;
            }
        }

        public override Feature reIndex
        {
            get
            {
                if (_reIndex == null)
                {
                    _reIndex = Feature.Hidden();
                }

                return _reIndex;
            }
        }

        public override Feature deleteDocument
        {
            get
            {
                if (_deleteDocument == null)
                {
                    _deleteDocument = Feature.Hidden();
                }

                return _deleteDocument;
            }
        }

        public override WorkflowFeature workflow
        {
            get
            {
                if (_workflow == null)
                {
                    // Creates a new workflow group and hides it, skipping the base license and
                    // rights logic entirely; the workflowMenu switch may still call HideAll on it.
                    _workflow = new WorkflowFeature();
                    _workflow.Hide();
                }

                return _workflow;
            }
        }

        public override Feature removeEnvelope
        {
            get
            {
                if (_removeEnvelope == null)
                {
                    _removeEnvelope = Feature.Hidden();
                }

                return _removeEnvelope;
            }
        }

        public override Feature dataMine
        {
            get
            {
                if (_dataMine == null)
                {
                    _dataMine = Feature.Hidden();
                }

                return _dataMine;
            }
        }

        public override Feature knowledgeTransfer
        {
            get
            {
                if (_knowledgeTransfer == null)
                {
                    _knowledgeTransfer = Feature.Hidden();
                }

                return _knowledgeTransfer;
            }
        }

        public override Feature workView
        {
            get
            {
                if (_workview == null)
                {
                    _workview = Feature.Hidden();
                }

                return _workview;
            }
        }

        public override Feature dispositionStatus
        {
            get
            {
                if (_dispositionStatus == null)
                {
                    _dispositionStatus = Feature.Hidden();
                }

                return _dispositionStatus;
            }
        }

        public override Feature retrieveTransaction
        {
            get
            {
                if (_retrieveTransaction == null)
                {
                    _retrieveTransaction = Feature.Hidden();
                }

                return _retrieveTransaction;
            }
        }

        public override Feature digitalSignatures
        {
            get
            {
                if (_digitalSignatures == null)
                {
                    _digitalSignatures = Feature.Hidden();
                }

                return _digitalSignatures;
            }
        }

        public override NavigationFeature navigation
        {
            get
            {
                if (_navigate == null)
                {
                    // Starts from the base result, which is also cached in the base class's own
                    // field, so both caches point at the same object and the hiding below affects
                    // it for both.
                    _navigate = base.navigation;

                    _navigate.previousDocument.Hide();
                    _navigate.nextDocument.Hide();
                }

                return _navigate;
            }
        }

        public override NoteFeature notes
        {
            get
            {
                if (_notes == null)
                {
                    // Reuses the base notes object, then hides adding notes and marks the group
                    // read-only, while viewing notes keeps the base rules.
                    _notes = base.notes;

                    _notes.addNote.Hide();
                    _notes.isReadOnly = true;
                }

                return _notes;
            }
        }

        public override SendToFeature sendTo
        {
            get
            {
                if (_sendTo == null)
                {
                    // The field must be assigned before the sendTo property is used below;
                    // otherwise each read would enter this getter again and recurse without end.
                    _sendTo = base.sendTo;

                    // These uses of the property return the object just cached, so they change the
                    // same object the base built. docPop, internal mail and print queue are
                    // removed in this context.
                    sendTo.docPop.Hide();
                    sendTo.internalUser.Hide();
                    sendTo.printQueue.Hide();

                    // The base getter leaves envelope visible and nothing here hides it, so this
                    // check passes and Show is called again; the map and mail targets keep their
                    // base state.
                    bool showMenu = false;
                    if (sendTo.file.visible ||
                         sendTo.printQueue.visible ||
                         sendTo.internalUser.visible ||
                         sendTo.envelope.visible ||
                         sendTo.docPop.visible)
                    {
                        showMenu = true;
                    }
                    if (showMenu)
                    {
                        sendTo.Show();
                    }
                }

                return _sendTo;
            }
        }
    }

    #endregion
}
