namespace Meldanix.Integrations.LOBBroker.Common.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        ///<summary>
        ///  Returns the cached ResourceManager instance used by this class.
        ///</summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Meldanix.Integrations.LOBBroker.Common.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        ///<summary>
        ///  Overrides the current thread's CurrentUICulture property for all
        ///  resource lookups using this strongly typed resource class.
        ///</summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string STR_LOBBR_CACHE_STILL_LOADING {
            get {
                return ResourceManager.GetString("STR_LOBBR_CACHE_STILL_LOADING", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_BAD_CONFIG_VALUE {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_BAD_CONFIG_VALUE", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_CACHE_DEFINITION_DUP {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_CACHE_DEFINITION_DUP", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_CACHE_INTERNAL_1 {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_CACHE_INTERNAL_1", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_DLLPATH_NOT_FOUND {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_DLLPATH_NOT_FOUND", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_EMPTY_INPUT_REQUEST {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_EMPTY_INPUT_REQUEST", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_ERP_GLACCDATA_SEG_NOT_FOUND {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_ERP_GLACCDATA_SEG_NOT_FOUND", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_GLACCOUNT_DATA_DUP {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_GLACCOUNT_DATA_DUP", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_GLACCOUNT_SEG_DEF_DUP {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_GLACCOUNT_SEG_DEF_DUP", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_GLCACHE_OP_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_GLCACHE_OP_NOT_SUPPORTED", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_IN_MAPPING {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_IN_MAPPING", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_INTERNAL_PROXY_OP {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_INTERNAL_PROXY_OP", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_INVALID_COMPANYID {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_INVALID_COMPANYID", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_INVALID_CURRENCYCODE {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_INVALID_CURRENCYCODE", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_INVALID_DATASOURCE {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_INVALID_DATASOURCE", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_INVALID_OPERATION {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_INVALID_OPERATION", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_INVALID_PROCESSLEVEL {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_INVALID_PROCESSLEVEL", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_INVALID_SEARCH_REQUEST {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_INVALID_SEARCH_REQUEST", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_INVALID_SEARCH_STRING {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_INVALID_SEARCH_STRING", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_INVALID_TERMSCODE {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_INVALID_TERMSCODE", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_INVALID_VENDORMASTER_RESPONSE {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_INVALID_VENDORMASTER_RESPONSE", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_KEY_REQUIRED {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_KEY_REQUIRED", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_LOADING_CONFIG_SECTION {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_LOADING_CONFIG_SECTION", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_LOGGING_ACTIVITY {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_LOGGING_ACTIVITY", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_MESSAGE_RESPONSE {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_MESSAGE_RESPONSE", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_MISSING_DLLDEPENDENCY {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_MISSING_DLLDEPENDENCY", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_MISSING_ENTRYPOINT {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_MISSING_ENTRYPOINT", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_MORE_SEARCH_CHARS {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_MORE_SEARCH_CHARS", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_NO_ACCOUNT_CATEGORIES {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_NO_ACCOUNT_CATEGORIES", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_NO_CURRENCY_CODES {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_NO_CURRENCY_CODES", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_NO_GL {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_NO_GL", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_NO_OPEN_PO {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_NO_OPEN_PO", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_NO_PO_HEADER {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_NO_PO_HEADER", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_NO_PO_LINES {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_NO_PO_LINES", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_NO_PROCESSLEVEL {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_NO_PROCESSLEVEL", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_NO_PROXYOP {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_NO_PROXYOP", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_NO_TERMSLIST {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_NO_TERMSLIST", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_NO_VENDORS_FROM_OPERATION {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_NO_VENDORS_FROM_OPERATION", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_NOT_IMPLEMENTED {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_NOT_IMPLEMENTED", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_NOT_INITIALIZED {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_NOT_INITIALIZED", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_NOT_SUPPORTED", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_PARAMNAME_NOTSTRING {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_PARAMNAME_NOTSTRING", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_RE_INITIALIZE {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_RE_INITIALIZE", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_REQUIRED_PARAMETERS_MISSING {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_REQUIRED_PARAMETERS_MISSING", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_SEARCH_BEYOND_SUPPORTED_LEVELS {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_SEARCH_BEYOND_SUPPORTED_LEVELS", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_SEGMENT_NOT_FOUND {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_SEGMENT_NOT_FOUND", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_UNDEFINED_DATASOURCE {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_UNDEFINED_DATASOURCE", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_UNKNOWN_COMPANYID {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_UNKNOWN_COMPANYID", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_UNKNOWN_DATASOURCE {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_UNKNOWN_DATASOURCE", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_UNKNOWN_GLACCOUNT_SEG_DEF_NUM {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_UNKNOWN_GLACCOUNT_SEG_DEF_NUM", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_UNKNOWN_GLACCOUNT_SEGMENT_ID {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_UNKNOWN_GLACCOUNT_SEGMENT_ID", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_UNKNOWN_OPERATION {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_UNKNOWN_OPERATION", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_UNKNOWN_OPERATION_IN_SEQUENCE {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_UNKNOWN_OPERATION_IN_SEQUENCE", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_UNKNOWN_PARAMNAME {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_UNKNOWN_PARAMNAME", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_UNKNOWN_VENDORMASTERKEYLOOKUPOP {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_UNKNOWN_VENDORMASTERKEYLOOKUPOP", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_WITH_INARGUMENT {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_WITH_INARGUMENT", resourceCulture);
            }
        }

        internal static string STR_LOBBR_ERROR_WITH_OUTARGUMENT {
            get {
                return ResourceManager.GetString("STR_LOBBR_ERROR_WITH_OUTARGUMENT", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOG_MULTIPLE_VENDORS_FROM_OPERATION {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOG_MULTIPLE_VENDORS_FROM_OPERATION", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOG_NO_VENDORS_FROM_OPERATION {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOG_NO_VENDORS_FROM_OPERATION", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_ADDON_OPERATION {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_ADDON_OPERATION", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_APINVCOUNT_LOOKUP {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_APINVCOUNT_LOOKUP", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_ERR_OPERATION_RESULT {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_ERR_OPERATION_RESULT", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_GENERAL_LIST_QUERY {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_GENERAL_LIST_QUERY", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_GL_ACCT_LOOKUP {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_GL_ACCT_LOOKUP", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_GL_DATA_LOOKUP {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_GL_DATA_LOOKUP", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_GLACCTCAT_LOOKUP {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_GLACCTCAT_LOOKUP", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_INV_POST_NONPO {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_INV_POST_NONPO", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_INV_POST_PO {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_INV_POST_PO", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_OPER_LOG_EXCEPTION {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_OPER_LOG_EXCEPTION", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_OPERATION_EXCEPTION {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_OPERATION_EXCEPTION", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_PO_BUYER_LOOKUP {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_PO_BUYER_LOOKUP", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_PO_HEADER_LOOKUP {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_PO_HEADER_LOOKUP", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_PO_LINES_LOOKUP {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_PO_LINES_LOOKUP", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_PO_LOOKUP {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_PO_LOOKUP", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_VEND_FUZZY_LOOKUP {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_VEND_FUZZY_LOOKUP", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_VEND_LOOKUP_BY_ADDR {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_ADDR", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_VEND_LOOKUP_BY_BANKACCT {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_BANKACCT", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_VEND_LOOKUP_BY_ID {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_ID", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_VEND_LOOKUP_BY_NAME {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_NAME", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_VEND_LOOKUP_BY_PHONE {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_PHONE", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_VEND_LOOKUP_BY_PO {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_PO", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_VEND_LOOKUP_BY_TAXID {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_TAXID", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_VEND_LOOKUP_BY_VATID {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_VATID", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_VEND_LOOKUP_BY_WEBSITE {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_WEBSITE", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_VEND_LOOKUP_BY_ZIP {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_ZIP", resourceCulture);
            }
        }

        internal static string STR_LOBBR_LOGX_VENDOR_NAME_LOOKUP {
            get {
                return ResourceManager.GetString("STR_LOBBR_LOGX_VENDOR_NAME_LOOKUP", resourceCulture);
            }
        }
    }
}
