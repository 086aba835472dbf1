/*
 * Maps each script resource to an HtmlResourceInfo attribute holding five values: a source name, a
 * resource path for the full script, a resource path for the minified script, a resource type and
 * a boolean flag. The enum is only a table of names and data, so any code that needs a path must
 * read the attribute from the member. Every member is tagged HTMLExternalResourceType.JavaScript,
 * and JS_LocaleStrings is the only member that passes true as the last argument. The paths use
 * dots rather than slashes to separate folders, in the form of .NET embedded resource names, so a
 * folder segment placed in the wrong spot changes the name that has to be found.
 */
namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML;


/// <summary>
/// No member sets a value, so the compiler numbers them from 0 in declaration order.
/// JS_PublicAPIScreen is 0, JS_PublicAPIView is 1 and JS_PublicAPIViewItems is 2. Inserting,
/// removing or moving a member changes the number of every member after it, so any value stored or
/// sent as an integer would then name a different script. Adding new members at the end leaves
/// existing numbers unchanged. The enum is internal, so only its own assembly can name these
/// members.
/// </summary>
internal enum HtmlExternalResources
{
    /// <summary>
    /// The three public API entries show the most common pattern in the table. The first argument
    /// is "Meldanix.WorkView.InterfaceServices", and the minified path is the full path with ".min"
    /// inserted before ".js". For example,
    /// "ApplicationServerViewWriter.Resources.ViewScripts.API.Screen.js" becomes
    /// "ApplicationServerViewWriter.Resources.ViewScripts.API.Screen.min.js". The "API" segment is
    /// a folder level inside ViewScripts, so both strings carry it.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.API.Screen.js", "ApplicationServerViewWriter.Resources.ViewScripts.API.Screen.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_PublicAPIScreen,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.API.View.js", "ApplicationServerViewWriter.Resources.ViewScripts.API.View.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_PublicAPIView,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.API.ViewItems.js", "ApplicationServerViewWriter.Resources.ViewScripts.API.ViewItems.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_PublicAPIViewItems,

    /// <summary>
    /// This entry follows the same ".js" to ".min.js" pattern. The file sits directly under
    /// ViewScripts with no extra folder segment.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.ParseInt64.js", "ApplicationServerViewWriter.Resources.ViewScripts.ParseInt64.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ParseInt64,

    /// <summary>
    /// The three DataValidation entries use the first argument "Meldanix.Web.Resources.Scripts" and
    /// pass the same string for both the full and the minified path. Whichever of the two a caller
    /// picks, the name is the same, for example "DataValidation2008.js". The names have no folder
    /// prefix. The year appears in both the member name and the file name, so a new year needs a
    /// new member rather than an edit to an existing one.
    /// </summary>
    [HtmlResourceInfo("Meldanix.Web.Resources.Scripts", "DataValidation2008.js", "DataValidation2008.js", HTMLExternalResourceType.JavaScript, false)]
    JS_DataValidation2008,

    [HtmlResourceInfo("Meldanix.Web.Resources.Scripts", "DataValidation2012.js", "DataValidation2012.js", HTMLExternalResourceType.JavaScript, false)]
    JS_DataValidation2012,

    [HtmlResourceInfo("Meldanix.Web.Resources.Scripts", "DataValidation2016.js", "DataValidation2016.js", HTMLExternalResourceType.JavaScript, false)]
    JS_DataValidation2016,

    /// <summary>
    /// OBCommon, OBStorage and PromisesPolyfill follow the DataValidation pattern: same source,
    /// identical full and minified strings, no folder prefix. The member name is the file name with
    /// a "JS_" prefix.
    /// </summary>
    [HtmlResourceInfo("Meldanix.Web.Resources.Scripts", "OBCommon.js", "OBCommon.js", HTMLExternalResourceType.JavaScript, false)]
    JS_OBCommon,

    [HtmlResourceInfo("Meldanix.Web.Resources.Scripts", "OBStorage.js", "OBStorage.js", HTMLExternalResourceType.JavaScript, false)]
    JS_OBStorage,

