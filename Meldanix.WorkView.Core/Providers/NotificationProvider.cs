using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core;
using Meldanix.WorkView;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	/// <summary>
	/// Concrete implementation of the <c>INotificationProvider</c> interface
	/// </summary>
	internal class NotificationProvider : ProviderBase, INotificationProvider
	{
		/// <summary>
		/// Not checked for null in the constructor; a null value fails only on the first call that
		/// uses it.
		/// </summary>
		private readonly INotificationDataAccess _notificationDataAccess;

		public NotificationProvider(IDataSourceCacheProvider dataSourceCacheProvider, INotificationDataAccess notificationDataAccess)
			: base(dataSourceCacheProvider)
		{
			_notificationDataAccess = notificationDataAccess;
		}

		/// <summary>
		/// Retrieves the <c>ISystemNotification</c> object with the given internal unique identifier.
		/// </summary>
		/// <param name="dataSourceName">The data source under which the ID exists.</param>
		/// <param name="notificationId">The notification unique internal identifier.</param>
		/// <returns><c>ISystemNotification</c> object which represents a notification.</returns>
		/// <exception cref="Meldanix.WorkView.WorkViewException">When WorkView encounters an underlying system error.</exception>
		public ISystemNotification FromID(String dataSourceName, long notificationId)
		{
			// Goes straight to data access without the cache or argument checks that other lookups
			// here use.
			return _notificationDataAccess.GetNotificationById(dataSourceName, notificationId);
		}

		/// <summary>
		/// Retrieves a collection of all <c>Notification</c> objects within the system.
		/// </summary>
		/// <param name="dataSourceName">The data source name.</param>
		/// <returns><c>ICoreObjectList</c> containing all members of <c>Notification</c> objects for the given data source.</returns>
		/// <exception cref="Meldanix.WorkView.WorkViewException">When WorkView encounters an underlying system error.</exception>
		public ICoreObjectList<ISystemNotification> GetNotifications(String dataSourceName)
		{
			return _notificationDataAccess.GetAllNotifications(dataSourceName);
		}



		#region INotificationProvider Members

		/// <summary>
		/// Retrieves the <c>Notification</c> objects owned by the given class.
		/// </summary>
		/// <param name="dataSourceName">The data source name.</param>
		/// <param name="wvClass">The class owning the notifications.</param>
		/// <returns><c>ICoreObjectList</c> containing the <c>Notification</c> objects of the given class.</returns>
		public ICoreObjectList<ISystemNotification> GetNotifications(String dataSourceName, IClass wvClass)
		{
			// Attempt to find in cache, otherwise create and retrieve
			return GetPrivateDataSourceCacheInterface(dataSourceName).GetOrAddAssociationMap("ClassID2Notifications", wvClass.ID,
				() => GetNotifications_NotCached(dataSourceName, wvClass.ID));
		}

		/// <summary>
		/// Builds the per-class list that the cache stores under "ClassID2Notifications"; it runs
		/// only on a cache miss for that class ID.
		/// </summary>
		private ICoreObjectList<ISystemNotification> GetNotifications_NotCached(String dataSourceName, long classID)
		{
			var notifications = GetNotifications(dataSourceName);
			// Only notifications whose owner is a class with this exact ID are kept; system-owned
			// ones are excluded and are returned by GetGlobalNotifications instead.
			return new CoreObjectList<ISystemNotification>(from o in notifications
														   where o.OwnerObjectType == ObjectType.Class && o.OwnerObjectID == classID
														   select o);
		}

		/// <summary>
		/// Retrieves a collection of all <c>Notification</c> objects within the system that are global in scope.
		/// </summary>
		/// <param name="dataSourceName">The data source name.</param>
		/// <returns><c>ICoreObjectList</c> containing all members of <c>Notification</c> objects for the given data source.</returns>
		/// <exception cref="Meldanix.WorkView.WorkViewException">When WorkView encounters an underlying system error.</exception>
		public ICoreObjectList<ISystemNotification> GetGlobalNotifications(String dataSourceName)
		{
			// Not cached; every call rescans the full notification list.
			var unfilteredSet = GetNotifications(dataSourceName);
			var retVal = new CoreObjectList<ISystemNotification>();
			foreach (var item in unfilteredSet)
			{
				if (item.OwnerObjectType == ObjectType.System)
				{
					retVal.Add(item);
				}
			}
			return retVal;
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return this.DataSourceCollectionCacheKey<INotification>();
			// Must match the map name used in GetNotifications so per-class lists are dropped
			// along with the full collection.
			yield return "ClassID2Notifications";
		}
		#endregion
	}
}
