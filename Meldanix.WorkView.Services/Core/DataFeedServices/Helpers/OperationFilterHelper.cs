/*
 * Runs a WorkView filter for a mobile data feed request and packs its rows, operations and
 * optional configuration into a FilterResultsModel. ExecuteFilter is the entry point. It picks the
 * active filter id, checks mobile-component and filter access, and loads the filter through a
 * security resolver. When asked, it builds a filter query, applies typeahead, context-object,
 * add-to-list and user-entry constraints, executes it, and turns each row into a dictionary keyed
 * by data address. A denied mobile component or an error in the filter access check comes back as
 * an ExceptionModel on the result, while a filter that cannot be loaded throws
 * ResourceNotFoundException. Services are resolved from the shared service provider on each call,
 * and the class keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.OWIN.Core.Diagnostics;
using Meldanix.WebComponents;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services.Core.DataFeedServices.DTOs;
using Meldanix.WorkView.Services.DataFeedModels;
using Meldanix.WorkView.Core.FilterQuery;
using System.Web;

namespace Meldanix.WorkView.Services.Core.DataFeedServices.Helpers
{
    /// <summary>
    /// Provides services for executing Filters. (Creating FilterQuerys, constructing Filter/Operation Configuration Models.
    /// </summary>
    public class OperationFilterHelper
    {
        /// <summary>
        /// Execute a filter, including results and configuration.
        /// </summary>
        /// <param name="executeFilterDTO">Class containing parameters for executing filters.</param>
        /// <returns>Filter Results model.</returns>
        public static FilterResultsModel ExecuteFilter(FilterDTO executeFilterDTO)
        {
            // Starts from the requested filter id. In add-to-list mode with a nonzero
            // AddToListFilterId, that id replaces it, so the access check, the loaded filter and
            // the returned FilterId all refer to the add-to-list filter. Example: FilterId "12",
            // IsAddToList true and AddToListFilterId 40 give an active id of "40".
            var activeFilterId = executeFilterDTO.FilterId;

            if (executeFilterDTO.IsAddToList && executeFilterDTO.AddToListFilterId != 0)
            {
                activeFilterId = executeFilterDTO.AddToListFilterId.ToString();
            }

            // The model is created before any checks so that the error paths below can return it
            // with FilterId already set and an empty result list.
            var filterResultsModel = new FilterResultsModel
            {
                FilterId = activeFilterId,
                Results = new List<Dictionary<string, object>>()
            };

            // A zero MobileComponentId skips this check entirely. Otherwise the component must
            // resolve for the session's data source, and a null lookup is treated as the user
            // lacking rights to the mobile application.
            if (executeFilterDTO.MobileComponentId != 0)
            {
                var mobileComponent = Common.Core.ServiceProvider
                    .GetRequiredService<IMobileComponentProvider>()
                    .FromID(executeFilterDTO.Session.DataSourceName, executeFilterDTO.MobileComponentId);

                if (mobileComponent == null)
                {
                    // The English text goes only to the diagnostics log, while the localized
                    // string carrying the user name is what the caller sees in the exception
                    // model.
                    var internalError = $"Current user '{executeFilterDTO.Session.User.Name}' " +
                                        "does not have access to this Mobile Application.";
                    var printMessage = Strings.GetString("STR_RC_WV_MOBILE_OOH_USERDOESNOTHAVERIGHTSTOMOBILEAPP",
                        executeFilterDTO.Session.User.Name);

                    DiagnosticsLogger.WriteErrorMessage(internalError);

                    filterResultsModel.Exception =
                        new ExceptionModel(ExceptionType.SecurityException, printMessage);

                    return filterResultsModel;
                }
            }

            // Only UnauthorizedAccessException is caught here. HasAccessToFilter converts any
            // error from the security resolver into that type, so resolver failures reach the
            // caller as a SecurityException model instead of propagating.
            try
            {
                HasAccessToFilter(executeFilterDTO.Session, activeFilterId);
            }
            catch (UnauthorizedAccessException ex)
            {
                filterResultsModel.Exception = new ExceptionModel(ExceptionType.SecurityException, ex.Message);
            }

            // Returns early when the access check set an exception, so the filter is never loaded
            // for a refused request.
            if (filterResultsModel.Exception != null)
            {
                return filterResultsModel;
            }

            // Throws ResourceNotFoundException when the id is not numeric or the filter cannot be
            // loaded; this is not caught here and propagates to the caller.
            var filter = getWorkviewFilter(executeFilterDTO.Session, activeFilterId);

            var results = new List<Dictionary<string, object>>();

            // When Execute is false no query runs and Results stays empty, so a caller can fetch
            // only configuration or operations.
            if (executeFilterDTO.Execute)
            {
                results = constructFilterResultModelsForResults(executeFilterDTO, filter);
            }

            // FilterId is set again and Results gets a fresh list holding the rows produced above.
            filterResultsModel.FilterId = activeFilterId;
            filterResultsModel.Results = new List<Dictionary<string, object>>();
            filterResultsModel.Results.AddRange(results);

            // Operations are built only when operation properties were sent and PreventTransition
            // is false; the result model itself is passed along to OperationHelper.
            if (executeFilterDTO.OperationProperties != null && !executeFilterDTO.PreventTransition)
            {
                var operations = OperationHelper.GetOperationDictionary(executeFilterDTO.Session,
                    executeFilterDTO.OperationProperties,
                    executeFilterDTO.FABOperations, null, filterResultsModel);

                filterResultsModel.Operations = new Dictionary<string, OperationDefinitionModel>();
                filterResultsModel.Operations.AddRange(operations);
            }
            // The configuration reuses the filter already loaded above instead of resolving it a
            // second time.
            if (executeFilterDTO.IncludeConfiguration)
            {
                filterResultsModel.FilterConfiguration = hydrateFilterDetail(executeFilterDTO, filter);
            }
            // Context ids are echoed back as strings only when nonzero; a zero leaves ClassId and
            // ObjectId at the model's defaults.
            if (executeFilterDTO.ContextClassId != 0)
            {
                filterResultsModel.ClassId = executeFilterDTO.ContextClassId.ToString();
            }
            if (executeFilterDTO.ContextObjectId != 0)
            {
                filterResultsModel.ObjectId = executeFilterDTO.ContextObjectId.ToString();
            }
            return filterResultsModel;
        }
        /// <summary>
        /// Checks if the user has access to the filter. Throws an UnauthorizedAccessException if the check fails.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="filterId">The filter identifier.</param>
        /// <returns>If the user has access to the filter</returns>
        public static bool HasAccessToFilter(Session session, string filterId)
        {
            // A filter id that does not parse as a long skips the resolver call and returns false
            // without throwing. Example: "abc" returns false, while "12" asks the Read-context
            // resolver whether the session user may access filter 12 in the WorkView module.
            bool hasAccess = false;
            try
            {
                //check if user has permission to access filter
                long fid = 0;
                if (long.TryParse(filterId, out fid))
                {
                    hasAccess = Common.Core.ServiceProvider
                        .GetRequiredService<ISecurityResolverFactory>()
                        .CreateSecurityResolver(session.DataSourceName, SecurityContext.Read)
                        .HasAccessToFilter(session.User, fid, true, ModuleType.WorkView);
                }
            }
            catch (Exception ex)
            {
                // Any exception from resolving the service or checking access is written to the
                // error viewer and rethrown as UnauthorizedAccessException with the same message,
                // which is the type ExecuteFilter catches.
                hasAccess = false;
                ErrorViewerWriter.WriteMessage(ex.Message);
                throw new UnauthorizedAccessException(ex.Message);
            }

            return hasAccess;
        }

        /// <summary>
        /// Gets the work view filter.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="filterId">The filter identifier.</param>
        /// <returns>Filter requested.</returns>
        /// <exception cref="ResourceNotFoundException"></exception>
        private static IFilter getWorkviewFilter(Session session, string filterId)
        {
            // A non-numeric id is reported as not found rather than as a format error; numeric ids
            // are passed on to the long overload, which does the lookup.
            long filterIdParsed = 0;
            if (!long.TryParse(filterId, out filterIdParsed))
            {
                throw new ResourceNotFoundException();
            }

            return getWorkviewFilter(session, filterIdParsed);
        }

        /// <summary>
        /// Gets the work view filter.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="filterId">The filter identifier.</param>
        /// <returns>Filter requested.</returns>
        /// <exception cref="ResourceNotFoundException"></exception>
        private static IFilter getWorkviewFilter(Session session, long filterId)
        {
            // The resolver both loads the filter and validates the user's access in a single call
            // under the Read context.
            var securityResolver = Common.Core.ServiceProvider
                .GetRequiredService<ISecurityResolverFactory>()
                .CreateSecurityResolver(session.DataSourceName, SecurityContext.Read);

            IFilter filter = null;
            try
            {
                filter = securityResolver.GetFilterAndValidateAccess(session.User,
                    filterId, ModuleType.WorkView);
            }
            catch (ApplicationException ex)
            {
                // Only ApplicationException is caught, and it is logged with the filter id. The
                // filter stays null and falls through to the not-found throw below, while other
                // exception types propagate unchanged.
                DiagnosticsLogger.WriteErrorMessage("Error executing filter {0}: {1}",
                    filterId, ex.Message);
            }

            // A null filter, whether returned by the resolver or left null by a caught error,
            // becomes ResourceNotFoundException.
            if (filter == null)
            {
                throw new ResourceNotFoundException();
            }

            return filter;
        }

        /// <summary>
        /// Handles fetching the result rows of a filter if ExecuteFilter is true.
        /// </summary>
        /// <param name="executeFilterDTA">The execute filter dta.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>List of results (as Dictionary of attributes.)</returns>
        private static List<Dictionary<string, object>> constructFilterResultModelsForResults(
            FilterDTO executeFilterDTA, IFilter filter)
        {
            // Builds one of two base queries: the filter's own query for normal runs, or a class
            // query over a single attribute for typeahead. It then layers constraints onto that
            // query, chooses which view attributes to read, executes it, and converts each row
            // with getDictionaryOfParams.
            var result = new List<Dictionary<string, object>>();
            IFilterQuery fqParts;
            // isTypeAhead is set only on the typeahead branch and switches execution below to the
            // call that passes 10.
            var isTypeAhead = false;

            // activeDottedAddress stays empty on the normal branch. On the typeahead branch it
            // holds the lookup address with its first segment removed.
            string activeDottedAddress = "";
            if (!executeFilterDTA.IsTypeahead)
            {
                CreateFilterQueryProps fqProps;
                // The context object and class are handed to the query only when both are nonzero
                // and the request is not add-to-list. Add-to-list handles the context object
                // through its own exclusion constraint further down.
                if (executeFilterDTA.ContextObjectId != 0 && executeFilterDTA.ContextClassId != 0
                                                          && !executeFilterDTA.IsAddToList)
                {
                    fqProps = new CreateFilterQueryProps(executeFilterDTA.Session, filter,
                        executeFilterDTA.ContextClassId, executeFilterDTA.ContextObjectId);
                }
                else
                {
                    fqProps = new CreateFilterQueryProps(executeFilterDTA.Session, filter);
                }
                fqParts = Common.Core.ServiceProvider
                    .GetRequiredService<IFilterQueryService>()
                    .CreateFilterQuery(fqProps);
            }
            else
            {
                // For typeahead, an explicit LookupDottedAddress takes priority, and everything up
                // to and including its first dot is dropped. Example: "Customer.Address.City"
                // becomes "Address.City", and "City" stays "City".
                if (executeFilterDTA.LookupDottedAddress.IsNotNullOrEmpty())
                {
                    if (executeFilterDTA.LookupDottedAddress.Contains("."))
                    {
                        activeDottedAddress = executeFilterDTA.LookupDottedAddress
                            .Substring(executeFilterDTA.LookupDottedAddress.IndexOf(".") + 1);
                    }
                    else
                    {
                        activeDottedAddress = executeFilterDTA.LookupDottedAddress;
                    }
                }
                else if (executeFilterDTA.UserEntryConstraints != null)
                {
                    // Without a lookup address, the typeahead field is taken from user entry
                    // constraints, but only when exactly one of them has a nonempty address. Zero
                    // or several such constraints leave activeDottedAddress empty.
                    if (executeFilterDTA.UserEntryConstraints.Count(c => c.DottedAddress.IsNotNullOrEmpty()) == 1)
                    {
                        var address = executeFilterDTA.UserEntryConstraints
                           .First(c => c.DottedAddress.IsNotNullOrEmpty()).DottedAddress;

                        if (address.Contains("."))
                        {
                            activeDottedAddress = address
                               .Substring(address.IndexOf(".") + 1);
                        }
                        else
                        {
                            activeDottedAddress = address;
                        }

                        // The same constraint, found again by First each time, is rewritten in
                        // place on the request. A trailing * is appended to its value unless one
                        // is already there, its address is shortened like the lookup address, and
                        // its operator becomes Contains. Example: value "Smi" becomes "Smi*".
                        // These changes are visible to every later reader of UserEntryConstraints,
                        // including the user-entry loop below and the configuration ExecuteFilter
                        // builds afterwards.
                        if (executeFilterDTA.UserEntryConstraints
                            .First(c => c.DottedAddress.IsNotNullOrEmpty()).Value != null)
                        {
                            if (!(executeFilterDTA.UserEntryConstraints
                                .First(c => c.DottedAddress.IsNotNullOrEmpty()).Value.EndsWith("*")))
                            {
                                executeFilterDTA.UserEntryConstraints
                                    .First(c => c.DottedAddress.IsNotNullOrEmpty()).Value += "*";
                            }
                        }

                        executeFilterDTA.UserEntryConstraints
                            .First(c => c.DottedAddress.IsNotNullOrEmpty()).DottedAddress = activeDottedAddress;

                        executeFilterDTA.UserEntryConstraints
                            .First(c => c.DottedAddress.IsNotNullOrEmpty()).Operator = wvOperator.Contains;
                    }
                }
                // The typeahead query is a class query over the filter's class, selecting only the
                // typeahead attribute and objects with Normal status, rather than the filter's own
                // query.
                var ranAtOneAttributes = new List<string>();

                ranAtOneAttributes.Add(activeDottedAddress);
                // the class filter query is created to simulate a simple view
                var classFqProps = new CreateClassFilterQueryProps(executeFilterDTA.Session,
                    filter.Class, ranAtOneAttributes, ObjectStatus.Normal, null);
                fqParts = Common.Core.ServiceProvider
                    .GetRequiredService<IFilterQueryService>()
                    .CreateFilterQuery(classFqProps);
                if (executeFilterDTA.IsTypeahead)
                {
                    isTypeAhead = true;
                }
            }
            // The lookup value is added as a Contains constraint on activeDottedAddress with a
            // trailing *. Both LookupValue and LookupDottedAddress must be non-null and the value
            // nonempty; this check runs after either branch. Example: LookupValue "Ab" produces
            // the constraint value "Ab*".
            if (executeFilterDTA.LookupValue != null && executeFilterDTA.LookupDottedAddress != null)
            {
                if (executeFilterDTA.LookupValue.IsNotNullOrEmpty())
                {
                    var typeAheadConstraint = new FilterQueryConstraintProps(activeDottedAddress,
                        wvOperator.Contains, executeFilterDTA.LookupValue + "*");
                    fqParts.AddConstraint(typeAheadConstraint);
                }
            }
            //if user is running a Named View with an object, it will auto-constrain to that object
            if (executeFilterDTA.ContextObjectId != 0 && executeFilterDTA.ContextClassId != 0)
            {
                // Context handling needs both ids to be nonzero and adds exactly one of three
                // constraints: an add-to-list exclusion, a parent-attribute equality, or a
                // related-object constraint.
                IMobileComponent mcToUse = null;
                // The mobile component is looked up only in add-to-list mode; otherwise mcToUse
                // stays null.
                if (executeFilterDTA.IsAddToList)
                {
                    mcToUse = Common.Core.ServiceProvider
                        .GetRequiredService<IMobileComponentProvider>()
                        .FromID(executeFilterDTA.Session.DataSourceName, executeFilterDTA.MobileComponentId);
                }
                //If the user is trying to Add To List find objects to exclude from the results.
                if ((mcToUse == null || mcToUse.Flags.IsFlagSet(MobileComponentFlags.NamedViewAsFilter))
                    && executeFilterDTA.IsAddToList)
                {
                    // Exclusion applies in add-to-list mode when the component is missing or
                    // flagged NamedViewAsFilter. It queries the target class for rows whose source
                    // attribute equals the context object and collects their linked attribute
                    // values as object ids. It then adds a NotIn constraint on address "1" so
                    // those objects drop out of the results.
                    var excludeObjects = new List<long>();

                    if (executeFilterDTA.AddToListLinkedAttribute == 0)
                    {
                        // A linked attribute of 0 is replaced by 1 on the request object itself,
                        // so the requested column and the field read back below both use "1".
                        executeFilterDTA.AddToListLinkedAttribute = 1;
                    }
                    IClass addToListTargetClass = null;
                    long targetFilterId = 0;

                    // The target class comes from the original FilterId, not from the active
                    // add-to-list id. A non-numeric FilterId leaves the class null, and the method
                    // then returns the still empty result without executing any query.
                    if (long.TryParse(executeFilterDTA.FilterId, out targetFilterId))
                    {
                        addToListTargetClass = Common.Core.ServiceProvider
                            .GetRequiredService<IFilterProvider>()
                            .FromID(executeFilterDTA.Session, targetFilterId).Class;
                    }

                    if (addToListTargetClass == null)
                    {
                        return result;
                    }

                    // the class filter query is created to simulate a simple
                    // view with a linked attribute from parent table
                    var classFqPropsAddList = new CreateClassFilterQueryProps(executeFilterDTA.Session,
                        addToListTargetClass, new List<string> { executeFilterDTA.AddToListLinkedAttribute.ToString() });
                    IFilterQuery fqPartsAddList = Common.Core.ServiceProvider
                        .GetRequiredService<IFilterQueryService>()
                        .CreateFilterQuery(classFqPropsAddList);

                    // Example: AddToListSourceAttribute 7 and ContextObjectId 500 give the
                    // constraint "7" Equals "500" on the target class query.
                    var typeAheadConstraintAddList = new FilterQueryConstraintProps(executeFilterDTA
                            .AddToListSourceAttribute.ToString(),
                        wvOperator.Equals, executeFilterDTA.ContextObjectId.ToString());
                    fqPartsAddList.AddConstraint(typeAheadConstraintAddList);
                    //Execute to find the results
                    var results = fqPartsAddList.Execute();
                    foreach (var item in results)
                    {
                        // Rows missing the linked field, or whose value does not parse as a long,
                        // are skipped, and the Contains check keeps each id in the list only once.
                        object objectIdVal = null;
                        if (item.TryGetFieldValueBy(executeFilterDTA.AddToListLinkedAttribute.ToString(), out objectIdVal))
                        {
                            var objectIdParsed = 0L;
                            if (long.TryParse(objectIdVal.ToString(), out objectIdParsed))
                            {
                                if (!excludeObjects.Contains(objectIdParsed))
                                {
                                    excludeObjects.Add(objectIdParsed);
                                }
                            }
                        }
                    }
                    //Create a typeQuery on the returned objects and construct a not in where clause.
                    var typeAheadConstraintNotIn = new FilterQueryConstraintProps("1",
                        wvOperator.NotIn, string.Join(", ", excludeObjects));
                    // The ids are joined with ", ", so collected ids 15, 22 and 15 become the
                    // value "15, 22".
                    fqParts.AddConstraint(typeAheadConstraintNotIn);
                }
                else if (executeFilterDTA.ConstrainToParentVia != 0)
                {
                    // A nonzero ConstrainToParentVia names the attribute that must equal the
                    // context object id. This branch is also reached in add-to-list mode when a
                    // component exists but lacks the NamedViewAsFilter flag.
                    var typeAheadConstraintParent = new FilterQueryConstraintProps(executeFilterDTA.ConstrainToParentVia.ToString(),
                        wvOperator.Equals, executeFilterDTA.ContextObjectId.ToString());
                    fqParts.AddConstraint(typeAheadConstraintParent);
                }
                else
                {
                    //if not 'Add to list', constrain to the object.
                    fqParts.ConstrainToRelatedObject(executeFilterDTA.ContextClassId,
                        executeFilterDTA.ContextObjectId);
                }
            }
            //if user entry constraints are passed in, loop and add constraints by address (dotted address is resolved at this points.)
            if (executeFilterDTA.UserEntryConstraints != null)
            {
                // Each user entry constraint becomes one query constraint, added in list order
                // with its address, operator and value as they stand after any typeahead rewrite
                // above.
                var uecs = executeFilterDTA.UserEntryConstraints;
                if (uecs != null)
                    foreach (FilterEntryConstraintAttributeModel currUEC in uecs)
                    {
                        string currUECLast = currUEC.DottedAddress;

                        wvOperator currOperator = currUEC.Operator;

                        var nextUEC = wvConnector.None;

                        // The current item's position is found with FindIndex, and
                        // HasAtLeast(index + 2) is used to confirm that a next item exists.
                        // Example: in a list of 3, index 1 looks at index 2, while index 2 has no
                        // successor.
                        var currUECIndex = uecs.FindIndex(c => c == currUEC);
                        if (uecs.HasAtLeast(currUECIndex + 2))
                        {
                            var nextUECObject = uecs.ElementAt(currUECIndex + 1);

                            //Setup an Or connector if the operator types match and the same address is used for 2 uecs in a row.
                            bool areEqualOperators = (currUEC.Operator == wvOperator.Equals)
                                                     && (nextUECObject.Operator == wvOperator.Equals);

                            // The connector goes on the first of the pair. Two consecutive
                            // constraints on the same address, both using Equals, are joined with
                            // Or; every other pair gets no connector. Example: City=Paris,
                            // City=Lyon, Zip=75 joins Paris Or Lyon, and Lyon and Zip get no
                            // connector.
                            if ((nextUECObject.DottedAddress == currUECLast) && areEqualOperators)
                            {
                                nextUEC = wvConnector.OrConnector;
                            }
                        }

                        var fqConstraintProps =
                            new FilterQueryConstraintProps(currUECLast, currOperator,
                                currUEC.Value, nextUEC);

                        fqParts.AddConstraint(fqConstraintProps);
                    }
            }

            // The view attributes decide which columns are copied into each row dictionary. An
            // empty list yields rows that hold only the object and class ids.
            IEnumerable<string> fqPropsViewAttributes = new List<string>();
            bool objectNamesOnly = false;

            //Form only mode is hardcoded to only fetch the Object Name attribute.
            if (executeFilterDTA.MobileFilterDisplayMode == MobileFilterDisplayMode.FormOnly)
            {
                // Form-only mode adds attribute "2" to the query under the name objectName and has
                // getDictionaryOfParams read only that column, ignoring the filter's view
                // attributes.
                objectNamesOnly = true;

                fqParts.AddViewAttribute("2", "objectName", false);
                fqPropsViewAttributes = new List<string>();
            }
            else
            {
                if (executeFilterDTA.IsTypeahead)
                {
                    // Typeahead reads only the typeahead field. Otherwise the filter's view
                    // attributes are used in SequenceID order, and a filter without view
                    // attributes leaves the list empty.
                    fqPropsViewAttributes = new List<string> { activeDottedAddress };
                }
                else if (filter.ViewAttributes.Any())
                {
                    fqPropsViewAttributes = filter.ViewAttributes.OrderBy(v => v.SequenceID).Select(v => v.DataAddress);
                }
            }
            // Typeahead queries pass 10 to Execute; all other queries use the parameterless
            // Execute.
            var iqr = isTypeAhead? fqParts.Execute(10) : fqParts.Execute();

            // The result set's TruncateTextFields setting is read once and passed to every row
            // conversion.
            var truncateTextFields = iqr.TruncateTextFields;

            foreach (var fqResult in iqr)
            {
                Dictionary<string, object> fqRow = getDictionaryOfParams(executeFilterDTA.Session, fqResult,
                    fqPropsViewAttributes, objectNamesOnly, truncateTextFields);
                result.Add(fqRow);
            }

          return result;
        }

        /// <summary>
        /// Gets the dictionary of parameters, which is a list of attributes corresponding to column
        /// names. The values of the dictionary represent the value of each of the attributes.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="fqResult">The result being set to a dictionary of parameters.</param>
        /// <param name="dataAddresses">A list of DataAddress to be fetched. This include
        /// columns the end user may see, and those they may not.</param>
        /// <param name="objectNamesOnly">if set to <c>true</c> fetches the object name.</param>
        /// <param name="truncateTextFields">if set to <c>true</c> truncates text fields.</param>
        /// <returns>
        /// Dictionary of parameters for the given results set.
        /// </returns>
        private static Dictionary<string, object> getDictionaryOfParams(ISession session,
            IViewData fqResult, IEnumerable<string> dataAddresses, bool objectNamesOnly = false, bool truncateTextFields = false)
        {
            // Every row starts with _objectId and _classId. After that it holds either just
            // _objectName from column _2, or one entry per data address whose column is present,
            // keyed by the address exactly as given. Addresses that do not resolve, or whose
            // column is missing, are left out. The padding width of 50 is used only when building
            // the avatar path.
            long paddingWidthForPathGeneration = 50;

            var result = new Dictionary<string, object>();
            result.Add("_objectId", new AttributeValueModel(fqResult.ID.ToString()));
            result.Add("_classId", new AttributeValueModel(fqResult.GetClass().ID.ToString()));

            if (objectNamesOnly)
            {
                // Form-only rows read column "_2", which matches the "2" view attribute the query
                // adds in form-only mode.
                object value = fqResult["_2"];
                result.Add("_objectName", new AttributeValueModel(value));
            }
            else
            {
                bool setDataAddressAttribute = true;
                string activeFieldName = string.Empty;
                string activeColumnName = string.Empty;
                foreach (string dottedOrColumnAddress in dataAddresses)
                {
                    setDataAddressAttribute = true;
                    IDottedAddress address = Common.Core.ServiceProvider
                        .GetRequiredService<IDottedAddressProvider>()
                        .CreateDottedAddress(fqResult.Session, fqResult.GetClass(), dottedOrColumnAddress);

                    if (address != null)
                    {
                        IAttribute wvAttribute = address.GetLastAttribute(false);

                        // Column names are the address with dots replaced by underscores, plus a
                        // leading underscore. Example: "Owner.Name" gives field "Owner_Name" and
                        // column "_Owner_Name".
                        activeFieldName = dottedOrColumnAddress.Replace('.', '_');
                        activeColumnName = "_" + activeFieldName;

                        //check to see if the column we are looking for is returned, excludes show in results
                        //attributes in a given filter view. Fields not returned will be set to empty string.
                        if (fqResult.ContainsColumn(activeColumnName))
                        {
                            AttributeValueModel attributeValue = null;

                            // Image attributes never become a regular entry. A null image is
                            // dropped, the first non-null image becomes _avatar as a document
                            // path, and any later image is dropped because _avatar already exists.
                            if (wvAttribute.Type == AttributeType.Image)
                            {
                                object value = fqResult[activeColumnName];

                                if (value == null && wvAttribute.Type == AttributeType.Image)
                                {
                                    setDataAddressAttribute = false;
                                }
                                else
                                {
                                    if (result.ContainsKey("_avatar"))
                                    {
                                        setDataAddressAttribute = false;
                                    }
                                    else
                                    {
                                        setDataAddressAttribute = false;

                                        var relativePath = DocumentHelper.GetPathForDocument(
                                            value.ToString(),
                                            paddingWidthForPathGeneration,
                                            "0");
                                        result.Add("_avatar",  relativePath);
                                    }
                                }
                            }
                            else
                            {
                                // Other attributes are formatted through ModelBuilder with the
                                // attribute mask provider, reading from the row's underlying data
                                // object.
                                Meldanix.Data.Legacy.GenericDataObject currentResultDataObject = fqResult.GetResultDataObject;

                                var fieldValue =
                                    ModelBuilder.GetFieldDataForColumn(Common.Core.ServiceProvider
                                            .GetRequiredService<IAttributeMaskProvider>(), session,
                                        wvAttribute, activeColumnName,
                                        currentResultDataObject, truncateTextFields);

                                // Date values that parse are reduced to the current culture's
                                // short date string, while dates that do not parse keep the
                                // formatted text. A null or empty field leaves attributeValue
                                // null, so the key is still added with a null value.
                                if (fieldValue.IsNotNullOrEmpty())
                                {
                                    if (wvAttribute.Type == AttributeType.Date)
                                    {
                                        var dateTime = new DateTime();
                                        if (DateTime.TryParse(fieldValue, out dateTime))
                                        {
                                            fieldValue = dateTime.ToShortDateString();
                                        }
                                    }
                                    attributeValue = new AttributeValueModel(fieldValue);
                                }
                            }

                            if (setDataAddressAttribute)
                            {
                                result.Add(dottedOrColumnAddress, attributeValue);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the media type header value.
        /// </summary>
        /// <param name="requestedFilePath">The requested file path.</param>
        /// <returns>The header value for the file path.</returns>
        private static MediaTypeHeaderValue getMediaTypeHeaderValue(string requestedFilePath)
        {
            // Resolves a MIME type from the path's extension using System.Web MimeMapping and
            // wraps it as a content-type header value.
            var fileExtension = MimeMapping.GetMimeMapping(requestedFilePath);
            return new MediaTypeHeaderValue(fileExtension);
        }




        /// <summary>
        /// Populates the Filter definition model with configuration data from a filter
        /// </summary>
        /// <param name="filterDTO">The filter parameters.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="operations">The operations of the filter.</param>
        /// <returns>The filter definition model.</returns>
        private static FilterDefinitionModel hydrateFilterDetail(FilterDTO filterDTO, IFilter filter,
            IDictionary<string, OperationDefinitionModel> operations = null)
        {
            // Assembles the configuration from the filter's class id, localized name and
            // barcode-scanner flag, together with its view attributes and entry constraints.
            // ExecuteFilter does not pass operations, so that argument is null in that call.
            var filterDetail = new FilterDefinitionModel(filter.ClassID.ToString(), filter.NameLocalized,
                filter.Flags.IsFlagSet(FilterFlags.BarcodeScannerEnabled),
                getFilterViewAttributes(filterDTO, filter),
                getUserEntryConstraints(filter, filterDTO.UserEntryConstraints), operations);
            return filterDetail;
        }


        /// <summary>
        /// Gets the user entry constraints loops through all of the filter's entry attributes and sets the
        /// constraint data used by the user interface.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <param name="userEntryConstraints">The user entry constraints.</param>
        /// <returns>List of Entry Attributes for a given filter and the values that the web management console set or all
        /// default values.</returns>
        private static IList<FilterEntryConstraintAttributeModel> getUserEntryConstraints(IFilter filter,
            List<FilterEntryConstraintAttributeModel> userEntryConstraints)
        {
            // Produces one model per filter entry attribute, in the filter's order. The operator
            // and prompt come from the filter definition. A value is copied from the first request
            // constraint whose DottedAddress equals the entry attribute's DataAddress exactly, and
            // entries with no match keep the model's default value.
            var entryAttributeModels = new List<FilterEntryConstraintAttributeModel>();
            foreach (IFilterEntryAttribute filterEntryAttr in filter.EntryAttributes)
            {
                IDottedAddress dottedAddress = Common.Core.ServiceProvider
                    .GetRequiredService<IDottedAddressProvider>()
                    .CreateDottedAddress(filter.DataSourceName, filter.Class, filterEntryAttr.DataAddress);

                var entryAttributeModel = new FilterEntryConstraintAttributeModel(
                    AttributeHelper.GetDataFeedAttributeFromWVAttribute(dottedAddress.GetLastAttribute(false)),
                    dottedAddress);

                entryAttributeModel.Operator = (wvOperator)filterEntryAttr.Operator;
                entryAttributeModel.DisplayName = filterEntryAttr.PromptStringLocalized;

                if (userEntryConstraints != null)
                {
                    if (userEntryConstraints.Any(c => c.DottedAddress == filterEntryAttr.DataAddress))
                    {
                        var feca = userEntryConstraints.First(c => c.DottedAddress == filterEntryAttr.DataAddress);
                        if (feca != null)
                        {
                            entryAttributeModel.Value = feca.Value;
                        }
                    }
                }

                entryAttributeModels.Add(entryAttributeModel);
            }

            return entryAttributeModels;
        }

        /// <summary>
        /// Gets the filter view attributes.
        /// </summary>
        /// <param name="executeFilterDTA">The execute filter dta.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>If Mobile Filter Display Mode is not form only, returns the attributes of the filter's partial. Otherwise, returns an empty dictionary.</returns>
        private static IDictionary<string, PartialAttributeModel> getFilterViewAttributes(FilterDTO executeFilterDTA,
            IFilter filter)
        {
            // Form-only mode returns no view attributes, matching the form-only execution that
            // reads only the object name. Otherwise the attributes come from the partial fetched
            // by filter id, using the request's mobile component and lookup settings.
            if (executeFilterDTA.MobileFilterDisplayMode == MobileFilterDisplayMode.FormOnly)
            {
                return new Dictionary<string, PartialAttributeModel>();
            }
            else
            {
                return PartialDefinitionHelper
                    .FetchPartialByFilterId(executeFilterDTA.Session,
                        filter.ID,
                        executeFilterDTA.MobileComponentId,
                        executeFilterDTA.LookupDottedAddress,
                        executeFilterDTA.LookupValue,
                        executeFilterDTA.IsTypeahead).Attributes;
            }
        }
    }
}
