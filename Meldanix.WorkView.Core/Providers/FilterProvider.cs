/*
 * Serves filters and their constraints, entry attributes, view attributes and sorts for a named
 * data source, reading most of them from the per-data-source cache that the base class supplies.
 * Lookups by ID start with the cached shared filter list. Depending on the overload, a miss falls
 * back to the database or to the user's user-defined filters. Filters for an application or a
 * calendar view are derived from the shared list and memoized in named association maps on the
 * private cache, and those map names are among the keys returned for clearing. Per-user filter
 * layout settings come from stored layout settings when present, and otherwise from legacy user
 * overrides converted to models.
 */
using Meldanix.Common.Core;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Providers
{
    /// <summary>
    /// One instance implements several filter-related provider interfaces, so all of them share the
    /// same cached data and dependencies.
    /// </summary>
    class FilterProvider : ProviderBase, IFilterProvider, IFilterConstraintProvider, IFilterEntryAttributeProvider, IFilterSortProvider, IFilterUserOverrideModelProvider, IFilterViewAttributeProvider
    {
        private readonly IApplicationProvider _applicationProvider;
        private readonly ICalendarViewProvider _calendarProvider;
        private readonly IDataAccessFacade _dataAccessFacade;
        /// <summary>
        /// Turns stored layout-settings XML into user override models in GetFilterLayoutSettings.
        /// </summary>
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly IUserLayoutSettingsProvider _userLayoutSettingsProvider;
        /// <summary>
        /// Creates the security resolver that decides which application filters a session's user
        /// may see.
        /// </summary>
        private readonly ISecurityResolverFactory _securityResolverFactory;
        /// <summary>
        /// Supplies the group security map for calendar objects that gates filters returned for a
        /// calendar view.
        /// </summary>
        private readonly IUserSecurityRepositoryProvider _userSecurityRepositoryProvider;

        /// <summary>
        /// Each of the seven dependencies kept by this class is null-checked before any field is
        /// assigned; the cache provider and user security service are handed to the base
        /// constructor.
        /// </summary>
        public FilterProvider(IDataSourceCacheProvider dataSourceCacheProvider, IDataAccessFacade dataAccessFacade, IApplicationProvider applicationProvider, 
            ICalendarViewProvider calendarProvider, IUserSecurityService userSecurityService, IUserLayoutSettingsProvider userLayoutSettingsProvider,
            ISecurityResolverFactory securityResolverFactory, IUserSecurityRepositoryProvider userSecurityRepositoryProvider, ILegacyWorkView legacyWorkView) 
            : base(dataSourceCacheProvider, userSecurityService)
        {
            Guard.VerifyArgumentNotNull(applicationProvider, nameof(applicationProvider));
            Guard.VerifyArgumentNotNull(calendarProvider, nameof(calendarProvider));
            Guard.VerifyArgumentNotNull(dataAccessFacade, nameof(dataAccessFacade));
            Guard.VerifyArgumentNotNull(legacyWorkView, nameof(legacyWorkView));
            Guard.VerifyArgumentNotNull(userLayoutSettingsProvider, nameof(userLayoutSettingsProvider));
            Guard.VerifyArgumentNotNull(securityResolverFactory, nameof(securityResolverFactory));
            Guard.VerifyArgumentNotNull(userSecurityRepositoryProvider, nameof(userSecurityRepositoryProvider));

            _applicationProvider = applicationProvider;
            _calendarProvider = calendarProvider;
            _dataAccessFacade = dataAccessFacade;
            _legacyWorkView = legacyWorkView;
            _userLayoutSettingsProvider = userLayoutSettingsProvider;
            _securityResolverFactory = securityResolverFactory;
            _userSecurityRepositoryProvider = userSecurityRepositoryProvider;
        }

        private IApplicationProvider ApplicationProvider { get { return _applicationProvider; } }
        /// <summary>
        /// Both data-access properties read through the facade on every access instead of holding
        /// their own reference.
        /// </summary>
        private IFilterUserOverrideDataAccess FilterUserOverrideDataAccess { get { return _dataAccessFacade.FilterUserOverrideDataAccess; } }
        private IFilterDataAccess FilterDataAccess { get { return _dataAccessFacade.FilterDataAccess; } }

        /// <summary>
        /// Yields the five collection cache keys, the four per-filter map keys and the three
        /// association map names used for filters; a new association map name added in this class
        /// needs its own entry here to be included.
        /// </summary>
        protected override IEnumerable<string> CacheKeysToClear()
        {
            yield return DataSourceCollectionCacheKey<IFilter>();
            yield return DataSourceCollectionCacheKey<IFilterConstraint>();
            yield return DataSourceCollectionCacheKey<IFilterEntryAttribute>();
            yield return DataSourceCollectionCacheKey<IFilterViewAttribute>();
            yield return DataSourceCollectionCacheKey<IFilterSort>();

            yield return "FilterConstraintByFilterMapCacheKey";
            yield return "FilterEntryAttributeByFilterMapCacheKey";
            yield return "FilterViewAttributeByFilterMap";
            yield return "FilterSortByFilterMapCacheKey";

            yield return "CalendarFilterMap";
            yield return "ApplicationID2Filters";
            yield return "CalendarViewID2Filters";
        }

        /// <summary>
        /// A non-positive ID returns null before the data source name is checked, so FromID(null,
        /// 0) yields null rather than throwing. On a cache miss with checkDatabaseIfNotFound set,
        /// the filter is read straight from data access and is not added to the cache here.
        /// </summary>
        public IFilter FromID(string dataSourceName, long filterID, bool checkDatabaseIfNotFound = false)
        {
            if (filterID <= 0)
            { 
                return null;
            }

            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            IFilter result = GetFilters(dataSourceName).Find(filterID);

            if (result == null && checkDatabaseIfNotFound)
            {
                result = FilterDataAccess.GetFilterByID(dataSourceName, filterID);
            }

            return result;
        }

        /// <summary>
        /// The bool here is checkOnlyUserDefined and is forwarded as such; it is not the database
        /// fallback flag of the string overload.
        /// </summary>
        public IFilter FromID(ISession session, long filterID, bool checkOnlyUserDefined = false)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            return FromID(session.DataSourceName, session.User, filterID, checkOnlyUserDefined);
        }

        /// <summary>
        /// Searches the shared cached filters unless checkOnlyUserDefined is set, then the
        /// user-defined filters keyed by user.ID. For example, ID 42 absent from the shared list
        /// but saved by this user is found in the second step; if it is in neither list, null is
        /// returned.
        /// </summary>
        public IFilter FromID(string dataSourceName, IUser user, long filterID, bool checkOnlyUserDefined = false)
        {
            if (filterID <= 0)
            {
                return null;
            }

            Guard.StringIsNotNullOrEmpty(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(user, "user");

            IFilter result = null;
            if (!checkOnlyUserDefined)
            {
                result = GetFilters(dataSourceName).Find(filterID);
            }

            if (result == null)
            {
                result = GetUserDefinedFilters(dataSourceName, user.ID).Find(filterID);
            }

            return result;
        }

        /// <summary>
        /// Every class-, application- and calendar-based lookup in this class scans or searches
        /// this cached list.
        /// </summary>
        public ICoreObjectList<IFilter> GetFilters(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            return GetDataSourceCache(dataSourceName).GetFilters();
        }

        /// <summary>
        /// Returns exactly the same list as GetFilters.
        /// </summary>
        public ICoreObjectList<IFilter> GetWorkflowFilters(string dataSourceName)
        {
            return GetFilters(dataSourceName);
        }

        /// <summary>
        /// A new Filter is built on each call and is never looked up in or added to any cache.
        /// </summary>
        public IFilter GetClassFilter(string dataSourceName, IDataObjectHelper dataObjectHelper, long classID)
        {
            // A Class filter is a filter that has not been saved to the database.
            // It is a "filter" that is built at runtime in order to view items in a class.

            return new Filter(dataSourceName, dataObjectHelper) { ClassID = classID };
        }
        /// <summary>
        /// User-defined filters live in a separate user-defined cache, keyed by user number within
        /// the data source.
        /// </summary>
        public ICoreObjectList<IFilter> GetUserDefinedFilters(string dataSourceName, long usernum)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            return GetUserDefinedCache(dataSourceName).GetUserDefinedFilters(usernum);
        }

        /// <summary>
        /// A non-positive classID returns an empty list before the name is checked. Otherwise every
        /// cached filter is compared on ClassID, and the result is a new, uncached list on each
        /// call.
        /// </summary>
        public ICoreObjectList<IFilter> GetFiltersForClass(string dataSourceName, long classID)
        {
            if (classID <= 0)
            {
                return new CoreObjectList<IFilter>();
            }

            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            var result = new CoreObjectList<IFilter>();

            var filters = GetFilters(dataSourceName);
            foreach (IFilter filter in filters)
            {
                if (filter.ClassID == classID)
                {
                    result.Add(filter);
                }
            }

            return result;
        }

        /// <summary>
        /// Starts from the application's cached filter list, which is shared by all users. It keeps
        /// a filter only if the resolver, created with SecurityContext.None, grants the user access
        /// and FromID can resolve the filter for the session. Because of this per-user check, the
        /// result is built fresh and not cached.
        /// </summary>
        public ICoreObjectList<IFilter> GetFiltersForApplication(ISession session, long applicationID)
        {
            ISecurityResolver securityResolver = _securityResolverFactory.CreateSecurityResolver(session.DataSourceName, SecurityContext.None);
            ICoreObjectList<IFilter> filters = GetFiltersForApplication(session.DataSourceName, applicationID);
            CoreObjectList<IFilter> retFilterList = new CoreObjectList<IFilter>();
            foreach (var filter in filters)
            {
                if (securityResolver.HasAccessToFilter(session.User, filter.ID) && FromID(session, filter.ID) != null)
                {
                    retFilterList.Add(filter);
                }
            }
            return retFilterList;
        }

        /// <summary>
        /// Memoized under "ApplicationID2Filters" per applicationID; the factory runs only when the
        /// map has no entry for that ID.
        /// </summary>
        public ICoreObjectList<IFilter> GetFiltersForApplication(string dataSourceName, long applicationID)
        {
            IDataSourceCachePrivate dataSourceCache = GetPrivateDataSourceCacheInterface(dataSourceName);

            return dataSourceCache.GetOrAddAssociationMap("ApplicationID2Filters", applicationID, () =>
            {
                return GetFiltersForApplication_NotCached(dataSourceName, applicationID);
            });
        }
        /// <summary>
        /// A non-positive ID or an unknown application yields an empty list. Otherwise a filter is
        /// kept when its ClassID is one of the application's classes; with classes {5, 7}, filters
        /// on classes 5 and 7 are kept and one on class 6 is dropped.
        /// </summary>
        private ICoreObjectList<IFilter> GetFiltersForApplication_NotCached(string dataSourceName, long applicationID)
        {
            if ( applicationID <= 0 )
            {
                return new CoreObjectList<IFilter>();
            }

            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            var allFilters = GetFilters(dataSourceName);
            IApplication app = _applicationProvider.FromID(dataSourceName, applicationID);
            if (app == null)
            {
                return new CoreObjectList<IFilter>();
            }
            var appClasses = app.Classes;
            var result = new CoreObjectList<IFilter>();
            foreach (IFilter filter in allFilters)
            {
                if (appClasses.Find(filter.ClassID) != null)
                {
                    result.Add(filter);
                }
            }

            return result;
        }

        /// <summary>
        /// The key is the (user, calendarViewID) tuple, so each user gets a separate entry for the
        /// same calendar view, because results depend on that user's calendar security.
        /// </summary>
        public ICoreObjectList<IFilter> GetFiltersForCalendarView(string dataSourceName, IUser user, long calendarViewID)
        {
            IDataSourceCachePrivate dataSourceCache = GetPrivateDataSourceCacheInterface(dataSourceName);

            return dataSourceCache.GetOrAddAssociationMap("CalendarViewID2Filters", (user, calendarViewID), () =>
            {
                return GetFiltersForCalendarView_NotCached(dataSourceName, user, calendarViewID);
            });
        }
        /// <summary>
        /// A non-positive view ID returns an empty list before the user and name guards run. The
        /// calendar map is fetched before the null check on the view, and an unknown view yields an
        /// empty list.
        /// </summary>
        private ICoreObjectList<IFilter> GetFiltersForCalendarView_NotCached(string dataSourceName, IUser user, long calendarViewID)
        {
            if ( calendarViewID <= 0 )
                return new CoreObjectList<IFilter>();

            Guard.VerifyArgumentNotNull(user, nameof(user));
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            var allFilters = GetFilters(dataSourceName);
            var calendarView = _calendarProvider.FromID(dataSourceName, calendarViewID);
            var filtersByCalendarIDMap = GetFiltersByCalendarIDMap(dataSourceName);
            if (calendarView is null)
            {
                return new CoreObjectList<IFilter>();
            }
            // The group security map for calendar objects decides, per saved calendar ID, whether
            // this user may see filters saved against that calendar.
            var userGroupMap = _userSecurityRepositoryProvider.GetUserSecurityRepository(dataSourceName).GetUserGroupSecurityMapForType(ObjectType.CalendarObj);
            CoreObjectList<IFilter> result = new CoreObjectList<IFilter>();
            List<KeyValuePair<long, long>> filterIDCalendarIDs;

            // A view with no entry in the map yields an empty list. For example, if view 10 maps
            // to pairs (Key 20, Value 3) and (Key 21, Value 4) and the user is allowed only on
            // calendar 20, the result holds filter 3, provided it exists in the cached list.
            if (filtersByCalendarIDMap.TryGetValue(calendarViewID, out filterIDCalendarIDs))
            {
                foreach (var filterIDCalendarID in filterIDCalendarIDs)
                {
                    // In each pair the Value is the filter ID and the Key is the saved calendar
                    // ID; swapping them would check security against the wrong ID.
                    long filterID = filterIDCalendarID.Value;
                    long savedCalendarID = filterIDCalendarID.Key;

                    if (userGroupMap.AccessAllowedForUserAndID(user, savedCalendarID))
                    {
                        IFilter filter = allFilters.Find(filterID);
                        if (filter != null)
                        {
                            result.Add(filter);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns every view attribute in the data source; unlike the per-filter overload, it does
        /// not validate the name first.
        /// </summary>
        public ICoreObjectList<IFilterViewAttribute> GetFilterViewAttributes(string dataSourceName)
        {
            return GetDataSourceCache(dataSourceName).GetFilterViewAttributes();
        }

        /// <summary>
        /// This per-filter getter and the three that follow share one pattern: a non-positive
        /// filterID returns a new empty list without touching the cache, and otherwise the cache's
        /// per-filter lookup is used.
        /// </summary>
        public ICoreObjectList<IFilterViewAttribute> GetFilterViewAttributes(string dataSourceName, long filterID)
        {
            if (filterID <= 0)
            {
                return new CoreObjectList<IFilterViewAttribute>();
            }

            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            return GetDataSourceCache(dataSourceName).GetFilterViewAttributes(filterID);
        }

        private ICoreObjectList<IFilterConstraint> GetFilterConstraints(string dataSourceName)
        {
            return GetDataSourceCache(dataSourceName).GetFilterConstraints();
        }

        public ICoreObjectList<IFilterConstraint> GetFilterConstraints(string dataSourceName, long filterID)
        {
            if (filterID <= 0)
            {
                return new CoreObjectList<IFilterConstraint>();
            }

            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            return GetDataSourceCache(dataSourceName).GetFilterConstraints(filterID);
        }

        private ICoreObjectList<IFilterEntryAttribute> GetFilterEntryAttributes(string dataSourceName)
        {
            return GetDataSourceCache(dataSourceName).GetFilterEntryAttributes();
        }

        public ICoreObjectList<IFilterEntryAttribute> GetFilterEntryAttributes(string dataSourceName, long filterID)
        {
            if (filterID <= 0)
            {
                return new CoreObjectList<IFilterEntryAttribute>();
            }

            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            return GetDataSourceCache(dataSourceName).GetFilterEntryAttributes(filterID);
        }

        private ICoreObjectList<IFilterSort> GetFilterSorts(string dataSourceName)
        {
            return GetDataSourceCache(dataSourceName).GetFilterSorts();
        }

        public ICoreObjectList<IFilterSort> GetFilterSorts(string dataSourceName, long filterID)
        {
            if (filterID <= 0)
            {
                return new CoreObjectList<IFilterSort>();
            }

            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            return GetDataSourceCache(dataSourceName).GetFilterSorts(filterID);
        }

        #region Private Methods
        /// <summary>
        /// Maps a calendar view ID to (saved calendar ID, filter ID) pairs, read from the private
        /// cache interface.
        /// </summary>
        private IDictionary<long, List<KeyValuePair<long, long>>> GetFiltersByCalendarIDMap(string dataSourceName)
        {
            IDataSourceCachePrivate dataSourceCache = GetPrivateDataSourceCacheInterface(dataSourceName);
            return dataSourceCache.GetFiltersByCalendarIDMap();
        }

        #endregion //Private Methods

        /// <summary>
        /// Only the four filter layout types are accepted, and any other type raises a plain
        /// Exception. Stored layout settings for this user, filter object and layout type take
        /// precedence, and their configuration XML becomes the override models; otherwise the
        /// legacy per-filter user overrides are converted.
        /// </summary>
        public ICoreObjectList<IFilterUserOverrideModel> GetFilterLayoutSettings(ISession session, long filterID, LayoutType layoutType)
        {
            if (!isFilterLayoutType(layoutType))
            {
                throw new Exception($"The layout type {layoutType} is not a filter layout type.");
            }
            
            ICoreObjectList<IFilterUserOverrideModel> result = new CoreObjectList<IFilterUserOverrideModel>();
            IUserLayoutSettings existingSettings = _userLayoutSettingsProvider.GetExistingSettings(session.DataSourceName, session.User.ID, ObjectType.FilterObj, filterID, layoutType);
            if (existingSettings != null)
            {
                result = _legacyWorkView.ElementList_CreateUserOverridesFromXml(existingSettings.GetConfigurationXMLString());
            }
            //Check for legacy filter settings to make backwards compatible
            else
            {
                result = getLegacyFilterSettingsAsModelList(session, filterID, layoutType);
            }

            return result;
        }

        /// <summary>
        /// The layout type is first mapped to a filter execution context, because legacy overrides
        /// are stored per context rather than per layout type.
        /// </summary>
        private ICoreObjectList<IFilterUserOverrideModel> getLegacyFilterSettingsAsModelList(ISession session, long filterID, LayoutType layoutType)
        {
            FilterExecutionContext legacyExecutionContext = WorkViewUtility.GetExecutionContextForLayoutType(layoutType);

            ICoreObjectList<IFilterUserOverride> legacyUserOverrides =
                FilterUserOverrideDataAccess.GetUserOverrides(session.DataSourceName, filterID, session.User.ID, legacyExecutionContext);

            return createOverrideModelListFromLegacyOverrideList(legacyUserOverrides);
        }

        /// <summary>
        /// Produces one model per legacy override, in the order the source list enumerates them.
        /// </summary>
        private ICoreObjectList<IFilterUserOverrideModel> createOverrideModelListFromLegacyOverrideList(ICoreObjectList<IFilterUserOverride> legacyOverrideList)
        {
            CoreObjectList<IFilterUserOverrideModel> ret = new CoreObjectList<IFilterUserOverrideModel>();
            foreach (IFilterUserOverride legacyOverride in legacyOverrideList)
            {
                var model = legacyOverride.ToModel();
                ret.Add(model);
            }
            return ret;
        }

        /// <summary>
        /// Returns true only for WebColumns, WebDetails, ActiveXColumns and ActiveXDetails; every
        /// other value returns false.
        /// </summary>
        private bool isFilterLayoutType(LayoutType layoutType)
        {
            switch (layoutType)
            {
                case LayoutType.WebColumns:
                case LayoutType.WebDetails:
                case LayoutType.ActiveXColumns:
                case LayoutType.ActiveXDetails:
                    return true;
            }
            return false;
        }
    }
}
