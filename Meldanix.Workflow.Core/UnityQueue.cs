using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using FenteLor;
using Meldanix.Workflow.Core.Events;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Core.WorkItemQuery;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.TaskExecution;
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Represents a Unity mode queue instance.
    /// </summary>
    internal class UnityQueue : Queue, IUnityQueue
    {
        private readonly IQueueFacade _queueFacade;
        private readonly IUnityQueueDataAccess _queueUnityDataAccess;
        private readonly ISessionCache _sessionCache;
        private readonly ITaskExecutionServiceInternal _taskExecutionService;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataSourceName">The datasource name this queue exists in.</param>
        /// <param name="dataObject">The database object this queue object should reference.</param>
        /// <param name="seqnum">The number of updates made to this object instance in the database since this process last performed an update.</param>
        /// <param name="queueFacade">Cached data in the database for this queue.</param>
        /// <param name="queueUnityDataAccess">Queue data access object for perfornming queue work. The encapsulated data access 
        /// performs the actual work of managing and retrieving queue data from the underlying database.</param>
        /// <param name="sessionCache">Small commonly used objects associated with the session.</param>
        /// <param name="taskExecutionService">Executes tasks from task templates.</param>
        public UnityQueue(
            string dataSourceName,
            lcstate dataObject,
            long seqnum,
            IQueueFacade queueFacade,
            IUnityQueueDataAccess queueUnityDataAccess,
            ISessionCache sessionCache,
            ITaskExecutionServiceInternal taskExecutionService)
            : base(dataSourceName, dataObject, seqnum, queueFacade)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dataObject, "dataObject");
            // seqnum is deliberately left unchecked, so any value, including zero or a negative
            // one, is accepted.
            Guard.DoNotVerify(seqnum);
            Guard.VerifyArgumentNotNull(queueFacade, "queueFacade");
            Guard.VerifyArgumentNotNull(queueUnityDataAccess, "queueUnityDataAccess");
            Guard.VerifyArgumentNotNull(sessionCache, "sessionCache");
            Guard.VerifyArgumentNotNull(taskExecutionService, nameof(taskExecutionService));

            _queueFacade = queueFacade;
            _queueUnityDataAccess = queueUnityDataAccess;
            _sessionCache = sessionCache;
            _taskExecutionService = taskExecutionService;
        }

        /// <summary>
        /// Unity queues read their main table metadata from the unity workflow table set.
        /// </summary>
        public override Meldanix.Workflow.WorkItemQuery.TableInfo.WorkflowMainTableInfo MainTableInfo
        {
            [ExcludeFromCodeCoverage]
            get { return WorkflowTablesQuery.UnityWorkflowTablesQueryMeta.MainTableInfo; }
        }

        /// <summary>
        /// Searches for the Load Balance assignments for a WorkItem's Queue.
        /// </summary>
        /// <param name="session">The connection to the datastore.</param>
        /// <param name="workItem">The WorkItem to find.</param>
        /// <returns>List of assignment IDs assigned to the <see cref="WorkItem"/>.</returns>
        protected override IEnumerable<long> GetAssignmentIDsInternal(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            IEnumerable<IWorkItemLoadBalanceAssignment> loadBalanceAssignments
                = UnityWorkItem.GetQueueAssignments(session, workItem, this);
            IEnumerable<long> assignmentIDs = Enumerable.Empty<long>();
            // An empty sequence is returned when there are no assignments. The result is deferred,
            // so it is evaluated when the caller enumerates it.
            if (loadBalanceAssignments != null
                && loadBalanceAssignments.HasItems())
            {
                // try load balance assignments for this work item
                assignmentIDs = loadBalanceAssignments.Select(
                    c => c.AssignmentID);
            }

            return assignmentIDs;
        }

        /// <summary>
        /// Searches for the Load Balance assignments for a WorkItem's Queue.
        /// </summary>
        /// <param name="session">The connection to the datastore.</param>
        /// <param name="workItem">The WorkItem to find.</param>
        /// <returns>List of assignees of assigned to the <see cref="WorkItem"/>.</returns>
        protected override List<string> GetAssignmentNamesInternal(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            var assignments = new List<string>();
            IEnumerable<IWorkItemLoadBalanceAssignment> loadBalanceAssignments = UnityWorkItem
                .GetQueueAssignments(session, workItem, this).Where(c => c.AssignmentType == this.LoadBalanceMemberType);
            if (loadBalanceAssignments != null && loadBalanceAssignments.HasItems())
            {
                // try load balance assignments for this work item
                foreach (IWorkItemLoadBalanceAssignment loadBalanceAssignment in loadBalanceAssignments)
                {
                    switch (loadBalanceAssignment.AssignmentType)
                    {
                        case LoadBalanceMemberType.User:
                            IUserInfo userInfo = LoadBalanceConfiguration.GetLoadBalancedMemberUsers(session).Find(loadBalanceAssignment.AssignmentID);
                            if (userInfo != null)
                            {
                                assignments.Add(userInfo.DisplayName);
                            }

                            break;
                        case LoadBalanceMemberType.UserGroup:
                            IUserGroupInfo userGroupInfo = LoadBalanceConfiguration.GetLoadBalancedMemberUserGroups(session).Find(loadBalanceAssignment.AssignmentID);
                            if (userGroupInfo != null)
                            {
                                assignments.Add(userGroupInfo.Name);
                            }

                            break;
                        case LoadBalanceMemberType.Role:
                            IRole roleInfo = LoadBalanceConfiguration.GetLoadBalancedMemberRoles(session).Find(loadBalanceAssignment.AssignmentID);
                            if (roleInfo != null)
                            {
                                assignments.Add(roleInfo.Name);
                            }

                            break;
                    }
                }
            }

            return assignments;
        }

        /// <summary>
        /// Get the users who are assignees for the work item.
        /// </summary>
        /// <param name="session">Session for querying data.</param>
        /// <param name="workItem">WorkItem to find</param>
        /// <returns>List of users assigned to the work item.</returns>
        public override ICoreObjectList<IUserInfo> GetUsersAssignedToWorkItem(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            CoreObjectList<IUserInfo> assignedUsers = new CoreObjectList<IUserInfo>();
            var loadBalanceAssignments = UnityWorkItem
                .GetQueueAssignments(session, workItem, this);

            if (loadBalanceAssignments != null
                && loadBalanceAssignments.HasItems())
            {
                ICoreObjectList<IUserInfo> queueUsers = LoadBalanceConfiguration.GetLoadBalancedMemberUsers(session);
                // With no configured member users the result is empty even if user assignments
                // exist. Ids not found add null entries, because Find results are added
                // unfiltered.
                if (queueUsers != null && queueUsers.HasItems())
                {
                    var userInfoList = loadBalanceAssignments.Where(c => c.AssignmentType == LoadBalanceMemberType.User).Select(c => queueUsers.Find(c.AssignmentID));
                    assignedUsers.AddRange(userInfoList);
                }
            }

            return assignedUsers;
        }

        /// <summary>
        /// Get the user group info objects who are assignees for the work item.
        /// </summary>
        /// <param name="session">Session for querying data.</param>
        /// <param name="content">WorkItem to find.</param>
        /// <returns>List of user groups assigned to the content item.</returns>
        public override ICoreObjectList<IUserGroupInfo> GetUserGroupsAssignedToWorkItem(ISession session, IWorkItem content)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(content, nameof(content));

            CoreObjectList<IUserGroupInfo> assignedUsers = new CoreObjectList<IUserGroupInfo>();
            var loadBalanceAssignments = UnityWorkItem
                .GetQueueAssignments(session, content, this);

            if (loadBalanceAssignments != null && loadBalanceAssignments.HasItems())
            {
                // try load balance assignments for this work item
                var userInfoList = loadBalanceAssignments.Where(c => c.AssignmentType == LoadBalanceMemberType.UserGroup)
                    .Select(c => LoadBalanceConfiguration.GetLoadBalancedMemberUserGroups(session).Find(c.AssignmentID));
                assignedUsers.AddRange(userInfoList);
            }

            return assignedUsers;
        }

        /// <summary>
        /// Get the Meldanix.IRole objects assigned to the work item
        /// </summary>
        /// <param name="session">Session for querying data.</param>
        /// <param name="workItem">WorkItem to find.</param>
        /// <returns>List of roles assigned to the content item.</returns>
        public override ICoreObjectList<IRole> GetRolesAssignedToWorkItem(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            CoreObjectList<IRole> roles = new CoreObjectList<IRole>();
            var loadBalanceAssignments = UnityWorkItem
                .GetQueueAssignments(session, workItem, this);

            if (loadBalanceAssignments != null && loadBalanceAssignments.HasItems())
            {
                // try load balance assignments for this work item
                var roleList = loadBalanceAssignments.Where(c => c.AssignmentType == LoadBalanceMemberType.Role)
                    .Select(c => LoadBalanceConfiguration.GetLoadBalancedMemberRoles(session).Find(c.AssignmentID));
                roles.AddRange(roleList);
            }

            return roles;
        }

        /// <summary>
        /// Checks to see if WorkItem is load balanced to assignee
        /// </summary>
        /// <param name="session">The connection to the datastore.</param>
        /// <param name="workItem">WorkItem to check for.</param>
        /// <param name="assigneeID">assignee id to check, -USERID/-USERGROUPID/ROLEID will check to see if item is
        /// load balanced to user, usergroup (that user belongs to), or role (that user belongs to)
        /// 0 will check to see if item is load balanced to all queue assignees
        /// > 0 will check to see if item is load balanced to that assigneeid
        /// </param>
        /// <returns>boolean true if item is already load balanced.</returns>
        public override bool IsWorkItemLoadBalancedToUserOrGroupOrRole(ISession session, IWorkItem workItem, long assigneeID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(assigneeID);

            bool isLoadBalanced = false;
            var assignments = UnityWorkItem.GetQueueAssignments(session, workItem, this);
            // assigneeID follows the sign convention in the summary. Zero checks for any
            // assignment, a negative value checks the session user through this queue's member
            // type, and a positive value is an exact id match.
            if (assigneeID == 0)
            {
                // check to see if work item has any assignees
                isLoadBalanced = assignments.HasItems();
            }
            else if (assigneeID < 0)
            {
                // For a negative assigneeID the value itself is never used. Only session.UserID is
                // compared, directly for user queues and through group or role membership
                // otherwise.
                switch (LoadBalanceMemberType)
                {
                    case LoadBalanceMemberType.User:
                        isLoadBalanced = assignments.Where(c => c.AssignmentID == session.UserID).HasItems();
                        break;
                    case LoadBalanceMemberType.UserGroup:
                        foreach (IWorkItemLoadBalanceAssignment assignment in assignments)
                        {
                            ICoreObjectList<IUserInfo> usersForGroups = _queueFacade.CachedUserInfoProvider.GetUserInfoByUserGroup(session, assignment.AssignmentID);
                            if (usersForGroups.Find(session.UserID) != null)
                            {
                                isLoadBalanced = true;
                                break;
                            }
                        }

                        break;
                    case LoadBalanceMemberType.Role:
                        foreach (IWorkItemLoadBalanceAssignment assignment in assignments)
                        {
                            IRole role = _queueFacade.RoleProvider.GetRole(session.DataSourceName, assignment.AssignmentID);
                            // GetRole is not null checked, so an assignment for a role that no
                            // longer exists throws here.
                            if (role.GetUsersInfo().Find(session.UserID) != null)
                            {
                                isLoadBalanced = true;
                                break;
                            }
                        }

                        break;
                }
            }
            else
            {
                // check to see if work item has assigneeid
                isLoadBalanced = assignments.Where(c => c.AssignmentID == assigneeID).HasItems();
            }

            return isLoadBalanced;
        }

        /// <summary>
        /// Removes assignments of this queue for the given WorkItem
        /// </summary>
        /// <param name="session">The connection to the datastore.</param>
        /// <param name="workItem">WorkItem to check for.</param>
        /// <param name="assigneeid">assignee id to remove.</param>
        /// <returns>boolean true if assignments were removed.</returns>
        public override bool RemoveWorkItemRulesBasedLoadBalancingAssignment(
            ISession session,
            IWorkItem workItem,
            long assigneeid)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.DoNotVerify(assigneeid);

            bool assignmentsRemoved = false;
            // Only positive ids are removed; zero or negative returns false and does nothing,
            // including no keyword deletion.
            if (assigneeid > 0)
            {
                assignmentsRemoved = UnityWorkItem.RemoveSpecificQueueAssignment(
                    session,
                    workItem,
                    this,
                    assigneeid,
                    LoadBalanceMemberType) > 0;

                if (assignmentsRemoved)
                {
                    LogLoadBalancingAssignment(session, workItem, LoadBalancingOperations.RemoveAssignment, null, new[] { assigneeid });
                }
                    

                // The assignee keyword is deleted even when no assignment row was removed, so the
                // keyword is cleared either way.
                DeleteLoadBalancedAssigneeKeyword(session, workItem, assigneeid, false, true);
            }

            return assignmentsRemoved;
        }

        /// <summary>
        /// Remove all assignments for load balancing.
        /// </summary>
        /// <param name="session">Session for querying data.</param>
        /// <param name="workItem">WorkItem to remove.</param>
        /// <param name="forceremove">Whether or not to force remove the item. Some LoadBalance
        /// modes can only be removed manually or by conditions defined in the rules.</param>
        /// <returns>boolean true if any values were removed. False if nothing got removed.</returns>
        public override bool RemoveAllWorkItemRulesBasedLoadBalancingAssignments(ISession session, IWorkItem workItem, bool forceremove)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            bool isLoadBalanceModeRemove = false;
            if (IsLoadBalanced)
            {
                // Keyword group value balanced assignments are removed only when forced. Every
                // other load balance type is always removed, and true is returned whenever the
                // removal path ran, even if no rows were deleted.
                if (forceremove
                    || LoadBalanceType != LoadBalanceType.AutomaticKeywordGroupValue)
                {
                    if (UnityWorkItem.RemoveQueueAssignments(session, workItem, this) > 0)
                    {
                        LogLoadBalancingAssignment(session, workItem, LoadBalancingOperations.RemoveAllAssignments, null, null);
                    }
                        
                    // The keyword is only cleared for the keyword group value type; an assignee of
                    // 0 with the first flag set covers all assignees.
                    if (forceremove && LoadBalanceType == LoadBalanceType.AutomaticKeywordGroupValue)
                    {
                        DeleteLoadBalancedAssigneeKeyword(session, workItem, 0, true, true);
                    }

                    isLoadBalanceModeRemove = true;
                }
            }

            return isLoadBalanceModeRemove;
        }

        /// <summary>
        /// Adds list of userid, user group id, roleid's to the work item for load balancing.
        /// </summary>
        /// <param name="session">The connection to the datastore.</param>
        /// <param name="workItem">WorkItem to remove.</param>
        /// <param name="assignmentIDs">AssignmeneIDs to assign to the work item.</param>
        public override void SetRuleBasedLoadBalancingAssignments(ISession session, IWorkItem workItem, IEnumerable<long> assignmentIDs)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.VerifyArgumentNotNull(assignmentIDs, "assignmentIDs");
            var currentAssignments = UnityWorkItem.GetQueueAssignments(session, workItem, this);
            var addedAssignment = new List<long>();
            bool keywordAdded = false;
            // Ids that AddAssignment rejects, such as ones already assigned, produce no keyword,
            // event or log entry. Each accepted id raises its own assignment changed event.
            foreach (long assignmentId in assignmentIDs)
            {
                if (UnityWorkItem.AddAssignment(session, workItem, this, assignmentId))
                {
                    addedAssignment.Add(assignmentId);
                    if (InsertLoadBalancedAssigneeKeyword(session, workItem, assignmentId, false))
                    {
                        keywordAdded = true;
                    }

                    AssignmentChangedEvent changeEvent = new AssignmentChangedEvent(session, workItem, this, assignmentId);
                    WorkflowEvent.ExecuteQueueEvent(session, workItem, new TaskExecutorSettings(), this, (QueueWorkflowEventCategory)changeEvent.WorkflowEventCategory, changeEvent.Callback);
                }
            }

            if (addedAssignment.Count > 0)
            {
                LogLoadBalancingAssignment(session, workItem, LoadBalancingOperations.AddAssignment, addedAssignment, null);
            }

            // Metadata is stored once after the loop and only when some keyword was inserted,
            // which avoids one write per assignment.
            if (keywordAdded)
            {
                workItem.StoreMetadata(StoreMetadataValidationOptions.None);
            }
        }

        public override IQueueQueryStrategy CreateQueueQueryStrategy(ISession session, QueueQuerySettings settings)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(settings, "settings");

            return new UnityQueueQueryStrategy(session, settings, this);
        }

        public override IQueueQueryStrategy CreateQueueQueryStrategy(ISession session, QueueQuerySettings settings, IEnumerable<long> queueIds)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(settings, "settings");
            Guard.VerifyArgumentNotNull(queueIds, "queueIds");

            return new UnityQueueQueryStrategy(session, settings, this, queueIds);
        }

        protected override bool TryGetAllIndividualUsersAssignedToWorkItemOverride(
            IWorkItem workItem,
            out ICoreObjectList<IUserInfo> users)
        {
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            users = null;
            // users stays null for any member type without a branch, which makes the method return
            // false so the caller can fall back.
            switch (LoadBalanceMemberType)
            {
                case LoadBalanceMemberType.User:
                    users = _queueUnityDataAccess.GetUsersAssignedToItemInLoadBalancedUnityQueueByUser(
                        DataSourceName,
                        ID,
                        workItem.ID,
                        workItem.ClassID,
                        workItem.WorkItemType);
                    break;
                case LoadBalanceMemberType.UserGroup:
                    users = _queueUnityDataAccess.GetUsersAssignedToItemInLoadBalancedUnityQueueByUserGroup(
                        DataSourceName,
                        ID,
                        workItem.ID,
                        workItem.ClassID,
                        workItem.WorkItemType);
                    break;
                case LoadBalanceMemberType.Role:
                    users = _queueUnityDataAccess.GetUsersAssignedToItemInLoadBalancedUnityQueueByRole(
                        DataSourceName,
                        ID,
                        workItem.ID,
                        workItem.ClassID,
                        workItem.WorkItemType);
                    break;
            }

            return users != null;
        }

        public override IWorkItemInQueue GetWorkItem(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace(session);

            IUnityWorkItem uic = null;

            // See if there is a WorkItemContainer corresponding to the ID
            WorkItemContainer workItemContainer = WorkItemContainer.Find(session, workItem);
            // The first time an item reaches workflow, its container is saved before its existing
            // lifecycle entries are attached. Those entries, if any, give the entry for this
            // queue's lifecycle.
            if (workItemContainer == null)
            {
                workItemContainer = new WorkItemContainer(session, workItem);
                workItemContainer.Save(true, false);

                var lifecyclesForItem = UnityWorkItem.Find(session, workItem);

                if (lifecyclesForItem != null && lifecyclesForItem.HasItems())
                {
                    ((CoreObjectList<UnityWorkItem>)workItemContainer.WorkItemInLifecycleCollection).AddRange(lifecyclesForItem);
                    trace.Write(WorkflowTraceLevel.Verbose, "No WorkItemContainer for Item {0} (currently in workflow)", workItem.IdentificationStringShort);
                    uic = lifecyclesForItem.Where(o => o.LifeCycleID == LifeCycleID).FirstOrDefault();

                }
                else
                {
                    // Object doesn't currently exist in the system, will still need to create a 
                    // UnityItemContainer and UnityWorkItem for it
                    trace.Write("Item {0} is not currently in workflow", workItem.IdentificationStringShort);
                }
            }
            else
            {
                trace.Write("Item {0} is currently in workflow",workItem.IdentificationStringShort);
                uic = workItemContainer.GetWorkItemInLifecycle(this.LifeCycleID);
            }

            // Find the UnityItemContainer with lefecycleId = queue.lifecycleguid
            var lifecycleId = this.LifeCycleID;

            // No entry for this lifecycle yet, so one is created and added to the container's
            // collection, which keeps the container holding every lifecycle the item is in.
            if (uic == null)
            {
                trace.Write("Item {0} is not currently in Lifecycle {1}", workItem.IdentificationStringShort, lifecycleId);

                // It doesn't yet exist for this queue/lifecycle, create it.
                uic = new UnityWorkItem(session, this, workItemContainer);
                ((CoreObjectList<UnityWorkItem>)workItemContainer.WorkItemInLifecycleCollection).Add((UnityWorkItem)uic);
            }
            else
            {
                trace.Write("Item {0} Lifecycle {1} Old Queue {2}",workItem.IdentificationStringShort, uic.LifeCycleID, uic.QueueID);

                // Refresh the queue on the UnityWorkItem because the old value still
                // exists if the object has been moved between two queues that use the
                // same lifecycle.
                uic.Queue = this;
            }

            trace.Write("Item {0} Lifecycle {1} New Queue {2}",workItem.IdentificationStringShort, uic.LifeCycleID, uic.QueueID);

            return uic;
        }

        public override IReadOnlyDictionary<long, IEnumerable<IWorkItem>> GetRelatedWorkItems(
            ISession session,
            IWorkItem primaryItem,
            IDocumentQuery documentquery,
            IEnumerable<long> portfolioRelationIds,
            bool applyTemplate)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(primaryItem, "primaryItem");
            Guard.VerifyArgumentNotNull(documentquery, "documentquery");
            Guard.DoNotVerify(portfolioRelationIds);

            var portfolioType = GetRelatedItemPortfolioType(session);
            // A folder template is looked up only when the caller asks for one and a related item
            // portfolio type exists; otherwise null is passed on.
            var folderTemplate = applyTemplate && portfolioType != null ? GetRelatedDocumentFolderTemplate(session) : null;

            return GetRelatedWorkItems(session, primaryItem, documentquery, portfolioType, portfolioRelationIds, folderTemplate);
        }

        public override IReadOnlyDictionary<long, IEnumerable<IWorkItem>> GetRelatedWorkItems(
            ISession sessionIn,
            IWorkItem primaryItem,
            bool createSecureQueryIfRelationByDocType,
            IEnumerable<long> portfolioRelationIds,
            bool applyTemplate)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(primaryItem, "primaryItem");
            Guard.DoNotVerify(portfolioRelationIds);

            var portfolioType = GetRelatedItemPortfolioType(sessionIn);
            var folderTemplate = applyTemplate && portfolioType != null ? GetRelatedDocumentFolderTemplate(sessionIn) : null;

            bool canNotSearchByDocType = false;
            // portfolioRelationIds is not guarded, so a null sequence throws here. Every relation
            // is checked without stopping early, and ids that do not resolve to a relation are
            // skipped.
            foreach (long portfolioRelationId in portfolioRelationIds)
            {
                var relation = PortfolioRelation.FromID(sessionIn.DataSourceName, portfolioRelationId);
                if (relation != null && relation.RelationType == PortfolioRelationType.DocumentTypeBased)
                {
                    canNotSearchByDocType = true;
                }
            }

            // The cast assumes every session passed here is the concrete core session type; any
            // other ISession implementation throws InvalidCastException before a query is built.
            var extendedSession = (Meldanix.Core.Session)sessionIn;
            IDocumentQuery documentQuery;
            // A secure query is built only when the caller asks for one and none of the relations
            // is document type based.
            if (createSecureQueryIfRelationByDocType && !canNotSearchByDocType)
            {
                documentQuery = new Meldanix.Core.DocumentQuery(extendedSession);
            }
            else
            {
                // Security checks are overridden only while the query object is constructed, so
                // the query is created without the caller's document security. This path is taken
                // when the caller did not ask for a secure query or any relation is document type
                // based.
                using (extendedSession.Security.OverrideDocumentQuerySecurityChecks())
                {
                    documentQuery = new Meldanix.Core.DocumentQuery(extendedSession);
                }
            }

            return GetRelatedWorkItems(sessionIn, primaryItem, documentQuery, portfolioRelationIds, applyTemplate);
        }

        public override IReadOnlyDictionary<long, IEnumerable<IWorkItem>> GetRelatedWorkItems(
            ISession session,
            IWorkItem primaryItem,
            IDocumentQuery documentQuery,
            long portfolioTypeID,
            IEnumerable<long> portfolioRelationIds,
            IFolderTemplate folderTemplate)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(primaryItem, "primaryItem");
            Guard.VerifyArgumentNotNull(documentQuery, "documentQuery");
            Guard.DoNotVerify(portfolioTypeID);
            Guard.DoNotVerify(portfolioRelationIds);
            Guard.DoNotVerify(folderTemplate);

            IPortfolioType portfolioType = null;
            // A portfolioTypeID of zero or less means no portfolio type, and null is passed on. An
            // id not found among the data source's portfolio types also gives null from Find.
            if (portfolioTypeID > 0)
            {
                portfolioType = _queueFacade.PortfolioTypeProvider
                    .GetPortfolioTypes(session.DataSourceName)
                    .Find(portfolioTypeID);
            }

            return GetRelatedWorkItems(session, primaryItem, documentQuery, portfolioType, portfolioRelationIds, folderTemplate);
        }

        /// <summary>
        /// Performs the reassign of the work item in WorkItemTable.
        /// </summary>
        /// <param name="session">The connection to the datastore.</param>
        /// <param name="workItem">WorkItem to reassign.</param>
        /// <param name="existingID">ExistingID.</param>
        /// <param name="newID">NewID.</param>
        /// <param name="reassignType">ReassignType.</param>
        protected override void ReassignWorkItemInternal(ISession session, IWorkItem workItem, long existingID, long newID, ReassignType reassignType)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.DoNotVerify(existingID);
            Guard.DoNotVerify(newID);

            IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace(session);

            // Reassigning makes no sense when assignment comes from matching a keyword to a user
            // name, so this mode is rejected before any lookup.
            if (this.LoadBalanceType == LoadBalanceType.AutomaticMatchKeywordUserName)
            {
                throw new InvalidOperationException(
                    String.Format("LoadBalanceManager.ReassignWorkItem is invalid for match KW to User Name Queue {0}", this));
            }

            IUnityWorkItem workItemInQueue = UnityWorkItem.Find(session, workItem, this);
            // A missing item is only traced at error level and not thrown, so callers receive no
            // failure signal.
            if (workItemInQueue == null)
            {
                trace.Write(
                    WorkflowTraceLevel.Error,
                    String.Format("Work item {0} does not exist in queue {1}",
                                  workItem.IdentificationStringShort, this));
            }
            else
            {
                trace.Write(String.Format("Reassigning work item {0} in queue {1}",
                                          workItem.IdentificationStringShort, this));
                workItemInQueue.Reassign(existingID, newID, reassignType);
            }
        }

        /// <summary>
        /// Evaluates the item against rules and sends it off into Load Balancing based on those rules.
        /// </summary>
        /// <param name="session">Session for querying data.</param>
        /// <param name="workItem">WorkItem to check against.</param>
        /// <param name="allowedSuspendedTaskTypes">List of SuspendedTaskTypes that will be able to execute.
        /// Leave empty to run everything.</param>
        /// <returns>The result of running the Task Executors.</returns>
        protected override TaskExecutionResult RebalanceWorkItemInternal(
            ISession session,
            IWorkItem workItem,
            IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(allowedSuspendedTaskTypes);

            IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace(session);

            IUnityWorkItem inQueue = UnityWorkItem.Find(session, workItem, this);
            // An item not in this queue is traced and reported as no tasks run, without an
            // exception.
            if (inQueue == null)
            {
                trace.Write(
                    WorkflowTraceLevel.Error,
                    String.Format("Work item {0} does not exist in queue {1}",
                        workItem.IdentificationStringShort,
                        this));
                return TaskExecutionResult.None;
            }

            trace.Write(String.Format("Rebalancing work item {0} in queue {1}",
                                     workItem.IdentificationStringShort, this));

            // Built-in balancing runs first; the rules based task list runs only when this queue
            // defines one.
            inQueue.LoadBalance(false);

            if (HasRulesBasedLoadBalancingTaskList)
            {
                return _taskExecutionService.ExecuteLoadBalancingWork(session,
                                        workItem.AsEnumerable(),
                                        this,
                                        new TaskExecutionSettings
                                        {
                                            AllowedSuspendedTaskTypes = allowedSuspendedTaskTypes
                                        });
            }

            return TaskExecutionResult.None;
        }

        public IPortfolioType GetRelatedItemPortfolioType(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            IPortfolioType portfoliotype = null;

            IRelatedItemsDisplayInfo relatedItemsDisplayInfo = _sessionCache.GetRelatedItemsDisplayInfo(session);
            // The related items display info is cached per session. It is cleared when it was
            // filled for a different queue, so one queue's related items key is never applied to
            // another queue.
            if (relatedItemsDisplayInfo.QueueID != this.ID)
            {
                relatedItemsDisplayInfo.Reset();
            }

            // A key cached on the session takes precedence over the queue's own RelatedItemsKeyID.
            // Zero or negative means not set, and when both are unset no portfolio type is
            // returned.
            long relatedItemsKeyID = relatedItemsDisplayInfo.RelatedItemsKeyID > 0
                ? relatedItemsDisplayInfo.RelatedItemsKeyID
                : RelatedItemsKeyID;
            if (relatedItemsKeyID > 0)
            {
                portfoliotype = _queueFacade.PortfolioTypeProvider
                    .GetPortfolioTypes(session.DataSourceName)
                    .Find(relatedItemsKeyID);
            }

            return portfoliotype;
        }
    }
}
