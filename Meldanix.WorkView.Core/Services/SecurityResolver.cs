/*
 * Decides whether a user may reach a filter, which attribute IDs of a class a user may view, and
 * what access rights a session has on a class or object. Filter access is worked out per user and
 * filter by trying a chain of sources: filter bars, screens, Outlook task pane sections, document
 * type associations, application defaults, mobile apps, data sets and auto-fill keyword sets. The
 * outcome is stored in a per-data-source map keyed by user ID and then filter ID. Viewable
 * attributes are gathered by walking a class's applications, filter bars, calendars, task pane
 * sections and screens, turning the dotted addresses of filters and view items into attribute IDs,
 * and are cached per user under a class-specific key. Module associations can widen both answers,
 * and every provider call is scoped to the data source name given at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Solutions;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.Logging;
using MobileComponentType = Meldanix.WorkView.ComponentType;


namespace Meldanix.WorkView.Core.Services
{
    /// <summary>
    /// Resolves security for one data source. All collaborators arrive through the constructor and
    /// stay fixed, while SecurityContext can be reassigned later and is read on every
    /// GetAccessRights call.
    /// </summary>
    class SecurityResolver : ISecurityResolver
    {
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly ILegacyWorkView _legacyWorkView;
        /// <summary>
        /// Used only to reach the private cache that holds the filter access map. The
        /// DataSourceCacheProvider property below reads its provider from _providerAccessPrivate
        /// instead, not from this field.
        /// </summary>
        private readonly IPrivateDataSourceCacheProvider _dataSourceCacheProvider;
        private readonly IComponentManager _componentManager;
        private readonly IUserSecurityService _userSecurityService;
        private readonly IProviderAccessPrivate _providerAccessPrivate;
        /// <summary>
        /// Passed to every provider lookup and used to pick the cache, so all answers from one
        /// instance concern this data source only. DoesUserHaveRightsToDottedAddress uses the
        /// session's data source name instead.
        /// </summary>
        private readonly String _dataSourceName;
 
 
        public SecurityResolver(String dataSourceName, SecurityContext securityContext, IDataObjectHelper dataObjectHelper, IUserSecurityService userSecurityService, IComponentManager componentManager, IPrivateDataSourceCacheProvider dataSourceCacheProvider, IProviderAccessPrivate providerAccess, ILegacyWorkView legacyWorkView)
        {
            SecurityContext = securityContext;
            _dataSourceName = dataSourceName;
            _dataObjectHelper = dataObjectHelper;
            _componentManager = componentManager;
            _legacyWorkView = legacyWorkView;
            _dataSourceCacheProvider = dataSourceCacheProvider;
            _userSecurityService = userSecurityService;
            _providerAccessPrivate = providerAccess;
        }
        private IDataObjectHelper DataObjectHelper
        {
            get
            {
                return _dataObjectHelper;
            }
        }

        /// <summary>
        /// Exposes the private provider access through its IProviderAccess view. Nearly all of the
        /// provider properties below read through it, so they return whatever that object holds at
        /// the time of each call.
        /// </summary>
        private IProviderAccess ProviderAccess
        {
            get
            {
                return _providerAccessPrivate;
            }
        }
        private IFilterProvider FilterProvider
        {
            get
            {
                return ProviderAccess.FilterProvider;
            }
        }
        private IFilterBarProvider FilterBarProvider
        {
            get
            {
                return ProviderAccess.FilterBarProvider;
            }
        }
        private IFilterBarItemProvider FilterBarItemProvider
        {
            get
            {
                return ProviderAccess.FilterBarItemProvider;
            }
        }

        private IDocTypeAssociationProvider DocTypeAssociationProvider
        {
            get
            {
                return ProviderAccess.DocTypeAssociationProvider;
            }
        }
        private IApplicationProvider ApplicationProvider
        {
            get
            {
                return ProviderAccess.ApplicationProvider;
            }
        }

        private IAttributeProvider AttributeProvider
        {
            get
            {
                return ProviderAccess.AttributeProvider;
            }
        }

        /// <summary>
        /// Comes from _providerAccessPrivate, not from the constructor's dataSourceCacheProvider
        /// argument. Its cache is cast to IDataSourceCachePrivate by
        /// IsFilterTheSourceForAnyDataSets and GetViewableAttributes.
        /// </summary>
        private IDataSourceCacheProvider DataSourceCacheProvider
        {
            get
            {
                return _providerAccessPrivate.DataSourceCacheProvider;
            }
        }

        private ICalendarViewProvider CalendarProvider
        {
            get
            {
                return ProviderAccess.CalendarProvider;
            }
        }

        private IDottedAddressProvider DottedAddressProvider
        {
            get
            {
                return ProviderAccess.DottedAddressProvider;
            }
        }

        private IUserSecurityRepositoryProvider UserSecurityRepositoryProvider
        {
            get
            {
                return ProviderAccess.UserSecurityRepositoryProvider;
            }
        }

        private IOutlookMetadataProvider OutlookMetadataProvider
        {
            get
            {
                return ProviderAccess.OutlookMetadataProvider;
            }
        }

        private IDataSetProvider DataSetProvider
        {
            get
            {
                return ProviderAccess.DataSetProvider;
            }
        }

        private IMobileAppProvider MobileAppProvider
        {
            get
            {
                return ProviderAccess.MobileAppProvider;
            }
        }

        private IMobileAppPageProvider MobileAppPageProvider
        {
            get
            {
                return ProviderAccess.MobileAppPageProvider;
            }
        }

        private IMobileComponentPropProvider MobileComponentPropProvider
        {
            get
            {
                return ProviderAccess.MobileComponentPropProvider;
            }
        }

        private IMobileComponentProvider MobileComponentProvider
        {
            get
            {
                return ProviderAccess.MobileComponentProvider;
            }
        }

        private IComponentManager ComponentManager
        {
            get
            {
                return _componentManager;
            }
        }

        /// <summary>
        /// Treated as a set of flags: GetAccessRights masks it against DisableSecurity, so setting
        /// that bit makes every later rights query return AccessRight.AllRights.
        /// </summary>
        public SecurityContext SecurityContext { get; set; }

        /// <summary>
        /// The access check runs first. On a denied or missing filter it throws, so the filter is
        /// loaded only when the user may see it. With ModuleType.Unknown, module associations are
        /// not consulted.
        /// </summary>
        public IFilter GetFilterAndValidateAccess(IUser user, long filterId, ModuleType moduleType = ModuleType.Unknown)
        {
            ValidateAccessToFilter(user, filterId, moduleType);
            return this.FilterProvider.FromID(_dataSourceName, user, filterId, false);
        }

        public void ValidateAccessToFilter(IUser user, long filterId, ModuleType moduleType)
        {
            // Passes throwsException as true so a denial surfaces as an ApplicationException. The
            // boolean result is discarded.
            HasAccessToFilter(user, filterId, true, moduleType);
        }
        /// <summary>
        /// Relies on the defaults of HasAccessToFilter: it throws on denial and uses
        /// ModuleType.Unknown, so module associations never grant access on this path.
        /// </summary>
        public void ValidateAccessToFilter(IUser user, long filterId)
        {
            HasAccessToFilter(user, filterId);
        }

        /// <summary>
        /// The map goes from user ID to a map of filter ID to the access result. The factory
        /// supplies an empty map when the cache holds none. HasAccessToFilter adds entries straight
        /// into the dictionary this returns.
        /// </summary>
        private Dictionary<long, Dictionary<long, bool>> GetFilterAccessMap(string dataSourceName)
        {
            return this._dataSourceCacheProvider.GetPrivateDataSourceCache(dataSourceName).GetCachedItem<Dictionary<long, Dictionary<long, bool>>>((string dsn) => new Dictionary<long, Dictionary<long, bool>>(), null);
        }

        public bool HasAccessToFilter(IUser user, long filterId, bool throwsException = true, ModuleType moduleType = ModuleType.Unknown)
        {
            // When any module type is given, a Global-module filter association whose ObjectKey
            // equals filterId grants access at once. That answer is neither read from nor written
            // to the cache.
            if (moduleType != ModuleType.Unknown)
            {
                ICoreObjectList<IModuleAssociation> moduleAssociations = ProviderAccess.ModuleAssociationProvider.GetModuleAssociations(_dataSourceName, user, ModuleType.Global, ObjectType.Filter);
                if (moduleAssociations != null)
                {
                    foreach (var m in moduleAssociations)
                    {
                        if (m.ObjectKey == filterId)
                        {
                            return true;
                        }
                    }
                }
            }

            // Trace: the first call for user 7 and filter 42 finds no entry for 7, so it adds an
            // empty inner map. It then finds no entry for 42, computes the result and stores it. A
            // later call returns the stored value directly, unless that value is false and
            // throwsException is true.
            Dictionary<long, Dictionary<long, bool>> filterAccessMap = GetFilterAccessMap(this._dataSourceName);

            Dictionary<long, bool> userFilterMap = null;
            if (!filterAccessMap.TryGetValue(user.ID, out userFilterMap))
            {
                userFilterMap = new Dictionary<long, bool>();
                filterAccessMap.Add(user.ID, userFilterMap);
            }

            bool hasAccessToFilter = false;
            // Cached false values are returned as they are only when throwsException is false;
            // otherwise the check runs again so it can throw.
            if (!userFilterMap.TryGetValue(filterId, out hasAccessToFilter))
            {
                // When throwsException is true, a denied or missing filter throws inside this call
                // before the Add. So with throwing on, only true results get cached; false is
                // cached only by non-throwing calls.
                hasAccessToFilter = DetermineHasAccessToFilter_NotCached(user, filterId, throwsException);
                userFilterMap.Add(filterId, hasAccessToFilter);
            }
            else if (!hasAccessToFilter && throwsException)
            {
                // The recheck either throws, which leaves the cached false in place, or returns
                // true because access now exists. In that case the true value overwrites the stale
                // entry.
                hasAccessToFilter = DetermineHasAccessToFilter_NotCached(user, filterId, true);
                userFilterMap[filterId] = hasAccessToFilter;
            }

            return hasAccessToFilter;
        }

        /// <summary>
        /// Bypasses the cache. A user-defined filter is granted outright. Otherwise the || chain
        /// tries each source in turn and stops at the first that grants access, so later lookups
        /// run only when every earlier one fails. A service account passes without any lookup.
        /// </summary>
        public bool DetermineHasAccessToFilter_NotCached(IUser user, long filterId, bool throwsException = true)
        {
            bool ret = false;

            // This overload takes the user. A null result means the filter is treated as not
            // found: it throws when throwsException is set, and otherwise returns false.
            IFilter filter = this.FilterProvider.FromID(_dataSourceName, user, filterId, false);

            if (filter != null)
            {
                if (filter.IsUserDefined)
                {
                    ret = true;
                }
                else if (user.IsServiceAccount 
                      || IsFilterTheSourceForAnyDataSets(filter)
                      || DoesUserHaveAccessToFilterViaFilterBarItem(user, filter) 
                      || DoesUserHaveAccessToFilterViaItBeingAccessibleOnAScreen(user, filter) 
                      || DoesUserHaveAccessToFilterViaOutlookTaskPaneSection(user, filter)
                      || DoesUserHaveAccessToFilterViaDocTypeAssociation(filter)
                      || DoesUserHaveAccessToFilterViaApplicationDefaultFilter(user, filter)
                      || DoesUserHaveAccessToFilterViaMobileApp(user, filter)
                      || IsFilterAttachedToAnAutoFillKeywordSet(filter))
                {
                    ret = true;
                }

                //Security alert!!  This method must also be modified whenever a filter may be accessed by a user

                if (!ret && throwsException)
                {
                    // Reached only for an existing, non-user-defined filter that no source in the
                    // chain grants to this user.
                    throw new ApplicationException("The current User does not have permission to access the results of the filter.");
                }
            }
            else if (throwsException)
            {
                throw new ApplicationException("Unable to find the specified filter.");
            }

            return ret;
        }

        /// <summary>
        /// Checks every filter bar item returned for this user, matching either the item's own
        /// FilterID or the FilterID of any of its sub filters. It returns on the first match.
        /// </summary>
        private Boolean DoesUserHaveAccessToFilterViaFilterBarItem(IUser user, IFilter filter)
        {
            ICoreObjectList<IFilterBarItem> filterBarItems = FilterBarItemProvider.GetFilterBarItems(_dataSourceName, user);

            foreach (IFilterBarItem filterBarItem in filterBarItems)
            {
                if (filterBarItem.FilterID == filter.ID)
                {
                    return true;
                }
                else
                {
                    foreach (IFilterBarSubFilter fbsf in filterBarItem.GetSubFilters())
                    {
                        if (fbsf.FilterID == filter.ID)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Looks at every screen the user can see. It checks the filter IDs referenced by the
        /// screen's templates, then its view items. An exception while reading one screen is logged
        /// and that screen is skipped, so a broken screen cannot end the whole check with an error.
        /// </summary>
        private Boolean DoesUserHaveAccessToFilterViaItBeingAccessibleOnAScreen(IUser user, IFilter filter)
        {
            long id = filter.ID;

            // Fetched once for the data source before the loop and reused for every template of
            // every screen.
            ITemplateInfo referencedItemsInTemplates = this.ComponentManager.GetReferencedItemsInTemplates(_dataSourceName);

            IReadOnlyList<IScreen> allScreens = ComponentManager.GetAllScreensForUser(_dataSourceName, user);

            foreach (IScreen screen in allScreens)
            {
                try
                {
                    // Screens whose EditorVersion is below 1 are not examined at all, neither
                    // their templates nor their view items.
                    if((long)screen.EditorVersion >= 1)
                    {
                        foreach (ITemplate template in ComponentManager.GetTemplatesForScreen(_dataSourceName, user, screen))
                        {
                            if(referencedItemsInTemplates.TemplateContainsItem(template.ID, ComponentDataSourceType.Filter, id) == true)
                            {
                                return true;
                            }
                        }

                        ICoreObjectList<IViewItem> viewItems = ComponentManager.GetViewItemsForScreen(_dataSourceName, user, screen.ID);
                        if(viewItems != null)
                        {
                            foreach(IViewItem viewItem in viewItems)
                            {
                                // A filter view item matches on its main filter, its add-list
                                // filter, or, only when inline editing is on, the filter of any
                                // editable column.
                                if (viewItem.Type == ItemType.Filter)
                                {
                                    IViewItemFilter viewItemFilter = viewItem as IViewItemFilter;
                                    if (viewItemFilter.FilterID == id)
                                    {
                                        return true;
                                    }
                                    else if (viewItemFilter.AddListFilterId == id)
                                    {
                                        return true;
                                    }
                                    else if (viewItemFilter.IsInlineEdit)
                                    {
                                        foreach (IViewItemFilterColumn viewItemFilterColumn in viewItemFilter.EditableColList)
                                        {
                                            if (viewItemFilterColumn.FilterID == id)
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                                else if (viewItem.Type == ItemType.Attribute)
                                {
                                    // An attribute view item matches on its lookup filter. For
                                    // data-set attributes, the last attribute's DataID is resolved
                                    // to a data set whose FilterID is compared. A null attribute
                                    // or data set ends that branch without a match.
                                    IViewItemAttribute viewItemAttribute = viewItem as IViewItemAttribute;
                                    if(viewItemAttribute.LookupFilterID == id)
                                    {
                                        return true;
                                    }

                                    if(viewItemAttribute.IsDataSet == true)
                                    {
                                        IAttribute attribute = AttributeProvider.FromID(_dataSourceName, viewItemAttribute.LastAttributeID);
                                        if(attribute != null)
                                        {
                                            IDataSet dataSet = DataSetProvider.FromID(_dataSourceName, attribute.DataID);
                                            if(dataSet != null)
                                            {
                                                if(dataSet.FilterID == id)
                                                {
                                                    return true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Writes two messages, the skipped screen's ID and then the exception text.
                    // The continue moves on to the next screen.
                    ErrorViewerWriter.WriteMessage(string.Format("Screen with ID {0} was skipped in the SecurityResolver as there was an Exception when loading its Components.", screen.ID));
                    ErrorViewerWriter.WriteMessage(ex.Message);
                    continue;
                }
            }

            return false;
        }

        /// <summary>
        /// Grants access when any Outlook task pane section returned for this user points at the
        /// filter.
        /// </summary>
        private Boolean DoesUserHaveAccessToFilterViaOutlookTaskPaneSection(IUser user, IFilter filter)
        {
            ICoreObjectList<IOutlookTaskPaneSection> sections = OutlookMetadataProvider.GetOutlookTaskPaneSections(_dataSourceName, user);

            foreach(IOutlookTaskPaneSection section in sections)
            {
                if(section.FilterID == filter.ID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Fetches the associations for this filter ID and confirms each KeyID against it. No user
        /// is passed, so this grant is the same for every user.
        /// </summary>
        private Boolean DoesUserHaveAccessToFilterViaDocTypeAssociation(IFilter filter)
        {
            ICoreObjectList<IDocTypeAssociation> associations = ProviderAccess.DocTypeAssociationProvider.GetDocTypeAssociationsForFilter(_dataSourceName, filter.ID);

            foreach(IDocTypeAssociation association in associations)
            {
                if(association.KeyID == filter.ID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Grants access when any application returned for this user names the filter as its
        /// default filter.
        /// </summary>
        private Boolean DoesUserHaveAccessToFilterViaApplicationDefaultFilter(IUser user, IFilter filter)
        {
            ICoreObjectList<IApplication> applications = ApplicationProvider.GetApplications(_dataSourceName, user);

            foreach(IApplication application in applications)
            {
                if(application.DefaultFilterID == filter.ID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Walks apps, then their pages, components and properties, and returns on the first match.
        /// Property values are strings compared with filter.ID.ToString(), so filter 42 matches
        /// only the text "42".
        /// </summary>
        private Boolean DoesUserHaveAccessToFilterViaMobileApp(IUser user, IFilter filter)
        {
            if(filter == null)
            {
                return false;
            }

            var mobileApps = MobileAppProvider.GetMobileApps(_dataSourceName, user, false, false);
            foreach (var mobileApp in mobileApps)
            {
                var pages = MobileAppPageProvider.GetMobileAppPagesForApp(_dataSourceName, user, mobileApp.ID);
                foreach (var page in pages)
                {
                    var components = MobileComponentProvider.GetMobileComponents(_dataSourceName, user, page.ID);
                    foreach (var comp in components)
                    {
                        // If we encounter a filter component explicitly set to show the specified component, then we deem
                        // the passed-in filter accessible from a mobile app.
                        if (comp.ComponentType == (long)MobileComponentType.Filter)
                        {
                            var props = MobileComponentPropProvider.GetMobileComponentPropsForComponent(_dataSourceName, user, comp.ID);
                            foreach (var prop in props)
                            {
                                if (prop.ComponentProperty == MobileComponentProperty.FilterID)
                                {
                                    if (prop.Value == filter.ID.ToString())
                                    {
                                        return true;
                                    }
                                }
                                // A ModuleKey property counts only when the component also has the
                                // ShowModuleLobbyAsButtonNavigation flag set.
                                if (prop.ComponentProperty == MobileComponentProperty.ModuleKey)
                                {
                                    if (FlagUtility.IsFlagSet(comp.Flags, MobileComponentFlags.ShowModuleLobbyAsButtonNavigation) && prop.Value == filter.ID.ToString())
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                        else if (comp.ComponentType == (long)MobileComponentType.LaunchScannedDoc)
                        {
                            // Scanned-document launch components match on their ScanFilterID
                            // property instead of FilterID.
                            var props = MobileComponentPropProvider.GetMobileComponentPropsForComponent(_dataSourceName, user, comp.ID);
                            foreach (var prop in props)
                            {
                                if (prop.ComponentProperty == MobileComponentProperty.ScanFilterID)
                                {
                                    if (prop.Value == filter.ID.ToString())
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        private Boolean IsFilterTheSourceForAnyDataSets(IFilter filter)
        {
            // The cast to IDataSourceCachePrivate is needed to reach the list of filter IDs used
            // by data sets. No user is involved, so a filter that feeds any data set is open to
            // every user.
            return ((IDataSourceCachePrivate)DataSourceCacheProvider.GetDataSourceCache(_dataSourceName)).GetListOfFilterIDsUsedByDataSets().Contains(filter.ID);
        }

        private Boolean IsFilterAttachedToAnAutoFillKeywordSet(IFilter filter)
        {
            // Delegates the keyword-set check to the legacy WorkView object for this data source.
            return _legacyWorkView.SecurityResolver_IsFilterAttachedToAnAutoFillKeywordSet(_dataSourceName, filter);
        }


        public List<Int64> GetViewableAttributes(IUser user, IClass classToFindViewableAttributesFor, ModuleType moduleType)
        {
            // Example: class 12 gives the key "12_ViewableAttributeIDList", and the collection is
            // held per user ID. So each user and class pair has its own list, and the factory
            // below builds it only when the cache has no entry.
            string viewableAttributeIdListCacheKey = string.Format("{0}_{1}", classToFindViewableAttributesFor.ID, "ViewableAttributeIDList");
            List<long> viewableAttributeIds = ((IDataSourceCachePrivate)this.DataSourceCacheProvider.GetDataSourceCache(_dataSourceName)).GetUserDefinedCache().GetUserDefinedCollection(user.ID, viewableAttributeIdListCacheKey, (string dsn, long userNum) =>
            {
                // The HashSet drops duplicate IDs, since the same attribute is often reached
                // through several filters. It is converted to a list only once collection is
                // finished.
                HashSet<long> viewableAttributes = new HashSet<long>();

                // Stock attributes are viewable for every class and user, so they seed the set
                // before any filter is examined.
                foreach (IStockAttribute stockAttribute in AttributeProvider.GetStockAttributes())
                {
                    viewableAttributes.Add(stockAttribute.ID);
                }

                foreach (IApplication application in classToFindViewableAttributesFor.Applications)
                {
                    foreach (IFilterBar filterBar in application.GetFilterBars(user))
                    {
                        ICoreObjectList<IFilterBarItem> filterBarItems = null;
                        // User-defined filter bars contribute no items: an empty list stands in
                        // for their filter bar items.
                        if (filterBar.IsUserDefined)
                        {
                            filterBarItems = new CoreObjectList<IFilterBarItem>();
                        }
                        else
                        {
                            filterBarItems = filterBar.GetFilterBarItems(_dataSourceName, user);
                        }

                        foreach (IFilterBarItem filterBarItem in filterBarItems)
                        {
                            addViewableAttributesFromFilter(classToFindViewableAttributesFor, filterBarItem.FilterID, viewableAttributes);
                            foreach (IFilterBarSubFilter subFilter in filterBarItem.GetSubFilters())
                            {
                                addViewableAttributesFromFilter(classToFindViewableAttributesFor, subFilter.FilterID, viewableAttributes);
                            }
                        }
                    }

                    // Only a positive CalendarID is looked up. A calendar that fails to load adds
                    // nothing.
                    if (application.CalendarID > 0)
                    {
                        ICalendarView calendar = CalendarProvider.FromID(_dataSourceName, user, application.CalendarID);
                        if (calendar != null)
                        {
                            foreach (IFilter calendarFilter in calendar.GetFilters(_dataSourceName, user))
                            {
                                addViewableAttributesFromFilter(classToFindViewableAttributesFor, calendarFilter.ID, viewableAttributes);
                            }
                        }
                    }

                    // Each task pane section adds attributes from its own filter and from every
                    // sub filter attached to it.
                    foreach (IOutlookTaskPaneSection section in OutlookMetadataProvider.GetOutlookTaskPaneSectionsForUserAndApplication(_dataSourceName, user, application.ID))
                    {
                        addViewableAttributesFromFilter(classToFindViewableAttributesFor, section.FilterID, viewableAttributes);
                        foreach (ISubFilter subFilter in ProviderAccess.SubFilterProvider.GetSubFiltersForOutlookTaskPane(_dataSourceName, section.ID))
                        {
                            addViewableAttributesFromFilter(classToFindViewableAttributesFor, subFilter.FilterID, viewableAttributes);
                        }
                    }

                    // Adds attributes reachable through screens of the application's classes,
                    // restricted to this class where the helper applies that check.
                    FindAllAttributesAccessibleViaScreens(user, application, classToFindViewableAttributesFor, viewableAttributes);
                }

                return viewableAttributes.ToList();
            });

            if (moduleType != ModuleType.Unknown)
            {
                // The module widening is not cached. The list is copied first so the additions
                // below go into a new list, not into the one the cache handed back.
                viewableAttributeIds = new List<long>(viewableAttributeIds);
                ICoreObjectList<IModuleAssociation> moduleAssociations = _providerAccessPrivate.ModuleAssociationProvider.GetModuleAssociations(_dataSourceName, user, moduleType, ObjectType.Filter);
                foreach (IModuleAssociation moduleAssociation in moduleAssociations)
                {
                    HashSet<long> viewableAttributesFromFilter = new HashSet<long>();
                    // Uses the overload without a class, so every attribute ID in a
                    // module-associated filter's view addresses is added, even if it does not
                    // belong to the class.
                    addViewableAttributesFromFilter(moduleAssociation.ObjectKey, viewableAttributesFromFilter);
                    foreach (long attrId in viewableAttributesFromFilter)
                    {
                        if (!viewableAttributeIds.Contains(attrId))
                        {
                            viewableAttributeIds.Add(attrId);
                        }
                    }
                }
            }

            return viewableAttributeIds;
        }

        public List<Int64> GetViewableAttributes(IUser user, IClass classToFindViewableAttributesFor)
        {
            return GetViewableAttributes(user, classToFindViewableAttributesFor, ModuleType.Unknown);
        }

        public List<Int64> GetViewableAttributesForModule(ISession session, IClass classToFindViewableAttributesFor, ModuleType moduleType)
        {
            // Same as GetViewableAttributes, taking the user from the session.
            return GetViewableAttributes(session.User, classToFindViewableAttributesFor, moduleType);
        }

        /// <summary>
        /// Runs two passes. The first keeps addresses whose last attribute is viewable on wvClass;
        /// failed dotted addresses are set aside, and failed single-segment names are dropped. The
        /// second pass keeps a set-aside address when its last attribute is viewable on the class
        /// that GetLastAttributeClass returns. Kept addresses come out first-pass first, so input
        /// order may change.
        /// </summary>
        public IEnumerable<string> ApplyAccessSecurityToAddressList(IUser user, IClass wvClass, IEnumerable<string> sourceList, ModuleType moduleType = ModuleType.Unknown)
        {
            List<string> namesToReturn = new List<string>();
            List<string> addressesToInvestigate = new List<string>();

            List<long> viewableAttributes = GetViewableAttributes(user, wvClass, moduleType);

            foreach (string address in sourceList)
            {
                IDottedAddress dottedAddress = this.ProviderAccess.DottedAddressProvider.CreateDottedAddress(_dataSourceName, wvClass, address);

                // A value of -1 means the address has a single segment, which has no further class
                // to try.
                int lastDot = address.LastIndexOf('.');

                long lastAttributeID = dottedAddress.GetLastAttribute(false).ID;
                if (viewableAttributes.Contains(lastAttributeID))
                {
                    namesToReturn.Add(address);
                }
                else if (lastDot != -1)
                {
                    addressesToInvestigate.Add(address);
                }
            }

            foreach (string address in addressesToInvestigate)
            {
                IDottedAddress dottedAddress = this.ProviderAccess.DottedAddressProvider.CreateDottedAddress(_dataSourceName, wvClass, address);
                IClass prevClass = dottedAddress.GetLastAttributeClass();
                long prevLastAttributeID = dottedAddress.GetLastAttribute(false).ID;
                // Each distinct class is looked up through GetViewableAttributes, so its list
                // comes from the per-user cache after the first computation.
                if (GetViewableAttributes(user, prevClass, moduleType).Contains(prevLastAttributeID))
                {
                    namesToReturn.Add(address);
                }
            }

            return namesToReturn;
        }

        /// <summary>
        /// For every class of the application, reads all screens of that class with no user filter
        /// and EditorVersion above 1. Template references are added first, then view items. A
        /// failure loading view items skips only that screen, and it happens after its template
        /// attributes were already added.
        /// </summary>
        private void FindAllAttributesAccessibleViaScreens(IUser user, IApplication application, IClass classToFindViewableAttributesFor, HashSet<Int64> viewableAttributes)
        {
            foreach(IClass wvClass in application.Classes)
            {
                IReadOnlyList<IScreen> screens = ComponentManager.GetAllScreensForClass(_dataSourceName, wvClass.ID);

                foreach(IScreen screen in screens)
                {
                    if(screen != null && (long)screen.EditorVersion > 1)
                    {
                        addViewableAttributesWithinScreen(user, screen, classToFindViewableAttributesFor, viewableAttributes);
                        ICoreObjectList<IViewItem> viewItems = null;
                        try
                        {
                            viewItems = ComponentManager.GetViewItemsForScreen(_dataSourceName, user, screen.ID);
                        }
                        catch(Exception ex)
                        {
                            ErrorViewerWriter.WriteMessage("Screen incorrectly configured - cannot be included in security calculations: " + ex.Message);
                            continue;
                        }

                        foreach(IViewItem viewItem in viewItems)
                        {
                            switch(viewItem.Type)
                            {
                                case ItemType.Attribute:
                                    IViewItemAttribute viewItemAttribute = viewItem as IViewItemAttribute;
                                    if(viewItemAttribute != null)
                                    {
                                        // Attribute and document addresses count only when the
                                        // screen's class is a component class of the target class.
                                        // Lookup filters count either way, but their attributes
                                        // are still limited to the target class.
                                        if (classToFindViewableAttributesFor.ComponentClasses.Contains(wvClass))
                                        {
                                            addViewableAttributes(wvClass, viewItemAttribute.DataAddress, viewableAttributes);
                                        }
                                        if (viewItemAttribute.LookupFilterID > 0)
                                        {
                                            addViewableAttributesFromFilter(classToFindViewableAttributesFor, viewItemAttribute.LookupFilterID, viewableAttributes);
                                        }
                                    }
                                    break;
                                case ItemType.Document:
                                    IViewItemDocument viewItemDocument = viewItem as IViewItemDocument;
                                    if(viewItemDocument != null)
                                    {
                                        if (classToFindViewableAttributesFor.ComponentClasses.Contains(wvClass))
                                        {
                                            addViewableAttributes(wvClass, viewItemDocument.DataAddress, viewableAttributes);
                                        }
                                    }
                                    break;
                                case ItemType.Filter:
                                    IViewItemFilter viewItemFilter = viewItem as IViewItemFilter;
                                    if(viewItemFilter != null)
                                    {
                                        // The filter must load through this user-less lookup
                                        // before its attributes, and those of its add-list filter
                                        // when that ID is positive, are counted.
                                        IFilter filterFromViewItem = FilterProvider.FromID(_dataSourceName, viewItemFilter.FilterID, false);

                                        if(filterFromViewItem != null)
                                        {
                                            addViewableAttributesFromFilter(classToFindViewableAttributesFor, viewItemFilter.FilterID, viewableAttributes);

                                            if (viewItemFilter.AddListFilterId > 0)
                                            {
                                                addViewableAttributesFromFilter(classToFindViewableAttributesFor, viewItemFilter.AddListFilterId, viewableAttributes);
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Template references of two kinds are used. Legacy attribute IDs are added only when they
        /// belong to the target class, and referenced filters are expanded through their view
        /// attributes.
        /// </summary>
        private void addViewableAttributesWithinScreen(IUser user, IScreen screen, 
            IClass classToFindViewableAttributesFor, HashSet<Int64> viewableAttributes)
        {
            ITemplateInfo referencedItemsInTemplates = this.ComponentManager.GetReferencedItemsInTemplates(this._dataSourceName);

            foreach(ITemplate template in ComponentManager.GetTemplatesForScreen(_dataSourceName, user, screen))
            {
                foreach (long attributeId in referencedItemsInTemplates.GetReferencedItemsInTemplate(template.ID, ComponentDataSourceType.LegacyAttribute))
                {
                    if (!viewableAttributes.Contains(attributeId) && isViewableAttributeForClass(classToFindViewableAttributesFor, attributeId))
                    {
                        // Make sure the attribute is in the class being edited
                        viewableAttributes.Add(attributeId);
                    }
                }

                foreach(long filterId in referencedItemsInTemplates.GetReferencedItemsInTemplate(template.ID, ComponentDataSourceType.Filter))
                {
                    addViewableAttributesFromFilter(classToFindViewableAttributesFor, filterId, viewableAttributes);
                }
            }
        }

        /// <summary>
        /// A missing or user-defined filter contributes nothing. Otherwise each view attribute's
        /// dotted address is split into IDs, and only IDs found in the given class are added.
        /// </summary>
        private void addViewableAttributesFromFilter(IClass classToFindViewableAttributesFor, long filterId,
            HashSet<Int64> viewableAttributes)
        {
            IFilter browseFilter = FilterProvider.FromID(_dataSourceName, filterId, true);

            if (browseFilter != null)
            {
                if (!browseFilter.IsUserDefined)
                {
                    foreach (IFilterViewAttribute viewAttribute in browseFilter.ViewAttributes)
                    {
                        addViewableAttributes(classToFindViewableAttributesFor, viewAttribute.DataAddress, viewableAttributes);
                    }
                }
            }
        }

        /// <summary>
        /// Same as the overload above, without the class check. Its only caller is the
        /// module-association widening in GetViewableAttributes.
        /// </summary>
        private void addViewableAttributesFromFilter(long filterId, HashSet<Int64> viewableAttributes)
        {
            IFilter browseFilter = FilterProvider.FromID(_dataSourceName, filterId, true);

            if (browseFilter != null)
            {
                if (!browseFilter.IsUserDefined)
                {
                    foreach (IFilterViewAttribute viewAttribute in browseFilter.ViewAttributes)
                    {
                        addViewableAttributes(viewAttribute.DataAddress, viewableAttributes);
                    }
                }
            }
        }

        private void addViewableAttributes(IClass wvClass, String dottedAddress, HashSet<Int64> viewableAttributes)
        {
            // StringToIDs is given '.' as the separator, so each segment of the dotted address
            // yields one ID. Each ID is then kept only if the class's attribute collection can
            // find it.
            List<Int64> attributeList = _dataObjectHelper.WorkViewUtility.StringToIDs(dottedAddress, false, '.').ToList();
            foreach (long attributeId in attributeList)
            {
                if (!viewableAttributes.Contains(attributeId) && isViewableAttributeForClass(wvClass, attributeId))
                {
                    // Make sure the attribute is in the class being edited
                    viewableAttributes.Add(attributeId);
                }
            }
        }

        private void addViewableAttributes(String dottedAddress, HashSet<Int64> viewableAttributes)
        {
            // Unlike the class-bound overload, every ID from the address is added.
            List<Int64> attributeList = _dataObjectHelper.WorkViewUtility.StringToIDs(dottedAddress, false, '.').ToList();
            foreach (long attributeId in attributeList)
            {
                if (!viewableAttributes.Contains(attributeId))
                {
                    viewableAttributes.Add(attributeId);
                }
            }
        }

        private bool isViewableAttributeForClass(IClass wvClass, long attributeId)
        {
            // Find returns null when the ID is not among the class's attributes, which makes the
            // answer false.
            IAttribute attr = wvClass.Attributes.Find(attributeId);
            return attr != null;
        }

        /// <summary>
        /// Checked in order, any of these returns AccessRight.AllRights: the DisableSecurity bit, a
        /// service-account user, or an object that originates from workflow. Otherwise the class
        /// rights for the session apply, narrowed by security attributes only when rights are above
        /// None, the class has security attributes and an object is given. With a null object, the
        /// class rights come back unchanged.
        /// </summary>
        public AccessRight GetAccessRights(ISession session, IClass wvClass, IObject wvObject)
        {
            if ((SecurityContext & SecurityContext.DisableSecurity) == SecurityContext.DisableSecurity)
            {
                return AccessRight.AllRights;
            }

            if (session.User.IsServiceAccount)
            {
                return AccessRight.AllRights;
            }

            if (wvObject != null) 
            {
                if (wvObject.OriginatesFromWorkflow)
                {
                    return AccessRight.AllRights;
                }
            }

            AccessRight rightsMask = AccessRight.None;

            rightsMask = wvClass.GetRights(session);

            if (rightsMask > AccessRight.None && wvClass.ClassSecurityAttributes.Count > 0 && wvObject != null)
            {
                rightsMask = DataObjectHelper.SecurityAttributeResolverFactory.CreateSecurityAttributeResolver(session, wvClass).ApplyRights(wvObject, rightsMask);
            }

            return rightsMask;
        }

        public Boolean DoesUserHaveRightsToDottedAddress(ISession session, IDottedAddress dottedAddress)
        {
            IAttribute attribute = dottedAddress.GetLastAttribute(false);
            // Finds the class owning the last attribute. A ClassID of 0 falls back to the
            // address's own class when it has one, so a null address class passes 0 to the lookup.
            IClass attributeClass = this._dataObjectHelper.ProviderAccess.ClassProvider.FromID(session.DataSourceName, (attribute.ClassID == 0L && dottedAddress.Class != null) ? dottedAddress.Class.ID : attribute.ClassID);

            // Grants rights only when the owning class loads and the attribute is among those the
            // class offers the session for user-defined filters.
            return attributeClass != null && attributeClass.GetAttributesForUserDefinedFilter(session, true).Any((IAttribute x) => x.ID == attribute.ID);
        }
    }
}
