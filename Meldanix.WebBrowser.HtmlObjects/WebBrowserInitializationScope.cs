using Meldanix.WebBrowser.HtmlObjects;
using System;
using System.Threading;

namespace Meldanix.WebBrowser.HtmlObjects
{
    /// <summary>
    /// A type that represents an initialization scope for CefSharp.  When an instance of this type is instantiated,
    /// it ensures that the appropriate Assembly resolution actions are performed so that CefSharp can run as part of the
    /// application in which this library is used.  The lifetime of that initialization ends when the instance
    /// is disposed.
    /// 
    /// This type is Thread-safe.
    /// </summary>
    public class WebBrowserInitializationScope
        : IDisposable
    {
        #region Construction
        /// <summary>
        /// Instances come only from PrepareToUseMeldanixWebBrowser; every instance must be disposed
        /// once, or the static count never returns to zero and the resolve handlers stay hooked.
        /// </summary>
        internal WebBrowserInitializationScope()
        {
            lock (AssemblyResolveLock)
            {
                // Reference count across all live scopes; only the first scope hooks handlers and
                // only the last disposal unhooks them, so nested scopes are cheap.
                ++CefAssemblyResolveCount;

                if (CefAssemblyResolveCount == 1)
                {
                    // The workers are created once per domain and kept after the count drops to
                    // zero, so a later first scope only rehooks the existing workers.
                    if (_currentDomainWorker == null)
                    {
                        _currentDomainWorker = new AssemblyResolveWorker();

                        // If we're not working in the default domain, set up the worker in the remote domain
                        if (!AppDomain.CurrentDomain.IsDefaultAppDomain())
                        {
                            // Make sure that the remote worker is hooked up
                            _remoteWorker = AppDomainUtil.GetDefaultAppDomain().CreateInstanceFromAndUnwrap(
                                System.Reflection.Assembly.GetExecutingAssembly().CodeBase, // The DLL that contains this type
                                typeof(AssemblyResolveWorker).FullName) as AssemblyResolveWorker; // The type that does the real work

                            // Keeps the cross-domain proxy alive; without it the remote worker
                            // could be collected by remoting lease expiry while still hooked.
                            _leaseManager = new LeaseManagerForRemoteObjects(_remoteWorker);

                            // Set the parameters for CEF
                            _remoteWorker.ChromiumDLLPath = WebBrowserUtils.ChromiumDLLPath;
                            // The remote worker receives this domain's paths, not its own, so both
                            // domains resolve against the same folder.
                            _remoteWorker.MeldanixBaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
                        }

                        // Set the parameters for CEF
                        _currentDomainWorker.ChromiumDLLPath = WebBrowserUtils.ChromiumDLLPath;
                        _currentDomainWorker.MeldanixBaseDirectory = AppDomain.CurrentDomain.BaseDirectory;

                    }

                    // In case we did need the remote worker, set it up
                    _remoteWorker?.HookUpEventHandler();

                    // Always set up the worker in the current domain
                    _currentDomainWorker.HookUpEventHandler();
                }
            }
        }
        #endregion // Construction

        #region Private data
        private static LeaseManagerForRemoteObjects _leaseManager = null;
        private static AssemblyResolveWorker _remoteWorker = null;
        private static AssemblyResolveWorker _currentDomainWorker = null;
        private static int CefAssemblyResolveCount = 0;
        private static object AssemblyResolveLock = new object();
        #endregion // Private data

        #region Implement IDisposable
        /// <summary>
        /// Explicit implementation, so callers must dispose through IDisposable or a using block.
        /// </summary>
        void IDisposable.Dispose()
        {
            lock (AssemblyResolveLock)
            {
                // Disposing more times than constructing drives the count negative, and later
                // scopes then never reach one and never hook the handlers.
                --CefAssemblyResolveCount;

                if (CefAssemblyResolveCount == 0)
                {
                    // Unhook the remote handler, if there is one
                    _remoteWorker?.UnhookEventHandler();

                    // Unhook the current domain handler
                    _currentDomainWorker.UnhookEventHandler();
                }
            }
        }
        #endregion // Implement IDisposable
    }
}
