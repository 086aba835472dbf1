/*
 * Caches per-session workflow data, such as task lists, queues, life cycles, rules, actions and
 * property objects, inside each Session's own ServerCache, building each entry on first request
 * through AddOrGetExisting. Most getters pass a factory that reads from the data-access and
 * provider objects on ISessionCacheFacade or from IApiTaskDataAccess. A factory that fails is
 * logged and its key removed before the exception propagates. Derived entries chain together:
 * GetTaskLists walks life cycles and GetSystemTasks, GetActions and GetRules scan those task
 * lists, and GetRules also reads GetQueues and GetActions, so building one entry can fill others.
 * Setters and refresh methods write or drop entries so that the next getter reloads them, and
 * every cache access casts the ISession to Session to reach its cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Registered as a singleton, so one instance serves every session; per-session state lives
    /// only in each session's cache, never in this object's fields.
    /// </summary>
    [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(ISessionCache))]
    internal class SessionCache : CacheBase, ISessionCache
    {
        private const CacheKey SystemTasksKey = CacheKey.SystemTasks;
        private const CacheKey WorkflowPropertiesKey = CacheKey.WorkflowProperties;
        private const CacheKey HTMLPropertiesKey = CacheKey.HTMLProperties;
        private const CacheKey AllLifeCyclesKey = CacheKey.AllLifeCycles;
        private const CacheKey IntermediateKeywordRecordsKey = CacheKey.IntermediateKeywordRecords;
        private const CacheKey LastExecutionStatusKey = CacheKey.LastExecutionStatus;
        private const CacheKey CombinedInboxQueuesKey = CacheKey.CombinedInboxQueues;
        /// <summary>
        /// OwnedQueue results get their own key, apart from the combined inbox entry, so each
        /// option is cached and refreshed on its own.
        /// </summary>
        private const CacheKey OwnedQueuesKey = (CacheKey)80;
        private const CacheKey MRMQueuesKey = CacheKey.MRMQueues;
        private const CacheKey RelatedItemsDisplayInfoKey = CacheKey.RelatedItemsDisplayInfo;
        private const CacheKey AutoOpenQueueOfCurrentUserKey = CacheKey.AutoOpenQueueOfCurrentUser;
        private const CacheKey CookieContainerKey = CacheKey.CookieContainer;
        private const CacheKey AllApprovalProcessesKey = CacheKey.AllApprovalProcesses;
        private const CacheKey QueuesKey = CacheKey.Queues;
        private const CacheKey AdhocTasksKey = CacheKey.AdhocTasks;
        private const CacheKey SessionUserPropertiesKey = CacheKey.SessionUserProperties;
        private const CacheKey TraceKey = CacheKey.Trace;
        private const CacheKey TaskOperationIDToTaskExecutorStateMapKey = CacheKey.TaskOperationIDToTaskExecutorStateMap;
        private const CacheKey TaskListsKey = CacheKey.TaskLists;
        private const CacheKey ActionsKey = CacheKey.Actions;
        private const CacheKey RulesKey = CacheKey.Rules;
        private const CacheKey ApiTasksKey = CacheKey.WorkflowApiTasks;

        private readonly ISessionCacheFacade _sessionCacheFacade;
        private readonly IApiTaskDataAccess _apiTaskDataAccess;

        /// <summary>
        /// Both dependencies are checked with Guard before being stored; the facade supplies every
        /// data-access and provider object except the API task source.
        /// </summary>
        public SessionCache(ISessionCacheFacade sessionCacheFacade, IApiTaskDataAccess apiTaskDataAccess)
        {
            Guard.VerifyArgumentNotNull(sessionCacheFacade, nameof(sessionCacheFacade));
            Guard.VerifyArgumentNotNull(apiTaskDataAccess, nameof(apiTaskDataAccess));

            _sessionCacheFacade = sessionCacheFacade;
            _apiTaskDataAccess = apiTaskDataAccess;
        }

        #region ISessionCache members

        /// <summary>
        /// Service accounts get every task list in the data source that is flagged as a system
        /// task; other users get only the system task lists among their own task list IDs.
        /// </summary>
        public ICoreObjectList<ITaskList> GetSystemTasks(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return AddOrGetExisting(session, SystemTasksKey, () =>
            {
                var systemTasks = new CoreObjectList<ITaskList>();
                if (session.User.IsServiceAccount)
                {
                    // Any Tasklist that can be a system task
                    var taskLists = _sessionCacheFacade.TaskListDataAccess.GetAllTaskLists(session.DataSourceName);
                    foreach (var taskList in taskLists)
                    {
                        if (taskList.IsSystemTask)
                        {
                            systemTasks.Add(taskList);
                        }
                    }
                    return systemTasks;
                }

                // IDs that the provider cannot resolve come back as null and are skipped rather
                // than added.
                var taskListIDs = _sessionCacheFacade.TaskListDataAccess.GetTaskListIdsForUser(session.DataSourceName, session.User.ID);
                foreach (long taskListID in taskListIDs)
                {
                    var taskList = _sessionCacheFacade.TaskListProvider.GetTaskList(session.DataSourceName, taskListID);
                    if (taskList != null && taskList.IsSystemTask)
                    {
                        systemTasks.Add(taskList);
                    }
                }
                return systemTasks;
            });
        }

        /// <summary>
        /// The properties object is built around the workflow trace from the facade's trace
        /// provider, which is a separate object from the WorkflowTraceSession cached by
        /// GetWorkflowTrace.
        /// </summary>
        public IWorkflowProperties GetWorkflowProperties(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return AddOrGetExisting(session, WorkflowPropertiesKey, () =>
                new WorkflowProperties(_sessionCacheFacade.WorkflowTraceProvider.GetWorkflowTrace(session))
            );
        }

        public IHTMLProperties GetHTMLProperties(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return AddOrGetExisting(session, HTMLPropertiesKey, () => new HTMLProperties());
        }

        /// <summary>
        /// Life cycles are stored sorted by NameLocalized, so callers get them in that order
        /// without sorting again.
        /// </summary>
        public ICoreObjectList<ILifeCycle> GetLifeCycles(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return AddOrGetExisting(session, AllLifeCyclesKey,
            () => new CoreObjectList<ILifeCycle>(_sessionCacheFacade.LifeCycleDataAccess.GetAllLifeCyclesForSession(session)
                .OrderBy(o => o.NameLocalized)));
        }

        public IIntermediateKeywordRecordList GetIntermediateKeywordRecords(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return AddOrGetExisting(session, IntermediateKeywordRecordsKey, () => new IntermediateKeywordRecordList(session));
        }

        /// <summary>
        /// The status is stored by replacing any earlier value for the key, so only the most recent
        /// status is kept.
        /// </summary>
        public void SetLastExecutionStatus(ISession session, LastExecutionStatus status)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            ((Session)session).Cache.AddOrReplaceItem(LastExecutionStatusKey, status, true);
        }

        public LastExecutionStatus GetLastExecutionStatus(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            var status = GetSessionCache(session).GetItem(LastExecutionStatusKey);

            // A session that has never had a status set reads back as Success, not as a failure or
            // an exception.
            if (status == null)
            {
                return LastExecutionStatus.Success;
            }

            return (LastExecutionStatus)status;
        }

        /// <summary>
        /// Only CombinedInbox and OwnedQueue are supported; any other option throws
        /// ArgumentException before the cache is touched. Both cases load the user's option list
        /// and pass it through ValidateQueueList before caching.
        /// </summary>
        public ICoreObjectList<IQueue> GetQueues(ISession session, QueueUserOption option)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            switch (option)
            {
                case QueueUserOption.CombinedInbox:
                    return AddOrGetExisting(session, CombinedInboxQueuesKey, () =>
                    {
                        var list = _sessionCacheFacade.QueueDataAccess.GetQueueUserOptions(session.DataSourceName, option, session.User.ID);
                        return ValidateQueueList(session, option, list);
                    });
                case QueueUserOption.OwnedQueue:
                    return AddOrGetExisting(session, OwnedQueuesKey, () =>
                    {
                        var list = _sessionCacheFacade.QueueDataAccess.GetQueueUserOptions(session.DataSourceName, option, session.User.ID);
                        return ValidateQueueList(session, option, list);
                    });
                default:
                    throw new ArgumentException(string.Format("Invalid user option {0}", option));
            }
        }

        public void SetCombinedInboxQueues(ISession session, ICoreObjectList<IQueue> queueList)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(queueList, nameof(queueList));

            // The old entry is removed first so AddItem does not meet an existing entry for the
            // key; the supplied list is stored as given, without ValidateQueueList filtering.
            var cache = GetSessionCache(session);
            cache.RemoveItem(CombinedInboxQueuesKey, true);
            cache.AddItem(CombinedInboxQueuesKey, queueList, true);
        }

        public void RefreshQueueUserOptions(ISession session, QueueUserOption option)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // The owned-queue entry is dropped for OwnedQueue, otherwise the combined inbox entry;
            // the next GetQueues call rebuilds it.
            GetSessionCache(session).RemoveItem(option == QueueUserOption.OwnedQueue ? OwnedQueuesKey : CombinedInboxQueuesKey, true);
        }

        /// <summary>
        /// Starts from the provider's queues for the session and keeps only those whose QueueType
        /// is MRM; an empty result is cached as an empty list.
        /// </summary>
        public ICoreObjectList<IQueue> GetMRMQueues(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return AddOrGetExisting(session, MRMQueuesKey, () =>
            {
                var allQueues = _sessionCacheFacade.QueueProvider.GetQueues(session);
                var mrmQueues = new CoreObjectList<IQueue>();
                foreach (IQueue queue in allQueues)
                {
                    if (queue.QueueType == QueueType.MRM)
                    {
                        mrmQueues.Add(queue);
                    }
                }

                return mrmQueues;
            });
        }
        public IRelatedItemsDisplayInfo GetRelatedItemsDisplayInfo(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return AddOrGetExisting<IRelatedItemsDisplayInfo>(session, RelatedItemsDisplayInfoKey, () => new RelatedItemsDisplayInfo());
        }
        /// <summary>
        /// The ID is cached as a list of zero or one element so that "no auto-open queue" is cached
        /// too. For example, a stored ID of 0 or less gives an empty list, and FirstOrDefault then
        /// returns 0.
        /// </summary>
        public long GetAutoOpenQueueOfCurrentUser(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            var idList = AddOrGetExisting(session, AutoOpenQueueOfCurrentUserKey, () =>
            {
                var queueID = _sessionCacheFacade.QueueDataAccess.GetAutoOpenQueueID(session.DataSourceName, session.User.ID);
                var list = new List<long>(1);
                if (queueID > 0)
                {
                    list.Add(queueID);
                }
                return list;
            });

            return idList.FirstOrDefault();
        }

        /// <summary>
        /// A null queue is written as ID 0, which clears the user's auto-open queue in storage.
        /// </summary>
        public void SetAutoOpenQueueOfCurrentUser(ISession session, IQueue queue)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(queue);

            // take care of the case when 'queue' is null
            long queueID = 0;
            if (queue != null)
            {
                queueID = queue.ID;
            }

            // user-auto-open-queue-related
            _sessionCacheFacade.QueueDataAccess.SetUserAutoOpenQueueID(session.DataSourceName, session.User.ID, queueID);

            // Dropping the cached entry after the write makes the next
            // GetAutoOpenQueueOfCurrentUser read the new value from storage.
            GetSessionCache(session).RemoveItem(AutoOpenQueueOfCurrentUserKey, true);
        }

        /// <summary>
        /// One CookieContainer is kept per session, so cookies set during one call are seen by
        /// later calls in the same session.
        /// </summary>
        public CookieContainer GetCookieContainer(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return AddOrGetExisting(session, CookieContainerKey, () => new CookieContainer());
        }

        public ICoreObjectList<Meldanix.Workflow.WAM.IApprovalProcess> GetAllApprovalProcesses(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return AddOrGetExisting(session, AllApprovalProcessesKey,
                () => _sessionCacheFacade.ApprovalsDataAccess.GetAllApprovaProcessesForSession(session));
        }

        /// <summary>
        /// Unlike the option-based overload, this list comes straight from data access for the
        /// user's ID with no validation filter; GetRules reads it for transition rules.
        /// </summary>
        public ICoreObjectList<IQueue> GetQueues(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return AddOrGetExisting(session, QueuesKey,
                () => _sessionCacheFacade.QueueDataAccess.GetQueuesForUserID(session.DataSourceName, session.User.ID));
        }

        /// <summary>
        /// Uses the same per-user task list IDs as GetSystemTasks for non-service accounts, but
        /// keeps the lists that are not system tasks; unresolved IDs are skipped.
        /// </summary>
        public ICoreObjectList<ITaskList> GetAdhocTasks(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return AddOrGetExisting(session, AdhocTasksKey, () =>
            {
                var adhocTasks = new CoreObjectList<ITaskList>();
                var taskListIDs = _sessionCacheFacade.TaskListDataAccess.GetTaskListIdsForUser(session.DataSourceName, session.User.ID);
                foreach (long taskListID in taskListIDs)
                {
                    var taskList = _sessionCacheFacade.TaskListProvider.GetTaskList(session.DataSourceName, taskListID);
                    if (taskList != null && !taskList.IsSystemTask)
                    {
                        adhocTasks.Add(taskList);
                    }
                }

                return adhocTasks;
            });
        }

        #region Session User Properties

        /// <summary>
        /// Keys are compared with PropertyBagKeyComparer.Comparer, so lookups follow that comparer
        /// rather than default string equality. The same dictionary object is returned on later
        /// calls, so callers' edits persist in the session.
        /// </summary>
        public IDictionary<string, IPropertyBagValue> GetSessionUserProperties(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            var properties = AddOrGetExisting<IDictionary<string, IPropertyBagValue>>(session, SessionUserPropertiesKey,
                () => new Dictionary<string, IPropertyBagValue>(PropertyBagKeyComparer.Comparer));

            return properties;
        }

        /// <summary>
        /// Adapts the caller's parameterless add function and one-argument update function to the
        /// cache's callbacks, ignoring the key argument they receive. It shares the key with
        /// GetSessionUserProperties but does not go through AddOrGetExisting, so a failure here is
        /// neither logged nor followed by key removal.
        /// </summary>
        void ISessionCache.AddOrUpdateSessionUserProperties(ISession session, Func<object> addFunc, Func<object, object> updateFunc)
        {
            ((Session)session).Cache.AddOrUpdateItem(SessionUserPropertiesKey, (o => addFunc()), (o, v) => updateFunc(v));
        }

        #endregion

        #endregion

        /// <summary>
        /// Keeps a queue only if the provider's queue list for the session contains its ID, its
        /// life cycle is designed for core, and the user may set this option on it. For example,
        /// with options [A, B, C] and a provider list of [A, C], where C's life cycle is not
        /// designed for core, the result is [A].
        /// </summary>
        private ICoreObjectList<IQueue> ValidateQueueList(ISession session, QueueUserOption option, ICoreObjectList<IQueue> list)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(list, nameof(list));

            var filteredList = new CoreObjectList<IQueue>();

            var queueList = _sessionCacheFacade.QueueProvider.GetQueues(session);
            foreach (IQueue q in list)
            {
                if (queueList.Find(q.ID) != null)
                {
                    if (q.LifeCycle.IsDesignedForCore && q.CanUserSetQueueUserOption(session, option, true))
                    {
                        filteredList.Add(q);
                    }
                }
            }

            return filteredList;
        }

        /// <summary>
        /// Each session gets its own WorkflowTraceSession, created once and reused for later calls.
        /// </summary>
        public IWorkflowTrace GetWorkflowTrace(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return AddOrGetExisting(session, TraceKey,
                () => new Workflow.Core.Trace.WorkflowTraceSession(session));
        }

        /// <summary>
        /// Plain dictionary with the default Guid comparer; callers add and remove entries directly
        /// on the cached instance.
        /// </summary>
        public IDictionary<Guid, string> GetTaskOperationIDToTaskExecutorStateMap(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return AddOrGetExisting(session, TaskOperationIDToTaskExecutorStateMapKey, () => new Dictionary<Guid, string>());
        }

        /// <summary>
        /// Merges task lists reachable from life cycles with those reachable from system tasks,
        /// life-cycle lists first, adding a system-task list only when its ID is not already
        /// present. Building this entry also builds or reuses the SystemTasks entry.
        /// </summary>
        public ICoreObjectList<ITaskList> GetTaskLists(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return AddOrGetExisting(session, TaskListsKey, () =>
            {
                var taskLists = new CoreObjectList<ITaskList>(GetSessionAccessibleTaskListsInLifeCycles(session));
                foreach (ITaskList taskList in GetSessionAccessibleTaskListsInSystemTasks(session))
                {
                    if (taskLists.Find(taskList.ID) == null)
                    {
                        taskLists.Add(taskList);
                    }
                }
                return taskLists;
            });
        }

        /// <summary>
        /// Walks depth-first with an explicit stack from every non-null descendant task list of
        /// every queue in every life cycle. From each list it follows nested task lists, both
        /// branches of its rules, and both branches of its actions' pre-action rules. The ID check
        /// on the shared result list stops revisits, so shared or cyclic references end the walk
        /// instead of looping.
        /// </summary>
        private ICoreObjectList<ITaskList> GetSessionAccessibleTaskListsInLifeCycles(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            CoreObjectList<ITaskList> taskLists = new CoreObjectList<ITaskList>();
            foreach (var lifeCycle in _sessionCacheFacade.LifeCycleProvider.GetLifeCycles(session))
            {
                foreach (var queue in lifeCycle.GetQueues(session))
                {
                    var tasklists = queue.GetDescendantTaskLists(session).Where(o => o != null);
                    foreach (var tasklist in tasklists)
                    {
                        var taskListsToProcess = new Stack<ITaskList>();
                        taskListsToProcess.Push(tasklist);
                        while (taskListsToProcess.Any())
                        {
                            var taskList = taskListsToProcess.Pop();

                            // A list can be pushed more than once before it is first popped, so
                            // this check on pop is what finally prevents duplicates.
                            if (taskLists.Find(taskList.ID) != null)
                            {
                                continue;
                            }

                            taskLists.Add(taskList);

                            foreach (var child in taskList.Tasks.OfType<ITaskList>())
                            {
                                if (taskLists.Find(child.ID) == null)
                                {
                                    taskListsToProcess.Push(child);
                                }
                            }

                            foreach (var rule in taskList.Tasks.OfType<IRule>())
                            {
                                if (rule.OnTrueTaskList != null && taskLists.Find(rule.OnTrueTaskList.ID) == null)
                                {
                                    taskListsToProcess.Push(rule.OnTrueTaskList);
                                }
                                if (rule.OnFalseTaskList != null && taskLists.Find(rule.OnFalseTaskList.ID) == null)
                                {
                                    taskListsToProcess.Push(rule.OnFalseTaskList);
                                }
                            }

                            foreach (var action in taskList.Tasks.OfType<Action>())
                            {
                                if (action.PreActionRule != null)
                                {
                                    if (action.PreActionRule.OnTrueTaskList != null && taskLists.Find(action.PreActionRule.OnTrueTaskList.ID) == null)
                                    {
                                        taskListsToProcess.Push(action.PreActionRule.OnTrueTaskList);
                                    }
                                    if (action.PreActionRule.OnFalseTaskList != null && taskLists.Find(action.PreActionRule.OnFalseTaskList.ID) == null)
                                    {
                                        taskListsToProcess.Push(action.PreActionRule.OnFalseTaskList);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return taskLists;
        }

        /// <summary>
        /// Same stack walk as the life-cycle version but seeded from GetSystemTasks; it follows
        /// nested task lists and rule branches, but not pre-action rules of actions.
        /// </summary>
        private ICoreObjectList<ITaskList> GetSessionAccessibleTaskListsInSystemTasks(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            CoreObjectList<ITaskList> taskLists = new CoreObjectList<ITaskList>();
            Stack<ITaskList> taskListsToProcess = new Stack<ITaskList>(GetSystemTasks(session));
            while (taskListsToProcess.Any())
            {
                var taskList = taskListsToProcess.Pop();

                if (taskLists.Find(taskList.ID) != null)
                {
                    continue;
                }

                taskLists.Add(taskList);

                // Children are pushed without an ID check; duplicates are caught by the check when
                // they are popped.
                foreach (var child in taskList.Tasks.OfType<ITaskList>())
                {
                    taskListsToProcess.Push(child);
                }

                foreach (var rule in taskList.Tasks.OfType<IRule>())
                {
                    if (rule.OnTrueTaskList != null && taskLists.Find(rule.OnTrueTaskList.ID) == null)
                    {
                        taskListsToProcess.Push(rule.OnTrueTaskList);
                    }
                    if (rule.OnFalseTaskList != null && taskLists.Find(rule.OnFalseTaskList.ID) == null)
                    {
                        taskListsToProcess.Push(rule.OnFalseTaskList);
                    }
                }
            }

            return taskLists;
        }

        public ICoreObjectList<IAction> GetActions(ISession session)
        {
            return GetTasks<IAction>(session);
        }

        public ICoreObjectList<IRule> GetRules(ISession session)
        {
            return GetTasks<IRule>(session);
        }

        /// <summary>
        /// Only IAction and IRule are accepted, and each gets its own cache key. The entry gathers
        /// every task of that type from GetTaskLists, deduplicated by ID, so building it can also
        /// build the task list entries.
        /// </summary>
        private ICoreObjectList<TTask> GetTasks<TTask>(ISession session) where TTask : class, ITask
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            if (typeof(TTask) != typeof(IAction) && typeof(TTask) != typeof(IRule))
            {
                throw new ArgumentException("Ttask must be IAction or IRule");
            }

            CacheKey key = (typeof(TTask) == typeof(IAction) ? ActionsKey : RulesKey);
            return AddOrGetExisting<ICoreObjectList<TTask>>(session, key, () =>
            {
                // The casts to TTask below run only when fRule is true, that is, when TTask is
                // IRule, so each rule is cast to its own interface.
                bool fRule = (typeof(TTask) == typeof(IRule));
                ICoreObjectList<ITaskList> taskLists = GetTaskLists(session);
                CoreObjectList<TTask> tasks = new CoreObjectList<TTask>();

                foreach (ITaskList taskList in taskLists)
                {
                    foreach (TTask task in taskList.Tasks.OfType<TTask>())
                    {
                        if (tasks.Find(task.ID) == null)
                        {
                            tasks.Add(task);
                        }
                    }

                    // special case
                    if (fRule && taskList.IsFilterable)
                    {
                        foreach (IRule rule in taskList.FilterRules)
                        {
                            TTask task = (TTask)rule;
                            if (tasks.Find(task.ID) == null)
                            {
                                tasks.Add(task);
                            }
                        }
                    }
                }

                // special case: transition rules and pre-action rules
                if (fRule)
                {
                    // Transition rules come from the user's queues returned by GetQueues(session),
                    // which may fill the Queues entry as a side effect.
                    foreach (IQueue queue in GetQueues(session))
                    {
                        foreach (ITransition transition in queue.Transitions)
                        {
                            if (transition.Rule != null)
                            {
                                if (tasks.Find(transition.Rule.ID) == null)
                                {
                                    tasks.Add((TTask)transition.Rule);
                                }
                            }
                        }
                    }

                    // Calling GetActions from inside the rules factory builds or reuses the
                    // separate Actions entry; this nesting works because the two use different
                    // keys.
                    foreach (IAction action in GetActions(session))
                    {
                        if (action.PreActionRule != null)
                        {
                            if (tasks.Find(action.PreActionRule.ID) == null)
                            {
                                tasks.Add((TTask)action.PreActionRule);
                            }
                        }
                    }
                }

                return tasks;
            });
        }
        /// <summary>
        /// API tasks are stored sorted by NameLocalized, like the life cycle list.
        /// </summary>
        public ICoreObjectList<IApiTask> GetApiTasks(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            return AddOrGetExisting(session, ApiTasksKey, () =>
            {
                return new CoreObjectList<IApiTask>(_apiTaskDataAccess.GetAllApiTasksForSession(session)
                    .OrderBy(o => o.NameLocalized));
            });
        }

        /// <summary>
        /// Every cached getter funnels through here; the factory is handed to the session cache's
        /// GetOrAddItem together with the key.
        /// </summary>
        private T AddOrGetExisting<T>(ISession session, CacheKey cacheKey, Func<T> fnValueFactory)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(fnValueFactory, nameof(fnValueFactory));

            var cache = ((Session)session).Cache;

            try
            {
                return cache.GetOrAddItem(cacheKey, fnValueFactory);
            }
            catch (Exception e)
            {
                Logger.ILogger.LogWithProfile(Microsoft.Extensions.Logging.LogLevel.Error, "cache", e.Message);
                // On any exception the message is logged, the key's entry is removed and the
                // exception is rethrown unchanged, so a partly built value is not left under the
                // key for later calls.
                cache.RemoveItem(cacheKey, true);
                throw;
            }
        }

        /// <summary>
        /// The explicit cast means an ISession that is not a Session throws InvalidCastException
        /// here and in the other methods that cast the same way.
        /// </summary>
        private static ServerCache GetSessionCache(ISession session)
        {
            return ((Session)session).Cache;
        }

        private enum SessionCacheKey
        {
            SystemTasks = 0,
            WorkflowProperties = 1,
            HTMLProperties = 2,
            AllLifeCycles = 3,
            IntermediateKeywordRecords = 4,
            LastExecutionStatus = 5,
            CombinedInboxQueues = 6,
            AutoDisplayAllItems = 7,
            MRMQueues = 8,
            RelatedItemsDisplayInfo = 9,
            ActiveUnpublishedRuleSetIDs = 10,
            AutoOpenQueueOfCurrentUser = 11,
            CookieContainer = 12,
            AllApprovalProcesses = 13,
            Queues = 14,
            AdhocTasks = 15,
            SessionUserProperties = 16,
            Trace = 17,
            TaskOperationIDToTaskExecutorStateMap = 18,
            TaskLists = 19,
            Actions = 20,
            Rules = 21,
        }
    }
}
