/*
 * Builds a document context menu as a tree of entries, each with an id, a display name, an
 * optional handler name and optional child entries, showing only the items the current user may
 * see. The constructor fetches a privileges element and a license element from the service layer
 * once, and every later visibility check reads from those two elements or from the
 * ContextMenuConfig flags. GenerateMenu lists the items in a fixed order and passes each one
 * through AddItem or AddSubMenuItem. These ask getMenuItem for a localized heading and a
 * visibility flag, then append only the visible items to MainMenu. Separators are dropped when
 * they would lead a menu or follow another separator, and a submenu parent is kept only if at
 * least one of its children is visible.
 */
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Applications.Web.ApiServices
{
    /// <summary>
    /// Holds the privilege and license data for one session and uses it, together with the
    /// configuration flags, to decide which document menu entries appear and in what order.
    /// </summary>
    public class DocumentContextMenuService : CustomContextMenu
    {
        /// <summary>
        /// Configuration flags such as Print, History, Reindex and DocPopConfigured. getMenuItem
        /// combines them with privileges using short-circuit &amp;&amp;, so when a flag is false
        /// the privilege lookup behind it is never made.
        /// </summary>
        private ContextMenuConfig _settings;
        private DocumentMenuTypes _type;
        private List<DocumentContextMenuItems> _menuItems;

        protected ContextMenuConfig Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }

        /// <summary>
        /// Read while the menu is generated: Envelope adds the remove-from-envelope entry, Folder
        /// changes the CheckOut heading and hides WorkflowSystemTasks. It must be set before
        /// generation for these effects to apply.
        /// </summary>
        public DocumentMenuTypes MenuType
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Set once by getLicenseAndPrivileges from the "privileges" parameter of the context-menu
        /// response. getPrivilege reads every named flag from it, so it has to be loaded before any
        /// getMenuItem call.
        /// </summary>
        private Element Privileges { get; set; }
        /// <summary>
        /// Parsed from the XML string in the license-and-security response. Only getLicense reads
        /// it, for DataMine, Keywords, Notes and ComposeDocument.
        /// </summary>
        private Element Licenses { get; set; }
        /// <summary>
        /// Passed to the license-and-security request. The privileges request is created without
        /// it.
        /// </summary>
        protected string SessionId { get; set; }

        /// <summary>
        /// The numeric value of each member becomes the id string of its menu entry. Inserting,
        /// removing or reordering members above a given member changes that member's id. For
        /// example, Separator is the 27th implicit member, so its id is "26".
        /// </summary>
        protected enum DocumentMenuItem
        {
            /// <summary>
            /// Obsolete members have no case in getMenuItem, so they come back hidden and are never
            /// added. Removing them would still renumber every later member.
            /// </summary>
            [Obsolete("EDM Briefcase has been removed from the Web Client")]
            AddDocumentAsReference,

            AddToReadingGroup,
            AddToWorkspace,

            [Obsolete("EDM Briefcase has been removed from the Web Client")]
            Briefcase,

            CheckOut,
            Collaboration,
            CombinedViewSettings,
            CreateListReport,
            CreateNewThread,
            DataMine,
            Delete,
            Envelope,
            ExecuteWorkflow,
            File,
            History,
            Keywords,
            KnowledgeTransfer,
            MailRecipient,
            OpenInNewWindow,
            OpenWorkflow,
            Print,
            Properties,
            Reindex,
            RemoveFromEnvelope,
            RevisionRendition,
            SendTo,
            Separator,
            ServerPrintQueue,
            ShowCombinedView,
            ViewThreads,
            Workflow,
            ShowAllDocuments,
            DisplayDispositionStatus,

            [Obsolete("EDM Briefcase has been removed from the Web Client")]
            AddToBriefcase,

            InternalUser,
            SeeOtherUsersDocuments,
            Notes,
            RouteDocument,
            ComposeDocument,
            DigitalSignature,
            ViewThumbnails,
            Folder,
            WorkflowSystemTasks,
            CreateDocPopLink,
            DocumentRetention,
            ExcludeFromDocRetention,
            RemoveExclusionFromDocRetention,
            DocRetentionReindex,
            DocRetentionDelete,
            ShowWorkflowLocations,
            ReassignWorkItem,
            RebalanceWorkItem,
            ChangeOwnership,
            Ownership,
            TakeOwnership,
            ReleaseOwnership,
            Map,
            CreateNewDocument,
            CopyDocPopLink,
            GenerateCSV,
            RetrieveTransaction,
            CreateKeywordList,

            [Obsolete("EDM Briefcase has been removed from the Web Client")]
            BriefcaseCheckOut,

            /// <summary>
            /// The implicit sequence stops at BriefcaseCheckOut = 62, so no member takes 63. The
            /// members after this one continue at 65 to 69.
            /// </summary>
            GeneratePacket = 64,
            SignDocument,
            VerifyDocument,
            ViewSignatures,
            EISMsgItemProperties,
            ShowWorkflowApprovalStatus,
            /// <summary>
            /// EmailHyperlink, FileSystem and Help have no case in getMenuItem, so they are always
            /// hidden with an empty heading.
            /// </summary>
            EmailHyperlink = 70,
            FileSystem = 71,
            Help = 72,
        }

        /// <summary>
        /// Result of getMenuItem. Because it is a struct, AddItem can clear hasPrivilege on its
        /// local copy without affecting anything else.
        /// </summary>
        private struct itemDetails
        {
            public bool hasPrivilege;
            public string localizedName;
        }

        /// <summary>
        /// Stores the settings and session, then makes both service round trips right away.
        /// Privileges and licenses are therefore fixed for the life of the instance and are not
        /// refetched per menu.
        /// </summary>
        public DocumentContextMenuService(ContextMenuConfig settings, string sessionId)
        {
            Settings = settings;
            SessionId = sessionId;
            _menuItems = new List<DocumentContextMenuItems>();

            getLicenseAndPrivileges();
        }

        /// <summary>
        /// Sends two requests in sequence. The first reads the privileges element directly from the
        /// response parameters. The second returns license data as an XML string in
        /// "licenseAndSecurityElement", which is parsed into a new Element before being stored.
        /// </summary>
        private void getLicenseAndPrivileges()
        {
            var contextMenuReq = MeldanixWebBase.Soa.CreateRequest("ContextMenuXml", "ContextMenuXml\\GetContextMenuPrivileges");
            var cmResp = MeldanixWebBase.Soa.ExecuteRequest(contextMenuReq);
            Privileges = (Element)cmResp.Parameters.AccessElement("privileges");

            var licenseReq = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT", "DocumentSelect\\LicenseAndSecurityCheck", SessionId);
            var lResp = MeldanixWebBase.Soa.ExecuteRequest(licenseReq);
            var licenseElement = new Element();
            licenseElement.ReadXml(lResp.Parameters.Values["licenseAndSecurityElement"]);
            Licenses = licenseElement;
        }

        /// <summary>
        /// Maps one menu value to its localized heading and a visibility flag. A value with no case
        /// keeps the initial empty heading and false, so it is hidden. The checks are either
        /// constant true, a single privilege or license, a configuration flag combined with a
        /// privilege, or a compound expression.
        /// </summary>
        private itemDetails getMenuItem(DocumentMenuItem item)
        {
            var heading = string.Empty;
            var hasPrivilege = false;

            switch (item)
            {
                // Separators get no heading and are only allowed once MainMenu has entries.
                // AddItem adds further checks against whichever list the separator is going into.
                case DocumentMenuItem.Separator:
                    hasPrivilege = MainMenu.Count > 0;
                    break;

                case DocumentMenuItem.AddToReadingGroup:
                    heading = Localize("STR_RC_ADDTOREADINGGROUP");
                    hasPrivilege = getPrivilege("hasAddToReadingGroupPrivilege");
                    break;

                case DocumentMenuItem.AddToWorkspace:
                    heading = Localize("STR_RC_ADDTOWORKSPACE");
                    hasPrivilege = getPrivilege("hasAddToWorkspacePrivilege");
                    break;

                case DocumentMenuItem.CheckOut:
                    // The heading depends on MenuType, while the visibility needs both the
                    // revision-control privilege and the EDM license flag from the privileges
                    // element.
                    heading = Localize(MenuType == DocumentMenuTypes.Folder ? "STR_RC_CHECKOUTDOCUMENT" : "STR_RC_CHECKOUT");
                    hasPrivilege = getPrivilege("hasRevisionControlWithOverrides") && getPrivilege("isEDMLicensed");
                    break;

                case DocumentMenuItem.Collaboration:
                    heading = Localize("STR_RC_COLLABORATION");
                    hasPrivilege = getPrivilege("isCollaborationLicensed");
                    break;

                case DocumentMenuItem.CombinedViewSettings:
                    heading = Localize("STR_RC_COMBINEDVIEWSETTINGS");
                    hasPrivilege = true;
                    break;

                case DocumentMenuItem.CreateListReport:
                    heading = Localize("STR_RC_CREATELISTREPORT");
                    hasPrivilege = getPrivilege("hasCreateListReport");
                    break;

                case DocumentMenuItem.CreateNewThread:
                    heading = Localize("STR_RC_CREATENEWTHREAD");
                    hasPrivilege = getPrivilege("isCollaborationLicensed");
                    break;

                case DocumentMenuItem.DataMine:
                    heading = Localize("STR_RC_DATAMINE");
                    hasPrivilege = getLicense("DataMineLicensed") && Settings.EnableDataMine;
                    break;

                // Shares the Delete heading but adds two conditions: the retention license and the
                // retention-admin privilege. Either delete privilege then satisfies the last part.
                case DocumentMenuItem.DocRetentionDelete:
                    heading = Localize("STR_RC_DELETE");
                    hasPrivilege = (getPrivilege("isDocumentRetentionLicensed")
                        && getPrivilege("DocRetentionAdmin"))
                        && (getPrivilege("hasDeleteDocumentWithOverrides") || getPrivilege("hasDeleteUncommittedWithOverrides"));
                    break;

                case DocumentMenuItem.Delete:
                    heading = Localize("STR_RC_DELETE");
                    hasPrivilege = getPrivilege("hasDeleteDocumentWithOverrides") || getPrivilege("hasDeleteUncommittedWithOverrides");
                    break;

                case DocumentMenuItem.Envelope:
                    heading = Localize("STR_RC_ENVELOPE");
                    hasPrivilege = getPrivilege("hasEnvelopes");
                    break;

                case DocumentMenuItem.ExecuteWorkflow:
                    heading = Localize("STR_RC_EXECUTEWORKFLOW");
                    hasPrivilege = getPrivilege("hasWorkflow") && getPrivilege("isWorkflowLicensed");
                    break;

                case DocumentMenuItem.File:
                    heading = Localize("STR_RC_FILE");
                    // Requires both the configuration flag and the save-and-copy privilege. If
                    // Settings.File is false, the privilege is not read.
                    hasPrivilege = Settings.File && getPrivilege("hasSaveAndCopyWithOverrides");
                    break;

                case DocumentMenuItem.History:
                    heading = Localize("STR_RC_HISTORY");
                    hasPrivilege = Settings.History && getPrivilege("hasDocumentHistory");
                    break;

                case DocumentMenuItem.Keywords:
                    heading = Localize("STR_RC_KEYWORDS");
                    hasPrivilege = getLicense("ViewKeywordsRights") && Settings.Keywords;
                    break;

                case DocumentMenuItem.KnowledgeTransfer:
                    heading = Localize("STR_RC_KNOWLEDGETRANSFER");
                    hasPrivilege = getPrivilege("hasAddToReadingGroupPrivilege");
                    break;

                case DocumentMenuItem.MailRecipient:
                    heading = Localize("STR_RC_MAILRECIPIENT_ASATTACHMENT");
                    hasPrivilege = getPrivilege("hasMailDocumentWithOverrides") && getPrivilege("hasWebMailIntegrationEnabled");
                    break;

                case DocumentMenuItem.OpenInNewWindow:
                    heading = Localize("STR_RC_OPENINNEWWINDOW");
                    hasPrivilege = true;
                    break;

                case DocumentMenuItem.OpenWorkflow:
                    heading = Localize("STR_RC_OPENWORKFLOW");
                    hasPrivilege = (getPrivilege("hasWorkflow") || getPrivilege("hasWorkflowRestricted")) && getPrivilege("isWorkflowLicensed");
                    break;

                case DocumentMenuItem.Print:
                    heading = Localize("STR_RC_PRINT");
                    hasPrivilege = Settings.Print && getPrivilege("hasPrintDocumentWithOverrides");
                    break;

                case DocumentMenuItem.Properties:
                    heading = Localize("STR_RC_PROPERTIES");
                    hasPrivilege = Settings.DocumentProperties && getPrivilege("hasDocumentInformation");
                    break;

                // Shares the Reindex heading, but depends on the retention license and admin
                // privilege rather than Settings.Reindex.
                case DocumentMenuItem.DocRetentionReindex:
                    heading = Localize("STR_RC_REINDEX");
                    hasPrivilege = getPrivilege("isDocumentRetentionLicensed") 
                        && getPrivilege("DocRetentionAdmin")
                        && getPrivilege("hasReindexDocumentWithOverrides");
                    break;

                case DocumentMenuItem.Reindex:
                    heading = Localize("STR_RC_REINDEX");
                    hasPrivilege = Settings.Reindex && getPrivilege("hasReindexDocumentWithOverrides");
                    break;

                case DocumentMenuItem.RemoveFromEnvelope:
                    heading = Localize("STR_RC_REMOVEFROMENVELOPE");
                    hasPrivilege = getPrivilege("hasEnvelopes");
                    break;

                case DocumentMenuItem.RevisionRendition:
                    heading = Localize("STR_RC_REVISIONRENDITION");
                    hasPrivilege = getPrivilege("hasRevisionControlWithOverrides");
                    break;

                // SendTo is always allowed as a parent. Whether it finally appears is decided in
                // AddSubMenuItem by whether any child passed.
                case DocumentMenuItem.SendTo:
                    heading = Localize("STR_RC_SENDTO");
                    hasPrivilege = true; // if none of the sub menu items meet privileges, submenu will not show
                    break;

                // All three conditions must hold: the print-queue setting, the print privilege and
                // the print-queues privilege.
                case DocumentMenuItem.ServerPrintQueue:
                    heading = Localize("STR_RC_SERVERPRINTQUEUE");
                    hasPrivilege =  Settings.SendToPrintQueue && getPrivilege("hasPrintDocumentWithOverrides") && getPrivilege("hasPrintQueues");
                    break;

                case DocumentMenuItem.ShowCombinedView:
                    heading = Localize("STR_RC_SHOWCOMBINEDVIEW");
                    hasPrivilege = true;
                    break;

                case DocumentMenuItem.ViewThreads:
                    heading = Localize("STR_RC_VIEWTHREADS");
                    hasPrivilege = getPrivilege("isCollaborationLicensed");
                    break;

                case DocumentMenuItem.Workflow:
                    heading = Localize("STR_RC_WORKFLOW");
                    hasPrivilege = true; // if none of the sub menu items meet privileges, submenu will not show
                    break;

                case DocumentMenuItem.ShowAllDocuments:
                    heading = Localize("STR_RC_SHOWALLDOCUMENTS");
                    hasPrivilege = true;
                    break;

                case DocumentMenuItem.DisplayDispositionStatus:
                    heading = Localize("STR_RC_DISPLAYDISPOSITIONSTATUS");
                    hasPrivilege = getPrivilege("isRecordManagementLicensed");
                    break;

                case DocumentMenuItem.InternalUser:
                    heading = Localize("STR_RC_INTERNALUSER");
                    hasPrivilege = getPrivilege("hasMailInternalDocumentWithOverrides");
                    break;

                case DocumentMenuItem.SeeOtherUsersDocuments:
                    heading = Localize("STR_RC_SEEOTHERUSERSITEMS");
                    hasPrivilege = true;
                    break;

                case DocumentMenuItem.Notes:
                    heading = Localize("STR_RC_NOTES");
                    hasPrivilege = getLicense("NoteRights") && Settings.AddNote;
                    break;

                case DocumentMenuItem.RouteDocument:
                    heading = Localize("STR_RC_ROUTE");
                    hasPrivilege = true;
                    break;

                case DocumentMenuItem.ComposeDocument:
                    heading = Localize("STR_RC_COMPOSEDOCUMENT");
                    hasPrivilege = getLicense("DocCompositionRights");
                    break;

                case DocumentMenuItem.DigitalSignature:
                    heading = Localize("STR_RC_DIGITALSIGNATURES");
                    hasPrivilege = getPrivilege("SystemCertificateBasedUserSignatures");
                    break;

                case DocumentMenuItem.SignDocument:
                    heading = Localize("STR_RC_SIGNDOCUMENT");
                    hasPrivilege = getPrivilege("SystemCertificateBasedUserSignatures");
                    break;

                case DocumentMenuItem.VerifyDocument:
                    heading = Localize("STR_RC_VERIFYDOCUMENT");
                    hasPrivilege = getPrivilege("SystemCertificateBasedUserSignatures");
                    break;

                case DocumentMenuItem.ViewSignatures:
                    heading = Localize("STR_RC_VIEWSIGNATURES");
                    hasPrivilege = getPrivilege("SystemCertificateBasedUserSignatures");
                    break;

                case DocumentMenuItem.ViewThumbnails:
                    heading = Localize("STR_RC_VIEWTHUMBNAILS");
                    hasPrivilege = getPrivilege("hasThumbnailViewerPrivilege");
                    break;

                case DocumentMenuItem.Folder:
                    heading = Localize("STR_RC_FOLDER");
                    hasPrivilege = getPrivilege("hasAddItemsToFolderWithOverrides");
                    break;

                // Hidden on folder menus regardless of privileges. Otherwise it needs the workflow
                // license plus either full or restricted workflow.
                case DocumentMenuItem.WorkflowSystemTasks:
                    heading = Localize("STR_RC_SYSTEMTASKSMENU");
                    hasPrivilege = MenuType != DocumentMenuTypes.Folder 
                                && getPrivilege("isWorkflowLicensed") 
                                && (getPrivilege("hasWorkflow") || getPrivilege("hasWorkflowRestricted"));
                    break;

                // CreateDocPopLink and CopyDocPopLink use the same condition, so they are either
                // both shown or both hidden.
                case DocumentMenuItem.CreateDocPopLink:
                    heading = Localize("STR_RC_CREATEDOCPOPLINK");
                    hasPrivilege = Settings.DocPopConfigured && getPrivilege("hasCreateHyperlinkWithOverrides");
                    break;

                case DocumentMenuItem.DocumentRetention:
                    heading = Localize("STR_RC_DOCUMENTRETENTION");
                    hasPrivilege = getPrivilege("isDocumentRetentionLicensed");
                    break;

                case DocumentMenuItem.ExcludeFromDocRetention:
                    heading = Localize("STR_RC_EXCLUDEFROMDOCRETENTION");
                    hasPrivilege = getPrivilege("DocRetentionExclusion");
                    break;

                case DocumentMenuItem.RemoveExclusionFromDocRetention:
                    heading = Localize("STR_RC_REMOVEEXCLUSIONDOCRETENTION");
                    hasPrivilege = getPrivilege("RemoveDocRetentionExclusion");
                    break;

                case DocumentMenuItem.ShowWorkflowLocations:
                    heading = Localize("STR_RC_WORKFLOWQUEUES");
                    hasPrivilege = getPrivilege("isWorkflowLicensed")
                        && (getPrivilege("hasWorkflow")
                        || getPrivilege("hasWorkflowRestricted"));
                    break;

                case DocumentMenuItem.ReassignWorkItem:
                    heading = Localize("STR_RC_REASSIGNITEM");
                    hasPrivilege = true;
                    break;

                case DocumentMenuItem.RebalanceWorkItem:
                    heading = Localize("STR_RC_REBALANCEITEM");
                    hasPrivilege = true;
                    break;

                case DocumentMenuItem.ChangeOwnership:
                    heading = Localize("STR_RC_CHANGE_OWNERSHIP");
                    hasPrivilege = true;
                    break;

                case DocumentMenuItem.Ownership:
                    heading = Localize("STR_RC_OWNERSHIP");
                    hasPrivilege = true;
                    break;

                case DocumentMenuItem.TakeOwnership:
                    heading = Localize("STR_RC_TAKEOWNERSHIP");
                    hasPrivilege = true;
                    break;

                case DocumentMenuItem.ReleaseOwnership:
                    heading = Localize("STR_RC_RELEASEOWNERSHIP");
                    hasPrivilege = true;
                    break;

                case DocumentMenuItem.Map:
                    heading = Localize("STR_RC_GIS_MAP");
                    hasPrivilege = getPrivilege("hasEsriLicense");
                    break;
                case DocumentMenuItem.CreateNewDocument:
                    heading = Localize("STR_RC_CREATENEWDOCUMENT");
                    hasPrivilege = Settings.CreateDocument && getPrivilege("hasCreateDocumentWithOverrides");
                    break;

                case DocumentMenuItem.CopyDocPopLink:
                    heading = Localize("STR_RC_COPYDOCPOPLINK");
                    hasPrivilege = Settings.DocPopConfigured && getPrivilege("hasCreateHyperlinkWithOverrides");
                    break;

                case DocumentMenuItem.GenerateCSV:
                    heading = Localize("STR_RC_GENERATECSVFILE");
                    hasPrivilege = getPrivilege("hasGenerateCSVFiles");
                    break;

                case DocumentMenuItem.RetrieveTransaction:
                    heading = Localize("STR_RC_RETRIEVETRANSACTION");
                    hasPrivilege = Settings.RetrieveTransaction;
                    break;

                case DocumentMenuItem.CreateKeywordList:
                    heading = Localize("STR_RC_CREATE_KEYWORD_LIST");
                    hasPrivilege = getPrivilege("hasCreateListReport");
                    break;

                case DocumentMenuItem.GeneratePacket:
                    heading = Localize("STR_UC_GENERATE_PACKET");
                    hasPrivilege = getPrivilege("isDocumentPacketsLicensed") 
                                && getPrivilege("hasDocumentPacketsOverrides");
                    break;
                // Reuses the Properties heading but is always allowed. It is not part of
                // GenerateMenu's item list.
                case DocumentMenuItem.EISMsgItemProperties:
                    heading = Localize("STR_RC_PROPERTIES");
                    hasPrivilege = true;
                    break;

                case DocumentMenuItem.ShowWorkflowApprovalStatus:
                    heading = Localize("STR_RC_APPROVAL_STATUS");
                    hasPrivilege = true;
                    break;
            }

            // Unmatched values reach this line with an empty heading and false.
            return new itemDetails() { hasPrivilege = hasPrivilege, localizedName = heading };
        }

        /// <summary>
        /// Appends entries to MainMenu in display order. Each item is filtered as it is added, so a
        /// separator's fate depends on what was actually added before it. For example, if Keywords,
        /// RevisionRendition and History are all hidden, the first Separator finds an empty menu
        /// and is dropped. Because every later group starts right after a separator, hidden groups
        /// can never leave two separators adjacent.
        /// </summary>
        protected override void GenerateMenu()
        {
            AddRange(new[]
            {
                DocumentMenuItem.Keywords,
                DocumentMenuItem.RevisionRendition,
                DocumentMenuItem.History,
                DocumentMenuItem.Separator,
            });

            // Only envelope menus get this pair. The separator is still dropped if
            // RemoveFromEnvelope was hidden, because the previous entry would then be a separator.
            if (MenuType == DocumentMenuTypes.Envelope)
            {
                AddItem(DocumentMenuItem.RemoveFromEnvelope);
                AddItem(DocumentMenuItem.Separator);
            }

            AddItem(DocumentMenuItem.CheckOut);
            AddItem(DocumentMenuItem.Notes);
            AddItem(DocumentMenuItem.Reindex);
            AddItem(DocumentMenuItem.Print);

            // The delegate is called only if the SendTo parent passes its own check. It fills the
            // list it is given, and SendTo is added only if that list ends up non-empty.
            Action<List<DocumentContextMenuItems>> sendToMenu = delegate(List<DocumentContextMenuItems> menu)
            {
                AddRange(new[]
                {
                    DocumentMenuItem.MailRecipient,
                    DocumentMenuItem.File,
                    DocumentMenuItem.CreateNewDocument,
                    DocumentMenuItem.ServerPrintQueue,
                    DocumentMenuItem.InternalUser,
                    DocumentMenuItem.Envelope,
                    DocumentMenuItem.Folder,
                    DocumentMenuItem.CreateDocPopLink,
                    DocumentMenuItem.CopyDocPopLink,
                    DocumentMenuItem.Map
                }, menu);
            };

            AddSubMenuItem(DocumentMenuItem.SendTo, sendToMenu);
            // The trailing Separator here is skipped when every item since the previous separator
            // was hidden, because the last entry is then already a separator.
            AddRange(new[]
            {
                DocumentMenuItem.Delete,
                DocumentMenuItem.Separator,
                DocumentMenuItem.OpenInNewWindow,
                DocumentMenuItem.ViewThumbnails,
                DocumentMenuItem.CreateListReport,
                DocumentMenuItem.GenerateCSV,
                DocumentMenuItem.CreateKeywordList,
                DocumentMenuItem.ComposeDocument,
                DocumentMenuItem.GeneratePacket,
                DocumentMenuItem.Separator
            });

            // ShowWorkflowApprovalStatus is always allowed, so this submenu is non-empty whenever
            // the Workflow parent, which is always allowed, is checked.
            Action<List<DocumentContextMenuItems>> workflowMenu = delegate(List<DocumentContextMenuItems> menu)
                {
                    AddRange(new[]
                    {
                        DocumentMenuItem.ExecuteWorkflow,
                        DocumentMenuItem.ShowWorkflowLocations,
                        DocumentMenuItem.OpenWorkflow,
                        DocumentMenuItem.WorkflowSystemTasks,
                        DocumentMenuItem.ShowWorkflowApprovalStatus
                    }, menu);
                };
            AddSubMenuItem(DocumentMenuItem.Workflow, workflowMenu);

            Action<List<DocumentContextMenuItems>> collaborationMenu = delegate(List<DocumentContextMenuItems> menu)
                {
                    AddRange(new[] {
                        DocumentMenuItem.CreateNewThread,
                        DocumentMenuItem.ViewThreads,
                        DocumentMenuItem.AddToWorkspace
                    }, menu);
                };
            AddSubMenuItem(DocumentMenuItem.Collaboration, collaborationMenu);

            // Uses the array overload, which wraps the list in a delegate. The parent needs the
            // retention license, and each child is checked on its own.
            AddSubMenuItem(DocumentMenuItem.DocumentRetention, new[]
            {
                DocumentMenuItem.ExcludeFromDocRetention,
                DocumentMenuItem.RemoveExclusionFromDocRetention,
                DocumentMenuItem.DocRetentionReindex,
                DocumentMenuItem.DocRetentionDelete
            });

            AddItem(DocumentMenuItem.DataMine);
            // KnowledgeTransfer and its only child use the same reading-group privilege, so the
            // submenu appears exactly when that privilege is set.
            AddSubMenuItem(DocumentMenuItem.KnowledgeTransfer, new[] { DocumentMenuItem.AddToReadingGroup });
            AddRange(new[]
            {
                DocumentMenuItem.Separator,
                DocumentMenuItem.DisplayDispositionStatus,
                DocumentMenuItem.Properties,
                DocumentMenuItem.RetrieveTransaction
            });

            // The last group. If every item after the final separator is hidden, MainMenu can end
            // with that separator.
            AddSubMenuItem(DocumentMenuItem.DigitalSignature, new[]
            {
                DocumentMenuItem.SignDocument,
                DocumentMenuItem.VerifyDocument,
                DocumentMenuItem.ViewSignatures
            });
        }

        /// <summary>
        /// Checks only the last entry against the separator id ("26"), so it removes at most one
        /// separator. AddItem already prevents two separators in a row.
        /// </summary>
        private void cleanupMenu()
        {
            // Removes a trailing separator from the main menu.
            if (MainMenu.Count > 0)
            {
                var last = MainMenu.Last();

                if (last.id == ((int)DocumentMenuItem.Separator).ToString())
                {
                    MainMenu.Remove(last);
                }
            }
        }

        /// <summary>
        /// Adds the items in array order to MainMenu, one AddItem call each, so every item,
        /// separators included, is judged against what is already there.
        /// </summary>
        protected void AddRange(DocumentMenuItem[] menuItems)
        {
            foreach (var item in menuItems)
            {
                AddItem(item);
            }
        }

        /// <summary>
        /// Same as the single-argument AddRange, but targets a given list; the submenu delegates
        /// use it to fill their temporary list.
        /// </summary>
        protected void AddRange(DocumentMenuItem[] menuItems, List<DocumentContextMenuItems> menu)
        {
            foreach (var item in menuItems)
            {
                AddItem(item, menu);
            }
        }

        /// <summary>
        /// Targets MainMenu. The empty-string default makes getItem give the entry the handler "On"
        /// followed by the member name, for example "OnPrint".
        /// </summary>
        protected void AddItem(DocumentMenuItem menuItem, string handlerMethodName = "")
        {
            AddItem(menuItem, MainMenu, handlerMethodName);
        }

        /// <summary>
        /// Appends a prebuilt entry to MainMenu without any privilege or separator check.
        /// </summary>
        protected void AddItem(DocumentContextMenuItems item)
        {
            MainMenu.Add(item);
        }

        /// <summary>
        /// Gets the heading and flag from getMenuItem, then, for separators, also rejects the
        /// target list being empty or already ending in a separator. The comparison uses the
        /// numeric string "26", the same form getItem writes. Only entries that pass are appended.
        /// </summary>
        protected void AddItem(DocumentMenuItem menuItem, List<DocumentContextMenuItems> menu, string handlerMethodName = "")
        {
            var t = getMenuItem(menuItem);

            // only include the separator if it has al leas one public facing item preceeding it
            if(menuItem == DocumentMenuItem.Separator)
            {
                // check last item
                if(menu.Count == 0 || menu.Last().id == DocumentMenuItem.Separator.ToString("D"))
                    t.hasPrivilege = false;
            }

            if (t.hasPrivilege)
            {
                menu.Add(getItem(menuItem, t.localizedName, handlerMethodName));
            }
        }

        /// <summary>
        /// Wraps the array in a delegate that adds each child through AddItem, so children get the
        /// default "On"-prefixed handlers. The parent goes into MainMenu.
        /// </summary>
        protected void AddSubMenuItem(DocumentMenuItem item, DocumentMenuItem[] subMenuItems)
        {
            Action<List<DocumentContextMenuItems>> subMenu = delegate(List<DocumentContextMenuItems> menu) {
                foreach (var subItem in subMenuItems)
                {
                    AddItem(subItem, menu);
                }
            };

            AddSubMenuItem(item, subMenu, MainMenu);
        }

        /// <summary>
        /// Forwards to the private overload with MainMenu as the target list.
        /// </summary>
        protected void AddSubMenuItem(DocumentMenuItem menuItem, Action<List<DocumentContextMenuItems>> subMenuDelegate)
        {
            AddSubMenuItem(menuItem, subMenuDelegate, MainMenu);
        }

        /// <summary>
        /// Checks the parent first and returns without running the delegate if it is hidden.
        /// Children are collected into a fresh list, and the parent is added only if that list is
        /// non-empty. The parent gets no handler because getItem is called with a null handler
        /// name.
        /// </summary>
        private void AddSubMenuItem(DocumentMenuItem menuItem, Action<List<DocumentContextMenuItems>> subMenuDelegate, List<DocumentContextMenuItems> menu)
        {
            var item = getMenuItem(menuItem);

            if (!item.hasPrivilege)
                return;

            var subList = new List<DocumentContextMenuItems>();
            subMenuDelegate(subList);

            if (subList.Count > 0)
            {
                var i = getItem(menuItem, item.localizedName);
                i.subItems = subList;
                menu.Add(i);
            }
        }

        /// <summary>
        /// The id is the member's numeric value as a string; Print, for example, gives "20". A null
        /// handlerMethod leaves handler null, and separators never get a handler.
        /// </summary>
        private DocumentContextMenuItems getItem(DocumentMenuItem item, string heading, string handlerMethod = null)
        {
            var anItem = new DocumentContextMenuItems();
            anItem.id = ((int)item).ToString("D");
            anItem.name = heading;

            if (item != DocumentMenuItem.Separator && handlerMethod != null)
            {
                anItem.handler = handlerMethod == "" ? ("On" + item.ToString()) : handlerMethod;
            }

            return anItem;
        }

        /// <summary>
        /// Reads the named flag from the privileges element. A missing value that comes back as
        /// null converts to false; text other than "true" or "false" would not convert.
        /// </summary>
        private bool getPrivilege(string name)
        {
            return Convert.ToBoolean(Privileges[name]);
        }

        /// <summary>
        /// Same conversion as getPrivilege, but reads from the license element loaded from XML.
        /// </summary>
        private bool getLicense(string name)
        {
            return Convert.ToBoolean(Licenses[name]);
        }
    }

    /// <summary>
    /// One menu entry. Leaf entries have subItems null because only AddSubMenuItem assigns it, and
    /// handler is null for separators and submenu parents.
    /// </summary>
    public class DocumentContextMenuItems
    {
        public string id;
        public string name;
        public string handler;
        public List<DocumentContextMenuItems> subItems;
    }
}
