/*
 * Adds the configured filter constraints and sort orders to the filter query carried as the event
 * parameter of a WorkView work item. Execute first finds that IFilterQuery and resolves a property
 * bag, then decides for each constraint parameter how to add it. A date-typed data address uses
 * AddDateConstraint, a variable is looked up in the property bag, and anything else becomes a
 * constraint instance from IFilterService. Constraints indexes are recorded after the first and
 * the last parameter, and the added range is wrapped in parentheses when it covers more than one
 * constraint. Configured sorters are appended afterwards, and exceptions go to
 * HandleExecutionException.
 */
using System;
using Meldanix.Common;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.SetFilterOptions
{
    using Meldanix.Core.Workflow.Tasks.Configuration.WorkView;
    using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetFilterOptions;

    internal class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IDottedAddressProvider _dottedAddressProvider;
        private readonly IFilterService _filterService;

        /// <summary>
        /// taskExecutionUtils goes to the base class and is also kept for its property-bag access.
        /// </summary>
        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IObjectProvider objectProvider,
            IAttributeProvider attributeProvider,
            IDottedAddressProvider dottedAddressProvider,
            IFilterService filterService
            ) : base(taskExecutionUtils, objectProvider, attributeProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));
            Guard.VerifyArgumentNotNull(attributeProvider, nameof(attributeProvider));
            Guard.VerifyArgumentNotNull(dottedAddressProvider, nameof(dottedAddressProvider));
            Guard.VerifyArgumentNotNull(filterService, nameof(filterService));

            _taskExecutionUtils = taskExecutionUtils;
            _dottedAddressProvider = dottedAddressProvider;
            _filterService = filterService;
        }

        public override ExecutionResult Execute(Meldanix.ISession sessionIn, IWorkItem itemIn, Meldanix.Workflow.IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(itemIn, nameof(itemIn));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // This cast is outside the try block, so a different ISession type throws straight to
            // the caller.
            Meldanix.Core.Session session = (Meldanix.Core.Session)sessionIn;
            SessionDiagnosticsHelper loggingHelper = GetLoggingHelper(session, "SetFilterOptions");

            try
            {
                args.LastExecutionStatus = LastExecutionStatus.None;

                // Stays null unless the item is an IWorkViewWorkItem whose event parameter is an
                // IFilterQuery.
                IFilterQuery filterEventObject = null;

                // Make sure we are executing in event mode
                if (itemIn != null && itemIn is IWorkViewWorkItem)
                {
                    object eventParameterObject = (itemIn as IWorkViewWorkItem).EventParameterObject;
                    if (eventParameterObject is IFilterQuery)
                    {
                        filterEventObject = eventParameterObject as IFilterQuery;
                    }
                }

                // The property bag is resolved once before the loop, and only Variable setters
                // read from it.
                IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, itemIn, args);

                var constraintParams = configuration.ConstraintParameters;

                if (constraintParams != null && constraintParams.Count > 0)
                {
                    // These are indexes into filterEventObject.Constraints, not into
                    // constraintParams, so they count constraints already on the query; with two
                    // existing constraints and three parameters they end as 2 and 4.
                    int firstConstraint = 0;
                    int lastConstraint = 0;

                    for (int i = 0; i < constraintParams.Count; i++)
                    {
                        // Set when a specialised path has added the constraint; when it stays
                        // false, the generic constraint below is built instead.
                        bool isAddConstraintExecuted = false;
                        var item = constraintParams[i];
                        // Only date attributes take the special path here; other types and an
                        // empty address fall through to the generic constraint.
                        if (item.SetterType == SetterType.DataAddress)
                        {
                            // we must determine the datatype in order to add a datetime constraint
                            if (item.DataAddress.IsNotNullOrEmpty())
                            {
                                // The dotted address is resolved against the filter's class, and
                                // the type of its last attribute decides the path.
                                var attribute = _dottedAddressProvider.CreateDottedAddress(session, filterEventObject.Class, item.DataAddress).GetLastAttribute();
                                if (attribute != null && attribute.Type == AttributeType.Date)
                                {
                                    filterEventObject.AddDateConstraint(item.DataAddress, item.Operator, item.ConstraintValue, item.Connector, item.Grouping);
                                    isAddConstraintExecuted = true;
                                }
                            }
                        }
                        else if (item.SetterType == SetterType.Variable)
                        {
                            object value = null;
                            // For Variable setters, ConstraintValue is the property bag key rather
                            // than the value.
                            if (propertyBag.TryGetValue(item.ConstraintValue, out value))
                            {
                                // An array is passed whole and without grouping flags, while any
                                // other value is passed as its string form along with grouping.
                                if (value is Array)
                                {
                                    //For 'ListOfValueContains' & 'In list of valuess' both of which are Array case scenarios
                                    Array arrayValue = value as Array;
                                    filterEventObject.AddConstraint(item.DataAddress, item.Operator, arrayValue, item.Connector);
                                    isAddConstraintExecuted = true;
                                }
                                else
                                {
                                    filterEventObject.AddConstraint(item.DataAddress, item.Operator, value.ToString(), item.Connector, item.Grouping);
                                    isAddConstraintExecuted = true;
                                }
                            }
                            else
                            {
                                // A missing key goes to the base class helper with that key name.
                                WorkViewExecutionServiceBase<Configuration, IWorkItem>.ThrowPropertyNotFoundError(item.ConstraintValue);
                            }
                        }
                        // Builds the constraint from the configured fields as they stand, using
                        // ConstraintValue literally as the attribute value.
                        if (!isAddConstraintExecuted)
                        {
                            var constraint = _filterService.CreateFilterConstraintInstance(session.DataSourceName, filterEventObject.Filter.ID, item.DataAddress);
                            constraint.FilterID = filterEventObject.Filter.ID;
                            constraint.DataAddress = item.DataAddress;
                            constraint.Operator = item.Operator;
                            constraint.AttributeValue = item.ConstraintValue;
                            constraint.ConnectorFlags = item.Connector;
                            constraint.GroupingFlags = item.Grouping;
                            filterEventObject.AddConstraint(constraint);
                        }

                        // Read after the constraint is added, so the index points at the
                        // constraint added for the first parameter.
                        if (i == 0)
                        {
                            // The first-constraint index is based on the last added-constraint index of the event object minus one.
                            firstConstraint = filterEventObject.Constraints.Count - 1;
                        }

                        if (i == constraintParams.Count - 1)
                        {
                            // The last-constraint index is based on the last added-constraint index of the event object minus one.
                            lastConstraint = filterEventObject.Constraints.Count - 1;
                        }
                    }

                    /* If there's more than one, then we can add parenthesis to group them together to make it look nice in the UI.
                       But if the first constraint is the last constraint then we don't need to add parenthesis because there's nothing to group.
                    */
                    if (constraintParams.Count > 0 && firstConstraint != lastConstraint)
                    {
                        // With first 2 and last 4, '(' goes on constraint 2 and ')' on constraint
                        // 4; a single parameter gives equal indexes and no parentheses.
                        filterEventObject.Constraints[firstConstraint].AddLeftParenthesis();
                        filterEventObject.Constraints[lastConstraint].AddRightParenthesis();
                    }
                }

                var sorters = configuration.SortParameters;
                if (sorters != null && sorters.Count > 0)
                {
                    foreach (var item in sorters)
                    {
                        // Ascending is the default, and only the Descending option switches to the
                        // newest-first, descending sort type.
                        var sortType = Meldanix.WorkView.SortType.DateTimeOldestFirstStringAscNumberAsc;

                        if (item.SortType == SortInfo.SortTypeOptions.Descending)
                        {
                            sortType = Meldanix.WorkView.SortType.DateTimeNewestFirstStringDescNumberDesc;
                        }

                        // Sorts are appended in configuration order after any sorts already on the
                        // query.
                        filterEventObject.AddSort(item.DataAddress, sortType);
                    }
                }

                // If we got here, everything is awesome.
                return ExecutionResult.True;
            }
            catch (Exception e)
            {
                // Every exception, including one raised inside the constraint loop, is handed to
                // the base handler, and its result is returned.
                return HandleExecutionException("SetFilterOptions execution failed", queue, args, e, loggingHelper);
            }
        }
    }
}
