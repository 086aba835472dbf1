namespace Meldanix.Applications.Sharepoint.Services.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Meldanix.Applications.Sharepoint.Services.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string STR_RC_AD_HOC_ARCHIVE {
            get {
                return ResourceManager.GetString("STR_RC_AD_HOC_ARCHIVE", resourceCulture);
            }
        }

        internal static string STR_RC_AD_HOC_ARCHIVE_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_AD_HOC_ARCHIVE_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_AD_HOC_DISABLED {
            get {
                return ResourceManager.GetString("STR_RC_AD_HOC_DISABLED", resourceCulture);
            }
        }

        internal static string STR_RC_AD_HOC_SCANNING_NOT_LICENSED {
            get {
                return ResourceManager.GetString("STR_RC_AD_HOC_SCANNING_NOT_LICENSED", resourceCulture);
            }
        }

        internal static string STR_RC_ADD_KEYWORD_INSTRUCTIONS {
            get {
                return ResourceManager.GetString("STR_RC_ADD_KEYWORD_INSTRUCTIONS", resourceCulture);
            }
        }

        internal static string STR_RC_ADD_RULE {
            get {
                return ResourceManager.GetString("STR_RC_ADD_RULE", resourceCulture);
            }
        }

        internal static string STR_RC_ADD_TO_SEARCH {
            get {
                return ResourceManager.GetString("STR_RC_ADD_TO_SEARCH", resourceCulture);
            }
        }

        internal static string STR_RC_ADD_TO_SEARCH_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_ADD_TO_SEARCH_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_ALL_APPLICATIONS {
            get {
                return ResourceManager.GetString("STR_RC_ALL_APPLICATIONS", resourceCulture);
            }
        }

        internal static string STR_RC_AND {
            get {
                return ResourceManager.GetString("STR_RC_AND", resourceCulture);
            }
        }

        internal static string STR_RC_ARCHIVE {
            get {
                return ResourceManager.GetString("STR_RC_ARCHIVE", resourceCulture);
            }
        }

        internal static string STR_RC_ARCHIVE_ALL_REVISIONS {
            get {
                return ResourceManager.GetString("STR_RC_ARCHIVE_ALL_REVISIONS", resourceCulture);
            }
        }

        internal static string STR_RC_ARCHIVE_ALL_REVISIONS_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_ARCHIVE_ALL_REVISIONS_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_ARCHIVE_CHUNK_SIZE_KB {
            get {
                return ResourceManager.GetString("STR_RC_ARCHIVE_CHUNK_SIZE_KB", resourceCulture);
            }
        }

        internal static string STR_RC_ARCHIVE_FAILURE_INVALID_KEYWORD_DATA {
            get {
                return ResourceManager.GetString("STR_RC_ARCHIVE_FAILURE_INVALID_KEYWORD_DATA", resourceCulture);
            }
        }

        internal static string STR_RC_ARCHIVE_MAX_SIZE_KB {
            get {
                return ResourceManager.GetString("STR_RC_ARCHIVE_MAX_SIZE_KB", resourceCulture);
            }
        }

        internal static string STR_RC_ARCHIVE_SERVICES {
            get {
                return ResourceManager.GetString("STR_RC_ARCHIVE_SERVICES", resourceCulture);
            }
        }

        internal static string STR_RC_ARCHIVE_SERVICES_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_ARCHIVE_SERVICES_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_ARCHIVE_SERVICES_NOT_LICENSED {
            get {
                return ResourceManager.GetString("STR_RC_ARCHIVE_SERVICES_NOT_LICENSED", resourceCulture);
            }
        }

        internal static string STR_RC_ARCHIVED_SUCCEEDED {
            get {
                return ResourceManager.GetString("STR_RC_ARCHIVED_SUCCEEDED", resourceCulture);
            }
        }

        internal static string STR_RC_BATCH_PROCESS {
            get {
                return ResourceManager.GetString("STR_RC_BATCH_PROCESS", resourceCulture);
            }
        }

        internal static string STR_RC_BATCH_PROCESS_GALLERY {
            get {
                return ResourceManager.GetString("STR_RC_BATCH_PROCESS_GALLERY", resourceCulture);
            }
        }

        internal static string STR_RC_BATCH_PROCESSING_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_BATCH_PROCESSING_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_BLAQ_COLUMN_PICKER_DEFINITION {
            get {
                return ResourceManager.GetString("STR_RC_BLAQ_COLUMN_PICKER_DEFINITION", resourceCulture);
            }
        }

        internal static string STR_RC_BLAQ_PROC_ENABLED_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_BLAQ_PROC_ENABLED_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_CLICK_ICON_HELP {
            get {
                return ResourceManager.GetString("STR_RC_CLICK_ICON_HELP", resourceCulture);
            }
        }

        internal static string STR_RC_CLICK_ICON_TO_VIEW_LIST {
            get {
                return ResourceManager.GetString("STR_RC_CLICK_ICON_TO_VIEW_LIST", resourceCulture);
            }
        }

        internal static string STR_RC_CONFIG_ENABLED_DEFINITION {
            get {
                return ResourceManager.GetString("STR_RC_CONFIG_ENABLED_DEFINITION", resourceCulture);
            }
        }

        internal static string STR_RC_CONFIGURATION_DISABLED {
            get {
                return ResourceManager.GetString("STR_RC_CONFIGURATION_DISABLED", resourceCulture);
            }
        }

        internal static string STR_RC_CONFIRM_DELETE_CONFIGURATION {
            get {
                return ResourceManager.GetString("STR_RC_CONFIRM_DELETE_CONFIGURATION", resourceCulture);
            }
        }

        internal static string STR_RC_CONTENT_CONNECTOR_NOT_LICENSED {
            get {
                return ResourceManager.GetString("STR_RC_CONTENT_CONNECTOR_NOT_LICENSED", resourceCulture);
            }
        }

        internal static string STR_RC_CONTENT_TYPE_MAPPINGS {
            get {
                return ResourceManager.GetString("STR_RC_CONTENT_TYPE_MAPPINGS", resourceCulture);
            }
        }

        internal static string STR_RC_CONTENT_TYPE_MAPPINGS_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_CONTENT_TYPE_MAPPINGS_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_CONTENT_TYPE_NOT_CONFIGURED {
            get {
                return ResourceManager.GetString("STR_RC_CONTENT_TYPE_NOT_CONFIGURED", resourceCulture);
            }
        }

        internal static string STR_RC_CREATE_FOLDER {
            get {
                return ResourceManager.GetString("STR_RC_CREATE_FOLDER", resourceCulture);
            }
        }

        internal static string STR_RC_CREATE_FOLDER_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_CREATE_FOLDER_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_CREATE_LIST_ITEM {
            get {
                return ResourceManager.GetString("STR_RC_CREATE_LIST_ITEM", resourceCulture);
            }
        }

        internal static string STR_RC_CREATE_LIST_ITEM_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_CREATE_LIST_ITEM_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_CREATED {
            get {
                return ResourceManager.GetString("STR_RC_CREATED", resourceCulture);
            }
        }

        internal static string STR_RC_DAYS_LABEL {
            get {
                return ResourceManager.GetString("STR_RC_DAYS_LABEL", resourceCulture);
            }
        }

        internal static string STR_RC_DEBUG_TIMER_MODE {
            get {
                return ResourceManager.GetString("STR_RC_DEBUG_TIMER_MODE", resourceCulture);
            }
        }

        internal static string STR_RC_DELETE {
            get {
                return ResourceManager.GetString("STR_RC_DELETE", resourceCulture);
            }
        }

        internal static string STR_RC_DELETE_PROCESS_CONFIG {
            get {
                return ResourceManager.GetString("STR_RC_DELETE_PROCESS_CONFIG", resourceCulture);
            }
        }

        internal static string STR_RC_DELETE_RULE {
            get {
                return ResourceManager.GetString("STR_RC_DELETE_RULE", resourceCulture);
            }
        }

        internal static string STR_RC_DEPENDENCIES {
            get {
                return ResourceManager.GetString("STR_RC_DEPENDENCIES", resourceCulture);
            }
        }

        internal static string STR_RC_DOCUMENT_STREAMING {
            get {
                return ResourceManager.GetString("STR_RC_DOCUMENT_STREAMING", resourceCulture);
            }
        }

        internal static string STR_RC_DOCUMENT_STREAMING_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_DOCUMENT_STREAMING_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_ENABLE_AD_HOC_ARCHIVE {
            get {
                return ResourceManager.GetString("STR_RC_ENABLE_AD_HOC_ARCHIVE", resourceCulture);
            }
        }

        internal static string STR_RC_ENABLE_ON_CHECK_IN_ARCHIVE {
            get {
                return ResourceManager.GetString("STR_RC_ENABLE_ON_CHECK_IN_ARCHIVE", resourceCulture);
            }
        }

        internal static string STR_RC_ENABLE_SCHEDULED_ARCHIVE {
            get {
                return ResourceManager.GetString("STR_RC_ENABLE_SCHEDULED_ARCHIVE", resourceCulture);
            }
        }

        internal static string STR_RC_ENABLED {
            get {
                return ResourceManager.GetString("STR_RC_ENABLED", resourceCulture);
            }
        }

        internal static string STR_RC_EVENT_DRIVEN_DISABLED {
            get {
                return ResourceManager.GetString("STR_RC_EVENT_DRIVEN_DISABLED", resourceCulture);
            }
        }

        internal static string STR_RC_EVENT_SINK {
            get {
                return ResourceManager.GetString("STR_RC_EVENT_SINK", resourceCulture);
            }
        }

        internal static string STR_RC_EVENT_SINK_ASSEMBLY {
            get {
                return ResourceManager.GetString("STR_RC_EVENT_SINK_ASSEMBLY", resourceCulture);
            }
        }

        internal static string STR_RC_EVENT_SINK_CLASS {
            get {
                return ResourceManager.GetString("STR_RC_EVENT_SINK_CLASS", resourceCulture);
            }
        }

        internal static string STR_RC_EVENT_SINK_DATA {
            get {
                return ResourceManager.GetString("STR_RC_EVENT_SINK_DATA", resourceCulture);
            }
        }

        internal static string STR_RC_EVENT_SINK_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_EVENT_SINK_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_FOLDER_SEARCH {
            get {
                return ResourceManager.GetString("STR_RC_FOLDER_SEARCH", resourceCulture);
            }
        }

        internal static string STR_RC_FOLDER_SEARCH_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_FOLDER_SEARCH_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_GENERAL_SETTINGS {
            get {
                return ResourceManager.GetString("STR_RC_GENERAL_SETTINGS", resourceCulture);
            }
        }

        internal static string STR_RC_GENERAL_SETTINGS_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_GENERAL_SETTINGS_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_HAS_DEPENDENCIES {
            get {
                return ResourceManager.GetString("STR_RC_HAS_DEPENDENCIES", resourceCulture);
            }
        }

        internal static string STR_RC_HAS_DEPENDENCIES_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_HAS_DEPENDENCIES_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_INSUFICIANT_APPPPOOL_PRIVLIDGES {
            get {
                return ResourceManager.GetString("STR_RC_INSUFICIANT_APPPPOOL_PRIVLIDGES", resourceCulture);
            }
        }

        internal static string STR_RC_INTERACTIVE {
            get {
                return ResourceManager.GetString("STR_RC_INTERACTIVE", resourceCulture);
            }
        }

        internal static string STR_RC_INVALID_ACTION_TYPE {
            get {
                return ResourceManager.GetString("STR_RC_INVALID_ACTION_TYPE", resourceCulture);
            }
        }

        internal static string STR_RC_INVALID_KEYWORD_LENGTH_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_INVALID_KEYWORD_LENGTH_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_IS_EQUAL_TO_LABEL {
            get {
                return ResourceManager.GetString("STR_RC_IS_EQUAL_TO_LABEL", resourceCulture);
            }
        }

        internal static string STR_RC_KEEP_ALIVE_TIMER_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_KEEP_ALIVE_TIMER_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_KEEP_ALIVE_TIMER_TITLE {
            get {
                return ResourceManager.GetString("STR_RC_KEEP_ALIVE_TIMER_TITLE", resourceCulture);
            }
        }

        internal static string STR_RC_KEYWORD_MAPPINGS {
            get {
                return ResourceManager.GetString("STR_RC_KEYWORD_MAPPINGS", resourceCulture);
            }
        }

        internal static string STR_RC_LAST_RUN_TIME_LABEL {
            get {
                return ResourceManager.GetString("STR_RC_LAST_RUN_TIME_LABEL", resourceCulture);
            }
        }

        internal static string STR_RC_MANAGE_CONTENT_TYPE_DISABLED {
            get {
                return ResourceManager.GetString("STR_RC_MANAGE_CONTENT_TYPE_DISABLED", resourceCulture);
            }
        }

        internal static string STR_RC_MAP_COLUMNS_TO_KEYWORDS {
            get {
                return ResourceManager.GetString("STR_RC_MAP_COLUMNS_TO_KEYWORDS", resourceCulture);
            }
        }

        internal static string STR_RC_MAPPING_ALERT {
            get {
                return ResourceManager.GetString("STR_RC_MAPPING_ALERT", resourceCulture);
            }
        }

        internal static string STR_RC_MAPPING_ERROR_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_MAPPING_ERROR_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_MAPPING_INHERITED {
            get {
                return ResourceManager.GetString("STR_RC_MAPPING_INHERITED", resourceCulture);
            }
        }

        internal static string STR_RC_MAPPING_INHERITED_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_MAPPING_INHERITED_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_MAPPING_PAGE_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_MAPPING_PAGE_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_MAPPING_WARN_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_MAPPING_WARN_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_MODE_LABEL {
            get {
                return ResourceManager.GetString("STR_RC_MODE_LABEL", resourceCulture);
            }
        }

        internal static string STR_RC_MODIFIED {
            get {
                return ResourceManager.GetString("STR_RC_MODIFIED", resourceCulture);
            }
        }

        internal static string STR_RC_MONTHS_LABEL {
            get {
                return ResourceManager.GetString("STR_RC_MONTHS_LABEL", resourceCulture);
            }
        }

        internal static string STR_RC_NOT_CONFIGURED {
            get {
                return ResourceManager.GetString("STR_RC_NOT_CONFIGURED", resourceCulture);
            }
        }

        internal static string STR_RC_NOTREVISION {
            get {
                return ResourceManager.GetString("STR_RC_NOTREVISION", resourceCulture);
            }
        }

        internal static string STR_RC_ON_CHECK_IN_ARCHIVE {
            get {
                return ResourceManager.GetString("STR_RC_ON_CHECK_IN_ARCHIVE", resourceCulture);
            }
        }

        internal static string STR_RC_ON_CHECK_IN_ARCHIVE_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_ON_CHECK_IN_ARCHIVE_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_ON_CHECK_IN_ARCHIVE_INHERITED_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_ON_CHECK_IN_ARCHIVE_INHERITED_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_ONBASE_CONFIGURATION {
            get {
                return ResourceManager.GetString("STR_RC_ONBASE_CONFIGURATION", resourceCulture);
            }
        }

        internal static string STR_RC_ONBASE_DOCUMENT_IMPORT {
            get {
                return ResourceManager.GetString("STR_RC_ONBASE_DOCUMENT_IMPORT", resourceCulture);
            }
        }

        internal static string STR_RC_ONBASE_KEYWORD_TYPES {
            get {
                return ResourceManager.GetString("STR_RC_ONBASE_KEYWORD_TYPES", resourceCulture);
            }
        }

        internal static string STR_RC_ONBASE_URL {
            get {
                return ResourceManager.GetString("STR_RC_ONBASE_URL", resourceCulture);
            }
        }

        internal static string STR_RC_ONBASE_URL_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_ONBASE_URL_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_ONBASE_URL_NOT_CONFIGURED {
            get {
                return ResourceManager.GetString("STR_RC_ONBASE_URL_NOT_CONFIGURED", resourceCulture);
            }
        }

        internal static string STR_RC_ONBASE_URL_REQUIRED {
            get {
                return ResourceManager.GetString("STR_RC_ONBASE_URL_REQUIRED", resourceCulture);
            }
        }

        internal static string STR_RC_OR {
            get {
                return ResourceManager.GetString("STR_RC_OR", resourceCulture);
            }
        }

        internal static string STR_RC_PLEASE_WAIT {
            get {
                return ResourceManager.GetString("STR_RC_PLEASE_WAIT", resourceCulture);
            }
        }

        internal static string STR_RC_PROCESS_CONFIGURED {
            get {
                return ResourceManager.GetString("STR_RC_PROCESS_CONFIGURED", resourceCulture);
            }
        }

        internal static string STR_RC_PROCESS_ID_NOT_SPECIFIED {
            get {
                return ResourceManager.GetString("STR_RC_PROCESS_ID_NOT_SPECIFIED", resourceCulture);
            }
        }

        internal static string STR_RC_PRODUCTION_TIMER_MODE {
            get {
                return ResourceManager.GetString("STR_RC_PRODUCTION_TIMER_MODE", resourceCulture);
            }
        }

        internal static string STR_RC_REMOVE_FILES_FROM_SHAREPOINT {
            get {
                return ResourceManager.GetString("STR_RC_REMOVE_FILES_FROM_SHAREPOINT", resourceCulture);
            }
        }

        internal static string STR_RC_REMOVE_FILES_FROM_SP_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_REMOVE_FILES_FROM_SP_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_RULE_CONNECTOR_LABEL {
            get {
                return ResourceManager.GetString("STR_RC_RULE_CONNECTOR_LABEL", resourceCulture);
            }
        }

        internal static string STR_RC_RULES {
            get {
                return ResourceManager.GetString("STR_RC_RULES", resourceCulture);
            }
        }

        internal static string STR_RC_RULES_ARCHIVE_SERVICES_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_RULES_ARCHIVE_SERVICES_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_RULES_BLAQ_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_RULES_BLAQ_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_RULES_FAILED {
            get {
                return ResourceManager.GetString("STR_RC_RULES_FAILED", resourceCulture);
            }
        }

        internal static string STR_RC_RULES_LABEL {
            get {
                return ResourceManager.GetString("STR_RC_RULES_LABEL", resourceCulture);
            }
        }

        internal static string STR_RC_RUN_TIME_INTERVAL {
            get {
                return ResourceManager.GetString("STR_RC_RUN_TIME_INTERVAL", resourceCulture);
            }
        }

        internal static string STR_RC_SAVE_CHANGES_PROMPT {
            get {
                return ResourceManager.GetString("STR_RC_SAVE_CHANGES_PROMPT", resourceCulture);
            }
        }

        internal static string STR_RC_SAVE_ERROR_DOC_TYPE_REQUIRED {
            get {
                return ResourceManager.GetString("STR_RC_SAVE_ERROR_DOC_TYPE_REQUIRED", resourceCulture);
            }
        }

        internal static string STR_RC_SAVE_ERROR_REAQUIRED_KEYWORDS {
            get {
                return ResourceManager.GetString("STR_RC_SAVE_ERROR_REAQUIRED_KEYWORDS", resourceCulture);
            }
        }

        internal static string STR_RC_SCHEDULED_ARCHIVE {
            get {
                return ResourceManager.GetString("STR_RC_SCHEDULED_ARCHIVE", resourceCulture);
            }
        }

        internal static string STR_RC_SCHEDULED_ARCHIVE_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_SCHEDULED_ARCHIVE_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_SCHEDULED_ARCHIVE_PERMISSION_ERROR {
            get {
                return ResourceManager.GetString("STR_RC_SCHEDULED_ARCHIVE_PERMISSION_ERROR", resourceCulture);
            }
        }

        internal static string STR_RC_SELECT_ROOT_FOLDER {
            get {
                return ResourceManager.GetString("STR_RC_SELECT_ROOT_FOLDER", resourceCulture);
            }
        }

        internal static string STR_RC_SELECT_ROOT_FOLDER_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_SELECT_ROOT_FOLDER_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_SHOW_APPLICATION_LABEL {
            get {
                return ResourceManager.GetString("STR_RC_SHOW_APPLICATION_LABEL", resourceCulture);
            }
        }

        internal static string STR_RC_SHOW_HIDDEN_SP_FIELDS {
            get {
                return ResourceManager.GetString("STR_RC_SHOW_HIDDEN_SP_FIELDS", resourceCulture);
            }
        }

        internal static string STR_RC_SHOW_WORKFLOW_IN_VIEWER {
            get {
                return ResourceManager.GetString("STR_RC_SHOW_WORKFLOW_IN_VIEWER", resourceCulture);
            }
        }

        internal static string STR_RC_SHOW_WORKFLOW_IN_VIEWER_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_SHOW_WORKFLOW_IN_VIEWER_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_SILENT {
            get {
                return ResourceManager.GetString("STR_RC_SILENT", resourceCulture);
            }
        }

        internal static string STR_RC_SP_COLUMN_TYPES {
            get {
                return ResourceManager.GetString("STR_RC_SP_COLUMN_TYPES", resourceCulture);
            }
        }

        internal static string STR_RC_SPECIFY_DOC_TYPE_FOR_CONTENT_TYPE {
            get {
                return ResourceManager.GetString("STR_RC_SPECIFY_DOC_TYPE_FOR_CONTENT_TYPE", resourceCulture);
            }
        }

        internal static string STR_RC_SSO_NOT_LICENSED_DESCRIPTION {
            get {
                return ResourceManager.GetString("STR_RC_SSO_NOT_LICENSED_DESCRIPTION", resourceCulture);
            }
        }

        internal static string STR_RC_TIME_ELAPSED_SINCE_LABEL {
            get {
                return ResourceManager.GetString("STR_RC_TIME_ELAPSED_SINCE_LABEL", resourceCulture);
            }
        }

        internal static string STR_RC_TIME_SPAN_LABEL {
            get {
                return ResourceManager.GetString("STR_RC_TIME_SPAN_LABEL", resourceCulture);
            }
        }

        internal static string STR_RC_UNKNOWN {
            get {
                return ResourceManager.GetString("STR_RC_UNKNOWN", resourceCulture);
            }
        }

        internal static string STR_RC_YEAR {
            get {
                return ResourceManager.GetString("STR_RC_YEAR", resourceCulture);
            }
        }

        internal static string STR_RC_YEARS_LABEL {
            get {
                return ResourceManager.GetString("STR_RC_YEARS_LABEL", resourceCulture);
            }
        }
    }
}
