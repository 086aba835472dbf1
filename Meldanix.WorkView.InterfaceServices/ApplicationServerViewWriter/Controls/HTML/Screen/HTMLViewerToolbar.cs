/*
 * Builds the object viewer's toolbar as a tree of HTML elements during PreRender. PreRender calls
 * the private Generate methods in a fixed order. Each one creates HtmlToolbarButton instances with
 * localized labels and tooltips, wraps them with the base class's CreateToolbarButton or
 * CreateCollapseArea, and appends the result to the inherited _children list, so call order is
 * markup order. Screen settings decide which optional groups appear, while class rights, a product
 * license check and a notification service decide some single buttons. Most groups tag their
 * buttons with a data-section attribute and mark their last button with
 * "dranerel_toolbar_section".
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.Localization;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Buttons;
using Meldanix.WorkView.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Screen
{
    /// <summary>
    /// The HTML viewer toolbar.
    /// </summary>
    public class HtmlViewerToolbar : HTMLToolbar
    {
        /// <summary>
        /// The tooltip newline string
        /// </summary>
        private string _tooltipNewline = Environment.NewLine + Environment.NewLine;

        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlViewerToolbar"/> class.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public HtmlViewerToolbar(IWorkViewControlSettings settings) : base(settings, "horizontal", "medium", true)
        {
        }

        /// <summary>
        /// Handles the PreRender event.
        /// </summary>
        public override void PreRender()
        {
            // The base PreRender runs before anything is appended here, so the base toolbar's own
            // preparation comes first.
            base.PreRender();
            settings.wvClass.GetRights(settings.Session);
            // Each Generate call appends to _children, so the order of these calls is the rendered
            // order. That order is save, state transition, history and documents, then the
            // optional discussion, print and "More" groups, then the tasks toggle, with navigation
            // last.
            GenerateSaveButtons();
            GenerateStateTransitionButtons();
            GenerateHistoryButtons();
            GenerateDocumentsButtons();
            // Each optional group depends only on its own screen flag. When the flag is false, the
            // whole group is left out and nothing stands in its place.
            if (settings.Screen.ShowDiscussionOptions)
            {
                GenerateDiscussionButtons();
            }
            if (settings.Screen.AllowGeneratePrint)
            {
                GeneratePrintButtons();
            }
            // The "More" collapse area, which holds the notification and subscription buttons,
            // appears only when ShowNotificationOptions is true.
            if (settings.Screen.ShowNotificationOptions)
            {
                GenerateCollapseButtons();
            }
            // Add Tasks toggle button
            HTMLAttributeCollection attributes = new HTMLAttributeCollection();
            // The tasks toggle gets its own attribute collection, so its data-section value is
            // "tasks" and not that of any earlier group.
            attributes.Add("data-section", "tasks");
            HtmlToolbarButton toggleTasksButton = new HtmlToolbarButton("tasks", Strings.GetString("STR_RC_WV_TOGGLE_TASKS"), string.Empty,
                Strings.GetString("STR_RC_TASKS_TOOLTIP"), false, "ObjectViewerSet.DisplayTasksCommand.1.false", null, null, attributes);
            toggleTasksButton.Class.Add("dranerel_wv_tasks_btn");
            // The "hide" class is emitted on the button, so it starts out hidden. Nothing in this
            // file removes that class.
            toggleTasksButton.Class.Add("hide");
            toggleTasksButton.ID = "dranerelToggleTasksButton";
            // CreateToolbarButton returns the wrapping element, and that wrapper, not the button,
            // is what goes into _children.
            HTMLElement toggleTasksContainer = CreateToolbarButton(toggleTasksButton, false);
            // The container, not the button, receives "dranerel_wv_tasks_container", so the wrapper can
            // be targeted apart from the button.
            toggleTasksContainer.Class.Add("dranerel_wv_tasks_container");
            _children.Add(toggleTasksContainer);

            // A false ShowRibbon only adds "dranerel_hidden" to the toolbar's own classes. Every
            // button generated above and below is still built and emitted.
            if (!settings.Screen.ShowRibbon)
            {
                Class.Add("dranerel_hidden");
            }
            // Navigation is generated after the ShowRibbon check. That check only adds a class, so
            // this placement still leaves navigation as the last group in _children.
            GenerateNavigationButtons();
        }

        /// <summary>
        /// Generates the collapse buttons.
        /// </summary>
        private void GenerateCollapseButtons()
        {
            // GetRequiredService throws when no IUserDefinedNotificationService is registered.
            // Enabling ShowNotificationOptions therefore needs that service to be available from
            // Common.Core.ServiceProvider.
            IUserDefinedNotificationService notificationService = Common.Core.ServiceProvider.GetRequiredService<IUserDefinedNotificationService>();
            // Subscription is looked up by data source name, object ID and user ID together. The
            // same user can be subscribed to one object and not to another.
            bool userIsSubscribed = notificationService.UserIsSubscribed(settings.Session.DataSourceName, settings.wvObject.ID, settings.Session.User.ID);
            string subscriptText = Strings.GetString("STR_RC_WV_SUBSCRIBE");
            string subscriptTooltip = Strings.GetString("STR_RC_SUBSCRIBE_TOOLTIP");
            // subscriptionClass stays empty on both paths. It fills the third argument of the
            // notification button, where the other buttons pass string.Empty directly.
            string subscriptionClass = string.Empty;
            // The label and tooltip show the action the user can take next. A subscribed user sees
            // the unsubscribe strings, and anyone else sees the subscribe strings. The button's
            // command string stays the same in both cases.
            if (userIsSubscribed)
            {
                subscriptText = Strings.GetString("STR_RC_WV_UNSUBSCRIBE");
                subscriptTooltip = Strings.GetString("STR_RC_UNSUBSCRIBE_TOOLTIP");
            }
            HtmlToolbarButton subscriptionButton = new HtmlToolbarButton("subscribe", subscriptText, string.Empty, subscriptTooltip, false, "ObjectViewerSet.SubscribeToAllChangesCommand.0.true");
            // The fixed IDs such as dranerelUserSubscriptionButton are unique within this toolbar and
            // identify each button in the markup.
            subscriptionButton.ID = "dranerelUserSubscriptionButton";
            subscriptionButton.Class.Add("dranerel_wv_subscription_btn");
            // The notification button has no command of its own. It carries the subscription
            // button as its only nested option.
            HtmlToolbarButton notificationButton = new HtmlToolbarButton("notifications", Strings.GetString("STR_RC_WVC_NOTIFICATIONS"), subscriptionClass, Strings.GetString("STR_RC_NOTIFICATIONS_TOOLTIP"), false, string.Empty, null,
                new List<HtmlToolbarButton> {
                    subscriptionButton
                });
            notificationButton.ID = "dranerelUserNotificationButton";
            notificationButton.Class.Add("dranerel_wv_notification_btn");
            // The "More" button has an empty name and command and nests the notification button.
            // The chain is More, then notifications, then subscribe or unsubscribe.
            HtmlToolbarButton collapseButton = new HtmlToolbarButton(string.Empty, Strings.GetString("STR_RC_MORE"), string.Empty,
                Strings.GetString("STR_RC_MORE_TOOLTIP"), false, string.Empty, null, new List<HtmlToolbarButton> { notificationButton });
            collapseButton.ID = "dranerelCollapseButton";
            // This group goes through CreateCollapseArea instead of CreateToolbarButton. It gets
            // no data-section attribute and no section-end class.
            _children.Add(CreateCollapseArea(collapseButton));
        }

        /// <summary>
        /// Generates the save buttons for object viewer in HTML.
        /// </summary>
        private void GenerateSaveButtons()
        {
            // One attribute collection instance is passed to all three save buttons, so each of
            // them is tagged with data-section "save".
            HTMLAttributeCollection attributes = new HTMLAttributeCollection();
            attributes.Add("data-section", "save");
            // Each tooltip is a heading, two Environment.NewLine sequences, and a description with
            // the class name filled in. Suppose STR_UC_WV_SAVE gives "Save", the STR_RC_WV_SAVE
            // template is "Saves the {0}" and the class is "Invoice". The tooltip is then "Save",
            // a blank line, and "Saves the Invoice".
            HtmlToolbarButton newButton = new HtmlToolbarButton("save", Strings.GetString("STR_RC_SAVE"), string.Empty,
                string.Format("{0}{1}{2}", Strings.GetString("STR_UC_WV_SAVE"), _tooltipNewline, string.Format(Strings.GetString("STR_RC_WV_SAVE"), settings.wvClass.Name)),
                false, "ObjectViewerSet.SaveObjectCommand.0.true", "s", null, attributes);
            newButton.Class.Add("dranerel_wv_save_object_btn");
            newButton.ID = "dranerelSaveButton";
            _children.Add(CreateToolbarButton(newButton, false));

            // Save and close uses its own tooltip keys but shares the same attribute collection as
            // plain save.
            HtmlToolbarButton saveAndCloseButton = new HtmlToolbarButton("saveAndclose", Strings.GetString("STR_RC_SAVEANDCLOSE"), string.Empty,
                string.Format("{0}{1}{2}", Strings.GetString("STR_UC_WV_SAVE_CLOSE"), _tooltipNewline, string.Format(Strings.GetString("STR_RC_WV_SAVE_CLOSE"), settings.wvClass.Name)),
                false, "ObjectViewerSet.SaveObjectCommand.1.true", "e", null, attributes);
            saveAndCloseButton.Class.Add("dranerel_wv_save_and_close_btn");
            saveAndCloseButton.ID = "dranerelSaveAndCloseButton";
            _children.Add(CreateToolbarButton(saveAndCloseButton, false));

            // Save and new is the last of the three save buttons appended.
            HtmlToolbarButton saveAndNewButton = new HtmlToolbarButton("saveAndNew", Strings.GetString("STR_RC_SAVEANDNEW"), string.Empty,
                string.Format("{0}{1}{2}", Strings.GetString("STR_UC_WV_SAVE_NEW"), _tooltipNewline, string.Format(Strings.GetString("STR_RC_WV_SAVE_NEW"), settings.wvClass.Name)),
                false, "ObjectViewerSet.SaveObjectCommand.2.true", "n", null, attributes);
            saveAndNewButton.Class.Add("dranerel_wv_save_and_new_btn");
            // "dranerel_toolbar_section" marks the last button of each group. Save and new ends the
            // save group.
            saveAndNewButton.Class.Add("dranerel_toolbar_section");
            saveAndNewButton.ID = "dranerelSaveAndNewButton";
            _children.Add(CreateToolbarButton(saveAndNewButton, false));
        }

        /// <summary>
        /// Generates the state transition buttons for object viewer in HTML.
        /// </summary>
        private void GenerateStateTransitionButtons()
        {
            HTMLAttributeCollection attributes = new HTMLAttributeCollection();
            attributes.Add("data-section", "stateTransition");
            // Delete, copy and refresh share one collection tagged "stateTransition", and refresh
            // closes the group.
            HtmlToolbarButton deleteButton = new HtmlToolbarButton("delete", Strings.GetString("STR_RC_DELETE"), string.Empty,
                string.Format("{0}{1}{2}", Strings.GetString("STR_UC_WV_DELETE"), _tooltipNewline, string.Format(Strings.GetString("STR_RC_WV_DELETE"), settings.wvClass.Name)),
                false, "ObjectViewerSet.DeleteObjectCommand.3.false", "d", null, attributes);
            deleteButton.Class.Add("dranerel_wv_delete_object_btn");
            deleteButton.ID = "dranerelDeleteButton";
            _children.Add(CreateToolbarButton(deleteButton, false));

            // Unlike its neighbors, copy uses STR_RC_COPYOBJECT as both its label and its tooltip
            // heading.
            HtmlToolbarButton copyButton = new HtmlToolbarButton("copy", Strings.GetString("STR_RC_COPYOBJECT"), string.Empty,
                string.Format("{0}{1}{2}", Strings.GetString("STR_RC_COPYOBJECT"), _tooltipNewline, string.Format(Strings.GetString("STR_RC_WV_COPY"), settings.wvClass.Name)),
                false, "ObjectViewerSet.CopyObjectCommand.3.true", null, null, attributes);
            copyButton.Class.Add("dranerel_wv_copy_object_btn");
            copyButton.ID = "dranerelCopyButton";
            _children.Add(CreateToolbarButton(copyButton, false));

            // Refresh is appended last in this group, so it carries the section-end class.
            HtmlToolbarButton refreshButton = new HtmlToolbarButton("refresh", Strings.GetString("STR_RC_REFRESH"), string.Empty,
                string.Format("{0}{1}{2}", Strings.GetString("STR_UC_WV_REFRESH"), _tooltipNewline, string.Format(Strings.GetString("STR_RC_WV_REFRESH"), settings.wvClass.Name)),
                false, "ObjectViewerSet.RefreshObjectCommand.0.true", null, null, attributes);
            refreshButton.Class.Add("dranerel_wv_refresh_object_btn");
            refreshButton.Class.Add("dranerel_toolbar_section");
            refreshButton.ID = "dranerelRefreshButton";
            _children.Add(CreateToolbarButton(refreshButton, false));
        }

        /// <summary>
        /// Generates the history buttons for object viewer in HTML.
        /// </summary>
        private void GenerateHistoryButtons()
        {
            HTMLAttributeCollection attributes = new HTMLAttributeCollection();
            attributes.Add("data-section", "history");
            // The history tooltip description is a fixed string with no class name filled in. The
            // single button both opens and ends its group.
            HtmlToolbarButton historyButton = new HtmlToolbarButton("history", Strings.GetString("STR_RC_HISTORY"), string.Empty,
                string.Format("{0}{1}{2}", Strings.GetString("STR_RC_HISTORY"), _tooltipNewline, Strings.GetString("STR_UV_WV_HISTORY_TOOLTIP")),
                false, "ObjectViewerSet.ShowHistoryCommand.0.false", null, null, attributes);
            historyButton.Class.Add("dranerel_wv_history_btn");
            historyButton.Class.Add("dranerel_toolbar_section");
            historyButton.ID = "dranerelHistoryButton";
            _children.Add(CreateToolbarButton(historyButton, false));
        }

        /// <summary>
        /// Generates the documents buttons for object viewer in HTML.
        /// </summary>
        private void GenerateDocumentsButtons()
        {
            HTMLAttributeCollection attributes = new HTMLAttributeCollection();
            attributes.Add("data-section", "documents");
            // documentOptions collects the entries of the Documents drop-down. Which entries it
            // gets depends on the screen flags and rights checked below.
            List<HtmlToolbarButton> documentOptions = new List<HtmlToolbarButton>();
            // The attached documents entry is added only when ShowDocumentsButton is true.
            if (settings.Screen.ShowDocumentsButton)
            {
                HtmlToolbarButton documentsButton = new HtmlToolbarButton("documents", Strings.GetString("STR_RC_DOCUMENTS"), string.Empty,
                    string.Format("{0}{1}{2}", Strings.GetString("STR_RC_DOCUMENTS"), _tooltipNewline, Strings.GetString("STR_UC_WV_ATTACHED_DOCS_TOOLTIP")),
                    false, "ObjectViewerSet.DisplayAttachedDocumentsCommand.0.false", null, null, attributes);
                documentsButton.Class.Add("dranerel_wv_documents_btn");
                documentsButton.ID = "dranerelDocumentsContainerButton";
                documentOptions.Add(documentsButton);

            }
            // The compose entry is added only when ShowComposeButton is true.
            if (settings.Screen.ShowComposeButton)
            {
                HtmlToolbarButton composeButton = new HtmlToolbarButton("compose", Strings.GetString("STR_RC_COMPOSE"), string.Empty,
                    string.Format("{0}{1}{2}", Strings.GetString("STR_UC_COMPOSEDOCUMENT"), _tooltipNewline, Strings.GetString("STR_UC_COMPOSEDOCUMENTTOOLTIP")),
                    false, "ObjectViewerSet.ComposeDocumentCommand.0.false", null, null, attributes);
                composeButton.Class.Add("dranerel_wv_compose_document_btn");
                composeButton.ID = "dranerelDocumentCompositionButton";
                documentOptions.Add(composeButton);
            }
            // Upload needs both conditions. The class rights for this session must include the
            // AddObjects flag, and the screen must allow upload. If either one is missing, the
            // entry is left out.
            if (settings.wvClass.GetRights(settings.Session).HasFlag(AccessRight.AddObjects) && settings.Screen.AllowUpload)
            {
                HtmlToolbarButton uploadButton = new HtmlToolbarButton("upload", Strings.GetString("STR_RC_UPLOAD"), string.Empty,
                    string.Format("{0}{1}{2}", Strings.GetString("STR_RC_UPLOAD"), _tooltipNewline, Strings.GetString("STR_UC_WV_UPLOAD_STATIC_TOOLTIP")),
                    false, "ObjectViewerSet.UploadCommand.0.false", null, null, attributes);
                uploadButton.Class.Add("dranerel_wv_document_upload_btn");
                uploadButton.ID = "dranerelUploadButton";
                documentOptions.Add(uploadButton);
            }
            // Folders is added unconditionally and last, so documentOptions is never empty, and
            // folders always ends the drop-down's section.
            HtmlToolbarButton foldersButton = new HtmlToolbarButton("folders", Strings.GetString("STR_UC_WV_ATTACHEDFOLDERSTABHEADER"), string.Empty,
                Strings.GetString("STR_UC_WV_ATTACHED_FLDRS_TOOLTIP"), false, "ObjectViewerSet.DisplayAssociatedOnBaseFoldersCommand.0.false", null, null, attributes);
            foldersButton.Class.Add("dranerel_wv_folders_btn");
            foldersButton.Class.Add("dranerel_toolbar_section");
            foldersButton.ID = "dranerelFoldersButton";
            documentOptions.Add(foldersButton);

            // The parent Documents button has an empty command, and its tooltip is just the label.
            // Its behavior comes from the nested documentOptions. It is appended even when folders
            // is its only option.
            HtmlToolbarButton documentButton = new HtmlToolbarButton("documents", Strings.GetString("STR_RC_DOCUMENTS"), string.Empty,
                Strings.GetString("STR_RC_DOCUMENTS"), false, string.Empty, null, documentOptions, attributes);
            documentButton.Class.Add("dranerel_wv_documents_btn");
            documentButton.ID = "dranerelDocumentButton";
            _children.Add(CreateToolbarButton(documentButton, false));

            // Forms is a separate top-level button, not a drop-down option, yet it shares the
            // "documents" attribute collection.
            if (settings.Screen.ShowFormsButton)
            {
                HtmlToolbarButton formsButton = new HtmlToolbarButton("forms", Strings.GetString("STR_RC_FORMS"), string.Empty,
                    string.Format("{0}{1}{2}", Strings.GetString("STR_RC_FORMS"), _tooltipNewline, Strings.GetString("STR_UC_FORMTOOLTIP")),
                    false, "ObjectViewerSet.CreateEFormCommand.0.false", null, null, attributes);
                formsButton.Class.Add("dranerel_wv_forms_btn");
                formsButton.Class.Add("dranerel_toolbar_section");
                formsButton.ID = "dranerelFormsButton";
                // The forms wrapper is appended after the Documents drop-down and marks the end of
                // the documents group.
                HTMLElement formsContainer = CreateToolbarButton(formsButton, false);
                _children.Add(formsContainer);
            }
        }

        /// <summary>
        /// Generates the discussion buttons for the object viewer in HTML.
        /// </summary>
        private void GenerateDiscussionButtons()
        {
            //Check if user has a collab license
            LicenseManager licenses = LicenseManager.GetLicenseManager(settings.Session.DataSourceName);
            // The discussion group's buttons carry data-section "discussions".
            HTMLAttributeCollection attributes = new HTMLAttributeCollection();
            attributes.Add("data-section", "discussions");
            // The discussions button is built and appended before the license check. The check
            // then decides only whether a workspace button follows and which button gets the
            // section-end class.
            HtmlToolbarButton discussionsButton = new HtmlToolbarButton("discussions", Strings.GetString("STR_RC_DISCUSSION"), string.Empty,
                string.Format("{0}{1}{2}", Strings.GetString("STR_RC_DISCUSSION"), _tooltipNewline, Strings.GetString("STR_UC_WV_DISCUSSIONSTOOLTIP")),
                false, "ObjectViewerSet.ShowCollaborationThreadsCommand.0.false", null, null, attributes);
            discussionsButton.Class.Add("dranerel_wv_discussions_btn");
            discussionsButton.ID = "dranerelDiscussionsButton";
            _children.Add(CreateToolbarButton(discussionsButton, false));
            // The as-cast yields null when settings.Session is not a Session. That null value is
            // what reaches the license check and the module creation.
            Session session = settings.Session as Session;
            if (licenses.IsProductLicenseAccessible(session, ServerProductCode.CollaborationService))
            {
                // The collaboration module is created from an assembly name and a type name, then
                // cast explicitly. The explicit cast throws InvalidCastException if a different
                // type comes back.
                Meldanix.Core.Collaboration.Module collabModule = (Meldanix.Core.Collaboration.Module)session.CreateServicesModule("Meldanix.Core", "Meldanix.Core.Collaboration.Module");
                var user = settings.Session.User;
                var workspaces = collabModule.GetWorkspaces();
                // The workspace button is added only when at least one workspace exists.
                if (workspaces.Count > 0)
                {

                    HtmlToolbarButton dropWorkspace = new HtmlToolbarButton("Workspace", Strings.GetString("STR_RC_ADDTOWORKSPACE"), string.Empty,
                    Strings.GetString("STR_RC_ADDTOWORKSPACE_TOOLTIP"), false, "ObjectViewerSet.AddToWorkspaceCommand.0.false", null, null, attributes);
                    dropWorkspace.Class.Add("dranerel_wv_workspace_btn");
                    dropWorkspace.Class.Add("dranerel_toolbar_section");
                    dropWorkspace.ID = "dranerelWorkspaceButton";
                    _children.Add(CreateToolbarButton(dropWorkspace, false));
                    // Returning here leaves the discussions button without "dranerel_toolbar_section",
                    // because the workspace button placed after it carries the group's end marker
                    // instead. When the license is present but there are no workspaces, neither
                    // button gets the marker.
                    return;
                }
            }
            else
            {
                // Without the collaboration license, discussions is the only button in the group,
                // so it takes the section-end class itself.
                discussionsButton.Class.Add("dranerel_toolbar_section");
            }
        }

        /// <summary>
        /// Generates the print buttons for the object viewer in HTML.
        /// </summary>
        private void GeneratePrintButtons()
        {
            // The print group is a single button that also ends its section.
            HTMLAttributeCollection attributes = new HTMLAttributeCollection();
            attributes.Add("data-section", "print");
            // The print tooltip is a heading plus a fixed description, with no class name.
            HtmlToolbarButton printButton = new HtmlToolbarButton("print", Strings.GetString("STR_RC_PRINT"), string.Empty,
                string.Format("{0}{1}{2}", Strings.GetString("STR_UC_WV_PRINT"), _tooltipNewline, Strings.GetString("STR_UC_WV_PRINTVIEWTOOLTIPCONTENT")),
                false, "ObjectViewerSet.PrintObjectCommand.1.true", null, null, attributes);
            printButton.Class.Add("dranerel_wv_print_btn");
            printButton.Class.Add("dranerel_toolbar_section");
            printButton.ID = "dranerelPrintButton";
            _children.Add(CreateToolbarButton(printButton, false));
        }

        /// <summary>
        /// Generates the navigation buttons.
        /// </summary>
        private void GenerateNavigationButtons()
        {
            // All four navigation buttons share one collection tagged "navigation", and none of
            // them gets the section-end class.
            HTMLAttributeCollection attributes = new HTMLAttributeCollection();
            attributes.Add("data-section", "navigation");
            // The buttons are appended in the order last, next, previous, first. Unlike every
            // other group, each is wrapped with true as the second argument of
            // CreateToolbarButton.
            HtmlToolbarButton lastItemButton = new HtmlToolbarButton("last", Strings.GetString("STR_RC_LASTOBJECT"), string.Empty,
                string.Format("{0}{1}{2}", Strings.GetString("STR_UC_WV_LAST"), _tooltipNewline, string.Format(Strings.GetString("STR_RC_WV_LAST", settings.wvClass.Name))),
                false, "ObjectViewerSet.NavigateLastCommand.1.false", null, null, attributes);
            lastItemButton.Class.Add("dranerel_wv_last_object_btn");
            lastItemButton.ID = "dranerelNavigateLastButton";
            _children.Add(CreateToolbarButton(lastItemButton, true));

            // Next follows last in _children and uses the same command pattern.
            HtmlToolbarButton nextItemButton = new HtmlToolbarButton("next", Strings.GetString("STR_RC_NEXTOBJECT"), string.Empty,
                string.Format("{0}{1}{2}", Strings.GetString("STR_UC_WV_NEXT"), _tooltipNewline, string.Format(Strings.GetString("STR_RC_WV_NEXT", settings.wvClass.Name))),
                false, "ObjectViewerSet.NavigateNextCommand.1.false", null, null, attributes);
            nextItemButton.Class.Add("dranerel_wv_next_object_btn");
            nextItemButton.ID = "dranerelNavigateNextButton";
            _children.Add(CreateToolbarButton(nextItemButton, true));

            // Previous is appended third.
            HtmlToolbarButton backItemButton = new HtmlToolbarButton("previous", Strings.GetString("STR_RC_PREVIOUSOBJECT"), string.Empty,
                string.Format("{0}{1}{2}", Strings.GetString("STR_UC_WV_PREVIOUS"), _tooltipNewline, string.Format(Strings.GetString("STR_RC_WV_PREVIOUS", settings.wvClass.Name))),
                false, "ObjectViewerSet.NavigatePreviousCommand.1.false", null, null, attributes);
            backItemButton.Class.Add("dranerel_wv_previous_object_btn");
            backItemButton.ID = "dranerelNavigatePreviousButton";
            _children.Add(CreateToolbarButton(backItemButton, true));

            // First is appended fourth and is the final element this toolbar adds. Its description
            // key, STR_RC_WV_FIRSTTOOLTIP, follows a different naming pattern from the other
            // three.
            HtmlToolbarButton firstItemButton = new HtmlToolbarButton("first", Strings.GetString("STR_RC_FIRSTOBJECT"), string.Empty,
                string.Format("{0}{1}{2}", Strings.GetString("STR_UC_WV_FIRST"), _tooltipNewline, string.Format(Strings.GetString("STR_RC_WV_FIRSTTOOLTIP", settings.wvClass.Name))),
                false, "ObjectViewerSet.NavigateFirstCommand.1.false", null, null, attributes);
            firstItemButton.Class.Add("dranerel_wv_first_object_btn");
            firstItemButton.ID = "dranerelNavigateFirstButton";
            _children.Add(CreateToolbarButton(firstItemButton, true));
        }
    }
}
