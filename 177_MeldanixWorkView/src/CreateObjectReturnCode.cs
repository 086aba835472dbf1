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
        StoreAttributeError
    }
}
