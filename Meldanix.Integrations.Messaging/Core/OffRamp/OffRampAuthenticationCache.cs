/*
 * Caches authentication responses per off-ramp in the data source's server cache. All responses
 * sit in one map stored under a single messaging cache key, keyed by the off-ramp ID as text, so
 * ID 42 becomes "42". A read returns a response only when it carries a token that either needs no
 * access token or holds a valid JWT. In every other case the caller gets null and has to
 * authenticate again.
 */
using Meldanix.Core;
using Meldanix.Integrations.Messaging.Transport;

namespace Meldanix.Integrations.Messaging.Core.OffRamp
{
    public static class OffRampAuthenticationCache
    {
        public static AuthenticationResponse GetAuthenticationResponseCache(Session session, long offRampID)
        {
            AuthenticationResponse response = null;
            ServerCache serverCache = DataSource.GetCache(session.DataSourceName);
            if (serverCache.ContainsKey(MessagingCacheKeys.OffRampAuthenticationResponseCacheKey))
            {
                if (serverCache.TryGetValueFromCacheMap(MessagingCacheKeys.OffRampAuthenticationResponseCacheKey, offRampID.ToString(), out response))
                {
                    if (response != null && response.AuthorizationToken != null)
                    {
                        // A token that requires an access token is usable only while its JWT is
                        // valid; an expired one falls through to null even though it is still
                        // cached.
                        if (response.AuthorizationToken.RequiresAccessToken && response.AuthorizationToken.IsValidJwTToken)
                        {
                            return response;
                        }                        
                        if (response.AuthorizationToken.RequiresAccessToken == false)
                        {
                            return response;
                        }
                    }
                }
            }

            return null;
        }

        public static void AddAuthenticationResponseCache(Session session, long offRampID, AuthenticationResponse response)
        {
            ServerCache serverCache = DataSource.GetCache(session.DataSourceName);
            CacheMap cacheMap;
            // The first add for a data source creates the map and registers it under the cache
            // key; later adds replace the entry for the same off-ramp ID.
            if (serverCache.TryGetItem(MessagingCacheKeys.OffRampAuthenticationResponseCacheKey, out cacheMap))
            {
                cacheMap.AddOrReplace(offRampID.ToString(), response);
            }
            else
            {
                cacheMap = new CacheMap();
                cacheMap.TryAdd(offRampID.ToString(), response);
                serverCache.TryAddItem(MessagingCacheKeys.OffRampAuthenticationResponseCacheKey, cacheMap);
            }
        }
    }
}
