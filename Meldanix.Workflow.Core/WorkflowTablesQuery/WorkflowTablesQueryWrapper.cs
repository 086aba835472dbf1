using System;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Core.WorkItemQuery;
using Meldanix.Workflow.Core.WorkItemQuery.QueryElements;
using Meldanix.Workflow.Core.WorkItemQuery.QueryElements.WAM;
using Meldanix.Workflow.Core.WorkItemQuery.QueryElements.LoadBalancing;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.WorkflowTablesQuery
{
    /// <summary>
    /// Gets WorkItems
    /// </summary>
    public class WorkflowTablesQueryWrapper : ISortableQuery, ICloneable
    {
        #region Fields

        private readonly IQueueQueryStrategyInternal _queueQueryStrategy;
        /// <summary>
        /// Every public member of this class delegates to this query, which is built once in
        /// Initialize and never replaced.
        /// </summary>
        private Meldanix.Core.WorkflowTablesQuery _workflowQuery;
        private CustomQueryElementBase _standardQueueQueryElement;
        private CustomQueryElementBase _loadBalancedQueueQueryElement;
        private CustomQueryElementBase _assignedToQueueQueryElement;
        private InstitutionQueueQueryElement _institutionQueueQueryElement;
        private TimeInQueueQueryElement _timeInQueueQueryElement;
        private ApprovalQueueQueryElementBase _approvalQueueQueryElement;
        /// <summary>
        /// This flag makes InitializeQueryState run its work only on the first call. Later calls do
        /// nothing, even when they pass a different query state.
        /// </summary>
        private bool _initializedState;

        #endregion

        #region Constructors

        /// <summary>Create a new instance of WorkflowTablesQueryWrapper</summary>
        /// <param name="session">The session on which to a workflow query will execute</param>
        /// <param name="strategy">The strategy to be used in generating the workflow query</param>
        internal WorkflowTablesQueryWrapper(Meldanix.ISession session, IQueueQueryStrategyInternal strategy)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(strategy, "strategy");

            _queueQueryStrategy = strategy;

            Initialize(session);
        }

        #endregion Constructors

        #region Properties
        /// <summary>Set to true to use the select distinct option.</summary>
        public bool Distinct
        {
            get
            {
                return _workflowQuery.Distinct;
            }
        }

        #endregion 

        #region Methods

        /// <summary>
        /// The order of steps matters. The list type and assignee are normalised first because the
        /// later branches read them, and the query elements are only attached after that.
        /// </summary>
        private void Initialize(Meldanix.ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            _workflowQuery =
                new Meldanix.Core.WorkflowTablesQuery(session, new WorkflowTablesQueryState(_queueQueryStrategy));

            // We only allow a few options for suppress coverage
            // -We can always add this filter for super users
            // -Other users can only turn it off if they are in the 'default' or 'assigned to me'

            if (_queueQueryStrategy.Settings.ListType != QueueQueryListType.Coverage)
            {
                _queueQueryStrategy.Settings.AddCoverage = false;
            }
            else
            {
                // User ID 1 gets the unrestricted default list. Every other user is narrowed to
                // items assigned to them.
                if (session.User.ID == 1)
                {
                    _queueQueryStrategy.Settings.ListType = QueueQueryListType.Default;
                }
                else
                {
                    _queueQueryStrategy.Settings.ListType = QueueQueryListType.AssignedToMe;
                    _queueQueryStrategy.Settings.AssigneeID = session.User.ID;
                }
            }

            // An assigned-to-me list aimed at user ID 1 is widened to the default list. This
            // matches how that ID is handled in the coverage branch above.
            if (_queueQueryStrategy.Settings.ListType == QueueQueryListType.AssignedToMe &&
                _queueQueryStrategy.Settings.AssigneeID == 1)
            {
                _queueQueryStrategy.Settings.ListType = QueueQueryListType.Default;
            }

            // Create the standard workflow tables query element
            _standardQueueQueryElement = _queueQueryStrategy.CreateStandardQueryElement(session);
            _workflowQuery.PrimaryQueryElement = _standardQueueQueryElement;

            // Approval-tracking queues that limit items to the current approver get only the
            // approval element, with no load balancing. Work visualization queues get no load
            // balancing element at all.
            if (_queueQueryStrategy.Settings.ExtendedSettings.QueueVariety == QueueType.ApprovalTracking && !_queueQueryStrategy.Settings.ApprovalSettings.ShowAllApproversItems)
            {
                _approvalQueueQueryElement = _queueQueryStrategy.CreateApprovalQueryElement(session);
                _workflowQuery.AddQueryElement(_approvalQueueQueryElement);
            }
            else if (_queueQueryStrategy.Settings.ExtendedSettings.QueueVariety != QueueType.WorkVisualization)
            {

                // Three possible elements - RulesBased, LoadBalanced, and RulesBased + LoadBalanced
                _loadBalancedQueueQueryElement = _queueQueryStrategy.CreateLoadBalanceAndOwnershipQueryElement(session, _standardQueueQueryElement);

                if (_loadBalancedQueueQueryElement != null)
                {
                    _workflowQuery.AddQueryElement(_loadBalancedQueueQueryElement);

                    // Add assigned to if indicated and the queue allows it
                    if (_queueQueryStrategy.Settings.AddAssignedTo && _queueQueryStrategy.Settings.ListType == QueueQueryListType.Default &&
                        _queueQueryStrategy.LoadBalanceType != LoadBalanceType.Unity7 &&
                        _queueQueryStrategy.LoadBalanceType != LoadBalanceType.None)
                    {
                        _workflowQuery.AddDisplayAttribute(DisplayItemAttribute.AssignedTo);

                        _assignedToQueueQueryElement = _queueQueryStrategy.CreateAssignedToQueryElement(_standardQueueQueryElement, _loadBalancedQueueQueryElement);

                        _workflowQuery.AddQueryElement(_assignedToQueueQueryElement);
                    }
                }
            }

            // The institution filter is skipped for institutional super users, so they see items
            // from every institution.
            if (_queueQueryStrategy.Settings.AddInstitution && _queueQueryStrategy.Institutional && !((Meldanix.Core.Session)session).User.Settings.InstitutionalSuperUser)
            {
                _institutionQueueQueryElement = new InstitutionQueueQueryElement(session, _queueQueryStrategy);
                _workflowQuery.AddQueryElement(_institutionQueueQueryElement);
            }

            // Add sort by 'Owned' if required
            if (_queueQueryStrategy.AddInitialSortByOwnedStatus && !_queueQueryStrategy.Settings.CombinedView)
            {
                _workflowQuery.AddSortAttribute(DisplayItemAttribute.WorkItemLockStatus, DisplayItemOrder.Descending);
            }

            // Sort types not listed in this switch add no sort. The order defaults to descending
            // unless the strategy asks for ascending.
            if (_queueQueryStrategy.Settings.AddSort)
            {
                DisplayItemOrder order = _queueQueryStrategy.SortAscending ? DisplayItemOrder.Ascending : DisplayItemOrder.Descending;

                switch (_queueQueryStrategy.Settings.ExtendedSettings.SortType)
                {
                    case WorkItemSortType.CurrentStep:
                        _workflowQuery.AddSortAttribute(DisplayItemAttribute.ContentType, order);
                        break;
                    case WorkItemSortType.Priority:
                        _workflowQuery.AddSortAttribute(DisplayItemAttribute.WorkItemPriority, order);
                        break;
                    case WorkItemSortType.DocumentDescription:
                        _workflowQuery.AddSortAttribute(DisplayItemAttribute.DocLabel, order);
                        break;
                    case WorkItemSortType.Date :
                        _workflowQuery.AddSortAttribute(DisplayItemAttribute.WorkItemInCurrentStateSinceDate, order);
                        break;
                    case WorkItemSortType.ReceivedDate:
                        _workflowQuery.AddSortAttribute(DisplayItemAttribute.ReceivedDate, order);
                        break;
                }
            }

            // Matching keywords to user names, or any coverage type other than None, joins in rows
            // that can repeat a work item, so SELECT DISTINCT is used to collapse the duplicates.
            if (_queueQueryStrategy.LoadBalanceType == LoadBalanceType.MatchKWToUserName || _queueQueryStrategy.CoverageType != CoverageType.None)
            {

                // Distinct useful since workflow would be left joined to the other (ft/kw) results
                // and there could be many documents belonging to one workflow item
                _workflowQuery.Distinct = true;

            }

            // Add time in queue query element if user specified a date to exclude them from the result list
            if (_queueQueryStrategy.Settings.WorkItemsInQueueBeforeDateTime.HasValue)
            {
                AddTimeInQueue(_queueQueryStrategy.Settings.WorkItemsInQueueBeforeDateTime.Value);
            }
        }

        /// <summary>
        /// Generate the SQL SELECT statement for the query
        /// </summary>
        /// <returns>The compiled operation containing the SQL</returns>
        public CompiledOperation GenerateSQL(bool countonly)
        {
            return _workflowQuery.GenerateSQL(countonly);
        }
        /// <summary>
        /// Adds the workflow query elements and display items to the query state
        /// </summary>
        /// <param name="querystate">the query state object</param>
        public void InitializeQueryState(QueryState querystate)
        {
            // Validation is deferred on purpose. A null query state only throws on the first call,
            // and once the state has been initialized a null argument is ignored.
            Guard.DoNotVerify(querystate);

            if (!_initializedState)
            {
                Guard.VerifyArgumentNotNull(querystate, "querystate");

                if (_standardQueueQueryElement == null)
                {
                    throw new InvalidOperationException("Can't create standard Queue Query Element");
                }

                // When the type-specific table is joined, the standard element becomes a custom
                // element and the workflow element. Otherwise it takes the place of the primary
                // element.
                if (_queueQueryStrategy.Settings.JoinWorkItemTypeSpecificTable)
                {
                    querystate.CustomElements.Add(_standardQueueQueryElement);
                    querystate.WorkflowQueryElement = _standardQueueQueryElement;
                }
                else
                {
                    querystate.PrimaryElement = _standardQueueQueryElement;
                    
                }


                // If the query state already holds any load balancing element, neither this
                // element nor the assigned-to element is added. This keeps the load balancing sort
                // fields from appearing twice.
                if (_loadBalancedQueueQueryElement != null)
                {
                    bool existsLoad = false;

                    foreach (var item in querystate.CustomElements)
                    {
                        // If however we are sorting by load balancing fields, then make sure to only add the sorting fields once
                        if (item is RulesBasedQueueQueryElement || item is LoadBalancedQueueQueryElement ||
                            item is MatchKWToUserNameQueueQueryElement || item is UnityLoadBalancingQueueQueryElement ||
                            item is LoadBalanceAndOwnershipQueryElement)
                        {
                            existsLoad = true;
                            break;
                        }
                    }

                    if (!existsLoad)
                    {
                        querystate.CustomElements.Add(_loadBalancedQueueQueryElement);

                        if (_assignedToQueueQueryElement != null)
                        {
                            querystate.CustomElements.Add(_assignedToQueueQueryElement);
                        }
                    }
                }

                if (_approvalQueueQueryElement != null)
                {
                    querystate.CustomElements.Add(_approvalQueueQueryElement);
                }

                if (_workflowQuery.DisplayItems.HasItems())
                {
                    querystate.AddDisplayItemsRange( _workflowQuery.DisplayItems );
                }

                if (_institutionQueueQueryElement != null)
                {
                    querystate.CustomElements.Add(_institutionQueueQueryElement);
                }

                // The time-in-queue element is only set when a cutoff date was configured. Without
                // a cutoff, items are not filtered by how long they have been in the queue.
                if (_timeInQueueQueryElement != null)
                {
                    querystate.CustomElements.Add(_timeInQueueQueryElement);
                }

                _initializedState = true;
            }
        }

        /// <summary>
        /// Adds a query element to select items that have been in the queue since the datetime specified
        /// </summary>
        /// <param name="timeinqueue">Date time item must have been in the queue before</param>
        private void AddTimeInQueue(DateTime timeinqueue)
        {
            // Items are kept only if they entered the queue before the given date and time.
            _timeInQueueQueryElement = new TimeInQueueQueryElement(_queueQueryStrategy, timeinqueue);
            _workflowQuery.AddQueryElement(_timeInQueueQueryElement);
        }

        /// <summary>Add an attribute to display</summary>
        public bool AddDisplayAttribute(DisplayItemAttribute attribute)
        {
            return _workflowQuery.AddDisplayAttribute(attribute);
        }
        /// <summary>Add a query display item</summary>
        public bool AddDisplayItem(Meldanix.Core.QueryDisplayItem item)
        {
            Guard.DoNotVerify(item);
            return _workflowQuery.AddDisplayItem(item);
        }
        /// <summary>Add a display for a keyword attribute</summary>
        /// <param name="keyType"></param>
        public bool AddDisplayKeywordType(Meldanix.Common.Core.Keywords.KeywordType keyType)
        {
            Guard.DoNotVerify(keyType);
            return _workflowQuery.AddDisplayKeywordType(keyType);
        }
        /// <summary>Add a display for a keyword attribute by name</summary>
        /// <param name="name"></param>
        public bool AddDisplayKeywordType(string name)
        {
            Guard.DoNotVerify(name);
            return _workflowQuery.AddDisplayKeywordType(name);
        }
        /// <summary>Add a display for a keyword attribute by id</summary>
        /// <param name="id"></param>
        public bool AddDisplayKeywordType(long id)
        {
            Guard.DoNotVerify(id);
            return _workflowQuery.AddDisplayKeywordType(id);
        }
        /// <summary>Add a sort attribute</summary>
        /// <param name="attribute"></param>
        public bool AddSortAttribute(DisplayItemAttribute attribute)
        {
            return _workflowQuery.AddSortAttribute(attribute);
        }
        /// <summary>Add a sort attribute and order</summary>
        /// <param name="attribute"></param>
        public bool AddSortAttribute(DisplayItemAttribute attribute, DisplayItemOrder order)
        {
            return _workflowQuery.AddSortAttribute(attribute, order);
        }
        /// <summary>Add a sort keyword type</summary>
        public bool AddSortKeywordType(Meldanix.Common.Core.Keywords.KeywordType keyType)
        {
            Guard.DoNotVerify(keyType);
            return _workflowQuery.AddSortKeywordType(keyType);
        }
        /// <summary>Add a sort keyword type and order</summary>
        public bool AddSortKeywordType(Meldanix.Common.Core.Keywords.KeywordType keyType, DisplayItemOrder order)
        {
            Guard.DoNotVerify(keyType);
            return _workflowQuery.AddSortKeywordType(keyType, order);
        }
        /// <summary>Add a sort keyword type and order</summary>
        public bool AddSortKeywordType(string name, DisplayItemOrder order)
        {
            Guard.DoNotVerify(name);
            return _workflowQuery.AddSortKeywordType(name, order);
        }
        /// <summary>Add a sort keyword type</summary>
        public bool AddSortKeywordType(string name)
        {
            Guard.DoNotVerify(name);
            return _workflowQuery.AddSortKeywordType(name);
        }
        /// <summary>Add a sort keyword type and order</summary>
        public bool AddSortKeywordType(long id, DisplayItemOrder order)
        {
            Guard.DoNotVerify(id);
            return _workflowQuery.AddSortKeywordType(id, order);
        }
        /// <summary>Add a sort keyword type</summary>
        public bool AddSortKeywordType(long id)
        {
            Guard.DoNotVerify(id);
            return _workflowQuery.AddSortKeywordType(id);
        }
        /// <summary>Clear all currently defined display attributes</summary>
        public void ClearDisplay()
        {
            _workflowQuery.ClearDisplay();
        }
        /// <summary>Clear all currently defined sort attributes</summary>
        public void ClearSort()
        {
            _workflowQuery.ClearSort();
        }

        /// <summary>Clear all currently defined display and sort attributes</summary>
        public void ClearSortAndDisplay()
        {
            _workflowQuery.ClearSortAndDisplay();
        }

        /// <summary>List of display items for query</summary>
        public List<QueryDisplayItem> DisplayItems
        {
            get
            {
                return _workflowQuery.DisplayItems;
            }
        }

        /// <summary>
        /// Add a custom query element to the query.
        /// </summary>
        /// <param name="queryelement">the custom query element to add</param>
        public void AddQueryElement(CustomQueryElementBase queryelement)
        {
            Guard.VerifyArgumentNotNull(queryelement, "queryelement");

            _workflowQuery.AddQueryElement(queryelement);
        }

        /// <summary>Cloning is not supported</summary>
        public object Clone()
        {
            // Always throws, because the wrapper holds query state built for one session that
            // cannot be copied.
            throw new NotSupportedException();
        }
        #endregion
    }
}
