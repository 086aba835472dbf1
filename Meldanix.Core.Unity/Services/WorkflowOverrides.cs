/*
 * Starts a privilege-check override only when the session cache holds a positive nested override
 * count. It returns the override's disposable, or null when no override is started.
 */
using Meldanix.Core.Unity.Modules;

namespace Meldanix.Core.Unity.Services
{
	/// <summary>
	/// Abstraction around helpers for supporting workflow group overrides.
	/// </summary>
	internal static class WorkflowOverrides
	{
        internal static System.IDisposable MaybeOverrideDocumentTypePrivilege(
            Session session,
            DocumentPrivilege privilege)
        {
            int count = 0;
            session.Cache.TryGetItem(StateData.OverrideDocumentTypePrivilegeNestedCountCacheKey, out count);

            // Returning null lets callers wrap the result in a using block either way, because
            // using skips disposal of a null resource.
            if (count <= 0) { return null; }

            return session.Security.OverrideDocumentTypePrivilegeChecks(privilege);
        }

        internal static System.IDisposable MaybeOverrideFolderTypePrivilege(
            Session session,
            Meldanix.Foldering.FolderPrivilege privilege)
        {
            int count = 0;
            // Reads the same cache key as the document type method, so one count governs both
            // overrides.
            session.Cache.TryGetItem(StateData.OverrideDocumentTypePrivilegeNestedCountCacheKey, out count);

            if (count <= 0) { return null; }

            return session.Security.OverrideFolderTypePrivilegeChecks(privilege);
        }
	}
}
