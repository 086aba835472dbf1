/*
 * Fetches the user-defined notifications for one object straight from the data access layer on
 * every call. Nothing is cached, so it reports no cache keys to clear.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Core.Providers
{
	internal class UserDefinedNotificationProvider : ProviderBase, IUserDefinedNotificationProvider
	{
		private readonly IUserDefinedNotificationDataAccess _userNotificationDataAccess;

		/// <summary>
		/// Passes only the cache provider to the base constructor and rejects a null data access
		/// argument.
		/// </summary>
		public UserDefinedNotificationProvider(IDataSourceCacheProvider dataSourceCacheProvider, IUserDefinedNotificationDataAccess userNotificationDataAccess) : base(dataSourceCacheProvider)
		{
			Guard.VerifyArgumentNotNull(userNotificationDataAccess, "userNotificationDataAccess");
			_userNotificationDataAccess = userNotificationDataAccess;
		}

		public ICoreObjectList<IUserDefinedNotification> GetNotificationsForObject(string dataSourceName, long objectId)
		{
			return _userNotificationDataAccess.GetNotificationsForObject(dataSourceName, objectId);
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			return Enumerable.Empty<string>();
		}
	}
}
