/*
 * Builds, removes and updates filter bar items and their per-user settings by turning calls into
 * data-access operations on a session's data source. Create and delete keep dependent rows in
 * step: deleting an item also removes its user settings, its filter when that filter is
 * user-defined, and its user security objects. Reads go through provider properties taken from the
 * injected provider access, and writes go through data-access properties from the facade. After a
 * change, the filter bar, item, filter and application provider caches are cleared unless the
 * caller opts out, so later reads see the new rows.
 */
using FenteLor;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

using System;

namespace Meldanix.WorkView.Core.Services
{
	/// <summary>
	/// Keeps no state of its own beyond the four injected collaborators; each property below reads
	/// through them on every access.
	/// </summary>
	internal class FilterBarItemService : IFilterBarItemService
	{
		private readonly IProviderAccess _providerAccess;
		private readonly IDataObjectHelper _dataObjectHelper;
		private readonly IDataAccessFacade _dataAccessFacade;
		private readonly IUserSecurityService _userSecurityService;

		/// <summary>
		/// Each dependency is checked through the guard helper before any field is assigned.
		/// </summary>
		public FilterBarItemService(IProviderAccess providerAccess, IDataObjectHelper dataObjectHelper, IDataAccessFacade dataAccessFacade, IUserSecurityService userSecurityService)
		{
			Common.Guard.VerifyArgumentNotNull(providerAccess, nameof (providerAccess));
			Common.Guard.VerifyArgumentNotNull(dataObjectHelper, nameof (dataObjectHelper));
			Common.Guard.VerifyArgumentNotNull(dataAccessFacade, nameof (dataAccessFacade));
			Common.Guard.VerifyArgumentNotNull(userSecurityService, nameof (userSecurityService));
			_providerAccess = providerAccess;
			_dataObjectHelper = dataObjectHelper;
			_dataAccessFacade = dataAccessFacade;
			_userSecurityService = userSecurityService;
		}

		private IFilterBarItemProvider FilterBarItemProvider => _providerAccess.FilterBarItemProvider;

		private IFilterBarProvider FilterBarProvider => _providerAccess.FilterBarProvider;

		private IFilterProvider FilterProvider => _providerAccess.FilterProvider;

		private IApplicationProvider ApplicationProvider => _providerAccess.ApplicationProvider;

		private IFilterBarItemUserSettingsProvider FilterBarItemUserSettingsProvider => _providerAccess.FilterBarItemUserSettingsProvider;

		private IFilterBarItemUserSettingsDataAccess FilterBarItemUserSettingsDataAccess => _dataAccessFacade.FilterBarItemUserSettingsDataAccess;

		private ILegacyWorkView LegacyWorkView => _dataObjectHelper.LegacyWorkView;

		private IFilterBarItemDataAccess FilterBarItemDataAccess => _dataAccessFacade.FilterBarItemDataAccess;

		private IFilterDataAccess FilterDataAccess => _dataAccessFacade.FilterDataAccess;

		/// <summary>
		/// A null filter fails at filter.ID before anything is written. Passing false for
		/// flushCache leaves all four provider caches as they were, so a caller inserting many
		/// items can clear them once afterwards.
		/// </summary>
		public IFilterBarItem CreateAndInsert(ISession session, long filterBarId, IFilter filter, string filterBarItemName, long sequenceId, bool flushCache = true)
		{
			rmfilterbaritem obj = new rmfilterbaritem();
			obj.filterbarid = filterBarId;
			obj.filterid = filter.ID;
			obj.filterbaritemname = filterBarItemName;
			obj.sequenceid = sequenceId;
			// The new item's key comes from the key generator for this data source, keyed by the
			// lower-cased table name.
			obj.filterbaritemid = KeyGenerator.GenerateKey<rmkey>(session.DataSourceName, (rmfilterbaritem.TableName.ToLowerInvariant()));
			rmfilterbaritem dataObject = obj;
			// The returned wrapper is built over the same data object that is inserted below.
			FilterBarItem filterBarItem = new FilterBarItem(session.DataSourceName, dataObject, _dataObjectHelper);
			// Only items whose filter is user-defined are tied to the session user.
			if (filter.IsUserDefined)
			{
				filterBarItem.UserNum = session.User.ID;
			}

			FilterBarItemDataAccess.Insert(session.DataSourceName, dataObject);
			if (flushCache)
			{
				FilterBarProvider.ClearCache(session.DataSourceName);
				FilterBarItemProvider.ClearCache(session.DataSourceName);
				FilterProvider.ClearCache(session.DataSourceName);
				ApplicationProvider.ClearCache(session.DataSourceName);
			}

			return filterBarItem;
		}

