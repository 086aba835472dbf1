/*
 * Reads and writes the saved filter configuration: filter bars, bar items, per-user item settings,
 * sub-filters, filters with their view attributes, constraints, entry attributes and sorts, and
 * per-user filter overrides. Fixed queries are built once as fields, and queries that vary by user
 * are built per call. Each read opens a new database context for the named data source and wraps
 * every returned row in a domain object that carries the data source name. Most single-row writes
 * are passed on to the command data access. User-defined filters are loaded first, and each
 * dependent list is then fetched sorted by filter ID and handed out to its filter in one pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess {
	/// <summary>
	/// One instance serves all of the listed filter interfaces, so every read and write for these
	/// tables goes through the two dependencies injected below.
	/// </summary>
	internal class FilterDataAccess : DataAccessBase, IFilterBarDataAccess, IFilterBarItemDataAccess, IFilterBarSubFilterDataAccess, IFilterBarItemUserSettingsDataAccess, IFilterDataAccess, IFilterViewAttributeDataAccess, IFilterEntryAttributeDataAccess, IFilterSortDataAccess, IFilterConstraintDataAccess, IFilterUserOverrideDataAccess {
        /// <summary>
        /// The left outer join keeps bars that have no application link row. A bar linked to
        /// several application rows comes back once per link, ordered by the link's sequence.
        /// </summary>
        private IQuery _getAllFilterBars = Select.Columns(rmfilterbar.Columns.All, rmapplicationfilterbars.Columns.All)
            .From<rmfilterbar>()
            .LeftOuterJoin<rmapplicationfilterbars>()
            .On.Column(rmfilterbar.Columns.FILTERBARID).Equals.Column(rmapplicationfilterbars.Columns.FILTERBARID)
            .OrderAscendingBy.Column(rmapplicationfilterbars.Columns.SEQUENCEID)
            .EndQuery;
        /// <summary>
        /// Takes a single user-number parameter, supplied by GetFilterBarItemUserSettings.
        /// </summary>
        private IQuery _getAllFilterBarItemUserSettingsForUser = Select.Columns(rmfilterbaritemusersettings.Columns.All)
            .From<rmfilterbaritemusersettings>()
            .Where.Column(rmfilterbaritemusersettings.Columns.USERNUM).Equals.Value
            .EndQuery;
        private IQuery _getAllFilterBarSubFilters = Select.Columns(rmfilterbarsubfilters.Columns.All)
            .From<rmfilterbarsubfilters>()
            .OrderAscendingBy.Column(rmfilterbarsubfilters.Columns.SUBFILTERID)
            .EndQuery;
        /// <summary>
        /// The zero is a constant rather than a parameter, so this query runs with no arguments and
        /// returns only shared filters, where the user number is zero or null.
        /// </summary>
        private IQuery _getAllFilters = Select.Columns(rmfilter.Columns.All)
            .From<rmfilter>()
            .Where.Column(rmfilter.Columns.USERNUM).Equals.ConstantValue(0)
            .Or.Column(rmfilter.Columns.USERNUM).Is.Null
            .OrderAscendingBy.Column(rmfilter.Columns.RMFILTERNAME)
            .EndQuery;
        /// <summary>
        /// Its one parameter is always 0 when GetFilterBarItems uses it, so it matches shared items
        /// stored with either 0 or null. Rows come grouped by bar and then in sequence order.
        /// </summary>
        private IQuery _getAllFilterBarItemsZeroUserNum = Select.Columns(rmfilterbaritem.Columns.All)
            .From<rmfilterbaritem>()
            .Where.Column(rmfilterbaritem.Columns.USERNUM).Equals.Value
            .Or.Column(rmfilterbaritem.Columns.USERNUM).Is.Null
            .OrderAscendingBy.Column(rmfilterbaritem.Columns.FILTERBARID)
            .OrderAscendingBy.Column(rmfilterbaritem.Columns.SEQUENCEID)
            .EndQuery;
        /// <summary>
        /// Matches only the exact user number, so shared rows with a null user number are excluded.
        /// </summary>
        private IQuery _getAllFilterBarItemsByUser = Select.Columns(rmfilterbaritem.Columns.All)
            .From<rmfilterbaritem>()
            .Where.Column(rmfilterbaritem.Columns.USERNUM).Equals.Value
            .OrderAscendingBy.Column(rmfilterbaritem.Columns.FILTERBARID)
            .OrderAscendingBy.Column(rmfilterbaritem.Columns.SEQUENCEID)
            .EndQuery;
        private IQuery _getFilterByID = Select.Columns(rmfilter.Columns.All)
            .From<rmfilter>()
            .Where.Column(rmfilter.Columns.FILTERID).Equals.Value
            .EndQuery;
        private IQuery _getUserDefinedFiltersForUser = Select.Columns(rmfilter.Columns.All)
            .From<rmfilter>()
            .Where.Column(rmfilter.Columns.USERNUM).Equals.Value
            .OrderAscendingBy.Column(rmfilter.Columns.RMFILTERNAME)
            .EndQuery;
        /// <summary>
        /// Parameters are bound in order: filter ID first, then user number.
        /// </summary>
        private IQuery _getFilterUserOverrides = Select.Columns(rmfilteruseroverrides.Columns.All)
            .From<rmfilteruseroverrides>()
            .Where.Column(rmfilteruseroverrides.Columns.FILTERID).Equals.Value
            .And.Column(rmfilteruseroverrides.Columns.USERNUM).Equals.Value
            .OrderAscendingBy.Column(rmfilteruseroverrides.Columns.SEQUENCEID)
            .EndQuery;
        /// <summary>
        /// Matches on filter ID alone, so it removes the overrides of every user for that filter.
        /// </summary>
        private IModifierQuery _deleteFilterUserOverrides = Delete<rmfilteruseroverrides>.Where
            .Column(rmfilteruseroverrides.Columns.FILTERID).Equals.Value
            .EndQuery;

		/// <summary>
		/// Passed into each domain object this class builds.
		/// </summary>
		private readonly IDataObjectHelper _dataObjectHelper;
		/// <summary>
		/// Handles the generic insert, update, delete, by-ID and list operations this class passes
		/// on.
		/// </summary>
		private readonly IDBCommandDataAccess _dbCommandDataAccess;

		public FilterDataAccess(IDataObjectHelper dataObjectHelper, IDBCommandDataAccess dbCommandDataAccess) {
			// Both dependencies are checked here so that later calls can use them without null
			// checks.
			Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
			Guard.VerifyArgumentNotNull(dbCommandDataAccess, "dbCommandDataAccess");

			_dataObjectHelper = dataObjectHelper;
			_dbCommandDataAccess = dbCommandDataAccess;
		}

		public ICoreObjectList<IFilterBar> GetFilterBars(string dataSourceName) {
			// A blank data source name is rejected before any context is opened.
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			DatabaseContext context = GetNewDatabaseContext(dataSourceName);
			CoreObjectList<IFilterBar> filterBars = new CoreObjectList<IFilterBar>();

			// Each joined row supplies both the bar and its application link part to one
			// FilterBar.
			foreach (AggregateDataObject dataObj in context.Execute(_getAllFilterBars)) {
				IFilterBar filterBar = new FilterBar(dataSourceName, dataObj.GetDataObject<rmfilterbar>(), dataObj.GetDataObject<rmapplicationfilterbars>(), _dataObjectHelper);

				filterBars.Add(filterBar);
			}
			return filterBars;
		}
		
		/// <summary>
		/// Writes a filter bar item row. Insert, Update and Delete for bar items need no work
		/// beyond the command data access.
		/// </summary>
		public void Insert(string dataSourceName, rmfilterbaritem item) {
			_dbCommandDataAccess.Insert(dataSourceName, item);
		}

		public void Update(string dataSourceName, rmfilterbaritem item) {
			_dbCommandDataAccess.Update(dataSourceName, item);
		}

		/// <summary>
		/// A user number of 0 selects the query that accepts 0 or null. Any other value needs an
		/// exact match. Both queries get forUserNum as their single parameter. For example, 0
		/// returns the shared items and 42 returns only the items stored for user 42.
		/// </summary>
		public ICoreObjectList<IFilterBarItem> GetFilterBarItems(string dataSourceName, long forUserNum = 0L) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			DatabaseContext context = GetNewDatabaseContext(dataSourceName);
			IEnumerable<AggregateDataObject> dataObjects;
			if (forUserNum == 0L) {
				dataObjects = context.Execute(_getAllFilterBarItemsZeroUserNum, forUserNum);
			}
			else {
				dataObjects = context.Execute(_getAllFilterBarItemsByUser, forUserNum);
			}
			CoreObjectList<IFilterBarItem> retVal = new CoreObjectList<IFilterBarItem>();

			foreach (AggregateDataObject dataObj in dataObjects) {
				// Bar items are wrapped without any per-user post-processing. Ordering comes from
				// the query.
				IFilterBarItem FilterBar = new FilterBarItem(dataSourceName, dataObj.GetDataObject<rmfilterbaritem>(), _dataObjectHelper);

				retVal.Add(FilterBar);
			}

			return retVal;
		}

		/// <summary>
		/// Same lookup as GetFilterBarItems, but the user number is required. Passing 0 still
		/// returns the shared items.
		/// </summary>
		public ICoreObjectList<IFilterBarItem> GetUserDefinedFilterBarItems(string dataSourceName, long forUserNum) {
			return GetFilterBarItems(dataSourceName, forUserNum);
		}

		public IFilterBarItem FromID(string dataSourceName, long filterBarItemId) {
			// The factory lambda turns the row found by ID into a FilterBarItem bound to the same
			// data source.
			return _dbCommandDataAccess.FromID<IFilterBarItem, rmfilterbaritem>(
					dataSourceName,
					filterBarItemId,
					dObj => CreateFilterBarItem(dataSourceName, dObj)
					);
		}

		private FilterBarItem CreateFilterBarItem(string dataSourceName, rmfilterbaritem fbi) {
			return new FilterBarItem(
				dataSourceName,
				fbi,
				_dataObjectHelper
				);
		}

		public void Delete(string dataSourceName, long id) {
			_dbCommandDataAccess.Delete<rmfilterbaritem>(dataSourceName, id);
		}

		/// <summary>
		/// The data source name is not checked here. Each row becomes a settings object, and the
		/// user ID is bound to the query's single parameter.
		/// </summary>
		public ICoreObjectList<IFilterBarItemUserSettings> GetFilterBarItemUserSettings(string dataSourceName, long userId) {
			Func<AggregateDataObject, IFilterBarItemUserSettings> action = aggObj => new FilterBarItemUserSettings(dataSourceName, aggObj.GetDataObject<rmfilterbaritemusersettings>());
			return _dbCommandDataAccess.GetDataObjects<IFilterBarItemUserSettings>(dataSourceName, _getAllFilterBarItemUserSettingsForUser, action, userId);
		}

		public void DeleteFilterBarItemUserSettings(string dataSourceName, long id) {
			_dbCommandDataAccess.Delete<rmfilterbaritemusersettings>(dataSourceName, id);
		}

		public void InsertFilterBarItemUserSettings(string dataSourceName, rmfilterbaritemusersettings item) {
			_dbCommandDataAccess.Insert(dataSourceName, item);
		}

		public void UpdateFilterBarItemUserSettings(string dataSourceName, rmfilterbaritemusersettings item) {
			_dbCommandDataAccess.Update(dataSourceName, item);
		}

		/// <summary>
		/// Sub-filters are returned in ascending sub-filter ID order, as the field query defines.
		/// </summary>
		public ICoreObjectList<IFilterBarSubFilter> GetFilterBarSubFilters(string dataSourceName) {
			return _dbCommandDataAccess.GetDataObjects<IFilterBarSubFilter>(dataSourceName, _getAllFilterBarSubFilters, ado => new FilterBarSubFilter(dataSourceName, ado.GetDataObject<rmfilterbarsubfilters>(), _dataObjectHelper));
		}

		/// <summary>
		/// Returns only shared filters, where the user number is 0 or null, sorted by name. Their
		/// dependent lists are not loaded here.
		/// </summary>
		public ICoreObjectList<IFilter> GetFilters(string dataSourceName) {
			return _dbCommandDataAccess.GetDataObjects<IFilter>(dataSourceName, _getAllFilters, ado => new Filter(dataSourceName, ado.GetDataObject<rmfilter>(), _dataObjectHelper, true));
		}

		public IFilter GetFilterByID(string dataSourceName, long filterID) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

			// Only the first row is used. An unknown ID gives null rather than an exception.
			AggregateDataObject ado = GetNewDatabaseContext(dataSourceName).Execute(_getFilterByID, filterID).FirstOrDefault();
			return ado == null ? null : new Filter(dataSourceName, ado.GetDataObject<rmfilter>(), _dataObjectHelper, true);
		}

		/// <summary>
		/// Builds UserDefinedFilter objects for the user's own filters by exact user-number match,
		/// then attaches their view attributes, constraints, entry attributes and sorts. The result
		/// is five queries against the same data source.
		/// </summary>
		public ICoreObjectList<IFilter> GetUserDefinedFilters(string dataSourceName, long forUserNum) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			DatabaseContext context = GetNewDatabaseContext(dataSourceName);

			CoreObjectList<IFilter> filters = new CoreObjectList<IFilter>();

			foreach (AggregateDataObject dataObj in context.Execute(_getUserDefinedFiltersForUser, forUserNum)) {
				IFilter filter = new UserDefinedFilter(dataSourceName, dataObj.GetDataObject<rmfilter>(), _dataObjectHelper);

				filters.Add(filter);
			}
			// Must run after the filter list is complete, because dependents are attached by
			// looking their filter up in this list.
			fillAllDependentListsForUserDefinedFilters(dataSourceName, forUserNum, filters);
			return filters;
		}

		/// <summary>
		/// Each dependent list is loaded with the same user number as the filters, so the subquery
		/// picks out the filter IDs of that user. Each list is then split into per-filter groups by
		/// fillDependentListsForFilters.
		/// </summary>
		private void fillAllDependentListsForUserDefinedFilters(string dataSourceName, long forUserNum, CoreObjectList<IFilter> filterList) {
			//view attributes
			ICoreObjectList<IFilterViewAttribute> viewDepList = GetFilterViewAttributes(dataSourceName, forUserNum);
			fillDependentListsForFilters(
					filterList,
					viewDepList,
					(fva => fva.FilterID),
					(filter, depList) => { filter.ViewAttributes = depList; });

			//constraints
			ICoreObjectList<IFilterConstraint> constraintDepList = GetFilterConstraints(dataSourceName, forUserNum);
			fillDependentListsForFilters(
					filterList,
					constraintDepList,
					(fc => fc.FilterID),
					((filter, depList) => { filter.FixedConstraints = depList; }));

			//entry attributes
			ICoreObjectList<IFilterEntryAttribute> entryDepList = GetFilterEntryAttributes(dataSourceName, forUserNum);
			fillDependentListsForFilters(
					filterList,
					entryDepList,
					(fea => fea.FilterID),
					(filter, depList) => { filter.EntryAttributes = depList; });

			//filter sorts
			ICoreObjectList<IFilterSort> filterSortDepList = GetFilterSorts(dataSourceName, forUserNum);
			fillDependentListsForFilters(
					filterList,
					filterSortDepList,
					(fc => fc.FilterID),
					(filter, depList) => { filter.FixedSorts = depList; });
		}

		/// <summary>
		/// Depends on masterDepList being sorted by filter ID, which the four dependent queries
		/// guarantee, so that each filter's entries are next to each other. Example with entries
		/// for filters 5, 5 and 7: at the third entry the ID changes from 5, so filter 5 gets [5a,
		/// 5b] and a new list starts. After the loop, filter 7 gets [7a]. Filters with no entries
		/// are never assigned, and an empty input assigns nothing.
		/// </summary>
		private void fillDependentListsForFilters<T>(CoreObjectList<IFilter> masterFilterList, ICoreObjectList<T> masterDepList, Func<T, long> getFilterID, Action<IFilter, CoreObjectList<T>> setCollectionMember) where T : class {
			// -1 means no entry has been seen yet, so this only works if no real filter ID is -1.
			long previousFilterID = -1L;
			CoreObjectList<T> tempDepList = new CoreObjectList<T>();
			foreach (T entry in masterDepList) {
				// A group is closed only when the ID changes after at least one entry. The first
				// entry just starts the first group.
				if (previousFilterID != getFilterID(entry) && previousFilterID != -1) {
					IFilter filter = masterFilterList.Find(previousFilterID);
					// Groups whose filter ID is not in the master list are dropped without error.
					if (filter != null) {
						setCollectionMember(filter, tempDepList);
					}
					// A new list is needed because the previous one now belongs to a filter, and
					// adding to it would corrupt that filter's collection.
					tempDepList = new CoreObjectList<T>();
				}
				previousFilterID = getFilterID(entry);
				tempDepList.Add(entry);
			}
			// Closes the last group, which the loop itself never reaches.
			if (previousFilterID != -1L) {
				IFilter filter = masterFilterList.Find(previousFilterID);
				if (filter != null) {
					setCollectionMember(filter, tempDepList);
				}
			}
		}


		public ICoreObjectList<IFilterViewAttribute> GetFilterViewAttributes(string dataSourceName, long forUserNum = 0L) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			// Built on each call because the subquery's shape depends on whether forUserNum is 0.
			// The single forUserNum argument fills the subquery's one parameter.
			IQuery query = Select.Columns(rmfilterviewattribute.Columns.All)
				.From<rmfilterviewattribute>()
				.Where.Column(rmfilterviewattribute.Columns.FILTERID).InQuery(GetSubQueryForFilterDependents(forUserNum))
				.OrderAscendingBy.Column(rmfilterviewattribute.Columns.FILTERID)
				.OrderAscendingBy.Column(rmfilterviewattribute.Columns.SEQUENCEID)
				.EndQuery;

			DatabaseContext context = GetNewDatabaseContext(dataSourceName);
			CoreObjectList<IFilterViewAttribute> viewAttributes = new CoreObjectList<IFilterViewAttribute>();
			foreach (AggregateDataObject dataObj in context.Execute(query, forUserNum)) {
				FilterViewAttribute viewAttribute = new FilterViewAttribute(dataSourceName, dataObj.GetDataObject<rmfilterviewattribute>(), _dataObjectHelper);
				// The requested user number is written onto each view attribute. The other
				// dependent loaders do not do this.
				viewAttribute.UserNum = forUserNum;
				viewAttributes.Add(viewAttribute);
			}

			return viewAttributes;
		}

		public ICoreObjectList<IFilterConstraint> GetFilterConstraints(string dataSourceName, long forUserNum = 0L) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			// Same filter-ID subquery and ordering as the view attribute query, so the results can
			// be grouped per filter.
			IQuery query = Select.Columns(rmfilterconstraint.Columns.All)
				.From<rmfilterconstraint>()
				.Where.Column(rmfilterconstraint.Columns.FILTERID).InQuery(GetSubQueryForFilterDependents(forUserNum))
				.OrderAscendingBy.Column(rmfilterconstraint.Columns.FILTERID)
				.OrderAscendingBy.Column(rmfilterconstraint.Columns.SEQUENCEID)
				.EndQuery;

			DatabaseContext context = GetNewDatabaseContext(dataSourceName);
			CoreObjectList<IFilterConstraint> filterConstraints = new CoreObjectList<IFilterConstraint>();
			foreach (AggregateDataObject dataObj in context.Execute(query, forUserNum)) {
				IFilterConstraint filterConstraint = new FilterConstraint(dataSourceName, dataObj.GetDataObject<rmfilterconstraint>(), _dataObjectHelper);

				filterConstraints.Add(filterConstraint);
			}

			return filterConstraints;
		}

		public ICoreObjectList<IFilterSort> GetFilterSorts(string dataSourceName, long forUserNum = 0L) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			// Ordered by filter ID and then sequence, which the grouping pass relies on.
			IQuery query = Select.Columns(rmfiltersort.Columns.All)
				.From<rmfiltersort>()
				.Where.Column(rmfiltersort.Columns.FILTERID).InQuery(GetSubQueryForFilterDependents(forUserNum))
				.OrderAscendingBy.Column(rmfiltersort.Columns.FILTERID)
				.OrderAscendingBy.Column(rmfiltersort.Columns.SEQUENCEID)
				.EndQuery;

			DatabaseContext context = GetNewDatabaseContext(dataSourceName);
			CoreObjectList<IFilterSort> filterSorts = new CoreObjectList<IFilterSort>();
			foreach (AggregateDataObject dataObj in context.Execute(query, forUserNum)) {
				IFilterSort filterConstraint = new FilterSort(dataSourceName, dataObj.GetDataObject<rmfiltersort>(), _dataObjectHelper);

				filterSorts.Add(filterConstraint);
			}

			return filterSorts;
		}

		public ICoreObjectList<IFilterEntryAttribute> GetFilterEntryAttributes(string dataSourceName, long forUserNum = 0L) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			// Selects entry attributes for the same filter set as the other dependent loaders, in
			// filter-then-sequence order.
			IQuery query = Select.Columns(rmfilterentryattribute.Columns.All)
				.From<rmfilterentryattribute>()
				.Where.Column(rmfilterentryattribute.Columns.FILTERID).InQuery(GetSubQueryForFilterDependents(forUserNum))
				.OrderAscendingBy.Column(rmfilterentryattribute.Columns.FILTERID)
				.OrderAscendingBy.Column(rmfilterentryattribute.Columns.SEQUENCEID)
				.EndQuery;

			DatabaseContext context = GetNewDatabaseContext(dataSourceName);
			CoreObjectList<IFilterEntryAttribute> filterEntryAttributes = new CoreObjectList<IFilterEntryAttribute>();
			foreach (AggregateDataObject dataObj in context.Execute(query, forUserNum)) {
				IFilterEntryAttribute filterEntryAttribute = new FilterEntryAttribute(dataSourceName, dataObj.GetDataObject<rmfilterentryattribute>(), _dataObjectHelper);

				filterEntryAttributes.Add(filterEntryAttribute);
			}

			return filterEntryAttributes;
		}

		/// <summary>
		/// Both branches have exactly one Value parameter, so callers always pass one argument.
		/// User number 0 selects the shared filters stored with 0 or null. Any other number selects
		/// only that user's filters.
		/// </summary>
		private ISubQuery GetSubQueryForFilterDependents(long usernum) {
			if (usernum == 0L) {
				return Select.Columns(rmfilter.Columns.FILTERID)
										.From<rmfilter>()
										.Where.Column(rmfilter.Columns.USERNUM).Equals.Value
										.Or.Column(rmfilter.Columns.USERNUM).Is.Null
										.EndQuery;
			}
			else {
				return Select.Columns(rmfilter.Columns.FILTERID)
										.From<rmfilter>()
										.Where.Column(rmfilter.Columns.USERNUM).Equals.Value
										.EndQuery;
			}
		}

		/// <summary>
		/// No data source name is passed, so the command data access must get it from the filter
		/// object. The same instance is returned to the caller.
		/// </summary>
		public IFilter InsertFilter(IFilter iFilter) {
			_dbCommandDataAccess.Insert(iFilter);
			return iFilter;
		}

		public IFilter UpdateFilter(IFilter iFilter) {
			_dbCommandDataAccess.Update(iFilter);
			return iFilter;
		}

		public void DeleteFilter(IFilter iFilter) {
			_dbCommandDataAccess.Delete(iFilter);
		}

		/// <summary>
		/// Constraint, entry attribute, view attribute and sort rows are inserted and updated by
		/// data source name plus raw row, but deleted through their domain objects.
		/// </summary>
		public void InsertFilterConstraint(string dataSourceName, rmfilterconstraint filterConstraint) {
			_dbCommandDataAccess.Insert(dataSourceName, filterConstraint);
		}

		public void UpdateFilterConstraint(string dataSourceName, rmfilterconstraint filterConstraint) {
			_dbCommandDataAccess.Update<rmfilterconstraint>(dataSourceName, filterConstraint);
		}

		public void DeleteFilterConstraint(IFilterConstraint iFilterConstraint) {
			_dbCommandDataAccess.Delete(iFilterConstraint);
		}

		public void InsertFilterEntryAttribute(string dataSourceName, rmfilterentryattribute filterEntryAttribute) {
			_dbCommandDataAccess.Insert(dataSourceName, filterEntryAttribute);
		}

		public void UpdateFilterEntryAttribute(string dataSourceName, rmfilterentryattribute filterEntryAttribute) {
			_dbCommandDataAccess.Update<rmfilterentryattribute>(dataSourceName, filterEntryAttribute);
		}

		public void DeleteFilterEntryAttribute(IFilterEntryAttribute iFilterEntryAttribute) {
			_dbCommandDataAccess.Delete(iFilterEntryAttribute);
		}
		
		public void InsertFilterViewAttribute(string dataSourceName, rmfilterviewattribute filterViewAttribute) {
			_dbCommandDataAccess.Insert(dataSourceName, filterViewAttribute);
		}

		public void UpdateFilterViewAttribute(string dataSourceName, rmfilterviewattribute filterViewAttribute) {
			_dbCommandDataAccess.Update<rmfilterviewattribute>(dataSourceName, filterViewAttribute);
		}

		public void DeleteFilterViewAttribute(IFilterViewAttribute iFilterViewAttribute) {
			_dbCommandDataAccess.Delete(iFilterViewAttribute);
		}

		public void InsertFilterSort(string dataSourceName, rmfiltersort filterSort) {
			_dbCommandDataAccess.Insert(dataSourceName, filterSort);
		}

		public void UpdateFilterSort(string dataSourceName, rmfiltersort filterSort) {
			_dbCommandDataAccess.Update<rmfiltersort>(dataSourceName, filterSort);
		}

		public void DeleteFilterSort(IFilterSort iFilterSort) {
			_dbCommandDataAccess.Delete(iFilterSort);
		}

		/// <summary>
		/// Returns one user's overrides for one filter, ordered by sequence, with filter ID and
		/// user number bound in that order.
		/// </summary>
		public ICoreObjectList<IFilterUserOverride> GetUserOverrides(string dataSourceName, long filterID, long usernum, FilterExecutionContext context) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			DatabaseContext dbContext = GetNewDatabaseContext(dataSourceName);
			CoreObjectList<IFilterUserOverride> overrides = new CoreObjectList<IFilterUserOverride>();

			foreach (AggregateDataObject dataObj in dbContext.Execute(_getFilterUserOverrides, filterID, usernum)) {
				overrides.Add(new FilterUserOverride(dataObj.GetDataObject<rmfilteruseroverrides>()));
			}
			return overrides;
		}

		public bool DeleteAllUserOverridesForFilter(string dataSourceName, long filterID) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			DatabaseContext dbContext = GetNewDatabaseContext(dataSourceName);
			// The delete count is reduced to a flag: true when at least one row for the filter,
			// across all users, was removed.
			return dbContext.Execute(_deleteFilterUserOverrides, filterID) > 0L;
		}

		public void SaveUserOverrides(string dataSourceName, ICoreObjectList<IFilterUserOverride> overrides) {
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			DatabaseContext dbContext = GetNewDatabaseContext(dataSourceName);
			// Each element is cast to the concrete FilterUserOverride, so any other
			// IFilterUserOverride implementation in the list throws InvalidCastException. All rows
			// are written through one context.
			foreach (FilterUserOverride userOverride in overrides) {
				if (userOverride.IsNew) {
					// New overrides are inserted directly. Existing ones are updated below.
					dbContext.Insert(userOverride.DataObject, false);
				}
				else {
					// An existing row is found by four columns: filter, user, context and view
					// attribute. An override whose key values were changed after loading updates
					// no row.
					IModifierQuery query =
									Update<rmfilteruseroverrides>.Set.DataObject(userOverride.DataObject)
											.Where.Column(rmfilteruseroverrides.Columns.FILTERID).Equals.Value
												.And.Column(rmfilteruseroverrides.Columns.USERNUM).Equals.Value
												.And.Column(rmfilteruseroverrides.Columns.CONTEXT).Equals.Value
												.And.Column(rmfilteruseroverrides.Columns.FILTERVIEWATTRIBUTEID).Equals.Value
											.EndQuery;
					// Arguments must stay in the same order as the four Where columns above.
					dbContext.Execute(query, userOverride.FilterID, userOverride.Usernum, userOverride.Context, userOverride.FilterViewAttributeID);
				}
			}
		}

		/// <summary>
		/// Deletes each dependent row one at a time from the lists already on the filter, so those
		/// lists must be loaded and non-null. Rows in the database but not in these lists are left
		/// alone. The filter row itself is not deleted here.
		/// </summary>
		public void DeleteSubFilterItems(IFilter filter) {
			foreach (IFilterViewAttribute viewAttribute in filter.ViewAttributes) {
				_dbCommandDataAccess.Delete(viewAttribute);
			}
			foreach (IFilterConstraint fixedConstraint in filter.FixedConstraints) {
				_dbCommandDataAccess.Delete(fixedConstraint);
			}
			foreach (IFilterEntryAttribute entryAttribute in filter.EntryAttributes) {
				_dbCommandDataAccess.Delete(entryAttribute);
			}
			foreach (IFilterSort fixedSort in filter.FixedSorts) {
				_dbCommandDataAccess.Delete(fixedSort);
			}
		}
	}
}
