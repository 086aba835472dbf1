using System;
using System.Collections.Generic;

using Meldanix.Public;

namespace Meldanix.Types
{
    /// <summary>
    /// Provides a cache of SoapServiceClients and Optimized Soap Service Clients
    /// which are organized by connection and user by URL and their associated
    /// Client State.
    /// </summary>
    internal sealed class StandardSoapServiceClientCache
    {
        /// <summary>
        /// The singleton instance of the StandardSoapServiceClientCache.
        /// </summary>
        private static readonly StandardSoapServiceClientCache _instance =
            new StandardSoapServiceClientCache();
        /// <summary>
        /// A dictionary for storing sets of Standard and Optimized SoapServiceClients by
        /// URL, Authenticated State is guaranteed to be equal at this point.
        /// </summary>
        private readonly Dictionary<string, SoapServiceClientContainer> _urlToServiceClientContainer =
            new Dictionary<string, SoapServiceClientContainer>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// A lock object for syncronizing read and write access to the
        /// _urlToServiceClients private field.
        /// </summary>
        private readonly object _syncObject = new object();
        /// <summary>
        /// Creates an new instance of SoapServiceClientCache
        /// </summary>
        private StandardSoapServiceClientCache()
        {
        }
        /// <summary>
        /// The singleton instance of the SoapServiceClientCache.
        /// </summary>
        public static StandardSoapServiceClientCache Instance
        {
            get { return _instance; }
        }
        /// <summary>
        /// Gets a cloned Standard or Optimized Service Client by Url.
        /// </summary>
        /// <param name="url">The service URL of the SoapServiceClient to return.</param>
        /// <param name="state">The ClientState of the service client to return.</param>
        /// <param name="type">The ServiceClientType of the service client to return.
        /// If the client is not found or needs to be created, the client will be
        /// unauthenticated and will default to ServiceClientType.Standard.</param>
        /// <param name="OBToken">application user token or other data</param>
        /// <returns>A Clone of a Standard or Optimized SoapServiceClient.</returns>
        internal IStandardSoapServiceClient GetServiceClient(string url, ClientState state, ServiceClientType type, string OBToken = "")
        {
            return GetSoapServiceClient(url, state, type, OBToken);
        }

