/*
 * Holds one button of a button bar, built either from explicit values or from a configuration XML
 * node, and works out the text the button shows. Option drives everything else: when it exactly
 * names a MenuOption member, the DisplayName and HeaderText getters look up HTML-escaped localized
 * strings through the two switch methods at the bottom. Otherwise they return whatever caption or
 * header was stored. Both getters recompute on every read, so changing Option later changes the
 * text shown without any other call. HeaderText falls back to DisplayName whenever no header
 * applies.
 */
using System.Xml;
using Meldanix.Core.ServiceHandlers.Enumerations;

namespace Meldanix.Applications.Web.UI.Menu
{
    /// <summary>
    /// Container for the control specifics (e.g. image path, display name) of a button on a button bar.
    /// </summary>
    public class ControlBar
    {
        /// <summary>
        /// Builds a button from explicit values; split view defaults to true here, and IsEnabled is
        /// only set by this constructor.
        /// </summary>
        public ControlBar(string option, string displayName, string path, bool enabled)
        {
            // Option is stored as given and is never checked against MenuOption here. A null
            // option makes later reads of DisplayName and HeaderText throw, because Enum.IsDefined
            // rejects a null value with ArgumentNullException.
            Option = option;
            // This goes through the DisplayName setter into _displayName, so the caption passed
            // here is only ever returned for options that are not MenuOption names.
            DisplayName = displayName;
            Path = path;
            IsEnabled = enabled;
            UseSplitView = true;
        }

        /// <summary>
        /// Reads a button from configuration XML. The name, displayName and path children are
        /// required, since a missing one makes SelectSingleNode return null and the InnerText
        /// access throws.
        /// </summary>
        public ControlBar(XmlNode node)
        {
            // The lookups are relative XPath and read only direct child elements with exactly
            // these names, since XPath names are case-sensitive. InnerText is not trimmed, so a
            // value of " Mailbox " keeps its spaces, is not a defined enum name, and shows the
            // configured caption instead of the localized one.
            Option = node.SelectSingleNode("name")
                .InnerText;
            // This element is required even for known menu options, although its text is then
            // never shown.
            DisplayName = node.SelectSingleNode("displayName")
                .InnerText;
            // The path is kept as raw text with no check on its form.
            Path = node.SelectSingleNode("path")
                .InnerText;
            // useSplitView is optional; when absent it defaults to true, matching the other
            // constructor.
            var result = node.SelectSingleNode("useSplitView");
            // Only the presence of the element is checked. An empty element such as
            // <useSplitView/> has empty InnerText, and Convert.ToBoolean then throws a
            // FormatException, so the button fails to load.
            if (result != null)
            {
                // Convert.ToBoolean accepts only "True" or "False" in any case, so other text such
                // as "1" or "yes" throws a FormatException.
                UseSplitView = System.Convert.ToBoolean(result.InnerText);
            }
            else
            {
                UseSplitView = true;
            }
        }

        /// <summary>
        /// Callers can reassign this after construction, overriding the value either constructor
        /// chose.
        /// </summary>
        public bool UseSplitView { get; set; }
        /// <summary>
        /// The XML constructor never assigns this, so every button read from configuration starts
        /// disabled until a caller sets it.
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// Only ever set from outside; neither constructor touches it, so it starts as false.
        /// </summary>
        public bool IsDefault { get; set; }
        public string Path { get; set; }
        /// <summary>
        /// Changing Option after construction takes effect on the next read of DisplayName or
        /// HeaderText, because neither caches its enum lookup.
        /// </summary>
        public string Option { get; set; }

        /// <summary>
        /// Both constructors overwrite this initial value, so a null caption passed to the first
        /// constructor can reach callers when Option is not a MenuOption name.
        /// </summary>
        private string _displayName = string.Empty;
        public string DisplayName
        {
            // Each read repeats the enum check and, for known options, the localization lookup.
            // Nothing is cached here.
            get
            {
                // Enum.IsDefined is case-sensitive and also matches digit strings such as "34",
                // while Enum.Parse below ignores case. A name differing only in case therefore
                // falls through to the configured caption.
                var menuOptionIsDefined = System.Enum.IsDefined(typeof(MenuOption),
                    Option);
                if (menuOptionIsDefined)
                {
                    // Once IsDefined has matched the exact name, this parse cannot fail, so the
                    // ignoreCase flag has no effect on its result.
                    var defaultOption =
                        (MenuOption)
                        System.Enum.Parse(typeof(MenuOption),
                            Option, true);
                    // A known menu option always uses its localized caption, so any configured or
                    // assigned display name is ignored for it. An option without a case in the
                    // switch returns an empty string.
                    return GetTranslatedDisplayName(defaultOption);
                }
                else
                {
                    // Options outside the enum keep the caption from configuration or from the
                    // setter.
                    return _displayName;
                }
            }
            // The stored value is kept even for known options; it simply stays hidden while Option
            // names a MenuOption member.
            set { _displayName = value; }
        }