    [HtmlResourceInfo("Meldanix.Web.Resources.Scripts", "PromisesPolyfill.js", "PromisesPolyfill.js", HTMLExternalResourceType.JavaScript, false)]
    JS_PromisesPolyfill,

    /// <summary>
    /// The member name and the file name differ here. JS_DebuggingConsole points at "Debug.js" and
    /// "Debug.min.js", so searching the resources for "DebuggingConsole" finds nothing. The
    /// attribute is the only link between the two.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Debug.js", "ApplicationServerViewWriter.Resources.ViewScripts.Debug.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_DebuggingConsole,

    /// <summary>
    /// JS_ServiceProviderBase maps to "ServiceProviderBase.js". It is a separate member from
    /// JS_ObjectServiceProvider, which uses the shorter file name "ServiceProvider.js".
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.ServiceProviderBase.js", "ApplicationServerViewWriter.Resources.ViewScripts.ServiceProviderBase.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ServiceProviderBase,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.DocumentServiceProvider.js", "ApplicationServerViewWriter.Resources.ViewScripts.DocumentServiceProvider.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_DocumentServiceProvider,

    /// <summary>
    /// JS_ObjectServiceProvider points at "ServiceProvider.js", not a file named after the member.
    /// A file renamed to match the member would need this attribute changed as well.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.ServiceProvider.js", "ApplicationServerViewWriter.Resources.ViewScripts.ServiceProvider.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectServiceProvider,

    /// <summary>
    /// Command and Operations follow the plain pattern under ViewScripts. Their member names match
    /// their file names apart from the "JS_" prefix.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Command.js", "ApplicationServerViewWriter.Resources.ViewScripts.Command.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_Command,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Operations.js", "ApplicationServerViewWriter.Resources.ViewScripts.Operations.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_Operations,

    /// <summary>
    /// JS_CustomEvents maps to "EventScripts.js" and "EventScripts.min.js". The member name and the
    /// file name share no common word, so the attribute is the only place the link is recorded.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.EventScripts.js", "ApplicationServerViewWriter.Resources.ViewScripts.EventScripts.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_CustomEvents,

    /// <summary>
    /// Enumerations, Constants and BreadcrumbManager map one to one onto files of the same name,
    /// with the usual ".min.js" minified form.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Enumerations.js", "ApplicationServerViewWriter.Resources.ViewScripts.Enumerations.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_Enumerations,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Constants.js", "ApplicationServerViewWriter.Resources.ViewScripts.Constants.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_Constants,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.BreadcrumbManager.js", "ApplicationServerViewWriter.Resources.ViewScripts.BreadcrumbManager.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_BreadcrumbManager,

    /// <summary>
    /// JS_GlobalViewerCode points at the short file name "Global.js". The "ViewerCode" part of the
    /// member name appears in neither path.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Global.js", "ApplicationServerViewWriter.Resources.ViewScripts.Global.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_GlobalViewerCode,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.HttpServices.js", "ApplicationServerViewWriter.Resources.ViewScripts.HttpServices.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_HttpServices,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.NotificationBar.js", "ApplicationServerViewWriter.Resources.ViewScripts.NotificationBar.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_NotificationBar,

    /// <summary>
    /// JS_RequestServices maps to "Request.js". The next member, JS_ObjectServicesBridge, uses the
    /// plural "Services" while its files use the singular "ObjectServiceBridge.js". Both files are
    /// found only through their attribute strings.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Request.js", "ApplicationServerViewWriter.Resources.ViewScripts.Request.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_RequestServices,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.ObjectServiceBridge.js", "ApplicationServerViewWriter.Resources.ViewScripts.ObjectServiceBridge.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectServicesBridge,

    /// <summary>
    /// JS_ObjectViewerTabControl uses "Tab" in the member name and "Tabs" in the file name
    /// "ObjectViewerTabsControl.js".
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.ObjectViewerTabsControl.js", "ApplicationServerViewWriter.Resources.ViewScripts.ObjectViewerTabsControl.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerTabControl,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Validation.js", "ApplicationServerViewWriter.Resources.ViewScripts.Validation.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_Validation,

