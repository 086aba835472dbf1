/*
 * Passes each notification bar item and filter copy request straight to the injected data access,
 * adding no logic of its own. Listing, inserting single items or lists, deleting by ID, creating a
 * filter from a copy-filter item, and finding unassigned users for a filter all keep the data
 * layer's results and exceptions unchanged.
 */
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;

using System.Collections.Generic;

namespace Meldanix.WorkView.Core.Services
{
	internal class FilterCopyService : IFilterCopyService
	{
		private readonly IFilterCopyDataAccess _filterCopyDataAccess;

		/// <summary>
		/// The data access is stored without a null check, unlike the guarded constructors of the
		/// other services.
		/// </summary>
		public FilterCopyService(IFilterCopyDataAccess filterCopyDataAccess)
		{
			_filterCopyDataAccess = filterCopyDataAccess;
		}

		public ICoreObjectList<INotificationBarItem> GetNotificationBarItems(ISession session, long userId)
		{
			return _filterCopyDataAccess.GetNotificationBarItems(session, userId);
		}

		public void Insert(string dataSourceName, INotificationBarItem filterCopy)
		{
			_filterCopyDataAccess.Insert(dataSourceName, filterCopy);
		}

		public void DeleteNotificationBarItem(string dataSourceName, long id)
		{
			_filterCopyDataAccess.DeleteNotificationBarItem(dataSourceName, id);
		}

		public bool CreateFilterFromCopyFilterNotificationBarItem(ISession session, long notificationBarItemId)
		{
			return _filterCopyDataAccess.CreateFilterFromCopyFilterNotificationBarItem(session, notificationBarItemId);
		}

		public IList<UnassignedUser> GetUnassignedUsers(ISession session, IFilter filter)
		{
			return _filterCopyDataAccess.GetUnassignedUsers(session, filter);
		}

		public void Insert(string dataSourceName, IEnumerable<INotificationBarItem> list)
		{
			_filterCopyDataAccess.Insert(dataSourceName, list);
		}
	}
}