        internal static bool IsStateless(ClientState state)
        {
            return state is StatelessClientState;
        }
        /// <summary>
        /// Gets a cloned SoapServiceClient by URL.
        /// </summary>
        /// <param name="url">The service URL of the SoapServiceClient to return.</param>
        /// <param name="state">The ClientState of the service client to return.</param>
        /// <param name="type">The ServiceClientType of the service client to return.
        /// If the client is not found or needs to be created, the client will be
        /// unauthenticated and will default to ServiceClientType.Standard.</param>
        /// <param name="OBToken">application user token or other data</param>
        /// <returns>A cloned SoapServiceClient.</returns>
        private IStandardSoapServiceClient GetSoapServiceClient(string url, ClientState state, ServiceClientType type, string OBToken = "")
        {
            string key = GetClientStateKeyForUrl(url, state, OBToken);
            // This first check runs before setup, so a hit returns quickly; a miss falls
            // through to the locked setup, which checks again.
            lock (_syncObject)
            {
                if (IsServiceClientCached(key, type))
                {
                    return _urlToServiceClientContainer[key].Get(type);
                }
            }
            SetupServiceClientWithLock(key, url, state, type, OBToken);
            // The container is read again after setup because the locked path may have returned
            // early when another thread had already added the client.
            lock (_syncObject)
            {
                return _urlToServiceClientContainer[key].Get(type);
            }
        }
        /// <summary>
        /// Determines whether the SoapService for a given key and service
        /// client type already exists in the SoapServiceClientCache.
        /// </summary>
        /// <param name="key">The service client key for the service client
        /// that will identify it in the cache.</param>
        /// <param name="type">The ServiceClientType for the SoapServiceClient.</param>
        /// <returns>True if the service client was cached, false otherwise.</returns>
        private bool IsServiceClientCached(string key, ServiceClientType type)
        {
            // A key can exist with only one client type in it, so both the key and the requested
            // type must be present to count as cached.
            return (_urlToServiceClientContainer.ContainsKey(key)
                && _urlToServiceClientContainer[key].Get(type) != null);
        }
        /// <summary>
        /// Sets up a new SoapServiceClient based off of a given state context, URL,
        /// and service client type and the service client is added to
        /// the SoapServiceClientCache.
        /// </summary>
        /// <param name="key">The key that identifies the service client in the cache.</param>
        /// <param name="url">The URL of the service for the SoapServiceClient.</param>
        /// <param name="state">The ClientState the new SoapServiceClient will be
        /// based off.</param>
        /// <param name="type">The ServiceClientType for the SoapServiceClient.</param>
        /// <param name="OBToken">application user token or other data</param>
        private void SetupServiceClientWithLock(string key, string url, ClientState state, ServiceClientType type, string OBToken = "")
        {
            lock (_syncObject)
            {
                // This second check under the lock stops two threads that both missed from each
                // creating and adding a client for the same key and type.
                if (IsServiceClientCached(key, type))
                    return;
                IStandardSoapServiceClient newClient = NewSoapServiceClient(url, state, type, OBToken);
                SoapServiceClientContainer container;
                // The container is created only on the first client for a key; later types for the
                // same key join the existing container so they can share its cookie container.
                if (!_urlToServiceClientContainer.TryGetValue(key, out container))
                {
                    container = new SoapServiceClientContainer();
                    _urlToServiceClientContainer.Add(key, container);
                }
                container.Add(newClient);
            }
        }
        /// <summary>
        /// Creates a new SoapService Client based upon the given state and url.
        /// </summary>
        /// <param name="url">The URL of the service that will be called.</param>
        /// <param name="state">The Authentication state to base the SoapServiceClient from.</param>
        /// <param name="type">The ServiceClientType for the SoapServiceClient.</param>
        /// <param name="OBToken">application user token or other data</param>
        /// <returns>A SoapServiceClient configured based on the client state.</returns>
        private static IStandardSoapServiceClient NewSoapServiceClient(string url, ClientState state, ServiceClientType type, string OBToken = "")
        {
            return StandardSoapServiceClientFactory.Create(url, state, type, OBToken);
        }
        /// <summary>
        /// Gets the Cache key for the SoapServiceClient by URL.
        /// </summary>
        /// <param name="url">The URL of the web service.</param>
        /// <param name="state">The ClientState which defines the ClientState
        /// side of the key.</param>
        /// <param name="OBToken">application user token or other data</param>
        /// <returns>The string key for the given URL and State.</returns>
        private static string GetClientStateKeyForUrl(string url, ClientState state, string OBToken = "")
        {
            // LastIndexOf returns -1 when there is no slash, which makes the substring empty, so
            // every such URL shares the same connection part of the key.
            string connection = url.Substring(0, url.LastIndexOf("/") + 1);// remove "Foundation/WebServices/XXXXXXX.svc";
            return connection + "#" + state.GetState()+"#"+OBToken;
        }
        /// <summary>
        /// A container class to associate a collection of multiple service clients with each other.
        /// </summary>
        private class SoapServiceClientContainer
        {
            private readonly Dictionary<ServiceClientType, IStandardSoapServiceClient> _clientsByType =
                new Dictionary<ServiceClientType, IStandardSoapServiceClient>(2);
            private readonly object _syncObject = new object();

            public void Add(IStandardSoapServiceClient client)
            {
                // Only WcfSoapServiceClient instances are accepted, because the cookie container
                // is assigned through that type.
                WcfSoapServiceClient wcf = client as WcfSoapServiceClient;
                if (wcf == null)
                {
                    throw new ArgumentException(
                        string.Format(
                            "Unsupported SoapServiceClient type: {0}",
                            client?.GetType().Name));
                }
                // It is assumed that every service client (standard and/or optimized) for a user connection will be configured
                // with the same auth cookie. Therefore, if we find a cookie container already stored then we use that one
                // to configure the cookie container on the client if required.
                wcf.CookieContainer = CookieContainer ?? new System.Net.CookieContainer();
                // The client is keyed by its own ServiceClientType rather than the requested type,
                // so a later client of the same type replaces the earlier one.
                _clientsByType[wcf.ServiceClientType] = client;
            }

            public IStandardSoapServiceClient Get(ServiceClientType type)
            {
                if (!_clientsByType.TryGetValue(type, out var result))
                    return null;
                return result;
            }

            /// <summary>
            /// Gets the first non-null cookie container in the multi-client cache.
            /// </summary>
            private System.Net.CookieContainer CookieContainer
            {
                // This returns the cookie container of whichever client the enumeration yields
                // first, even when that container is null; it does not look past the first client.
                get
                {
                    foreach (IStandardSoapServiceClient client in _clientsByType.Values)
                    {
                        return client.CookieContainer;
                    }
                    return null;
                }
            }
        }
    }
}