    /// <summary>
    /// The minified path for LiveUpdateService adds a "Min" folder segment. The full script is
    /// "ViewScripts.LiveUpdateService.js", while the minified one is
    /// "ViewScripts.Min.LiveUpdateService.min.js". The two forms therefore live in different
    /// folders, unlike most entries above. JS_Contexts has the same layout.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.LiveUpdateService.js", "ApplicationServerViewWriter.Resources.ViewScripts.Min.LiveUpdateService.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_LiveUpdateService,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Contexts.js", "ApplicationServerViewWriter.Resources.ViewScripts.Min.Contexts.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_Contexts,

    /// <summary>
    /// The Components entries share the "ViewScripts.Components" folder. Each member name drops the
    /// "Component" suffix of its file, so JS_Components_Base maps to "ComponentBase.js" and
    /// JS_Components_Hyperlink maps to "HyperlinkComponent.js".
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Components.ComponentBase.js", "ApplicationServerViewWriter.Resources.ViewScripts.Components.ComponentBase.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_Components_Base,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Components.DocumentViewerComponent.js", "ApplicationServerViewWriter.Resources.ViewScripts.Components.DocumentViewerComponent.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_Components_DocumentViewer,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Components.HyperlinkComponent.js", "ApplicationServerViewWriter.Resources.ViewScripts.Components.HyperlinkComponent.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_Components_Hyperlink,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Components.IFrameComponent.js", "ApplicationServerViewWriter.Resources.ViewScripts.Components.IFrameComponent.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_Components_IFrame,

    /// <summary>
    /// DataPresenter and List finish the Components group with the same naming rule: the member
    /// name is the file name without "Component".
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Components.DataPresenterComponent.js", "ApplicationServerViewWriter.Resources.ViewScripts.Components.DataPresenterComponent.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_Components_DataPresenter,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Components.ListComponent.js", "ApplicationServerViewWriter.Resources.ViewScripts.Components.ListComponent.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_Components_List,

    /// <summary>
    /// JS_Card_Component is the only entry whose first argument is "Meldanix.WebComponents". It
    /// passes the same lower-case, hyphenated name "WorkView.Designer.component-card.js" for both
    /// the full and the minified path, so there is no separate minified form.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WebComponents", "WorkView.Designer.component-card.js", "WorkView.Designer.component-card.js", HTMLExternalResourceType.JavaScript, false)]
    JS_Card_Component,

    /// <summary>
    /// The Widgets entries share the "ViewScripts.Widgets" folder. JS_CommonToolbar maps to
    /// "ToolbarControl.js", and the word "Common" from the member name is in neither path.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.ToolbarControl.js", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.ToolbarControl.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_CommonToolbar,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.WidgetShellControl.js", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.WidgetShellControl.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_WidgetShellControl,

    /// <summary>
    /// AutoComplete, FormattedText, ContextMenu, ActionList and Tooltip follow one rule. The member
    /// name is "JS_Widget" plus the file name, and the minified form adds ".min" before ".js".
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.AutoCompleteControl.js", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.AutoCompleteControl.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_WidgetAutoCompleteControl,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.FormattedTextControl.js", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.FormattedTextControl.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_WidgetFormattedTextControl,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.ContextMenuControl.js", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.ContextMenuControl.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_WidgetContextMenuControl,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.ActionListControl.js", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.ActionListControl.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_WidgetActionListControl,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.TooltipControl.js", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.TooltipControl.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_WidgetTooltipControl,

    /// <summary>
    /// The date picker and the date-time picker are separate members with separate files. Choosing
    /// one does not bring in the other through this table.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.DatePickerControl.js", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.DatePickerControl.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_WidgetDatePickerControl,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.DateTimePickerControl.js", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.DateTimePickerControl.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_WidgetDateTimePickerControl,

