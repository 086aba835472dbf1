/*
 * Reads and writes the database rows behind queue load balancing: the lcxstate checkvalue stored
 * per lifecycle and state, the users, user groups and roles attached to a queue, and the
 * advancedstate rows holding per-queue balancing settings. Each public method first checks that
 * the data source name is not blank and that the ids are at least zero. A zero queue or lifecycle
 * id returns an empty, zero or null result without touching the database. Otherwise the method
 * opens a new database context and runs one of the prebuilt static queries. Membership lookups
 * read lcstatexassignment for unity queues and lcstatexuser-based queries otherwise, then collapse
 * the rows into a set of ids. Settings rows are wrapped in LoadBalanceSetting objects that carry
 * the data source name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Core.LoadBalancer;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Data
{
    /// <inheritdoc />
    [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(IQueueLoadBalanceDataAccess))]
    [ExcludeFromUnitTestCodeCoverage("We cannot abstract away Meldanix.Data")]
    internal class QueueLoadBalanceDataAccess : DataAccessBase, IQueueLoadBalanceDataAccess
    {
        /// <summary>
        /// Gets unity lifecycle state assignments of a given assignment type for a queue
        /// </summary>
        private static readonly IQuery _getUnityLoadBalancedMembersQuery = Select.Columns(lcstatexassignment.Columns.ASSIGNMENTNUM)
                                                                            .From<lcstatexassignment>()
                                                                        .Where.Column(lcstatexassignment.Columns.ASSIGNMENTTYPE)
                                                                            .Equals.Value
                                                  .And.Column(lcstatexassignment.Columns.STATENUM)
                                                                            .Equals.Value
                                                  .EndQuery;

        /// <summary>
        /// Gets lc state checkvalue for load balancing legacy queues
        /// </summary>
        private static readonly IQuery _getLastAssignedForQueueQuery = Select.Columns(lcxstate.Columns.CHECKVALUE)
                                                                             .From<lcxstate>()
                                                                         .Where.Column(lcxstate.Columns.LCNUM)
                                                                             .Equals.Value
                                                   .And.Column(lcxstate.Columns.STATENUM)
                                                                             .Equals.Value
                                                   .EndQuery;

        /// <summary>
        /// Sets lc state checkvalue for load balancing legacy queues
        /// </summary>
        private static readonly IModifierQuery _updateLastAssignedForQueueQuery = Update<lcxstate>.Set
                                                                                            .Column(lcxstate.Columns.CHECKVALUE).Equals.Value
                                                                                       .Where
                                                                                    .Column(lcxstate.Columns.LCNUM).Equals.Value.And
                                                                                    .Column(lcxstate.Columns.STATENUM).Equals.Value
                                                                .EndQuery;

        /// <summary>
        /// Gets load balanced users for a lifecycle queue
        /// </summary>
        private static readonly IQuery _getLoadBalancedUsersQuery = Select.Columns(lcstatexuser.Columns.USERNUM)
                                                                    .From<lcstatexuser>()
                                                                              .Where.Column(lcstatexuser.Columns.STATENUM)
                                                                                    .Equals.Value
                                                  .EndQuery;

        /// <summary>
        /// Gets load balanced user groups for a lifecycle queue
        /// </summary>
        private static readonly IQuery _getLoadBalancedUserGroupsQuery = Select.Columns(usergroup.Columns.USERGROUPNUM)
                                                                        .From<usergroup>()
                                                                                .InnerJoin<lcstatexuser>()
                                                                                    .On.Column(usergroup.Columns.USERGROUPNUM)
                                                                                        .Equals.Column(lcstatexuser.Columns.USERNUM)
                                                                              .Where.Column(lcstatexuser.Columns.STATENUM)
                                                                                    .Equals.Value
                                                  .EndQuery;

        /// <summary>
        /// Gets load balanced roles for a lifecycle queue
        /// </summary>
        private static readonly IQuery _getLoadBalancedRolesQuery = Select.Columns(rolestable.Columns.ROLENUM)
                                                                    .From<rolestable>()
                                                                        .InnerJoin<lcstatexuser>()
                                                                            .On.Column(lcstatexuser.Columns.USERNUM)
                                                                                .Equals.Column(rolestable.Columns.ROLENUM)
                                                                     .Where
                                                                        .Column(lcstatexuser.Columns.STATENUM)
                                                                            .Equals.Value
                                                  .EndQuery;

        /// <summary>
        /// Gets default recipient info
        /// </summary>
        private static readonly IQuery _getDefaultRecipientInfoForQueueQuery = Select.From<advancedstate>()
                                                                     .Where.Column(advancedstate.Columns.STATENUM)
                                                                        .Equals.Value
                                               .And.Column(advancedstate.Columns.KEYOPERATOR)
                                                                        .Equals.Value
                                               .And.Column(advancedstate.Columns.PERCENTOFDOCS)
                                                                        .Equals.Value
                                                  .EndQuery;

        /// <summary>
        /// Gets load blance settings for queue
        /// </summary>
        private static readonly IQuery _getLoadBalanceSettingsForQueueQuery = Select.From<advancedstate>()
                                                                    .Where.Column(advancedstate.Columns.STATENUM)
                                                                        .Equals.Value
                                              .And.Column(advancedstate.Columns.KEYOPERATOR)
                                                                        .GreaterThanEquals.ConstantValue(0)
                                              .And.Column(advancedstate.Columns.PERCENTOFDOCS)
                                                                        .GreaterThanEquals.ConstantValue(0)
                                       .OrderAscendingBy.Column(advancedstate.Columns.USERNUM)
                                                  .EndQuery;

        /// <summary>
        /// Gets load blance settings for queue
        /// </summary>
        private static readonly IQuery _getLoadBalanceSettingsForQueueAllocPercentageQuery = Select.From<advancedstate>()
                                                                    .Where.Column(advancedstate.Columns.STATENUM)
                                                                        .Equals.Value
                                              .And.Column(advancedstate.Columns.KEYOPERATOR)
                                                                        .GreaterThanEquals.ConstantValue(0)
                                              .And.Column(advancedstate.Columns.PERCENTOFDOCS)
                                                                        .GreaterThanEquals.ConstantValue(0)
                                       .OrderAscendingBy.Column(advancedstate.Columns.PERCENTOFDOCS)
                                                  .EndQuery;

        /// <summary>
        /// Takes no arguments and stores nothing: the queries are static readonly fields built once
        /// for the type, and each method opens its own database context, so one instance can serve
        /// every caller as the registered singleton.
        /// </summary>
        public QueueLoadBalanceDataAccess()
        {
        }

        /// <inheritdoc/>
        public long GetLastAssignedForQueue(string dataSourceName, long lifeCycleID, long queueID)
        {
            // The guards require a non-blank data source name and ids of at least zero; an id of
            // exactly 0 passes them and is handled by the check below.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(lifeCycleID, nameof(lifeCycleID));
            Guard.VerifyArgumentGreaterThanEqualZero(queueID, nameof(queueID));

            // A zero lifecycle or queue id returns 0 without a database call, which is the same
            // value returned when no lcxstate row matches.
            if (lifeCycleID == 0 || queueID == 0)
            {
                return 0;
            }

            // Arguments bind in the query's placeholder order: lifeCycleID to LCNUM, then queueID
            // to STATENUM. Only the first matching row is read.
            AggregateDataObject aggregateDataObject = NewDatabaseContext(dataSourceName).Execute(_getLastAssignedForQueueQuery, lifeCycleID, queueID)
                                                                                         .FirstOrDefault();

            // With no row the null-conditional gives null and ?? turns it into 0, so a missing row
            // and a stored 0 look the same to the caller.
            return aggregateDataObject?.GetDataObject<lcxstate>()
                                      .checkvalue ?? 0;
        }

        /// <inheritdoc/>
        public void UpdateLastAssignedForQueue(string dataSourceName, long lifeCycleID, long queueID, long lastAssignedID)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(lifeCycleID, nameof(lifeCycleID));
            Guard.VerifyArgumentGreaterThanEqualZero(queueID, nameof(queueID));
            // Unlike the ids, lastAssignedID must be strictly greater than zero, so this method
            // never writes 0 into checkvalue.
            Guard.VerifyArgumentGreaterThanZero(lastAssignedID, nameof(lastAssignedID));

            // Zero ids return without writing, which matches GetLastAssignedForQueue returning 0
            // for the same ids.
            if (lifeCycleID == 0 || queueID == 0)
            {
                return;
            }

            // Values bind in the statement's placeholder order: the SET value lastAssignedID
            // first, then LCNUM and STATENUM; swapping them would write an id into checkvalue.
            // Being an UPDATE, it changes no rows and creates none when the lifecycle and state
            // pair has no row.
            NewDatabaseContext(dataSourceName).Execute(_updateLastAssignedForQueueQuery, lastAssignedID, lifeCycleID, queueID);
        }

        /// <inheritdoc/>
        public IEnumerable<long> GetLoadBalancedUsers(string dataSourceName, long queueID, bool isUnityQueue)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(queueID, nameof(queueID));

            // Queue id 0 yields an empty sequence, and the database context is created only after
            // this check, so the early return opens none.
            if (queueID == 0)
            {
                return Enumerable.Empty<long>();
            }

            var databaseContext = NewDatabaseContext(dataSourceName);

            IEnumerable<AggregateDataObject> queueAssignmentsRawData;
            Func<AggregateDataObject, long> getAssignment;

            // The query and the selector are chosen together so that each row is read from the
            // table that query returned: lcstatexassignment.assignmentnum for unity queues,
            // lcstatexuser.usernum otherwise.
            if (isUnityQueue)
            {
                // 1L binds to ASSIGNMENTTYPE and queueID to STATENUM; the user-group and role
                // methods pass 2L and 3L to this same query.
                queueAssignmentsRawData = databaseContext.Execute(_getUnityLoadBalancedMembersQuery, 1L, queueID);
                getAssignment = (AggregateDataObject o) => o.GetDataObject<lcstatexassignment>().assignmentnum;
            }
            else
            {
                queueAssignmentsRawData = databaseContext.Execute(_getLoadBalancedUsersQuery, queueID);
                getAssignment = (AggregateDataObject o) => o.GetDataObject<lcstatexuser>().usernum;
            }

            // The HashSet drops repeated ids, so rows carrying 5, 7, 5 give {5, 7}; its
            // enumeration order does not follow row order.
            var queueAssignments = new HashSet<long>();
            foreach (AggregateDataObject queueAssignment in queueAssignmentsRawData)
            {
                long assignment = getAssignment(queueAssignment);

                queueAssignments.Add(assignment);
            }

            return queueAssignments;
        }

        /// <inheritdoc/>
        public IEnumerable<long> GetLoadBalancedUserGroups(string dataSourceName, long queueID, bool isUnityQueue)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(queueID, nameof(queueID));

            if (queueID == 0)
            {
                return Enumerable.Empty<long>();
            }

            var databaseContext = NewDatabaseContext(dataSourceName);

            IEnumerable<AggregateDataObject> queueAssignmentsRawData;
            Func<AggregateDataObject, long> getAssignment;

            if (isUnityQueue)
            {
                // Same shared query as for users and roles, with 2L as the assignment type.
                queueAssignmentsRawData = databaseContext.Execute(_getUnityLoadBalancedMembersQuery, 2L, queueID);
                getAssignment = (AggregateDataObject o) => o.GetDataObject<lcstatexassignment>().assignmentnum;
            }
            else
            {
                // The inner join matches usergroup.USERGROUPNUM to lcstatexuser.USERNUM, so only
                // state entries whose number equals a user group number are returned.
                queueAssignmentsRawData = databaseContext.Execute(_getLoadBalancedUserGroupsQuery, queueID);
                getAssignment = (AggregateDataObject o) => o.GetDataObject<usergroup>().usergroupnum;
            }

            // Deduplicated the same way as in GetLoadBalancedUsers.
            var queueAssignments = new HashSet<long>();
            foreach (AggregateDataObject queueAssignment in queueAssignmentsRawData)
            {
                long assignment = getAssignment(queueAssignment);

                queueAssignments.Add(assignment);
            }

            return queueAssignments;
        }

        /// <inheritdoc/>
        public IEnumerable<long> GetLoadBalancedRoles(string dataSourceName, long queueID, bool isUnityQueue)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(queueID, nameof(queueID));

            if (queueID == 0)
            {
                return Enumerable.Empty<long>();
            }

            var databaseContext = NewDatabaseContext(dataSourceName);

            IEnumerable<AggregateDataObject> queueAssignmentsRawData;
            Func<AggregateDataObject, long> getAssignment;

            if (isUnityQueue)
            {
                // Same shared query, with 3L as the assignment type.
                queueAssignmentsRawData = databaseContext.Execute(_getUnityLoadBalancedMembersQuery, 3L, queueID);
                getAssignment = (AggregateDataObject o) => o.GetDataObject<lcstatexassignment>().assignmentnum;
            }
            else
            {
                // The inner join matches lcstatexuser.USERNUM to rolestable.ROLENUM, so only state
                // entries whose number equals a role number come back.
                queueAssignmentsRawData = databaseContext.Execute(_getLoadBalancedRolesQuery, queueID);
                getAssignment = (AggregateDataObject o) => o.GetDataObject<rolestable>().rolenum;
            }

            var queueAssignments = new HashSet<long>();
            foreach (AggregateDataObject queueAssignment in queueAssignmentsRawData)
            {
                long assignment = getAssignment(queueAssignment);

                queueAssignments.Add(assignment);
            }

            return queueAssignments;
        }

        /// <inheritdoc/>
        public ILoadBalanceSetting GetDefaultRecipientInfoForQueue(string dataSourceName, long queueID, LoadBalanceType loadBalanceType)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(queueID, nameof(queueID));

            // A zero queue id returns null rather than throwing, the same result as when no
            // default row exists.
            if (queueID == 0)
            {
                return null;
            }

            var databaseContext = NewDatabaseContext(dataSourceName);

            AggregateDataObject queueAssigmentRawData;

            // RoundRobin looks for the advancedstate row whose KEYOPERATOR and PERCENTOFDOCS are
            // both 0; every other type looks for both equal to -1. The values bind in order to
            // STATENUM, KEYOPERATOR and PERCENTOFDOCS, and only the first match is used.
            if (loadBalanceType == LoadBalanceType.RoundRobin)
            {
                queueAssigmentRawData = databaseContext.Execute(_getDefaultRecipientInfoForQueueQuery, queueID, 0, 0)
                                                       .FirstOrDefault();
            }
            else
            {
                queueAssigmentRawData = databaseContext.Execute(_getDefaultRecipientInfoForQueueQuery, queueID, -1, -1)
                                                       .FirstOrDefault();
            }

            // Null is returned both when no row matches and when the aggregate holds no
            // advancedstate object.
            if (queueAssigmentRawData != null)
            {
                var queueAssigment = queueAssigmentRawData.GetDataObject<advancedstate>();

                if (queueAssigment != null)
                {
                    return new LoadBalanceSetting(dataSourceName, queueAssigment);
                }
            }

            return null;
        }

        /// <inheritdoc/>
        public IEnumerable<ILoadBalanceSetting> GetLoadBalanceSettingsForQueue(string dataSourceName, long queueID, LoadBalanceType loadBalanceType)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanEqualZero(queueID, nameof(queueID));

            // Queue id 0 returns an empty sequence without a database call.
            if (queueID == 0)
            {
                return Enumerable.Empty<ILoadBalanceSetting>();
            }

            var databaseContext = NewDatabaseContext(dataSourceName);

            IEnumerable<AggregateDataObject> queueAssigmentsRawData;
            // PercentageAllocation orders rows ascending by PERCENTOFDOCS and every other type
            // orders them by USERNUM. Both queries keep only rows where KEYOPERATOR and
            // PERCENTOFDOCS are at least 0, so the -1/-1 row that GetDefaultRecipientInfoForQueue
            // reads for non-round-robin types is left out, while a 0/0 row is included.
            if (loadBalanceType == LoadBalanceType.PercentageAllocation)
            {
                queueAssigmentsRawData = databaseContext.Execute(_getLoadBalanceSettingsForQueueAllocPercentageQuery, queueID);
            }
            else
            {
                queueAssigmentsRawData = databaseContext.Execute(_getLoadBalanceSettingsForQueueQuery, queueID);
            }

            // Rows are copied into a list before returning, so the query is fully read here and
            // the ORDER BY order is kept.
            var queueAssigments = new List<ILoadBalanceSetting>();

            foreach (AggregateDataObject rawData in queueAssigmentsRawData)
            {
                var advancedState = rawData.GetDataObject<advancedstate>();
                queueAssigments.Add(new LoadBalanceSetting(dataSourceName, advancedState));
            }

            return queueAssigments;
        }
    }
}
