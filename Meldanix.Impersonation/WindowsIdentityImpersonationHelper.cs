using System;
using System.Security.Principal;

namespace Meldanix.Impersonation
{
    /// <summary>
    /// Holds the Windows identity of the thread that created it, so that work done later on
    /// another thread (a timer, a worker thread, an asynchronous callback) runs as that identity.
    /// </summary>
    public sealed class WindowsIdentityImpersonationHelper
    {
        private readonly WindowsIdentity _identity;

        private WindowsIdentityImpersonationHelper(WindowsIdentity identity)
        {
            _identity = identity;
        }

        /// <summary>
        /// Captures the identity the current thread runs as (its impersonation token, if any,
        /// else the process's).
        /// </summary>
        public static WindowsIdentityImpersonationHelper Create()
        {
            return new WindowsIdentityImpersonationHelper(WindowsIdentity.GetCurrent());
        }

        /// <summary>
        /// Holds the given identity (the workflow core's runs under a saved thread principal).
        /// </summary>
        public static WindowsIdentityImpersonationHelper Create(WindowsIdentity identity)
        {
            return new WindowsIdentityImpersonationHelper(identity);
        }

        /// <summary>
        /// Runs the current thread as the captured identity until the result is disposed.
        /// </summary>
        public IDisposable Impersonate()
        {
            return _identity.Impersonate();
        }
    }
}