		/// <summary>
		/// Looks the ID up first among the data source's items, then among the session's
		/// user-defined items, and passes the first match to the full delete.
		/// </summary>
		public void Delete(ISession session, long filterBarItemId)
		{
			var filterBarItem = FilterBarItemProvider.GetFilterBarItems(session.DataSourceName).Find(filterBarItemId);
			if (filterBarItem is null)
			{
				filterBarItem = FilterBarItemProvider.GetUserDefinedFilterBarItems(session, 0L).Find(filterBarItemId);
			}

			if (filterBarItem is null)
			{
				// Raised when the ID is in neither list, so nothing is removed.
				throw new Exception($"Cannot delete FilterBarItem with specified ID {filterBarItemId} - It could not be found.");
			}

			Delete(session, filterBarItem);
		}

		/// <summary>
		/// Dependents are removed in a fixed order: user settings, then the item row, then a
		/// user-defined filter, then security objects, then caches.
		/// </summary>
		public void Delete(ISession session, IFilterBarItem filterBarItem, bool flushCache = true)
		{
			Common.Guard.VerifyArgumentNotNull(filterBarItem, nameof (filterBarItem));
			IFilterBarItemUserSettings filterBarItemUserSettings = FilterBarItemUserSettingsProvider.GetFilterBarItemUserSettings(session, filterBarItem.ID);
			if (filterBarItemUserSettings != null)
			{
				FilterBarItemUserSettingsDataAccess.DeleteFilterBarItemUserSettings(session.DataSourceName, filterBarItemUserSettings.ID);
			}

			// The user-defined flag and the filter are read before the item row is deleted below.
			bool isUserDefined = filterBarItem.GetFilter(session).IsUserDefined;
			IFilter filter = filterBarItem.GetFilter(session);
			FilterBarItemDataAccess.Delete(session.DataSourceName, filterBarItem.ID);
			if (isUserDefined)
			{
				// Shared filters stay; only a filter flagged user-defined is deleted along with
				// its item.
				FilterDataAccess.DeleteFilter(filter);
			}

			_userSecurityService.DeleteUserObjects(session.DataSourceName, ObjectType.FilterBarItem, filterBarItem.ID);
			if (flushCache)
			{
				FilterBarItemProvider.ClearCache(session.DataSourceName);
				FilterBarProvider.ClearCache(session.DataSourceName);
				FilterProvider.ClearCache(session.DataSourceName);
				ApplicationProvider.ClearCache(session.DataSourceName);
			}
		}

		/// <summary>
		/// Writes a copy of the item's data object back to the data source.
		/// </summary>
		public void Update(string dataSourceName, IFilterBarItem filterBarItem)
		{
			FilterBarItemDataAccess.Update(dataSourceName, filterBarItem.GetDataObjectCopy());
		}

		/// <summary>
		/// Builds a settings row for the session user with a freshly generated key, wraps it,
		/// inserts it, then clears that user's settings cache.
		/// </summary>
		public IFilterBarItemUserSettings CreateFilterBarItemUserSettings(ISession session, long filterBarItemId, FilterBarItemUserSettingsFlags flags)
		{
			rmfilterbaritemusersettings obj = new rmfilterbaritemusersettings();
			obj.filterbaritemid = filterBarItemId;
			// The flags enum is stored as its long value.
			obj.flags = (long)flags;
			obj.fbisettingsid = (_dataObjectHelper.KeyGenerator.GenerateKey<rmkey>(session.DataSourceName, rmfilterbaritemusersettings.TableName.ToLowerInvariant()));
			obj.usernum = session.UserID;
			rmfilterbaritemusersettings dataObject = obj;
			IFilterBarItemUserSettings result = _dataObjectHelper.HelperObjectFactory.CreateFilterBarItemUserSettings(session.DataSourceName, dataObject);
			FilterBarItemUserSettingsDataAccess.InsertFilterBarItemUserSettings(session.DataSourceName, dataObject);
			_providerAccess.FilterBarItemUserSettingsProvider.ClearUserCache(session);
			return result;
		}

		/// <summary>
		/// Saves a copy of the settings' data object to the named data source.
		/// </summary>
		public void UpdateFilterBarItemUserSettings(string dataSourceName, IFilterBarItemUserSettings filterBarItemUserSettings)
		{
			FilterBarItemUserSettingsDataAccess.UpdateFilterBarItemUserSettings(dataSourceName, filterBarItemUserSettings.GetDataObjectCopy());
		}
	}
}
