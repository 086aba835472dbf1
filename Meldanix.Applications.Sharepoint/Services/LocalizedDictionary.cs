/*
 * Gathers a fixed set of user-interface text keys, looks up the localized text for each one once,
 * and hands the results out in two forms. The constructor walks the key array and stores each key
 * with the text that Strings.GetString returns for it. After that, the LocalizedStrings property
 * exposes the table directly. GetElement copies the same pairs into a new PropertyBag and wraps it
 * in an Element named by the element constant. Nothing refreshes the table after construction, so
 * changes made through LocalizedStrings are what GetElement later exports.
 */
using System.Collections.Generic;
using System.Text;
using Meldanix.Types;
using Meldanix.Localization;

namespace Meldanix.Applications.Sharepoint.Services
{
    /// <summary>
    /// Holds one snapshot of localized strings, keyed by resource name. Build a new instance to
    /// pick up text that Strings.GetString would return differently now, since an existing instance
    /// never looks its keys up again.
    /// </summary>
    public class LocalizedDictionary
    {
        #region Constants

        /// <summary>
        /// Element name that GetElement passes to the Element constructor. Renaming it changes the
        /// name of every element this class produces.
        /// </summary>
        internal const string ELEMENTLOCALIZEDDICTIONARY = "localizeddictionary"; 

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the live backing dictionary, not a copy. A caller that adds, removes or
        /// overwrites entries changes what this instance later reports, and that includes the bag
        /// built by GetElement.
        /// </summary>
        public Dictionary<string, string> LocalizedStrings
        {
            // Never null, because the field is assigned by its initializer and nothing here
            // reassigns it.
            get { return _strings; } 
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Backing table, keyed by the resource key names from stringConstants. It is created
        /// inline because field initializers run before the constructor body, so the table already
        /// exists when the constructor starts filling it.
        /// </summary>
        private Dictionary<string, string> _strings = new Dictionary<string, string>();
        /// <summary>
        /// Every resource key this class loads, read in array order by the constructor. Each entry
        /// must be unique: the constructor uses Dictionary.Add, which throws ArgumentException on a
        /// repeated key, so a duplicate here would make every construction fail. Adding a key is
        /// enough to have it appear in both LocalizedStrings and the exported element. Keys are
        /// used exactly as spelled, so a key must match its resource name character for character.
        /// </summary>
        private string[] stringConstants = new[] {
                                                "STR_RC_SELECTDOCUMENTTYPE",
                                                "STR_RC_ARCHIVE_SERVICES_NOT_LICENSED",
                                                "STR_RC_CONTENT_CONNECTOR_NOT_LICENSED",
                                                "STR_RC_AD_HOC_SCANNING_NOT_LICENSED",
                                                "STR_RC_ONBASE_URL_NOT_CONFIGURED",
                                                "STR_RC_ONBASE_CONFIGURATION",
                                                "STR_RC_DOCUMENTTYPE",
                                                "STR_RC_SPECIFY_DOC_TYPE_FOR_CONTENT_TYPE",
                                                "STR_RC_KEYWORD_MAPPINGS",
                                                "STR_RC_MAP_COLUMNS_TO_KEYWORDS",
                                                "STR_RC_MAPPING_PAGE_DESCRIPTION",
                                                "STR_RC_MAPPING_ERROR_DESCRIPTION",
                                                "STR_RC_MAPPING_WARN_DESCRIPTION",
                                                "STR_RC_INVALID_KEYWORD_LENGTH_DESCRIPTION",
                                                "STR_RC_SHOW_HIDDEN_SP_FIELDS",
                                                "STR_RC_SAVE_CHANGES_PROMPT",
                                                "STR_RC_SAVE_ERROR_DOC_TYPE_REQUIRED",
                                                "STR_RC_SAVE_ERROR_REAQUIRED_KEYWORDS",
                                                "STR_RC_MAPPING_ALERT",
                                                "STR_RC_ADDKEYWORD",
                                                "STR_RC_ADD_KEYWORD_INSTRUCTIONS",
                                                "STR_RC_MAPPING_INHERITED",
                                                "STR_RC_MAPPING_INHERITED_DESCRIPTION",
                                                "STR_RC_CLICK_ICON_HELP",
                                                "STR_RC_MANAGE_CONTENT_TYPE_DISABLED",
                                                "STR_RC_GENERAL_SETTINGS",
                                                "STR_RC_GENERAL_SETTINGS_DESCRIPTION",
                                                "STR_RC_ONBASE_URL",
                                                "STR_RC_ONBASE_URL_DESCRIPTION",
                                                "STR_RC_DOCUMENT_STREAMING",
                                                "STR_RC_DOCUMENT_STREAMING_DESCRIPTION",
                                                "STR_RC_EVENT_SINK",
                                                "STR_RC_EVENT_SINK_DESCRIPTION",
                                                "STR_RC_ARCHIVE_MAX_SIZE_KB",
                                                "STR_RC_ARCHIVE_CHUNK_SIZE_KB",
                                                "STR_RC_EVENT_SINK_ASSEMBLY",
                                                "STR_RC_EVENT_SINK_CLASS",
                                                "STR_RC_EVENT_SINK_DATA",
                                                "STR_RC_ONBASE_URL_REQUIRED",
                                                "STR_RC_ARCHIVE_SERVICES",
                                                "STR_RC_ARCHIVE_SERVICES_DESCRIPTION",
                                                "STR_RC_ENABLED",
                                                "STR_RC_INTERACTIVE",
                                                "STR_RC_SILENT",
                                                "STR_RC_MODE_LABEL",
                                                "STR_RC_DAYS_LABEL",
                                                "STR_RC_MONTHS_LABEL",
                                                "STR_RC_YEARS_LABEL",
                                                "STR_RC_CREATED",
                                                "STR_RC_MODIFIED",
                                                "STR_RC_REMOVE_FILES_FROM_SHAREPOINT",
                                                "STR_RC_ADD_TO_SEARCH",
                                                "STR_RC_ARCHIVE_ALL_REVISIONS",
                                                "STR_RC_CONFIG_ENABLED_DEFINITION",
                                                "STR_RC_BLAQ_PROC_ENABLED_DESCRIPTION",
                                                "STR_RC_AD_HOC_ARCHIVE",
                                                "STR_RC_AD_HOC_ARCHIVE_DESCRIPTION",
                                                "STR_RC_ON_CHECK_IN_ARCHIVE",
                                                "STR_RC_ON_CHECK_IN_ARCHIVE_DESCRIPTION",
                                                "STR_RC_ON_CHECK_IN_ARCHIVE_INHERITED_DESCRIPTION",
                                                "STR_RC_SCHEDULED_ARCHIVE",
                                                "STR_RC_SCHEDULED_ARCHIVE_DESCRIPTION",
                                                "STR_RC_SCHEDULED_ARCHIVE_PERMISSION_ERROR",
                                                "STR_RC_REMOVE_FILES_FROM_SP_DESCRIPTION",
                                                "STR_RC_ADD_TO_SEARCH_DESCRIPTION",
                                                "STR_RC_ARCHIVE_ALL_REVISIONS_DESCRIPTION",
                                                "STR_RC_LAST_RUN_TIME_LABEL",
                                                "STR_RC_TIME_SPAN_LABEL",
                                                "STR_RC_TIME_ELAPSED_SINCE_LABEL",
                                                "STR_RC_RULES",
                                                "STR_RC_IS_EQUAL_TO_LABEL",
                                                "STR_RC_AND",
                                                "STR_RC_OR",
                                                "STR_RC_ADD_RULE",
                                                "STR_RC_DELETE_RULE",
                                                "STR_RC_RULES_ARCHIVE_SERVICES_DESCRIPTION",
                                                "STR_RC_RULES_BLAQ_DESCRIPTION",
                                                "STR_RC_RULE_CONNECTOR_LABEL",
                                                "STR_RC_SSO_NOT_LICENSED_DESCRIPTION",
                                                "STR_RC_RULES_LABEL",
                                                "STR_RC_ENABLE_AD_HOC_ARCHIVE",
                                                "STR_RC_ENABLE_ON_CHECK_IN_ARCHIVE",
                                                "STR_RC_ENABLE_SCHEDULED_ARCHIVE",
                                                "STR_RC_CONTENT_TYPE_MAPPINGS",
                                                "STR_RC_CONTENT_TYPE_MAPPINGS_DESCRIPTION",
                                                "STR_RC_ONBASE_KEYWORD_TYPES",
                                                "STR_RC_SP_COLUMN_TYPES",
                                                "STR_RC_BATCH_PROCESS_GALLERY",
                                                "STR_RC_BATCH_PROCESSING_DESCRIPTION",
                                                "STR_RC_BLAQ_COLUMN_PICKER_DEFINITION",
                                                "STR_RC_CONTENT_TYPE_NOT_CONFIGURED",
                                                "STR_RC_PROCESS_ID_NOT_SPECIFIED",
                                                "STR_RC_BATCH_PROCESS",
                                                "STR_RC_ALL_APPLICATIONS",
                                                "STR_RC_SHOW_APPLICATION_LABEL",
                                                "STR_RC_CREATE_LIST_ITEM",
                                                "STR_RC_CREATE_FOLDER",
                                                "STR_RC_CREATE_LIST_ITEM_DESCRIPTION",
                                                "STR_RC_CREATE_FOLDER_DESCRIPTION",
                                                "STR_RC_CONFIRM_DELETE_CONFIGURATION",
                                                "STR_RC_SHOW_WORKFLOW_IN_VIEWER",
                                                "STR_RC_SHOW_WORKFLOW_IN_VIEWER_DESCRIPTION",
                                                "STR_RC_HAS_DEPENDENCIES",
                                                "STR_RC_HAS_DEPENDENCIES_DESCRIPTION",
                                                "STR_RC_CLICK_ICON_TO_VIEW_LIST",
                                                "STR_RC_DEPENDENCIES",
                                                "STR_RC_SELECT_ROOT_FOLDER",
                                                "STR_RC_SELECT_ROOT_FOLDER_DESCRIPTION",
                                                "STR_RC_FOLDER_SEARCH",
                                                "STR_RC_FOLDER_SEARCH_DESCRIPTION",
                                                "STR_RC_RUN_TIME_INTERVAL",
                                                "STR_RC_DEBUG_TIMER_MODE",
                                                "STR_RC_PRODUCTION_TIMER_MODE",
                                                "STR_RC_DELETE",
                                                "STR_RC_DELETE_PROCESS_CONFIG",
                                                "STR_RC_PROCESS_CONFIGURED",
                                                "STR_RC_KEEP_ALIVE_TIMER_TITLE",
                                                "STR_RC_KEEP_ALIVE_TIMER_DESCRIPTION",
                                                "STR_RC_INSUFICIANT_APPPPOOL_PRIVLIDGES",
                                                "STR_RC_INVALID_ACTION_TYPE",
                                                "STR_RC_ARCHIVED_SUCCEEDED",
                                                "STR_RC_CONFIGURATION_DISABLED",
                                                "STR_RC_AD_HOC_DISABLED",
                                                "STR_RC_EVENT_DRIVEN_DISABLED",
                                                "STR_RC_NOT_CONFIGURED",
                                                "STR_RC_NOTREVISION",
                                                "STR_RC_RULES_FAILED",
                                                "STR_RC_UNKNOWN",
                                                "STR_RC_DOCUMENTTYPES",
                                                "STR_RC_DOCUMENTDATE",
                                                "STR_RC_KEYWORDS",
                                                "STR_RC_ONBASE_DOCUMENT_IMPORT",
                                                "STR_RC_ARCHIVE",
                                                "STR_RC_CLEARKEYWORDS",
                                                "STR_RC_CLEARALL",
                                                "STR_RC_DOCUMENTTYPEPLEASESELECT",
                                                "STR_RC_PLEASE_WAIT",
                                                "STR_RC_EXIT",
                                                "STR_RC_JANUARY",
                                                "STR_RC_FEBRUARY",
                                                "STR_RC_MARCH",
                                                "STR_RC_APRIL",
                                                "STR_RC_MAY",
                                                "STR_RC_JUNE",
                                                "STR_RC_JULY",
                                                "STR_RC_AUGUST",
                                                "STR_RC_SEPTEMBER",
                                                "STR_RC_OCTOBER",
                                                "STR_RC_NOVEMBER",
                                                "STR_RC_DECEMBER",
                                                "STR_RC_OK",
                                                "STR_RC_CANCEL",
                                                "STR_RC_ARCHIVE_FAILURE_INVALID_KEYWORD_DATA",
                                                };

        #endregion

        #region Constructor

        /// <summary>
        /// Fills the table with one Strings.GetString call per key. A string is fetched for each
        /// key whether or not any caller later reads it. If GetString throws for some key, the
        /// exception escapes the constructor and no instance is produced.
        /// </summary>
        public LocalizedDictionary()
        {
            // Visits the keys in array order. For example, STR_RC_SELECTDOCUMENTTYPE is looked up
            // and added first, and STR_RC_ARCHIVE_FAILURE_INVALID_KEYWORD_DATA is added last.
            foreach (string constant in stringConstants)
            {
                // Add is used rather than the indexer, so a repeated key throws instead of
                // silently replacing the earlier value. The value stored is whatever GetString
                // returns for that key, with no check or substitution here.
                _strings.Add(constant, Strings.GetString(constant));
            }
        }

        #endregion

        #region Element

        /// <summary>
        /// Builds a new Element on each call from the current contents of the table, so two calls
        /// with the dictionary unchanged in between give separate objects with the same pairs. The
        /// method is internal, so only code in the same assembly can request the element form.
        /// </summary>
        internal Element GetElement()
        {
            // A fresh bag per call means an Element returned earlier is not affected by later
            // changes to the dictionary.
            PropertyBag bag = new PropertyBag();
            // Dictionary enumeration order is not part of its contract, so the bag's insertion
            // order should not be relied on. Changing the dictionary through LocalizedStrings
            // while this loop runs throws InvalidOperationException.
            foreach (KeyValuePair<string, string> pair in _strings)
            {
                // Dictionary keys are unique, and the bag starts empty, so this loop never offers
                // the bag the same key twice. Keys and values are copied exactly as stored.
                bag.Add(pair.Key, pair.Value);
            }

            // Pairs the bag with the element name constant, so the element carries both its name
            // and every string currently in the table.
            return new Element(ELEMENTLOCALIZEDDICTIONARY, bag);
        }

        #endregion
    }
}
