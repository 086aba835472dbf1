/*
 * Runs configured mobile operations on the server and builds the operation, FAB and folder
 * definitions for a page. ExecuteOperation checks that the user can reach the context component.
 * loopThroughSelectedObjects then runs execute once per selected object with navigation held back,
 * and replays the first held-back step. execute takes context from the route URL and dispatches on
 * OperationType to one handler per type, including child lists with If/ElseIf/Else/EndIf
 * branching. One OperationDTO travels down and is changed along the way (context ids, SavedObject,
 * AttributeValues), so later steps see what earlier ones wrote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.WorkView.Services.Core.DataFeedServices.DTOs;
using Meldanix.WorkView.Services.DataFeedModels;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix;
using Meldanix.OWIN.Core.Diagnostics;
using MobileComponentType = Meldanix.WorkView.ComponentType;

namespace Meldanix.WorkView.Services.Core.DataFeedServices.Helpers
{
    /// <summary>
    /// Its methods are all static and it has no fields, so nothing is kept between calls; the state
    /// of a run lives in the OperationDTO passed along.
    /// </summary>
    public class OperationHelper
    {

        /// <summary>
        /// Entry point for running one operation. The access check runs only when
        /// ContextMobileComponentId is set and parses as a long, so a null or non-numeric id goes
        /// straight to execution. When the component lookup for the session returns null, the
        /// failure is logged and an OperationErrorModel with a PermissionsViolation exception is
        /// returned, and no operation step runs. Every other case returns whatever
        /// loopThroughSelectedObjects produces, typed as object.
        /// </summary>
        public static object ExecuteOperation(OperationDTO executeOperationDTO)
        {
            //if executeOperationDTO.ContextMobileComponentId is null, then base flag is false therefore do not check, just loop through selected objects.
            if (executeOperationDTO.ContextMobileComponentId != null)
            {
                long mobileComponentIdLong = 0;

                //if true, then base flag was true so verify, if false, then base flag was false so just loop through
                if (long.TryParse(executeOperationDTO.ContextMobileComponentId, out mobileComponentIdLong))
                {
                    //Do a check to see if current mobile component belongs to pullmobilecomponents of the user.
                    IMobileComponent userMobileComponent = ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromID(executeOperationDTO.Session, mobileComponentIdLong);

                    //If User is trying to perform an operation in a mobilecomponent that isn't the users mobile component they are currently in then return an error
                    if (userMobileComponent == null)
                    {
                        // The message names the user from the session. The same text goes to the
                        // diagnostics log, the error model and its exception.
                        string errorMessage = string.Format("Current user '{0}' does not have access to this Mobile Application.", executeOperationDTO.Session.User.Name);
                        DiagnosticsLogger.WriteErrorMessage(errorMessage);
                        return new OperationErrorModel(executeOperationDTO.Operation.ID.ToString(), errorMessage)
                        {
                            Exception = new ExceptionModel(ExceptionType.PermissionsViolation, errorMessage)
                        };
                    }
                }
            }

            //loop through selected objects
            return loopThroughSelectedObjects(executeOperationDTO);
        }

        /// <summary>
        /// Returns dictionary of operations and their names in regards to the object given
        /// </summary>
        /// <param name="session">Session that owns the data source of the operations </param>
        /// <param name="operationProperties">All operation properties </param>
        /// <param name="mobileFab">All fabs on this page </param>
        /// <param name="objectModel">Object if this is coming from an object view </param>
        /// <param name="filterModel">Object if this is coming from a filter view </param>
        /// <returns></returns>
        public static IDictionary<string, OperationDefinitionModel> GetOperationDictionary(Session session, IEnumerable<IMobileComponentProp> operationProperties, IEnumerable<IMobileFab> mobileFab, ObjectModel objectModel = null, FilterResultsModel filterModel = null)
        {
            // Populate operations
            Dictionary<string, OperationDefinitionModel> operations = new Dictionary<string, OperationDefinitionModel>();
            // Builds one entry per component property kind. The guard lowercases each existing key
            // and compares it with the lowercased enum name. For Tap, DisplayName, FilterId and
            // the default case, the stored key lowercases to that same name, so a second property
            // of those kinds is skipped. An operation whose definition cannot be found is skipped
            // before any key is added, so a later property of the same kind can still fill the
            // slot.
            foreach (var prop in operationProperties)
            {
                //check to ensure only the first property is in the Mobile Component Properties
                if (!operations.Any(i => i.Key.ToLower() == prop.ComponentProperty.ToString().ToLower()))
                {
                    var operationProvider = ServiceProvider.GetRequiredService<IOperationProvider>();
                    // The model is built from the property's operation id before the lookup, and
                    // it is kept only when the lookup below finds the operation.
                    OperationDefinitionModel operation = new OperationDefinitionModel(prop.RmOperationId);
                    var originalOperation = operationProvider.FromID(session.DataSourceName, prop.RmOperationId);
                    if (originalOperation != null)
                    {
                        //Create a context object with everything needed to perform any operation outside of saving attributes
                        if (objectModel != null)
                        {
                            // objectModel takes priority, so when both models are passed the
                            // filter model is ignored. When neither is passed, the filter builder
                            // still runs with a null filter model and yields a plain create or
                            // filter context.
                            operation.Context = getOperationContextForOperationFromObject(session, objectModel, originalOperation);
                        }
                        else
                        {
                            operation.Context = getOperationContextForOperationFromFilter(session, filterModel, originalOperation);
                        }

                        // Maps the property to the key the client reads. Four properties get fixed
                        // camel-case keys; for example DataAccessOp is stored under dataAddress,
                        // not under its own name.
                        switch (prop.ComponentProperty)
                        {
                            case MobileComponentProperty.Tap:
                                operations.Add("tap", operation);
                                break;
                            case MobileComponentProperty.DisplayName:
                                operations.Add("displayName", operation);
                                break;
                            case MobileComponentProperty.DataAccessOp:
                                operations.Add("dataAddress", operation);
                                break;
                            case MobileComponentProperty.FilterId:
                                operations.Add("filterId", operation);
                                break;
                            default:
                                // Any other property is keyed by its lowercased enum name, so
                                // RouteUrlLocalized would be stored as routeurllocalized.
                                operations.Add(prop.ComponentProperty.ToString().ToLower(), operation);
                                break;
                        }
                    }
                }
            }

            //Fabs - going to be separate from mobile component properties, but bundled in
            var fabOperations = new List<OperationFABDTO>();
            // FABs are gathered separately, in ascending SeqNum order. That order carries through
            // to the Operations list of the single fab entry built from them.
            foreach (var fab in mobileFab.OrderBy(f => f.SeqNum))
            {
                var operation = ServiceProvider.GetRequiredService<IOperationProvider>().FromID(session.DataSourceName, fab.RmOperationId);
                // A FAB whose operation id resolves to nothing is dropped without an error.
                if (operation != null)
                {
                    string fabTitle = string.Empty;
                    string title = string.Empty;
                    bool isSelectionMode = fab.Flags.IsFlagSet(MobileFABFlags.SelectionEnabled);
                    // Properties are read with the non-cache provider call, once per FAB.
                    var fabProperties = ServiceProvider.GetRequiredService<IMobileFabPropProvider>().GetAllMobileFabPropForFabNonCache(session.DataSourceName, fab.ID);
                    if (fabProperties != null)
                    {
                        // The localized title comes only from the first FabTitleLocalized
                        // property, trimmed; otherwise it stays empty.
                        if (fabProperties.Any(p => p.MobileFabProperty == MobileFABProperty.FabTitleLocalized))
                        {
                            fabTitle = fabProperties.First(p => p.MobileFabProperty == MobileFABProperty.FabTitleLocalized).Value.Trim();
                        }
                        // The plain title prefers a FabTitle property and falls back to the FAB's
                        // own FabTitle field. When the property list itself is null, neither title
                        // is read and both stay empty, even if the FAB has a FabTitle.
                        if (fabProperties.Any(p => p.MobileFabProperty == MobileFABProperty.FabTitle))
                        {
                            title = fabProperties.First(p => p.MobileFabProperty == MobileFABProperty.FabTitle).Value.Trim();
                        }
                        else
                        {
                            if (fab.FabTitle.IsNotNullOrEmpty())
                            {
                                title = fab.FabTitle.Trim();
                            }
                        }
                    }

                    // isSelectionMode is read later by the filter context builder, which uses it
                    // to ask for a selected-objects context.
                    fabOperations.Add(new OperationFABDTO(operation, title, fabTitle, isSelectionMode));
                }
            }
            // The fab key is added only when at least one FAB resolved, so a page with no usable
            // FABs has no fab entry at all. The same object-first rule picks the context builder.
            if (fabOperations.Any())
            {
                if (objectModel != null)
                {
                    operations.Add("fab", createOperationDefinitionModelForFab(session, fabOperations, objectModel));
                }
                else
                {
                    operations.Add("fab", createOperationDefinitionModelForFab(session, fabOperations, filterModel: filterModel));
                }

            }

            return operations;
        }

        /// <summary>
        /// Returns only the object id from a route URL and discards the tab and base route that the
        /// shared parser also produces. For example, #/requests/42 and /requests/42/details_tab
        /// both give 42, and a URL with fewer than two slashes gives 0.
        /// </summary>
        public static long GetObjectIdFromRouteUrl(string routeUrl)
        {
            string tabSelected = "";
            string route = "";
            return getContextObjectIdFromRouteUrl(routeUrl, out tabSelected, out route);
        }

        /// <summary>
        /// Fetch classid by mobilecomponentid
        /// </summary>
        /// <param name="session">Meldanix.Core.Session that contains DSN that Mobile Component resides</param>
        /// <param name="mobileComponentId">mobile component id</param>
        /// <returns>class id of mobile component id, if none found return 0</returns>
        public static long GetClassIdFromMobileComponentId(Session session, long mobileComponentId)
        {
            // The class id is read from the top-level component that the given child belongs to,
            // not from the child itself.
            var topLevelMobileComponent = ServiceProvider.GetRequiredService<IMobileComponentProvider>().TopLevelMobileComponentFromChildMobileComponent(session.DataSourceName, mobileComponentId);

            if (topLevelMobileComponent == null)
            {
                return 0;
            }
            var mobileComponentService = ServiceProvider.GetRequiredService<IMobileComponentService>();

            return mobileComponentService.GetClassIdFromComponent(session.DataSourceName, topLevelMobileComponent.ID);
        }

        /// <summary>
        /// Does the same ancestor lookup as GetClassIdFromMobileComponentId but returns the
        /// top-level component's own id, or 0 when the provider finds none.
        /// </summary>
        public static long GetTopLevelMobileComponentFromChildMobileComponent(Session session, long mobileComponentId)
        {
            var topLevelMobileComponent = ServiceProvider.GetRequiredService<IMobileComponentProvider>().TopLevelMobileComponentFromChildMobileComponent(session.DataSourceName, mobileComponentId);

            if (topLevelMobileComponent == null)
            {
                return 0;
            }
            return topLevelMobileComponent.ID;
        }

        /// <summary>
        /// Core dispatcher for a single operation: it derives route context, then picks a target
        /// component id, then runs the handler for the operation type. With suppressTransition
        /// true, Transition, NavigateBack and Redirect return a SuppressTransitionOperationModel
        /// snapshot instead of acting. Save and New still do their work but return a snapshot
        /// instead of navigating. Kill, Action and DatasetByAttribute ignore the flag, and child
        /// lists pass it on to every child.
        /// </summary>
        private static OperationModel execute(OperationDTO executeOperationDTO, bool suppressTransition = false)
        {
            var _tabSelected = string.Empty;
            var _route = string.Empty;
            // Ids are filled from the route only when the caller sent neither id. For example,
            // route /requests/42 with both ids 0 sets ContextObjectId to 42, and ContextClassId
            // comes from the operation if it is a Transition. When an id is already set, the route
            // is still parsed so the handlers get the tab and base route, but the ids are left
            // alone.
            if (!string.IsNullOrEmpty(executeOperationDTO.RouteUrl) && executeOperationDTO.ContextObjectId == 0 && executeOperationDTO.ContextClassId == 0)
            {
                //get context object id from route url, serverside doesn't know ids
                executeOperationDTO.ContextObjectId = getContextObjectIdFromRouteUrl(executeOperationDTO.RouteUrl, out _tabSelected, out _route);
                executeOperationDTO.ContextClassId = getContextClassIdFromTransitionOperation(executeOperationDTO.Session, executeOperationDTO.Operation);
            }
            else if (!string.IsNullOrEmpty(executeOperationDTO.RouteUrl))
            {
                getContextObjectIdFromRouteUrl(executeOperationDTO.RouteUrl, out _tabSelected, out _route);
            }

            // For TransitionRM operations the target component id comes from the operation value.
            // Otherwise, or when that value is non-numeric or 0, it falls back to
            // ContextMobileComponentId, and if both fail TryParse leaves 0. The create handler
            // passes this value, as a string, into its create DTO.
            long mobileComponentToTransitionToLong = 0;
            if (executeOperationDTO.Operation.Property == OperationProperty.TransitionRM)
            {
                long.TryParse(executeOperationDTO.Operation.Value, out mobileComponentToTransitionToLong);
            }
            if (mobileComponentToTransitionToLong == 0)
            {
                //if operation not a transition, try to get it from the ContextMobileComponentId (this should hold the parent page id.)
                long.TryParse(executeOperationDTO.ContextMobileComponentId, out mobileComponentToTransitionToLong);
            }

            switch (executeOperationDTO.Operation.OperationType)
            {
                //list
                case OperationType.ExecuteChildOperations:
                    // executeListOfActions calls back into this method for each child, so nested
                    // lists recurse through here.
                    return executeListOfActions(executeOperationDTO, suppressTransition);

                //execute transition operation
                case OperationType.Transition:
                    if (suppressTransition)
                    {
                        return createSuppressTransitionOperationModel(executeOperationDTO);
                    }

                    // transition returns null when the operation is not TransitionRM; that drops
                    // out of the switch to the not-found error below.
                    var transitionOperationResultModel = transition(executeOperationDTO, _tabSelected, _route, mobileComponentToTransitionToLong);
                    if (transitionOperationResultModel != null)
                    {
                        return transitionOperationResultModel;
                    }
                    break;
                case OperationType.NavigateBack:
                    if (suppressTransition)
                    {
                        return createSuppressTransitionOperationModel(executeOperationDTO);
                    }

                    // The flag is set on the DTO before the save and the result build, so
                    // getNavigateBackOperationResultModel copies true into the result.
                    executeOperationDTO.NavigateBack = true;
                    var navigateBackResultModel = navigateBack(executeOperationDTO);
                    if (navigateBackResultModel != null)
                    {
                        return navigateBackResultModel;
                    }
                    break;
                //save
                case OperationType.New:
                    // Save and New get the parsed tab and route so that, when they navigate, they
                    // can keep the incoming tab on a return to the same route.
                    return create(executeOperationDTO, _tabSelected, _route, mobileComponentToTransitionToLong, suppressTransition: suppressTransition);
                case OperationType.Save:
                    return save(executeOperationDTO, _tabSelected, _route, suppressTransition: suppressTransition);
                case OperationType.Kill:
                    // Delete takes no route and no suppression flag; it acts on the selected
                    // objects or on the current context ids.
                    return delete(executeOperationDTO);
                case OperationType.Action:
                    // A null from the action handler means the operation value was not a numeric
                    // id or no action has that id, and it falls through to the not-found error.
                    var actionOperationResultModel = executeWorkViewAction(executeOperationDTO);
                    if (actionOperationResultModel != null)
                    {
                        return actionOperationResultModel;
                    }
                    break;
                case OperationType.DatasetByAttribute:
                    // A null here covers a non-numeric value, a missing attribute, or an attribute
                    // whose DataID is 0.
                    var datasetResultModel = datasetByAttribute(executeOperationDTO, _tabSelected, _route);
                    if (datasetResultModel != null)
                    {
                        return datasetResultModel;
                    }
                    break;
                case OperationType.Redirect:
                    if (suppressTransition)
                    {
                        return createSuppressTransitionOperationModel(executeOperationDTO);
                    }

                    return redirect(executeOperationDTO);
            }

            // Every type without a case, and every case that broke out with a null result, ends
            // here. The ResourceNotFoundException is only read for its message and is not thrown.
            return new OperationErrorModel(executeOperationDTO.Operation.ID.ToString(), new ResourceNotFoundException().Message);
        }

        /// <summary>
        /// Captures every DTO field into a model so that createOperationDTOFromSuppressedTransition
        /// can rebuild a held-back navigation later. The two methods mirror each other field for
        /// field. A field added to OperationDTO must be copied in both, or it is lost when
        /// loopThroughSelectedObjects replays the snapshot.
        /// </summary>
        private static SuppressTransitionOperationModel createSuppressTransitionOperationModel(OperationDTO executeOperationDTO)
        {
            SuppressTransitionOperationModel suppressTransitionOperationModel = new SuppressTransitionOperationModel(executeOperationDTO.Operation.ID.ToString(), "Suppress Transition");
            suppressTransitionOperationModel.SavedObject = executeOperationDTO.SavedObject;
            suppressTransitionOperationModel.Session = executeOperationDTO.Session;
            suppressTransitionOperationModel.Operation = executeOperationDTO.Operation;
            suppressTransitionOperationModel.ContextObjectId = executeOperationDTO.ContextObjectId;
            suppressTransitionOperationModel.ContextClassId = executeOperationDTO.ContextClassId;
            suppressTransitionOperationModel.AttributeValues = executeOperationDTO.AttributeValues;
            suppressTransitionOperationModel.ContextFilterId = executeOperationDTO.ContextFilterId;
            suppressTransitionOperationModel.ContextParentObjectId = executeOperationDTO.ContextParentObjectId;
            suppressTransitionOperationModel.ContextParentClassId = executeOperationDTO.ContextParentClassId;
            suppressTransitionOperationModel.ContextMobileComponentId = executeOperationDTO.ContextMobileComponentId;
            suppressTransitionOperationModel.RouteUrl = executeOperationDTO.RouteUrl;
            suppressTransitionOperationModel.SelectedObjects = executeOperationDTO.SelectedObjects;
            suppressTransitionOperationModel.IncludeConfiguration = executeOperationDTO.IncludeConfiguration;
            suppressTransitionOperationModel.PreventTransition = executeOperationDTO.PreventTransition;
            suppressTransitionOperationModel.LookupDottedAddress = executeOperationDTO.LookupDottedAddress;
            suppressTransitionOperationModel.LookupValue = executeOperationDTO.LookupValue;
            suppressTransitionOperationModel.IsTypeahead = executeOperationDTO.IsTypeahead;
            suppressTransitionOperationModel.Search = executeOperationDTO.Search;
            suppressTransitionOperationModel.ParentValue = executeOperationDTO.ParentValue;
            suppressTransitionOperationModel.IsAddToList = executeOperationDTO.IsAddToList;
            suppressTransitionOperationModel.NavigateBack = executeOperationDTO.NavigateBack;

            return suppressTransitionOperationModel;
        }

        /// <summary>
        /// Inverse of createSuppressTransitionOperationModel: builds a fresh OperationDTO from the
        /// snapshot so the held-back operation can run again with suppression off.
        /// </summary>
        private static OperationDTO createOperationDTOFromSuppressedTransition(SuppressTransitionOperationModel suppressedTransitionOperationDTO)
        {
            return new OperationDTO()
            {
                SavedObject = suppressedTransitionOperationDTO.SavedObject,
                Session = suppressedTransitionOperationDTO.Session,
                Operation = suppressedTransitionOperationDTO.Operation,
                ContextObjectId = suppressedTransitionOperationDTO.ContextObjectId,
                ContextClassId = suppressedTransitionOperationDTO.ContextClassId,
                AttributeValues = suppressedTransitionOperationDTO.AttributeValues,
                ContextFilterId = suppressedTransitionOperationDTO.ContextFilterId,
                ContextParentObjectId = suppressedTransitionOperationDTO.ContextParentObjectId,
                ContextParentClassId = suppressedTransitionOperationDTO.ContextParentClassId,
                ContextMobileComponentId = suppressedTransitionOperationDTO.ContextMobileComponentId,
                RouteUrl = suppressedTransitionOperationDTO.RouteUrl,
                SelectedObjects = suppressedTransitionOperationDTO.SelectedObjects,
                IncludeConfiguration = suppressedTransitionOperationDTO.IncludeConfiguration,
                PreventTransition = suppressedTransitionOperationDTO.PreventTransition,
                LookupDottedAddress = suppressedTransitionOperationDTO.LookupDottedAddress,
                LookupValue = suppressedTransitionOperationDTO.LookupValue,
                IsTypeahead = suppressedTransitionOperationDTO.IsTypeahead,
                Search = suppressedTransitionOperationDTO.Search,
                ParentValue = suppressedTransitionOperationDTO.ParentValue,
                IsAddToList = suppressedTransitionOperationDTO.IsAddToList,
                NavigateBack = suppressedTransitionOperationDTO.NavigateBack
            };
        }

        /// <summary>
        /// Returns the operation's value as the route to redirect to. Macros in it are resolved
        /// against the context object only when both context ids are non-zero; with a filter
        /// context the value is returned as stored. Unlike transition and navigate back, no pending
        /// attribute values are saved first.
        /// </summary>
        private static OperationModel redirect(OperationDTO executeOperationDTO)
        {
            string routeUrl = executeOperationDTO.Operation.Value;

            //get workview object - could be null - if was a 'Filter' it will be
            var operationGetObject = new OperationGetObjectDTO(executeOperationDTO);
            Meldanix.WorkView.IObject obj = null;
            if (operationGetObject.ClassId != 0 && operationGetObject.ObjectId != 0)
            {
                obj = OperationObjectHelper.GetObjectAsWorkviewObject(operationGetObject);

                routeUrl = ServiceProvider.GetRequiredService<IMacroStringManagerFactory>().CreateMacroStringManager(obj).ResolveMacros(routeUrl);
            }

            return new OperationSuccessModel(executeOperationDTO.Operation.ID.ToString(), null, routeUrl, null, executeOperationDTO.SavedObject);
        }

        /// <summary>
        /// Operation.Value holds an attribute id. The attribute's DataID, not the attribute id,
        /// goes to DatasetHelper together with the DTO's Search and ParentValue, so typed text and
        /// a parent selection narrow the values. The dataset result goes in the data slot of a
        /// success model that has no route.
        /// </summary>
        private static OperationModel datasetByAttribute(OperationDTO executeOperationDTO, string _tabSelected, string _route)
        {
            string datasetId = executeOperationDTO.Operation.Value;
            long datasetIdLong = 0;

            //verify datasetId is a valid long and greater than 0.
            if (long.TryParse(datasetId, out datasetIdLong))
            {
                //get the attribute.
                var attribute = ServiceProvider.GetRequiredService<IAttributeProvider>().FromID(executeOperationDTO.Session.DataSourceName, datasetIdLong);

                //verify that attribute is legit and there is attribute.DataID which is what we need for getting your dataset values.
                if (attribute != null && attribute.DataID != 0)
                {
                    //get dataset values
                    var resultModel = DatasetHelper.GetDatasetValues(executeOperationDTO.Session, attribute.DataID, search: executeOperationDTO.Search, parentValue: executeOperationDTO.ParentValue);

                    //append dataset to the route url (remove end if it matches that, since we already have an end state for this operation)
                    var modelWithData = new OperationSuccessModel(executeOperationDTO.Operation.ID.ToString(), null, null, resultModel, executeOperationDTO.SavedObject);
                    if (modelWithData != null && modelWithData.RouteUrl == _route)
                    {
                        modelWithData.RouteUrl += _tabSelected;
                    }
                    else if (modelWithData == null)
                    {
                        //failed to get dataset values
                        return new OperationErrorModel(executeOperationDTO.Operation.ID.ToString(), //operationId
                                                         "Get dataset values failed");
                    }
                    return modelWithData; //return null if nothing.
                }
            }

            // Reached when the value is not a long, the attribute is missing, or it has no DataID;
            // execute turns the null into a not-found error.
            return null;
        }

        //method to execute save operation
        private static OperationModel executeSave(OperationDTO executeOperationDTO)
        {
            // Shared pre-step for navigate back, transition and action, and it saves only when
            // there are attribute values to save. Null means carry on. A non-null result is always
            // an error model, and the caller returns it at once.
            if (executeOperationDTO.AttributeValues != null && executeOperationDTO.AttributeValues.Any())
            {
                var saveResult = OperationObjectHelper.SaveObject(new OperationSaveObjectDTO(executeOperationDTO));
                if (saveResult is OperationErrorModel)
                {
                    return (OperationErrorModel)saveResult;
                }

                // Marking the DTO as saved and swapping in an empty dictionary means later steps
                // that share this DTO do not save the same values again, such as the next selected
                // object.
                executeOperationDTO.SavedObject = true;
                executeOperationDTO.AttributeValues = new Dictionary<string, AttributeValueModel>();
            }

            return null;
        }

        //method to execute navigate back operation
        private static OperationModel navigateBack(OperationDTO executeOperationDTO)
        {
            // Saves pending attribute values, then returns a success model flagged for navigating
            // back; no route is computed here.
            OperationSuccessModel navigateBackOperationResult = null;

            OperationModel saveResult = executeSave(executeOperationDTO);
            if (saveResult != null)
            {
                return saveResult;
            }

            navigateBackOperationResult = getNavigateBackOperationResultModel(executeOperationDTO);
            if (navigateBackOperationResult == null)
            {
                return new OperationErrorModel(executeOperationDTO.Operation.ID.ToString(), //operationId
                                                 "Navigation failed");
            }

            return navigateBackOperationResult;
        }

        //method to execute transition operation
        private static OperationModel transition(OperationDTO executeOperationDTO, string _tabSelected, string _route, long mobileComponentToTransitionToLong)
        {
            // Saves pending values first, then builds a result only for TransitionRM operations.
            // Passing null data makes getTransitionOperationResultModel load the destination's
            // data itself.
            OperationSuccessModel transitionOperationResult = null;

            OperationModel saveResult = executeSave(executeOperationDTO);
            if (saveResult != null)
            {
                return saveResult;
            }

            //used to execute a transition operation
            if (executeOperationDTO.Operation.Property == OperationProperty.TransitionRM)
            {
                // A null result means the destination component id was not numeric or not found,
                // and it becomes a Transition failed error.
                transitionOperationResult = getTransitionOperationResultModel(executeOperationDTO, null, _route, _tabSelected);

                if (transitionOperationResult == null)
                {
                    return new OperationErrorModel(executeOperationDTO.Operation.ID.ToString(), //operationId
                                                     "Transition failed");
                }

                return transitionOperationResult;
            }

            return null;
        }

        //method to execute action operation
        private static OperationModel executeWorkViewAction(OperationDTO executeOperationDTO)
        {
            // Runs the stored WorkView action whose id is the operation value, after saving
            // pending values. With selected objects it runs once per parseable class/object pair;
            // otherwise it runs on the context object. Pairs that do not parse and objects that
            // cannot be loaded are skipped without error. The first security error code other than
            // None stops the run and is returned with the ids it failed on.
            OperationModel saveResult = executeSave(executeOperationDTO);
            if (saveResult != null)
            {
                return saveResult;
            }

            long actionIdLong = 0;

            if (long.TryParse(executeOperationDTO.Operation.Value, out actionIdLong))
            {
                var action = ServiceProvider.GetRequiredService<IActionProvider>().FromID(executeOperationDTO.Session, actionIdLong);

                if (action != null)
                {
                    //select object(s)
                    if (executeOperationDTO.SelectedObjects != null && executeOperationDTO.SelectedObjects.Any())
                    {
                        // loopThroughSelectedObjects clears SelectedObjects before calling
                        // execute, so on that path the context-object branch below is the one
                        // taken.
                        foreach (var selectedObject in executeOperationDTO.SelectedObjects)
                        {
                            var classId = selectedObject.Item1;
                            var objectId = selectedObject.Item2;
                            long classIdLong = 0;
                            long objectIdLong = 0;
                            if (long.TryParse(classId, out classIdLong) && long.TryParse(objectId, out objectIdLong))
                            {
                                // A fresh object DTO is built from the request and then pointed at
                                // this pair, so the request's own context ids stay untouched.
                                var operationGetObject = new OperationGetObjectDTO(executeOperationDTO);
                                operationGetObject.ObjectId = objectIdLong;
                                operationGetObject.ClassId = classIdLong;

                                Meldanix.WorkView.IObject workViewObject = null;

                                //getting associated object that determines with context this action is getting called 
                                if (operationGetObject.ClassId != 0 && operationGetObject.ObjectId != 0)
                                {
                                    workViewObject = OperationObjectHelper.GetWorkViewObjectWithoutShape(operationGetObject);
                                }

                                //execute operation if workViewObject is not null
                                if (workViewObject != null)
                                {
                                    // Any SecurityErrorCode other than None ends the loop here, so
                                    // objects after this one are not processed and earlier
                                    // executions stand.
                                    var actionResult = action.Execute(executeOperationDTO.Session, workViewObject);
                                    if (actionResult.SecurityErrorCode != SecurityErrorCode.None)
                                    {
                                        return new OperationErrorModel(executeOperationDTO.Operation.ID.ToString(), //operationId
                                                                        $"WorkView action failed on classid: '{classId}' objectid: '{objectId}' - Security Error Code: {actionResult.SecurityErrorCode.ToString()} "); //NOLOC
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        //getting associated object that determines with context this action is getting called 
                        var operationGetObject = new OperationGetObjectDTO(executeOperationDTO);
                        Meldanix.WorkView.IObject workViewObject = null;

                        if (operationGetObject.ClassId != 0 && operationGetObject.ObjectId != 0)
                        {
                            workViewObject = OperationObjectHelper.GetWorkViewObjectWithoutShape(operationGetObject);
                        }

                        //execute operation if workViewObject is not null
                        if (workViewObject != null)
                        {
                            var actionResult = action.Execute(executeOperationDTO.Session, workViewObject);
                            if (actionResult.SecurityErrorCode != SecurityErrorCode.None)
                            {
                                return new OperationErrorModel(executeOperationDTO.Operation.ID.ToString(), //operationId
                                                                $"WorkView action failed on classid: '{executeOperationDTO.ContextClassId}' objectid: '{executeOperationDTO.ContextObjectId}' - Security Error Code: {actionResult.SecurityErrorCode.ToString()} "); //NOLOC
                            }
                        }
                    }

                    // Success is returned whenever the action exists, even if no object was loaded
                    // and the action never ran. SavedObject reflects only the pre-step save.
                    return new OperationSuccessModel(executeOperationDTO.Operation.ID.ToString(), //operationId
                                                       "WorkView action successful",
                                                       executeOperationDTO.SavedObject);
                }
            }

            // Null means the value is not numeric or no action has that id.
            return null;
        }

        //method to loop through selected objects to execute a method
        private static OperationModel loopThroughSelectedObjects(OperationDTO executeOperationDTO)
        {
            //select object(s)
            if (executeOperationDTO.SelectedObjects != null && executeOperationDTO.SelectedObjects.Any())
            {
                // Fans one operation out over the selected objects. The selection is taken off the
                // shared DTO first, so delete and action handlers reached from execute see no
                // selection and act on the context ids set for each object. Each pair whose ids
                // both parse to non-zero longs becomes the context and runs with
                // suppressTransition true, and the first error returns at once. With no selection,
                // the operation runs once, normally.
                var totalselectedOjects = executeOperationDTO.SelectedObjects;
                executeOperationDTO.SelectedObjects = null;
                var operationId = executeOperationDTO.Operation.ID;

                // Only the first held-back navigation is kept and later ones are dropped. A
                // transition over N objects therefore navigates once, for the first object whose
                // run was held back.
                SuppressTransitionOperationModel suppressedOperation = null;

                long classIdLong = 0, objectIdLong = 0;
                foreach (var selectedObject in totalselectedOjects)
                {
                    var classId = selectedObject.Item1;
                    var objectId = selectedObject.Item2;

                    classIdLong = 0;
                    objectIdLong = 0;
                    // A pair that fails to parse leaves 0 and is skipped by the check below rather
                    // than raising an error; for example ("12", "abc") is ignored.
                    long.TryParse(classId, out classIdLong);
                    long.TryParse(objectId, out objectIdLong);
                    //verify class id and object id are non-zero long integers
                    if (classIdLong != 0 && objectIdLong != 0)
                    {
                        // The same DTO is reused for every object, so whatever a handler assigns
                        // on it carries into the next object's run. After a save on the first
                        // object, for instance, AttributeValues is an empty dictionary for the
                        // rest.
                        executeOperationDTO.ContextClassId = classIdLong;
                        executeOperationDTO.ContextObjectId = objectIdLong;

                        var result = execute(executeOperationDTO, true);
                        if (result is OperationErrorModel)
                        {
                            return (result as OperationErrorModel);
                        }

                        // Example: three selected objects and a Transition operation give three
                        // snapshots, and only the first one, holding the first object's ids, is
                        // kept.
                        if (suppressedOperation == null && result is SuppressTransitionOperationModel)
                        {
                            suppressedOperation = result as SuppressTransitionOperationModel;
                        }
                    }
                }

                if (suppressedOperation != null)
                {
                    // The replay rebuilds a DTO from the snapshot and runs it with suppression
                    // off, so the held-back step now runs for real, once, with that object's
                    // context. Its result, success or error, is what the caller gets.
                    return execute(createOperationDTOFromSuppressedTransition(suppressedOperation), false);
                }

                // Reached when nothing was held back, including when every pair was skipped for
                // failing to parse.
                return new OperationSuccessModel(operationId.ToString(), //operationId,
                                                 "Successfully Executed on All Objects",
                                                 executeOperationDTO.SavedObject);
            }

            //return execute base call now that we're out of the loop. 
            return execute(executeOperationDTO, false);
        }

        //method for executing a list
        private static OperationModel executeListOfActions(OperationDTO executeOperationDTO, bool suppressTransition = false)
        {
            //get all child operations
            Meldanix.ICoreObjectList<IOperation> allChildOperations = ServiceProvider.GetRequiredService<IOperationProvider>().GetOperationsByParentId(executeOperationDTO.Session.DataSourceName, executeOperationDTO.Operation.ID);

            // Runs a stored list's child operations in order against one context, with If, ElseIf,
            // Else and EndIf children steering which ones run. Context ids missing on entry are
            // filled from the route URL and from the first Transition, New or Save child. obj is
            // the WorkView object that conditions are tested against. Each child runs through
            // execute on its own DTO. The first error, or a transition that yields a route, ends
            // the list.
            OperationModel operationResultModel = null;
            bool somethingSaved = false;
            // Current nesting depth: each If raises it by one and each EndIf lowers it, so a flat
            // If…EndIf sits at depth 1.
            long levelsOfConditions = 0;

            //Get context (orig or parent if exists) object id: 
            if (executeOperationDTO.ContextObjectId == 0)
            {
                string tabSelected = string.Empty;
                string route = string.Empty;
                // Only the object id is taken from the route here; the tab and route outputs are
                // not used.
                executeOperationDTO.ContextObjectId = getContextObjectIdFromRouteUrl(executeOperationDTO.RouteUrl, out tabSelected, out route);
            }

            if (executeOperationDTO.ContextClassId == 0)
            {
                // The class id comes from the first Transition, New or Save child, in that order
                // of preference.
                executeOperationDTO.ContextClassId = getClassIdFromOperationList(executeOperationDTO.Session, allChildOperations);
            }

            var operationGetObject = new OperationGetObjectDTO(executeOperationDTO);
            var obj = (Meldanix.WorkView.IObject)null;

            // obj is loaded only when both ids are known; later New, Save and Action children may
            // reload it.
            if (operationGetObject.ClassId != 0 && operationGetObject.ObjectId != 0)
            {
                obj = OperationObjectHelper.GetWorkViewObjectWithoutShape(operationGetObject);
            }

            // These start as the entry context, but they are also TryParse out targets in the
            // New/Save handling below. After a save or create that returns an ObjectModel, they
            // hold that object's ids, so a later matching Transition runs on the saved object.
            var originalContextObjectId = executeOperationDTO.ContextObjectId;
            var originalContextClassId = executeOperationDTO.ContextClassId;
            // Depths at which a branch has already been taken; getIsConditionTrue refuses any
            // ElseIf or Else at a depth listed here.
            List<long> trueConditionLevels = new List<long>();
            for (int i = 0; i < allChildOperations.Count; i++)
            {
                var childOperation = allChildOperations[i];
                // Example with children [If A, Save, Else, Transition, EndIf]. When A is true,
                // depth 1 is recorded, Save runs, Else is refused, the scan jumps to EndIf and
                // Transition is skipped. When A is false, the scan jumps from If to Else; Else is
                // accepted and records depth 1, Transition runs, and EndIf clears depth 1 and
                // returns to depth 0.
                if (childOperation.OperationType == OperationType.If)
                {
                    levelsOfConditions += 1;
                }

                // Markers are never run as operations. A refused If skips its whole body, nested
                // Ifs included, because the forward scan only stops at a marker of the same depth.
                if (childOperation.OperationType == OperationType.If || childOperation.OperationType == OperationType.ElseIf || childOperation.OperationType == OperationType.Else)
                {
                    if(getIsConditionTrue(obj, childOperation, trueConditionLevels, levelsOfConditions))
                    {
                        // The entry is removed when its EndIf is reached, so a later sibling If
                        // at the same depth is evaluated afresh.
                        trueConditionLevels.Add(levelsOfConditions);
                    }
                    else
                    {
                        var indexToPointItTo = getNextElseIfElseOrEndIf(childOperation, allChildOperations, i, levelsOfConditions);
                        // A skip is taken only when the target index is at or after the current
                        // one and exists in the list. The loop's i++ then lands exactly on the
                        // matching ElseIf, Else or EndIf, so that marker is evaluated next. When
                        // no marker is found, the helper returns i itself, no jump is made, and
                        // i++ simply moves on to the next child.
                        if (indexToPointItTo > i && allChildOperations.HasAtLeast(indexToPointItTo + 1))
                        {
                            i = indexToPointItTo - 1;
                        }
                    }

                    continue;
                }
                else if(childOperation.OperationType == OperationType.EndIf)
                {
                    trueConditionLevels.RemoveAll(x => x == levelsOfConditions);
                    levelsOfConditions -= 1;
                    continue;
                }
                // Before a Transition child runs, the context is reset to the tracked ids when the
                // transition expects their class. For example, after a New child produced object
                // 77 of class 5, a Transition to a class-5 component runs on class 5, object 77.
                // When it expects another class, the current context ids stay.
                if (childOperation.OperationType == OperationType.Transition)
                {
                    // for transition operations, ensure the class id of the current context matches 
                    // the class id expected by the transition operation. if not, use the original context
                    if (originalContextClassId == getExpectedClassIdForOperation(executeOperationDTO.Session, childOperation))
                    {
                        executeOperationDTO.ContextClassId = originalContextClassId;
                        executeOperationDTO.ContextObjectId = originalContextObjectId;
                    }
                }

                // Field values a handler assigns on this child DTO, such as SavedObject or a new
                // AttributeValues dictionary, reach the list DTO only through the steps below.
                var dtoLoopFab = new OperationDTO(executeOperationDTO);
                dtoLoopFab.Operation = childOperation;

                operationResultModel = execute(dtoLoopFab, suppressTransition);

                // A save by any child marks the list DTO and sets somethingSaved, so later
                // children and the final result report it.
                if (operationResultModel is OperationSuccessModel || operationResultModel is SuppressTransitionOperationModel)
                {
                    if (operationResultModel.SavedObject)
                    {
                        somethingSaved = true;
                        executeOperationDTO.SavedObject = true;
                    }
                }

                if (operationResultModel is OperationSuccessModel || operationResultModel is SuppressTransitionOperationModel)
                {
                    //cleanup attributes - only use operation save values if we had a save happen in the same operation scope
                    if (executeOperationDTO.AttributeValues != null && executeOperationDTO.AttributeValues.Any())
                    {
                        // When the child ends with no attribute values, as after a save used them
                        // up, the list DTO's values are reset too so the next child does not save
                        // them again. A child that left values in place leaves the list's values
                        // alone.
                        if (dtoLoopFab.AttributeValues == null || (dtoLoopFab.AttributeValues != null && !dtoLoopFab.AttributeValues.Any()))
                        {
                            executeOperationDTO.AttributeValues = new Dictionary<string, AttributeValueModel>();
                        }
                        //else saving our new attributes (attributevalues is filled with data.)
                    }
                }

                // An error from any child ends the list at once; later children do not run, and
                // saves made by earlier children remain.
                if (operationResultModel is OperationErrorModel)
                {
                    return operationResultModel;
                }

                // A Transition child whose result carries a route ends the list, and that result
                // reports whether anything in the list saved.
                if (operationResultModel is OperationSuccessModel || operationResultModel is SuppressTransitionOperationModel)
                {
                    // A transition would cause a page navigation, so exit the list
                    if (dtoLoopFab.Operation.OperationType == OperationType.Transition && ((operationResultModel as OperationSuccessModel)?.RouteUrl != null || (operationResultModel as SuppressTransitionOperationModel)?.RouteUrl != null))
                    {
                        operationResultModel.SavedObject = somethingSaved;
                        return operationResultModel;
                    }
                }
                
                // For New and Save, the result's SavedObject becomes the list-wide flag. If its
                // data is an ObjectModel whose ids parse to non-zero values and something saved,
                // obj is reloaded for that object so later conditions test it.
                if (operationResultModel is OperationSuccessModel || operationResultModel is SuppressTransitionOperationModel)
                {
                    //For save and create operations, update operationGetObject for subsequent operations to act upon the created or saved object
                    if (dtoLoopFab.Operation.OperationType == OperationType.New || dtoLoopFab.Operation.OperationType == OperationType.Save)
                    {
                        operationResultModel.SavedObject = somethingSaved;
                        if (operationResultModel is OperationSuccessModel)
                        {
                            // TryParse writes each id into the tracked originals as soon as it is
                            // attempted, before the remaining checks in this condition run.
                            if (((operationResultModel as OperationSuccessModel).Data is ObjectModel) && long.TryParse((((operationResultModel as OperationSuccessModel).Data as ObjectModel)).ClassId, out originalContextClassId) && long.TryParse((((operationResultModel as OperationSuccessModel).Data as ObjectModel)).ObjectId, out originalContextObjectId) && somethingSaved && originalContextClassId != 0 && originalContextObjectId != 0)
                            {
                                operationGetObject.ClassId = originalContextClassId;
                                operationGetObject.ObjectId = originalContextObjectId;
                                obj = OperationObjectHelper.GetWorkViewObjectWithoutShape(operationGetObject);
                            }
                        }
                        else if (operationResultModel is SuppressTransitionOperationModel)
                        {
                            if (((operationResultModel as SuppressTransitionOperationModel).Data is ObjectModel) && long.TryParse((((operationResultModel as SuppressTransitionOperationModel).Data as ObjectModel)).ClassId, out originalContextClassId) && long.TryParse((((operationResultModel as SuppressTransitionOperationModel).Data as ObjectModel)).ObjectId, out originalContextObjectId) && somethingSaved && originalContextClassId != 0 && originalContextObjectId != 0)
                            {
                                operationGetObject.ClassId = originalContextClassId;
                                operationGetObject.ObjectId = originalContextObjectId;
                                obj = OperationObjectHelper.GetWorkViewObjectWithoutShape(operationGetObject);
                            }
                        }
                    }
                }

                if ((operationResultModel is OperationSuccessModel || operationResultModel is SuppressTransitionOperationModel))
                {
                    // For Actions refetch object because DatabaseContents may have changed
                    if (dtoLoopFab.Operation.OperationType == OperationType.Action)
                    {
                        // Reloads only when both ids are known; otherwise obj keeps its previous
                        // value.
                        if (operationGetObject.ClassId != 0 && operationGetObject.ObjectId != 0)
                        {
                            obj = OperationObjectHelper.GetWorkViewObjectWithoutShape(operationGetObject);
                        }
                    }
                }
            }
            // The list's result is the last child's result. When no child ran, as with an empty
            // list or every branch skipped, it is null and is passed up unchanged.
            return operationResultModel;
        }

        //method to delete an object
        private static OperationModel delete(OperationDTO executeOperationDTO)
        {
            //create dto to pass stuff around
            var deleteDTO = new OperationDeleteObjectDTO()
            {
                Session = executeOperationDTO.Session,
                ClassId = executeOperationDTO.ContextClassId.ToString(),
                ObjectId = executeOperationDTO.ContextObjectId.ToString(),
                OperationId = executeOperationDTO.Operation.ID.ToString()
            };

            //if selected objects deletes multiple
            if (executeOperationDTO.SelectedObjects != null && executeOperationDTO.SelectedObjects.Any())
            {
                // Deletes every selected pair, or else the context object, and stops at the first
                // failure. One delete DTO is reused with its ids overwritten per pair, and the
                // pairs are passed on as strings without parsing. Only the context-object path
                // clears AttributeValues on the shared DTO.
                foreach (var selectedObject in executeOperationDTO.SelectedObjects)
                {
                    deleteDTO.ClassId = selectedObject.Item1;
                    deleteDTO.ObjectId = selectedObject.Item2;

                    // deleteObject returns null on success, so only an error model stops the loop;
                    // objects deleted before it stay deleted.
                    var deleteObjectResult = deleteObject(deleteDTO);
                    if (deleteObjectResult is OperationErrorModel)
                    {
                        return (deleteObjectResult as OperationErrorModel);
                    }
                }
            }
            else //case for if there are no selected objects. then you are deleting the context object id, which would be the last one we originally attempted to perform this operation on
            {
                var deleteObjectResult = deleteObject(deleteDTO);
                if (deleteObjectResult is OperationErrorModel)
                {
                    return (deleteObjectResult as OperationErrorModel);
                }

                //cleanup attribute values
                executeOperationDTO.AttributeValues = new Dictionary<string, AttributeValueModel>();
            }

            return new OperationSuccessModel(executeOperationDTO.Operation.ID.ToString(), //operationId,
                                             "Delete successful",
                                             executeOperationDTO.SavedObject);
        }

        //method to save current object for this context
        private static OperationModel save(OperationDTO executeOperationDTO, string _tabSelected, string _route, bool suppressTransition = false)
        {
            // Unlike executeSave, this always calls SaveObject, even with no attribute values. On
            // success the DTO is marked saved and its values are cleared. Then one of four things
            // happens: a snapshot when suppressed, a transition result for TransitionRM, a plain
            // success that needs both context ids non-zero, or a Save object failed error.
            var saveResult = OperationObjectHelper.SaveObject(new OperationSaveObjectDTO(executeOperationDTO));
            if (saveResult is OperationErrorModel)
            {
                return (OperationErrorModel)saveResult;
            }

            executeOperationDTO.SavedObject = true;
            executeOperationDTO.AttributeValues = new Dictionary<string, AttributeValueModel>();

            if (suppressTransition)
            {
                return createSuppressTransitionOperationModel(executeOperationDTO);
            }

            //if this operation is a TransitionRM then they intend to move somewhere
            if (executeOperationDTO.Operation != null && executeOperationDTO.Operation.Property == OperationProperty.TransitionRM)
            {
                // Passing saveResult as data stops getTransitionOperationResultModel from loading
                // the destination's data, and it also skips the tab-suffix step that runs only
                // when data is null.
                var operationResult = getTransitionOperationResultModel(executeOperationDTO, saveResult, _route, _tabSelected);

                if (operationResult == null)
                {
                    return new OperationErrorModel(executeOperationDTO.Operation.ID.ToString(), //operationId
                                                     "Save object failed");
                }
                return operationResult;
            }
            else if (executeOperationDTO.Operation != null && saveResult != null && executeOperationDTO.ContextObjectId != 0 && executeOperationDTO.ContextClassId != 0)
            {
                // explicit "Save"
                return new OperationSuccessModel(executeOperationDTO.Operation.ID.ToString(), //operationId,
                                                     saveResult, //object model used in getting context out of the save operation models
                                                     "Save successful",
                                                     executeOperationDTO.SavedObject);
            }

            return new OperationErrorModel(executeOperationDTO.Operation.ID.ToString(), //operationId
                 "Save object failed");
        }

        //method to create new object
        private static OperationModel create(OperationDTO executeOperationDTO, string _tabSelected, string _route, long mobileComponentToTransitionToLong, bool suppressTransition = false)
        {
            //if we have attributes, 
            //meaning the page has no data yet, this is definitely a create from a filter scenario - a save followed by transition so save whatever we have!
            if (executeOperationDTO.AttributeValues != null && executeOperationDTO.AttributeValues.Any())
            {
                // Creates a new object, first saving any pending attribute values on the current
                // page. The new object's id replaces ContextObjectId, while ContextClassId keeps
                // its previous value. TransitionRM operations then navigate with the created model
                // as data. CustomText operations return the created model with SavedObject forced
                // to false. Anything else is an error.
                var saveResult = OperationObjectHelper.SaveObject(new OperationSaveObjectDTO(executeOperationDTO));
                if (saveResult is OperationErrorModel)
                {
                    return (OperationErrorModel)saveResult;
                }

                executeOperationDTO.SavedObject = true;
                executeOperationDTO.AttributeValues = new Dictionary<string, AttributeValueModel>();
            }

            // The target component id goes in as a string, so a missing id is passed as "0".
            var createObjectResultModel = OperationObjectHelper.CreateObject(new OperationCreateObjectDTO(executeOperationDTO, mobileComponentToTransitionToLong.ToString()));

            //regardless of filter or object, store objects id so we can set it as context in fab model
            if (createObjectResultModel != null)
            {
                ObjectModel obj = createObjectResultModel;
                long objectIdLong = 0;
                // If the created ObjectId is not numeric, ContextObjectId keeps its old value.
                if (long.TryParse(obj.ObjectId, out objectIdLong))
                {
                    executeOperationDTO.ContextObjectId = objectIdLong;
                }
            }

            if (suppressTransition)
            {
                return createSuppressTransitionOperationModel(executeOperationDTO);
            }

            //if this operation is a TransitionRM then they intend to move somewhere
            if (executeOperationDTO.Operation != null && executeOperationDTO.Operation.Property == OperationProperty.TransitionRM)
            {
                var operationResult = getTransitionOperationResultModel(executeOperationDTO, createObjectResultModel, _route, _tabSelected);

                if (operationResult == null)
                {
                    return new OperationErrorModel(executeOperationDTO.Operation.ID.ToString(), //operationId
                                                     "Create object failed");
                }
                return operationResult;
            }
            else if (executeOperationDTO.Operation != null && executeOperationDTO.Operation.Property == OperationProperty.CustomText && createObjectResultModel != null && executeOperationDTO.ContextObjectId != 0)
            {
                //Note for n-lists this is the flow. We don't have a reliable way to tell if this is a selection list or not.
                return new OperationSuccessModel(executeOperationDTO.Operation.ID.ToString(), //operationId
                                                 createObjectResultModel, //object model with classId and objectidentifer
                                                 "Create successful",
                                                 false);
            }

            return new OperationErrorModel(executeOperationDTO.Operation.ID.ToString(), //operationId
                                             "Create object failed");
        }

        //this function is necessary for supporting nested conditions:
        //figure out how many ELSEIFs, ELSEs or ENDIFs down to based on a condition we've encountered and return that location
        private static int getNextElseIfElseOrEndIf(IOperation childOperation, Meldanix.ICoreObjectList<IOperation> childOperations, int index, long levelsOfConditions)
        {
            // Finds where to jump after a refused condition. It scans forward from index, counts
            // depth from the caller's depth (nested Ifs up, their EndIfs down), and returns the
            // first ElseIf, Else or EndIf at the starting depth. Example: [If A, If B, Else,
            // EndIf, Else, EndIf] with A refused at depth 1. If B raises depth to 2, so that Else
            // is passed over; its EndIf lowers depth to 1, and index 4 is returned. A null list
            // returns index.
            if (childOperations == null)
            {
                return index;
            }

            long originalLevelsOfConditions = levelsOfConditions;
            if (childOperations.HasAtLeast(index))
            {
                for (int i = index + 1; i < childOperations.Count; i++)
                {
                    IOperation childOp = childOperations[i];
                    if (childOp.OperationType == OperationType.If)
                    {
                        levelsOfConditions += 1;
                    }
                    else if (childOp.OperationType == OperationType.EndIf)
                    {
                        if(levelsOfConditions == originalLevelsOfConditions)
                        {
                            return i;
                        }
                        levelsOfConditions -= 1;
                    }
                    else if (childOp.OperationType == OperationType.ElseIf || childOp.OperationType == OperationType.Else)
                    {
                        if(levelsOfConditions == originalLevelsOfConditions)
                        {
                            return i;
                        }
                    }
                }
            }
            return index;
        }

        //this method evaluates whether the condition to end this currentLevel of conditions exists or whether it hasn't yet triggered
        private static bool getIsConditionTrue(IObject currObject, IOperation childOperation, List<long> trueConditionLevels, long currentLevel)
        {
            // Decides whether an If, ElseIf or Else branch is entered. A depth already in
            // trueConditionLevels refuses every later branch at that depth, and Else is accepted
            // otherwise. If and ElseIf build an IIF equation, resolve it against the current
            // object, and parse its string form with bool.TryParse. Only true or false, in any
            // letter case, count; anything else or null means the branch is not entered. Other
            // operation types return false.
            bool isTrue = false;
            if (trueConditionLevels.Any(x => x == currentLevel))
            {
                //this means one of the conditions has already been met
                return false;
            }

            if (childOperation.OperationType == OperationType.Else)
            {
                isTrue = true;
            }
            else if (childOperation.OperationType == OperationType.If || childOperation.OperationType == OperationType.ElseIf)
            {
                string equationString = getEquationString(currObject, childOperation);
                var equationProcessorFactory = ServiceProvider.GetRequiredService<IEquationProcessorFactory>();
                object result = equationProcessorFactory.CreateEquationProcessor(currObject.Session, currObject.Class, currObject).ResolveEquation(currObject, equationString, null);

                if (result != null)
                {
                    bool.TryParse(result.ToString(), out isTrue);
                }
            }

            return isTrue;
        }

        //returns the string that turns the conditions in this child operation into an iif equation
        private static string getEquationString(IObject currObject, IOperation childOperation)
        {
            // Turns the child's test address, operator and value into an IIF equation returning
            // the string true or false. Example: named address X, NotEqual and value Open on a
            // non-Boolean attribute give inner X = "Open", negated to !(X = "Open"), giving
            // IIF(!(X = "Open"); "true";"false"). Null is returned when the trimmed test address
            // does not resolve on the object's class.
            var dottedAddressProvider = ServiceProvider.GetRequiredService<IDottedAddressProvider>();
            var dottedAddress = dottedAddressProvider.CreateDottedAddress(currObject.Session, currObject.Class, childOperation.TestDataAddress.Trim());
            if (dottedAddress == null)
            {
                //if no dotted address no iif equation
                return null;
            }

            string operatorString = "";
            bool IIFExists = true;
            bool notForIif = false;
            string equationString = "";

            // NotEqual has no operator of its own here: it is written as = and the whole
            // comparison is negated below. NotSpecified and any operator not listed also compare
            // with =.
            switch (childOperation.TestOperator)
            {
                case wvOperator.NotEqual:
                    operatorString = "=";
                    notForIif = true;
                    break;
                case wvOperator.GreaterThan:
                    operatorString = ">";
                    break;
                case wvOperator.GreaterThanEqual:
                    operatorString = ">=";
                    break;
                case wvOperator.LessThan:
                    operatorString = "<";
                    break;
                case wvOperator.LessThanEqual:
                    operatorString = "<=";
                    break;
                case wvOperator.NotSpecified:
                default:
                    operatorString = "=";
                    break;
            }

            //create string for equation 
            if (IIFExists)
            {
                //do not add in quotes if string regex matches nodatafound string, only because it needs to equate to 'NODATAFOUND' not \"NODATAFOUND\"
                bool doAddQuotes = true;
                // Values starting with ~ or % are written without quotes, and so are 0 and 1 when
                // the address ends in a Boolean attribute. A Boolean test against 1 therefore
                // gives X = 1 rather than X = "1".
                if(childOperation.Value.StartsWith("~") || childOperation.Value.StartsWith("%"))
                {
                    doAddQuotes = false;
                }
                else if(dottedAddress != null && dottedAddress.GetLastAttribute(false) != null && dottedAddress.GetLastAttribute(false).Type == AttributeType.Boolean && (childOperation.Value == "0" || childOperation.Value == "1"))
                {
                    doAddQuotes = false;
                }
                string addressToUse = dottedAddress.NamedDottedAddress;
                // When the raw TestDataAddress is exactly 99, the literal %N is written in place
                // of the named address. The address must still resolve above, because an
                // unresolved one returns null before this point.
                if(childOperation.TestDataAddress== "99") //special case
                {
                    addressToUse = "%N";
                }
                // Argument 2 is the value and argument 3 is a quote character or nothing, which is
                // placed on both sides of the value.
                var inner = string.Format("{0} {1} {3}{2}{3}", addressToUse, operatorString, childOperation.Value, (doAddQuotes ? "\"" : ""));
                if(notForIif == true)
                {
                    inner = string.Format("!({0})",inner);
                }
                equationString = string.Format("IIF({0}; \"true\";\"false\")", inner);
            }

            return equationString;
        }

        //method that returns the class id of an operation that is expected to perform on a specific class
        private static long getExpectedClassIdForOperation(Session session, IOperation operation)
        {
            // Gives the class a Transition child expects, so the list can decide whether to
            // restore its tracked context. CustomText operations store the class id directly in
            // their value. TransitionRM operations store a component id, and the class comes from
            // that component. Any other property, a non-numeric value or a missing component gives
            // 0.
            long classId = 0;

            if (operation != null)
            {
                if (operation.Property == OperationProperty.TransitionRM || operation.Property == OperationProperty.CustomText)
                {
                    if (operation.Property == OperationProperty.CustomText)
                    {
                        long.TryParse(operation.Value, out classId);
                    }
                    //The OperationProperty is TransitionRM, so the value stored is the ID of the mobile component which contains the operations
                    else if (operation.Property == OperationProperty.TransitionRM)
                    {
                        long mobileComponentId = 0;
                        if (long.TryParse(operation.Value, out mobileComponentId))
                        {
                            var parentMobileComponent = ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromID(session.DataSourceName, mobileComponentId);

                            if (parentMobileComponent != null)
                            {
                                var classIdFromMobileComponent = ServiceProvider.GetRequiredService<IMobileComponentService>().GetClassIdFromComponent(session.DataSourceName, parentMobileComponent.ID);
                                if (classIdFromMobileComponent != 0)
                                {
                                    classId = classIdFromMobileComponent;
                                }
                            }
                        }
                    }
                }
            }

            return classId;
        }

        //method to return a successful navigate back operation
        private static OperationSuccessModel getNavigateBackOperationResultModel(OperationDTO executeOperationDTO)
        {
            // Builds the navigate-back model from the DTO's NavigateBack flag, which navigateBack
            // sets to true before calling, and copies the saved flag.
            OperationSuccessModel returnModel = new OperationSuccessModel(executeOperationDTO.Operation.ID.ToString(), executeOperationDTO.NavigateBack);
            returnModel.SavedObject = executeOperationDTO.SavedObject;
            return returnModel;
        }

        //method to return a successful transition operation
        private static OperationSuccessModel getTransitionOperationResultModel(OperationDTO executeOperationDTO, object data = null, string _route = "", string _tab = "")
        {
            //only 3 OperationType's that can have properties of "Transition" - but calls shouldn't come from here but just in case lets verify.
            if (executeOperationDTO.Operation.OperationType == OperationType.Transition || executeOperationDTO.Operation.OperationType == OperationType.Save || executeOperationDTO.Operation.OperationType == OperationType.New)
            {
                // Builds the success model for navigating to the component named by the operation
                // value. Only Transition, Save and New operations with the TransitionRM property
                // qualify. Any other case, a non-numeric value or an unknown component returns
                // null, and each caller turns that into its own error. The DTO may be changed on
                // the way: ContextClassId is filled from the destination when still 0, and a
                // filter destination may swap in the parent context.
                if (executeOperationDTO.Operation.Property == OperationProperty.TransitionRM)
                {
                    //get operation value which in the case of a transition state is the id of the mobile component that it's transitioning TO
                    string parentComponentIdString = executeOperationDTO.Operation.Value;
                    long parentComponentIdLong = 0;

                    //turn transitionTo string value into a long and verify.
                    if (long.TryParse(parentComponentIdString, out parentComponentIdLong))
                    {
                        var parentMobileComponent = ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromID(executeOperationDTO.Session.DataSourceName, parentComponentIdLong);

                        if (parentMobileComponent != null)
                        {
                            //if context class id is still 0, fetch it from mobilecomponent
                            if (executeOperationDTO.ContextClassId == 0)
                            {
                                var classId = ServiceProvider.GetRequiredService<IMobileComponentService>().GetClassIdFromComponent(executeOperationDTO.Session.DataSourceName, parentMobileComponent.ID);
                                if (classId != 0)
                                {
                                    executeOperationDTO.ContextClassId = classId;
                                }
                            }

                            //if sent in something like create object result model, we don't need to go find the object, its already been created
                            var shouldTransitionToObjectRoute = false;
                            // Data is loaded only when the caller passed none. A destination with
                            // a filter child gets filter results, and any other destination gets
                            // the context object. A tabs child also marks the route for a tab
                            // suffix, so the suffix is never added when the caller passed data.
                            if (data == null)
                            {
                                ICoreObjectList<IMobileComponent> allChildComponents = ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromMobileComponent(executeOperationDTO.Session.DataSourceName, parentMobileComponent.ID, false, false); //false for logic so we will get children in order by seq num

                                //check for tabs component in list of child components.
                                if (allChildComponents.Any(c => c.ComponentType == (long)MobileComponentType.TabsComponent))
                                {
                                    shouldTransitionToObjectRoute = true;
                                }
                                //we're at a filter, so we need to get the results of that filter to return just the array of objects
                                if (allChildComponents.Any(c => c.ComponentType == (long)MobileComponentType.FilterComponent))
                                {
                                    // The parent ids replace the context only when both are
                                    // non-zero, and the replacement stays on the DTO after this
                                    // method returns.
                                    if (executeOperationDTO.ContextParentClassId != 0 && executeOperationDTO.ContextParentObjectId != 0)
                                    {
                                        executeOperationDTO.ContextClassId = executeOperationDTO.ContextParentClassId;;
                                        executeOperationDTO.ContextObjectId = executeOperationDTO.ContextParentObjectId;
                                    }
                                    data = getFilterDataForMobileComponent(executeOperationDTO, parentMobileComponent);
                                }
                                else
                                {
                                    //case where you're transitioning to the current page using a transition (e.g. for a master attribute transition to current page)
                                    var tempMobileComponentId = executeOperationDTO.ContextMobileComponentId;
                                    // The destination id sits on the DTO only while
                                    // OperationGetObjectDTO is constructed, and the caller's value
                                    // is restored before the object is fetched.
                                    executeOperationDTO.ContextMobileComponentId = parentMobileComponent.ID.ToString();
                                    var operationGetObject = new OperationGetObjectDTO(executeOperationDTO);
                                    executeOperationDTO.ContextMobileComponentId = tempMobileComponentId;
                                    data = OperationObjectHelper.GetObject(operationGetObject);
                                }
                            }
                            var routeUrl = (string)null;

                            // With PreventTransition set, no route is computed and the result
                            // carries a null route alongside the data. Otherwise
                            // getRouteForComponent throws ResourceNotFoundException when the
                            // destination has no RouteUrlLocalized property, and nothing here
                            // catches it.
                            if (!executeOperationDTO.PreventTransition)
                            {
                                string defaultTab = string.Empty;
                                routeUrl = getRouteForComponent(executeOperationDTO.Session, parentMobileComponent, executeOperationDTO.ContextObjectId, out defaultTab);

                                // Picks the tab, comparing routes without regard to case.
                                // Returning to the same route keeps the incoming tab: route
                                // /requests/42 with incoming tab /details_tab gives
                                // /requests/42/details_tab. A different route gets the
                                // destination's default tab, which is /default_tab or empty.
                                if (shouldTransitionToObjectRoute)
                                {
                                    //only if the route of the one were going to match the one we came from (e.g. if going from home to home, home to something or something to home), then perform methods, 
                                    //else call all normally when we are going to a new page because the action doesn't have the selection we made here (like favorites, selected object, etc.).
                                    if (routeUrl.Equals(_route, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        routeUrl += _tab;
                                    }
                                    else
                                    {
                                        routeUrl += defaultTab;
                                    }
                                }
                            }

                            OperationSuccessModel transitionResultModel = new OperationSuccessModel(executeOperationDTO.Operation.ID.ToString(), //operationId
                                                    routeUrl,
                                                    "",
                                                    data,
                                                    executeOperationDTO.SavedObject);
                            transitionResultModel.SavedObject = executeOperationDTO.SavedObject;
                            return transitionResultModel;

                        }
                    }
                }
            }

            return null;
        }

        //Handles fetching folders for a given object
        internal static IDictionary<string, FolderModel> GetFolders(Meldanix.Core.Session session, long classId, long objectId, IEnumerable<Meldanix.WorkView.IMobileComponent> foldersOnThisPage)
        {
            // Builds the document list for each folder component on the page, keyed by the
            // component's RMDocFolder property string. The object is loaded once, with
            // IgnoreViewCheckForFilterPath, and shared by all folders. A null or empty component
            // list, or an unknown class, returns null rather than an empty dictionary. Components
            // whose folder property is not numeric are left out.
            if (foldersOnThisPage == null || foldersOnThisPage.Count() == 0)
            {
                return null;
            }

            var cls = ServiceProvider.GetRequiredService<IClassProvider>().FromID(session, classId);
            if (cls == null)
            {
                return null;
            }
            var obj = ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(session, cls, objectId, GetObjectFlags.IgnoreViewCheckForFilterPath);

            Dictionary<string, FolderModel> transformedDictionary = new Dictionary<string, FolderModel>();
            foreach (IMobileComponent mc in foldersOnThisPage)
            {
                long docFolderId = 0;
                string mobilecomponentId = ServiceProvider.GetRequiredService<IMobileComponentService>().GetComponentPropertyFromComponentAndComponentProperty(session.DataSourceName, ComponentProperty.RMDocFolder, mc.ID);
                if (long.TryParse(mobilecomponentId, out docFolderId))
                {
                    var folderDocumentsAndNames = getDocumentsForFolder(session, obj, docFolderId);

                    var folderModel = new FolderModel();
                    if (folderDocumentsAndNames != null)
                    {
                        // Document ids become string keys in the folder's Documents list, in the
                        // order the source dictionary yields them.
                        foreach (var item in folderDocumentsAndNames)
                        {
                            var folderDocumentModel = new FolderDocumentModel()
                            {
                                Name = item.Value
                            };
                            var kvp = new KeyValuePair<string, FolderDocumentModel>(item.Key.ToString(), folderDocumentModel);
                            folderModel.Documents.Add(kvp);
                        }
                    }
                    // Each folder component on the page must name a different folder value,
                    // because Dictionary.Add throws on a repeated key.
                    transformedDictionary.Add(mobilecomponentId, folderModel);
                }
            }

            return transformedDictionary;
        }

        /// <summary>
        /// Handles two stock folder ids without a folder record: All merges every document found
        /// for the object, and Static lists the object's attached documents. Any other id is looked
        /// up, and an unknown folder gives an empty dictionary.
        /// </summary>
        private static IDictionary<long, string> getDocumentsForFolder(Meldanix.Core.Session session, IObject obj, long folderId)
        {
            IDictionary<long, string> returnDictionary = new Dictionary<long, string>();
            if (folderId == (long)StockDocFolder.All)
            {
                returnDictionary = getAllDocumentsForObject(session, obj);
            }
            else if (folderId == (long)StockDocFolder.Static)
            {
                returnDictionary = getStaticDocumentsForObject(session, obj);
            }
            else
            {
                IDocFolder docFolder = ServiceProvider.GetRequiredService<IDocFolderProvider>().FromID(session.DataSourceName, folderId);
                if (docFolder == null)
                {
                    return returnDictionary;
                }
                returnDictionary = docFolder.GetDocumentIdsAndNames(session, obj);
            }

            return returnDictionary;
        }
        /// <summary>
        /// Lists the object's attached documents by id with their localized names. A null object
        /// gives an empty dictionary, and a document that cannot be resolved is skipped.
        /// </summary>
        private static IDictionary<long, string> getStaticDocumentsForObject(ISession session, IObject obj)
        {
            Dictionary<long, string> returnDictionary = new Dictionary<long, string>();
            if (obj == null)
            {
                return returnDictionary;
            }

            foreach (IObjectDocument objectDocument in obj.Documents)
            {
                IDocument document = objectDocument.GetDocument(session);

                if (document != null)
                {
                    returnDictionary.Add(document.ID, document.NameLocalized);
                }
            }

            return returnDictionary;
        }
        /// <summary>
        /// Merges documents from every folder of the object's class with its attached documents.
        /// The first name seen for an id wins, so class folders, in order, take precedence over the
        /// attached list. A null object or class adds no folder documents, and the static step then
        /// returns empty too.
        /// </summary>
        private static IDictionary<long, string> getAllDocumentsForObject(ISession session, IObject obj)
        {
            Dictionary<long, string> returnDictionary = new Dictionary<long, string>();

            var docFolders = obj?.Class?.Folders;
            if (docFolders != null)
            {
                foreach (IDocFolder docFolder in docFolders)
                {
                    var docsInFolder = docFolder.GetDocumentIdsAndNames(session, obj);
                    if (docsInFolder != null)
                    {
                        foreach (var kv in docsInFolder)
                        {
                            if (!returnDictionary.ContainsKey(kv.Key))
                            {
                                returnDictionary.Add(kv.Key, kv.Value);
                            }
                        }
                    }
                }
            }

            var staticDocs = getStaticDocumentsForObject(session, obj);
            if (staticDocs != null)
            {
                foreach (var kv in staticDocs)
                {
                    if (!returnDictionary.ContainsKey(kv.Key))
                    {
                        returnDictionary.Add(kv.Key, kv.Value);
                    }
                }
            }

            return returnDictionary;
        }

        /// <summary>
        /// Builds display definitions for the folder components on a page, keyed by the folder
        /// property string. A DisplayName property on the component overrides the name. Otherwise
        /// the two stock folders use localized strings and other folders use their own localized
        /// name. Folders that cannot be found are skipped, and when two components name the same
        /// folder the first definition is kept.
        /// </summary>
        internal static IDictionary<string, FolderDefinitionModel> GetFolderDefinition(ISession session, IEnumerable<Meldanix.WorkView.IMobileComponent> foldersOnThisPage)
        {
            if (foldersOnThisPage == null || foldersOnThisPage.Count() == 0)
            {
                return null;
            }
            Dictionary<string, FolderDefinitionModel> transformedDictionary = new Dictionary<string, FolderDefinitionModel>();
            foreach (IMobileComponent mc in foldersOnThisPage)
            {
                long folderIdFromMc = 0;
                string stringFolderIdFromMc = ServiceProvider.GetRequiredService<IMobileComponentService>().GetComponentPropertyFromComponentAndComponentProperty(session.DataSourceName, ComponentProperty.RMDocFolder, mc.ID);
                string folderNameFromMc = ServiceProvider.GetRequiredService<IMobileComponentService>().GetComponentPropertyFromComponentAndComponentProperty(session.DataSourceName, ComponentProperty.DisplayName, mc.ID);
                if (long.TryParse(stringFolderIdFromMc, out folderIdFromMc))
                {
                    string folderName = string.Empty;
                    if (folderIdFromMc == (long)StockDocFolder.All)
                    {
                        //no trans applied
                        if (folderNameFromMc.IsNullOrEmpty())
                        {
                            folderName = Strings.GetString("STR_OS_WV_STOCKDOCFOLDER_ALL_DISPLAYNAME");
                        }
                        else
                        {
                            folderName = folderNameFromMc;
                        }
                    }
                    else if (folderIdFromMc == (long)StockDocFolder.Static)
                    {
                        //no trans applied
                        if (folderNameFromMc.IsNullOrEmpty())
                        {
                            folderName = Strings.GetString("STR_OS_WV_STOCKDOCFOLDER_STATIC_DISPLAYNAME");
                        }
                        else
                        {
                            folderName = folderNameFromMc;
                        }
                    }
                    else
                    {
                        IDocFolder docFolder = ServiceProvider.GetRequiredService<IDocFolderProvider>().FromID(session.DataSourceName, folderIdFromMc);
                        if (docFolder == null)
                        {
                            continue;
                        }

                        if (folderNameFromMc.IsNullOrEmpty())
                        {
                            folderName = docFolder.NameLocalized;
                        }
                        else
                        {
                            folderName = folderNameFromMc;
                        }
                    }
                    // Every folder gets the same localized empty message.
                    var definitionModel = new FolderDefinitionModel()
                    {
                        Name = folderName,
                        EmptyMessage = Strings.GetString("STR_WV_FOLDERISEMPTY_MESSAGE")
                    };
                    if (!transformedDictionary.ContainsKey(stringFolderIdFromMc))
                    {
                        transformedDictionary.Add(stringFolderIdFromMc, definitionModel);
                    }
                }
            }
            return transformedDictionary;
        }

        /// <summary>
        /// Deletes an object
        /// </summary>
        /// <param name="deleteObjectDTO">DTO that holds the data needed. class id and object id are required.</param>
        private static OperationModel deleteObject(OperationDeleteObjectDTO deleteObjectDTO)
        {
            // Null means success to the callers. An error model is passed through, a boolean true
            // gives null, and anything else, including false, becomes a generic delete error
            // tagged with the operation id.
            var result = OperationObjectHelper.DeleteObject(deleteObjectDTO);
            if (result is OperationErrorModel)
            {
                return (OperationErrorModel)result;
            }
            if (result is bool && (bool)result == true)
            {
                return null;
            }
            return new OperationErrorModel(deleteObjectDTO.OperationId, "There was an error deleting the object");
        }

        //Method to get class Id for transition operation
        private static long getContextClassIdFromTransitionOperation(Session session, IOperation operation)
        {
            // Only a Transition operation yields a class id here; every other operation type gives
            // 0.
            long classId = 0;

            if (operation.OperationType == OperationType.Transition)
            {
                classId = getClassIdFromOperation(session, operation);
            }

            return classId;
        }
        /// <summary>
        /// A TransitionRM value is read as a component id, and the class comes from the partial
        /// definition fetched for that component with no data address. Other properties, a
        /// non-numeric value, or a ClassId string that does not parse give 0.
        /// </summary>
        private static long getClassIdFromOperation(Session session, IOperation operation)
        {
            long classIdReturn = 0;

            long mobileComponentIdLong = 0;
            if (operation.Property == OperationProperty.TransitionRM && long.TryParse(operation.Value, out mobileComponentIdLong))
            {
                long.TryParse(PartialDefinitionHelper.FetchByMobileComponentIdAndDataAddress(session, mobileComponentIdLong, null).ClassId, out classIdReturn);
            }

            return classIdReturn;
        }
        /// <summary>
        /// Takes the first Transition child, else the first New, else the first Save, and returns
        /// that operation's class id. The first kind present decides: if the first Transition
        /// yields 0, New and Save children are not consulted. A null list, or one with none of
        /// these kinds, returns 0.
        /// </summary>
        private static long getClassIdFromOperationList(Session session, Meldanix.ICoreObjectList<IOperation> allChildOperations)
        {
            if (allChildOperations != null)
            {
                //check getting class id from execute transition operation
                if (allChildOperations.Any(o => o.OperationType == OperationType.Transition))
                {
                    var firstTransitionFromList = allChildOperations.First(o => o.OperationType == OperationType.Transition);
                    if (firstTransitionFromList != null)
                    {
                        return getClassIdFromOperation(session, firstTransitionFromList);
                    }
                }
            }

            //check getting class id from create operation
            if (allChildOperations != null)
            {
                if (allChildOperations.Any(o => o.OperationType == OperationType.New))
                {
                    var firstCreateFromList = allChildOperations.First(o => o.OperationType == OperationType.New);
                    if (firstCreateFromList != null)
                    {
                        return getClassIdFromOperation(session, firstCreateFromList);
                    }
                }
            }

            //check getting class id from save operation
            if (allChildOperations != null)
            {
                if (allChildOperations.Any(o => o.OperationType == OperationType.Save))
                {
                    var firstSaveFromList = allChildOperations.First(o => o.OperationType == OperationType.Save);
                    if (firstSaveFromList != null)
                    {
                        return getClassIdFromOperation(session, firstSaveFromList);
                    }
                }
            }

            return 0;
        }

        //method that returns the object id from the route url. Also sets tab and route
        private static long getContextObjectIdFromRouteUrl(string routeUrl, out string tab, out string route)
        {
            // Extracts an object id from a client route and splits out the tab and base route. A
            // leading # is stripped, and the route must start with / and contain at least two
            // slashes; otherwise all outputs are empty and the id is 0. A last segment ending in
            // _tab becomes the tab. The last remaining segment is the id, and if it is not numeric
            // the segment before it is tried. /detail/42/overview gives 42; /home/requests gives
            // 0.
            tab = string.Empty;
            route = string.Empty;
            routeUrl = routeUrl?.TrimStart('#');
            long objectId = 0;

            if (routeUrl.IsNotNullOrEmpty())
            {
                if (routeUrl.StartsWith("/"))
                {
                    if (routeUrl.Count(c => c == '/') >= 2)
                    {
                        string url = routeUrl;
                        //get rid of dataset_tab on url to find value id and set tab
                        if (url.EndsWith("_tab"))
                        {
                            url = url.Substring(0, url.LastIndexOf('/'));
                            tab = routeUrl.Replace(url, "");
                        }
                        else
                        {
                            tab = string.Empty;
                        }
                        route = url;

                        //get id
                        url = url.Substring(url.LastIndexOf('/') + 1);
                        //if we are dealing with a context id or something descriptive instead of vui detailview url (home/requests, etc.), we need to go back another / to get data
                        if(!long.TryParse(url,out objectId))
                        {
                            // The fallback removes the failed segment from the full original URL,
                            // tab included, and reads whichever segment then comes last.
                            url = routeUrl.Replace('/' + url,"");
                            url = url.Substring(url.LastIndexOf('/') + 1);
                            long.TryParse(url, out objectId);
                        }
                    }
                }
            }

            return objectId;
        }

        //method to return route url
        private static string getRouteForComponent(Session session, IMobileComponent mobileComponent, long contextObjectId, out string defaultTab)
        {
            // Returns the destination's RouteUrlLocalized value with :objectid replaced by the
            // context object id. /requests/:objectid with id 42 gives /requests/42, and id 0 gives
            // /requests/0. defaultTab becomes /default_tab when the first component in the list
            // fetched with the last argument true is a tabs component. A component without that
            // property makes this throw ResourceNotFoundException instead of returning.
            defaultTab = string.Empty;

            //get mobile component props for the component
            var allMobileComponentProps = ServiceProvider.GetRequiredService<IMobileComponentPropProvider>().GetMobileComponentPropsForComponentNonCache(session.DataSourceName, mobileComponent.ID);


            if (allMobileComponentProps != null)
            {
                //Any of the mobilecomponent props are RouteUrlLocalized which we will use to transition to that component
                if (allMobileComponentProps.Any(p => p.ComponentProperty == MobileComponentProperty.RouteUrlLocalized))
                {
                    string routeUrl = "";
                    IMobileComponentProp mobileComponentRouteUrlProp = allMobileComponentProps.First(p => p.ComponentProperty == MobileComponentProperty.RouteUrlLocalized);
                    if(mobileComponentRouteUrlProp != null)
                    {
                        routeUrl = mobileComponentRouteUrlProp.Value;

                        //replace objectid place holder with actual context object id
                        if (routeUrl.Contains(":objectid"))
                        {
                            routeUrl = routeUrl.Replace(":objectid", contextObjectId.ToString());
                        }

                        var parentListOfPages = ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromMobileComponent(session.DataSourceName, mobileComponent.ID, false, true);
                        if(parentListOfPages?.FirstOrDefault()?.ComponentType == (long)MobileComponentType.TabsComponent)
                        {
                            defaultTab = "/default_tab";
                        }

                        //return the route url for the component.
                        return routeUrl;
                    }
                }
            }

            throw new ResourceNotFoundException();
        }

        //get filter data for page fetching
        private static FilterResultsModel getFilterDataForMobileComponent(OperationDTO executeOperationDTO, IMobileComponent mobileComponent)
        {
            // Runs the first filter child, by SeqNum, of the destination component and returns its
            // results. The filter id comes from that child's FilterId property, and its properties
            // with a positive RmOperationId are passed as the filter's linked operations. The
            // context ids are sent only when the operation's flags include
            // UseContextForFilterResults; otherwise 0 is sent for both. No filter child, or no
            // FilterId property, gives null.
            var allChildComponents = ServiceProvider.GetRequiredService<IMobileComponentProvider>().FromMobileComponent(executeOperationDTO.Session.DataSourceName, mobileComponent.ID, false, false); //false for logic so we will get children in order by seq num

            if (allChildComponents.Any(c => c.ComponentType == (long)MobileComponentType.FilterComponent))
            {
                IMobileComponent filterMobileComponent = allChildComponents.OrderBy(c => c.SeqNum).First(c => c.ComponentType == (long)MobileComponentType.FilterComponent);
                if (filterMobileComponent != null)
                {
                    ICoreObjectList<IMobileFab> fabs = null;
                    if (!executeOperationDTO.PreventTransition)
                    {
                        //Don't need to fetch operations and definitions if no fabs need to be added after the filter experiences the user interaction because otherwise an error is thrown if there are operations with no fabs.
                        fabs = ServiceProvider.GetRequiredService<IMobileFabProvider>().GetMobileFabForMobileComponentNonCache(executeOperationDTO.Session.DataSourceName, filterMobileComponent.ID);
                    }

                    //Get mobile component props for the mobile component because we need the filter id.
                    var allMobileComponentProps = ServiceProvider.GetRequiredService<IMobileComponentPropProvider>().GetMobileComponentPropsForComponentNonCache(executeOperationDTO.Session.DataSourceName, filterMobileComponent.ID);

                    if (allMobileComponentProps != null)
                    {
                        //Any of the mobilecomponent props are FilterId which we will use to transition to that component
                        if (allMobileComponentProps.Any(p => p.ComponentProperty == MobileComponentProperty.FilterId))
                        {
                            IMobileComponentProp filterComponentDataSourceProp = allMobileComponentProps.First(p => p.ComponentProperty == MobileComponentProperty.FilterId);

                            //getting dataSource file prop operations for filter linking
                            var FilterOperations = allMobileComponentProps.Where(p => p.RmOperationId > 0);

                            return OperationFilterHelper.ExecuteFilter(new FilterDTO(executeOperationDTO.Session, 
                                                                                     filterComponentDataSourceProp.Value, 
                                                                                     filterMobileComponent.ID, 
                                                                                     executeOperationDTO.Operation.Flags.IsFlagSet(MobileComponentFlags.UseContextForFilterResults) ? executeOperationDTO.ContextObjectId : 0, //We don't want to apply the current selected object as a parameter if flag is set not to
                                                                                     executeOperationDTO.Operation.Flags.IsFlagSet(MobileComponentFlags.UseContextForFilterResults) ? executeOperationDTO.ContextClassId : 0, //We don't want to apply the current selected object as a parameter if flag is set not to
                                                                                     executeOperationDTO.IncludeConfiguration, 
                                                                                     executeOperationDTO.PreventTransition, 
                                                                                     true, 
                                                                                     executeOperationDTO.IsAddToList, 
                                                                                     null, 
                                                                                     FilterOperations, 
                                                                                     fabs, 
                                                                                     executeOperationDTO.LookupDottedAddress, 
                                                                                     executeOperationDTO.LookupValue, 
                                                                                     executeOperationDTO.IsTypeahead,
                                                                                     0));
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Packs all resolved FABs into one definition whose Operations list holds one entry per
        /// FAB, in the order given. Each entry gets its context from the object builder, or else
        /// from the filter builder, which also receives the FAB so selection mode can apply. A
        /// missing display name falls back to the operation type's enum name, such as Transition,
        /// and a missing icon falls back to getIconFromOperation.
        /// </summary>
        private static OperationDefinitionModel createOperationDefinitionModelForFab(Session session, List<OperationFABDTO> fabOperations, ObjectModel objectModel = null, FilterResultsModel filterModel = null)
        {
            OperationDefinitionModel fabOperationModel = new OperationDefinitionModel();
            fabOperationModel.Operations = new List<OperationDefinitionModel>();

            //create FAB operations
            foreach (var fab in fabOperations)
            {
                OperationDefinitionModel operationDefinitionModelForFab = new OperationDefinitionModel(fab.Operation.ID);

                if (objectModel != null)
                {
                    operationDefinitionModelForFab.Context = getOperationContextForOperationFromObject(session, objectModel, fab.Operation);
                }
                else
                {
                    operationDefinitionModelForFab.Context = getOperationContextForOperationFromFilter(session, filterModel, fabOperation: fab);
                }

                //set operation display name
                if (fab.DisplayName.IsNullOrEmpty())
                {
                    operationDefinitionModelForFab.Name = fab.Operation.OperationType.ToString();
                }
                else
                {
                    operationDefinitionModelForFab.Name = fab.DisplayName;
                }

                //set operation icon
                if (fab.Icon.IsNullOrEmpty())
                {
                    operationDefinitionModelForFab.Icon = getIconFromOperation(fab.Operation);
                }
                else
                {
                    operationDefinitionModelForFab.Icon = fab.Icon;
                }

                //add fab operation
                fabOperationModel.Operations.Add(operationDefinitionModelForFab);
            }

            return fabOperationModel;
        }

        /// <summary>
        /// Returns iconname (material design) from designated operation
        /// </summary>
        /// <param name="operation">Operation</param>
        /// <returns>iconname (material design)</returns>
        private static string getIconFromOperation(IOperation operation)
        {
            string iconName = "home";

            // Types without a case here, such as NavigateBack and Redirect, get home.
            switch (operation.OperationType)
            {
                case OperationType.Save:
                    iconName = "save";
                    break;
                case OperationType.New:
                    iconName = "note-add";
                    break;
                case OperationType.Kill:
                    iconName = "delete";
                    break;
                case OperationType.Transition:
                    iconName = "directions";
                    break;
                case OperationType.ExecuteChildOperations:
                    iconName = "list";
                    break;
                case OperationType.Action:
                    iconName = "play-circle";
                    break;
                case OperationType.DatasetByAttribute:
                    iconName = "details";
                    break;
                default:
                    iconName = "home";
                    break;
            }

            return iconName;

        }

        /// <summary>
        /// Chooses the context the client must send back for an operation on an object view. Only
        /// New handles a null objectModel; every other type reads objectModel's ids, so an object
        /// model must be passed, as both callers here do. Action gets the same class/object context
        /// as Transition. ExecuteChildOperations, Save and the default get an empty attribute map.
        /// A null operation gives the bare base context.
        /// </summary>
        private static OperationContext getOperationContextForOperationFromObject(Session session, ObjectModel objectModel, IOperation operation)
        {
            OperationContext context = new OperationContext();
            if (operation != null)
            {
                switch (operation.OperationType)
                {
                    case OperationType.New:
                        // The new object's class comes from the operation's TransitionRM target;
                        // other properties give class 0, sent as "0".
                        var classIdForNewObject = getClassIdFromOperation(session, operation);

                        if (objectModel != null)
                        {
                            context = new OperationContextCreateFromParent(classIdForNewObject.ToString(), objectModel.ClassId, objectModel.ObjectId);
                        }
                        else
                        {
                            context = new OperationContextCreate(classIdForNewObject.ToString());
                        }
                        break;
                    case OperationType.Kill:
                        context = new OperationContextDelete(objectModel.ClassId, objectModel.ObjectId);
                        break;
                    case OperationType.ExecuteChildOperations:
                        context = new OperationContextAll(objectModel.ClassId, objectModel.ObjectId, new Dictionary<string, AttributeValueModel>());
                        break;
                    case OperationType.Action:
                        context = new OperationContextTransition(objectModel.ClassId, objectModel.ObjectId);
                        break;
                    case OperationType.Save:
                        context = new OperationContextSave(objectModel.ClassId, objectModel.ObjectId, new Dictionary<string, AttributeValueModel>());
                        break;
                    case OperationType.Transition:
                        context = new OperationContextTransition(objectModel.ClassId, objectModel.ObjectId);
                        break;
                    case OperationType.DatasetByAttribute:
                        context = new OperationContextDataset(null);
                        break;
                    default:
                        context = new OperationContextAll(objectModel.ClassId, objectModel.ObjectId, new Dictionary<string, AttributeValueModel>());
                        break;
                }
            }
            return context;
        }
        /// <summary>
        /// Filter-view counterpart of the object builder; the operation is taken from the FAB when
        /// none is passed. New asks for a create in the derived class and the filter's id. A child
        /// list in a selection-mode FAB asks for selected objects; otherwise it asks for a create
        /// whose class comes from the first Transition, New or Save child. Every other type asks
        /// for selected objects in selection mode, or else a bare filter context.
        /// </summary>
        private static OperationContext getOperationContextForOperationFromFilter(Session session, FilterResultsModel filterModel, IOperation operation = null, OperationFABDTO fabOperation = null)
        {
            if(operation == null && fabOperation != null)
            {
                operation = fabOperation.Operation;
            }
            OperationContext context = new OperationContext();
            if (operation != null)
            {
                switch (operation.OperationType)
                {
                    case OperationType.New:
                        var classIdForNewObject = getClassIdFromOperation(session, operation);

                        if (filterModel != null)
                        {
                            context = new OperationContextCreateFromFilter(classIdForNewObject.ToString(), filterModel.FilterId);
                        }
                        else
                        {
                            context = new OperationContextCreate(classIdForNewObject.ToString());
                        }
                        break;
                    case OperationType.ExecuteChildOperations:
                        if (fabOperation != null && fabOperation.IsSelectionMode) 
                        {
                            context = new OperationContextFilterWithSelectedObjects();
                        }
                        else
                        {
                            var allChildOperations = ServiceProvider.GetRequiredService<IOperationProvider>().GetOperationsByParentId(session.DataSourceName, operation.ID);
                            var classIdFromOperationList = getClassIdFromOperationList(session, allChildOperations);
                            if (filterModel != null)
                            {
                                context = new OperationContextCreateFromFilter(classIdFromOperationList.ToString(), filterModel.FilterId); ;
                            }
                            else
                            {
                                context = new OperationContextCreate(classIdFromOperationList.ToString());
                            }
                        }
                        break;
                    default:
                        if (fabOperation != null && fabOperation.IsSelectionMode) 
                        {
                            context = new OperationContextFilterWithSelectedObjects();
                        }
                        else 
                        {
                            context = new OperationContextFilter();
                        }
                        break;
                }
            }
            return context;
        }

        //Base object defining context for operations
        public class OperationContext
        {
            /// <summary>
            /// Base of the context shapes. It carries no data, and a bare instance is returned when
            /// no operation is available.
            /// </summary>
            public OperationContext() { }
        }

        //Type of object for where operations get a dataset, in which case no context can be given
        public class OperationContextDataset : OperationContext
        {
            /// <summary>
            /// Search text; the object-view builder creates this context with null.
            /// </summary>
            public string search { get; set; }

            public OperationContextDataset(string search)
            {
                this.search = search;
            }
        }

        //Type of object for where operations get a dataset called from an attribute inside of another dataset, in which case the parent value and dotted address can be given
        public class OperationContextDatasetWithParent : OperationContextDataset
        {
            /// <summary>
            /// Parent dataset value and its dotted address, in addition to the search text from the
            /// base.
            /// </summary>
            public string parentValue { get; set; }
            public string parentDottedAddress { get; set; }

            public OperationContextDatasetWithParent(string search, string parentValue, string parentDottedAddress)
                : base(search)
            {
                this.parentValue = parentValue;
                this.parentDottedAddress = parentDottedAddress;
            }
        }

        //Type of object for where operations just transition, in which case only object defining contexts can be given
        public class OperationContextTransition : OperationContext
        {
            /// <summary>
            /// Class and object ids kept as strings; the object-view builder copies them straight
            /// from the ObjectModel.
            /// </summary>
            public string objectId { get; set; }
            public string classId { get; set; }

            public OperationContextTransition(string classId, string objectId)
            {
                this.classId = classId;
                this.objectId = objectId;
            }
        }

        //Type of object for where operations are executing on a dataset with the 'isTypeahead' flag
        public class OperationContextFilterTypeahead : OperationContext
        {
            /// <summary>
            /// Typeahead lookup fields (dotted address, typed value and flag); the constructor
            /// leaves them at their defaults.
            /// </summary>
            public string dottedAddress { get; set; }
            public string value { get; set; }
            public bool isTypeahead { get; set; }

            public OperationContextFilterTypeahead()
            {
            }
        }

        //Type of object for operations that have data to save, since saving has to send an object and attributes
        public class OperationContextSave : OperationContextTransition
        {
            /// <summary>
            /// Attribute values to send with the object; every builder case in this class passes a
            /// new empty dictionary.
            /// </summary>
            public IDictionary<string, AttributeValueModel> attributeValues { get; set; }

            public OperationContextSave(string classId, string objectId, IDictionary<string, AttributeValueModel> attributeValues) : base(classId, objectId)
            {
                this.attributeValues = attributeValues;
            }
        }

        //Type of object for operations that have data to delete, since deleting has to send an object and attributes
        public class OperationContextDelete : OperationContextTransition
        {
            /// <summary>
            /// Same fields as OperationContextTransition; only its type differs.
            /// </summary>
            public OperationContextDelete(string classId, string objectId) : base(classId, objectId){ }
        }

        //Type of object for operations that are on filters of objects already in an object view, in which case no specific context can be given
        public class OperationContextFilter : OperationContext
        {
            /// <summary>
            /// No fields; returned for filter-view operations that need no further context.
            /// </summary>
            public OperationContextFilter()
            {
            }
        }

        public class OperationContextFilterWithSelectedObjects : OperationContext
        {
            /// <summary>
            /// Selected object entries as strings; the constructor starts the list empty, and
            /// nothing in this class adds to it.
            /// </summary>
            public List<string> selectedObjects { get; set; }

            public OperationContextFilterWithSelectedObjects()
            {
                selectedObjects = new List<string>();
            }
        }

        //Type of object for operations on a filter where it was derived from an object list or another filter list, because we have an unique attribute to define the filter with
        public class OperationContextCreate : OperationContext
        {
            /// <summary>
            /// Class of the object to create, as a string; "0" when it could not be derived.
            /// </summary>
            public string classId { get; set; }

            public OperationContextCreate(string classId) : base()
            {
                this.classId = classId;
            }
        }

        public class OperationContextCreateFromParent : OperationContextCreate
        {
            /// <summary>
            /// Parent class and object of the new object, taken from the object view it is created
            /// from.
            /// </summary>
            public string parentObjectId { get; set; }
            public string parentClassId { get; set; }

            public OperationContextCreateFromParent(string classId, string parentClassId, string parentObjectId)
                : base(classId)
            {
                this.parentClassId = parentClassId;
                this.parentObjectId = parentObjectId;
            }
        }

        public class OperationContextCreateFromFilter : OperationContextCreate
        {
            /// <summary>
            /// Filter id the new object is created under, copied from the FilterResultsModel.
            /// </summary>
            public string filterId { get; set; }

            public OperationContextCreateFromFilter(string classId, string filterId)
                : base(classId)
            {
                this.filterId = filterId;
            }
        }

        public class OperationContextCreateFromFilterAndParent : OperationContextCreateFromParent
        {
            /// <summary>
            /// Adds a filter id to the parent object fields inherited from
            /// OperationContextCreateFromParent.
            /// </summary>
            public string filterId { get; set; }

            public OperationContextCreateFromFilterAndParent(string classId, string filterId, string parentClassId, string parentObjectId)
                : base(classId, parentClassId, parentObjectId)
            {
                this.filterId = filterId;
            }
        }

        //Type of object for operations that are within an object view that only need to save and then transition, in which case object defining contexts and attributes can be given
        public class OperationContextAll : OperationContextSave
        {
            /// <summary>
            /// Adds no fields: it gets class id, object id and attribute values through
            /// OperationContextSave and OperationContextTransition.
            /// </summary>
            public OperationContextAll(string classId, string objectId, IDictionary<string, AttributeValueModel> attributeValues) : base(classId, objectId, attributeValues) { }
        }
    }
}
