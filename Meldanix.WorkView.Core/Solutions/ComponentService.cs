/*
 * Serves screens, views and their view items for a data source, keeping the loaded results in that
 * data source's private cache under four keys. Active screens and views each merge V3 components
 * built by the component factory with legacy records, and view population reads the screens first
 * so it can leave out legacy views whose screen is missing. View items for templated screens and
 * views are built in one pass over all active templates and their descendant components, then
 * cached as one map keyed by the templated component's UUID. Per-screen, per-ID and per-user
 * queries filter these cached collections, while property insert, update and delete go straight to
 * the component data access.
 */
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Unity;
using Meldanix.WorkView.Core.Data;
using Meldanix.WorkView.Core.Extensions;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Core.Solutions
{
    internal class ComponentService : IComponentServicePrivate, IComponentService
    {
       
        /// <summary>
        /// The service holds only these dependencies and constant cache keys; every loaded
        /// collection lives in the per-data-source cache, not in fields.
        /// </summary>
        public ComponentService(IComponentDataAccess componentDataAccess,
                                    IPrivateDataSourceCacheProvider dataSourceCacheProvider,
                                    IV3ViewItemFactory viewItemFactory,
                                    IComponentFactory componentFactory,
                                    IUserSecurityService userSecurityService,
                                    ILegacyViewDataAccess legacyViewDataAccess)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(componentDataAccess, nameof(componentDataAccess));
            Meldanix.Common.Guard.VerifyArgumentNotNull(legacyViewDataAccess, nameof(legacyViewDataAccess));
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataSourceCacheProvider, nameof(dataSourceCacheProvider));
            Meldanix.Common.Guard.VerifyArgumentNotNull(componentFactory, nameof(componentFactory));
            Meldanix.Common.Guard.VerifyArgumentNotNull(userSecurityService, nameof(userSecurityService));

            _componentDataAccess = componentDataAccess;
            _legacyViewDataAccess = legacyViewDataAccess;
            _dataSourceCacheProvider = dataSourceCacheProvider;
            _viewItemFactory = viewItemFactory;
            _componentFactory = componentFactory;
            _userSecurityService = userSecurityService;
        }

        /// <summary>
        /// Returns all of the active Screens for a given datasource.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <returns></returns>
        public ICoreObjectList<IScreen> GetActiveScreens(string dataSourceName)
        {
            // The cache belongs to the given data source, so each data source keeps its own
            // "ActiveScreens" entry; PopulateActiveScreens is handed over as the loader and
            // receives the data source name.
            return _dataSourceCacheProvider.GetPrivateDataSourceCache(dataSourceName).GetCachedItem(PopulateActiveScreens, componentScreensCacheKey);
        }

        /// <summary>
        /// Builds the list in a fixed order: V3 screen components first, then legacy screens
        /// appended through AddNewOnlyRange.
        /// </summary>
        private ICoreObjectList<IScreen> PopulateActiveScreens(string dataSourceName)
        {
            var result = new CoreObjectList<IScreen>();

            //Now get the Non legacy Screens
            var activeScreenComponents = _componentDataAccess.LoadActiveComponentsByType(dataSourceName, ComponentType.Screen).Select((o => _componentFactory.GetComponent(o)));
            var v3Screens = activeScreenComponents.Cast<IScreen>();

            foreach (var screen in v3Screens)
            {
                result.Add(screen);
            }
            
            //legacy Screens are a type of Legacy View, so we don't need another DataAccess layer for legacy screens.
            result.AddNewOnlyRange(_legacyViewDataAccess.GetLegacyScreens(dataSourceName));

            return result;
        }

        /// <summary>
        /// Returns all of the active Views for a given datasource.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <returns></returns>
        public ICoreObjectList<IView> GetActiveViews(string dataSourceName)
        {
            return _dataSourceCacheProvider.GetPrivateDataSourceCache(dataSourceName).GetCachedItem(PopulateActiveViews, componentViewsCacheKey);
        }

        /// <summary>
        /// Adds the V3 views first, then adds only those legacy views whose ID is not already
        /// present and whose ScreenID resolves to an active screen.
        /// </summary>
        private ICoreObjectList<IView> PopulateActiveViews(string dataSourceName)
        {
            var result = new CoreObjectList<IView>();

            //First get the non legacy views
            IEnumerable<IComponent> activeComponents = _componentDataAccess.LoadActiveComponentsByType(dataSourceName, ComponentType.View).Select((o => _componentFactory.GetComponent(o)));
            var v3Views = activeComponents.Cast<IView>();

            foreach (var view in v3Views)
            {
                result.Add(view);
            }

            var activeLegacyViews = _legacyViewDataAccess.GetLegacyViews(dataSourceName);

            // Goes through the cached screen lookup, so populating views also loads the
            // "ActiveScreens" entry for this data source.
            var activeScreens = GetActiveScreens(dataSourceName);

            foreach (var activeView in activeLegacyViews)
            {
                // A legacy view whose ID matches a V3 view already added is skipped without a
                // message, so the V3 entry is kept.
                if (result.Find(activeView.ID) == null)
                {
                    var screenAssociatedWithView = activeScreens.Find(activeView.ScreenID);

                    //make sure there is a valid screen that can be associated with the View
                    if (screenAssociatedWithView != null)
                    {
                        result.Add(activeView);
                    }
                    else
                    {
                        // The view is logged and left out, and loading continues with the next
                        // legacy view.
                        ErrorViewerWriter.WriteMessage(string.Format("Error on View {0}: Cannot find Screen with ID {1}", activeView.ID, activeView.ScreenID));
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Inserts the property.  In the comment you can include metadata (stuff like a 
        /// type declaration where type is an enum of Business Rule, rule, workflow, script, etc. 
        /// The Name would be the key and the Value would be the filename, logic, guid of object 
        /// for lookups, etc.
        /// </summary>
        public void InsertProperty(string dataSourceName, IComponentProp prop)
        {
            // The cast throws InvalidCastException if prop does not implement
            // IDataObjectContainer<rmcomponentprop>; the data object obtained from it is what gets
            // inserted.
            _componentDataAccess.Insert(dataSourceName, ((IDataObjectContainer<FenteLor.rmcomponentprop>)prop).GetDataObjectCopy());
        }

        /// <summary>
        /// Updates the property.  In the comment you can include metadata (stuff like a 
        /// type declaration where type is an enum of Business Rule, rule, workflow, script, etc. 
        /// The Name would be the key and the Value would be the filename, logic, guid of object 
        /// for lookups, etc.
        /// </summary>
        public void UpdateProperty(string dataSourceName, IComponentProp prop)
        {
            // Same cast requirement as InsertProperty, with the obtained data object sent as an
            // update.
            _componentDataAccess.Update(dataSourceName, ((IDataObjectContainer<FenteLor.rmcomponentprop>)prop).GetDataObjectCopy());
        }

        /// <summary>
        /// Deletes the property.  Just pass in the ID.
        /// </summary>
        public void DeleteProperty(string dataSourceName, IComponentProp prop)
        {
            // Only the property's ID reaches the data access; its other values play no part in the
            // delete.
            _componentDataAccess.DeleteProperty(dataSourceName, prop.ID);
        }

        /// <summary>
        /// This method returns a dictionary where the key is the Component GUID of a template,
        /// and the value is a <see cref="LockingItemCollection{Guid, IV3Component}"/> of 
        /// active components.
        /// </summary>
        /// <returns></returns>
        private LockingItemCollection<Guid, IV3Component> GetCachedTemplateComponents(string dataSourceName)
        {
            // Templates are cached per data source under their own key, apart from the screen,
            // view and view item entries.
            var dataSourceCache = _dataSourceCacheProvider.GetPrivateDataSourceCache(dataSourceName);

            //caching a LockingItemCollection for a static template return type as we are trying to retrieve the 
            //active template based on the component guid of it.
            return dataSourceCache.GetCachedItem(dsn => LoadActiveTemplateComponents(dsn), ActiveTemplateComponentsCacheKey);
        }

        /// <summary>
        /// Keys each active Template component by its ComponentUUID, the key
        /// GetActiveTemplateByUUID looks up.
        /// </summary>
        private LockingItemCollection<Guid, IV3Component> LoadActiveTemplateComponents(string dataSourceName)
        {
            var result = new LockingItemCollection<Guid, IV3Component>();

            IEnumerable<IV3Component> templates = _componentDataAccess.LoadActiveComponentsByType(dataSourceName, ComponentType.Template);

            foreach (IV3Component template in templates)
            {
                result.Add(template.ComponentUUID, template);
            }

            return result;
        }

        /// <summary>
        /// This method returns a dictionary where the key is the Component GUID of a templated component,
        /// and the value is the list of <see cref="IViewItem"/> built from its template.
        /// </summary>
        /// <returns></returns>
        private IReadOnlyLockingItemCollection<Guid, ICoreObjectList<IViewItem>> GetActiveViewItems(string dataSourceName)
        {
            // Builds the view items of every templated component in one pass; the map is not
            // cached here but is the loader for the "ActiveViewItemComponents" entry in
            // GetActiveComponentsAsViewItems.
            var result = new LockingItemCollection<Guid, ICoreObjectList<IViewItem>>();

            // Loads every active component of the seven listed types once; the same full list is
            // later passed to the view item factory with each component.
            var activeComponents = _componentDataAccess.GetActiveComponentsByTypeList(dataSourceName, new List<ComponentType>()
            {
                ComponentType.TabGroup,
                ComponentType.Component,
                ComponentType.ComponentScript,
                ComponentType.TabPage,
                ComponentType.Grid,
                ComponentType.Row,
                ComponentType.Reference
            });

            // Two lookups drive the loop: template GUID to the screens and views that use it, and
            // primary component ID to the components under it.
            var templateGuidToTemplatedComponentsCollection = GetTemplateGuidToTemplatedComponentsCollection(dataSourceName);
            var primaryComponentIDToDescendantsCollection = GetPrimaryComponentIDToDescendantsCollection(activeComponents);
            var templates = GetCachedTemplateComponents(dataSourceName).ToList();
            // A template yields items only if it has descendants (components whose
            // PrimaryComponentID equals the template's ID) and at least one screen or view names
            // it through ContentTemplateUUID; otherwise it adds nothing.
            foreach (var template in templates)
            {
                if (primaryComponentIDToDescendantsCollection.ContainsKey(template.ID))
                {
                    var descendants = primaryComponentIDToDescendantsCollection[template.ID];
                    if (templateGuidToTemplatedComponentsCollection.ContainsKey(template.ComponentUUID))
                    {
                        var templatedComponents = templateGuidToTemplatedComponentsCollection[template.ComponentUUID];
                        foreach (var templatedComponent in templatedComponents) 
                        {
                            // Screens, and any other templated component that is not an IView,
                            // pass 1 as the view ID; views pass their own ID.
                            long viewId = 1;
                            if (templatedComponent is IView)
                            {
                                viewId = (templatedComponent as IView).ID;
                            }

                            // A new list per templated component, so two views sharing one
                            // template each get their own list built from the same descendants.
                            var temp = new CoreObjectList<IViewItem>();
                            foreach (var component in descendants)
                            {
                                // Script and tab page components never become view items here,
                                // though they remain in activeComponents for the factory to use.
                                if (component.ComponentType == ComponentType.ComponentScript || component.ComponentType == ComponentType.TabPage)
                                {
                                    continue;
                                }

                                // Plain components are also left out when their Custom behavior
                                // flag is set.
                                if ((component.ComponentType == ComponentType.Component) && component.GetComponentBehaviorsFlagIsSet(ComponentDataPresenterBehaviors.Custom))
                                {
                                    continue;
                                }
                                
                                // A failure adapting one component is logged with its ID and the
                                // exception message, and only that component is dropped while the
                                // rest of the list is still built.
                                try
                                {
                                    temp.Add(_viewItemFactory.GetViewItemForV3Component(dataSourceName, component, activeComponents, viewId));
                                }
                                catch (Exception exception)
                                {
                                    ErrorViewerWriter.WriteMessage(string.Format("Component with ID {0} was skipped in the ComponentDatasourceLoader as there was an Exception when adapting it to a ViewItem.", component.ID));
                                    ErrorViewerWriter.WriteMessage(exception.Message);
                                    continue;
                                }
                            }
                            // Keyed by the templated component's UUID, the key
                            // GetActiveComponentsAsViewItems looks up.
                            result.Add(templatedComponent.ComponentUUID, temp);
                        }
                    }
                   
                }
            }

            return result;
        }

        /// <summary>
        /// Groups components by PrimaryComponentID in input order: A and B with primary ID 10 and C
        /// with 20 give {10: [A, B], 20: [C]}.
        /// </summary>
        private Dictionary<long, List<IV3Component>> GetPrimaryComponentIDToDescendantsCollection(IEnumerable<IV3Component> components)
        {
            Dictionary<long, List<IV3Component>> primaryComponentIDToDescendantsCollection = new Dictionary<long, List<IV3Component>>();

            foreach (IV3Component component in components)
            {
                if (!primaryComponentIDToDescendantsCollection.ContainsKey(component.PrimaryComponentID))
                {
                    primaryComponentIDToDescendantsCollection.Add(component.PrimaryComponentID, new List<IV3Component>() { component });
                }
                else
                {
                    primaryComponentIDToDescendantsCollection[component.PrimaryComponentID].Add(component);
                }
            }

            return primaryComponentIDToDescendantsCollection;
        }

        /// <summary>
        /// Gathers the cached active screens and views together and groups them by
        /// ContentTemplateUUID.
        /// </summary>
        private Dictionary<Guid, List<ITemplatedComponent>> GetTemplateGuidToTemplatedComponentsCollection(string datasourceName)
        {
            var templatedComponents = new List<ITemplatedComponent>();
            templatedComponents.AddRange(GetActiveScreens(datasourceName));
            templatedComponents.AddRange(GetActiveViews(datasourceName));

            Dictionary<Guid, List<ITemplatedComponent>> templateGuidToTemplatedComponentsCollection = new Dictionary<Guid, List<ITemplatedComponent>>();

            foreach (ITemplatedComponent templatedComponent in templatedComponents)
            {
                Guid templateUUID = templatedComponent.ContentTemplateUUID;
                // Components whose ContentTemplateUUID equals the default Guid never become keys,
                // so they get no template-built items.
                if (templateUUID == new Guid())
                {
                    continue;
                }

                if (!templateGuidToTemplatedComponentsCollection.ContainsKey(templatedComponent.ContentTemplateUUID))
                {
                    templateGuidToTemplatedComponentsCollection.Add(templatedComponent.ContentTemplateUUID, new List<ITemplatedComponent>() { templatedComponent });
                }
                else
                {
                    templateGuidToTemplatedComponentsCollection[templatedComponent.ContentTemplateUUID].Add(templatedComponent);
                }
            }
            return templateGuidToTemplatedComponentsCollection;
        }

        /// <summary>
        /// returns all of the active Views for a given datasource for the matching screen.
        /// </summary>
        public IReadOnlyList<IView> GetActiveViews(string dataSourceName, IScreen screen)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(screen, nameof(screen));

            //get all the active views across the datasource and then filter down based on 'screen'.
            //cached views collection as well. 
            ICoreObjectList<IView> views = GetActiveViews(dataSourceName);

            List<IView> matchingScreenViewCollection = new List<IView>();


            // A view is considered only when both its DataSourceID and DataSourceType equal the
            // screen's.
            long screenClassID = screen.DataSourceID;
            ComponentDataSourceType screenType = screen.DataSourceType;

            foreach (var view in views)
            {
                bool matchingScreenFound = false;
                //only proceed with checking screen if the dataSourceIDs and dataSourceTypes are the same
                if (view.DataSourceID != screenClassID || view.DataSourceType != screenType)
                {
                    continue;
                }
                
                // For a view of the screen's class, a V3 view matches only when the screen has no
                // template; a V2 view matches only when it is a View whose ScreenID is this
                // screen's ID; any other V2 view is logged and excluded.
                if (view.EditorVersion == EditorVersion.V3)
                {
                    //ignore V3 Views that point to V2 Screens
                    matchingScreenFound = !screen.HasTemplate;
                }
                else if (view.EditorVersion == EditorVersion.V2 && (view as View)?.ScreenID == screen.ID)
                {
                    //compare view.ScreenID to screen.ID
                    matchingScreenFound = true;
                }
                else if (view.EditorVersion == EditorVersion.Unknown)
                {
                    // One view with an Unknown editor version aborts the whole call, so no partial
                    // list is returned.
                    throw new NotSupportedException(string.Format("Unsupported View Version found for {0} {1}", view.Name, view.ID));
                }
                else
                {
                    ErrorViewerWriter.WriteMessage(string.Format("Multiple Default Screens for Class {0}. View {1} points to V2 Screen {2} instead of V3 Screen {3}",screen.DataSourceID, view.ID, (view as View)?.ScreenID, screen.ID));
                }
                
                if (matchingScreenFound)
                {
                    matchingScreenViewCollection.Add(view);
                }
            }

            return matchingScreenViewCollection;
        }
        
        /// <summary>
        /// Find yields null when no active view has the ID, the same miss that the duplicate check
        /// in PopulateActiveViews tests for.
        /// </summary>
        public IView ActiveViewFromID(string dataSourceName, long viewId)
        {
            ICoreObjectList<IView> views = GetActiveViews(dataSourceName);
            return views.Find(viewId);
        }

        public ICoreObjectList<IViewItem> GetActiveViewItemsForView(string dataSourceName, IView view)
        {
            // Legacy views expose their stored items through a wrapper, V3 ViewComponents go
            // through the cached template lookup keyed by their UUID, and any other IView type
            // throws NotSupportedException.
            if (view is ILegacyView legacyView)
            {
                return new CoreObjectListWrapper<IViewItem, IV2ViewItem>(legacyView.ViewItems);
            }
            else if (view is ViewComponent viewComponent)
            {
                return GetActiveAdaptedViewItems(dataSourceName, viewComponent);
            }
            else
            {
                throw new NotSupportedException("View type not supported.");
            }
        }

        /// <summary>
        /// Overloaded method that accepts user and group information to apply security filtering when retrieving ViewItems for the given Screen.
        /// If the screen has a template, this method functions as it did previously.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="screen"></param>
        /// <param name="user"></param>
        /// <param name="userGroups"></param>
        /// <param name="ugMap"></param>
        /// <returns></returns>
        public ICoreObjectList<IViewItem> GetActiveViewItemsForScreenForUser(string dataSourceName, IScreen screen, IUser user, IEnumerable<IUserGroup> userGroups, IUserGroupMap ugMap)
        {
            var activeItems = new CoreObjectList<IViewItem>();
            // A templated screen returns its template-built items with no per-user check;
            // otherwise each view matched to the screen is kept only if the security service
            // allows this user that view's ID, and the items of all allowed views are joined in
            // order.
            if (screen.HasTemplate)
            {
                return GetActiveViewItemsForTemplatedComponent(dataSourceName, screen);
            }
            else
            {
                var availableViews = GetActiveViews(dataSourceName, screen);

                foreach (IView view in availableViews.Where(view => _userSecurityService.AccessAllowedForUserAndTypeAndID(dataSourceName, user, ObjectType.View, view.ID)))
                {
                    activeItems.AddRange(GetActiveViewItemsForView(dataSourceName, view));
                }
            }

            return activeItems;
        }

        /// <remarks>
        /// Based on:
        /// * <see cref="WorkView.Solutions.IComponentService.GetActiveViewItemsForScreenForUser(string, IScreen, IUser, IEnumerable{IUserGroup}, IUserGroupMap)" />
        /// </remarks>
        public ICoreObjectList<IViewItem> GetActiveViewItemsForTemplatedComponent(string dataSourceName, ITemplatedComponent templatedComponent)
        {
            // Uses the same cached lookup as ViewComponents; the result is an empty list rather
            // than null when nothing was built for the component.
            return GetActiveComponentsAsViewItems(dataSourceName, templatedComponent, _componentFactory);
        }

        public IScreen GetActiveScreenByID(string dataSourceName, long screenId)
        {
            ICoreObjectList<IScreen> screens = GetActiveScreens(dataSourceName);
            return screens.Find(screenId);
        }

        public IScreen GetActiveScreenByUUID(string dataSourceName, Guid screenGuid)
        {
            IEnumerable<IScreen> screens = GetActiveScreens(dataSourceName);
            return screens.FindByGuid(screenGuid);
        }

        /// <summary>
        /// Filters the cached screen list by class on each call; no separate cache entry is kept
        /// per class.
        /// </summary>
        public IReadOnlyList<IScreen> GetActiveScreens(string dataSourceName, long classID)
        {
             IEnumerable<IScreen> screens = GetActiveScreens(dataSourceName);
             return screens.FindAllByClassID(classID);
        }

        /// <summary>
        /// Returns the first screen of the class flagged IsDefault, or null when none is; with
        /// several defaults, the order of the cached list decides which one wins.
        /// </summary>
        public IScreen GetDefaultScreenByClassID(string dataSourceName, long classID)
        {
            var defaultScreens = GetActiveScreens(dataSourceName, classID);
            return defaultScreens.FirstOrDefault((o => o.IsDefault));
        }

        internal ICoreObjectList<IViewItem> GetActiveAdaptedViewItems(string dataSourceName, ViewComponent viewComponent)
        {
            return GetActiveComponentsAsViewItems(dataSourceName, viewComponent, _componentFactory);
        }

        public IV3Component GetActiveTemplateByUUID(string dataSourceName, Guid contentTemplateUUID)
        {
            // On a miss the GUID is logged and null is returned, so callers must handle null.
            if (!((IReadOnlyLockingItemCollection<Guid, IV3Component>)GetCachedTemplateComponents(dataSourceName)).TryGetValue(contentTemplateUUID, out IV3Component template))
            {
                ErrorViewerWriter.WriteMessage("Unable to find template by content template GUID (" + contentTemplateUUID.ToString() + ")");
                return null;
            }

            return template;
        }

        /// <summary>
        /// The whole view item map is requested from the cache with GetActiveViewItems as its
        /// loader, and then only the templated component's UUID is looked up in it.
        /// </summary>
        private ICoreObjectList<IViewItem> GetActiveComponentsAsViewItems(string dataSourceName, ITemplatedComponent templatedComponent, IComponentFactory componentFactory)
        {
            var dataSourceCache = _dataSourceCacheProvider.GetPrivateDataSourceCache(dataSourceName);

            var cachedVIworkViewComponents = dataSourceCache.GetCachedItem(dsn => GetActiveViewItems(dsn), activeViewItemComponentsCacheKey);

            ICoreObjectList<IViewItem> viewItems = null;
            // A UUID with no entry gets a new empty list, so callers never receive null from here.
            if (!cachedVIworkViewComponents.TryGetValue(templatedComponent.ComponentUUID, out viewItems))
            {
                viewItems = new CoreObjectList<IViewItem>();
            }

            return viewItems;
        }

     

        #region Fields

        /// <summary>
        /// Keys inside each data source's private cache, one for each of the four cached
        /// collections.
        /// </summary>
        private const string componentScreensCacheKey = "ActiveScreens";
        private const string componentViewsCacheKey = "ActiveViews";
        private const string ActiveTemplateComponentsCacheKey = "ActiveTemplateComponents";
        private const string activeViewItemComponentsCacheKey = "ActiveViewItemComponents";
        
        private readonly IComponentDataAccess _componentDataAccess;
        private readonly ILegacyViewDataAccess _legacyViewDataAccess;
        private readonly IPrivateDataSourceCacheProvider _dataSourceCacheProvider;
        private readonly IV3ViewItemFactory _viewItemFactory;
        private readonly IComponentFactory _componentFactory;
        private readonly IUserSecurityService _userSecurityService;
        #endregion
    }
}
