/*
 * Shared base for providers that read from a per-data-source cache. It holds the cache provider
 * and, optionally, a user security service, and hands out the public or private cache interface
 * for a data source name. Subclasses list their cache keys through CacheKeysToClear, and
 * ClearCache removes each of them from that data source's cache.
 */
using Meldanix.Common;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Providers
{
    abstract class ProviderBase : IProviderBase
    {
        private readonly IDataSourceCacheProvider _dataSourceCacheProvider;
        private readonly IUserSecurityService _userSecurityService;

        /// <summary>
        /// ClearCache removes each key yielded here; subclasses build keys with
        /// DataSourceCollectionCacheKey or use literal strings.
        /// </summary>
        protected abstract IEnumerable<string> CacheKeysToClear();

        internal ProviderBase(IDataSourceCacheProvider dataSourceCacheProvider, IUserSecurityService userSecurityService)
        {
            Guard.VerifyArgumentNotNull(dataSourceCacheProvider, nameof(dataSourceCacheProvider));
            Guard.VerifyArgumentNotNull(userSecurityService, nameof(userSecurityService));

            _dataSourceCacheProvider = dataSourceCacheProvider;
            _userSecurityService = userSecurityService;
        }

        /// <summary>
        /// Leaves the security service null, so reading UserSecurityService on such an instance
        /// throws ArgumentNullException naming the concrete type.
        /// </summary>
        internal ProviderBase(IDataSourceCacheProvider dataSourceCacheProvider)
        {
            Guard.VerifyArgumentNotNull(dataSourceCacheProvider, nameof(dataSourceCacheProvider));

            _dataSourceCacheProvider = dataSourceCacheProvider;
            _userSecurityService = null;
        }

        public IDataSourceCacheProvider DataSourceCacheProvider => _dataSourceCacheProvider;

        /// <summary>
        /// This is the implementation for the user security service for retreiving use groups and permissions.
        /// </summary>
        public IUserSecurityService UserSecurityService => _userSecurityService ??
                                                           throw new ArgumentNullException(
                                                               GetType().FullName +
                                                               " did not get constructed with a UserSecurityService parameter.");

        internal IDataSourceCache GetDataSourceCache(string dataSourceName)
        {
            return _dataSourceCacheProvider.GetDataSourceCache(dataSourceName);
        }

        internal IDataSourceCachePrivate GetPrivateDataSourceCacheInterface(string dataSourceName)
        {
            // A direct cast: a cache that doesn't implement IDataSourceCachePrivate throws
            // InvalidCastException.
            return (IDataSourceCachePrivate)GetDataSourceCache(dataSourceName);
        }

        protected IUserDefinedCache GetUserDefinedCache(string dataSourceName)
        {
            return GetPrivateDataSourceCacheInterface(dataSourceName).GetUserDefinedCache();
        }

        public void ClearCache(string dataSourceName)
        {
            var dataSourceCacheProvider = GetPrivateDataSourceCacheInterface(dataSourceName);
            foreach (var cacheKey in CacheKeysToClear())
            {
                dataSourceCacheProvider.RemoveItemByKey(cacheKey);
            }
        }

        public void ClearUserDefinedCache(ISession session)
        {
            // Clears only the entries of the session's user, in the session's data source.
            GetUserDefinedCache(session.DataSourceName).ClearUserDefinedCache(session.UserID);
        }

        /// <summary>
        /// Uses the type name of ICoreObjectList&lt;T&gt;, so each element type gets its own key
        /// and the same T always gives the same string.
        /// </summary>
        protected String DataSourceCollectionCacheKey<T>()
        {
            return typeof(Meldanix.ICoreObjectList<T>).ToString();
        }
    }
}
