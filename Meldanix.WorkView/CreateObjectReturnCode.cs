namespace Meldanix.WorkView
{
    public enum CreateObjectReturnCode
    {
        /// <summary>
        /// Success is 1, and the codes after it count up from 2 to 5; a zero value is not a named
        /// result.
        /// </summary>
        Success = 1,
        InsufficientRights,
        ScriptCancelled,
        InvalidType,
        StoreAttributeError,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        RC_ERROR = 6,
        RC_INSUFFICIENTRIGHTS = 7,
        RC_OK = 8,
        RC_ONCREATE_CANCELLED = 9,
        RC_STOREATTRIBUTEFAILED = 10,
    }
}
