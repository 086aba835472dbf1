/*
 * Exposes one WorkView application row as an IApplication. Column-backed properties read straight
 * from the wrapped rmapplication object. Everything else is resolved through providers reached via
 * the injected IDataObjectHelper, which the private accessors re-read on every use, so no provider
 * reference is held here. Lookups keyed by data source name and application ID serve the class,
 * filter, script, mobile app and Outlook lists, while the session overloads let the filter and
 * filter bar providers work from the session instead. GetFilters and GetUserDefinedFilters combine
 * provider results and narrow them in memory to this application's classes.
 */
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Providers;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Read-mostly wrapper over an rmapplication row. Related lists are fetched from the providers
    /// on every access and are not cached here.
    /// </summary>
    internal class Application : BasicDataObjectContainer<rmapplication>, IApplication, ICoreObjectIndexedById, ICoreObjectIndexedByName, IDataObjectContainer<rmapplication>
    {
        /// <summary>
        /// Always AppEnabler: nothing in this type changes it, so IsRegisteredForAppEnabler is
        /// always true.
        /// </summary>
        private RegisteredApplicationFlags _registeredApplicationFlags = RegisteredApplicationFlags.AppEnabler;

        /// <summary>
        /// Both dependencies are checked before anything is stored; the row itself goes to the base
        /// container, which exposes it as DataObject.
        /// </summary>
        public Application(string dataSourceName, rmapplication dataObject, IDataObjectHelper dataObjectHelper)
            : base(dataObject)
        {
            // The data source name is required because every provider lookup below is keyed by it
            // together with ID.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            // Without this check, a missing helper would fail later with a NullReferenceException
            // on the first provider or localization lookup.
            Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
            DataSourceName = dataSourceName;
            DataObjectHelper = dataObjectHelper;
        }

        /// <summary>
        /// Only the constructor assigns this, so it stays the same helper for the life of the
        /// instance.
        /// </summary>
        public IDataObjectHelper DataObjectHelper { get; private set; }

        /// <summary>
        /// Read from the helper on every access, so each lookup uses whatever provider set the
        /// helper reports at that moment.
        /// </summary>
        private IProviderAccess ProviderAccess
        {
            get { return DataObjectHelper.ProviderAccess; }
        }

        private IFilterProvider FilterProvider
        {
            get { return ProviderAccess.FilterProvider; }
        }

        private IUnityScriptProvider UnityScriptProvider
        {
            get { return ProviderAccess.UnityScriptProvider; }
        }

        private IOutlookMetadataProvider OutlookProvider
        {
            get { return ProviderAccess.OutlookMetadataProvider; }
        }

        private IMobileAppProvider MobileAppProvider
        {
            get { return ProviderAccess.MobileAppProvider; }
        }

        /// <summary>
        /// Taken from the helper directly rather than through ProviderAccess like the other
        /// accessors.
        /// </summary>
        private ILocalizedConfigItemProvider LocalizedConfigItemProvider
        {
            get { return DataObjectHelper.LocalizedConfigItemProvider; }
        }

        public string DataSourceName { get; private set; }

        /// <summary>
        /// Together with DataSourceName, this ID keys most provider lookups in this type.
        /// </summary>
        [DatabaseColumn("rmapplicationid")]
        public long ID
        {
            get { return DataObject.rmapplicationid; }
        }

        [DatabaseColumn("rmapplicationname")]
        public string Name
        {
            get { return DataObject.rmapplicationname; }
        }

        [DatabaseColumn("filterbarposition")]
        public long FilterBarPosition
        {
            get { return DataObject.filterbarposition; }
        }

        [DatabaseColumn("filterbarwidth")]
        public long FilterBarWidth
        {
            get { return DataObject.filterbarwidth; }
        }

        /// <summary>
        /// Kept as the stored long rather than converted to a bool, as with TrackMemoChanges.
        /// </summary>
        [DatabaseColumn("btrackchanges")]
        public long TrackChanges
        {
            get { return DataObject.btrackchanges; }
        }

        [DatabaseColumn("btrackmemochanges")]
        public long TrackMemoChanges
        {
            get { return DataObject.btrackmemochanges; }
        }

        [DatabaseColumn("calendarid")]
        public long CalendarID
        {
            get { return DataObject.calendarid; }
        }

        [DatabaseColumn("useridentity")]
        public string UserIdentity
        {
            get { return DataObject.useridentity; }
        }

        [DatabaseColumn("defaultfilterid")]
        public long DefaultFilterID
        {
            get { return DataObject.defaultfilterid; }
        }

        [DatabaseColumn("appsessionscriptid")]
        public long VbScriptID
        {
            get { return DataObject.appsessionscriptid; }
        }

        [DatabaseColumn("commonscriptid")]
        public long CommonScriptID
        {
            get { return DataObject.commonscriptid; }
        }

        [DatabaseColumn("appgroupname")]
        public string GroupName
        {
            get { return DataObject.appgroupname; }
        }

        [DatabaseColumn("maxfavorites")]
        public long MaxFavorites
        {
            get { return DataObject.maxfavorites; }
            // The setters change only the in-memory row; saving it is left to the caller.
            set { DataObject.maxfavorites = value; }
        }

        /// <summary>
        /// Like MaxFavorites, this writes only to the wrapped row.
        /// </summary>
        [DatabaseColumn("maxhistory")]
        public long MaxHistory
        {
            get { return DataObject.maxhistory; }
            set { DataObject.maxhistory = value; }
        }

        [DatabaseColumn("defaultcatalogid")]
        public long DefaultCatalogID
        {
            get { return DataObject.defaultcatalogid; }
            set { DataObject.defaultcatalogid = value; }
        }

        [DatabaseColumn("globalid")]
        public string GlobalID
        {
            get { return DataObject.globalid; }
        }

        /// <summary>
        /// The raw flags column; RegisteredApplications does not read it.
        /// </summary>
        [DatabaseColumn("flags")]
        public long Flags
        {
            get { return DataObject.flags; }
        }

        public string NameLocalized
        {
            get
            {
                // Falls back to the stored Name when no translation exists for this application.
                ILocalizedConfigItem localizedName = LocalizedConfigItemProvider.GetLocalizedName(DataSourceName, ConfigurationItemType.WorkViewApplication, ID);
                if (localizedName == null)
                    return Name;
                // The translation is returned as stored, with no further fallback if its value is
                // empty.
                return localizedName.TranslatedValue;
            }
        }

        /// <summary>
        /// Each read makes a new provider call, so callers that need the list more than once should
        /// keep one result, as GetUserDefinedFilters does.
        /// </summary>
        public ICoreObjectList<IClass> Classes
        {
            get { return ProviderAccess.ClassProvider.GetClassesForApplication(DataSourceName, ID); }
        }

        /// <summary>
        /// Keyed by data source name; GetFilters(ISession) asks the provider with the session
        /// instead and also appends user-defined filters.
        /// </summary>
        public ICoreObjectList<IFilter> Filters
        {
            get { return ProviderAccess.FilterProvider.GetFiltersForApplication(DataSourceName, ID); }
        }

        /// <summary>
        /// The session overload passes no data source name, so the provider works from the session.
        /// </summary>
        public ICoreObjectList<IFilterBar> GetFilterBars(ISession session)
        {
            return ProviderAccess.FilterBarProvider.GetFilterBarsForApplication(session, ID);
        }

        /// <summary>
        /// The user overload supplies this application's DataSourceName together with the given
        /// user.
        /// </summary>
        public ICoreObjectList<IFilterBar> GetFilterBars(IUser user)
        {
            return ProviderAccess.FilterBarProvider.GetFilterBarsForApplication(DataSourceName, user, ID);
        }

        public ICoreObjectList<IFilter> GetFilters(ISession session)
        {
            CoreObjectList<IFilter> filters = new CoreObjectList<IFilter>();
            // The combined list holds application filters first, then the user's own filters for
            // this application's classes.
            filters.AddRange(ProviderAccess.FilterProvider.GetFiltersForApplication(session, ID));
            filters.AddRange(GetUserDefinedFilters(session));
            return filters;
        }

        /// <summary>
        /// Returns the first bar flagged IsUserDefined, in provider order, or null when there is
        /// none.
        /// </summary>
        public IFilterBar GetUserDefinedFilterBar(ISession session)
        {
            return ProviderAccess.FilterBarProvider.GetFilterBarsForApplication(session, ID).FirstOrDefault(x => x.IsUserDefined);
        }

        /// <summary>
        /// The calendar is looked up by the stored CalendarID within the session.
        /// </summary>
        public ICalendarView GetCalendarView(ISession session)
        {
            return ProviderAccess.CalendarProvider.FromID(session, CalendarID);
        }

        /// <summary>
        /// For example, if this application has classes 5 and 7 and the session user has filters on
        /// classes 5 and 9, only the class 5 filter is returned.
        /// </summary>
        public ICoreObjectList<IFilter> GetUserDefinedFilters(ISession session)
        {
            CoreObjectList<IFilter> filters = new CoreObjectList<IFilter>();
            ICoreObjectList<IClass> classes = Classes;
            // User-defined filters are fetched across all applications for the session user. Only
            // those whose class belongs to this application are kept.
            foreach (UserDefinedFilter filter in FilterProvider.GetUserDefinedFilters(session.DataSourceName, session.User.ID))
            {
                // Classes is read once before the loop because every read calls the provider
                // again.
                if (classes.Find(filter.ClassID) != null)
                    filters.Add(filter);
            }
            return filters;
        }

        /// <summary>
        /// Returns the field's initial value; no member of this type assigns it.
        /// </summary>
        public RegisteredApplicationFlags RegisteredApplications
        {
            get { return _registeredApplicationFlags; }
        }

        public bool IsRegisteredForAppEnabler
        {
            get { return FlagUtility.IsFlagSet(RegisteredApplications, RegisteredApplicationFlags.AppEnabler); }
        }

        /// <summary>
        /// Scripts are looked up by the Application object type plus this ID, so scripts attached
        /// to other object types with the same ID are not returned.
        /// </summary>
        public ICoreObjectList<IUnityScript> UnityScripts
        {
            get { return UnityScriptProvider.GetUnityScripts(DataSourceName, ObjectType.Application, ID); }
        }

        /// <summary>
        /// Each read scans every mobile app from the provider; see
        /// GetActiveMobileAppsForApplication.
        /// </summary>
        public ICoreObjectList<IMobileApp> ActiveMobileApps
        {
            get { return GetActiveMobileAppsForApplication(DataSourceName, ID); }
        }

        /// <summary>
        /// Keyed by data source name and ID, like the other non-session lookups.
        /// </summary>
        public ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSections()
        {
            return OutlookProvider.GetOutlookTaskPaneSectionsForApplication(DataSourceName, ID);
        }

        /// <summary>
        /// For example, with apps tied to applications 3 (active), 3 (inactive) and 4 (active),
        /// passing 3 returns only the first app.
        /// </summary>
        private ICoreObjectList<IMobileApp> GetActiveMobileAppsForApplication(string dataSourceName, long applicationId)
        {
            CoreObjectList<IMobileApp> mobileApps = new CoreObjectList<IMobileApp>();
            // Each call reads all mobile apps and keeps only the active ones tied to this
            // application ID.
            foreach (IMobileApp mobileApp in MobileAppProvider.GetMobileApps(dataSourceName, false, false))
            {
                // Both conditions must hold, so an inactive app tied to this application is
                // skipped just like an app tied to another one.
                if (mobileApp.RmApplicationId == applicationId && mobileApp.IsActive)
                    mobileApps.Add(mobileApp);
            }
            return mobileApps;
        }
    }
}
