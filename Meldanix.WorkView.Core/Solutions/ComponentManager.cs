/*
 * Resolves screens, views, view items, templates and template child components for a data source,
 * and builds client JavaScript from stored component scripts. Screens and views are checked
 * against the user security service, and each denial is written at level 2 to the session
 * diagnostics log. A screen with a template gets its view items from that template; a screen
 * without one gets them from its accessible views. Overloads that take a session pass its data
 * source name and user on, casting this to the component manager interface. A per-data-source
 * cache maps each primary component to the config items that its security-relevant child
 * components reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Types;
using Meldanix.WorkView.Extensions;
using Meldanix.Common.Core;
using Meldanix.WorkView.RuleBuilder;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Solutions
{
    /// <summary>
    /// Every lookup takes the data source name explicitly, so one instance serves all data sources
    /// and keeps only its injected services as state.
    /// </summary>
    internal class ComponentManager : Meldanix.WorkView.Solutions.IComponentManager
    {
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly Meldanix.WorkView.Solutions.IComponentScriptProvider _componentScriptProvider;
        private readonly IDataAccessFacade _dataAccessFacade;
        private readonly IUserSecurityService _userSecurityService;
        private readonly IServiceAccessPrivate _serviceAccess;
        /// <summary>
        /// Supplies the per-data-source cache that holds the template security map built by
        /// getReferencedItems_NotCached.
        /// </summary>
        private readonly IPrivateDataSourceCacheProvider _dataSourceCacheProvider;

        public ComponentManager(
            Meldanix.WorkView.Solutions.IComponentScriptProvider componentScriptProvider,
            IUserSecurityService userSecurityService,
            IDataObjectHelper dataObjectHelper,
            IDataAccessFacade dataAccessFacade,
            IServiceAccessPrivate serviceAccess,
            IPrivateDataSourceCacheProvider dataSourceCacheProvider)
        {
            _dataObjectHelper = dataObjectHelper;
            _userSecurityService = userSecurityService;
            _componentScriptProvider = componentScriptProvider;
            _dataAccessFacade = dataAccessFacade;
            _serviceAccess = serviceAccess;
            _dataSourceCacheProvider = dataSourceCacheProvider;
        }
            
        /// <summary>
        /// These properties read through the injected helpers on every access rather than caching
        /// the resolved objects in fields.
        /// </summary>
        private Meldanix.WorkView.Solutions.IComponentFactory ComponentFactory => _dataObjectHelper.ComponentFactory;
        private Meldanix.WorkView.Solutions.IComponentServicePrivate ComponentService => _serviceAccess.ComponentServicePrivate;
        private ILegacyWorkView LegacyWorkView => _dataObjectHelper.LegacyWorkView;
        private Meldanix.WorkView.Providers.IAttributeProvider AttributeProvider => _dataObjectHelper.ProviderAccess.AttributeProvider;
        private Meldanix.WorkView.Solutions.IComponentDataAccess ComponentDataAccess => _dataAccessFacade.ComponentDataAccess;

        /// <summary>
        /// Lists the component types that getComponentsThatAffectSecurity loads when building the
        /// template security map: six types, yielded lazily in this order.
        /// </summary>
        private IEnumerable<ComponentType> ComponentTypesWithSecurityReferences
        {
            get
            {
                yield return ComponentType.ConfigQueryDef;
                yield return ComponentType.KeywordProjection;
                yield return ComponentType.ControlItem;
                yield return ComponentType.ControlItemBehavior;
                yield return ComponentType.ControlItemBehaviorColumn;
                yield return ComponentType.AttributeItem;
            }
        }

        /// <summary>
        /// The message is passed as a delegate, so the diagnostics helper decides whether to build
        /// the string at all.
        /// </summary>
        private void LogDiagMessage(Meldanix.ISession session, long level, Func<string> fnResolveMessage)
        {
            LegacyWorkView.GetSessionDiagnosticsHelper(session, Meldanix.WorkView.Fake.SessionLoggingType.TemplatingServices)
                .WriteToLog(level, fnResolveMessage);
        }

        /// <summary>
        /// Same as the session overload, but it looks up the diagnostics helper by data source name
        /// for callers that have no session.
        /// </summary>
        private void LogDiagMessage(string dataSourceName, long level, Func<string> fnResolveMessage)
        {
            LegacyWorkView.GetSessionDiagnosticsHelper(dataSourceName, Meldanix.WorkView.Fake.SessionLoggingType.TemplatingServices)
                .WriteToLog(level, fnResolveMessage);
        }

        /// <summary>
        /// Produces one JavaScript function per distinct (component ID, event type) pair, in
        /// first-seen order. For example, scripts (5, Load, JS), (5, Load, Rule) and (7, Change,
        /// JS) give __hy_Component5_Load and __hy_Component7_Change, each followed by a blank line.
        /// </summary>
        string Meldanix.WorkView.Solutions.IComponentManager.GetAPIScriptForComponent(string dataSourceName, long componentID, Meldanix.WorkView.RuleBuilder.IRuleBuilderResolver ruleBuilderResolver)
        {
            var scripts = _componentScriptProvider.GetComponentScriptsByComponentID(dataSourceName, componentID);
            var componentIDs = scripts.Select(x => x.ComponentID).Distinct();
            var result = new StringBuilder();
            foreach (var componentId in componentIDs)
            {
                // The Where and Select queries are deferred, so they re-enumerate scripts for each
                // component ID and event type.
                var directiveScripts = scripts.Where(x => x.ComponentID == componentId);
                var eventTypes = directiveScripts.Select(x => x.EventType).Distinct();
                foreach (var eventType in eventTypes)
                {
                    var componentScripts = directiveScripts.Where(x => x.EventType == eventType);
                    result.AppendLine(buildClientAPIScriptMethod(componentScripts, ruleBuilderResolver, eventType, componentId));
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Same grouping as GetAPIScriptForComponent, but the scripts come from all components
        /// under one primary component, so a template yields one combined script block.
        /// </summary>
        string Meldanix.WorkView.Solutions.IComponentManager.GetAPIScriptForPrimaryComponent(string dataSourceName, long primaryComponentId, Meldanix.WorkView.RuleBuilder.IRuleBuilderResolver ruleBuilderResolver)
        {
            var scripts = _componentScriptProvider
            .GetComponentScriptsByPrimaryComponentID(dataSourceName, primaryComponentId);
            var componentIDs = scripts.Select(x => x.ComponentID).Distinct();
            var result = new StringBuilder();
            foreach (var componentId in componentIDs)
            {
                var directiveScripts = scripts.Where(x => x.ComponentID == componentId);
                var eventTypes = directiveScripts.Select(x => x.EventType).Distinct();
                foreach (var eventType in eventTypes)
                {
                    var componentScripts = directiveScripts.Where(x => x.EventType == eventType);
                    result.AppendLine(buildClientAPIScriptMethod(componentScripts, ruleBuilderResolver, eventType, componentId));
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Flags are matched by exact equality, not as a bit test, so a script whose Flags combine
        /// values is picked as neither rule nor JavaScript. If several scripts share a flag, only
        /// the first is used.
        /// </summary>
        private string buildClientAPIScriptMethod(IEnumerable<Meldanix.WorkView.Solutions.IComponentScript> componentScripts, Meldanix.WorkView.RuleBuilder.IRuleBuilderResolver ruleBuilderResolver, ComponentScriptEventType eventType, long componentId)
        {
            var methodBody = new StringBuilder();
            var ruleScript = componentScripts.FirstOrDefault(x => x.Flags == (long) ComponentScriptFlags.Rule);
            var jSScript = componentScripts.FirstOrDefault(x => x.Flags == (long) ComponentScriptFlags.JavaScript);
            // The function name joins the component ID and the enum name of the event type, so it
            // is unique per pair within one generated block.
            methodBody.AppendFormat($"function __hy_Component{componentId}_{eventType}() ")
                .Append("{")
                .AppendLine();
            // Hand-written JavaScript is emitted before the rule-generated code. If neither script
            // exists, the function body is empty.
            if (jSScript != null)
            {
                methodBody.AppendLine(jSScript.ScriptText);
            }

            if (ruleScript != null)
            {
                // For rule scripts, ScriptText holds the rule ID handed to the resolver, not
                // script source.
                var clientWrapper = ruleBuilderResolver.GenerateJavaScriptForRuleId(ruleScript.ScriptText);
                methodBody.AppendLine(clientWrapper);
            }
            // Each function ends with "};" and a blank line, and the caller adds another line
            // break after it.
            methodBody.AppendLine("};").AppendLine();
            return methodBody.ToString();
        }

        /// <summary>
        /// This is a lazy iterator, so nothing is fetched or checked until the caller enumerates
        /// it. The screen's own template comes first when the screen has one and access is allowed.
        /// Templates of accessible views follow.
        /// </summary>
        public IEnumerable<Meldanix.WorkView.Solutions.ITemplate> GetTemplatesForScreen(
            string dataSourceName, Meldanix.IUser user, IScreen screen)
        {
            if (screen.HasTemplate)
            {
                Meldanix.WorkView.Solutions.ITemplate screenTemplate = GetComponentTemplate(dataSourceName, user, screen);
                if (screenTemplate != null)
                {
                    yield return screenTemplate;
                }
            }

            // yield get Templates for views 
            foreach (var view in GetViewsForScreen(dataSourceName, user, screen.ID))
            {
                // Only views with editor version above 2 carry a content template. Older views are
                // skipped without logging.
                if ((long)view.EditorVersion > 2)
                {
                    Meldanix.WorkView.Solutions.ITemplate viewTemplate = GetComponentTemplate(dataSourceName, user, view);
                    if (viewTemplate != null)
                    {
                        yield return viewTemplate;
                    }
                }

            }

        }

        /// <summary>
        /// The map is cached per data source under the key "SecuredItemsByTemplate", and the
        /// delegate is what the cache calls to build it from the data source name.
        /// </summary>
        public Meldanix.WorkView.Solutions.ITemplateInfo GetReferencedItemsInTemplates(string dataSourceName)
        {
            var _cache = _dataSourceCacheProvider.GetPrivateDataSourceCache(dataSourceName);
            return _cache.GetCachedItem<TemplateInfo>(
                (string dsn) => getReferencedItems_NotCached(dsn),
                "SecuredItemsByTemplate");
        }

        /// <summary>
        /// Builds primary component ID → data source type → set of item IDs. For example, children
        /// of primary 10 referencing (A, 4), (A, 4) and (B, 9) give {10: {A: {4}, B: {9}}}, because
        /// the HashSet drops the duplicate. A primary whose children reference nothing gets no
        /// entry, since the entry is only created inside the inner loop.
        /// </summary>
        private TemplateInfo getReferencedItems_NotCached(string dataSourceName)
        {
            var templateInfo = new Dictionary<long, Dictionary<ComponentDataSourceType, HashSet<long>>>();
            foreach (IV3Component iv3Component in getComponentsThatAffectSecurity(dataSourceName))
            {
                long primaryComponentID = iv3Component.PrimaryComponentID;
                foreach ((ComponentDataSourceType dsType, long itemId)
                    in ComponentFactory.GetComponent(iv3Component).GetReferencedConfigDataForSecurity())
                {
                    // The lookup reads iv3Component.PrimaryComponentID and the add uses the local
                    // copy, which holds the same value.
                    if (!templateInfo.TryGetValue(iv3Component.PrimaryComponentID, out var dsTypes))
                    {
                        dsTypes = new Dictionary<ComponentDataSourceType, HashSet<long>>();
                        templateInfo.Add(primaryComponentID, dsTypes);
                    }
                    dsTypes.AddItemToValueCollection(dsType, itemId);
                }
            }
            return new TemplateInfo(templateInfo);
        }

        /// <summary>
        /// Loads every active component whose primary component is the template, with styles
        /// included.
        /// </summary>
        private IReadOnlyList<IComponent> getComponentsForTemplate(string dataSourceName, Meldanix.WorkView.Solutions.ITemplate template)
        {
            return GetComponentsByPrimaryComponentID(dataSourceName, template.ComponentID, true);
        }

        /// <summary>
        /// Only active components of the six types in ComponentTypesWithSecurityReferences are
        /// returned.
        /// </summary>
        private IEnumerable<IV3Component> getComponentsThatAffectSecurity(string dataSourceName)
        {
            return _dataAccessFacade.ComponentDataAccess.GetActiveComponentsByTypeList(dataSourceName, 
                ComponentTypesWithSecurityReferences, false);
        }

        /// <summary>
        /// Uses the session's data source name and user for the access check.
        /// </summary>
        public IScreen GetScreenByID(Meldanix.ISession session, long screenID)
        {
            return ((Meldanix.WorkView.Solutions.IComponentManager)this).GetScreenByID(session.DataSourceName, session.User, screenID);
        }

        /// <summary>
        /// Returns null both when no active screen exists and when access is denied. Only the
        /// denial is logged, because the security check runs only on a found screen.
        /// </summary>
        public IScreen GetScreenByID(string dataSourceName, Meldanix.IUser user, long screenID)
        {
            IScreen screen = ComponentService.GetActiveScreenByID(dataSourceName, screenID);
            if (screen != null && _userSecurityService.AccessAllowedForUserAndTypeAndID(dataSourceName, user, ObjectType.ComponentScreen, screenID) == false)
            {
                LogDiagMessage(dataSourceName, 2L, () => $"Access to Screen Component with ID {screenID} was denied for Current User.");
                screen = null;
            }
            return screen;
        }

        /// <summary>
        /// The screen is found by UUID, but the access check uses the ID of the screen that was
        /// found.
        /// </summary>
        public IScreen GetScreenByUUID(Meldanix.ISession session, System.Guid screenGuid)
        {
            IScreen screen = ComponentService.GetActiveScreenByUUID(session.DataSourceName, screenGuid);
            if (screen != null && _userSecurityService.AccessAllowedForUserAndTypeAndID(session, ObjectType.ComponentScreen, screen.ID) == false)
            {
                LogDiagMessage(session, 2L, () => $"Access to Screen Component with ID {screen.ID} was denied for Current User.");
                screen = null;
            }
            return screen;
        }

        /// <summary>
        /// Returns every active screen of the class without any user access filtering. Use
        /// GetAllScreensForClassAndUser for a filtered list.
        /// </summary>
        public IReadOnlyList<IScreen> GetAllScreensForClass(string dataSourceName, long classId)
        {
            return ComponentService.GetActiveScreens(dataSourceName, classId);
        }

        /// <summary>
        /// Filters the unfiltered class screen list down to those the session's user may access.
        /// </summary>
        IReadOnlyList<IScreen> Meldanix.WorkView.Solutions.IComponentManager.GetAllScreensForClassAndUser(Meldanix.ISession session, long classId)
        {
            return getOnlyScreensForUser(session.DataSourceName, session.User, GetAllScreensForClass(session.DataSourceName, classId));
        }

        IReadOnlyList<IScreen> Meldanix.WorkView.Solutions.IComponentManager.GetAllScreensForUser(string dataSourceName, Meldanix.IUser user)
        {
            // The cast to IComponentService selects the GetActiveScreens overload that takes only
            // the data source name, which returns screens across all classes.
            return getOnlyScreensForUser(dataSourceName, user, ((Meldanix.WorkView.Solutions.IComponentService)ComponentService).GetActiveScreens(dataSourceName));
        }

        /// <summary>
        /// No user access check is made on the default screen.
        /// </summary>
        IScreen Meldanix.WorkView.Solutions.IComponentManager.GetDefaultClassScreen(string dataSourceName, long classId)
        {
            return ComponentService.GetDefaultScreenByClassID(dataSourceName, classId);
        }

        /// <summary>
        /// Collects aliases for view items bound to transient attributes. A data address
        /// "Order.Total" becomes "_Order_Total". The items come from the access-checked
        /// GetViewItemsForScreen, so an inaccessible screen gives an empty list.
        /// </summary>
        System.Collections.Generic.List<string> Meldanix.WorkView.Solutions.IComponentManager.GetTransientAliasListForScreen(Meldanix.ISession session, long screenID)
        {
            List<string> rtn = new List<string>();
            foreach (IViewItem viewItem in ((Meldanix.WorkView.Solutions.IComponentManager)this).GetViewItemsForScreen(session, screenID))
            {
                IViewItemAttribute aviewItem = viewItem as IViewItemAttribute;
                // Only attribute view items are considered; other item kinds are skipped.
                if (aviewItem is not null)
                {
                    // An attribute ID of 0 is skipped without calling the attribute provider.
                    if (aviewItem.AttributeID != 0)
                    {
                        IAttribute attribute = AttributeProvider.FromID(session.DataSourceName, aviewItem.AttributeID);
                        if (attribute is not null)
                        {
                            if (attribute.IsTransient)
                            {
                                string sDataAddress = aviewItem.DataAddress;
                                if (Meldanix.StringUtils.IsNotNullOrEmpty(sDataAddress))
                                {
                                    // Every dot in the address is replaced, and the leading
                                    // underscore is always added.
                                    string sAlias = "_" + sDataAddress.Replace('.', '_');
                                    rtn.Add(sAlias);
                                }
                            }
                        }
                    }
                }
            }
            return rtn;
        }

        //EditorVersion 2, get ViewItems in Screen
        //EditorVersion 3, get ViewItems in Template associated with Screen
        public Meldanix.ICoreObjectList<IViewItem> GetViewItemsForScreen(string dataSourceName, Meldanix.IUser user, long screenID)
        {
            // Goes through the access-checked GetScreenByID, so a denied or missing screen returns
            // an empty list rather than null.
            IScreen screen = ((Meldanix.WorkView.Solutions.IComponentManager)this).GetScreenByID(dataSourceName, user, screenID);
            var temp = new CoreObjectList<IViewItem>();
            if (screen == null)
            {
                //This is not an expected case for this method.
                return temp;
            }

            // Without a template, items come from each view the user may access, in view order,
            // and views the user may not access add nothing. With a template, the items come from
            // the screen's template, and no per-view check applies.
            if (!screen.HasTemplate)
            {
                IReadOnlyList<IView> views = ((Meldanix.WorkView.Solutions.IComponentManager)this).GetViewsForScreen(dataSourceName, user, screenID);
                foreach (IView view in views)
                {
                    temp.AddRange(ComponentService.GetActiveViewItemsForView(dataSourceName, view));
                }
                return temp;
            }
            else //editorVersion 3
            {
                temp.AddRange(ComponentService.GetActiveViewItemsForTemplatedComponent(dataSourceName, screen));
            }
            return temp;
        }

        /// <summary>
        /// Forwards the session's data source name and user to the overload above.
        /// </summary>
        public Meldanix.ICoreObjectList<IViewItem> GetViewItemsForScreen(Meldanix.ISession session, long screenID)
        {
            return ((Meldanix.WorkView.Solutions.IComponentManager)this).GetViewItemsForScreen(session.DataSourceName, session.User, screenID);
        }

        /// <summary>
        /// Returns null when the screen is denied, has no items, or has no item with viewItemId.
        /// Screen access is checked here and again inside GetViewItemsForScreen.
        /// </summary>
        public IViewItem GetViewItemByIDForScreen(
            Meldanix.ISession session, long screenId, long viewItemId)
        {
            IViewItem rtn = null;
            if (_userSecurityService.AccessAllowedForUserAndTypeAndID(session, ObjectType.ComponentScreen, screenId))
            {
                Meldanix.ICoreObjectList<IViewItem> viewItems =
                    ((Meldanix.WorkView.Solutions.IComponentManager)this).GetViewItemsForScreen(session, screenId);
                if (viewItems != null && viewItems.Count > 0)
                {
                    // Find looks the item up by its ID within the screen's item list.
                    rtn = viewItems.Find(viewItemId);
                }
            }
            else
            {
                LogDiagMessage(session, 2L,
                    () => $"Access to Screen Component with ID {screenId} was denied for Current User.");
            }
            return rtn;
        }

        /// <summary>
        /// No user access check is made here. Template primary IDs are gathered from the screen's
        /// template, or else from each version-3 view's template, and are then loaded in one query.
        /// A missing screen gives an empty list.
        /// </summary>
        IReadOnlyList<IComponent> Meldanix.WorkView.Solutions.IComponentManager.GetComponentsByTypeForScreen(
            string dataSourceName, long screenId, IEnumerable<ComponentType> componentTypes, bool includeStyles)
        {
            List<long> templatePrimaryComponentIDList = new List<long>();
            IScreen screen = ComponentService.GetActiveScreenByID(dataSourceName, screenId);
            if (screen == null)
            {
                return new List<IComponent>();
            }
            // A version-3 screen without a template falls through to the view branch, so its
            // views' templates are used instead.
            if ((long)screen.EditorVersion > 2 && screen.HasTemplate)
            {
                IV3Component template = ComponentService.GetActiveTemplateByUUID(dataSourceName, screen.ContentTemplateUUID);
                if (template != null)
                {
                    templatePrimaryComponentIDList.Add(template.ID);
                }
            }
            else //editorVersion 1 or 2
            {
                foreach (IView view in ComponentService.GetActiveViews(dataSourceName, screen))
                {
                    if ((long)view.EditorVersion > 2)
                    {
                        // A view whose template UUID resolves to no active template adds nothing,
                        // and the other views still contribute.
                        IV3Component template = ComponentService.GetActiveTemplateByUUID(dataSourceName, view.ContentTemplateUUID);
                        if (template != null)
                        {
                            templatePrimaryComponentIDList.Add(template.ID);
                        }
                    }
                }
            }
            return GetComponentsByTypeForPrimaryComponentIDList(dataSourceName, templatePrimaryComponentIDList, componentTypes, includeStyles);
        }

        /// <summary>
        /// Wraps each raw component through the factory, preserving the order returned by data
        /// access.
        /// </summary>
        private IReadOnlyList<IComponent> GetComponentsByTypeForPrimaryComponentIDList(
            string dataSourceName,
            List<long> templatePrimaryComponentIDList,
            IEnumerable<ComponentType> componentTypes,
            bool includeStyles)
        {
            List<IComponent> rtn = new List<IComponent>();
            foreach (IV3Component v3Component in
                ComponentDataAccess.GetActiveComponentsByTypeForPrimaryComponentIDList(dataSourceName,
                templatePrimaryComponentIDList, componentTypes, includeStyles))
            {
                rtn.Add(ComponentFactory.GetComponent(v3Component));
            }
            return rtn;
        }

        /// <summary>
        /// Keeps the input order of the allowed screens and logs one denial per rejected screen.
        /// </summary>
        private IReadOnlyList<IScreen> getOnlyScreensForUser(string dataSourceName, Meldanix.IUser user, IEnumerable<IScreen> screens)
        {
            List<IScreen> rtn = new List<IScreen>();
            foreach (IScreen screen in screens)
            {
                if (_userSecurityService.AccessAllowedForUserAndTypeAndID(dataSourceName, user, ObjectType.ComponentScreen, screen.ID))
                {
                    rtn.Add(screen);
                }
                else
                {
                    LogDiagMessage(dataSourceName, 2L, () => $"Access to Screen Component with ID {screen.ID} was denied for Current User.");
                }
            }
            return rtn;
        }

        /// <summary>
        /// Forwards the session's data source name and user to the overload below.
        /// </summary>
        public Meldanix.WorkView.Solutions.ITemplate GetComponentTemplate(Meldanix.ISession session, ITemplatedComponent component)
        {
            return ((Meldanix.WorkView.Solutions.IComponentManager)this).GetComponentTemplate(session.DataSourceName, session.User, component);
        }

        /// <summary>
        /// The component is checked first as a screen and then as a view, using the matching object
        /// type for security. Returns null when access is denied, when the component is neither a
        /// screen nor a view, or when no active template matches its UUID.
        /// </summary>
        public Meldanix.WorkView.Solutions.ITemplate GetComponentTemplate(
            string dataSourceName, Meldanix.IUser user, ITemplatedComponent component)
        {
            IScreen screen = component as IScreen;
            if (screen is not null)
            {
                if (_userSecurityService.AccessAllowedForUserAndTypeAndID(dataSourceName, user, ObjectType.ComponentScreen, screen.ID))
                {
                    return GetTemplate(dataSourceName, component.ContentTemplateUUID);
                }
                else
                {
                    LogDiagMessage(dataSourceName, 2L, () => $"Access to Screen Component with ID {screen.ID} was denied for Current User.");
                }
            }

            IView view = component as IView;
            if (view is not null)
            {
                if (_userSecurityService.AccessAllowedForUserAndTypeAndID(dataSourceName, user, ObjectType.ComponentView, view.ID))
                {
                    return GetTemplate(dataSourceName, component.ContentTemplateUUID);
                }
                else
                {
                    LogDiagMessage(dataSourceName, 2L, () => $"Access to View Component with ID {view.ID} was denied for Current User.");
                }
            }
            return null;
        }

        /// <summary>
        /// Styles are included unless the caller passes false.
        /// </summary>
        public IReadOnlyList<IComponent> GetComponentsByPrimaryComponentID(
            string dataSourceName, long primaryComponentId, bool includeStyles = true)
        {
            List<IComponent> rtn = new List<IComponent>();
            foreach (IV3Component v3Component in ComponentDataAccess.GetAllActiveComponentsForPrimaryComponentID(
                dataSourceName, primaryComponentId, includeStyles))
            {
                rtn.Add(ComponentFactory.GetComponent(v3Component));
            }
            return rtn;
        }

        /// <summary>
        /// Narrows GetComponentsByPrimaryComponentID to the given component types. Styles are
        /// included by default.
        /// </summary>
        public IReadOnlyList<IComponent> GetComponentsByTypeForPrimaryComponentID(
            string dataSourceName, long primaryComponentId, IEnumerable<ComponentType> componentTypes, bool includeStyles = true)
        {
            List<IComponent> rtn = new List<IComponent>();
            foreach (IV3Component v3Component in 
                ComponentDataAccess.GetActiveComponentsByTypeForPrimaryComponentID(dataSourceName, primaryComponentId, componentTypes, includeStyles))
            {
                rtn.Add(ComponentFactory.GetComponent(v3Component));
            }
            return rtn;
        }

        /// <summary>
        /// Returns null when no active template has the UUID, or when the factory's component is
        /// not an ITemplate.
        /// </summary>
        private Meldanix.WorkView.Solutions.ITemplate GetTemplate(string dataSourceName, System.Guid contentTemplateUUID)
        {
            IV3Component component = ComponentService.GetActiveTemplateByUUID(dataSourceName, contentTemplateUUID);
            return component is null? null:
                ComponentFactory.GetComponent(component) as Meldanix.WorkView.Solutions.ITemplate;
        }

        /// <summary>
        /// Resolves the template's ID first, because its contents are stored under that ID as the
        /// primary component. An unknown UUID gives an empty list.
        /// </summary>
        public IReadOnlyList<IComponent> GetTemplateContentsByComponentType(
            string dataSourceName, System.Guid contentTemplateUUID, IEnumerable<ComponentType> componentTypes, bool includeStyles = true)
        {
            IV3Component template = ComponentService.GetActiveTemplateByUUID(dataSourceName, contentTemplateUUID);
            if (template != null)
            {
                return GetComponentsByTypeForPrimaryComponentID(dataSourceName, template.ID, componentTypes, includeStyles);
            }
            return new List<IComponent>();
        }

        public IReadOnlyList<IView> GetViewsForScreen(Meldanix.ISession session, long screenId)
        {
            return ((Meldanix.WorkView.Solutions.IComponentManager)this).GetViewsForScreen(session.DataSourceName, session.User, screenId);
        }

        /// <summary>
        /// Only the views are access-checked, not the screen itself. Each denied view is logged and
        /// dropped, and the allowed views keep their order.
        /// </summary>
        public IReadOnlyList<IView> GetViewsForScreen(string dataSourceName, Meldanix.IUser user, long screenId)
        {
            IScreen screen = ComponentService.GetActiveScreenByID(dataSourceName, screenId);
            IReadOnlyList<IView> screenViews = ComponentService.GetActiveViews(dataSourceName, screen);
            List<IView> rtn = new List<IView>();
            foreach (IView view in screenViews)
            {
                if (_userSecurityService.AccessAllowedForUserAndTypeAndID(dataSourceName, user, ObjectType.ComponentView, view.ID))
                {
                    rtn.Add(view);
                }
                else
                {
                    LogDiagMessage(dataSourceName, 2L, () => $"Access to View Component with ID {view.ID} was denied for Current User.");
                }
            }
            return rtn;
        }

        /// <summary>
        /// Returns null when no active view has the ID or when the session's user is denied access
        /// to it.
        /// </summary>
        IView Meldanix.WorkView.Solutions.IComponentManager.ViewFromID(Meldanix.ISession session, long viewId)
        {
            IView view = ((Meldanix.WorkView.Solutions.IComponentService)ComponentService).ActiveViewFromID(session.DataSourceName, viewId);
            if (view != null && _userSecurityService.AccessAllowedForUserAndTypeAndID(session, ObjectType.ComponentView, view.ID) == false)
            {
                LogDiagMessage(session, 2L, () => $"Access to View Component with ID {view.ID} was denied for Current User.");
                view = null;
            }
            return view;
        }

        /// <summary>
        /// A null or denied view gives an empty list rather than null, so callers can enumerate the
        /// result directly.
        /// </summary>
        Meldanix.ICoreObjectList<IViewItem> Meldanix.WorkView.Solutions.IComponentManager.GetViewItemsForView(Meldanix.ISession session, IView view)
        {
            if (view != null)
            {
                if (_userSecurityService.AccessAllowedForUserAndTypeAndID(session, ObjectType.ComponentView, view.ID) == true)
                {
                    return ComponentService.GetActiveViewItemsForView(session.DataSourceName, view);
                }
                else
                {
                    LogDiagMessage(session, 2L, () => $"Access to View Component with ID {view.ID} was denied for Current User.");
                }
            }
            return new CoreObjectList<IViewItem>();
        }
    }
}
