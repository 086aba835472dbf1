/*
 * Builds the script part of the documents viewer's HTML header. The override first writes one
 * inline script that sets global window variables from the session and viewer type, and adds it to
 * Scripts. It then collects external JavaScript resources in load order and passes them to
 * processResourceList. Outside debugging the list is short and uses one versioned combined bundle;
 * in debugging each script is listed on its own. Settings must be assigned first, which the
 * documents page does in its PreRender before calling base.PreRender.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    /// <summary>
    /// Basic HTML5 header with global variables
    /// </summary>
    internal class HtmlWorkViewViewerDocumentsHeader : HtmlWorkViewViewerHeader
    {
        #region Construction

        public HtmlWorkViewViewerDocumentsHeader()
        { }

        #endregion

        #region Method Overrides

        /// <summary>
        /// Inline globals are built and added to Scripts before the external list is processed, so
        /// they are set up ahead of the resources queued below.
        /// </summary>
        protected override void appendMeldanixJavaScripts()
        {
            List<HtmlExternalResources> resource_list = new List<HtmlExternalResources>();
            var global_variables = new System.Text.StringBuilder();
            // ToString gives "True" or "False" and ToLower makes it a JavaScript literal, so a
            // Unicode database yields "window.__UseUnicode=true;".
            global_variables.AppendFormat("window.__UseUnicode={0};", IsUnicodeDB(Settings.Session).ToString().ToLower());
            // Reads the system properties of the session's data source and writes Use64BitNumbers
            // the same way, for example "window.__is64bitDatabase=false;".
            global_variables.AppendFormat("window.__is64bitDatabase={0};", global::Meldanix.Core.SystemProperties.GetSystemProperties(Settings.Session.DataSourceName).Use64BitNumbers.ToString().ToLower());
            // Only these four viewer types get a virtual root; unlike the storage check further
            // down, the External flag is not tested here.
            if (Settings.ViewerType == ViewerType.Standalone || Settings.ViewerType == ViewerType.Solutions ||
                Settings.ViewerType == ViewerType.WebComponentsQuickView || Settings.ViewerType == ViewerType.WebComponentsFullView)
            {
                // The self-invoking function copies the parent window's __VirtualRoot when that
                // value is truthy and otherwise sets an empty string. In a top-level window,
                // window.parent is the window itself, so it only reads a value set earlier on this
                // window.
                global_variables.Append("window.__VirtualRoot = (function() { if (window.parent && window.parent.__VirtualRoot)" +
                    "return window.parent.__VirtualRoot;return \"\";})();");
            }
            // The joined variable assignments become the inner text of one inline script element
            // rather than an external resource.
            var globals = new HTMLScript { InnerText = global_variables.ToString() };
            Scripts.Add(globals);

            // Both branches start with locale strings and configuration, in this order.
            resource_list.Add(HtmlExternalResources.JS_LocaleStrings);
            resource_list.Add(HtmlExternalResources.JS_Configuration);

            // Outside debugging, a combined script from getVersionedCombinedJs stands in for the
            // separate files listed in the debugging branch, followed by the document service
            // provider.
            if (!Settings.Debugging)
            {
                resource_list.Add(getVersionedCombinedJs());
                resource_list.Add(HtmlExternalResources.JS_DocumentServiceProvider);
            }
            else
            {
                // In debugging every script is queued separately, and the order of Add calls is
                // the order handed to processResourceList.
                resource_list.Add(HtmlExternalResources.JS_OBCommon);
                // Storage support is queued for the same four viewer types as the virtual root,
                // and also when Settings.External is set.
                if (Settings.ViewerType == ViewerType.Standalone || Settings.ViewerType == ViewerType.Solutions ||
                    Settings.ViewerType == ViewerType.WebComponentsFullView ||
                    Settings.ViewerType == ViewerType.WebComponentsQuickView || Settings.External)
                {
                    resource_list.Add(HtmlExternalResources.JS_OBStorage);

                }
                resource_list.Add(HtmlExternalResources.JS_PromisesPolyfill);
                resource_list.Add(HtmlExternalResources.JS_ParseInt64);
                // This entry comes from a helper call rather than a fixed enumeration member.
                resource_list.Add(getDataValidataionJs());
                resource_list.Add(HtmlExternalResources.JS_GlobalViewerCode);
                resource_list.Add(HtmlExternalResources.JS_Enumerations);
                resource_list.Add(HtmlExternalResources.JS_DebuggingConsole);
                resource_list.Add(HtmlExternalResources.JS_Command);
                resource_list.Add(HtmlExternalResources.JS_Operations);
                // One resource per object viewer command, queued after the shared command and
                // operations scripts.
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetCancelObjectCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetDisplayTasksCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetPrintObjectCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetPrintPreviewObjectCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetRefreshObjectCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetSaveObjectCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetShowNotificationsCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetDisplayAttachedDocumentsCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetShowHistoryCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetToggleFavoriteCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetAddToPersonalPageCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetAddToTileGroupCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetSubscriptionConfigurationCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetSubscribeToAllChangesCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetShowCollaborationThreadsCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetStartCollaborationThreadCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetUploadCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetSendEmailCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetDeleteObjectCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetCopyObjectCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetComposeDocumentCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetNavigatePreviousCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetNavigateNextCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetNavigateLastCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetNavigateFirstCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetImportStaticDocumentCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetDisplayAssociatedOnBaseFoldersCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetExecuteActionCommand);
                // The workflow task variant of execute action is left out only for the Legacy
                // viewer type.
                if (Settings.ViewerType != ViewerType.Legacy)
                {
                    resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetExecuteActionAsWorkflowTaskCommand);
                }
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetCreateEFormCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetCopyObjectHyperLinkObjectCommand);
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerSetAddToWorkspaceCommand);
                resource_list.Add(HtmlExternalResources.JS_FilterSetCommands);

                // Component scripts start with the base component, followed by the specific
                // components.
                resource_list.Add(HtmlExternalResources.JS_Components_Base);
                resource_list.Add(HtmlExternalResources.JS_Components_DocumentViewer);
                resource_list.Add(HtmlExternalResources.JS_Components_Hyperlink);
                resource_list.Add(HtmlExternalResources.JS_Components_IFrame);
                resource_list.Add(HtmlExternalResources.JS_Components_DataPresenter);
                resource_list.Add(HtmlExternalResources.JS_Components_List);

                // Widget and control scripts, ending with custom events, are queued before the
                // view and view item scripts.
                resource_list.Add(HtmlExternalResources.JS_WidgetShellControl);
                resource_list.Add(HtmlExternalResources.JS_WidgetAutoCompleteControl);
                resource_list.Add(HtmlExternalResources.JS_TreeViewControl);
                resource_list.Add(HtmlExternalResources.JS_WidgetContextMenuControl);
                resource_list.Add(HtmlExternalResources.JS_WidgetActionListControl);
                resource_list.Add(HtmlExternalResources.JS_WidgetTooltipControl);
                resource_list.Add(HtmlExternalResources.JS_WidgetDatePickerControl);
                resource_list.Add(HtmlExternalResources.JS_WidgetDateTimePickerControl);
                resource_list.Add(HtmlExternalResources.JS_DataTableControl);
                resource_list.Add(HtmlExternalResources.JS_CustomEvents);

                // Tab control, view, view item types and validation follow the widget scripts.
                resource_list.Add(HtmlExternalResources.JS_ObjectViewerTabControl);
                resource_list.Add(HtmlExternalResources.JS_View);
                resource_list.Add(HtmlExternalResources.JS_ViewItem);
                resource_list.Add(HtmlExternalResources.JS_ViewItemValue);
                resource_list.Add(HtmlExternalResources.JS_ViewItemAttribute);
                resource_list.Add(HtmlExternalResources.JS_ViewItemButton);
                resource_list.Add(HtmlExternalResources.JS_ViewItemFilter);
                resource_list.Add(HtmlExternalResources.JS_ViewItemFolder);
                resource_list.Add(HtmlExternalResources.JS_ViewItemCheckList);
                resource_list.Add(HtmlExternalResources.JS_Validation);

                // HTTP services are skipped for the two web components viewer types; request
                // services are queued for every viewer type.
                if (Settings.ViewerType != ViewerType.WebComponentsFullView && Settings.ViewerType != ViewerType.WebComponentsQuickView)
                {
                    resource_list.Add(HtmlExternalResources.JS_HttpServices);
                }
                resource_list.Add(HtmlExternalResources.JS_RequestServices);
                
                //Public API
                resource_list.Add(HtmlExternalResources.JS_PublicAPIScreen);
                // The public API scripts come before the service provider base, and the document
                // service provider is last, as it is in the non-debugging branch.
                resource_list.Add(HtmlExternalResources.JS_PublicAPIView);
                resource_list.Add(HtmlExternalResources.JS_PublicAPIViewItems);
                resource_list.Add(HtmlExternalResources.JS_ServiceProviderBase);
                resource_list.Add(HtmlExternalResources.JS_DocumentServiceProvider);
            }
            // The finished list goes to processResourceList in one call, in the order built above.
            processResourceList(resource_list);
        }

        /// <summary>
        /// Adds no behaviour beyond the base header's PreRender.
        /// </summary>
        public override void PreRender()
        {
            base.PreRender();
        }

        #endregion
    }
}
