/*
 * A process-wide cache of SOAP service clients, reached through a single static instance.
 * Stateless and public API states get a fresh client on every request. Every other state is cached
 * under a key built from the URL's directory part, the state's text and the token, with at most
 * one client per client type under each key. Clients under one key share one cookie container, and
 * lookups and insertions happen under one lock.
 */
using System;

namespace Meldanix.Types
{
    using System.Collections.Generic;

    public sealed class SoapServiceClientCache
    {
        private readonly static SoapServiceClientCache _instance = new SoapServiceClientCache();
        /// <summary>
        /// Keys compare ignoring case, so URLs that differ only in letter case share clients.
        /// </summary>
        private readonly Dictionary<string, SoapServiceClientContainer> _urlToServiceClientContainer = new Dictionary<string, SoapServiceClientContainer>(StringComparer.InvariantCultureIgnoreCase);
        private readonly object _syncObject = new object();

        private SoapServiceClientCache() { }

        public static SoapServiceClientCache Instance { get { return _instance; } }

        internal SoapServiceClient GetServiceClient(string url, ClientState state, ServiceClientType type, string OBToken = "")
        {
            if (IsStateless(state))
                return NewStatelessSoapServiceClient(url, type, OBToken);
            // Public API states are never cached; each call creates its own client with the given
            // state.
            if (state is PublicAPIClientState)
                return NewSoapServiceClient(url, state, type, OBToken);

            return GetSoapServiceClient(url, state, type, OBToken);
        }

        internal static bool IsStateless(ClientState state)
        {
            return state is StatelessClientState;
        }

        private SoapServiceClient GetSoapServiceClient(string url, ClientState state, ServiceClientType type, string OBToken = "")
        {
            string key = GetClientStateKeyForUrl(url, state, OBToken);

            // The check and lookup run under the lock; the lock re-checks before creating, so two
            // threads never add two clients for one key and type.
            lock (_syncObject)
            {
                if (!IsServiceClientCached(key, type))
                    SetupServiceClientWithLock(key, url, state, type, OBToken);

                return _urlToServiceClientContainer[key].Get(type);
            }
        }

        private bool IsServiceClientCached(string key, ServiceClientType type)
        {
            if (!_urlToServiceClientContainer.ContainsKey(key))
                return false;
            return _urlToServiceClientContainer[key].Get(type) != null;
        }

        private void SetupServiceClientWithLock(string key, string url, ClientState state, ServiceClientType type, string OBToken = "")
        {
            // Monitor locks are reentrant, so taking the lock again when called from
            // GetSoapServiceClient does not block. The re-check keeps this method correct when it
            // is called on its own.
            lock (_syncObject)
            {
                if (IsServiceClientCached(key, type))
                    return;

                var client = NewSoapServiceClient(url, state, type, OBToken);

                SoapServiceClientContainer serviceClientContainer;
                if (!_urlToServiceClientContainer.TryGetValue(key, out serviceClientContainer))
                {
                    serviceClientContainer = new SoapServiceClientContainer();
                    _urlToServiceClientContainer.Add(key, serviceClientContainer);
                }
                serviceClientContainer.Add(client);
            }
        }

        private static SoapServiceClient NewSoapServiceClient(string url, ClientState state, ServiceClientType type, string OBToken = "")
        {
            return SoapServiceClientFactory.Create(url, state, type, OBToken);
        }

        private static SoapServiceClient NewStatelessSoapServiceClient(string url, ServiceClientType type, string OBToken = "")
        {
            return NewSoapServiceClient(url, new StatelessClientState(), type, OBToken);
        }

        private static string GetClientStateKeyForUrl(string url, ClientState state, string OBToken = "")
        {
            // The key keeps the URL up to and including its last slash, so endpoints in one
            // directory share clients. For example, "a/b/c.asmx" with state text S and token T
            // gives "a/b/#S#T". A URL without a slash gives an empty prefix, because LastIndexOf
            // returns -1.
            string subUrl = url.Substring(0, url.LastIndexOf("/") + 1);
            return subUrl + "#" + state.GetState() + "#" + OBToken;
        }

        private class SoapServiceClientContainer
        {
            private readonly Dictionary<ServiceClientType, SoapServiceClient> _clientsByType = new Dictionary<ServiceClientType, SoapServiceClient>(2);
            private readonly object _syncObject = new object();

            public void Add(SoapServiceClient client)
            {
                // The first client added gets a new cookie container. Later clients of other types
                // take the existing one, so cookies set through one client are sent by the others
                // under the same key.
                client.CookieContainer = CookieContainer ?? new System.Net.CookieContainer();
                // Indexer assignment replaces any client of the same type instead of throwing.
                _clientsByType[client.ServiceClientType] = client;
            }

            public SoapServiceClient Get(ServiceClientType type)
            {
                SoapServiceClient client;
                if (!_clientsByType.TryGetValue(type, out client))
                    return null;
                return client;
            }

            private System.Net.CookieContainer CookieContainer
            {
                get
                {
                    // Returns the container of whichever client enumerates first, or null when no
                    // client has been added yet.
                    foreach (var client in _clientsByType.Values)
                    {
                        return client.CookieContainer;
                    }
                    return null;
                }
            }
        }
    }
}
