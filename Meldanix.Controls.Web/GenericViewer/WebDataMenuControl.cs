/*
 * Builds the viewer's Infragistics WebDataMenu: Document, Edit and Process menus, each added only
 * when its gate of rights, settings and context passes, followed by Correction, previous and next
 * items that are always added. Rights arrive as "true"/"false" strings, WebConfig flags can then
 * veto them, and a DKT/DKD or IWB request context suppresses reindex, keywords, revision rendition
 * and the whole Process menu. Small helpers create top-level items, submenu items and separators,
 * adding keyboard attributes to top-level items only for the HTML-only viewer. Client behaviour is
 * wired by naming script functions on the menu's client events.
 */
using System;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web;
using System.Configuration;
using Infragistics.Web.UI.NavigationControls;
using Infragistics.WebUI.Shared.AppStyling;
using Meldanix.Applications.Web.Controls.GenericViewer.Models;
using Meldanix.Applications.Web;
using Meldanix.Controls.Web.GenericViewer.Models;
using Meldanix.Controls.Web.GenericViewer.Models.DataModels;

namespace Meldanix.Controls.Web.GenericViewer
{
    public class WebDataMenuControl : WebClientBase
    {
        /// <summary>
        /// DKT and DKD count as one group; CreateWebMenu uses it to hide reindex, keywords,
        /// revision rendition and the Process menu.
        /// </summary>
        private static bool IsFromDKT(ViewerModel viewerModel)
        {
            if (viewerModel.DocumentRequest.ContextLocation == Core.ServiceHandlers.Enumerations.Contexts.DKT ||
                viewerModel.DocumentRequest.ContextLocation == Core.ServiceHandlers.Enumerations.Contexts.DKD)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The IWB context is checked alongside IsFromDKT at every use in CreateWebMenu, so both
        /// groups hide the same entries.
        /// </summary>
        private static bool IsFromIndexing(ViewerModel viewerModel)
        {
            if (viewerModel.DocumentRequest.ContextLocation == Core.ServiceHandlers.Enumerations.Contexts.IWB)
            {
                return true;
            }

            return false;
        }

        #region CreateTopMenu

        /// <summary>
        /// Labels are localized and rights parsed first. Gates are then computed, and menus are
        /// built in a fixed order: Document, Edit, Process, Correction, Previous, Next.
        /// showViewInNativeApplication adds a hidden entry. showPrint can suppress printing even
        /// when the user has print rights. isPDF affects only the IE client events.
        /// </summary>
        public static WebDataMenu CreateWebMenu(ControlCollection controls, ViewerModel viewerModel,  DefaultViewerDataModel dataModel, WorkflowModel Workflow, StringDictionary rights, bool isPDF, bool showViewInNativeApplication = false, bool showPrint = true)
        {
            // Every label is localized up front, including labels used only in branches that may
            // not run.
            var resDocument = MeldanixBasePage.Localization.Localize("STR_RC_DOCUMENT");
            var resProperties = MeldanixBasePage.Localization.Localize("STR_RC_PROPERTIES");
            var resHistory = MeldanixBasePage.Localization.Localize("STR_RC_HISTORY");
            var resCrossReferences = MeldanixBasePage.Localization.Localize("STR_RC_CROSSREFERENCES");
            var revisionRendition = MeldanixBasePage.Localization.Localize("STR_RC_REVISIONRENDITION");
            var resPrint = MeldanixBasePage.Localization.Localize("STR_RC_PRINT");
            var resToCheckpoint = MeldanixBasePage.Localization.Localize("STR_RC_SENDTO");
            var resToHD = MeldanixBasePage.Localization.Localize("STR_RC_FILE");
            var resShowFolderLocations = MeldanixBasePage.Localization.Localize("STR_RC_SHOW_FOLDER_LOCATIONS");
            var resViewInNativeApplication = MeldanixBasePage.Localization.Localize("STR_RC_VIEW_IN_NATIVE_APP");
            var resRemoveFromEnvelope = MeldanixBasePage.Localization.Localize("STR_RC_REMOVEFROMENVELOPE");
            var resToMail = MeldanixBasePage.Localization.Localize("STR_RC_MAILRECIPIENT");
            var resToMailExt = MeldanixBasePage.Localization.Localize("STR_RC_MAILRECIPIENT_ASATTACHMENT");
            var resEdit = MeldanixBasePage.Localization.Localize("STR_RC_EDIT");
            var resReindex = MeldanixBasePage.Localization.Localize("STR_RC_REINDEX");
            var resKeywords = MeldanixBasePage.Localization.Localize("STR_RC_KEYWORDS");
            var resAddNote = MeldanixBasePage.Localization.Localize("STR_RC_NOTES");
            var resProcess = MeldanixBasePage.Localization.Localize("STR_RC_PROCESS");
            var resWorkView = MeldanixBasePage.Localization.Localize("STR_RC_WORKVIEW");
            var resExecFilter = MeldanixBasePage.Localization.Localize("STR_RC_EXECUTEFILTER");
            var resCreateWFObj = MeldanixBasePage.Localization.Localize("STR_RC_CREATEOBJECT");
            var resWorkflow = MeldanixBasePage.Localization.Localize("STR_RC_WORKFLOW");
            var resExecWF = MeldanixBasePage.Localization.Localize("STR_RC_EXECUTEWORKFLOW");
            var resOpenWF = MeldanixBasePage.Localization.Localize("STR_RC_OPENWORKFLOW");
            var resTasks = MeldanixBasePage.Localization.Localize("STR_RC_WORKFLOWQUEUES");
            var resSysTasks = MeldanixBasePage.Localization.Localize("STR_RC_WORKFLOWSYSTEMTASKS");
            var resPrev = MeldanixBasePage.Localization.Localize("STR_RC_PREVIOUSDOCUMENT");
            var resNext = MeldanixBasePage.Localization.Localize("STR_RC_NEXTDOCUMENT");
            var resPacketGeneration = MeldanixBasePage.Localization.Localize("STR_RC_GENERATE_PACKET");
            var digitalSignatures = MeldanixBasePage.Localization.Localize("STR_RC_DIGITALSIGNATURES");
            var signDocument = MeldanixBasePage.Localization.Localize("STR_RC_SIGNDOCUMENT");
            var verifyDocument = MeldanixBasePage.Localization.Localize("STR_RC_VERIFYDOCUMENT");
            var viewSignatures = MeldanixBasePage.Localization.Localize("STR_RC_VIEWSIGNATURES");
            var addCorrection = MeldanixBasePage.Localization.Localize("STR_RC_ADD_CORRECTION");

            // StringDictionary lowercases keys, so "hasRevisionRenditionRights" matches a stored
            // lowercase key. Properties and history each fall back to a second key when the first
            // is missing. A missing key yields false because Convert.ToBoolean of a null string is
            // false, while a value other than true/false throws FormatException.
            var hasPropertiesRights = Convert.ToBoolean(rights["propertiesrights"] != null ? rights["propertiesrights"] : rights["documentpropertyrights"]);
            var hasHistoryRights = Convert.ToBoolean(rights["documenthistoryrights"] != null ? rights["documenthistoryrights"] : rights["documenthistoryright"]);
            var hasExternalMailRights = Convert.ToBoolean(rights["externalmailrights"]);
            var readonlyrights = Convert.ToBoolean(rights["readonly"]);
            var hasViewKeywordsRights = Convert.ToBoolean(rights["viewkeywordsrights"]);
            var hasAddNoteRights = Convert.ToBoolean(rights["addnoterights"]);
            var hasPrintRights = Convert.ToBoolean(rights["printrights"]);
            var hasWorkviewRights = Convert.ToBoolean(rights["workviewrights"]);
            var hasWorkflowRights = Convert.ToBoolean(rights["workflowrights"]);
            var hasWorkflowRestrictedRights = Convert.ToBoolean(rights["workflowrestrictedrights"]);
            var hasReindexRights = Convert.ToBoolean(rights["reindexrights"]);
            var hasRevisionRenditionRights = Convert.ToBoolean(rights["hasRevisionRenditionRights"]);
            var fromWorkflow = Convert.ToBoolean(rights["fromworkflow"]);
            var hasFolderingrights = Convert.ToBoolean(rights["folderingrights"]);
            var hasRemoveFromEnvelopeRights = Convert.ToBoolean(rights["removefromenvelope"]);
            var hasSaveandCopyrights = Convert.ToBoolean(rights["saveandcopyrights"]);
            var hasDocumentPacketsRights = Convert.ToBoolean(rights["documentpacketsrights"]);
            var hasDigitalSignaturesRights = Convert.ToBoolean(rights["digitalsignatures"]);

            WebConfig webConfig = WebConfig.Instance;
            var webMenu = new WebDataMenu();
            webMenu.ID = "WebMenu";
            webMenu.Style.Add("display", "unset");
            webMenu.GroupSettings.Orientation = Infragistics.Web.UI.NavigationControls.Orientation.Horizontal;
            webMenu.EnableScrolling = false;
            webMenu.CloseMenuOnClick = false;
            webMenu.ActivateOnHover = false;
            webMenu.GroupSettings.AnimationDuration = 0;
            // Points the Infragistics style-set path at the "ig" folder under WebPath.StyleDir on
            // every call.
            AppStylingManager.Settings.StyleSetPath = WebPath.StyleDir + "/ig";
            // The ChildProcessItem variants mark third-level items, under Send To, Digital
            // Signatures, WorkView, Workflow and system tasks.
            const string topLevelSubMenuCssClass = "SubMenuItemStyle DocumentSubMenuItemStyle";
            const string topLevelSubSubMenuCssClass = "SubMenuItemStyle DocumentSubMenuItemStyle ChildProcessItem";
            const string editSubMenuCssClass = "SubMenuItemStyle EditSubMenuItemStyle";
            const string processSubMenuCssClass = "SubMenuItemStyle ProcessSubMenuItemStyle";
            const string processSubSubMenuCssClass = "SubMenuItemStyle ProcessSubMenuItemStyle ChildProcessItem";

            var fromDKT = IsFromDKT(viewerModel);
            var fromIndexing = IsFromIndexing(viewerModel);

            // Revision rendition needs both the right and a document that supports it. Print needs
            // both the right and the caller's showPrint.
            var showRevisionRendition = hasRevisionRenditionRights && dataModel.Document.RevisionRenditionable;
            var showPrintMenu = hasPrintRights && showPrint;
            var menuHasSendOptions = hasSaveandCopyrights;

            // The WebConfig flags in this method can only turn features off; none of them grants a
            // right the dictionary lacks.
            if (!webConfig.documentPropertiesMenu)
            {
                hasPropertiesRights = false;
            }
            
            if (!webConfig.historyMenu)
            {
                hasHistoryRights = false;
            }

            if (!webConfig.printMenu)
            {
                showPrintMenu = false;
            }

            if (!webConfig.fileMenu)
            {
                menuHasSendOptions = false;
            }

            // display "Document" menu
            if (hasPropertiesRights || hasHistoryRights || viewerModel.Configuration.EnableCrossReferences || showRevisionRendition || showPrintMenu || menuHasSendOptions
                || hasFolderingrights || showViewInNativeApplication || hasRemoveFromEnvelopeRights || hasDocumentPacketsRights || hasDigitalSignaturesRights)
            {
                // This gate is wider than the item checks inside it. Cross references also need
                // DocTypeHasCrossReferences, and revision rendition also needs a non-DKT,
                // non-indexing context, so either can open this menu without adding its own item.
                // Only this top-level item is given an id ("document").
                var documentMenu = AddTopLevelItem(webMenu, resDocument, "document", viewerModel.Configuration.HTMLOnlyViewer);

                if (hasPropertiesRights)
                {
                    AddSubMenuItem(documentMenu, resProperties, topLevelSubMenuCssClass);
                }
                if (hasHistoryRights)
                {
                    AddSubMenuItem(documentMenu, resHistory, topLevelSubMenuCssClass);
                }

                if (viewerModel.Configuration.EnableCrossReferences && dataModel.Document.DocTypeHasCrossReferences)
                {
                    AddSubMenuItem(documentMenu, resCrossReferences, topLevelSubMenuCssClass);
                }

                if (showRevisionRendition && !fromDKT && !fromIndexing)
                {
                    AddSubMenuItem(documentMenu, revisionRendition, topLevelSubMenuCssClass);
                }

                if (showPrintMenu)
                {
                    AddSubMenuItem(documentMenu, resPrint, topLevelSubMenuCssClass);
                }

                if (menuHasSendOptions)
                {
                    // Send To exists only when save-and-copy rights pass and fileMenu is on.
                    // External mail as an attachment is nested under it, so hasExternalMailRights
                    // alone shows nothing.
                    var sendToMenu = AddSubMenuItem(documentMenu, resToCheckpoint, topLevelSubMenuCssClass);
                    if (hasSaveandCopyrights)
                    {
                        AddSubMenuItem(sendToMenu, resToHD, topLevelSubSubMenuCssClass);
                    }
                    if (hasExternalMailRights)
                    {
                        AddSubMenuItem(sendToMenu, resToMailExt, topLevelSubSubMenuCssClass);
                    }
                }
                
                if (hasFolderingrights)
                {
                    AddSubMenuItem(documentMenu, resShowFolderLocations, topLevelSubMenuCssClass);
                }

                // Added with Visible false and the key "viewInNativeApp", so it is rendered hidden
                // but still carries that key.
                if (showViewInNativeApplication)
                    AddSubMenuItem(documentMenu, resViewInNativeApplication, topLevelSubMenuCssClass, "viewInNativeApp", false);

                if (hasRemoveFromEnvelopeRights)
                {
                    AddSubMenuItem(documentMenu, resRemoveFromEnvelope, topLevelSubMenuCssClass);
                }

                if (hasDocumentPacketsRights)
                {
                    AddSubMenuItem(documentMenu, resPacketGeneration, topLevelSubMenuCssClass);
                }

                if (hasDigitalSignaturesRights)
                {
                    // The Digital Signatures submenu always gets all three actions; no separate
                    // right is checked per action.
                    var digitalSignaturesSubMenu = AddSubMenuItem(documentMenu, digitalSignatures, topLevelSubMenuCssClass);
                    AddSubMenuItem(digitalSignaturesSubMenu, signDocument, topLevelSubSubMenuCssClass);
                    AddSubMenuItem(digitalSignaturesSubMenu, verifyDocument, topLevelSubSubMenuCssClass);
                    AddSubMenuItem(digitalSignaturesSubMenu, viewSignatures, topLevelSubSubMenuCssClass);
                }

                // A disabled separator follows each group that was added, so groups stay apart
                // whichever ones are present.
                AddSpacerItem(webMenu);
            }
            // Reindex also needs the document not to be read-only, and neither reindex nor
            // keywords appears in DKT, DKD or IWB contexts. Notes are gated only by
            // hasAddNoteRights, with no context or WebConfig check.
            var displayReindexButton = !readonlyrights && hasReindexRights && !fromDKT && !fromIndexing;
            var displayKeywordsButton = hasViewKeywordsRights && !fromDKT && !fromIndexing;

            if (!webConfig.reindexMenu)
                displayReindexButton = false;
            if (!webConfig.keywordsMenu)
                displayKeywordsButton = false;

            // display "Edit" menu
            if (displayReindexButton || displayKeywordsButton || hasAddNoteRights)
            {
                var editMenu = AddTopLevelItem(webMenu, resEdit, viewerModel.Configuration.HTMLOnlyViewer);

                if (displayReindexButton)
                {
                    AddSubMenuItem(editMenu, resReindex, editSubMenuCssClass);
                }

                if (displayKeywordsButton)
                {
                    AddSubMenuItem(editMenu, resKeywords, editSubMenuCssClass);
                }
                
                if (hasAddNoteRights)
                {
                    AddSubMenuItem(editMenu, resAddNote, editSubMenuCssClass);
                }

                AddSpacerItem(webMenu);
            }

            // Either full or restricted workflow rights show the Workflow submenu, subject to the
            // workflowMenu switch.
            var webMenuShowWorkflow = hasWorkflowRights || hasWorkflowRestrictedRights;
            if (!webConfig.workflowMenu)
                webMenuShowWorkflow = false; 


            // display "Process" menu
            if (!fromDKT && !fromIndexing && (hasWorkviewRights || webMenuShowWorkflow))
            {
                var processMenu = AddTopLevelItem(webMenu, resProcess, viewerModel.Configuration.HTMLOnlyViewer);

                if (hasWorkviewRights)
                {          
                    var webMenuWorkview = AddSubMenuItem(processMenu, resWorkView, processSubMenuCssClass);
                    AddSubMenuItem(webMenuWorkview, resExecFilter, processSubSubMenuCssClass);
                    AddSubMenuItem(webMenuWorkview, resCreateWFObj, processSubSubMenuCssClass);
                }

                if (webMenuShowWorkflow)
                {
                    var webMenuWorkflow = AddSubMenuItem(processMenu, resWorkflow, processSubMenuCssClass);

                    // fromWorkflow chooses between two sets. The dashboard set has execute, tasks,
                    // open and system tasks; the viewer set has tasks only, always enabled.
                    if (!fromWorkflow)
                    {
                        // show menu items for the dashboard
                        if (hasWorkflowRights)
                        {
                            // Execute is offered only with full workflow rights.
                            AddSubMenuItem(webMenuWorkflow, resExecWF, processSubSubMenuCssClass);
                        }
                        // assume that the user has workflow restricted rights if they don't have full workflow rights
                        AddSubMenuItem(webMenuWorkflow, resTasks, processSubSubMenuCssClass).Enabled = Workflow.IsInWorkflow;
                        // Tasks and Open Workflow are added for both full and restricted rights,
                        // but are enabled only while Workflow.IsInWorkflow is true.
                        AddSubMenuItem(webMenuWorkflow, resOpenWF, processSubSubMenuCssClass).Enabled = Workflow.IsInWorkflow;

                        // System tasks get their own submenu directly under Process, not under
                        // Workflow, with one child per task labelled by its "Name" entry. A null
                        // or empty list adds no submenu.
                        if (Workflow.WorkflowSystemTasks != null && Workflow.WorkflowSystemTasks.Count > 0)
                        {
                            var webMenuWorflowSysTasks = AddSubMenuItem(processMenu, resSysTasks, processSubSubMenuCssClass);

                            foreach (var systemTask in Workflow.WorkflowSystemTasks)
                            {
                                AddSubMenuItem(webMenuWorflowSysTasks, Convert.ToString(systemTask["Name"]), processSubSubMenuCssClass);
                            }
                        }
                    }
                    else
                    {
                        // show menu items for the viewer
                        AddSubMenuItem(webMenuWorkflow, resTasks, processSubSubMenuCssClass);
                    }
                }
            
                AddSpacerItem(webMenu);
            }

            // Add "Correction" menu
            AddTopLevelItem(webMenu, addCorrection, viewerModel.Configuration.HTMLOnlyViewer);

            AddSpacerItem(webMenu);

            // The previous and next document items are added unconditionally after Correction. No
            // separator follows the last item.
            AddTopLevelItem(webMenu, resPrev, viewerModel.Configuration.HTMLOnlyViewer);

            AddSpacerItem(webMenu);

            AddTopLevelItem(webMenu, resNext, viewerModel.Configuration.HTMLOnlyViewer);

            webMenu.ClientEvents.ItemClick = "HandleMenuItemClickedEvent";
            webMenu.ClientEvents.Initialize = "HandleMenuInitializeEvent";
            // Expand and collapse handlers are wired only for Internet Explorer, and then only for
            // PDFs or when openOfficeDocumentsInSeparateWindow is off or missing (a null string
            // converts to false). A value other than true/false throws here.
            if (HttpContext.Current.Request.GetBrowserType() == BrowserType.IE && (isPDF || !Convert.ToBoolean(System.Web.Configuration.WebConfigurationManager.AppSettings["openOfficeDocumentsInSeparateWindow"])))
            {
                webMenu.ClientEvents.ItemExpanding = "HandleMenuItemExpandingEvent";
                webMenu.ClientEvents.ItemCollapsing = "HandleMenuItemCollapsingEvent";
            }
            return webMenu;
        }

        /// <summary>
        /// Adds a top-level item with the TopLevelItemStyle class. This overload passes no id and
        /// is used for every top-level item except Document.
        /// </summary>
        private static DataMenuItem AddTopLevelItem(WebDataMenu webMenu, string ItemName, bool html)
        {
            var newitem = webMenu.Items.Add(ItemName);
            newitem.CssClass = "TopLevelItemStyle";
            return AddKeyboardNavigation(newitem, html);
        }
        /// <summary>
        /// Same as the overload above, but also passes the id to Items.Add; in this file only
        /// "document" uses it.
        /// </summary>
        private static DataMenuItem AddTopLevelItem(WebDataMenu webMenu, string ItemName, string id, bool html)
        {
            var newitem = webMenu.Items.Add(ItemName, id);
            newitem.CssClass = "TopLevelItemStyle";
            return AddKeyboardNavigation(newitem, html);
        }
        /// <summary>
        /// For the HTML-only viewer, puts the item in the tab order (tabindex 0) and hooks keydown,
        /// focus and blur to script functions by name. Otherwise the item is left untouched. The
        /// same item is returned, so the call can end the top-level helpers.
        /// </summary>
        private static DataMenuItem AddKeyboardNavigation(DataMenuItem menuItem, bool html)
        {
            if (html)
            {
                menuItem.Attributes.Add("tabindex", "0");
                menuItem.Attributes.Add("onkeydown", "webMenuTopLevelKeyDown(event, this)");
                menuItem.Attributes.Add("onfocus", "webMenuItemOnFocus(this)");
                menuItem.Attributes.Add("onblur", "webMenuItemOnBlur(this)");
            }
            return menuItem;
        }

        /// <summary>
        /// Adds a visible child through Items.Add(text) and sets its class. The child is returned
        /// so it can take children or have Enabled set.
        /// </summary>
        private static DataMenuItem AddSubMenuItem(DataMenuItem parent, string ItemName, string cssClass)
        {
            var newitem = parent.Items.Add(ItemName);
            newitem.CssClass = cssClass;
            return newitem;
        }

        /// <summary>
        /// Builds the item first, so Key and Visible are set before it joins the parent; used for
        /// the hidden native-application entry.
        /// </summary>
        private static DataMenuItem AddSubMenuItem(DataMenuItem parent, string ItemName, string cssClass, string id, bool visible)
        {
            var newitem = new DataMenuItem
            {
                Text = ItemName,
                Key = id,
                Visible = visible,
                CssClass = cssClass
            };
            parent.Items.Add(newitem);
            return newitem;
        }


        /// <summary>
        /// A separator is an empty, disabled item flagged IsSeparator, and it is only ever added at
        /// the top level.
        /// </summary>
        private static DataMenuItem AddSpacerItem(WebDataMenu webMenu)
        {
            var spacer = webMenu.Items.Add(String.Empty);
            spacer.IsSeparator = true;
            spacer.Enabled = false;
            return spacer;
        }
        #endregion
    }
}
