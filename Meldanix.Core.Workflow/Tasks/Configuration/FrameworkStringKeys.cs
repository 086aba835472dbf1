/*
 * Holds resource-string keys as constants, each value being its constant's name with an STR_
 * prefix, so callers use a compile-time name instead of a repeated literal.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    /// <summary>
    /// Keys of this part's resource strings that the accounts payable tasks pass to Strings.GetString.
    /// </summary>
    internal static class FrameworkStringKeys
    {
        /// <summary>
        /// The approval action type key is followed by two choice keys, one for approve and one for
        /// reject.
        /// </summary>
        public const string RC_AP_APPROVAL_ACTION_TYPE = "STR_RC_AP_APPROVAL_ACTION_TYPE";
        public const string RC_AP_APPROVAL_ACTION_TYPE_APPROVE = "STR_RC_AP_APPROVAL_ACTION_TYPE_APPROVE";
        public const string RC_AP_APPROVAL_ACTION_TYPE_REJECT = "STR_RC_AP_APPROVAL_ACTION_TYPE_REJECT";
        public const string RC_AP_COMMENT_PROP_NAME = "STR_RC_AP_COMMENT_PROP_NAME";
        public const string RC_AP_NOTIFY_APPROVE_REJECT = "STR_RC_AP_NOTIFY_APPROVE_REJECT";
        public const string RC_AP_NOTIFY_COMMENT = "STR_RC_AP_NOTIFY_COMMENT";
        public const string RC_AP_REASON_PROP_NAME = "STR_RC_AP_REASON_PROP_NAME";
        public const string RC_AP_SERVICE_ENDPOINT = "STR_RC_AP_SERVICE_ENDPOINT";
        /// <summary>
        /// Each setting key with a _VAL_ERR twin has a separate key for its validation error text;
        /// the endpoint and all three identity provider settings follow this pairing.
        /// </summary>
        public const string RC_AP_SERVICE_ENDPOINT_VAL_ERR = "STR_RC_AP_SERVICE_ENDPOINT_VAL_ERR";
        public const string RC_AP_SERVICE_IDP_CLIENT_ID = "STR_RC_AP_SERVICE_IDP_CLIENT_ID";
        public const string RC_AP_SERVICE_IDP_CLIENT_ID_VAL_ERR = "STR_RC_AP_SERVICE_IDP_CLIENT_ID_VAL_ERR";
        public const string RC_AP_SERVICE_IDP_ISSUER = "STR_RC_AP_SERVICE_IDP_ISSUER";
        public const string RC_AP_SERVICE_IDP_ISSUER_VAL_ERR = "STR_RC_AP_SERVICE_IDP_ISSUER_VAL_ERR";
        public const string RC_AP_SERVICE_IDP_TENANT = "STR_RC_AP_SERVICE_IDP_TENANT";
        public const string RC_AP_SERVICE_IDP_TENANT_VAL_ERR = "STR_RC_AP_SERVICE_IDP_TENANT_VAL_ERR";
        public const string RC_AP_UNKNOWN = "STR_RC_AP_UNKNOWN";
        public const string RC_AP_USER_PROP_NAME = "STR_RC_AP_USER_PROP_NAME";
        /// <summary>
        /// Of the three property-name keys, only the user one has an error twin.
        /// </summary>
        public const string RC_AP_USER_PROP_NAME_VAL_ERR = "STR_RC_AP_USER_PROP_NAME_VAL_ERR";
    }
}
