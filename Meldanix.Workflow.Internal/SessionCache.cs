/*
 * Declares two session-scoped contracts. ISessionCache takes an ISession in every member, unlike
 * IDataSourceCache, which keys by data source name. It hands out queues, life cycles, task lists,
 * user properties, workflow and HTML properties, a trace and the last execution status.
 * ISessionCacheFacade bundles providers, data access objects and services as read-only properties.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Keywords;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Internal.CallWebService;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Internal.CallWCFService;
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.Workflow.Internal
{
    public interface ISessionCache
    {
        ICoreObjectList<ILifeCycle> GetLifeCycles(ISession session);
        ICoreObjectList<IQueue> GetQueues(ISession session);
        ICoreObjectList<ITaskList> GetAdhocTasks(ISession session);
        ICoreObjectList<ITaskList> GetSystemTasks(ISession session);
        ICoreObjectList<IApiTask> GetApiTasks(ISession session);
        IRelatedItemsDisplayInfo GetRelatedItemsDisplayInfo(ISession session);
        ICoreObjectList<IQueue> GetMRMQueues(ISession session);
        /// <summary>
        /// Hands out a CookieContainer per session, so cookies are held per session.
        /// </summary>
        CookieContainer GetCookieContainer(ISession session);
        ICoreObjectList<IApprovalProcess> GetAllApprovalProcesses(ISession session);

        /// <summary>
        /// Returns a dictionary with details on the current values for session user properties.  These are temporary properties that
        /// are stored in memory only like session variables.  The properties are stored as their original object types (not serialized)
        /// so these object values will ONLY be available while the application is running.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        IDictionary<string, IPropertyBagValue> GetSessionUserProperties(ISession session);
        /// <summary>
        /// No key is passed, so addFunc and updateFunc act on a single object per session; addFunc
        /// supplies an object and updateFunc maps an object to an object.
        /// </summary>
        void AddOrUpdateSessionUserProperties(ISession session, Func<object> addFunc, Func<object, object> updateFunc);
        IWorkflowProperties GetWorkflowProperties(ISession session);
        IHTMLProperties GetHTMLProperties(ISession session);
        IIntermediateKeywordRecordList GetIntermediateKeywordRecords(ISession session);
        /// <summary>
        /// Paired with GetLastExecutionStatus on the same session.
        /// </summary>
        void SetLastExecutionStatus(ISession session, LastExecutionStatus status);
        LastExecutionStatus GetLastExecutionStatus(ISession session);
        /// <summary>
        /// Overload of GetQueues narrowed by a QueueUserOption; RefreshQueueUserOptions takes the
        /// same option type.
        /// </summary>
        ICoreObjectList<IQueue> GetQueues(ISession session, QueueUserOption option);
        /// <summary>
        /// Takes a ready-built queue list for the session rather than computing it.
        /// </summary>
        void SetCombinedInboxQueues(ISession session, ICoreObjectList<IQueue> queueList);
        void RefreshQueueUserOptions(ISession session, QueueUserOption option);
        /// <summary>
        /// Returns a long while SetAutoOpenQueueOfCurrentUser takes an IQueue, so callers get a
        /// number back, not the queue object.
        /// </summary>
        long GetAutoOpenQueueOfCurrentUser(ISession session);
        void SetAutoOpenQueueOfCurrentUser(ISession session, IQueue queue);
        IWorkflowTrace GetWorkflowTrace(ISession session);
        /// <summary>
        /// Maps each task operation Guid to a string describing its executor state for this
        /// session.
        /// </summary>
        IDictionary<Guid, string> GetTaskOperationIDToTaskExecutorStateMap(ISession session);
        ICoreObjectList<IAction> GetActions(ISession session);
        ICoreObjectList<IRule> GetRules(ISession session);
        ICoreObjectList<ITaskList> GetTaskLists(ISession session);
    }

    /// <summary>
    /// Exposes the life cycle, queue and task list providers, their data access objects and the
    /// permission, trace, task execution and approvals services.
    /// </summary>
    internal interface ISessionCacheFacade
    {
        ILifeCycleProvider LifeCycleProvider { get; }
        IQueueProvider QueueProvider { get; }
        ILifeCycleDataAccess LifeCycleDataAccess { get; }
        IPermissionService PermissionService { get; }
        ITaskListProvider TaskListProvider { get; }
        ITaskListDataAccess TaskListDataAccess { get; }
        IWorkflowTraceProvider WorkflowTraceProvider { get; }
        IQueueDataAccess QueueDataAccess { get; }
        ITaskExecutionUtils TaskExecutionUtils { get; }
        IApprovalsDataAccess ApprovalsDataAccess { get; }
    }
}
