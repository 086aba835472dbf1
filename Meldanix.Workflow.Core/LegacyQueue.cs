/*
 * Keeps track of which users, user groups or roles each queued document is load-balanced to, and
 * only documents are accepted as work items. Rules-based queues store many assignment rows per
 * document. Other queues hold one assignee on the legacy work item, where 0 means none, and IDs
 * are turned into objects or names through the facade's cached providers. Changes run through
 * ReassignWorkItem, which dispatches by member type to per-member methods. Those methods check IDs
 * against the queue's configured members, edit rows or single-assignee fields, log, raise
 * AssignmentChangedEvent and keep assignee keywords current. Rebalancing clears assignments and
 * reruns the balancer, and related-document lookups, document queries and counts are built from
 * the session's folder-type settings and a LegacyQueueQueryStrategy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Providers;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.TaskExecution;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.TableInfo;
using Meldanix.Workflow.Core.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Core.RelatedDocuments;
using Meldanix.Workflow.Core.Portfolios;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Core.Events;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Workflow.Core.Trace;
using IDocument = Meldanix.IDocument;
using CoreUtils = Meldanix.Core.WorkflowServerUtils;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// A queue whose queued items are documents. Every work-item entry point rejects anything that
    /// is not an IDocument.
    /// </summary>
    internal class LegacyQueue : Queue, ILegacyQueue
    {
        /// <summary>
        /// Supplies the cached user and user-group info providers and the role provider. These turn
        /// stored assignee IDs into objects and names, and the same facade is handed to the base
        /// Queue constructor.
        /// </summary>
        private readonly IQueueFacade _queueFacade;
        /// <summary>
        /// Read side for assignments. It returns a list of stored assignee IDs for rules-based
        /// queues, or one ID for other queues, where 0 stands for no assignee.
        /// </summary>
        private readonly ILegacyWorkItemDataAccess _legacyWorkItemDataAccess;
        /// <summary>
        /// Creates the empty document query that the query-less GetRelatedDocuments overload uses
        /// as its filter.
        /// </summary>
        private readonly IDocumentQueryProvider _documentQueryProvider;
        /// <summary>
        /// Write side for assignments and legacy work items. It adds, removes and checks assignment
        /// rows, updates the work item, and lists the users assigned to a document for each member
        /// and balance type.
        /// </summary>
        private readonly ILegacyQueueDataAccess _legacyQueueDataAccess;
        /// <summary>
        /// Looks up folder types either per session or for a whole data source. The
        /// related-document methods use it to turn a related-items key ID into a folder type.
        /// </summary>
        private readonly IFolderTypeProvider _folderTypeProvider;
        /// <summary>
        /// Holds the per-session related-item display info that GetRelatedDocumentFolderType reads
        /// and may reset.
        /// </summary>
        private readonly ISessionCache _sessionCache;
        /// <summary>
        /// Runs the queue's load-balancing work task list at the end of RebalanceWorkItemInternal.
        /// </summary>
        private readonly ITaskExecutionServiceInternal _taskExecutionService;

        /// <summary>
        /// Points query code at the legacy workflow tables' main table, so strategies built for
        /// this queue read legacy rows.
        /// </summary>
        public override WorkflowMainTableInfo MainTableInfo => WorkflowTablesQuery.LegacyWorkflowTablesQueryMeta.MainTableInfo;

        public LegacyQueue(string dataSourceName,
            lcstate dataObject,
            long seqnum,
            IQueueFacade queueFacade,
            ILegacyWorkItemDataAccess legacyWorkItemDataAccess,
            ILegacyQueueDataAccess legacyQueueDataAccess,
            IFolderTypeProvider folderTypeProvider,
            ISessionCache sessionCache,
            IDocumentQueryProvider documentQueryProvider,
            ITaskExecutionServiceInternal taskExecutionService)
            : base(dataSourceName, dataObject, seqnum, queueFacade)
        {
            // The base Queue constructor has already run with these arguments when these checks
            // execute. Every service must be non-null, and the data source name must contain text.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dataObject, "dataObject");
            // seqnum is accepted as given, with no range check.
            Guard.DoNotVerify(seqnum);
            Guard.VerifyArgumentNotNull(queueFacade, "queueFacade");
            Guard.VerifyArgumentNotNull(legacyWorkItemDataAccess, "legacyWorkItemDataAccess");
            Guard.VerifyArgumentNotNull(legacyQueueDataAccess, "legacyQueueDataAccess");
            Guard.VerifyArgumentNotNull(folderTypeProvider, "folderTypeProvider");
            Guard.VerifyArgumentNotNull(sessionCache, "sessionCache");
            Guard.VerifyArgumentNotNull(documentQueryProvider, "documentQueryProvider");
            Guard.VerifyArgumentNotNull(taskExecutionService, "taskExecutionService");

            _queueFacade = queueFacade;
            _legacyWorkItemDataAccess = legacyWorkItemDataAccess;
            _legacyQueueDataAccess = legacyQueueDataAccess;
            _folderTypeProvider = folderTypeProvider;
            _sessionCache = sessionCache;
            _documentQueryProvider = documentQueryProvider;
            _taskExecutionService = taskExecutionService;
        }

        /// <summary>
        /// Returns user objects for the document's stored assignee IDs, in the order the IDs come
        /// back. The member-type check runs before the document check, so a group or role queue
        /// throws even for a valid document. A keyword-to-user-name queue throws later, from
        /// GetDocumentLoadBalancedAssignmentIDs.
        /// </summary>
        public override ICoreObjectList<IUserInfo> GetUsersAssignedToWorkItem(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            // Each Get*AssignedToWorkItem method requires the matching member type. IDs that no
            // longer resolve through the provider are skipped, not returned as null.
            if (LoadBalanceMemberType != LoadBalanceMemberType.User)
            {
                throw new InvalidOperationException(string.Format("Queue {0} is not load balanced by users", this));
            }

            IDocument document = workItem as IDocument;
            if (document == null)
            {
                throw new InvalidOperationException("Work item " + workItem.IdentificationStringShort + " is not a document");
            }

            // Example: a rules-based user queue has rows for users 4 and 11, and user 11 no longer
            // resolves. The result is a list holding only user 4.
            IEnumerable<long> userIDs = GetDocumentLoadBalancedAssignmentIDs(session.DataSourceName, this, document);

            var users = new CoreObjectList<IUserInfo>();
            foreach (long userID in userIDs)
            {
                IUserInfo user = _queueFacade.CachedUserInfoProvider.GetUserInfo(session.DataSourceName, userID);
                if (user != null)
                {
                    users.Add(user);
                }
            }

            return users;
        }

        /// <summary>
        /// Works like GetUsersAssignedToWorkItem for group-balanced queues. Each stored ID is
        /// resolved through the cached user-group provider, and IDs it cannot resolve are dropped.
        /// </summary>
        public override ICoreObjectList<IUserGroupInfo> GetUserGroupsAssignedToWorkItem(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            if (LoadBalanceMemberType != LoadBalanceMemberType.UserGroup)
            {
                throw new InvalidOperationException(string.Format("Queue {0} is not load balanced by user groups", this));
            }

            IDocument document = workItem as IDocument;
            if (document == null)
            {
                throw new InvalidOperationException("Work item " + workItem.IdentificationStringShort + " is not a document");
            }

            IEnumerable<long> userGroupIDs = GetDocumentLoadBalancedAssignmentIDs(session.DataSourceName, this, document);

            var userGroups = new CoreObjectList<IUserGroupInfo>();
            foreach (long userGroupID in userGroupIDs)
            {
                IUserGroupInfo userGroup = _queueFacade.CachedUserGroupInfoProvider.GetUserGroupInfo(session.DataSourceName, userGroupID);
                if (userGroup != null)
                {
                    userGroups.Add(userGroup);
                }
            }

            return userGroups;
        }

        /// <summary>
        /// Works the same way for role-balanced queues. The helper's non-rules branch reads no role
        /// ID, so a role queue that is not rules-based gets an empty list here.
        /// </summary>
        public override ICoreObjectList<IRole> GetRolesAssignedToWorkItem(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            if (LoadBalanceMemberType != LoadBalanceMemberType.Role)
            {
                throw new InvalidOperationException(string.Format("Queue {0} is not load balanced by roles", this));
            }

            IDocument document = workItem as IDocument;
            if (document == null)
            {
                throw new InvalidOperationException("Work item " + workItem.IdentificationStringShort + " is not a document");
            }

            IEnumerable<long> roleIDs = GetDocumentLoadBalancedAssignmentIDs(session.DataSourceName, this, document);

            var roles = new CoreObjectList<IRole>();
            foreach (long roleID in roleIDs)
            {
                IRole role = _queueFacade.RoleProvider.GetRole(session.DataSourceName, roleID);
                if (role != null)
                {
                    roles.Add(role);
                }
            }

            return roles;
        }

        /// <summary>
        /// Returns the stored assignee IDs for the queue's member type. The list may be empty, but
        /// it is never null.
        /// </summary>
        protected IEnumerable<long> GetDocumentLoadBalancedAssignmentIDs(string dataSourceName, IQueue queue, IDocument document)
        {
            // The balance checks below read the queue argument rather than this instance. Every
            // caller in this class passes this, so in practice they describe the current queue.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(queue, "queue");
            Guard.VerifyArgumentNotNull(document, "document");

            // Queues that match a keyword to a user name keep no assignment rows, so this lookup
            // is refused for them.
            if (queue.LoadBalanceType == LoadBalanceType.ByWorkItemKeywordToUserName)
            {
                throw new InvalidOperationException(
                    $"LoadBalanceManager.GetDocumentAssignmentIDs is invalid for match KW to User Name Queue {this}");
            }
            List<long> assignmentIDs = new List<long>();
            // A queue with LoadBalanceType.None yields an empty list, not an error.
            if (queue.LoadBalanceType != LoadBalanceType.None)
            {
                // Rules-based queues may hold many assignment rows per document, so their lookup
                // returns a list. Every other balance type holds at most one assignee.
                if (queue.LoadBalanceType == LoadBalanceType.Rules)
                {
                    // Rules-based rows are read for the queue's member type. The count and order
                    // are whatever the data access returns, and no de-duplication happens here.
                    switch (queue.LoadBalanceMemberType)
                    {
                        case LoadBalanceMemberType.User:
                            assignmentIDs.AddRange(_legacyWorkItemDataAccess.GetRulesBasedLoadBalancedUserIDs(
                                dataSourceName, document.ID, queue));
                            break;
                        case LoadBalanceMemberType.UserGroup:
                            assignmentIDs.AddRange(_legacyWorkItemDataAccess.GetRulesBasedLoadBalancedUserGroupIDs(
                                dataSourceName, document.ID, queue));
                            break;
                        case LoadBalanceMemberType.Role:
                            assignmentIDs.AddRange(_legacyWorkItemDataAccess.GetRulesBasedLoadBalancedRoleIDs(
                                dataSourceName, document.ID, queue));
                            break;
                    }
                }
                else
                {
                    // Non-rules queues store one assignee, and 0 means unassigned. That zero is
                    // filtered out so callers see an empty list. There is no role case here, so a
                    // non-rules role queue always returns an empty list.
                    switch (queue.LoadBalanceMemberType)
                    {
                        case LoadBalanceMemberType.User:
                            // Example: a non-rules user queue whose document holds user 42 returns
                            // [42]. If the stored user is 0, it returns an empty list.
                            long userID =
                                _legacyWorkItemDataAccess.GetNonRulesBasedLoadBalancedUserID(dataSourceName,
                                    document.ID, queue);
                            if (userID != 0)
                            {
                                assignmentIDs.Add(userID);
                            }

                            break;
                        case LoadBalanceMemberType.UserGroup:
                            long userGroupID =
                                _legacyWorkItemDataAccess.GetNonRulesBasedLoadBalancedUserGroupID(dataSourceName,
                                    document.ID, queue);
                            if (userGroupID != 0)
                            {
                                assignmentIDs.Add(userGroupID);
                            }

                            break;
                    }
                }
            }
            return assignmentIDs;
        }

        public override bool IsWorkItemLoadBalancedToUserOrGroupOrRole(ISession session, IWorkItem workItem, long assigneeID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.DoNotVerify(assigneeID);

            IDocument document = workItem as IDocument;
            if (document == null)
            {
                throw new InvalidOperationException("Work item " + workItem.IdentificationStringShort + " is not a document");
            }

            bool routedToAssignee = false;
            // The assignment IDs are read before assigneeID is examined. On a keyword-to-user-name
            // queue, even the zero and positive forms therefore throw.
            IEnumerable<long> assignmentIDs = GetDocumentLoadBalancedAssignmentIDs(session.DataSourceName, this, document);

            // The assignee ID has three meanings. Zero asks whether the document is assigned to
            // anyone. A positive value asks about that exact member ID. A negative value asks
            // about the session user, either directly or through a group or role membership.
            if (assigneeID == 0)
            {
               // Example: with stored IDs [7, 9], assigneeID 0 gives true, 9 gives true and 5
               // gives false. On an unassigned document, 0 gives false.
               routedToAssignee = assignmentIDs.HasItems();
            }
            else if (assigneeID > 0)
            {
                // A positive ID is compared as a bare number against whatever member type the
                // queue uses. In a group queue, 9 therefore means group 9, not user 9.
                routedToAssignee = assignmentIDs.Contains(assigneeID);
            }
            else
            {
                // With negative IDs, a user-balanced queue compares IDs directly. Group and role
                // queues expand each assigned member into its users and stop at the first match.
                switch (LoadBalanceMemberType)
                {
                    case LoadBalanceMemberType.User:
                        // Example: in a user queue with stored IDs [7, 9], any negative assigneeID
                        // returns true when the session's UserID is 7.
                        routedToAssignee = assignmentIDs.Contains(session.UserID);
                        break;
                    case LoadBalanceMemberType.UserGroup:
                        foreach (long assignmentID in assignmentIDs)
                        {
                            // Each assigned group's users are fetched from the cached provider
                            // using the session. The loop ends at the first group containing the
                            // session user, so groups listed after a match cost no lookup.
                            if (_queueFacade.CachedUserInfoProvider.GetUserInfoByUserGroup(session, assignmentID).Find(session.UserID) != null)
                            {
                                routedToAssignee = true;
                                break;
                            }
                        }

                        break;
                    case LoadBalanceMemberType.Role:
                        foreach (long assignmentID in assignmentIDs)
                        {
                            IRole role = _queueFacade.RoleProvider.GetRole(session.DataSourceName, assignmentID);
                            // Roles that GetRole no longer resolves are skipped, like the other
                            // role lookups in this class.
                            if (role == null)
                            {
                                continue;
                            }
                            // Example: roles [3, 8] are stored, role 3 lacks the session user and
                            // role 8 contains it. Role 3 is checked first, then role 8 sets the
                            // result to true and the loop stops.
                            var users = role.GetUsersInfo();

                            if (users.Find(session.UserID) != null)
                            {
                                routedToAssignee = true;
                                break;
                            }
                        }

                        break;
                }
            }

            return routedToAssignee;
        }

        public override bool RemoveWorkItemRulesBasedLoadBalancingAssignment(ISession session, IWorkItem workItem, long assigneeID)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.DoNotVerify(assigneeID);

            IDocument document = workItem as IDocument;
            if (document == null)
            {
                throw new InvalidOperationException("Work item " + workItem.IdentificationStringShort + " is not a document");
            }

            bool removedAssignment = false;
            // Zero or negative IDs remove nothing and return false, and the keyword cleanup is
            // skipped as well.
            if (assigneeID > 0)
            {
                // The member type alone picks which row-removal call runs, and the balance type is
                // not checked here. Example: in a user queue, assigneeID 12 removes user 12's row,
                // logs Remove with [12] only if the call reports a removal, then clears the
                // keyword for 12.
                switch (LoadBalanceMemberType)
                {
                    case LoadBalanceMemberType.User:
                        removedAssignment = _legacyQueueDataAccess.RemoveWorkItemRulesBasedLoadBalanceUserAssignment(session.DataSourceName,
                            LifeCycleID, ID, document.ID, assigneeID);
                        break;
                    case LoadBalanceMemberType.UserGroup:
                        removedAssignment = _legacyQueueDataAccess.RemoveWorkItemRulesBasedLoadBalanceUserGroupAssignment(session.DataSourceName,
                            LifeCycleID, ID, document.ID, assigneeID);
                        break;
                    case LoadBalanceMemberType.Role:
                        removedAssignment = _legacyQueueDataAccess.RemoveWorkItemRulesBasedLoadBalanceRoleAssignment(session.DataSourceName,
                            LifeCycleID, ID, document.ID, assigneeID);
                        break;
                }

                // The log is written only when a row was actually removed. The keyword delete
                // after it runs either way, so a stale keyword is still cleared.
                if (removedAssignment)
                {
                    LogLoadBalancingAssignment(session, (IWorkItem)document, LoadBalancingOperations.Remove, null, assigneeID.AsEnumerable());
                }

                // This call passes true as its last argument. The reassign methods pass false
                // there and store the document themselves when the call returns true.
                DeleteLoadBalancedAssigneeKeyword(session, (IWorkItem)document, assigneeID, false, true);
            }
            return removedAssignment;
        }

        public override bool RemoveAllWorkItemRulesBasedLoadBalancingAssignments(ISession session, IWorkItem workItem, bool forceRemove)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            // The trace is fetched up front, but only the non-rules branch writes to it.
            IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace(session);
            
            bool removedAssignments = false;
            // A non-rules queue gets only an error trace and returns false. It does not throw.
            if (LoadBalanceType != LoadBalanceType.Rules)
            {
                trace.Write(WorkflowTraceLevel.Error, String.Format("Legacy Queue {0} is Load Balanced by {1} (not Rules-based)", this, LoadBalanceType));
            }
            else if (forceRemove)
            {
                // The document check runs only in the forced branch. A rules queue with
                // forceRemove false does nothing and returns false, even for a non-document item.
                IDocument document = workItem as IDocument;
                if (document == null)
                {
                    throw new InvalidOperationException("Work item " + workItem.IdentificationStringShort + " is not a document");
                }

                // Rows are deleted by queue ID and document ID only. The result decides both the
                // return value and whether the RemoveAll entry is logged.
                removedAssignments = _legacyQueueDataAccess.DeleteAllRuleBasedAssignments(
                    session.DataSourceName, ID, document.ID);
                if (removedAssignments)
                {
                     LogLoadBalancingAssignment(session, (IWorkItem)document, LoadBalancingOperations.RemoveAll, null, null);
                }

                // Assignee 0 with the "all" flag set clears every assignee keyword. The keyword is
                // cleared even when no rows were deleted.
                DeleteLoadBalancedAssigneeKeyword(session, workItem, 0, true, true);
            }

            return removedAssignments;
        }

        public override void SetRuleBasedLoadBalancingAssignments(ISession session, IWorkItem workItem, IEnumerable<long> assignmentIDs)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.VerifyArgumentNotNull(assignmentIDs, "assignmentIDs");

            // New rows use the queue's member type, and the balance type is not checked. An empty
            // ID list adds, logs and stores nothing. Example: a user queue is given [3, 5] and
            // user 5 already has a row. User 3 gets a row and an event, user 5 gets a warning, and
            // the Add log lists only [3].
            IDocument document = workItem as IDocument;
            if (document == null)
            {
                throw new InvalidOperationException("Work item " + workItem.IdentificationStringShort + " is not a document");
            }

            bool assignmentUpdated = false;
            // Each slot feeds the user, group or role parameter of the data-access calls. Only the
            // slot for the queue's member type is ever set, so the other two stay 0 throughout.
            long userID = 0;
            long userGroupID = 0;
            long roleID = 0;

            List<long> assigneeUpdatedIDs = new List<long>();
            foreach (long assignmentID in assignmentIDs)
            {
                switch (LoadBalanceMemberType)
                {
                    case LoadBalanceMemberType.User:
                        userID = assignmentID;
                        break;
                    case LoadBalanceMemberType.UserGroup:
                        userGroupID = assignmentID;
                        break;
                    case LoadBalanceMemberType.Role:
                        roleID = assignmentID;
                        break;
                }

                // The member ID goes into the slot matching the member type, and the other two
                // slots stay 0. Because the locals are declared outside the loop, each iteration
                // overwrites the same slot.
                if (!_legacyQueueDataAccess.IsDocumentLoadBalancedToMember(session.DataSourceName, this.LifeCycleID, this.ID, document.ID, userID, userGroupID, roleID))
                {
                    // Only members that are not already assigned get a row and an
                    // AssignmentChangedEvent. Members that are already assigned only produce a
                    // warning trace.
                    _legacyQueueDataAccess.AddDocumentAssignment(session.DataSourceName, this.LifeCycleID, this.ID, document.ID, userID, userGroupID, roleID);
                    // The event is raised inside the loop, right after each row is added. Handlers
                    // for an earlier ID therefore run before later IDs are handled, and before the
                    // Add log and metadata store below.
                    AssignmentChangedEvent assignmentChangedEvent = new AssignmentChangedEvent(session, workItem, (IQueue)this, assignmentID);
                    WorkflowEvent.ExecuteQueueEvent(session, workItem, new TaskExecutorSettings(), (IQueue)this, (QueueWorkflowEventCategory)assignmentChangedEvent.WorkflowEventCategory, assignmentChangedEvent.Callback);
                    assigneeUpdatedIDs.Add(assignmentID);
                }
                else
                {
                    WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Warning, String.Format("Document {0} in queue {1} already assigned to {2} ID {3}", document.ID, this, LoadBalanceMemberType, assignmentID));
                }
                // The keyword insert runs for every ID, including ones already assigned. The
                // result is ORed in so that any single keyword change triggers one metadata store
                // after the loop.
                assignmentUpdated = InsertLoadBalancedAssigneeKeyword(session, (IWorkItem)document, assignmentID, false) || assignmentUpdated;
            }

            // All newly added IDs are logged in one Add entry. If no member was new, no log entry
            // is written.
            if (assigneeUpdatedIDs.Count > 0)
            {
                LogLoadBalancingAssignment(session, (IWorkItem)document, LoadBalancingOperations.Add, assigneeUpdatedIDs, null);
            }

            // Metadata is stored only once, and only if some keyword actually changed.
            if (assignmentUpdated)
            {
                ((IWorkItem)document).StoreMetadata();
            }
        }

        /// <summary>
        /// The document query builders and the GetDocuments overloads in this class get their
        /// strategy through this overload. Their queries therefore read this queue through a
        /// LegacyQueueQueryStrategy with the given settings.
        /// </summary>
        public override IQueueQueryStrategy CreateQueueQueryStrategy(ISession session, QueueQuerySettings settings)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(settings, "settings");
            
            return new LegacyQueueQueryStrategy(session, settings, this);
        }

        /// <summary>
        /// Passes the extra queue IDs through to LegacyQueueQueryStrategy. The ID list must be
        /// non-null.
        /// </summary>
        public override IQueueQueryStrategy CreateQueueQueryStrategy(ISession session, QueueQuerySettings settings, IEnumerable<long> queueIds)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(settings, "settings");
            Guard.VerifyArgumentNotNull(queueIds, "queueIds");

            return new LegacyQueueQueryStrategy(session, settings, this, queueIds);
        }

        public override IWorkItemInQueue GetWorkItem(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            IDocument document = workItem as IDocument;
            if (document == null)
            {
                throw new InvalidOperationException("Work item " + workItem.IdentificationStringShort + " is not a document");
            }

            // An existing work item has its Queue reset to this queue. If none exists, a new
            // LegacyWorkItem is built for this queue.
            ILegacyWorkItem legacyWorkItem = LegacyWorkItem.Find(session, document, LifeCycleID);
            // Find is keyed by document and life cycle, not by queue, so a work item found here
            // may record another queue of the same life cycle. Only its Queue reference is
            // changed, and no data-access call is made.
            if (legacyWorkItem != null)
            {
                // Guarantee queue is not null and matches the queue the work item
                // should be associated with.
                legacyWorkItem.Queue = this;
            }
            else
            {
                // A document with no work item in this life cycle gets a new LegacyWorkItem tied
                // to this queue. This method does not store it.
                legacyWorkItem = new LegacyWorkItem(session, this, document);
            }

            return legacyWorkItem;
        }

        protected override bool TryGetAllIndividualUsersAssignedToWorkItemOverride(IWorkItem workItem, out ICoreObjectList<IUserInfo> users)
        {
            // The queue's own DataSourceName and workItem.ID are used directly. There is no
            // session and no document check.
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            users = null;

            // These users come straight from the data access layer for each member and balance
            // type. A non-rules role queue leaves users null, so the method returns false.
            switch (LoadBalanceMemberType)
            {
                // Example: a non-rules user-group queue asks the non-rules group call. The method
                // then returns true whenever that call gives a non-null list, even an empty one.
                case LoadBalanceMemberType.UserGroup:
                    if (LoadBalanceType == LoadBalanceType.Rules)
                    {
                        users = _legacyQueueDataAccess.GetUsersAssignedToDocumentInRulesBasedLegacyQueueByUserGroup(DataSourceName, ID, workItem.ID);
                    }
                    else
                    {
                        users = _legacyQueueDataAccess.GetUsersAssignedToDocumentInNonRulesBasedLegacyQueueByUserGroup(DataSourceName, ID, workItem.ID);
                    }

                    break;

                case LoadBalanceMemberType.User:
                    if (LoadBalanceType == LoadBalanceType.Rules)
                    {
                        users = _legacyQueueDataAccess.GetUsersAssignedToDocumentInRulesBasedLegacyQueueByUser(DataSourceName, ID, workItem.ID);
                    }
                    else
                    {
                        users = _legacyQueueDataAccess.GetUsersAssignedToDocumentInNonRulesBasedLegacyQueueByUser(DataSourceName, ID, workItem.ID);
                    }

                    break;

                case LoadBalanceMemberType.Role:
                    if (LoadBalanceType == LoadBalanceType.Rules)
                    {
                        users = _legacyQueueDataAccess.GetUsersAssignedToDocumentInRulesBasedLegacyQueueByRole(DataSourceName, ID, workItem.ID);
                    }

                    break;
            }

            return users != null;
        }

        private IFolderType GetRelatedDocumentFolderType(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            IFolderType folderType = null;
            // The display info comes from the session cache. It can carry a related-items key and
            // a SetFromAction flag set earlier in the same session.
            IRelatedItemsDisplayInfo relatedItemInfo = _sessionCache.GetRelatedItemsDisplayInfo(session);
            // The cached related-item display info belongs to a single queue. It is reset when the
            // session last used it for a different queue, so another queue's settings do not carry
            // over.
            if (relatedItemInfo.QueueID != ID)
            {
                relatedItemInfo.Reset();
            }

            // A positive key ID set in the session takes precedence over this queue's own
            // RelatedItemsKeyID. If neither is positive, there is no folder type and the result is
            // null.
            long relatedItemID = relatedItemInfo.RelatedItemsKeyID > 0 ? relatedItemInfo.RelatedItemsKeyID : RelatedItemsKeyID;
            // Example: the session key is 0 and this queue's RelatedItemsKeyID is 12, so folder
            // type 12 is looked up. With a session key of 20, folder type 20 is looked up instead.
            if (relatedItemID > 0)
            {
                // When the key was set from an action, folder types are read for the whole data
                // source rather than for the session.
                var folderTypeProvider = relatedItemInfo.SetFromAction
                    ? _folderTypeProvider.GetFolderTypes(session.DataSourceName)
                    : _folderTypeProvider.GetFolderTypes(session);
                
                // When no matching folder type is found, the null result makes the
                // related-document search return an empty sequence.
                folderType = folderTypeProvider.Find(relatedItemID);
            }
            
            return folderType;
        }

        public IEnumerable<IWorkItem> GetRelatedDocuments(ISession session, IWorkItem primaryItem, bool applyTemplate)
        {
            // With no caller query, an empty query created under the security overrides serves as
            // the filter. Processing then continues as in the overload that takes a query.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(primaryItem, "primaryItem");
            
            // Only the query creation runs with keyword and document-query security checks
            // overridden. The overrides are disposed before the related-document search.
            IDocumentQuery documentQuery = null;
            // Override security keyword checks so the query retains the security 
            // keywords set in the query, which we need so we can apply security later.
            using (session.Security.OverrideKeywordSecurityChecks())
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                // Create empty document query to be used as the filter, which will explicitly set the keywords to not be ignored
                documentQuery = _documentQueryProvider.Create(session);
            }
            return GetRelatedDocuments(session, primaryItem, documentQuery, applyTemplate);
        }

        public IEnumerable<IWorkItem> GetRelatedDocuments(ISession session, IWorkItem primaryItem, IDocumentQuery documentQuery, bool applyTemplate)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(primaryItem, "primaryItem");
            Guard.VerifyArgumentNotNull(documentQuery, "documentQuery");
            
            // The folder type comes from the session-aware lookup. If applyTemplate is false or no
            // folder type is found, the template is null and documents come back without any
            // template step.
            IFolderType folderType = GetRelatedDocumentFolderType(session);
            // A template is looked up only when one is requested and a related folder type exists.
            IFolderTemplate folderTemplate = applyTemplate && folderType != null ? GetRelatedDocumentFolderTemplate(session) : null;
            return GetRelatedDocuments(session, primaryItem, documentQuery, folderType, folderTemplate);
        }

        private IEnumerable<IWorkItem> GetRelatedDocuments(ISession session, IWorkItem primaryItem, IDocumentQuery documentQuery, long relatedItemID, IFolderTemplate folderTemplate)
        {
            // Unlike the session path, the folder type is found by the given ID among all folder
            // types of the data source. This ignores the session cache and this queue's
            // RelatedItemsKeyID.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(primaryItem, "primaryItem");
            Guard.VerifyArgumentNotNull(documentQuery, "documentQuery");
            Guard.DoNotVerify(relatedItemID);
            Guard.DoNotVerify(folderTemplate);

            IFolderType relatedFolderType = _folderTypeProvider.GetFolderTypes(session.DataSourceName).Find(relatedItemID);
            return GetRelatedDocuments(session, primaryItem, documentQuery, relatedFolderType, folderTemplate);
        }

        private IEnumerable<IWorkItem> GetRelatedDocuments(ISession session,
            IWorkItem primaryItem,
            IDocumentQuery documentQuery,
            IFolderType folderType, 
            IFolderTemplate folderTemplate)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(primaryItem, "primaryItem");
            Guard.VerifyArgumentNotNull(documentQuery, "documentQuery");
            Guard.DoNotVerify(folderType);
            Guard.DoNotVerify(folderTemplate);
            
            IEnumerable<IWorkItem> items = null;
            // With no related folder type, the result is an empty sequence, never null.
            if (folderType != null)
            {
                // The casts require the concrete Meldanix.Core folder type, folder template and
                // document query classes. A null template casts to null.
                var strategy = new SupportRelatedDocumentQuery(session, (Meldanix.Core.FolderType)folderType, (Meldanix.Core.FolderTemplate)folderTemplate);
                // The options start from the queue's common related-item options. The caller's
                // query becomes the document filter, and the primary item is excluded when the
                // folder type carries the FolderSubFolder flag.
                var relatedOptions = new RelatedItemQueryOptions((RelatedItemQueryOptions)RelatedItemCommonQueryOptions)
                {
                    DocumentFilterQuery = (Meldanix.Core.DocumentQuery)documentQuery,
                    ExcludePrimaryItem = ((Meldanix.Core.FolderType)folderType).FolderTypeFlags.HasFlag(Meldanix.Core.FolderType.TypeFlags.FolderSubFolder)
                };

                var query = new RelatedDocumentQuery(session, strategy, relatedOptions);
                // The primary item must implement IWorkItemWithKeywords, because this cast is
                // unconditional.
                var documents = query.GetDocuments((IWorkItemWithKeywords)primaryItem);

                // A custom filter on the query takes precedence over the folder template, and the
                // raw documents are returned unchanged.
                if (folderTemplate != null && !((Meldanix.Core.DocumentQuery)documentQuery).HasCustomFilter)
                {
                    items = ApplyTemplate(session, documents, folderTemplate);
                }
                else
                {
                    items = documents;
                }
            }

            // items stays null only when no folder type was found. The empty sequence then lets
            // callers enumerate without a null check.
            if (items == null)
            {
                items = Enumerable.Empty<IWorkItem>();
            }
            return items;
        }

        public override IReadOnlyDictionary<long, IEnumerable<IWorkItem>> GetRelatedWorkItems(ISession session,
                                                                                             IWorkItem primaryItem,
                                                                                             IDocumentQuery documentQuery,
                                                                                             IEnumerable<long> portfolioRelationIds,
                                                                                             bool applyTemplate)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(primaryItem, "primaryItem");
            Guard.VerifyArgumentNotNull(documentQuery, "documentQuery");
            Guard.DoNotVerify(portfolioRelationIds);

            // Legacy queues have no portfolio relations. Every result is keyed 0, and
            // portfolioRelationIds are ignored.
            var relatedWorkItems = new Dictionary<long, IEnumerable<IWorkItem>>
            {
                { 0, GetRelatedDocuments(session, primaryItem, documentQuery, applyTemplate) }
            };

            return relatedWorkItems;
        }

        public override IReadOnlyDictionary<long, IEnumerable<IWorkItem>> GetRelatedWorkItems(ISession session,
                                                                                             IWorkItem primaryItem,
                                                                                             bool createSecureQueryIfRelationByDocType,
                                                                                             IEnumerable<long> portfolioRelationIds,
                                                                                             bool applyTemplate)
        {
            // This overload has no document query to filter with, so legacy queues refuse it.
            throw new NotImplementedException("GetRelatedWorkItems method for a Legacy queue requires a IDocumentQuery");
        }

        public override IReadOnlyDictionary<long, IEnumerable<IWorkItem>> GetRelatedWorkItems(ISession session, 
            IWorkItem primaryItem, 
            IDocumentQuery documentQuery, 
            long folderTypeID, 
            IEnumerable<long> portfolioRelationIds, 
            IFolderTemplate folderTemplate)
        {
            // Here the caller supplies the folder type ID and the template directly. A non-null
            // template is applied whenever the query has no custom filter, because no
            // applyTemplate flag gates it.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(primaryItem, "primaryItem");
            Guard.VerifyArgumentNotNull(documentQuery, "documentQuery");
            Guard.DoNotVerify(folderTypeID);
            Guard.DoNotVerify(portfolioRelationIds);
            Guard.DoNotVerify(folderTemplate);

            var relatedWorkItems = new Dictionary<long, IEnumerable<IWorkItem>>
            {
                { 0, GetRelatedDocuments(session, primaryItem, documentQuery, folderTypeID, folderTemplate) }
            };

            return relatedWorkItems;
        }

        protected override IEnumerable<long> GetAssignmentIDsInternal(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            // Returns the same IDs as the member-typed getters but does not resolve them, so IDs
            // of members that no longer exist are kept.
            IDocument document = workItem as IDocument;
            if(document == null)
            {
                throw new InvalidOperationException("Work item " + workItem.IdentificationStringShort + " is not a document");
            }

            return GetDocumentLoadBalancedAssignmentIDs(session.DataSourceName, this, document);
        }

        protected override List<string> GetAssignmentNamesInternal(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            IDocument document = workItem as IDocument;
            if(document == null)
            {
                throw new InvalidOperationException("Work item " + workItem.IdentificationStringShort + " is not a document");
            }
            
            List<string> assignees = new List<string>();
            // Users contribute DisplayName, while groups and roles contribute Name. IDs that no
            // longer resolve add nothing, so IDs [4, 11] with 11 unresolvable give a single name.
            foreach (long assigneeID in GetDocumentLoadBalancedAssignmentIDs(session.DataSourceName, this, document))
            {
                switch (LoadBalanceMemberType)
                {
                    case LoadBalanceMemberType.User:
                        IUserInfo userInfo = _queueFacade.CachedUserInfoProvider.GetUserInfo(session.DataSourceName, assigneeID);
                        if (userInfo != null)
                        {
                            assignees.Add(userInfo.DisplayName);
                        }
                        break;
                    case LoadBalanceMemberType.UserGroup:
                        IUserGroupInfo userGroupInfo = _queueFacade.CachedUserGroupInfoProvider.GetUserGroupInfo(session.DataSourceName, assigneeID);
                        if (userGroupInfo != null)
                        {
                            assignees.Add(userGroupInfo.Name);
                        }
                        break;
                    case LoadBalanceMemberType.Role:
                        IRole roleInfo = _queueFacade.RoleProvider.GetRole(session.DataSourceName, assigneeID);
                        if (roleInfo != null)
                        {
                            assignees.Add(roleInfo.Name);
                        }
                        break;
                }
            }
            return assignees;
        }

        /// <summary>
        /// Reassigns a Work Item in the Queue
        /// </summary>
        protected override void ReassignWorkItemInternal(ISession session, IWorkItem workItem, long existingID, long newID, ReassignType reassignType)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.DoNotVerify(existingID);
            Guard.DoNotVerify(newID);


            IDocument document = workItem as IDocument;
            if (document == null)
            {
                throw new InvalidOperationException("Work item " + workItem.IdentificationStringShort + " is not a document");
            }

            // If the document is not in this queue, an error is traced and the method returns
            // without reassigning anything.
            ILegacyWorkItem legacyWorkItem = LegacyWorkItem.Find(session, document, LifeCycleID);
            // The check compares against this queue's ID, so a document sitting in another queue
            // of the same life cycle is refused here.
            if ((legacyWorkItem == null) || (legacyWorkItem.QueueID != ID))
            {
                WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Error,
                    String.Format("Document ID {0} does not exist in queue {1}", document.ID, this));
                return;
            }

            // The old assignee is captured before reassignment so that its removal can be logged
            // for non-rules queues.
            long oldAssigneeID = 0;
            // The assignment is read before ReassignWorkItem changes the fields, so oldAssigneeID
            // holds the assignee from before this call.
            legacyWorkItem.GetAssignment(out oldAssigneeID);

            // When existingID equals newID, ReassignWorkItem returns at once. For a non-rules
            // queue, the update, event and logging below still run.
            this.ReassignWorkItem(session, legacyWorkItem, existingID, newID, reassignType);

            // Rules-based queues write their assignment rows and raise events inside the
            // per-member reassign methods. Only single-assignee queues persist the work item and
            // raise the event here.
            if(LoadBalanceType != LoadBalanceType.Rules)
            {
                // This persists the AssignedToUserID and AssignedToGroupID values that the
                // per-member method set on the work item.
                _legacyQueueDataAccess.UpdateWorkItem(session.DataSourceName, legacyWorkItem);

                // Trigger an assignment change event
                AssignmentChangedEvent assignmentChangedEvent = new AssignmentChangedEvent(session, legacyWorkItem.WorkItem, this, newID);
                // The event carries newID, which is 0 when the item was unassigned.
                WorkflowEvent.ExecuteQueueEvent(session, legacyWorkItem.WorkItem, new TaskExecutorSettings(), this, (QueueWorkflowEventCategory)assignmentChangedEvent.WorkflowEventCategory, assignmentChangedEvent.Callback);
                // The Remove log for the old assignee is written before the work item's own
                // LogLoadBalanceAssignment call, and the keyword refresh comes last.
                legacyWorkItem.Queue.LogLoadBalancingAssignment(session, legacyWorkItem.WorkItem, LoadBalancingOperations.Remove, null, oldAssigneeID.AsEnumerable());
                legacyWorkItem.LogLoadBalanceAssignment();
                UpdateLoadBalancedAssigneeKeyword(session, (IWorkItem)document);
            }
        }

        public void ReassignWorkItem(ISession session, ILegacyWorkItem workItem, long existingAssignmentID, long newAssignmentID, ReassignType reassignType)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.DoNotVerify(existingAssignmentID);
            // 0 is allowed as the new ID and means unassign.
            Guard.VerifyArgumentGreaterThanEqualZero(newAssignmentID, "newAssignmentID");

            // The queue is taken from the work item, not from this instance. Its balance type and
            // member type drive the checks and the dispatch below.
            IQueue queue = workItem.Queue;
            if (queue.LoadBalanceType == LoadBalanceType.ByWorkItemKeywordToUserName)
            {
                throw new InvalidOperationException(
                    $"ReassignWorkItem is invalid for match KW to User Name Queue {queue.ToIDNameString()}");
            }

            // Reassigning to the same ID is a no-op. Nothing is traced, logged or raised.
            if (existingAssignmentID == newAssignmentID)
            {
                return;
            }
	            
            // Reassign the item
            switch (queue.LoadBalanceMemberType)
            {
                case LoadBalanceMemberType.User:
                    // Example: a Reassign from user 4 to user 8 in a user queue goes to
                    // ReassignWorkItemToUser. Reassigning 4 to 4 has already returned above.
                    ReassignWorkItemToUser(session, workItem, existingAssignmentID, newAssignmentID, reassignType);
                    break;
                case LoadBalanceMemberType.UserGroup:
                    ReassignWorkItemToUserGroup(session, workItem, existingAssignmentID, newAssignmentID, reassignType);
                    break;
                case LoadBalanceMemberType.Role:
                    ReassignWorkItemToRole(session, workItem, existingAssignmentID, newAssignmentID, reassignType);
                    break;
            }
        }

        private void ReassignWorkItemToUser(ISession session, ILegacyWorkItem workItem, long existingUserID, long newUserID, ReassignType reassignType)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.DoNotVerify(existingUserID);
            Guard.VerifyArgumentGreaterThanEqualZero(newUserID, "newUserID");

            IQueue queue = workItem.Queue;
            // Both IDs must belong to the queue's configured load-balance users. An ID of 0 finds
            // nothing and counts as "none".
            ICoreObjectList<IUserInfo> loadBalanceUsers = queue.LoadBalanceConfiguration.GetLoadBalancedMemberUsers(session);

            // Example: with configured users [4, 8], existing user 4 and new user 8 both resolve.
            // A new ID of 9 would throw "Invalid assign to user ID 9".
            IUserInfo existingUser = loadBalanceUsers.Find(existingUserID);
            IUserInfo newUser = loadBalanceUsers.Find(newUserID);

            // An unknown existing user is an error only for a rules-based Reassign. For Reset or
            // non-rules queues, the user is treated as absent.
            if (queue.LoadBalanceType == LoadBalanceType.Rules && reassignType == ReassignType.Reassign && existingUserID != 0 && existingUser == null)
            {
                throw new Exception(string.Format("Invalid existing user ID {0}", existingUserID));
            }

            // A nonzero new ID must be a configured member for every balance type and reassign
            // type. An ID of 0 always passes.
            if (newUserID != 0 && newUser == null)
            {
                throw new Exception(string.Format("Invalid assign to user ID {0}", newUserID));
            }

            IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace(session);
            // One trace line is written when at least one side resolves. If neither resolves, for
            // example an unknown existing user under Reset with new ID 0, nothing is traced.
            if (existingUser != null && newUser != null)
            {
                trace.Write(String.Format("Reassigning document ID {0} in queue {1} from user {2} to user {3}",
                    workItem.DocumentID,
                    queue.ToIDNameString(),
                    existingUser.ToIDNameString(),
                    newUser.ToIDNameString()));
            }
            else if (existingUser != null && newUser == null)
            {
                trace.Write(String.Format("Unassigning document ID {0} in queue {1} from user {2}",
                    workItem.DocumentID,
                    queue.ToIDNameString(),
                    existingUser.ToIDNameString()));
            }
            else if (existingUser == null && newUser != null)
            {
                trace.Write(String.Format("Assigning document ID {0} in queue {1} to user {2}",
                    workItem.DocumentID,
                    queue.ToIDNameString(),
                    newUser.ToIDNameString()));
            }

            // Rules-based queues keep assignment rows and keywords. Other queues only set the
            // single assignee fields, and the caller persists them.
            if (queue.LoadBalanceType == LoadBalanceType.Rules)
            {
                // Reset example: a rules-based Reset from user 4 to user 8 first checks that user
                // 4 has a row, and throws otherwise. It skips the single-row removal, removes all
                // rows, logs RemoveAll and deletes keywords with the all flag. It then adds a row
                // for user 8 if missing, and inserts that user's keyword.
                IDocument document = workItem.Document;
                bool updateDoc = false;
                // The existing user must have a row, or an exception is thrown with code
                // LBERR_ITEM_NOT_ASSIGNED_TO. Only a Reassign removes that single row.
                if (existingUser != null)
                {
                    // check existing assignment
                    DocumentxAssignment assignment =
                        _legacyQueueDataAccess.GetDocumentAssignment<DocumentxAssignment>(DataSourceName, queue.LifeCycleID, queue.ID, workItem.DocumentID, existingUserID, 0, 0,
                            delegate(object dbObject) {
                                // The delegate maps the raw row onto DocumentxAssignment. lcnum,
                                // statenum, itemnum, usernum, usergroupnum and rolenum fill the
                                // life cycle, queue, document, user, group and role IDs in that
                                // order. Only whether the result is null is used.
                                itemlcxuser dbItemLCxUser = (itemlcxuser)dbObject;
                                return new DocumentxAssignment(
                                    dbItemLCxUser.lcnum,
                                    dbItemLCxUser.statenum,
                                    dbItemLCxUser.itemnum,
                                    dbItemLCxUser.usernum,
                                    dbItemLCxUser.usergroupnum,
                                    dbItemLCxUser.rolenum);
                            });
                    if (assignment == null)
                    {
                        throw new MeldanixException(string.Format("Document ID {0} is not currently assigned to user ID {1}", workItem.DocumentID, existingUserID), "LBERR_ITEM_NOT_ASSIGNED_TO");
                    }

                    if (reassignType == ReassignType.Reassign)
                    {
                        // remove the specified existing assignment
                        _legacyQueueDataAccess.RemoveWorkItemRulesBasedLoadBalanceUserAssignment(session.DataSourceName,
                            queue.LifeCycleID, queue.ID, workItem.DocumentID, existingUserID);

                        queue.LogLoadBalancingAssignment(session, (IWorkItem)document, LoadBalancingOperations.Remove, null, new[] { existingUserID });

                        // The keyword delete is the first operand, so it runs every time. The
                        // !updateDoc test only keeps an earlier true.
                        if (queue.DeleteLoadBalancedAssigneeKeyword(session, (IWorkItem)document, existingUserID, false, false) &&
                            !updateDoc)
                        {
                            updateDoc =true;
                        }
                    }
                }

                // Remove all existing workitem assignments
                if (reassignType == ReassignType.Reset && existingUserID != 0)
                {
                    // Reset removes every row of the document in this queue, not just the existing
                    // user's. This runs whenever existingUserID is nonzero, even when that ID is
                    // not a configured user and the row check above was skipped.
                    _legacyQueueDataAccess.RemoveWorkItemRulesBasedLoadBalanceAssignments(session.DataSourceName,
                        queue.LifeCycleID, queue.ID, workItem.DocumentID);
                    queue.LogLoadBalancingAssignment(session, (IWorkItem)document, LoadBalancingOperations.RemoveAll, null, null);
                    if (queue.DeleteLoadBalancedAssigneeKeyword(session, (IWorkItem)document, existingUserID, true, false) && !updateDoc)
                    {
                        updateDoc = true;
                    }
                }

                if (newUser != null)
                {
                    // assignmentInfo stays null unless a new row is queued, and that null skips
                    // the save, Add log and event below. When reached through ReassignWorkItem,
                    // the member-type check that follows always holds, because that method
                    // dispatches on the same member type.
                    AssignmentInfo assignmentInfo = null;
                    // The new row is added only if it is not there already, so a repeated assign
                    // does not duplicate rows or events. Save is called with false because the
                    // rows are the whole record here.
                    if (queue.LoadBalanceMemberType == LoadBalanceMemberType.User)
                    {
                        // check new assignment
                        DocumentxAssignment assignment =
                            _legacyQueueDataAccess.GetDocumentAssignment<DocumentxAssignment>(DataSourceName, workItem.LifeCycleID, workItem.QueueID, workItem.DocumentID, newUser.ID, 0, 0,
                                delegate(object dbObject)
                                {
                                    itemlcxuser dbItemLCxUser = (itemlcxuser)dbObject;
                                    return new DocumentxAssignment(
                                        dbItemLCxUser.lcnum,
                                        dbItemLCxUser.statenum,
                                        dbItemLCxUser.itemnum,
                                        dbItemLCxUser.usernum,
                                        dbItemLCxUser.usergroupnum,
                                        dbItemLCxUser.rolenum);
                                });

                        // if not already assigned, assign to new user
                        if (assignment == null)
                        {
                            if (assignmentInfo == null)
                            {
                                assignmentInfo = new AssignmentInfo(workItem);
                            }
                            // On this rules path, AssignUserToWorkItem adds one
                            // DocumentxAssignment to assignmentInfo.Assignments. Nothing is
                            // written until Save.
                            this.AssignUserToWorkItem(assignmentInfo, newUser);
                        }
                    }
                    
                    if (assignmentInfo != null)
                    {
                        assignmentInfo.Save(DataSourceName, _legacyQueueDataAccess, false);
                        // The Add log entry and the event are issued only after Save returns.
                        queue.LogLoadBalancingAssignment(session, (IWorkItem)document, LoadBalancingOperations.Add, new[] { newUserID }, null);
                        // Trigger an assignment change event
                        AssignmentChangedEvent assignmentChangedEvent = new AssignmentChangedEvent(session, workItem.WorkItem, this, newUserID);
                        WorkflowEvent.ExecuteQueueEvent(session, workItem.WorkItem, new TaskExecutorSettings(), this, (QueueWorkflowEventCategory)assignmentChangedEvent.WorkflowEventCategory, assignmentChangedEvent.Callback);
                    }

                    // The keyword insert runs even when the row already existed. The document is
                    // stored once at the end, and only if a keyword changed.
                    if (queue.InsertLoadBalancedAssigneeKeyword(session, (IWorkItem)document, newUserID, false) && !updateDoc)
                    {
                        updateDoc =true;
                    }
                }

                if (updateDoc)
                {
                    // StoreDocument runs at most once per reassign, after all keyword deletes and
                    // inserts, so several keyword changes need only one store.
                    CoreUtils.StoreDocument(session, (IWorkItem)document);
                }
            }
            else
            {
                // A user assignment always clears the group field, because a single-assignee item
                // holds one member.
                workItem.AssignedToUserID = newUser != null ? newUser.ID : 0;
                workItem.AssignedToGroupID = 0;
            }
        }

        private void ReassignWorkItemToUserGroup(ISession session, ILegacyWorkItem workItem, long existingUserGroupID, long newUserGroupID, ReassignType reassignType)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.DoNotVerify(existingUserGroupID);
            Guard.VerifyArgumentGreaterThanEqualZero(newUserGroupID, "newUserGroupID");

            IQueue queue = workItem.Queue;
            ICoreObjectList<IUserGroupInfo> loadBalanceUserGroups = queue.LoadBalanceConfiguration.GetLoadBalancedMemberUserGroups(session);

            // Example: with configured groups [2, 6], a Reassign from 2 to 6 checks group 2's row
            // and removes it, logs Remove [2] and deletes its keyword. It then adds a row for 6 if
            // missing, logs Add [6], raises the event and inserts the keyword.
            IUserGroupInfo existingUserGroup = loadBalanceUserGroups.Find(existingUserGroupID);
            IUserGroupInfo newUserGroup = loadBalanceUserGroups.Find(newUserGroupID);

            // This matches the user rules: an unknown existing group is an error only for a
            // rules-based Reassign.
            if (queue.LoadBalanceType == LoadBalanceType.Rules && reassignType == ReassignType.Reassign && existingUserGroupID != 0 && existingUserGroup == null)
            {
                throw new Exception(string.Format("Invalid existing user group ID {0}", existingUserGroupID));
            }

            if (newUserGroupID != 0 && newUserGroup == null)
            {
                throw new Exception(string.Format("Invalid assign to user group ID {0}", newUserGroupID));
            }

            IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace(session);
            if (existingUserGroup != null && newUserGroup != null)
            {
                trace.Write(String.Format("Reassigning document ID {0} in queue {1} from user group {2} to user group {3}",
                    workItem.DocumentID,
                    queue.ToIDNameString(),
                    existingUserGroup.ToIDNameString(),
                    newUserGroup.ToIDNameString()));
            }
            else if (existingUserGroup != null && newUserGroup == null)
            {
                trace.Write(String.Format("Unassigning document ID {0} in queue {1} from user group {2}",
                    workItem.DocumentID,
                    queue.ToIDNameString(),
                    existingUserGroup.ToIDNameString()));
            }
            else if (existingUserGroup == null && newUserGroup != null)
            {
                trace.Write(String.Format("Assigning document ID {0} in queue {1} to user group {2}",
                    workItem.DocumentID,
                    queue.ToIDNameString(),
                    newUserGroup.ToIDNameString()));
            }

            if (queue.LoadBalanceType == LoadBalanceType.Rules)
            {
                IDocument document = workItem.Document;
                bool updateDoc = false;
                if (existingUserGroup != null)
                {
                    // Check existing assignment
                    DocumentxAssignment assignment =
                        _legacyQueueDataAccess.GetDocumentAssignment<DocumentxAssignment>(DataSourceName, queue.LifeCycleID, queue.ID, workItem.DocumentID, 0, existingUserGroupID, 0, 
                            delegate(object dbObject) {
                                // The mapping is the same as in the user path. This lookup passes
                                // the group ID in the middle member slot, with the user and role
                                // slots at 0.
                                itemlcxuser dbItemLCxUser = (itemlcxuser)dbObject;
                                return new DocumentxAssignment(
                                    dbItemLCxUser.lcnum,
                                    dbItemLCxUser.statenum,
                                    dbItemLCxUser.itemnum,
                                    dbItemLCxUser.usernum,
                                    dbItemLCxUser.usergroupnum,
                                    dbItemLCxUser.rolenum);
                            });
                    if (assignment == null)
                    {
                        throw new MeldanixException(string.Format("Document ID {0} is not currently assigned to user group ID {1}", workItem.DocumentID, existingUserGroupID), "LBERR_ITEM_NOT_ASSIGNED_TO");
                    }

                    if (reassignType == ReassignType.Reassign)
                    {
                        // remove the specified existing assignment
                        _legacyQueueDataAccess.RemoveWorkItemRulesBasedLoadBalanceUserGroupAssignment(session.DataSourceName,
                            queue.LifeCycleID, queue.ID, workItem.DocumentID, existingUserGroupID);
                        queue.LogLoadBalancingAssignment(session, (IWorkItem)document, LoadBalancingOperations.Remove, null, new[] { existingUserGroupID });
                        if (queue.DeleteLoadBalancedAssigneeKeyword(session, (IWorkItem)document, existingUserGroupID, false, false) && !updateDoc)
                        {
                            updateDoc =true;
                        }
                    }
                }

                // Remove all existing workitem assignments
                if (reassignType == ReassignType.Reset && existingUserGroupID != 0)
                {
                    // Reset clears every row for the document in this queue before the new group
                    // is added, including any user or role rows.
                    _legacyQueueDataAccess.RemoveWorkItemRulesBasedLoadBalanceAssignments(DataSourceName,
                        queue.LifeCycleID, queue.ID, workItem.DocumentID);
                    queue.LogLoadBalancingAssignment(session, (IWorkItem)document, LoadBalancingOperations.RemoveAll, null, null);
                    if (queue.DeleteLoadBalancedAssigneeKeyword(session, (IWorkItem)document, existingUserGroupID, true, false) && !updateDoc)
                    {
                        updateDoc =true;
                    }
                }

                if (newUserGroup != null)
                {
                    AssignmentInfo assignmentInfo = null;
                    if (queue.LoadBalanceMemberType == LoadBalanceMemberType.UserGroup)
                    {
                        // Check new assignment
                        DocumentxAssignment assignment =
                            _legacyQueueDataAccess.GetDocumentAssignment<DocumentxAssignment>(DataSourceName, workItem.LifeCycleID, workItem.QueueID, workItem.DocumentID, 0, newUserGroup.ID, 0,
                                delegate(object dbObject)
                                {
                                    itemlcxuser dbItemLCxUser = (itemlcxuser)dbObject;
                                    return new DocumentxAssignment(
                                        dbItemLCxUser.lcnum,
                                        dbItemLCxUser.statenum,
                                        dbItemLCxUser.itemnum,
                                        dbItemLCxUser.usernum,
                                        dbItemLCxUser.usergroupnum,
                                        dbItemLCxUser.rolenum);
                                });

                        if (assignment == null)
                        {
                            if (assignmentInfo == null)
                            {
                                assignmentInfo = new AssignmentInfo(workItem);
                            }
                            this.AssignUserGroupToWorkItem(assignmentInfo, newUserGroup);
                        }
                    }

                    if (assignmentInfo != null)
                    {
                        assignmentInfo.Save(DataSourceName, _legacyQueueDataAccess, false);
                        queue.LogLoadBalancingAssignment(session, (IWorkItem)document, LoadBalancingOperations.Add, new[] { newUserGroupID }, null);
                        // Trigger an assignment change event
                        AssignmentChangedEvent assignmentChangedEvent = new AssignmentChangedEvent(session, workItem.WorkItem, this, newUserGroupID);
                        WorkflowEvent.ExecuteQueueEvent(session, workItem.WorkItem, new TaskExecutorSettings(), this, (QueueWorkflowEventCategory)assignmentChangedEvent.WorkflowEventCategory, assignmentChangedEvent.Callback);
                    }
                    // The keyword insert runs even when the group row already existed. Only its
                    // return value decides whether the document is stored.
                    if (queue.InsertLoadBalancedAssigneeKeyword(session, (IWorkItem)document, newUserGroupID, false) && !updateDoc)
                    {
                        updateDoc =true;
                    }
                }

                if (updateDoc)
                {
                    CoreUtils.StoreDocument(session, (IWorkItem)document);
                }
            }
            else
            {
                // A group assignment clears the user field.
                workItem.AssignedToUserID = 0;
                workItem.AssignedToGroupID = newUserGroup != null ? newUserGroup.ID : 0;
            }
        }

        private void ReassignWorkItemToRole(ISession session, ILegacyWorkItem workItem, long existingRoleID, long newRoleID, ReassignType reassignType)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.DoNotVerify(existingRoleID);
            Guard.VerifyArgumentGreaterThanEqualZero(newRoleID, "newRoleID");

            IQueue queue = workItem.Queue;
            ICoreObjectList<IRole> loadBalanceRoles = queue.LoadBalanceConfiguration.GetLoadBalancedMemberRoles(session);

            // The throw below does not look at the balance type. Any Reassign that names a nonzero
            // role missing from the configured roles fails, whether or not the queue is
            // rules-based.
            IRole existingRole = loadBalanceRoles.Find(existingRoleID);
            IRole newRole = loadBalanceRoles.Find(newRoleID);

            // It is an error to specify an existing role if ReassignType is not reassign
            if (existingRoleID != 0 && existingRole == null && reassignType == ReassignType.Reassign)
            {
                throw new Exception(string.Format("Invalid existing role ID {0}", existingRoleID));
            }

            if (newRoleID != 0 && newRole == null)
            {
                throw new Exception(string.Format("Invalid assign to role ID {0}", newRoleID));
            }

            IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace(session);
            if (existingRole != null && newRole != null)
            {
                // The role traces identify the document by IdentificationStringShort, where the
                // user and group traces use DocumentID.
                trace.Write("Reassigning document ID " + workItem.WorkItem.IdentificationStringShort +
                    " in queue " + queue.ToIDNameString() +
                    "' from role " + existingRole.ToIDNameString() +
                    " to role " + newRole.ToIDNameString());
            }
            else if (existingRole != null && newRole == null)
            {
                trace.Write("Unassigning document ID " + workItem.WorkItem.IdentificationStringShort +
                    " in queue " + queue.ToIDNameString() +
                    " from role " + existingRole.ToIDNameString());
            }
            else if (existingRole == null && newRole != null)
            {
                trace.Write("Assigning document ID " + workItem.WorkItem.IdentificationStringShort +
                    " in queue " + queue.ToIDNameString() +
                    " to role " + newRole.ToIDNameString());
            }

            // Unlike users and groups, roles always take the rules-based path, whatever the
            // queue's balance type.
            IDocument document = workItem.Document;
            bool updateDoc = false;
            // Example: a non-rules role queue with existing role 3 still queries and removes role
            // rows here, because no balance-type branch wraps this code.
            if (existingRole != null)
            {
                // check existing assignment
                DocumentxAssignment assignment =
                        _legacyQueueDataAccess.GetDocumentAssignment<DocumentxAssignment>(DataSourceName, queue.LifeCycleID, queue.ID, workItem.DocumentID, 0, 0, existingRoleID,
                            delegate(object dbObject) {
                                // The mapping is the same as in the user path. This lookup passes
                                // the role ID in the last member slot.
                                itemlcxuser dbItemLCxUser = (itemlcxuser)dbObject;
                                return new DocumentxAssignment(
                                    dbItemLCxUser.lcnum,
                                    dbItemLCxUser.statenum,
                                    dbItemLCxUser.itemnum,
                                    dbItemLCxUser.usernum,
                                    dbItemLCxUser.usergroupnum,
                                    dbItemLCxUser.rolenum);
                            });

                if (assignment == null)
                {
                    throw new MeldanixException(string.Format("Document ID {0} is not currently assigned to role ID {1}", workItem.DocumentID, existingRoleID), "LBERR_ITEM_NOT_ASSIGNED_TO");
                }

                if (reassignType == ReassignType.Reassign)
                {
                    // remove the specified existing assignment, or all before adding the new assignment
                    _legacyQueueDataAccess.RemoveWorkItemRulesBasedLoadBalanceRoleAssignment(session.DataSourceName, queue.LifeCycleID, queue.ID, workItem.DocumentID, existingRoleID);
                    queue.LogLoadBalancingAssignment(session, (IWorkItem)document, LoadBalancingOperations.Remove, null, new[] { existingRoleID });
                    if (queue.DeleteLoadBalancedAssigneeKeyword(session, (IWorkItem)document, existingRoleID, false, false) &&
                        !updateDoc)
                    {
                        updateDoc =true;
                    }
                }
            }

            // Remove all existing workitem assignments
            if (reassignType == ReassignType.Reset && existingRoleID != 0)
            {
                // Reset example: a Reset from role 3 to role 8 verifies role 3's row and removes
                // every row of the document. It logs RemoveAll, clears keywords with the all flag,
                // then adds role 8.
                _legacyQueueDataAccess.RemoveWorkItemRulesBasedLoadBalanceAssignments(DataSourceName, queue.LifeCycleID, queue.ID, workItem.DocumentID);
                queue.LogLoadBalancingAssignment(session, (IWorkItem)document, LoadBalancingOperations.RemoveAll, null, null);
                if (queue.DeleteLoadBalancedAssigneeKeyword(session, (IWorkItem)document, existingRoleID, true, false) && !updateDoc)
                {
                    updateDoc =true;
                }
            }

            if (newRole != null)
            {
                AssignmentInfo assignmentInfo = null;
                if (queue.LoadBalanceMemberType == LoadBalanceMemberType.Role)
                {
                    // check new assignment
                    DocumentxAssignment assignment =
                        _legacyQueueDataAccess.GetDocumentAssignment<DocumentxAssignment>(DataSourceName, workItem.LifeCycleID, workItem.QueueID, workItem.DocumentID, 0, 0, newRole.ID,
                            delegate(object dbObject)
                            {
                                itemlcxuser dbItemLCxUser = (itemlcxuser)dbObject;
                                return new DocumentxAssignment(
                                    dbItemLCxUser.lcnum,
                                    dbItemLCxUser.statenum,
                                    dbItemLCxUser.itemnum,
                                    dbItemLCxUser.usernum,
                                    dbItemLCxUser.usergroupnum,
                                    dbItemLCxUser.rolenum);
                            });

                    // A role row is added only when missing. A non-rules queue reaching
                    // AssignRoleToWorkItem throws NotSupportedException.
                    if (assignment == null)
                    {
                        if (assignmentInfo == null)
                        {
                            assignmentInfo = new AssignmentInfo(workItem);
                        }
                        this.AssignRoleToWorkItem(assignmentInfo, newRole);
                    }
                }

                if (assignmentInfo != null)
                {
                    // As in the other paths, the save comes first, then the Add log, then the
                    // event, which carries newRoleID.
                    assignmentInfo.Save(DataSourceName, _legacyQueueDataAccess, false);
                    queue.LogLoadBalancingAssignment(session, (IWorkItem)document, LoadBalancingOperations.Add, new[] { newRoleID }, null);
                    // Trigger an assignment change event
                    AssignmentChangedEvent assignmentChangedEvent = new AssignmentChangedEvent(session, workItem.WorkItem, this, newRoleID);
                    WorkflowEvent.ExecuteQueueEvent(session, workItem.WorkItem, new TaskExecutorSettings(), this, (QueueWorkflowEventCategory)assignmentChangedEvent.WorkflowEventCategory, assignmentChangedEvent.Callback);
                }

                if (queue.InsertLoadBalancedAssigneeKeyword(session, (IWorkItem)document, newRoleID, false) && !updateDoc)
                {
                    updateDoc =true;
                }
            }

            if (updateDoc)
            {
                CoreUtils.StoreDocument(session, (IWorkItem)document);
            }
        }

        private void AssignUserToWorkItem(AssignmentInfo assignmentInfo, IUserInfo user)
        {
            Guard.VerifyArgumentNotNull(assignmentInfo, "assignmentInfo");
            Guard.VerifyArgumentNotNull(user, "user");

            // The queue comes from the work item held by assignmentInfo. Example: a rules queue
            // assigning user 8 to document 100 in queue 5 of life cycle 2 queues the row (2, 5,
            // 100, 8, 0, 0).
            IQueue queue = assignmentInfo.Queue;
            IDocument document = assignmentInfo.Document;

            // Rules-based queues collect a row to be saved later by AssignmentInfo.Save. Other
            // queues overwrite the single assignee on the work item instead.
            if (queue.LoadBalanceType == LoadBalanceType.Rules)
            {
                DocumentxAssignment assignment = new DocumentxAssignment(queue.LifeCycleID, queue.ID, document.ID, user.ID, 0, 0);
                assignmentInfo.Assignments.Add(assignment);
            }
            else
            {
                assignmentInfo.WorkItem.AssignedToUserID = user.ID;
                assignmentInfo.WorkItem.AssignedToGroupID = 0;
            }
        }

        private void AssignUserGroupToWorkItem(AssignmentInfo assignmentInfo, IUserGroupInfo userGroup)
        {
            Guard.VerifyArgumentNotNull(assignmentInfo, "assignmentInfo");
            Guard.VerifyArgumentNotNull(userGroup, "userGroup");

            IQueue queue = assignmentInfo.Queue;
            IDocument document = assignmentInfo.Document;

            // Example row for group 6 on the same document and queue: (2, 5, 100, 0, 6, 0).
            if (queue.LoadBalanceType == LoadBalanceType.Rules)
            {
                DocumentxAssignment assignment = new DocumentxAssignment(queue.LifeCycleID, queue.ID, document.ID, 0, userGroup.ID, 0);
                assignmentInfo.Assignments.Add(assignment);
            }
            else
            {
                assignmentInfo.WorkItem.AssignedToUserID = 0;
                assignmentInfo.WorkItem.AssignedToGroupID = userGroup.ID;
            }
        }

        private void AssignRoleToWorkItem(AssignmentInfo assignmentInfo, IRole role)
        {
            Guard.VerifyArgumentNotNull(assignmentInfo, "assignmentInfo");
            Guard.VerifyArgumentNotNull(role, "role");

            IQueue queue = assignmentInfo.Queue;
            IDocument document = assignmentInfo.Document;

            // Only the rules path can record a role. Example row for role 3: (2, 5, 100, 0, 0, 3).
            if (queue.LoadBalanceType == LoadBalanceType.Rules)
            {
                DocumentxAssignment assignment = new DocumentxAssignment(queue.LifeCycleID, queue.ID, document.ID, 0, 0, role.ID);
                assignmentInfo.Assignments.Add(assignment);
            }
            else
            {
                throw new NotSupportedException(string.Format("Documents cannot be assigned to roles in {0} type queues", queue.LoadBalanceType));
            }
        }

        /// <summary>
        /// Clears both single-assignee fields in memory. For rules-based queues it also deletes
        /// every stored assignment row. The work item itself is not persisted here.
        /// </summary>
        private void RemoveAllAssignmentsFromWorkItem(ISession session, ILegacyWorkItem item)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");

            // Both fields are zeroed before the balance-type check, so even rules-based items
            // leave here with both single-assignee fields at 0.
            item.AssignedToUserID = 0;
            item.AssignedToGroupID = 0;

            if (item.Queue.LoadBalanceType == LoadBalanceType.Rules)
            {
                // Rows are deleted by the item's life cycle, queue and document IDs, using this
                // queue's data source name.
                _legacyQueueDataAccess.RemoveWorkItemRulesBasedLoadBalanceAssignments(DataSourceName,
                    item.LifeCycleID, item.QueueID, item.DocumentID);
            }
        }

        protected override TaskExecutionResult RebalanceWorkItemInternal(ISession session,
            IWorkItem workItem, 
            IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.DoNotVerify(allowedSuspendedTaskTypes);

            IDocument document = workItem as IDocument;
            if (document == null)
            {
                throw new InvalidOperationException("Work item " + workItem.IdentificationStringShort + " is not a document");
            }

            // Work items are looked up per life cycle, so the queue ID must still be compared
            // against this queue.
            ILegacyWorkItem legacyWorkItem = LegacyWorkItem.Find(session, document, LifeCycleID);
            IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace(session);
            // A document that is not in this life cycle, or that sits in another queue of the same
            // life cycle, is only traced as an error. Nothing is rebalanced in that case.
            if ((legacyWorkItem == null) || (legacyWorkItem.QueueID != ID))
            {
                trace.Write(WorkflowTraceLevel.Error,
                    String.Format("Document ID {0} does not exist in queue {1}", document.ID, this));
                return TaskExecutionResult.None;
            }

            trace.Write(String.Format("Rebalancing document ID {0} in queue {1}", document.ID, this));

            // Clear assignment if need to for Legacy Queues
            // Note legacy LBs expect the old assignment to be cleared
            long oldAssigneeID = 0;
            // Only non-rules queues keep one assignee on the work item itself. Reading it after
            // RemoveAllAssignmentsFromWorkItem would always give zero, so this read has to come
            // first.
            if(LoadBalanceType != LoadBalanceType.Rules)
            {
                // Example: a non-rules user queue whose item holds user 5 captures 5 here.
                // Clearing then zeroes the fields and LoadBalance picks a member, say 9. The
                // Remove log lists 5 and the event carries 9.
                legacyWorkItem.GetAssignment(out oldAssigneeID);
            }
            
            // Every assignment is cleared before LoadBalance(true) runs, so the balancer starts
            // from an unassigned item. For non-rules queues, the old assignee must be captured
            // first (1359), because clearing zeroes AssignedToUserID and AssignedToGroupID.
            RemoveAllAssignmentsFromWorkItem(session, legacyWorkItem);
            // Rules-based queues log a RemoveAll because their rows were deleted. Non-rules queues
            // log only the removal of the captured assignee, further down.
            if (LoadBalanceType == LoadBalanceType.Rules)
            {
                legacyWorkItem.Queue.LogLoadBalancingAssignment(session, (IWorkItem)document, LoadBalancingOperations.RemoveAll,
                                        null, null);
            }
            ((IWorkItemInQueue)legacyWorkItem).LoadBalance(true);
            // For non-rules queues, the new single assignee set by LoadBalance must be written
            // back through UpdateWorkItem. The removal of the captured old assignee is logged
            // before the new assignment is logged.
            if(LoadBalanceType != LoadBalanceType.Rules)
            {
                _legacyQueueDataAccess.UpdateWorkItem(session.DataSourceName, legacyWorkItem);
                legacyWorkItem.Queue.LogLoadBalancingAssignment(session,
                                        ((IWorkItemInQueue)legacyWorkItem).WorkItem, LoadBalancingOperations.Remove, 
                                        null, oldAssigneeID.AsEnumerable());
                legacyWorkItem.LogLoadBalanceAssignment();
            }
            // The assignee keyword is refreshed for both queue types, after the assignment is
            // stored or rebuilt.
            UpdateLoadBalancedAssigneeKeyword(session, (IWorkItem)document);

            // Trigger an assignment change event
             AssignmentChangedEvent assignmentChangedEvent =
                    new AssignmentChangedEvent(session, workItem, this, 
                                        (legacyWorkItem.AssignedToGroupID == 0) ? legacyWorkItem.AssignedToUserID : legacyWorkItem.AssignedToGroupID);
             // The event carries the work item's group ID when that is nonzero, and otherwise its
             // user ID, as LoadBalance left them.
             WorkflowEvent.ExecuteQueueEvent(session, workItem, new TaskExecutorSettings(), this, 
                                            (QueueWorkflowEventCategory)assignmentChangedEvent.WorkflowEventCategory, assignmentChangedEvent.Callback);

            // Load-balancing work runs only for rules-based queues that have a work task list. Any
            // other queue returns TaskExecutionResult.None even after a successful rebalance.
            if (LoadBalanceType == LoadBalanceType.Rules && LoadBalancingWorkTaskList != null)
            {
                // The document is wrapped as a one-item sequence, and allowedSuspendedTaskTypes
                // reaches the task service through TaskExecutionSettings. The task service's
                // result becomes this method's result.
                return _taskExecutionService.ExecuteLoadBalancingWork(session, 
                    EnumerableUtils.AsEnumerable(document).Cast<IWorkItem>(), this,
                    new TaskExecutionSettings { AllowedSuspendedTaskTypes = allowedSuspendedTaskTypes } );
            }

            return TaskExecutionResult.None;
        }

        public IDocumentQuery GetDocumentQuery(ISession session, IDocumentQuery originalQuery)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(originalQuery, "originalQuery");


            // Wraps a caller query with default queue settings and returns the DocumentQuery of
            // the DocumentWorkItemQuery built around it.
            return GetDocumentQuery(session, originalQuery, null);
        }

        public IDocumentQuery GetDocumentQuery(ISession session, QueueQuerySettings settings)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(settings, "settings");


            // Builds a query from settings alone, with no caller query to start from.
            return GetDocumentQuery(session, null, settings);
        }

        private IDocumentQuery GetDocumentQuery(ISession session, object originalQuery, QueueQuerySettings originalSettings)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(originalQuery);
            Guard.DoNotVerify(originalSettings);

            // The settings are copied so the caller's QueueQuerySettings are never modified. When
            // no settings are given, defaults are used.
            QueueQuerySettings settings = (originalSettings == null) ? new QueueQuerySettings() : new QueueQuerySettings(originalSettings);
            // The strategy receives the copy, so any changes it makes to settings stay out of the
            // caller's instance.
            IQueueQueryStrategy queueStrategy = CreateQueueQueryStrategy(session, settings);

            // originalQuery is typed as object and cast to Meldanix.Core.DocumentQuery. A null
            // query stays null through the cast.
            DocumentWorkItemQuery workItemQuery = new DocumentWorkItemQuery(session, queueStrategy, (Meldanix.Core.DocumentQuery)originalQuery);

            return workItemQuery.DocumentQuery;
        }

        public IWorkItemResults GetDocuments(ISession session, IDocumentQuery documentQuery)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(documentQuery);


            // Uses fresh default settings for the strategy.
            return GetDocuments(session, documentQuery, new QueueQuerySettings());
        }

        public IWorkItemResults GetDocuments(ISession session, IDocumentQuery documentQuery, QueueQuerySettings settings)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(documentQuery);
            Guard.DoNotVerify(settings);


            // Unlike the query builders, this passes settings through without copying and casts
            // the session to Meldanix.Core.Session. The results come from the base GetWorkItems.
            IQueueQueryStrategy queueStrategy = CreateQueueQueryStrategy(session, settings);

            DocumentWorkItemQuery workItemQuery = new DocumentWorkItemQuery((Meldanix.Core.Session)session, queueStrategy, (Meldanix.Core.DocumentQuery)documentQuery);

            return GetWorkItems(session, workItemQuery);
        }

        public long GetDocumentCount(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, "session");


            // Counts with default settings through the settings overload, so its security-keyword
            // join rule applies.
            return GetDocumentCount(session, new QueueQuerySettings());
        }

        public long GetDocumentCount(ISession session, IDocumentQuery documentQuery)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(documentQuery, "documentQuery");

            // Counts from the caller's query with default settings. The join adjustment made by
            // the settings-only overload does not happen here.
            return GetDocumentQuery(session, documentQuery, null).ExecuteCount();
        }

        public long GetDocumentCount(ISession session, QueueQuerySettings originalSettings)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(originalSettings, "originalSettings");

            QueueQuerySettings settings = (originalSettings == null) ? new QueueQuerySettings() : new QueueQuerySettings(originalSettings);
            // The work-item-type table is joined only when the queue and the settings both respect
            // security keywords and some document type has security keywords. Otherwise the count
            // skips that join.
            if (!(RespectSecurityKeywords && settings.RespectSecurityKeywords && SecurityKeywordDocumentTypes.Count > 0))
            {
                settings.JoinWorkItemTypeSpecificTable = false;
            }

            // Example: the queue respects security keywords but no document type has any, so the
            // join is switched off. Only the copy is changed.
            return GetDocumentQuery(session, settings).ExecuteCount();
        }

        public long GetDocumentCount(ISession session, IDocumentQuery documentQuery, QueueQuerySettings settings)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(documentQuery);
            Guard.VerifyArgumentNotNull(settings, "settings");

            // GetDocumentQuery copies the settings, and no join adjustment is made here.
            return GetDocumentQuery(session, documentQuery, settings).ExecuteCount();
        }
        private void Trace(ISession session, int skipStackFrames, string message, params object[] args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.DoNotVerify(skipStackFrames);
            Guard.StringIsNotNullOrWhitespace(message, "message");
            Guard.DoNotVerify(args);

            // One extra frame is skipped so the trace reports the caller of this helper rather
            // than the helper itself.
            WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Verbose, skipStackFrames + 1, message, args);
        }

        /// <summary>
        /// Collects the rows to add for a single work item and writes them together in Save.
        /// </summary>
        private class AssignmentInfo
        {
            /// <summary>
            /// The work item whose queue and document each queued row is built from.
            /// </summary>
            private readonly ILegacyWorkItem _workItem;
            /// <summary>
            /// Rows queued by the Assign*ToWorkItem methods. The list itself is exposed, and Save
            /// writes the rows in insertion order.
            /// </summary>
            private readonly List<DocumentxAssignment> _assignments = new List<DocumentxAssignment>();

            public AssignmentInfo(ILegacyWorkItem workItem)
            {
                Guard.VerifyArgumentNotNull(workItem, "workItem");

                _workItem = workItem;
            }

            public IQueue Queue
            {
                get
                {
                    return _workItem.Queue;
                }
            }

            public IDocument Document
            {
                get
                {
                    return _workItem.Document;
                }
            }

            public ILegacyWorkItem WorkItem
            {
                get
                {
                    return _workItem;
                }
            }

            public List<DocumentxAssignment> Assignments
            {
                get
                {
                    return _assignments;
                }
            }

            /// <summary>
            /// When saveWorkItem is set, the work item is updated before the rows are added. Each
            /// row is added as-is, with no duplicate check.
            /// </summary>
            public void Save(string dataSourceName, ILegacyQueueDataAccess dataAccess, bool saveWorkItem)
            {
                Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
                Guard.VerifyArgumentNotNull(dataAccess, "dataAccess");

                // Every caller in this class passes false, so only the queued rows are written.
                if (saveWorkItem)
                {
                    dataAccess.UpdateWorkItem(dataSourceName, _workItem);
                }

                foreach (DocumentxAssignment assignment in _assignments)
                {
                    // Each row goes to AddDocumentAssignment with its six IDs in the order life
                    // cycle, queue, document, user, group, role.
                    dataAccess.AddDocumentAssignment(dataSourceName, assignment.LifeCycleID, assignment.QueueID, assignment.DocumentID, assignment.UserID, assignment.UserGroupID, assignment.RoleID);
                }
            }
        }

        /// <summary>
        /// Holds one assignment row. Exactly one of the user, group or role IDs is expected to be
        /// nonzero, and the others are left 0.
        /// </summary>
        private class DocumentxAssignment
        {
            /// <summary>
            /// All six IDs are read-only and fixed at construction.
            /// </summary>
            private readonly long _lifeCycleID;
            private readonly long _queueID;
            private readonly long _documentID;
            private readonly long _userID;
            private readonly long _userGroupID;
            private readonly long _roleID;

            /// <summary>
            /// Rows built from query results also pass through these checks. A stored row with a
            /// zero life cycle, queue or document ID would therefore make the mapping delegate
            /// throw.
            /// </summary>
            public DocumentxAssignment(long lifeCycleID, long queueID, long documentID, long userID, long userGroupID, long roleID)
            {
                // The life cycle, queue and document IDs must be positive. The member IDs are not
                // checked, since 0 marks an unused slot.
                Guard.VerifyArgumentGreaterThanZero(lifeCycleID, "lifeCycleID");
                Guard.VerifyArgumentGreaterThanZero(queueID, "queueID");
                Guard.VerifyArgumentGreaterThanZero(documentID, "documentID");
                Guard.DoNotVerify(userID);
                Guard.DoNotVerify(userGroupID);
                Guard.DoNotVerify(roleID);

                _lifeCycleID = lifeCycleID;
                _queueID = queueID;
                _documentID = documentID;
                _userID = userID;
                _userGroupID = userGroupID;
                _roleID = roleID;
            }

            public long LifeCycleID
            {
                get
                {
                    return _lifeCycleID;
                }
            }

            public long QueueID
            {
                get
                {
                    return _queueID;
                }
            }

            public long DocumentID
            {
                get
                {
                    return _documentID;
                }
            }

            public long UserID
            {
                get
                {
                    return _userID;
                }
            }

            public long UserGroupID
            {
                get
                {
                    return _userGroupID;
                }
            }

            public long RoleID
            {
                get
                {
                    return _roleID;
                }
            }
        }
    }
}