        /// <summary>
        /// Unlike _displayName, this field is also written by its getter. If the setter stores null
        /// and Option is not a MenuOption name, the Length check below throws a
        /// NullReferenceException.
        /// </summary>
        private string _headerText = string.Empty;
        public string HeaderText
        {
            // For a known option this getter replaces the stored header on every read, so the
            // value a caller assigned is lost after the first read.
            get
            {
                // The same lookup as DisplayName, with the same case-sensitive check.
                var menuOptionIsDefined = System.Enum.IsDefined(typeof(MenuOption),
                    Option);
                // Example: for Option "Folders" the header becomes the STR_RC_FOLDERS text while
                // the caption stays STR_RC_OPENFOLDERS. For "Mailbox" the header lookup returns
                // empty, so the getter returns the STR_RC_MAILBOX caption.
                if (menuOptionIsDefined)
                {
                    var defaultOption =
                        (MenuOption)
                        System.Enum.Parse(typeof(MenuOption), Option,
                            true);
                    // This overwrites any header assigned through the setter whenever Option is a
                    // known enum value, so the setter only sticks for custom options.
                    _headerText = GetTranslatedHeaderText(defaultOption);
                }
                // An empty header falls back to DisplayName. For example, a known option with no
                // header case here shows its button caption as the header.
                if (_headerText.Length == 0)
                {
                    // This fallback runs the DisplayName getter again, with its own enum check and
                    // lookup, so a custom option with no header shows its configured caption.
                    return DisplayName;
                }
                else
                {
                    return _headerText;
                }
            }
            // The setter stores the value without checks; for known options the next read replaces
            // it.
            set { _headerText = value; }
        }
        /// <summary>
        /// Maps each enum value to a resource key, escaped for HTML. The trailing numbers on each
        /// case are the enum values, and the cases are not in numeric order.
        /// </summary>
        private string GetTranslatedDisplayName(MenuOption menuOption)
        {
            // Starting from an empty string means an option without a case yields an empty caption
            // rather than null, so HeaderText's Length check and callers never see null from here.
            var translatedDisplayName = string.Empty;
            switch (menuOption)
            {
                case MenuOption.ActiveMessages: // = 0,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_ACTIVE_MESSAGE_ITEMS",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.AdmMyWorkspaces: // = 2,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_MYWORKSPACES",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.ClientSettings: // = 6,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_CLIENT_SETTINGS",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.CompletedMessages: // = 8,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_COMPLETED_MESSAGE_ITEMS",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.CustomQueries: // = 10,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_CUSTOMQUERIES",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.DiagnosticConsole: // = 12,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_DIAGNOSTICS_ADMIN",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.DistributionRecipients: // = 14,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_DISTRIBUTIONRECIPIENTS",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.DocumentMaintenance: // = 17,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_DOCUMENT_MAINTENANCE",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.DocumentPackets: // = 18,
                    translatedDisplayName = Localization.Strings.GetString("STR_UC_SCHEDULED_DOCPACKETS",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.DocumentTemplates: // = 19,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_DOCUMENTTEMPLATES",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.Envelopes: // = 22,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_ENVELOPES",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.ExternalDocumentRetrieval: // = 23,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_WORKSPACERETRIEVAL",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.FullTextSearch: // = 25,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_FULLTEXTSEARCH",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                // ImportHistory, and Gis below it, are out of numeric order. Order does not matter
                // in a switch, since each case matches one value and breaks.
                case MenuOption.ImportHistory: // = 30,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_IMPORT_HISTORY",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                // The caption key here does not follow the option's name. The code uses it as
                // written, so changing it changes the visible Gis caption.
                case MenuOption.Gis: // = 26,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_BATCHINDEXING",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.LockedObjects: // = 29,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_LOCKED_OBJECTS",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.Mailbox: // = 31,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_MAILBOX",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.Message: // = 33,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_MESSAGE",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.StatusView: // = 34,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_OPEN_STATUSVIEW",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.New: // = 35,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_NEWFORM",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.Administration: // = 36,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_OPENADMINISTRATION",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.Folders: // = 37,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_OPENFOLDERS",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.KnowledgeTransfer: // = 38,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_OPENKNOWLEDGETRANSFER",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.GisMapView: // = 39,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_GIS_OPENMAPVIEWER",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.ReportingDashboards: // = 40,
                    translatedDisplayName = Localization.Strings.GetString("STR_RS_GALLERY",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                // Workflow and WorkAssistant also appear out of order here. Each case still maps
                // only its own value.
                case MenuOption.Workflow: // = 42,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_OPENWORKFLOW",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.WorkAssistant: // = 41,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_CONFIGURE_APPROVAL_PROCS",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.WorkView: // = 43,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_OPENWORKVIEW",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.Options: // = 44,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_OPTIONS",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.PasswordChange: // = 45,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_CHANGEPASSWORD",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                // The three retrieval options each map to a distinct key, so their buttons can be
                // told apart.
                case MenuOption.RetrieveDocument: // = 49,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_RETRIEVEDOCUMENT",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.RetrieveDocumentByDocumentHandle: // = 50,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_RETRIEVEBYDOCUMENTHANDLE",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.RetrieveSpecificDocument: // = 51,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_RETRIEVE_SPECIFIC_DOCUMENT",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.ScanDocument: // = 52,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_SCANDOCUMENT",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.Trashcan: // = 55,
                    translatedDisplayName = Localization.Strings.GetString("STR_UC_TRASHCAN",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.UploadDocument: // = 56,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_UPLOADDOCUMENT",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.Users: // = 58,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_USERS",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                // WorkspaceRetrieval shares its caption key with FullTextSearch, so both buttons
                // show the same text.
                case MenuOption.WorkspaceRetrieval: // = 59,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_FULLTEXTSEARCH",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.CheckedOutDocuments2: // = 60,
                    translatedDisplayName = Localization.Strings.GetString("STR_RC_DOCUMENTSCHECKEDOUT",
                                                    Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                // Enum values with no case get an empty caption.
                default:
                    // Options that reach this default, whether by value or by having no case, show
                    // a blank caption. DisplayName does not fall back to the configured text for
                    // them.
                    break;
            }
            // The result is returned as looked up, without trimming or a non-empty check. An empty
            // localized string shows as an empty caption.
            return translatedDisplayName;
        }
        /// <summary>
        /// Only the options listed here get a header that differs from their caption. Every other
        /// option returns empty, so HeaderText falls back to DisplayName.
        /// </summary>
        private string GetTranslatedHeaderText(MenuOption menuOption)
        {
            // An empty result here means no distinct header, and HeaderText then falls back to
            // DisplayName.
            var translatedHeaderText = string.Empty;
            // Each case below pairs with a caption key in the method above. For example,
            // StatusView uses STR_RC_OPEN_STATUSVIEW as its caption and STR_RC_STATUSVIEW as its
            // header.
            switch (menuOption)
            {
                case MenuOption.StatusView: // = 34,
                    translatedHeaderText = Localization.Strings.GetString("STR_RC_STATUSVIEW",
                                                   Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.Administration: // = 36,
                    translatedHeaderText = Localization.Strings.GetString("STR_RC_ADMINISTRATION",
                                                   Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.Folders: // = 37,
                    translatedHeaderText = Localization.Strings.GetString("STR_RC_FOLDERS",
                                                   Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.KnowledgeTransfer: // = 38,
                    translatedHeaderText = Localization.Strings.GetString("STR_RC_KNOWLEDGETRANSFER",
                                                   Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.GisMapView: // = 39,
                    translatedHeaderText = Localization.Strings.GetString("STR_RC_GIS_MAPS",
                                                   Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.ReportingDashboards: // = 40,
                    translatedHeaderText = Localization.Strings.GetString("STR_RC_REPORTING_DASHBOARDS",
                                                   Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.Workflow: // = 42,
                    translatedHeaderText = Localization.Strings.GetString("STR_RC_WORKFLOW",
                                                   Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                case MenuOption.WorkView: // = 43,
                    translatedHeaderText = Localization.Strings.GetString("STR_RC_WORKVIEW",
                                                   Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                // Here the header key does not mirror the caption key; the caption for this option
                // comes from STR_RC_CONFIGURE_APPROVAL_PROCS.
                case MenuOption.WorkAssistant: // = 41,
                    translatedHeaderText = Localization.Strings.GetString("STR_RC_WAM_LONG",
                                                   Meldanix.Localization.Strings.StringEscapeType.HTML);
                    break;
                // Options such as ActiveMessages, Mailbox and Users reach this branch, so their
                // header equals their caption.
                default:
                    break;
            }
            // Because the HeaderText getter stores this value into _headerText, an empty return
            // also clears any header assigned earlier through the setter.
            return translatedHeaderText;
        }
    }
}
