using Meldanix.Common.Core.IDOL;
using Meldanix.Core;
using Meldanix.Core.Security;
using Meldanix.FullText.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace Meldanix.FullText
{
    using Server = Meldanix.FullText.Models.Server;

    /// <summary>
    /// Cached under CacheKey.FTServers and shared by every router for the same data source, so the
    /// two position fields carry the round-robin offset from one router instance to the next.
    /// </summary>
    public class ServerListCacheObject
    {
        public ServerListCacheObject()
        {
            SearchOnlyServers = new List<Server>();
            MixedModeServers = new List<Server>();
        }

        /// <summary>
        /// Contains servers which are marked as search only.
        /// </summary>
        public List<Server> SearchOnlyServers
        {
            get; private set;
        }

        /// <summary>
        /// Contains servers which are not marked as search only.
        /// </summary>
        public List<Server> MixedModeServers
        {
            get; private set;
        }

        /// <summary>
        /// The last search only server position that was used.
        /// </summary>
        public volatile int SearchOnlyServerPosition;

        /// <summary>
        /// The last mixed mode server position that was used.
        /// </summary>
        public volatile int MixedModeServerPosition;
    }

    /// <summary>
    /// Tries each search-only server once, starting from the stored offset, then each mixed-mode
    /// server once, and throws only when every server in both lists has failed.
    /// </summary>
    public class FullTextRouter
    {
        private ServerListCacheObject _servers;
        private int _searchOnlyPosition;
        private int _mixedModePosition;
        private string _datasource;
        /// <summary>
        /// Static, so one lock covers every data source; it is only taken when the cache has no
        /// server list.
        /// </summary>
        private static object _lock = new object();

        public FullTextRouter(string dataSourceName)
        {
            _datasource = dataSourceName;
            // Loading here means a data source with no configured servers fails at construction
            // time rather than at the first request.
            updateServerLists();
        }

        /// <summary>
        /// Executes a Highlight request to the FT router, which deals with all of the contact with
        /// the individual FT servers.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="request"></param>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public HighlightResult ExecuteHighlight(Meldanix.Core.Session session, CompatibilityHighlightRequest request, ContentIndexIdentifier identifier)
        {
            // Refreshing before each request picks up a rebuilt cache entry and the offsets saved
            // by other instances, so a cache eviction takes effect on the next call.
            updateServerLists();
            HighlightResult finalResult = null;
            //Starting with the search-only servers (the preferred servers), loop through, beginning at the last used position
            for (int index = 0; index < _servers.SearchOnlyServers.Count; index++)
            {
                //Adding 1 to the position allows us to rotate through the pool of addresses evenly (round-robin)
                var position = (index + _searchOnlyPosition) % _servers.SearchOnlyServers.Count;
                //Get the server out of the list
                var currentServer = _servers.SearchOnlyServers[position];
                // The position is the index within the list, not a server ID, so it only means
                // something together with the name.
                Log.WriteDebug("Contacting server {0} at {1}", position, currentServer.Name);
                //Execute the search
                try
                {
                    // A false return (the inner result is null) and a thrown exception are handled
                    // alike here: the next server is tried.
                    if (executeHighlightRequest(currentServer, session, request, identifier, out finalResult))
                    {
                        //We got a successful search, so store that position
                        _searchOnlyPosition = (index + _searchOnlyPosition + 1) %
                            _servers.SearchOnlyServers.Count;
                        // The offset points one past the server that answered, so the next request
                        // starts with a different server. With 3 servers, an old offset of 2 and
                        // success at index 0, the new offset is (0+2+1)%3 = 0.
                        System.Threading.Interlocked.Exchange(ref _servers.SearchOnlyServerPosition, _searchOnlyPosition);
                        return finalResult;
                    }
                }
                catch (Exception e)
                {
                    Log.WriteError(e);
                }
            }
            // This is logged even when the search-only list is empty from the start, as well as
            // when every server in it failed.
            Log.WriteWarning("No search-only servers available for full-text search, using indexing servers.");
            for (int index = 0; index < _servers.MixedModeServers.Count; index++)
            {
                //Adding 1 to the position allows us to rotate through the pool of addresses evenly (round-robin)
                var position = (index + _mixedModePosition) % _servers.MixedModeServers.Count;
                //Get the server out of the list
                var currentServer = _servers.MixedModeServers[position];
                Log.WriteDebug("Contacting server {0} at {1}", position, currentServer.Name);
                //Execute the search
                try
                {
                    if (executeHighlightRequest(currentServer, session, request, identifier, out finalResult))
                    {
                        //We got a successful search, so store that position
                        _mixedModePosition = (index + _mixedModePosition + 1) %
                            _servers.MixedModeServers.Count;
                        System.Threading.Interlocked.Exchange(ref _servers.MixedModeServerPosition, _mixedModePosition);
                        return finalResult;
                    }
                }
                catch (Exception e)
                {
                    Log.WriteError(e);
                }
            }
            //There are no servers left, throw an exception
            throw new ApplicationException("Unable to execute a search against any configured server(s).");
        }

        /// <summary>
        /// Executes a Get Pages request to the FT router, which deals with all of the contact with
        /// the individual FT servers.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="request"></param>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public List<int> ExecuteGetPagesWithHits(Meldanix.Core.Session session, CompatibilityHighlightRequest request, ContentIndexIdentifier identifier)
        {
            updateServerLists();
            // This value is replaced by the out parameter on each attempt, so it only stands until
            // the first call.
            List<int> finalResult = new List<int>();
            //Starting with the search-only servers (the preferred servers), loop through, beginning at the last used position
            for (int index = 0; index < _servers.SearchOnlyServers.Count; index++)
            {
                //Adding 1 to the position allows us to rotate through the pool of addresses evenly (round-robin)
                var position = (index + _searchOnlyPosition) % _servers.SearchOnlyServers.Count;
                //Get the server out of the list
                var currentServer = _servers.SearchOnlyServers[position];
                Log.WriteDebug("Contacting server {0} at {1}", position, currentServer.Name);
                //Execute the search
                try
                {
                    // The pages request throws on an HTTP error status and returns false when the
                    // response holds no result, so the next server is tried.
                    if (executeGetPagesRequest(currentServer, session, request, identifier, out finalResult))
                    {
                        //We got a successful search, so store that position
                        _searchOnlyPosition = (index + _searchOnlyPosition + 1) %
                            _servers.SearchOnlyServers.Count;
                        System.Threading.Interlocked.Exchange(ref _servers.SearchOnlyServerPosition, _searchOnlyPosition);
                        return finalResult;
                    }
                }
                catch (Exception e)
                {
                    Log.WriteError(e);
                }
            }
            Log.WriteWarning("No search-only servers available for full-text search, using indexing servers.");
            for (int index = 0; index < _servers.MixedModeServers.Count; index++)
            {
                //Adding 1 to the position allows us to rotate through the pool of addresses evenly (round-robin)
                var position = (index + _mixedModePosition) % _servers.MixedModeServers.Count;
                //Get the server out of the list
                var currentServer = _servers.MixedModeServers[position];
                Log.WriteDebug("Contacting server {0} at {1}", position, currentServer.Name);
                //Execute the search
                try
                {
                    if (executeGetPagesRequest(currentServer, session, request, identifier, out finalResult))
                    {
                        //We got a successful search, so store that position
                        _mixedModePosition = (index + _mixedModePosition + 1) %
                            _servers.MixedModeServers.Count;
                        System.Threading.Interlocked.Exchange(ref _servers.MixedModeServerPosition, _mixedModePosition);
                        return finalResult;
                    }
                }
                catch (Exception e)
                {
                    Log.WriteError(e);
                }
            }
            //There are no servers left, throw an exception
            throw new ApplicationException("Unable to execute a search against any configured server(s).");
        }

        /// <summary>
        /// Executes a search request to the FT router, which deals with all of the contact with
        /// the individual FT servers.
        /// </summary>
        /// <param name="request">The search request.</param>
        /// <param name="session">The session performing the search.</param>
        /// <returns></returns>
        public SearchResultList ExecuteSearch(SearchRequest request, Meldanix.Core.Session session)
        {
            updateServerLists();
            SearchResultList finalResult = null;
            //Starting with the search-only servers (the preferred servers), loop through, beginning at the last used position
            for (int index = 0; index < _servers.SearchOnlyServers.Count; index++)
            {
                //Adding 1 to the position allows us to rotate through the pool of addresses evenly (round-robin)
                var position = (index + _searchOnlyPosition) % _servers.SearchOnlyServers.Count;
                //Get the server out of the list
                var currentServer = _servers.SearchOnlyServers[position];
                Log.WriteDebug("Contacting server {0} at {1}", position, currentServer.Name);
                //Execute the search
                if (doSearch(currentServer, session, request, out finalResult))
                {
                    //We got a successful search, so store that position
                    _searchOnlyPosition = (index + _searchOnlyPosition + 1) %
                        _servers.SearchOnlyServers.Count;
                    System.Threading.Interlocked.Exchange(ref _servers.SearchOnlyServerPosition, _searchOnlyPosition);
                    return finalResult;
                }
            }
            // Logged at debug level here, where the other two methods log it as a warning.
            Log.WriteDebug("No search-only servers available for full-text search, using indexing servers.");
            for (int index = 0; index < _servers.MixedModeServers.Count; index++)
            {
                //Adding 1 to the position allows us to rotate through the pool of addresses evenly (round-robin)
                var position = (index + _mixedModePosition) % _servers.MixedModeServers.Count;
                //Get the server out of the list
                var currentServer = _servers.MixedModeServers[position];
                Log.WriteDebug("Contacting server {0} at {1}", position, currentServer.Name);
                //Execute the search
                if (doSearch(currentServer, session, request, out finalResult))
                {
                    //We got a successful search, so store that position
                    _mixedModePosition = (index + _mixedModePosition + 1) %
                        _servers.MixedModeServers.Count;
                    System.Threading.Interlocked.Exchange(ref _servers.MixedModeServerPosition, _mixedModePosition);
                    return finalResult;
                }
            }
            //There are no servers left, throw an exception
            throw new ApplicationException("No Full-Text servers are currently responding.");
        }

        private bool executeHighlightRequest(Server server, Meldanix.Core.Session session, CompatibilityHighlightRequest request, ContentIndexIdentifier identifier, out HighlightResult result)
        {
            result = new HighlightResult();
            CompatibilityHighlightResult innerResult = null;
            bool successful = false;
            //Create the client
            using (var client = new HttpClient())
            {
                // The address is joined as plain text, so a configured address without a trailing
                // slash yields a path like ".../apiCompatibilityServices/HitHighlight".
                var fullString = String.Concat(server.Address, "CompatibilityServices/HitHighlight");
                // A new 180-second token is made for each server attempt, so a slow failover
                // through several servers does not reuse an expired token.
                var token = CoreAccessTokenManager.CreateToken(session, TimeSpan.FromSeconds(180),
                    Common.Core.CoreAccessTokenProduct.FullText, Common.Core.CoreAccessTokenType.User);
                // The credential is Base64 of "userID:token" in UTF-8. For user 7 and token "abc"
                // it encodes "7:abc".
                var cat = Convert.ToBase64String(
                        Encoding.UTF8.GetBytes(String.Concat(session.User.ID, ":", token)));
                // This mutates the caller's request object, and the change remains after the call.
                request.CAT = cat;
                var content = new StringContent(JsonConvert.SerializeObject(request,
                       Utilities.SerializerSettings), Encoding.UTF8, "application/json");
                using (var response = client.PostAsync(fullString, content).Result)
                {
                    if (response.IsSuccessStatusCode)
                    {
                        var text = response.Content.ReadAsStringAsync().Result;
                        innerResult = JsonConvert.DeserializeObject<CompatibilityHighlightResult>(text, Utilities.SerializerSettings);
                    }
                    else
                    {
                        // This exception is stored but not thrown, and the method returns false,
                        // so the router moves on to the next server and the exception is never
                        // surfaced.
                        result.Exception = new ApplicationException(String.Format("There was an error executing the search.\n{0}", response.ToString()));
                    }
                }
            }
            if (innerResult != null)
            {
                result.TotalPages = innerResult.TotalPages;
                result.TotalPagesWithHits = innerResult.TotalPagesWithHits;
                result.LastPageWithHit = innerResult.LastPageWithHit;
                result.FirstPageWithHit = innerResult.FirstPageWithHit;
                // A request identified by ID is treated as PNG page data; any other identifier
                // type is treated as HTML.
                result.PageData = PageData.CreatePageDataOnBytes(innerResult.RenderedFile,
                    identifier.IdentifierType == ContentIndexIdentifier.ContentIndexIdentifierType.ID ? Meldanix.Common.Core.ExtensionString.png : Meldanix.Common.Core.ExtensionString.html);
                result.Display = innerResult.DisplayType;
                result.ResultingPage = innerResult.RenderedPage;
                successful = true;
            }
            return successful;
        }

        private bool executeGetPagesRequest(Server server, Meldanix.Core.Session session, CompatibilityHighlightRequest request, ContentIndexIdentifier identifier, out List<int> pagesWithHits)
        {
            pagesWithHits = new List<int>();
            CompatibilityPagesWithHits innerResult = null;
            bool successful = false;
            //Create the client
            using (var client = new HttpClient())
            {
                var fullString = String.Concat(server.Address, "CompatibilityServices/GetPagesWithHits");
                var token = CoreAccessTokenManager.CreateToken(session, TimeSpan.FromSeconds(180),
                    Common.Core.CoreAccessTokenProduct.FullText, Common.Core.CoreAccessTokenType.User);
                var cat = Convert.ToBase64String(
                        Encoding.UTF8.GetBytes(String.Concat(session.User.ID, ":", token)));
                request.CAT = cat;
                var content = new StringContent(JsonConvert.SerializeObject(request,
                       Utilities.SerializerSettings), Encoding.UTF8, "application/json");
                using (var response = client.PostAsync(fullString, content).Result)
                {
                    if (response.IsSuccessStatusCode)
                    {
                        var text = response.Content.ReadAsStringAsync().Result;
                        innerResult = JsonConvert.DeserializeObject<CompatibilityPagesWithHits>(text, Utilities.SerializerSettings);
                    }
                    else
                    {
                        // Unlike highlighting, an HTTP error status throws, and the router's catch
                        // logs it before moving on.
                        throw new ApplicationException(String.Format("There was an error retrieving the hits.\n{0}", response.ToString()));
                    }
                }
            }
            // A response that reports no hits counts as a success with an empty page list.
            if (innerResult != null)
            {
                successful = true;
                if (innerResult.HitsFound)
                {
                    foreach (var page in innerResult.Pages)
                    {
                        pagesWithHits.Add(page);
                    }
                }
            }
            return successful;
        }

        /// <summary>
        /// Performs a Full Text search. The request is sent to CompatibilityServices/Search on the given server.
        /// </summary>
        /// <param name="server">The FT server to contact.</param>
        /// <param name="session">The session performing the search.</param>
        /// <param name="request">The search request.</param>
        /// <param name="resultList">The result list.</param>
        /// <returns></returns>
        private bool doSearch(Server server, Meldanix.Core.Session session, SearchRequest request, out SearchResultList resultList)
        {
            resultList = new SearchResultList();
            //Retrieve the CAT and build the authentication string for the service
            var token = CoreAccessTokenManager.CreateToken(session, TimeSpan.FromSeconds(180),
                    Common.Core.CoreAccessTokenProduct.FullText, Common.Core.CoreAccessTokenType.User);
            var cat = Convert.ToBase64String(Encoding.UTF8.GetBytes(String.Concat(session.User.ID, ":", token)));
            var url = String.Concat(server.Address, "CompatibilityServices/Search");
            request.CAT = cat;
            // The per-server limit overwrites any count the caller set, and the caller's request
            // keeps the overwritten value.
            request.Count = (int)server.MaxResults;
            //Create the client
            using (var client = new HttpClient())
            {
                var content = new StringContent(JsonConvert.SerializeObject(request,
                           Utilities.SerializerSettings), Encoding.UTF8, "application/json");
                try
                {
                    using (var response = client.PostAsync(url, content).Result)
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            var text = response.Content.ReadAsStringAsync().Result;
                            resultList = JsonConvert.DeserializeObject<SearchResultList>(text, Utilities.SerializerSettings);
                            // The response body can deserialize to null and this still returns
                            // true, so callers may receive a null list.
                            return true;
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.WriteError(e);
                    return false;
                }
            }
            // A non-success status code is reached here without any log entry.
            return false;
        }

        /// <summary>
        /// This is where we update the list of servers.  This uses the ServerListCacheObject so it can
        /// cache the result.  This also checks to see if we need to load in the server configured in
        /// the application settings - this will preempt any server configured in the database because we assume
        /// that if the setting is there that we want to use it.
        /// </summary>
        private void updateServerLists()
        {
            var cache = Globals.GetCache(_datasource);
            // The out parameter overwrites _servers even when the lookup misses, which is why the
            // slow path rebuilds it from scratch.
            if (!cache.TryGetItem(CacheKey.FTServers, out _servers))
            {
                //The cache retrieval failed, so obtain a lock and retrieve the servers
                lock (_lock)
                {
                    // Checked again under the lock so that only the first thread to arrive
                    // rebuilds the list; threads that were waiting use the copy it cached.
                    if (!cache.TryGetItem(CacheKey.FTServers, out _servers))
                    {
                        //This will result in the reconstruction and caching of the server list
                        _servers = new ServerListCacheObject();

                        DataAccess da = new DataAccess(_datasource);
                        ServerList servers = da.GetServers();
                        //If there are no servers, something isn't right
                        if (servers.Count == 0 && String.IsNullOrWhiteSpace(ConfigurationManager.AppSettings["fullTextServerAddress"])) throw new ApplicationException("No Full-Text servers configured for searching.");
                        foreach (Server s in servers)
                        {
                            //If this server has the SearchOnly flag set, put it in the SearchOnlyServers list, otherwise, put it in the MixedMode one
                            if (s.Flags.HasFlag(ServerFlags.SearchOnly))
                            {
                                // Contains relies on Server equality, which prevents duplicate
                                // entries and the uneven rotation they would cause.
                                if (!_servers.SearchOnlyServers.Contains(s)) _servers.SearchOnlyServers.Add(s);
                            }
                            else
                            {
                                if (!_servers.MixedModeServers.Contains(s)) _servers.MixedModeServers.Add(s);
                            }
                        }

                        var fullTextServer = ConfigurationManager.AppSettings["fullTextServerAddress"];
                        if (!String.IsNullOrWhiteSpace(fullTextServer))
                        {
                            try
                            {
                                // The lists are cleared before the address is validated, so an
                                // invalid address leaves both lists empty.
                                _servers.SearchOnlyServers.Clear();
                                _servers.MixedModeServers.Clear();
                                // Constructed only so that an invalid address throws into the
                                // catch below.
                                new Uri(fullTextServer);
                                var ftMaxResults = ConfigurationManager.AppSettings["fullTextServerMaxResults"];
                                int configuredFTMaxResults = 250;
                                // A missing or non-numeric setting falls back to 250, because
                                // TryParse sets the out value to 0 on failure.
                                if(!Int32.TryParse(ftMaxResults, out configuredFTMaxResults))
                                {
                                    configuredFTMaxResults = 250;
                                }
                                _servers.SearchOnlyServers.Add(new Server()
                                {
                                    Address = new Uri(fullTextServer),
                                    MaxResults = configuredFTMaxResults,
                                    ServerName = fullTextServer
                                });
                            }
                            catch (Exception)
                            {
                                Log.WriteError("Unable to communicate with Full-Text service specified in configuration.");
                            }
                        }
                        //Reset the positions, and then cache the object
                        _mixedModePosition = _servers.MixedModeServerPosition = _searchOnlyPosition = _servers.SearchOnlyServerPosition = 0;
                        // An empty result is not cached, so the next call rebuilds and retries;
                        // with both lists empty, the router's loops do not run and it throws.
                        if (_servers.SearchOnlyServers.Count > 0 || _servers.MixedModeServers.Count > 0)
                            cache.AddItem(CacheKey.FTServers, _servers);
                    }
                }
            }
            else
            {
                //Update the positions with the contents of the cache
                _mixedModePosition = _servers.MixedModeServerPosition;
                _searchOnlyPosition = _servers.SearchOnlyServerPosition;
            }
        }
    }
}
