/*
 * Builds the inputs, choice lists and result rows that workflow report services use for life
 * cycles, queues, ad hoc task lists and approval processes. The input definitions describe the
 * report parameters, and the values-domain methods list the choices for a given life cycle, where
 * 0 means every life cycle. The configuration methods turn saved queue or "queue:task" ids into a
 * tree of life cycle, queue and task nodes, each with an isChecked state. The no-access methods
 * query the access tables for the configured users and groups and report every principal and
 * selected item with no matching row. Enum extensions map load-balance and work-item values to
 * localized labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Core;
using Meldanix.Core.ReportServices.CoreAbstractions;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Structs;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using Meldanix.WorkView;

namespace Meldanix.Workflow.Core.ReportServices
{
    /// <summary>
    /// Static helpers for report services. The class has to be static, top level and non-generic
    /// because it declares the GetAsString extension methods.
    /// </summary>
    internal static class Utilities
    {
        /// <summary>
        /// Builds the required, single-instance life-cycle parameter on the life-cycle number
        /// column. Its choices are an "all" entry with value 0, followed by every life cycle the
        /// session can see, sorted by localized name. The two values-domain methods below treat 0
        /// as "no life-cycle filter".
        /// </summary>
        public static InputDefinition CreateLifeCycleInputDefinition(ISession session)
        {
            Guard.DoNotVerify(session);
            List<LabeledValue> lifeCycleValuesDomain = new List<LabeledValue>();
            // The "all" entry is added before the sorted range so it always stays first in the
            // list.
            lifeCycleValuesDomain.Add(new LabeledValue(Strings.GetString("STR_RC_OPTION_ALL"), 0L));
            List<ILifeCycle> list = ServiceProvider.GetRequiredService<ILifeCycleProvider>().GetLifeCycles(session.SafelyCastToSession()).OrderBy((ILifeCycle lc) => lc.NameLocalized).ToList();
            lifeCycleValuesDomain.AddRange(list.Select((ILifeCycle lc) => new LabeledValue(lc.NameLocalized, lc.ID)));
            // RestrictUserInputToDomain limits the parameter to the listed values, so 0 or a
            // life-cycle ID are the only values it accepts.
            return new InputDefinition(lifecycle.Columns.LCNUM, InputDataType.Enumerable)
            {
                AllowMultipleInstanceBinaryOp = false,
                AllowSelectibleLogicalOperator = false,
                EnableMultipleInstances = false,
                Caption = Strings.GetString("STR_RC_WORKFLOWLIFECYCLE"),
                InputRequired = true,
                ValuesDomain = lifeCycleValuesDomain,
                RestrictUserInputToDomain = true
            };
        }

        /// <summary>
        /// Builds the required queue parameter on the state number column. It allows multiple
        /// selections and is linked to the "lcnum" source through ReverseAutoFillSources. Unlike
        /// the life-cycle input, it sets no ValuesDomain and does not restrict input to a domain.
        /// </summary>
        public static InputDefinition CreateQueueInputDefinition(ISession session)
        {
            Guard.DoNotVerify(session);
            return new InputDefinition(lcstate.Columns.STATENUM, InputDataType.Enumerable)
            {
                AllowMultipleInstanceBinaryOp = false,
                AllowSelectibleLogicalOperator = false,
                EnableMultipleInstances = false,
                AllowMultipleSelections = true,
                ReverseAutoFillSources = EnumerableUtils.AsEnumerable("lcnum"),
                Caption = Strings.GetString("STR_RC_WORKFLOWQUEUE"),
                HelpText = Strings.GetString("STR_RS_LARGE_QUEUE_SELECTION_WARNING"),
                InputRequired = true
            };
        }

        /// <summary>
        /// Builds the required ad hoc task parameter on the task list number column. It has the
        /// same multi-select shape and the same "lcnum" link as the queue parameter.
        /// </summary>
        public static InputDefinition CreateAdhocTaskInputDefinition(ISession session)
        {
            Guard.DoNotVerify(session);
            return new InputDefinition(tasklist.Columns.TASKLISTNUM, InputDataType.Enumerable)
            {
                AllowMultipleInstanceBinaryOp = false,
                AllowSelectibleLogicalOperator = false,
                EnableMultipleInstances = false,
                AllowMultipleSelections = true,
                ReverseAutoFillSources = EnumerableUtils.AsEnumerable("lcnum"),
                Caption = Strings.GetString("STR_RC_AD_HOC_TASK"),
                HelpText = Strings.GetString("STR_RS_LARGE_TASK_SELECTION_WARNING"),
                InputRequired = true
            };
        }

        /// <summary>
        /// Returns queue choices as (localized name, queue ID) pairs. A life-cycle ID of 0 lists
        /// every queue the provider returns for the session. Any other ID lists only that life
        /// cycle's queues. The queues are fetched when the query is built, but sorting and
        /// projection are deferred until the result is enumerated.
        /// </summary>
        public static IEnumerable<LabeledValue> CreateQueueValuesDomainForLifeCycle(ISession session, long lifeCycleId)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(lifeCycleId);
            if (lifeCycleId == 0L)
            {
                return from q in ServiceProvider.GetRequiredService<IQueueProvider>().GetQueues(session)
                       orderby q.NameLocalized
                       select new LabeledValue(q.NameLocalized, q.ID);
            }
            // The life cycle is looked up by data source name and ID.
            ILifeCycle lifeCycle = ServiceProvider.GetRequiredService<ILifeCycleProvider>().GetLifeCycle(session.DataSourceName, lifeCycleId);
            if (lifeCycle != null)
            {
                return from q in lifeCycle.GetQueues(session)
                       orderby q.NameLocalized
                       select new LabeledValue(q.NameLocalized, q.ID);
            }
            // An ID that matches no life cycle gives an empty list rather than an exception.
            return Enumerable.Empty<LabeledValue>();
        }

        /// <summary>
        /// Returns ad hoc task choices for a life cycle. All ad hoc tasks are fetched and sorted by
        /// localized name first, then filtered, so the sort order carries through. For example,
        /// with lifeCycleId 5 and tasks A (life cycle 5) and B (life cycle 7), only A is returned.
        /// With 0, both are returned.
        /// </summary>
        public static IEnumerable<LabeledValue> CreateAdHocTasksValuesDomainForLifeCycle(ISession session, long lifeCycleId)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(lifeCycleId);
            List<ITaskList> list = new List<ITaskList>();
            foreach (ITaskList item in from o in ServiceProvider.GetRequiredService<ITaskListProvider>().GetAdhocTasks(session)
                                       orderby o.NameLocalized
                                       select o)
            {
                if (lifeCycleId == 0 || item.LifeCycleID == lifeCycleId)
                {
                    list.Add(item);
                }
            }
            // The filtered tasks are already in a materialized list, so only the projection to
            // LabeledValue is deferred.
            return from tl in list
                   select new LabeledValue(tl.NameLocalized, tl.ID);
        }

        /// <summary>
        /// Builds the configuration tree for plain numeric queue ids, without task nodes. The cast
        /// to Session throws InvalidCastException if the ISession given is another implementation.
        /// </summary>
        public static ElementList GetQueueConfiguration(ISession session, IEnumerable<string> ids, bool includeLoadBalanceInfo = false)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(ids);
            return QueueConfiguration.GetConfiguration((Session)session, ids, includeLoadBalanceInfo: includeLoadBalanceInfo);
        }

        /// <summary>
        /// Same as GetQueueConfiguration, but the ids take the "queue:task" form and the tree
        /// includes task nodes.
        /// </summary>
        public static ElementList GetTaskListConfigruation(ISession session, IEnumerable<string> ids, bool includeLoadBalanceInfo = false)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(ids);
            return QueueConfiguration.GetConfiguration((Session)session, ids, includeTasks: true, includeLoadBalanceInfo: includeLoadBalanceInfo);
        }

        /// <summary>
        /// Lists every configured user (usertype 0) or group (usertype 1) that has no access to
        /// each selected queue. It produces one row per principal and queue, holding the queue and
        /// life-cycle names. Access is read as state numbers and compared against queue IDs, so a
        /// queue's ID is the state number it is matched on.
        /// </summary>
        public static ElementList GetConfiguredUserWithNoAccessToQueues(Element commandData, Session session, IEnumerable<string> ids)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(commandData);
            Guard.DoNotVerify(ids);
            IQueueProvider provider = ServiceProvider.GetRequiredService<IQueueProvider>();
            ElementList elementList = new ElementList();
            // Each id must parse as a long, or Convert throws FormatException. An id that resolves
            // to no queue stays in the list as null and is skipped when rows are built.
            List<IQueue> list = new List<IQueue>(ids.Select((string id) => provider.GetQueue(session.DataSourceName, Convert.ToInt64(id))));
            // With no queues there is nothing to compare, so an empty list is returned before any
            // query runs.
            if (!list.HasItems())
            {
                return elementList;
            }
            // commandData["users"] must hold an ElementList of data-provider user records. Each
            // record is split into the user and group maps, with each map value an empty list of
            // granted state numbers.
            ElementList userNames = (ElementList)commandData["users"];
            CreateUserUserGroupAccessMaps(userNames, out var users, out var userGroups);
            // Computed once. When there are no users, the group-only query runs, and it returns no
            // user column, so the user part of each row is read only when users exist.
            bool hasUsers = users.HasItems();
            // The ids are parsed again for the query. ExecuteQueueAccessQuery picks the query
            // shape from which maps have keys, and the using block disposes the reader.
            using (Meldanix.Data.IDisposableResults results = ExecuteQueueAccessQuery(ReportingDashboardsProvider.GetRequiredService<IDataProviderExecutionDataAccess>(), session.DataSourceName, ids.Select((string id) => Convert.ToInt64(id)), users.Keys, userGroups.Keys))
            {
                foreach (AggregateDataObject item in results)
                {
                    userglcstate dataObject = item.GetDataObject<userglcstate>();
                    // The row's group gains this state, but only if the group is one of the
                    // configured groups. Rows for groups that are reached only through a user's
                    // membership fail TryGetValue and add nothing here. The Contains check keeps
                    // each state listed once.
                    if (userGroups.TryGetValue(dataObject.usergroupnum, out var value) && !value.Contains(dataObject.statenum))
                    {
                        value.Add(dataObject.statenum);
                    }
                    if (hasUsers)
                    {
                        userxusergroup dataObject2 = item.GetDataObject<userxusergroup>();
                        // A user gains the state that their group grants. For example, if user 7
                        // is in group 3 and group 3 has state 12, then 12 is added to users[7], so
                        // queue 12 is not reported for user 7.
                        if (users.TryGetValue(dataObject2.usernum, out var value2) && !value2.Contains(dataObject.statenum))
                        {
                            value2.Add(dataObject.statenum);
                        }
                    }
                }
            }
            // For each user, every resolved queue whose ID is missing from that user's granted
            // states becomes a row with usertype 0.
            foreach (KeyValuePair<long, List<long>> user in users)
            {
                IEnumerable<IQueue> enumerable = from q in list
                                                 where q != null && !user.Value.Contains(q.ID)
                                                 select q;
                if (enumerable.HasItems())
                {
                    elementList.AddRange(from q in enumerable
                                         select new Element
                                         {
                                             ["usernum"] = user.Key,
                                             ["usertype"] = 0L,
                                             ["queuename"] = q.NameLocalized,
                                             ["lifecyclename"] = q.LifeCycle.NameLocalized
                                         });
                }
            }
            // Groups are handled the same way, with usertype 1. Their granted states come only
            // from direct group rows.
            foreach (KeyValuePair<long, List<long>> userGroup in userGroups)
            {
                IEnumerable<IQueue> enumerable2 = from q in list
                                                  where q != null && !userGroup.Value.Contains(q.ID)
                                                  select q;
                if (enumerable2.HasItems())
                {
                    elementList.AddRange(from q in enumerable2
                                         select new Element
                                         {
                                             ["usernum"] = userGroup.Key,
                                             ["usertype"] = 1L,
                                             ["queuename"] = q.NameLocalized,
                                             ["lifecyclename"] = q.LifeCycle.NameLocalized
                                         });
                }
            }
            return elementList;
        }

        /// <summary>
        /// Runs one of three access queries. The combined query runs when both users and groups are
        /// configured. The user query runs when only users are. Otherwise, including when neither
        /// has entries, the group query runs. The order of the InClauseList arguments must match
        /// the order of the In.Values clauses in each query: queues, then groups, then users.
        /// </summary>
        private static Meldanix.Data.IDisposableResults ExecuteQueueAccessQuery(IDataProviderExecutionDataAccess dataAccess, string dataSourceName, IEnumerable<long> queues, IEnumerable<long> userAccess, IEnumerable<long> userGroupAccess)
        {
            Guard.DoNotVerify(dataAccess);
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(queues);
            Guard.DoNotVerify(userAccess);
            Guard.DoNotVerify(userGroupAccess);
            if (userAccess.HasItems() && userGroupAccess.HasItems())
            {
                return dataAccess.ExecuteReader(dataSourceName, _getQueueAccessQuery, new InClauseList(queues), new InClauseList(userGroupAccess), new InClauseList(userAccess));
            }
            if (userAccess.HasItems())
            {
                return dataAccess.ExecuteReader(dataSourceName, _getQueueUserAccessQuery, new InClauseList(queues), new InClauseList(userAccess));
            }
            return dataAccess.ExecuteReader(dataSourceName, _getQueueUserGroupAccessQuery, new InClauseList(queues), new InClauseList(userGroupAccess));
        }

        /// <summary>
        /// Joins states to group access and left-joins group membership. It keeps rows whose state
        /// is selected and whose group or member user is configured. The left join keeps group
        /// access rows even when the group has no members.
        /// </summary>
        private static readonly IQuery _getQueueAccessQuery = Select.Columns(userglcstate.Columns.USERGROUPNUM, userglcstate.Columns.STATENUM, userxusergroup.Columns.USERNUM).From<lcstate>().InnerJoin<userglcstate>().On.Column(lcstate.Columns.STATENUM).Equals.Column(userglcstate.Columns.STATENUM).LeftOuterJoin<userxusergroup>()
            .On.Column(userglcstate.Columns.USERGROUPNUM)
            .Equals.Column(userxusergroup.Columns.USERGROUPNUM)
            .Where.Column(lcstate.Columns.STATENUM)
            .In.Values.And.BeginScope.Column(userglcstate.Columns.USERGROUPNUM)
            .In.Values.Or.Column(userxusergroup.Columns.USERNUM)
            .In.Values.EndScope.EndQuery;

        /// <summary>
        /// The user-only form uses an inner join because each row must carry a member user to match
        /// the user filter.
        /// </summary>
        private static readonly IQuery _getQueueUserAccessQuery = Select.Columns(userglcstate.Columns.USERGROUPNUM, userglcstate.Columns.STATENUM, userxusergroup.Columns.USERNUM).From<lcstate>().InnerJoin<userglcstate>().On.Column(lcstate.Columns.STATENUM).Equals.Column(userglcstate.Columns.STATENUM).InnerJoin<userxusergroup>()
            .On.Column(userglcstate.Columns.USERGROUPNUM)
            .Equals.Column(userxusergroup.Columns.USERGROUPNUM)
            .Where.Column(lcstate.Columns.STATENUM)
            .In.Values.And.Column(userxusergroup.Columns.USERNUM)
            .In.Values.EndQuery;

        /// <summary>
        /// The group-only form does not join membership, so its rows carry only the group and state
        /// numbers.
        /// </summary>
        private static readonly IQuery _getQueueUserGroupAccessQuery = Select.Columns(userglcstate.Columns.USERGROUPNUM, userglcstate.Columns.STATENUM).From<lcstate>().InnerJoin<userglcstate>().On.Column(lcstate.Columns.STATENUM).Equals.Column(userglcstate.Columns.STATENUM)
            .Where.Column(lcstate.Columns.STATENUM)
            .In.Values.And.Column(userglcstate.Columns.USERGROUPNUM)
            .In.Values.EndQuery;

        /// <summary>
        /// Task version of the no-access report. Each id is "queue:task". Rows come out per
        /// principal, per task list the principal cannot access, and per queue that task list was
        /// paired with. For example, the ids "10:4", "11:4" and "10:5" give the task-to-queues map
        /// {4: [10, 11], 5: [10]}. If a user lacks task 4, that user gets two rows, one for queue
        /// 10 and one for queue 11.
        /// </summary>
        public static ElementList GetConfiguredUserWithNoAccessToTasks(Element commandData, Session session, IEnumerable<string> ids)
        {
            Guard.DoNotVerify(commandData);
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(ids);
            IQueueProvider queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
            ElementList elementList = new ElementList();
            // The split is lazy, so it runs again for each enumeration: the grouping loop, the
            // syntax check and the queue lookup.
            IEnumerable<string[]> enumerable = ids.Select((string id) => id.Split(':'));
            Dictionary<long, List<long>> dictionary = new Dictionary<long, List<long>>();
            foreach (string[] item in enumerable)
            {
                // The key is the task list ID (second part) and the list value collects queue IDs
                // (first part). A repeated task appends to its existing list.
                if (dictionary.TryGetValue(Convert.ToInt64(item[1]), out var value))
                {
                    value.Add(Convert.ToInt64(item[0]));
                    continue;
                }
                value = new List<long>();
                value.Add(Convert.ToInt64(item[0]));
                dictionary.Add(Convert.ToInt64(item[1]), value);
            }
            // Throws if any id does not split into exactly two colon-separated parts.
            if (!enumerable.All((string[] id) => id.Count() == 2))
            {
                throw new ArgumentOutOfRangeException("Incorrect syntax of task ids");
            }
            Dictionary<long, IQueue> dictionary2 = new Dictionary<long, IQueue>();
            // Distinct keeps each queue ID once, so each key is added a single time. A queue ID
            // that resolves to nothing is stored with a null value.
            dictionary2.AddRange(enumerable.Select((string[] id) => Convert.ToInt64(id[0])).Distinct().Select((long id) => new KeyValuePair<long, IQueue>(id, queueProvider.GetQueue(session.DataSourceName, id))));
            ITaskListProvider taskListProv = ServiceProvider.GetRequiredService<ITaskListProvider>();
            Dictionary<long, ITaskList> dictionary3 = new Dictionary<long, ITaskList>();
            // Task list IDs are already unique as keys of the grouping map. A task list that
            // cannot be resolved is stored as null.
            dictionary3.AddRange(dictionary.Keys.Select((long id) => new KeyValuePair<long, ITaskList>(id, taskListProv.GetTaskList(session.DataSourceName, id))));
            // These checks count entries, not resolved objects, so maps holding only nulls still
            // reach the query. Those null entries are then skipped when rows are built.
            if (!dictionary2.HasItems<KeyValuePair<long, IQueue>>() || !dictionary3.HasItems<KeyValuePair<long, ITaskList>>())
            {
                return elementList;
            }
            ElementList userNames = (ElementList)commandData["users"];
            CreateUserUserGroupAccessMaps(userNames, out var users, out var userGroups);
            bool hasUsers = users.HasItems();
            // The query is filtered by task list IDs, not by queue IDs.
            using (Meldanix.Data.IDisposableResults results = ExecuteTaskAccessQuery(ReportingDashboardsProvider.GetRequiredService<IDataProviderExecutionDataAccess>(), session.DataSourceName, dictionary3.Keys, users.Keys, userGroups.Keys))
            {
                foreach (AggregateDataObject item2 in results)
                {
                    usergxtasklist dataObject = item2.GetDataObject<usergxtasklist>();
                    // Same accumulation as the queue report, but with task list numbers instead of
                    // state numbers.
                    if (userGroups.TryGetValue(dataObject.usergroupnum, out var value2) && !value2.Contains(dataObject.tasklistnum))
                    {
                        value2.Add(dataObject.tasklistnum);
                    }
                    if (hasUsers)
                    {
                        userxusergroup dataObject2 = item2.GetDataObject<userxusergroup>();
                        if (users.TryGetValue(dataObject2.usernum, out var value3) && !value3.Contains(dataObject.tasklistnum))
                        {
                            value3.Add(dataObject.tasklistnum);
                        }
                    }
                }
            }
            // The inner indexers cannot miss a key. Every task ID is in both the grouping map and
            // the task-list map, and every paired queue ID is in the queue map.
            foreach (KeyValuePair<long, List<long>> user in users)
            {
                IEnumerable<long> enumerable2 = from t in dictionary.Keys
                                                where !user.Value.Contains(t)
                                                select t;
                if (!enumerable2.HasItems())
                {
                    continue;
                }
                foreach (long item3 in enumerable2)
                {
                    ITaskList tl = dictionary3[item3];
                    if (tl == null)
                    {
                        continue;
                    }
                    foreach (long item4 in dictionary[item3])
                    {
                        IQueue q = dictionary2[item4];
                        if (q != null)
                        {
                            elementList.Add(new Element
                            {
                                ["usernum"] = user.Key,
                                ["usertype"] = 0L,
                                ["queuename"] = q.NameLocalized,
                                ["lifecyclename"] = q.LifeCycle.NameLocalized,
                                ["task"] = tl.NameLocalized
                            });
                        }
                    }
                }
            }
            // Groups get the same expansion, with usertype 1.
            foreach (KeyValuePair<long, List<long>> userGroup in userGroups)
            {
                IEnumerable<long> enumerable3 = from t in dictionary.Keys
                                                where !userGroup.Value.Contains(t)
                                                select t;
                if (!enumerable3.HasItems())
                {
                    continue;
                }
                foreach (long item5 in enumerable3)
                {
                    ITaskList tl2 = dictionary3[item5];
                    if (tl2 == null)
                    {
                        continue;
                    }
                    foreach (long item6 in dictionary[item5])
                    {
                        IQueue q2 = dictionary2[item6];
                        if (q2 != null)
                        {
                            elementList.Add(new Element
                            {
                                ["usernum"] = userGroup.Key,
                                ["usertype"] = 1L,
                                ["queuename"] = q2.NameLocalized,
                                ["lifecyclename"] = q2.LifeCycle.NameLocalized,
                                ["task"] = tl2.NameLocalized
                            });
                        }
                    }
                }
            }
            return elementList;
        }

        /// <summary>
        /// Picks the task access query with the same rules as ExecuteQueueAccessQuery. The
        /// arguments are ordered as tasks, then groups, then users, to match the In.Values clauses.
        /// </summary>
        private static Meldanix.Data.IDisposableResults ExecuteTaskAccessQuery(IDataProviderExecutionDataAccess dataAccess, string dataSourceName, IEnumerable<long> tasks, IEnumerable<long> userAccess, IEnumerable<long> userGroupAccess)
        {
            Guard.DoNotVerify(dataAccess);
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(tasks);
            Guard.DoNotVerify(userAccess);
            Guard.DoNotVerify(userGroupAccess);
            if (userAccess.HasItems() && userGroupAccess.HasItems())
            {
                return dataAccess.ExecuteReader(dataSourceName, _getTaskAccessQuery, new InClauseList(tasks), new InClauseList(userGroupAccess), new InClauseList(userAccess));
            }
            if (userAccess.HasItems())
            {
                return dataAccess.ExecuteReader(dataSourceName, _getTaskUserAccessQuery, new InClauseList(tasks), new InClauseList(userAccess));
            }
            return dataAccess.ExecuteReader(dataSourceName, _getTaskUserGroupAccessQuery, new InClauseList(tasks), new InClauseList(userGroupAccess));
        }

        /// <summary>
        /// Task access rows left-joined to group membership. The optional filter applies to the
        /// membership table's group and user columns.
        /// </summary>
        private static readonly IQuery _getTaskAccessQuery = Select.Columns(userxusergroup.Columns.USERNUM, usergxtasklist.Columns.USERGROUPNUM, usergxtasklist.Columns.TASKLISTNUM).From<usergxtasklist>().LeftOuterJoin<userxusergroup>()
            .On.Column(usergxtasklist.Columns.USERGROUPNUM)
            .Equals.Column(userxusergroup.Columns.USERGROUPNUM)
            .Where.Column(usergxtasklist.Columns.TASKLISTNUM)
            .In.Values.And.BeginScope.Column(userxusergroup.Columns.USERGROUPNUM)
            .In.Values.Or.Column(userxusergroup.Columns.USERNUM)
            .In.Values.EndScope.EndQuery;

        /// <summary>
        /// The user-only form uses an inner join so each row carries a member user that matches the
        /// user filter.
        /// </summary>
        private static readonly IQuery _getTaskUserAccessQuery = Select.Columns(userxusergroup.Columns.USERNUM, usergxtasklist.Columns.USERGROUPNUM, usergxtasklist.Columns.TASKLISTNUM).From<usergxtasklist>().InnerJoin<userxusergroup>()
            .On.Column(usergxtasklist.Columns.USERGROUPNUM)
            .Equals.Column(userxusergroup.Columns.USERGROUPNUM)
            .Where.Column(usergxtasklist.Columns.TASKLISTNUM)
            .In.Values.And.Column(userxusergroup.Columns.USERNUM)
            .In.Values.EndQuery;

        /// <summary>
        /// The group-only form also inner-joins membership and filters on the membership group
        /// column, so it returns one row per group membership of each configured group.
        /// </summary>
        private static readonly IQuery _getTaskUserGroupAccessQuery = Select.Columns(userxusergroup.Columns.USERNUM, usergxtasklist.Columns.USERGROUPNUM, usergxtasklist.Columns.TASKLISTNUM).From<usergxtasklist>().InnerJoin<userxusergroup>()
            .On.Column(usergxtasklist.Columns.USERGROUPNUM)
            .Equals.Column(userxusergroup.Columns.USERGROUPNUM)
            .Where.Column(usergxtasklist.Columns.TASKLISTNUM)
            .In.Values.And.Column(userxusergroup.Columns.USERGROUPNUM)
            .In.Values.EndQuery;

        /// <summary>
        /// Converts each element to a rptdataproviderxuser and splits the records by usertype: 0
        /// goes to users and 1 goes to groups. Both maps are keyed by usernum, which holds the
        /// group number for group records, and each key starts with an empty list. Records with any
        /// other usertype are dropped. A repeated usernum within one type makes ToDictionary throw
        /// ArgumentException. The projection is lazy, so ToDataObject runs once per map.
        /// </summary>
        private static void CreateUserUserGroupAccessMaps(ElementList dataproviderusers, out Dictionary<long, List<long>> users, out Dictionary<long, List<long>> userGroups)
        {
            Guard.DoNotVerify(dataproviderusers);
            IEnumerable<rptdataproviderxuser> enumerable = dataproviderusers.Select((Element e) => e.ToDataObject<rptdataproviderxuser>());
            users = enumerable.Where((rptdataproviderxuser u) => u.usertype == 0L).ToDictionary((rptdataproviderxuser u) => u.usernum, (rptdataproviderxuser u) => new List<long>());
            userGroups = enumerable.Where((rptdataproviderxuser ug) => ug.usertype == 1).ToDictionary((rptdataproviderxuser ug) => ug.usernum, (rptdataproviderxuser ug) => new List<long>());
        }

        /// <summary>
        /// Maps each load-balance type to its localized label. Values not listed, such as an
        /// integer cast to the enum, get the "unknown" label.
        /// </summary>
        public static string GetAsString(this LoadBalanceType type)
        {
            switch (type)
            {
                case LoadBalanceType.AlloctedPercentage:
                    return Strings.GetString("STR_RC_ALLOCATED_PERCENTAGE");
                case LoadBalanceType.InOrder:
                    return Strings.GetString("STR_RC_IN_ORDER");
                case LoadBalanceType.KeyWordBased:
                    return Strings.GetString("STR_RC_KEYWORD_BASED");
                case LoadBalanceType.MatchKeyWordToUserName:
                    return Strings.GetString("STR_RC_MATCH_KW_TO_USERNAME");
                case LoadBalanceType.NoBalance:
                    return Strings.GetString("STR_RC_UNBALANCED");
                case LoadBalanceType.Priority:
                    return Strings.GetString("STR_RC_BY_PRIORITY");
                case LoadBalanceType.RuleBased:
                    return Strings.GetString("STR_RC_RULES_BASED");
                case LoadBalanceType.ShortestQueue:
                    return Strings.GetString("STR_RC_SHORTEST_QUEUE");
                default:
                    return Strings.GetString("STR_RC_UNKNOWN");
            }
        }

        /// <summary>
        /// Localized label for a work item type, with the "unknown" label for values not listed.
        /// </summary>
        public static string GetAsString(this WorkItemType type)
        {
            switch (type)
            {
                case WorkItemType.Folder:
                    return Strings.GetString("STR_RC_FOLDER");
                case WorkItemType.WorkViewObject:
                    return Strings.GetString("STR_RC_WORKVIEWOBJECT");
                case WorkItemType.SoftpakReference:
                    return Strings.GetString("STR_RC_MEDICAL_CHART");
                case WorkItemType.Entity:
                    return Strings.GetString("STR_RC_ENTITY");
                case WorkItemType.Document:
                    return Strings.GetString("STR_RC_DOCUMENT");
                case WorkItemType.None:
                    return Strings.GetString("STR_RC_NONE");
                default:
                    return Strings.GetString("STR_RC_UNKNOWN");
            }
        }

        /// <summary>
        /// Localized label for a load-balance member type, with the "unknown" label for values not
        /// listed.
        /// </summary>
        public static string GetAsString(this LoadBalanceMemberType type)
        {
            switch (type)
            {
                case LoadBalanceMemberType.None:
                    return Strings.GetString("STR_RC_NONE");
                case LoadBalanceMemberType.Roles:
                    return Strings.GetString("STR_RC_ROLES");
                case LoadBalanceMemberType.Users:
                    return Strings.GetString("STR_RC_USERS");
                case LoadBalanceMemberType.UserGroups:
                    return Strings.GetString("STR_RC_USERGROUPS");
                default:
                    return Strings.GetString("STR_RC_UNKNOWN");
            }
        }

        /// <summary>
        /// Returns (ID, label) pairs for the queue's load-balance members. It uses the member kind
        /// the queue reports to pick the typed GetLoadBalanceMembers overload. Users are labeled
        /// with DisplayName, and groups and roles with Name. None, any other kind, or a false
        /// result from the provider leaves the list empty.
        /// </summary>
        public static IEnumerable<KeyValuePair<long, string>> GetLoadBalanceMembers(ISession session, IQueue queue)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(queue);
            List<KeyValuePair<long, string>> list = new List<KeyValuePair<long, string>>();
            switch (queue.LoadBalanceMemberType)
            {
                case LoadBalanceMemberType.Users:
                {
                    Meldanix.ICoreObjectList<IUserInfo> members2;
                    if (queue.GetLoadBalanceMembers(session, out members2))
                    {
                        list.AddRange(members2.Select((IUserInfo ui) => new KeyValuePair<long, string>(ui.ID, ui.DisplayName)));
                    }
                    break;
                }
                case LoadBalanceMemberType.UserGroups:
                {
                    Meldanix.ICoreObjectList<IUserGroupInfo> members4;
                    if (queue.GetLoadBalanceMembers(session, out members4))
                    {
                        list.AddRange(members4.Select((IUserGroupInfo ugi) => new KeyValuePair<long, string>(ugi.ID, ugi.Name)));
                    }
                    break;
                }
                case LoadBalanceMemberType.Roles:
                {
                    Meldanix.ICoreObjectList<Meldanix.IRole> members3;
                    if (queue.GetLoadBalanceMembers(session, out members3))
                    {
                        list.AddRange(members3.Select((Meldanix.IRole r) => new KeyValuePair<long, string>(r.ID, r.Name)));
                    }
                    break;
                }
            }
            return list;
        }

        /// <summary>
        /// Builds the required, multi-select approval process parameter from every process
        /// available to the session, sorted by name. Unlike the life-cycle input, it has no "all"
        /// entry, and EnableMultipleInstances is left at its default.
        /// </summary>
        public static InputDefinition CreateApprovalProcessInputDefinition(ISession session)
        {
            Guard.DoNotVerify(session);
            IApprovalProcessProvider approvalProcessProvider = ServiceProvider.GetRequiredService<IApprovalProcessProvider>();
            List<LabeledValue> labeledValue = new List<LabeledValue>();
            labeledValue.AddRange(from o in approvalProcessProvider.GetAllApprovalProcessesForSession(session)
                                  orderby o.Name
                                  select new LabeledValue(o.Name, o.ID));
            return new InputDefinition(approvalprocess.Columns.APPROVALPROCNUM, InputDataType.Enumerable)
            {
                AllowMultipleInstanceBinaryOp = false,
                AllowSelectibleLogicalOperator = false,
                Caption = Strings.GetString("STR_RC_APPROVAL_PROCESSES"),
                HelpText = Strings.GetString("STR_RS_LARGE_APPROVAL_SELECTION_WARNING"),
                InputRequired = true,
                ValuesDomain = labeledValue,
                RestrictUserInputToDomain = true,
                AllowMultipleSelections = true
            };
        }

        /// <summary>
        /// Builds the configuration tree: life cycle nodes with a QueueList, queue nodes with a
        /// TaskList, and task nodes. Each node comes from CreateElement. isChecked holds "true",
        /// "false" or "intermediate" as a string. Configured (queue, task) pairs are removed from
        /// the shared list as their queues are visited, and the pairs left over are added as
        /// checked nodes at the end.
        /// </summary>
        private static class QueueConfiguration
        {
            /// <summary>
            /// Parses the ids into (queue, task) pairs, with a task of 0 meaning the whole queue.
            /// With tasks, "10:4" becomes (10, 4) and "10" becomes (10, 0). Without tasks, "10"
            /// becomes (10, 0). Each number must parse as a long.
            /// </summary>
            public static ElementList GetConfiguration(Session session, IEnumerable<string> ids, bool includeTasks = false, bool includeLoadBalanceInfo = false)
            {
                Guard.VerifyArgumentNotNull(session, "Session");
                Guard.DoNotVerify(ids);
                List<KeyValuePair<long, long>> list = new List<KeyValuePair<long, long>>();
                // A null ids leaves the list empty, so the tree is built with nothing selected.
                if (ids != null)
                {
                    foreach (string id in ids)
                    {
                        if (includeTasks)
                        {
                            string[] array = id.Split(':');
                            if (array.Count() == 2)
                            {
                                list.Add(new KeyValuePair<long, long>(Convert.ToInt64(array[0]), Convert.ToInt64(array[1])));
                            }
                            else
                            {
                                list.Add(new KeyValuePair<long, long>(Convert.ToInt64(array[0]), 0L));
                            }
                        }
                        else
                        {
                            list.Add(new KeyValuePair<long, long>(Convert.ToInt64(id), 0L));
                        }
                    }
                }
                Dictionary<long, Element> dictionary = new Dictionary<long, Element>();
                ElementList elementList = new ElementList("List");
                // Each life cycle that has at least one queue becomes a node, and its configured
                // pairs are removed from the list while it is built. Life cycles with no queue
                // nodes return null and are left out.
                foreach (ILifeCycle item in ServiceProvider.GetRequiredService<ILifeCycleProvider>().GetLifeCycles(session))
                {
                    Element element = CreateLifeCycleElement(session, item, list, includeTasks, includeLoadBalanceInfo);
                    if (element != null)
                    {
                        elementList.Add(element);
                        dictionary.Add(item.ID, element);
                    }
                }
                // The pairs still in the list belong to queues not reached through this session's
                // life cycles and their queues. Each such queue is added as a checked node.
                if (list.HasItems())
                {
                    IQueueProvider queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
                    foreach (long item2 in list.Select((KeyValuePair<long, long> kvp) => kvp.Key).Distinct())
                    {
                        // Queue IDs that resolve to nothing are skipped.
                        IQueue queue = queueProvider.GetQueue(session.DataSourceName, item2);
                        if (queue == null)
                        {
                            continue;
                        }
                        // A life cycle with no node yet gets a new checked node with an empty
                        // QueueList. An existing node that was "false" becomes "intermediate"
                        // because it now holds a checked queue.
                        if (!dictionary.TryGetValue(queue.LifeCycleID, out var value))
                        {
                            value = CreateElement(queue.LifeCycleID, queue.LifeCycle.NameLocalized, "true");
                            value["QueueList"] = new ElementList("QueueList");
                            elementList.Add(value);
                            dictionary.Add(queue.LifeCycleID, value);
                        }
                        else if (Convert.ToString(value["isChecked"]) == "false")
                        {
                            value["isChecked"] = "intermediate";
                        }
                        value["isExpanded"] = "true";
                        ElementList elementList2 = (ElementList)value["QueueList"];
                        // Looks for the queue's node by ID. The IDs are stored as longs, so
                        // Convert.ToInt64 compares them numerically.
                        Element element2 = elementList2.FirstOrDefault((Element e) => Convert.ToInt64(e["id"]) == queue.ID);
                        if (element2 == null)
                        {
                            // A new queue node is checked. Its load-balance fields are stored as
                            // long values, the same way CreateQueueElement stores them.
                            element2 = CreateElement(queue.ID, queue.NameLocalized, "true");
                            if (includeLoadBalanceInfo)
                            {
                                element2["loadBalanceBy"] = (long)queue.LoadBalanceMemberType;
                                element2["loadBalanceType"] = (long)queue.LoadBalanceType;
                            }
                            elementList2.Add(element2);
                        }
                        else if (Convert.ToString(element2["isChecked"]) == "false")
                        {
                            element2["isChecked"] = "intermediate";
                        }
                        element2["isExpanded"] = "true";
                        if (!includeTasks)
                        {
                            continue;
                        }
                        // Nodes created above have no TaskList key, so the cast yields null and
                        // the list is created on demand.
                        ElementList elementList3 = (ElementList)element2["TaskList"];
                        if (elementList3 == null)
                        {
                            elementList3 = new ElementList("TaskList");
                            element2["TaskList"] = elementList3;
                        }
                        ITaskListProvider taskListProvider = ServiceProvider.GetRequiredService<ITaskListProvider>();
                        // Queue IDs were made distinct above, so each queue's leftover pairs are
                        // walked once. Any pair whose task list cannot be resolved, including task
                        // 0, adds no node.
                        foreach (KeyValuePair<long, long> item3 in list.Where((KeyValuePair<long, long> kvp) => kvp.Key == queue.ID))
                        {
                            ITaskList taskList = taskListProvider.GetTaskList(session.DataSourceName, item3.Value);
                            if (taskList != null)
                            {
                                Element element3 = CreateElement(taskList.ID, taskList.NameLocalized, "true");
                                elementList3.Add(element3);
                            }
                        }
                    }
                }
                return elementList;
            }

            /// <summary>
            /// Builds a life-cycle node from the nodes of its queues, or returns null when no queue
            /// produced a node. For example, queue states true and false give "intermediate", all
            /// true give "true", and all false give "false".
            /// </summary>
            public static Element CreateLifeCycleElement(ISession session, ILifeCycle lifecycle, List<KeyValuePair<long, long>> configuredIDs, bool includeTasks, bool includeLoadBalanceInfo)
            {
                Guard.DoNotVerify(session);
                Guard.DoNotVerify(lifecycle);
                Guard.DoNotVerify(configuredIDs);
                Element result = null;
                // hasChildren means at least one child node exists. allChecked means every child
                // is fully checked. noneChecked means no child is checked at all.
                bool hasChildren = false;
                bool allChecked = true;
                bool noneChecked = true;
                ElementList elementList = new ElementList("QueueList");
                foreach (IQueue queue in lifecycle.GetQueues(session))
                {
                    Element element = CreateQueueElement((Session)session, queue, configuredIDs, includeTasks, includeLoadBalanceInfo, out var isChecked);
                    if (element != null)
                    {
                        hasChildren = true;
                        elementList.Add(element);
                        // A null isChecked (a partly checked queue) clears allChecked but leaves
                        // noneChecked set. The queue is treated as not checked when deciding whether
                        // the life cycle shows "false".
                        if (isChecked == true)
                        {
                            noneChecked = false;
                        }
                        else
                        {
                            allChecked = false;
                        }
                    }
                    // Each queue's pairs are removed whether or not they matched a node. This
                    // keeps GetConfiguration's leftover pass from adding the same queue twice.
                    configuredIDs.RemoveAll((KeyValuePair<long, long> kvp) => kvp.Key == queue.ID);
                }
                if (hasChildren)
                {
                    string checkState = (noneChecked ? "false" : (allChecked ? "true" : "intermediate"));
                    result = CreateElement(lifecycle.ID, lifecycle.NameLocalized, checkState);
                    result["QueueList"] = elementList;
                }
                return result;
            }

            /// <summary>
            /// Builds one queue node and reports its state through isChecked: true when fully
            /// checked with children, false when nothing is checked, and null when partly checked.
            /// With tasks, each of the queue's ad hoc user tasks becomes a child, checked when its
            /// (queue, task) pair was configured. Without tasks, the queue is checked only when a
            /// (queue, 0) pair exists.
            /// </summary>
            private static Element CreateQueueElement(Session session, IQueue queue, List<KeyValuePair<long, long>> configuredIDs, bool includeTasks, bool includeLoadBalanceInfo, out bool? isChecked)
            {
                Guard.DoNotVerify(session);
                Guard.DoNotVerify(queue);
                Guard.DoNotVerify(configuredIDs);
                bool hasChildren = false;
                bool allChecked = true;
                bool noneChecked = true;
                ElementList elementList = new ElementList("TaskList");
                Element element;
                if (includeTasks)
                {
                    foreach (ITaskList adHocUserTask in queue.GetAdHocUserTasks(session))
                    {
                        hasChildren = true;
                        // List.Remove compares KeyValuePair values by both key and value. It
                        // removes the first matching pair and returns whether one was found, so a
                        // matched task cannot be matched again.
                        bool taskSelected = configuredIDs.Remove(new KeyValuePair<long, long>(queue.ID, adHocUserTask.ID));
                        Element element2 = CreateElement(adHocUserTask.ID, adHocUserTask.NameLocalized, taskSelected ? "true" : "false");
                        elementList.Add(element2);
                        if (taskSelected)
                        {
                            noneChecked = false;
                        }
                        else
                        {
                            allChecked = false;
                        }
                    }
                    ITaskListProvider requiredService = ServiceProvider.GetRequiredService<ITaskListProvider>();
                    // The list is only read here. The pairs still present for this queue are those
                    // not matched to one of its ad hoc user tasks.
                    foreach (KeyValuePair<long, long> item in configuredIDs.Where((KeyValuePair<long, long> kvp) => kvp.Key == queue.ID))
                    {
                        // A task of 0 marks the whole queue as selected and forces allChecked back
                        // to true. For example, a queue whose tasks A and B are both unchecked,
                        // with a (queue, 0) pair, is shown as "true" while A and B stay "false".
                        if (item.Value == 0L)
                        {
                            hasChildren = true;
                            noneChecked = false;
                            allChecked = true;
                            continue;
                        }
                        ITaskList taskList = requiredService.GetTaskList(session.DataSourceName, item.Value);
                        if (taskList != null)
                        {
                            // A configured task list that is not among the queue's ad hoc user
                            // tasks is appended as a checked child. allChecked is left unchanged.
                            Element element3 = CreateElement(taskList.ID, taskList.NameLocalized, "true");
                            elementList.Add(element3);
                            hasChildren = true;
                            noneChecked = false;
                        }
                    }
                    // For example, with task A selected and task B not, noneChecked and allChecked
                    // are both false, so the queue is "intermediate".
                    string checkState = (noneChecked ? "false" : (allChecked ? "true" : "intermediate"));
                    element = CreateElement(queue.ID, queue.NameLocalized, checkState);
                }
                else
                {
                    // Without tasks, hasChildren is forced to true, so isChecked simply follows
                    // whether the (queue, 0) pair was found. The TaskList stays empty.
                    hasChildren = true;
                    allChecked = configuredIDs.Remove(new KeyValuePair<long, long>(queue.ID, 0L));
                    element = CreateElement(queue.ID, queue.NameLocalized, allChecked ? "true" : "false");
                }
                element["TaskList"] = elementList;
                // A queue with tasks but no ad hoc tasks and no pairs keeps allChecked true but
                // hasChildren false. It therefore reports false and shows "false".
                if (!allChecked)
                {
                    isChecked = (noneChecked ? new bool?(false) : ((bool?)null));
                }
                else
                {
                    isChecked = hasChildren;
                }
                if (includeLoadBalanceInfo && element != null)
                {
                    element["loadBalanceBy"] = (long)queue.LoadBalanceMemberType;
                    element["loadBalanceType"] = (long)queue.LoadBalanceType;
                }
                return element;
            }

            /// <summary>
            /// Creates a node with id, name, isChecked and hasAccess keys. isChecked is stored as a
            /// string, which is why callers compare it against "false".
            /// </summary>
            private static Element CreateElement(long id, string name, string isChecked, bool hasAccess = true)
            {
                Guard.DoNotVerify(id);
                Guard.DoNotVerify(name);
                Guard.DoNotVerify(isChecked);
                return new Element
                {
                    ["id"] = id,
                    ["name"] = name,
                    ["isChecked"] = isChecked,
                    ["hasAccess"] = hasAccess
                };
            }
        }
    }
}
