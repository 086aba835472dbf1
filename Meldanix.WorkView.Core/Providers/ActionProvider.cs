/*
 * Serves actions and screen actions for a data source by reading whole collections from the
 * per-data-source cache and filtering them by ID, by screen or by the user's security. Methods
 * that take a session run results through the user security service, while the data-source-name
 * overloads return unfiltered results. For a screen, getActions sorts screen actions and view
 * buttons into three lists, and getActionsForUser secures each list. The four-argument GetActions
 * then keeps only actions that are neither manually placed nor on a view button, and can add
 * workflow ad hoc actions for the screen's object. Every lookup by ID goes through GetActionFromID
 * or GetScreenActionFromID, which return null for IDs of zero or below.
 */
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;
using Meldanix.WorkView.Fake;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Logging;
using System;
using System.Linq;

using Meldanix.WorkView.Extensions;

using Microsoft.Extensions.Logging;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.WorkView.Core.Providers
{
    internal class ActionProvider : ProviderBase, IActionProvider, IScreenActionProvider
    {
        private readonly IProviderAccess _providerAccess;
        private readonly IWorkflowUtilityFactory _workflowUtilityFactory;
        private readonly IComponentManager _componentManager;
        private readonly IObjectDataAccess _objectDataAccess;
        private readonly ILegacyWorkView _legacyWorkView;

        /// <summary>
        /// The cache provider and security service go to the base class; the other dependencies
        /// resolve classes, screens, view items, object data, workflow tasks and session logging.
        /// </summary>
        public ActionProvider(IDataSourceCacheProvider dataSourceCacheProvider, IUserSecurityService userSecurityService,
            IProviderAccess providerAccess, IObjectDataAccess objectDataAccess, IComponentManager componentManager,
            IWorkflowUtilityFactory workflowUtilityFactory, ILegacyWorkView legacyWorkView)
            : base(dataSourceCacheProvider, userSecurityService)
        {
            Guard.VerifyArgumentNotNull(providerAccess, "providerAccess");
            Guard.VerifyArgumentNotNull(workflowUtilityFactory, "workflowUtilityFactory");
            Guard.VerifyArgumentNotNull(componentManager, "componentManager");
            Guard.VerifyArgumentNotNull(objectDataAccess, "objectDataAccess");

            _providerAccess = providerAccess;
            _workflowUtilityFactory = workflowUtilityFactory;
            _componentManager = componentManager;
            _objectDataAccess = objectDataAccess;
            _legacyWorkView = legacyWorkView;
        }

        #region CrossCutting Methods

        /// <summary>
        /// Yields the collection cache keys for both types this provider serves, actions and screen
        /// actions.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<string> CacheKeysToClear()
        {
            yield return this.DataSourceCollectionCacheKey<IAction>();
            yield return this.DataSourceCollectionCacheKey<IScreenAction>();
        }

        #endregion CrossCutting Methods

        #region Public Methods

        public ICoreObjectList<IAction> GetActions(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            return GetDataSourceCache(dataSourceName).GetActions();
        }

        /// <summary>
        /// Explicit interface lookup by data source name; unlike FromID(ISession, long), it applies
        /// no security check.
        /// </summary>
        IAction IActionProvider.FromID(string dataSourceName, long actionID)
        {
            return GetActionFromID(dataSourceName, actionID);
        }

        /// <summary>
        /// Returns null both when the action does not exist and when the current user may not
        /// access it, and writes a session warning only when access is denied. The security check
        /// runs only after the lookup finds an action.
        /// </summary>
        public IAction FromID(ISession session, long actionID)
        {
            IAction action = GetActionFromID(session.DataSourceName, actionID);

            if (action != null && (!UserSecurityService.AccessAllowedForUserAndTypeAndID(session, ObjectType.Action, actionID)))
            {
                _legacyWorkView.GetSessionDiagnosticsHelper(session,
                    SessionLoggingType.LoadActionById)
                    .WriteToLog(SessionLoggingLevel.Warning, () => $"Access to Action with ID {actionID} was denied for Current User.");

                action = null;
            }
            return action;
        }

        public IAction GetActionFromID(string dataSourceName, long actionID)
        {
            // IDs of zero or below return null before the data source name is checked, so a blank
            // name with ID 0 returns null instead of failing the guard.
            if (actionID <= 0)
                return null;
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            return GetActions(dataSourceName).Find(actionID);
        }

        public ICoreObjectList<IAction> GetActions(ISession session)
        {
            ICoreObjectList<IAction> actions = GetActions(session.DataSourceName);
            // Service accounts get the data source's full action list returned as is; every other
            // user gets a new list holding only the actions whose IDs pass the per-ID access
            // check, in their original order.
            if (session.User.IsServiceAccount)
                return actions;
            CoreObjectList<IAction> secureActions = new CoreObjectList<IAction>();

            actions.ToList().ForEach(baseAction =>
            {
                if (UserSecurityService.AccessAllowedForUserAndTypeAndID(
                    session, ObjectType.Action, baseAction.ID))
                {
                    secureActions.Add(baseAction);
                }
            }); // ForEach action
            return secureActions;
        }

        public ICoreObjectList<IAction> GetActions(ISession session, long screenId, IObject
            wvObject, bool includeWorkflow)
        {
            // Starts from the secured screen actions and drops any action that also appears in the
            // manually placed list or the view button list.
            CoreObjectList<IAction> retActions = new CoreObjectList<IAction>();
            ScreenActionData data = getActionsForUser(session, screenId);
            foreach (IAction action in data.Actions)
            {
                if (!data.ManuallyPlacedActions.Contains(action) && !data.ViewButtonActions.Contains(action))
                    retActions.Add(action);
            }

            // wvObject is read only in this branch, so callers passing includeWorkflow false may
            // pass no object. Workflow actions are appended only when the screen exists and is
            // object-bound, and they are fetched for the object's class and ID with ad hoc tasks
            // included.
            if (includeWorkflow)
            {
                IScreen screen = _componentManager.GetScreenByID(session, screenId);

                if (screen != null && screen.DataSourceType == ComponentDataSourceType.Object)
                {
                    retActions.AddRange(GetWorkflowActions(session, wvObject.ClassID, wvObject.ID, true));
                }
            }

            return retActions;
        }

        public ICoreObjectList<IAction> GetActions(ISession session, IObject wvObject, IScreen screen)
        {
            // Shortcut that never includes workflow actions.
            return GetActions(session, screen.ID, wvObject, false);
        }

        public ICoreObjectList<IAction> GetActionsByScreenID(ISession session, long screenId)
        {
            // Unlike the four-argument GetActions, this keeps manually placed and view button
            // actions; the full screen list is filtered by the user's security in one pass.
            ICoreObjectList<IAction> givenActions = GetAllActionsByScreenID(session.DataSourceName, screenId);
            ICoreObjectList<IAction> secureActions = UserSecurityService.ExtractSecureCollection(
                session, ObjectType.Action, givenActions);
            return secureActions;
        }

        public ICoreObjectList<IAction> GetAllActionsByScreenID(string DataSourceName, long screenId)
        {
            CoreObjectList<IAction> actions = new CoreObjectList<IAction>();
            // An action referenced by several screen actions of the same screen is added once per
            // reference, so the result can hold duplicates.
            foreach (IScreenAction screenAction in GetScreenActionsByScreenID(DataSourceName, screenId))
            {
                IAction action = GetActionFromID(DataSourceName, screenAction.ActionID);
                // A screen action whose action is not found is skipped.
                if (action != null)
                    actions.Add(action);
            }

            return actions;
        }

        public ICoreObjectList<IAdhocAction> GetWorkflowActions(ISession session,
            long classId, bool includeAdhocTasks)
        {
            // Delegates with an object ID of 0, where the four-argument GetActions passes the
            // object's own ID.
            return GetWorkflowActions(session, classId, 0, includeAdhocTasks);
        }

        #endregion

        #region Private Methods

        private ICoreObjectList<IAdhocAction> GetWorkflowActions(ISession session, long classId,
            long objectId, bool includeAdhocTasks)
        {
            CoreObjectList<IAdhocAction> actions = new CoreObjectList<IAdhocAction>();
            // A null class lookup throws instead of returning an empty list.
            IClassProperties cProps = (IClassProperties)_providerAccess.ClassProvider.FromID(session, classId);

            if (cProps == null)
            {
                throw new Exception(string.Format("Failed to find Class (with ID: {0}) when trying to include Workflow actions.", classId));
            }

            // The tasks are fetched once and then scanned up to twice; the class's
            // SupportsWorkflow flag controls only the first scan.
            var workflowInfo = _workflowUtilityFactory.WorkflowUtility.GetTranslatedAdhocTasks(
                session, classId, objectId, _objectDataAccess);
            
            if (cProps.Flags.IsFlagSet(ClassFlags.SupportsWorkflow))
            {
                // Unqueued ad hoc workflow actions (QueueID 0) are kept only for classes that
                // support workflow.
                foreach (IAdhocAction aAction in workflowInfo)
                {
                    if(aAction.Type == ActionType.AdhocWorkflow &&  aAction.QueueID == 0)
                    {
                        actions.Add(aAction);
                    }
                } //foreach
            }
            if (includeAdhocTasks)
            {
                // Queued ad hoc workflow actions are kept whenever includeAdhocTasks is set, even
                // for a class without SupportsWorkflow, and items of any other action type are
                // never returned. Unqueued items come before queued ones in the result.
                foreach (IAdhocAction aAction in workflowInfo)
                {
                    if (aAction.Type == ActionType.AdhocWorkflow && aAction.QueueID != 0)
                    {
                        actions.Add(aAction);
                    }
                } //foreach   
            }

            return actions;
        }

        private ScreenActionData getActionsForUser(ISession session, long screenId)
        {
            // Each of the three lists is secured separately, so an action the user is denied
            // disappears from all three before GetActions compares them.
            ScreenActionData data = getActions(session, screenId, _componentManager);
            return new ScreenActionData
            {
                Actions = UserSecurityService.ExtractSecureCollection(session, ObjectType.Action, data.Actions),
                ManuallyPlacedActions = UserSecurityService.ExtractSecureCollection(session, ObjectType.Action, data.ManuallyPlacedActions),
                ViewButtonActions = UserSecurityService.ExtractSecureCollection(session, ObjectType.Action, data.ViewButtonActions)
            };
        }

        private ScreenActionData getActions(ISession session, long screenId, IComponentManager componentManager)
        {
            string dsName = session.DataSourceName;
            var data = new ScreenActionData();
            var actions = new CoreObjectList<IAction>();
            var viewActions = new CoreObjectList<IAction>();
            var manualActions = new CoreObjectList<IAction>();

            // The empty lists are attached to the result first and then filled through the local
            // references.
            data.Actions = actions;
            data.ViewButtonActions = viewActions;
            data.ManuallyPlacedActions = manualActions;

            foreach (IScreenAction sa in GetScreenActionsByScreenID(dsName, screenId))
            {
                IAction action = GetActionFromID(dsName, sa.ActionID);
                // A screen action pointing at a missing action is skipped silently, while a view
                // button with a missing action logs an error below.
                if (action == null) continue;
                actions.Add(action);
                // A screen action whose ViewID is 900 puts its action in the manually placed list
                // as well as in the full list.
                if (sa.ViewID == 900)
                {
                    manualActions.Add(action);
                }
            }

            foreach (IViewItem vi in componentManager.GetViewItemsForScreen(session, screenId))
            {
                // Only button view items count, and a button with ActionID 0 is skipped without
                // logging.
                if (vi.Type != ItemType.ViewItemButton) continue;

                var vib = (IViewItemButton)vi;
                if (vib.ActionID != 0)
                {
                    IAction action = GetActionFromID(dsName, vib.ActionID);
                    if (action != null)
                        viewActions.Add(action);
                    else
                        ErrorViewerWriter.Write(-1, $"Action not found for IViewItemButton #{vib.ID} - actionID #{vib.ActionID}", LogLevel.Error);
                }
            }

            return data;
        }

        /// <summary>
        /// This encapsulates loading the Actions for a Screen.
        /// This ensures that the same collection is used when building these.
        /// This is for the Screen in general, not individual Views.
        /// </summary>
        private class ScreenActionData
        {
            #region Member Variables

            /// <summary>
            /// Gets or sets the collection of all Actions that are available on
            /// a Screen, including all actions that may only appear on
            /// manually placed items
            /// </summary>
            internal ICoreObjectList<IAction> Actions { get; set; }

            /// <summary>
            /// Gets or sets the collection of all Actions that appear on
            /// view item buttons.
            /// </summary>
            internal ICoreObjectList<IAction> ViewButtonActions { get; set; }

            /// <summary>
            /// Gets or sets the collection of all Actions that only appear on
            /// manually placed items.
            /// </summary>
            internal ICoreObjectList<IAction> ManuallyPlacedActions { get; set; }

            #endregion Member Variables
        }
        #endregion

        public ICoreObjectList<IScreenAction> GetScreenActions(
            string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            return GetDataSourceCache(dataSourceName).GetScreenActions();
        }

        IScreenAction IScreenActionProvider.FromID(
            string dataSourceName, long screenActionID)
        {
            return GetScreenActionFromID(dataSourceName, screenActionID);
        }

        public IScreenAction GetScreenActionFromID(
            string dataSourceName, long screenActionID)
        {
            // Same order as GetActionFromID: IDs of zero or below return null before the name is
            // validated.
            if (screenActionID <= 0)
                return null;

            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            return GetScreenActions(dataSourceName).Find(screenActionID);
        }

        public ICoreObjectList<IScreenAction> GetScreenActionsByActionID(
            string datasourceName, long actionId)
        {
            // Both filters scan the data source's whole screen action collection and return a new
            // list, which is empty when nothing matches; GetScreenActions validates the name.
            return new CoreObjectList<IScreenAction>(
                GetScreenActions(datasourceName)
                .Where(o => o.ActionID == actionId));
        }

        public ICoreObjectList<IScreenAction> GetScreenActionsByScreenID(
            string datasourceName, long screenId)
        {
            return new CoreObjectList<IScreenAction>(
                GetScreenActions(datasourceName)
                .Where(o => o.ScreenID == screenId));
        }
    }
}
