using Meldanix.Common.Core;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Internal.CallWebService;
using Meldanix.Workflow.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Caching;
using System.Text;
using System.Threading;
using System.Web.Services.Configuration;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Provides a cache for web service client classes (calls to wsdl.exe are expensive, so we must cache the result).
    /// </summary>
    public class WebServiceClientProxyCache : IWebServiceClientProxyCache, IDisposable
    {
        private bool _isDisposed;
        private ReaderWriterLockSlim _rwLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);

        /// <summary>
        /// Each protocol has its own map, so a single URI can hold four different proxy assemblies
        /// at once.
        /// </summary>
        private readonly Dictionary<Uri, Assembly> _uriToHttpGetAssembly = new Dictionary<Uri, Assembly>();
        private readonly Dictionary<Uri, Assembly> _uriToHttpPostAssembly = new Dictionary<Uri, Assembly>();
        private readonly Dictionary<Uri, Assembly> _uriToSoapAssembly = new Dictionary<Uri, Assembly>();
        private readonly Dictionary<Uri, Assembly> _uriToSoap12Assembly = new Dictionary<Uri, Assembly>();

        /// <summary>
        /// Byte arrays compare by reference by default, so the content comparer is needed for a
        /// recomputed hash to match a stored key.
        /// </summary>
        private readonly Dictionary<byte[], Assembly> _hashToHttpGetAssembly = new Dictionary<byte[], Assembly>(new ByteArrayComparer());
        private readonly Dictionary<byte[], Assembly> _hashToHttpPostAssembly = new Dictionary<byte[], Assembly>(new ByteArrayComparer());
        private readonly Dictionary<byte[], Assembly> _hashToSoapAssembly = new Dictionary<byte[], Assembly>(new ByteArrayComparer());
        private readonly Dictionary<byte[], Assembly> _hashToSoap12Assembly = new Dictionary<byte[], Assembly>(new ByteArrayComparer());

        internal WebServiceClientProxyCache()
        {
        } // End constructor

        /// <summary>
        /// Attempts to find an existing cache for the given CLI data source name.  If one is found, it is returned, 
        /// otherwise one will be created.
        /// </summary>
        /// <param name="dataSourceName">CLI data source name to lookup</param>
        /// <returns>
        /// A <see cref="WebServiceClientProxyCache"/> instance corresponding to the given 
        /// data source name.
        /// </returns>
        public static WebServiceClientProxyCache GetCache(string dataSourceName)
        {
            Guard.DoNotVerify(dataSourceName);

            IDataSourceCache dataSourceCache = ServiceProvider.GetRequiredService<IDataSourceCache>();
            IWebServiceClientProxyCache wcfServiceClientProxyCache = dataSourceCache.GetWebServiceClientProxyCache(dataSourceName);
            return (WebServiceClientProxyCache)wcfServiceClientProxyCache;
        } // End:GetCache

        /// <summary>
        /// Gets the web service proxy client assembly for the passed in WSDL URI.  The result is cached and the
        /// assembly returned will be used in subsequent calls.
        /// </summary>
        /// <param name="trace">Tracing object</param>
        /// <param name="protocol">Protcol to get the web proxy class for</param>
        /// <param name="wsdlUri">Service uri to get the service client class for</param>
        /// <param name="proxyServer">Proxy Server to download the WSDL</param>
        /// <param name="proxyCredentials">Credentials used for proxy server</param>
        /// <param name="credentials">Credentials for WSDL importing.</param>
        /// <returns>An <see cref="Assembly"/> corresponding to the WSDL</returns>
        public Assembly GetProxyAssembly(Server.Workflow.IWorkflowTraceByRef trace, WebServiceProtocols protocol, Uri wsdlUri, string proxyServer, ICredentials proxyCredentials, ICredentials credentials)
        {
            Guard.DoNotVerify(trace);
            Guard.DoNotVerify(wsdlUri);
            Guard.DoNotVerify(proxyServer);
            Guard.DoNotVerify(proxyCredentials);
            Guard.DoNotVerify(credentials);

            Assembly assembly;
            // An unsupported protocol throws here, before any lock is taken.
            Dictionary<Uri, Assembly> uriDict = GetDictionaryForProtocol(protocol);

            bool synced = true;
            try
            {
                _rwLock.EnterUpgradeableReadLock();
                if (!uriDict.TryGetValue(wsdlUri, out assembly))
                {
                    try
                    {
                        _rwLock.EnterWriteLock();
                        // Checked again under the write lock because another thread may have added
                        // the URI between the two checks.
                        if (!uriDict.TryGetValue(wsdlUri, out assembly))
                        {
                            trace.Write("Creating assembly with proxy client for URI {0}, protocol {1}...", wsdlUri, protocol);
                            // The WSDL is downloaded and compiled while the write lock is held,
                            // which blocks every lookup in this cache, including hash-keyed ones.
                            // A failure adds nothing.
                            assembly = CreateProxyAssembly(trace, protocol, wsdlUri, proxyServer, proxyCredentials, credentials);

                            uriDict.Add(wsdlUri, assembly);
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
                // The write lock is released first because the upgradeable lock must be released
                // last.
                _rwLock.ExitUpgradeableReadLock();
            }

            if (synced)
            {
                trace.Write("Using cached proxy client for URI {0}, protocol {1}...", wsdlUri, protocol);
            }

            return assembly;
        } // End:GetProxyAssembly

        #region IWebServiceClientProxyCache Members

        Assembly IWebServiceClientProxyCache.GetProxyAssembly(Meldanix.ISession session, WebServiceProtocols protocol, Uri wsdlUri, string proxyServer, ICredentials proxyCredentials, ICredentials credentials)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(wsdlUri);
            Guard.DoNotVerify(proxyServer);
            Guard.DoNotVerify(proxyCredentials);
            Guard.DoNotVerify(credentials);

            Server.Workflow.IWorkflowTraceByRef trace = new Trace.WorkflowTraceByRef((Meldanix.Core.Session)session);

            return GetProxyAssembly(trace, protocol, wsdlUri, proxyServer, proxyCredentials, credentials);
        } // End:GetProxyAssembly

        #endregion

        #region IWebServiceClientProxyCache Members
        /// <summary>
        /// Gets the web proxy client assembly for the passed in wsdl info.
        /// </summary>
        /// <param name="trace">Trace instance</param>
        /// <param name="protocol">Protcol to get the web proxy class for</param>
        /// <param name="wsdlInfo">Wsdl info (DTO)</param>
        /// <returns>An <see cref="Assembly"/> corresponding to the WSDL</returns>
        public Assembly GetProxyAssembly(Server.Workflow.IWorkflowTraceByRef trace, WebServiceProtocols protocol, Server.Workflow.CallWebServiceHelpers.WsdlInfo wsdlInfo)
        {
            Guard.DoNotVerify(trace);
            Guard.DoNotVerify(wsdlInfo);

            Assembly assembly;
            bool synced = true;

            // Equal WSDL text always gives the same key, whatever URI it came from. Text that
            // differs by a single character, such as whitespace, creates a separate assembly.
            byte[] wsdlContentsHash = GetWSDLContentsHash(wsdlInfo.Wsdl);
            Dictionary<byte[], Assembly> hashDict = GetHashDictionaryForProtocol(protocol);

            try
            {
                _rwLock.EnterUpgradeableReadLock();
                if (!hashDict.TryGetValue(wsdlContentsHash, out assembly))
                {
                    try
                    {
                        _rwLock.EnterWriteLock();
                        // Checked again because another thread may have compiled the same WSDL
                        // while this one waited for the write lock.
                        if (!hashDict.TryGetValue(wsdlContentsHash, out assembly))  
                        {
                            trace.Write("Creating assembly with proxy client for protocol {0}...", protocol);
                            assembly = CreateProxyAssembly(trace, protocol, wsdlInfo);

                            hashDict.Add(wsdlContentsHash, assembly);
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
                _rwLock.ExitUpgradeableReadLock();
            }

            if (synced)
            {
                trace.Write("Using cached proxy client for protocol {0}...", protocol);
            }

            return assembly;
        } // End:GetProxyAssembly
        #endregion

        #region IWebServiceClientProxyCache Members

        Assembly IWebServiceClientProxyCache.GetProxyAssembly(Meldanix.ISession session, WebServiceProtocols protocol, string wsdlContent)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(wsdlContent);

            Server.Workflow.IWorkflowTraceByRef trace = new Trace.WorkflowTraceByRef((Meldanix.Core.Session)session);

            // Only the WSDL text is set; other WsdlInfo fields keep their defaults.
            Server.Workflow.CallWebServiceHelpers.WsdlInfo wsdlInfo = new Server.Workflow.CallWebServiceHelpers.WsdlInfo()
            {
                Wsdl = wsdlContent
            };

            return GetProxyAssembly(trace, protocol, wsdlInfo);
        } // End:GetProxyAssembly

        #endregion

        /// <summary>
        /// Creates a web proxy from the passed in settings
        /// </summary>
        /// <param name="proxyServer">Proxy server URL</param>
        /// <param name="proxyUserName">Proxy server user name</param>
        /// <param name="proxyPassword">PRoxy server pwd</param>
        /// <param name="proxyDomain">Proxyt server domain</param>
        /// <returns>IWebProxy instance or null if the proxy server parameter is null or an empty string.</returns>
        public static IWebProxy CreateWebProxy(string proxyServer, string proxyUserName, string proxyPassword, string proxyDomain)
        {
            Guard.DoNotVerify(proxyServer);
            Guard.DoNotVerify(proxyUserName);
            Guard.DoNotVerify(proxyPassword);
            Guard.DoNotVerify(proxyDomain);

            // Whitespace-only counts as no proxy, so null is returned.
            if (string.IsNullOrWhiteSpace(proxyServer))
            {
                return null;
            }

            IWebProxy result = new WebProxy(proxyServer);

            // Without a user name the proxy is created without credentials; the password and
            // domain are then ignored.
            if (!string.IsNullOrWhiteSpace(proxyUserName))
            {
                result.Credentials = new NetworkCredential(proxyUserName, proxyPassword, proxyDomain);
            }

            return result;
        } // End:CreateWebProxy

        /// <summary>
        /// Creates a set of network credentials from the passed in auth settings.
        /// </summary>
        /// <param name="authUserName">WSDL Source Authentication User name</param>
        /// <param name="authPassword">WSDL Source Authentication password</param>
        /// <param name="authDomain">WSDL Source Authentication domain</param>
        /// <returns>ICredentials instance or null if the auth user name is null or an empty string.</returns>
        public static ICredentials CreateCredentials(string authUserName, string authPassword, string authDomain)
        {
            Guard.DoNotVerify(authUserName);
            Guard.DoNotVerify(authPassword);
            Guard.DoNotVerify(authDomain);

            // A blank user name means no credentials, even when a password is supplied.
            if (string.IsNullOrWhiteSpace(authUserName))
            {
                return null;
            }

            return new NetworkCredential(authUserName, authPassword, authDomain);
        } // End:CreateCredentials

        /// <summary>
        /// Computes the hash value for the given wsdl contents
        /// </summary>
        /// <param name="wsdlContents">WSDL to comput the hash for</param>
        private byte[] GetWSDLContentsHash(string wsdlContents)
        {
            Guard.DoNotVerify(wsdlContents);

            Meldanix.Security.Cryptography.IHashProvider hashProvider = Meldanix.Security.Cryptography.HashProviderFactory.GetHashProvider(Meldanix.Security.Cryptography.HashProviderAlgorithm.Sha256);

            // Hashing UTF-8 bytes makes the key depend only on the text, not on how the WSDL was
            // originally encoded.
            byte[] wsdlContentsBytes = Encoding.UTF8.GetBytes(wsdlContents);
            return (hashProvider.ComputeHash(wsdlContentsBytes));
        } // End:GetWSDLContentsHash

        /// <summary>
        /// Gets the Uri dictionary corresponding to the passed in protocol.
        /// </summary>
        /// <param name="protocol">Protocol to get the dictionary for.</param>
        private Dictionary<Uri, Assembly> GetDictionaryForProtocol(WebServiceProtocols protocol)
        {
            Dictionary<Uri, Assembly> uriDict;
            switch (protocol)
            {
                case WebServiceProtocols.HttpGet:
                    uriDict = _uriToHttpGetAssembly;
                    break;
                case WebServiceProtocols.HttpPost:
                    uriDict = _uriToHttpPostAssembly;
                    break;
                case WebServiceProtocols.HttpSoap:
                    uriDict = _uriToSoapAssembly;
                    break;
                case WebServiceProtocols.HttpSoap12:
                    uriDict = _uriToSoap12Assembly;
                    break;
                default:
                    // Any value outside the four mapped protocols, including a combination of
                    // flags, throws.
                    throw new Exception("Unsupported protocol");
            }
            return uriDict;
        } // End:GetDictionaryForProtocol

        /// <summary>
        /// Gets the hash dictionary corresponding to the passed in protocol.
        /// </summary>
        /// <param name="protocol">Protocol to get the dictionary for.</param>
        private Dictionary<byte[], Assembly> GetHashDictionaryForProtocol(WebServiceProtocols protocol)
        {
            Dictionary<byte[], Assembly> hashDict;
            switch (protocol)
            {
                case WebServiceProtocols.HttpGet:
                    hashDict = _hashToHttpGetAssembly;
                    break;
                case WebServiceProtocols.HttpPost:
                    hashDict = _hashToHttpPostAssembly;
                    break;
                case WebServiceProtocols.HttpSoap:
                    hashDict = _hashToSoapAssembly;
                    break;
                case WebServiceProtocols.HttpSoap12:
                    hashDict = _hashToSoap12Assembly;
                    break;
                default:
                    throw new Exception("Unsupported protocol");
            }
            return hashDict;
        } // End:GetHashDictionaryForProtocol

        /// <summary>
        /// Creates a new assembly containing the proxy client for the passed in Web Service URI.  If the call to wsdl.exe fails, 
        /// an exception is raised. Can raise a TimeoutException if the call timed out.
        /// </summary>
        /// <param name="trace">Trace instance</param>
        /// <param name="protocol">Protcol to get the web proxy class for</param>
        /// <param name="wsdlUri">ServiceService uri to get the service client class for</param>
        /// <param name="proxyServer">Proxy Server to download the WSDL</param>
        /// <param name="proxyCredentials">Credentials used for proxy server</param>
        /// <param name="credentials">Credentials for WSDL importing.</param>
        private Assembly CreateProxyAssembly(Server.Workflow.IWorkflowTraceByRef trace, WebServiceProtocols protocol, Uri wsdlUri, string proxyServer, ICredentials proxyCredentials, ICredentials credentials)
        {
            Guard.DoNotVerify(trace);
            Guard.DoNotVerify(wsdlUri);
            Guard.DoNotVerify(proxyServer);
            Guard.DoNotVerify(proxyCredentials);
            Guard.DoNotVerify(credentials);

            Server.Workflow.CallWebServiceHelpers.WsdlInfo wsdlInfo = Server.Workflow.CallWebServiceHelpers.Wsdl2Assembly.GetWsdl(trace, wsdlUri, proxyServer, proxyCredentials, credentials);

            // The download and the compilation both run inside the caller's write lock.
            return CreateProxyAssembly(trace, protocol, wsdlInfo);
        } // End:CreateProxyAssembly

        /// <summary>
        /// Creates a new assembly containing the proxy client for the passed in web service wsdl. If the call to wsdl.exe fails, 
        /// an exception is raised. Can raise a TimeoutException if the call timed out.
        /// </summary>
        /// <param name="trace">Trace instance</param>
        /// <param name="protocol">Protcol to get the web proxy class for</param>
        /// <param name="wsdlInfo">Wsdl info (DTO)</param>
        private Assembly CreateProxyAssembly(Server.Workflow.IWorkflowTraceByRef trace, WebServiceProtocols protocol, Server.Workflow.CallWebServiceHelpers.WsdlInfo wsdlInfo)
        {
            Guard.DoNotVerify(trace);
            Guard.DoNotVerify(wsdlInfo);

            return Server.Workflow.CallWebServiceHelpers.Wsdl2Assembly.CreateAssembly(trace, wsdlInfo, protocol, "Meldanix.Core.Workflow.Actions.Sys.CallWebService.GeneratedTypes").Assembly;
        } // End:CreateProxyAssembly

        #region IDisposable Members

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected implementation of Dispose pattern. 
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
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
        }

        #endregion

        private class ByteArrayComparer : IEqualityComparer<byte[]>
        {
            #region IEqualityComparer<byte[]> Members

            public bool Equals(byte[] x, byte[] y)
            {
                Guard.DoNotVerify(x);
                Guard.DoNotVerify(y);

                if (x == null || y == null)
                {
                    // Two null arrays are equal; a null and a non-null array are not.
                    return x == y;
                }
                return x.SequenceEqual(y);
            }

            public int GetHashCode(byte[] obj)
            {
                Guard.VerifyArgumentNotNull(obj, nameof(obj));

                // The byte sum stays within 0..8160 for a 32-byte SHA-256 hash, so it cannot
                // overflow. Equal arrays always get equal codes, but reordered bytes collide; for
                // example {1,2} and {2,1} both give 3.
                return obj.Sum(b => b);
            }

            #endregion
        }
    }
}
