/*
 * Assigns each error and log condition of the broker a fixed number from 101 to 174, each used
 * exactly once. Every value is written out, so moving a member keeps its number and a new member
 * must take an unused one. Most names match a key in Resources after its STR_LOBBR_ prefix, but
 * not all.
 */
namespace Meldanix.Integrations.LOBBroker
{
    /// <summary>
    /// Error code exceptions that are thrown.
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// The first code is 101, not the enum default 0, so no member equals default(ErrorCode).
        /// </summary>
        CACHE_STILL_LOADING = 101,
        ERROR_BAD_CONFIG_VALUE = 102,
        ERROR_CACHE_DEFINITION_DUP = 103,
        ERROR_CACHE_INTERNAL_1 = 104,
        ERROR_EMPTY_INPUT_REQUEST = 105,
        ERROR_ERP_GLACCOUNTDATA_SEGMENT_NOT_FOUND = 106,
        ERROR_GLACCOUNT_DATA_DUP = 107,
        ERROR_GLACCOUNT_SEGMENT_DEFINITION_DUP = 108,
        ERROR_GLCACHE_OP_NOT_SUPPORTED = 109,
        ERROR_IN_MAPPING = 110,
        ERROR_INTERNAL_PROXY_OP = 111,
        ERROR_INVALID_COMPANYID = 112,
        ERROR_INVALID_DATASOURCE = 113,
        ERROR_INVALID_OPERATION = 114,
        ERROR_INVALID_SEARCH_REQUEST = 115,
        ERROR_INVALID_SEARCH_STRING = 116,
        ERROR_INVALID_VENDORMASTER_RESPONSE = 117,
        ERROR_KEY_REQUIRED = 118,
        ERROR_MESSAGE_RESPONSE = 119,
        ERROR_MISSING_DLLDEPENDENCY = 120,
        ERROR_MISSING_ENTRYPOINT = 121,
        ERROR_MORE_SEARCH_CHARS = 122,
        ERROR_NO_PROXYOP = 123,
        ERROR_NO_VENDORS_FROM_OPERATION = 124,
        ERROR_NOT_INITIALIZED = 125,
        /// <summary>
        /// This error is thrown from the erp dll to return a message back to the user.
        /// </summary>
        ERROR_NOT_SUPPORTED = 126,
        ERROR_PARAMNAME_NOTSTRING = 127,
        ERROR_RE_INITIALIZE = 128,
        ERROR_SEARCH_BEYOND_SUPPORTED_LEVELS = 129,
        ERROR_SEGMENT_NOT_FOUND = 130,
        ERROR_UNDEFINED_DATASOURCE = 131,
        ERROR_UNKNOWN_COMPANYID = 132,
        ERROR_UNKNOWN_DATASOURCE = 133,
        /// <summary>
        /// Named differently from its Resources key, which uses SEG_DEF; the ERP GL data,
        /// segment-definition duplicate and vendor-master lookup members also differ from their
        /// keys.
        /// </summary>
        ERROR_UNKNOWN_GLACCOUNT_SEGMENT_DEFINITION_NUM = 134,
        ERROR_UNKNOWN_GLACCOUNT_SEGMENT_ID = 135,
        ERROR_UNKNOWN_OPERATION = 136,
        ERROR_UNKNOWN_OPERATION_IN_SEQUENCE = 137,
        ERROR_UNKNOWN_PARAMNAME = 138,
        ERROR_UNKNOWN_VENDORMASTERKEYLOOKUPOPERATION = 139,
        ERROR_WITH_INARGUMENT = 140,
        ERROR_WITH_OUTARGUMENT = 141,
        ERROR_DLLPATH_NOT_FOUND = 142,
        /// <summary>
        /// LOG_ members share this number range with the errors and match resource keys with a LOG
        /// prefix.
        /// </summary>
        LOG_MULTIPLE_VENDORS_FROM_OPERATION = 143,
        LOG_NO_VENDORS_FROM_OPERATION = 144,
        ERROR_INVALID_TERMSCODE = 145,
        ERROR_INVALID_CURRENCYCODE = 146,
        ERROR_INVALID_PROCESSLEVEL = 147,
        ERROR_LOADING_CONFIG_SECTION = 148,
        ERROR_LOGGING_ACTIVITY = 149,

        /// <summary>
        /// 150 is not skipped: it is given to ERROR_NO_ACCOUNT_CATEGORIES below.
        /// </summary>
        ERROR_REQUIRED_PARAMETERS_MISSING = 151,

        /// <summary>
        /// No string in Resources carries this name, as with the ERRC_ members and most codes from
        /// 160 up.
        /// </summary>
        ERROR_ERP_RETURN_MESSAGE = 152,
        ERROR_NO_ACCOUNT_CATEGORIES = 150,
        ERROR_NO_CURRENCY_CODES = 153,
        ERROR_NO_GL = 154,
        ERROR_NO_PO_LINES = 155,
        ERROR_NO_OPEN_PO = 156,
        ERROR_NO_PROCESSLEVEL = 157,
        ERROR_NO_TERMSLIST = 158,
        ERROR_NOT_IMPLEMENTED = 159,
        ERROR_OPERATION_RESULT = 160,
        ERROR_MISSING_ARGUMENT = 161,
        ERROR_NO_PO_HEADER = 162,
        ERROR_NO_INVOICES = 163,
        ERROR_RELAY_SERIALIZATION = 164,
        ERROR_NOT_VALIDCACHE = 165,
        ERROR_NULL_ARGUMENT = 166,
        ERRC_BASE_BAD_PARAM = 167,
        ERRC_BASE_EMPTY_ARGUMENT = 168,
        ERRC_BASE_GENERAL_ERROR = 169,
        ERRC_BASE_INIT_GENERAL_ERROR = 170,
        ERRC_BASE_INTERNAL_ERROR = 171,
        ERRC_EC_BROKER_BAD_OP = 172,
        ERRC_EC_BROKER_REINIT = 173,
        ERRC_EC_DATA_UNKNOWN = 174,
    }
}