    /// <summary>
    /// JS_TreeViewControl, JS_DataTableControl and JS_MaskedInput sit in the Widgets folder but
    /// drop the "Widget" prefix used by the members above. JS_MaskedInput also drops "Control",
    /// even though its file is "MaskedInputControl.js".
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.TreeViewControl.js", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.TreeViewControl.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_TreeViewControl,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.DataTableControl.js", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.DataTableControl.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_DataTableControl,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.MaskedInputControl.js", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.MaskedInputControl.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_MaskedInput,

    /// <summary>
    /// JS_LiveUpdateControl uses a "Min" folder segment inside Widgets for the minified file. The
    /// minified path is "Widgets.Min.LiveUpdateControl.min.js", while the full path is
    /// "Widgets.LiveUpdateControl.js".
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.LiveUpdateControl.js", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.Min.LiveUpdateControl.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_LiveUpdateControl,

    /// <summary>
    /// JS_View and the JS_ViewItem members sit directly under ViewScripts. Each member name matches
    /// its file name apart from the "JS_" prefix.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.View.js", "ApplicationServerViewWriter.Resources.ViewScripts.View.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_View,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.ViewItem.js", "ApplicationServerViewWriter.Resources.ViewScripts.ViewItem.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ViewItem,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.ViewItemAttribute.js", "ApplicationServerViewWriter.Resources.ViewScripts.ViewItemAttribute.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ViewItemAttribute,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.ViewItemButton.js", "ApplicationServerViewWriter.Resources.ViewScripts.ViewItemButton.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ViewItemButton,

    /// <summary>
    /// The Filter, Folder and Value item members continue the ViewItem naming rule, with the usual
    /// ".min.js" minified names.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.ViewItemFilter.js", "ApplicationServerViewWriter.Resources.ViewScripts.ViewItemFilter.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ViewItemFilter,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.ViewItemFolder.js", "ApplicationServerViewWriter.Resources.ViewScripts.ViewItemFolder.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ViewItemFolder,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.ViewItemValue.js", "ApplicationServerViewWriter.Resources.ViewScripts.ViewItemValue.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ViewItemValue,

    /// <summary>
    /// CheckList and DataSetRadioButtons are the last ViewItem entries and keep the same one-to-one
    /// mapping.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.ViewItemCheckList.js", "ApplicationServerViewWriter.Resources.ViewScripts.ViewItemCheckList.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ViewItemCheckList,

    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.ViewItemDataSetRadioButtons.js", "ApplicationServerViewWriter.Resources.ViewScripts.ViewItemDataSetRadioButtons.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ViewItemDataSetRadioButtons,

    /// <summary>
    /// JS_LocaleStrings is the only member that passes true as the final argument. Both strings
    /// continue after ".js" with "&amp;type=translatedstrings&amp;culture=", so the value is a
    /// resource path followed by query-style name and value pairs. Inside the attribute the string
    /// ends with "culture=" and nothing after it.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Localization.LocaleStrings.js&type=translatedstrings&culture=", "ApplicationServerViewWriter.Resources.ViewScripts.Localization.LocaleStrings.min.js&type=translatedstrings&culture=", HTMLExternalResourceType.JavaScript, true)]
    JS_LocaleStrings,

    /// <summary>
    /// JS_Configuration also appends a query-style segment, "&amp;type=configuration", but passes
    /// false for the flag. A query segment in the path therefore does not by itself set the final
    /// argument to true.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Configuration.js&type=configuration", "ApplicationServerViewWriter.Resources.ViewScripts.Configuration.min.js&type=configuration", HTMLExternalResourceType.JavaScript, false)]
    JS_Configuration,

