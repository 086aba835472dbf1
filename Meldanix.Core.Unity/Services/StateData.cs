namespace Meldanix.Core.Unity.Services
{
    /// <summary>
    /// The session cache keys of the state the Unity API services share across calls.
    /// </summary>
    internal static class StateData
    {
        /// <summary>
        /// How many workflow group overrides of document and folder type privileges are in force
        /// for the session (an int); none while it is unset.
        /// </summary>
        internal const CacheKey OverrideDocumentTypePrivilegeNestedCountCacheKey = CacheKey.DocumentTypePrivilegeOverrideCacheKey;
    }
}
