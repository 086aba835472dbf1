/*
 * Keeps one user security repository per data source inside that data source's cache. It asks the
 * factory for a new repository through the cache and removes the repository on request. Both
 * methods cast the cache to its private interface to reach typed item storage, so the repository
 * is stored next to the other cached data of that data source.
 */
using Meldanix.Common;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	internal class UserSecurityRepositoryProvider : IUserSecurityRepositoryProvider
	{
		private readonly IDataSourceCacheProvider _dataSourceCacheProvider;
		private readonly IUserSecurityRepositoryFactory _userSecurityRepositoryFactory;

		public UserSecurityRepositoryProvider(IDataSourceCacheProvider dataSourceCacheProvider, IUserSecurityRepositoryFactory userSecurityRepositoryFactory)
		{
			Guard.VerifyArgumentNotNull(dataSourceCacheProvider, nameof(dataSourceCacheProvider));
			Guard.VerifyArgumentNotNull(userSecurityRepositoryFactory, nameof(userSecurityRepositoryFactory));

			_dataSourceCacheProvider = dataSourceCacheProvider;
			_userSecurityRepositoryFactory = userSecurityRepositoryFactory;
		}

		public IUserSecurityRepository GetUserSecurityRepository(string dataSourceName)
		{
			// Together these checks require a name with at least one non-whitespace character.
			Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			var cache = (IDataSourceCachePrivate)(_dataSourceCacheProvider.GetDataSourceCache(dataSourceName));
			// The factory delegate is handed to the cache. The lambda ignores its dsn argument and
			// builds the repository from the outer dataSourceName.
			return cache.GetCachedItem(dsn => _userSecurityRepositoryFactory.CreateUserSecurityRepository(dataSourceName));
		}

		public void ClearUserSecurityRepository(string dataSourceName)
		{
			Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			var cache = (IDataSourceCachePrivate)(_dataSourceCacheProvider.GetDataSourceCache(dataSourceName));
			// Removes the cached IUserSecurityRepository entry by its type.
			cache.RemoveItem<IUserSecurityRepository>();
		}
	}
}
