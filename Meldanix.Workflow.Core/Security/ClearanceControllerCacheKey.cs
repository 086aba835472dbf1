using Meldanix.Core;

namespace Meldanix.Workflow.Core.Security
{
    /// <summary>
    /// The session cache entry in which WorkflowSecurityClearanceController keeps a session's
    /// clearance map and acceptance threshold.
    /// </summary>
    internal static class ClearanceControllerCacheKey
    {
        internal const CacheKey ControllerCacheKey = CacheKey.WorkflowSecurityClearances;
    }
}
