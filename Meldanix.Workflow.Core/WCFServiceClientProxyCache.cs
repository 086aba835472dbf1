using Meldanix.Common.Core;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Internal.CallWCFService;
using Meldanix.Workflow.Shared;
using System;
using System.Net;
using System.Runtime.Caching;
using System.Threading;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Provides a cache for WCF service client classes (calls to svcutil.exe are expensive, 
    /// so we must cache the result).
    /// </summary>
    public class WCFServiceClientProxyCache : IWCFServiceClientProxyCache, IDisposable
    {
        private bool _isDisposed;
        private ReaderWriterLockSlim _rwLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);

        /// <summary>
        /// Keyed only by URI; later calls with a different protocol, credentials or timeout reuse
        /// the first proxy built for that URI.
        /// </summary>
        private System.Collections.Generic.Dictionary<Uri, AssemblyAndEndPoints> _uriToAssemblyAndEndPoints = new System.Collections.Generic.Dictionary<Uri, AssemblyAndEndPoints>();

        internal WCFServiceClientProxyCache()
        {
        } // End constructor

        /// <summary>
        /// Attempts to find an existing cache for the given CLI data source name.  If one is found, it is returned, 
        /// otherwise one will be created.
        /// </summary>
        /// <param name="dataSourceName">CLI data source name to lookup</param>
        /// <returns>
        /// A <see cref="WCFServiceClientProxyCache"/> instance corresponding to the given 
        /// data source name.
        /// </returns>
        public static WCFServiceClientProxyCache GetCache(string dataSourceName)
        {
            Guard.DoNotVerify(dataSourceName);

            IDataSourceCache dataSourceCache = ServiceProvider.GetRequiredService<IDataSourceCache>();
            IWCFServiceClientProxyCache wcfServiceClientProxyCache = dataSourceCache.GetWCFServiceClientProxyCache(dataSourceName);
            // The direct cast throws if the data source cache holds a different
            // IWCFServiceClientProxyCache implementation.
            return (WCFServiceClientProxyCache)wcfServiceClientProxyCache;
        } // End:GetCache

        /// <summary>
        /// Gets the WCF proxy client assembly for the passed in service end point location URI.  This call to svcutil is cached and the
        /// assembly returned will be used in subsequent calls.
        /// </summary>
        /// <param name="trace">Tracing object</param>
        /// <param name="metadataProtocol">Service metadata protocol to use</param>
        /// <param name="serviceLocation">Service URI to get the service client class for</param>
        /// <param name="credentials">Credentials for WSDL importing.</param>
        /// <param name="requestTimeout">Request timeout in milliseconds; if null the default for the protcol will be used.</param>
        /// <returns>An <see cref="AssemblyAndEndPoints"/> holding the proxy assembly and the service end points</returns>
        public AssemblyAndEndPoints GetProxyAssembly(Server.Workflow.IWorkflowTraceByRef trace, Server.Workflow.CallWCFServiceHelpers.ServiceMetadataProtocol metadataProtocol, Uri serviceLocation, ICredentials credentials, long? requestTimeout)
        {
            System.ServiceModel.Description.ServiceEndpointCollection endpoints = null;

            Guard.DoNotVerify(trace);
            Guard.DoNotVerify(serviceLocation);
            Guard.DoNotVerify(credentials);
            Guard.DoNotVerify(requestTimeout);

            AssemblyAndEndPoints result;

            // Stays true when the proxy was already cached, so the "cached" trace is written only
            // on a hit.
            bool synced = true;

            try
            {
                // The upgradeable read lock lets many readers check the dictionary while allowing
                // only one thread at a time to move to writing.
                _rwLock.EnterUpgradeableReadLock();
                if (!_uriToAssemblyAndEndPoints.TryGetValue(serviceLocation, out result))
                {
                    try
                    {
                        // The write lock waits for other readers to leave before the dictionary is
                        // changed.
                        _rwLock.EnterWriteLock();
                        // Checked again under the write lock because another thread may have added
                        // the URI between the two checks.
                        if (!_uriToAssemblyAndEndPoints.TryGetValue(serviceLocation, out result))
                        {
                            trace.Write("Creating assembly with proxy client for URI {0}...", serviceLocation);

                            // Generation runs while the write lock is held, so every other lookup
                            // blocks until it finishes. If it throws, nothing is added and the
                            // next call tries again.
                            result = new AssemblyAndEndPoints(Server.Workflow.CallWCFServiceHelpers.WCFServiceHelper.GetServiceAssembly(trace, serviceLocation, metadataProtocol, credentials, requestTimeout, out endpoints, state => { }, CancellationToken.None), endpoints);

                            _uriToAssemblyAndEndPoints.Add(serviceLocation, result);
                            synced = false;
                        }
                    }
                    finally
                    {
                        _rwLock.ExitWriteLock();
                    }
                }
            }
            finally
            {
                // The write lock is released first, in the nested finally, because the upgradeable
                // lock must be released last.
                _rwLock.ExitUpgradeableReadLock();
            }

            if (synced)
            {
                trace.Write("Using cached proxy client for URI {0}...", serviceLocation);
            }

            return result;
        } // End:GetProxyAssembly

        AssemblyAndEndPoints IWCFServiceClientProxyCache.GetProxyAssembly(Meldanix.ISession session, Workflow.Tasks.Actions.CallWCFService.TaskConfiguration.ServiceMetadataProtocol metadataProtocol, Uri serviceLocation, ICredentials credentials, long? requestTimeout)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(serviceLocation);
            Guard.DoNotVerify(credentials);
            Guard.DoNotVerify(requestTimeout);

            // This entry point builds a trace from the session; the cast requires a concrete
            // Session.
            Server.Workflow.IWorkflowTraceByRef trace = new Trace.WorkflowTraceByRef((Meldanix.Core.Session)session);

            return GetProxyAssembly(trace, (Server.Workflow.CallWCFServiceHelpers.ServiceMetadataProtocol)metadataProtocol, serviceLocation, credentials, requestTimeout);
        } // End:GetProxyAssembly

        #region IDisposable Members

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        } // End:Dispose

        /// <summary>
        /// Protected implementation of Dispose pattern. 
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing. Once the lock is disposed, further lookups fail.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    if (_rwLock != null)
                    {
                        _rwLock.Dispose();
                        _rwLock = null;
                    }
                }

                // Indicate that the instance has been disposed.
                _isDisposed = true;
            }
        } // End:Dispose

        #endregion
    } // End class: WCFServiceClientProxyCache
} // End namespace: Meldanix.Workflow.Core