    /// <summary>
    /// JS_FilterSetCommands keeps the "Commands.FilterSet" folder in both its full and its minified
    /// path.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.FilterSet.FilterSetCommands.js", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.FilterSet.FilterSetCommands.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_FilterSetCommands,
    /// <summary>
    /// From JS_ObjectViewerSetCancelObjectCommand through JS_ObjectViewerSetAddToWorkspaceCommand,
    /// every full path sits under "ViewScripts.Commands.ObjectViewerSet", while every minified path
    /// sits directly under "ViewScripts". For example,
    /// "ViewScripts.Commands.ObjectViewerSet.CancelObjectCommand.js" pairs with
    /// "ViewScripts.CancelObjectCommand.min.js". Adding a new command in this group means choosing
    /// a folder for each of the two paths separately.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.CancelObjectCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.CancelObjectCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetCancelObjectCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.PrintObjectCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.PrintObjectCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetPrintObjectCommand,
    /// <summary>
    /// The member name JS_ObjectViewerSetPrintPreviewObjectCommand contains "Object", but both
    /// paths name the file "PrintPreviewCommand". Searching for "PrintPreviewObjectCommand" finds
    /// no resource.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.PrintPreviewCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.PrintPreviewCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetPrintPreviewObjectCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.RefreshObjectCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.RefreshObjectCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetRefreshObjectCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.DisplayTasksCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.DisplayTasksCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetDisplayTasksCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.SaveObjectCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.SaveObjectCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetSaveObjectCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.ShowNotificationsCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.ShowNotificationsCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetShowNotificationsCommand,
    /// <summary>
    /// The attached-documents command and the associated-folders command are separate members. Each
    /// has its own pair of paths with the group's folder layout.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.DisplayAttachedDocumentsCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.DisplayAttachedDocumentsCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetDisplayAttachedDocumentsCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.DisplayAssociatedOnBaseFoldersCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.DisplayAssociatedOnBaseFoldersCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetDisplayAssociatedOnBaseFoldersCommand,
    /// <summary>
    /// ShowHistory, ToggleFavorite, AddToPersonalPage and AddToTileGroup each map onto a file named
    /// exactly after the text that follows "JS_ObjectViewerSet".
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.ShowHistoryCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.ShowHistoryCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetShowHistoryCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.ToggleFavoriteCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.ToggleFavoriteCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetToggleFavoriteCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.AddToPersonalPageCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.AddToPersonalPageCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetAddToPersonalPageCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.AddToTileGroupCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.AddToTileGroupCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetAddToTileGroupCommand,
    /// <summary>
    /// The subscription configuration and subscribe-to-all-changes commands are separate entries,
    /// each with its own script file.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.SubscriptionConfigurationCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.SubscriptionConfigurationCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetSubscriptionConfigurationCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.SubscribeToAllChangesCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.SubscribeToAllChangesCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetSubscribeToAllChangesCommand,
    /// <summary>
    /// The collaboration-thread commands split showing threads and starting a thread into two
    /// members and two files.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.ShowCollaborationThreadsCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.ShowCollaborationThreadsCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetShowCollaborationThreadsCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.StartCollaborationThreadCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.StartCollaborationThreadCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetStartCollaborationThreadCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.UploadCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.UploadCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetUploadCommand,
    /// <summary>
    /// SendEmail, DeleteObject, CopyObject and ComposeDocument keep the group's layout: full script
    /// under Commands.ObjectViewerSet, minified script directly under ViewScripts.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.SendEmailCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.SendEmailCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetSendEmailCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.DeleteObjectCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.DeleteObjectCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetDeleteObjectCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.CopyObjectCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.CopyObjectCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetCopyObjectCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.ComposeDocumentCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.ComposeDocumentCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetComposeDocumentCommand,
    /// <summary>
    /// The four navigation commands are declared in the order Previous, Next, First, Last. Because
    /// the numbering is implicit, this order fixes their integer values relative to each other.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.NavigatePreviousCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.NavigatePreviousCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetNavigatePreviousCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.NavigateNextCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.NavigateNextCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetNavigateNextCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.NavigateFirstCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.NavigateFirstCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetNavigateFirstCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.NavigateLastCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.NavigateLastCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetNavigateLastCommand,
    /// <summary>
    /// ExecuteAction and ExecuteActionAsWorkflowTask are distinct members with distinct files. Code
    /// that picks one of them gets only that one's paths.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.ImportStaticDocumentCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.ImportStaticDocumentCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetImportStaticDocumentCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.ExecuteActionCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.ExecuteActionCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetExecuteActionCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.ExecuteActionAsWorkflowTaskCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.ExecuteActionAsWorkflowTaskCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetExecuteActionAsWorkflowTaskCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.CreateEFormCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.CreateEFormCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetCreateEFormCommand,
    /// <summary>
    /// CopyObjectHyperLinkObjectCommand keeps the capital "L" in "HyperLink" in both paths, while
    /// the component member JS_Components_Hyperlink uses "Hyperlink".
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.CopyObjectHyperLinkObjectCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.CopyObjectHyperLinkObjectCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetCopyObjectHyperLinkObjectCommand,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Commands.ObjectViewerSet.AddToWorkspaceCommand.js", "ApplicationServerViewWriter.Resources.ViewScripts.AddToWorkspaceCommand.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_ObjectViewerSetAddToWorkspaceCommand,

    /// <summary>
    /// JS_Imperavi_Redactor points at the Widgets "redactor.package" files. The full and minified
    /// names follow the usual ".min" rule, and the word "Imperavi" appears in neither path.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.redactor.package.js", "ApplicationServerViewWriter.Resources.ViewScripts.Widgets.redactor.package.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_Imperavi_Redactor,
    /// <summary>
    /// In the Unity combined entries, the full path ends in ".Min.js" and the minified path ends in
    /// ".min.js". The two strings differ only in the letter case of "Min", so they match under a
    /// case-insensitive comparison and differ under an ordinal one. JS_UnityCombined, which has no
    /// year in its name, carries the 2016 paths.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.UnityCombined2008.Min.js", "ApplicationServerViewWriter.Resources.ViewScripts.UnityCombined2008.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_UnityCombined2008,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.UnityCombined2012.Min.js", "ApplicationServerViewWriter.Resources.ViewScripts.UnityCombined2012.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_UnityCombined2012,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.UnityCombined2016.Min.js", "ApplicationServerViewWriter.Resources.ViewScripts.UnityCombined2016.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_UnityCombined,
    /// <summary>
    /// The Web combined entries repeat the Unity layout: ".Min.js" for the full path, ".min.js" for
    /// the minified path, and the year written in the file names. JS_WebCombined, without a year in
    /// its name, maps to the WebCombined2016 resources.
    /// </summary>
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.WebCombined2008.Min.js", "ApplicationServerViewWriter.Resources.ViewScripts.WebCombined2008.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_WebCombined2008,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.WebCombined2012.Min.js", "ApplicationServerViewWriter.Resources.ViewScripts.WebCombined2012.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_WebCombined2012,
    [HtmlResourceInfo("Meldanix.WorkView.InterfaceServices", "ApplicationServerViewWriter.Resources.ViewScripts.WebCombined2016.Min.js", "ApplicationServerViewWriter.Resources.ViewScripts.WebCombined2016.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_WebCombined,

    /// <summary>
    /// The jQuery entry takes its resources from "Meldanix.Common.Core". The full and minified
    /// copies live in the separate folders "jquery.full" and "jquery.min". The version 3.6.0
    /// appears in the member name and in both paths, so moving to another version means changing
    /// both strings; the member keeps the old version in its name unless it is renamed.
    /// </summary>
    [HtmlResourceInfo("Meldanix.Common.Core", "Html.Resources.jquery.full.jquery-3.6.0.js", "Html.Resources.jquery.min.jquery-3.6.0.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_jQuery3_6_0,

    /// <summary>
    /// The jQuery UI entry uses the same full and min folder split as jQuery. Its file names end in
    /// ".custom.js" and ".custom.min.js". The version 1.13.1 is written into both paths and the
    /// member name.
    /// </summary>
    [HtmlResourceInfo("Meldanix.Common.Core", "Html.Resources.jquery.full.jquery-ui-1.13.1.custom.js", "Html.Resources.jquery.min.jquery-ui-1.13.1.custom.min.js", HTMLExternalResourceType.JavaScript, false)]
    JS_jQueryUI1_13_1,
}
