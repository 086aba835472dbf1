using System;
using System.Data;
using System.Text;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemMeta;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.Core.WorkflowTablesQuery;


namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements.LoadBalancing
{
    /// <summary>
    /// Represents a unity load balancing queue table.
    /// </summary>
    internal class UnityLoadBalancingQueueQueryElement : CustomQueryElementBase, IEquatable<UnityLoadBalancingQueueQueryElement>
    {
        /// <summary>
        /// The order of these columns must match _selectAliasColumns, because both are read with
        /// the same select index.
        /// </summary>
        private static readonly string[] _selectColumns =
            new[]
            {
                UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.AssigneeIdColumnName,
                UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.AssignmentTypeColumnName
            };
        private static readonly string[] _selectAliasColumns =
            new[] { "wflbaid", "wflbatype" };

        /// <summary>
        /// This join is used when the item id alone identifies an item: it matches on item id and
        /// queue id only.
        /// </summary>
        private static readonly string _fromClauseByUniqueContentNum =
            $"JOIN { UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableName} {UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableAlias} ON " +
            $"({UnityWorkflowTablesQueryMeta.MainTableInfo.TableAlias}.{ UnityWorkflowTablesQueryMeta.MainTableInfo.ItemIdColumnName} = " +
            $"{UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableAlias}.{ UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.ItemIdColumnName} AND " +
            $"{UnityWorkflowTablesQueryMeta.MainTableInfo.TableAlias}.{ UnityWorkflowTablesQueryMeta.MainTableInfo.QueueIdColumnName} = " +
            $"{UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableAlias}.{ UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.QueueIdColumnName} ) ";

        /// <summary>
        /// This join is used when the item id is unique only within an item type, so the item type
        /// id is matched as well, to keep rows of other types out.
        /// </summary>
        private static readonly string _fromClauseByContentNumAndClass =
            $"JOIN { UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableName} {UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableAlias} ON " +
            $"({UnityWorkflowTablesQueryMeta.MainTableInfo.TableAlias}.{ UnityWorkflowTablesQueryMeta.MainTableInfo.ItemIdColumnName} = " +
            $"{UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableAlias}.{ UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.ItemIdColumnName} AND " +
            $"{UnityWorkflowTablesQueryMeta.MainTableInfo.TableAlias}.{ UnityWorkflowTablesQueryMeta.MainTableInfo.ItemTypeIdColumnName} = " +
            $"{UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableAlias}.{ UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.ItemTypeIdColumnName} AND " +
            $"{UnityWorkflowTablesQueryMeta.MainTableInfo.TableAlias}.{ UnityWorkflowTablesQueryMeta.MainTableInfo.QueueIdColumnName} = " +
            $"{UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableAlias}.{ UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.QueueIdColumnName} ) ";

        /// <summary>
        /// An item with no assignment shows up either as a NULL from the outer join or as an
        /// assignee id of zero; both count as unassigned.
        /// </summary>
        private static readonly string _unassignedWhereClause =
            $" ({UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableAlias}.{UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.AssigneeIdColumnName} IS NULL OR {UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableAlias}.{UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.AssigneeIdColumnName} = 0)";

        /// <summary>
        /// This ends after the assignee column with no comparison, so each caller appends its own
        /// "= ?" or "IN (...)" and binds the assignment type first, then the assignee.
        /// </summary>
        private static readonly string _commonWhereClause =
            $" {UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableAlias}.{UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.AssignmentTypeColumnName} = ? AND {UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableAlias}.{UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.AssigneeIdColumnName} ";

        private readonly IWorkItemMetaService _workItemMetaService;
        private readonly ISession _session;

        private readonly IQueueQueryStrategy _queueQueryStrategy;

        private readonly CoverageQuery _coverageQuery;

        /// <summary>
        /// A query element which represents a
        /// <see cref="ImplicitQueueQueryStrategy.QueueIdColumns"/>
        /// </summary>
        public UnityLoadBalancingQueueQueryElement(ISession session, IQueueQueryStrategy strategy)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(strategy, "strategy");

            // The meta service comes from the service provider at construction, so one must be
            // registered before this element is created.
            _workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
            _session = session;
            _queueQueryStrategy = strategy;

            if (strategy.Settings.AddCoverage &&
                strategy.ValidLBCoverage)
            {
                _coverageQuery = new CoverageQuery(session, strategy);
            }
        }

        protected Meldanix.Workflow.WorkItemQuery.TableInfo.WorkflowMainTableInfo MainTableInfo
        {
            get { return UnityWorkflowTablesQueryMeta.MainTableInfo; }
        }

        /// <summary>
        /// Each read calls the meta service again, and uses the strategy's work item type and class
        /// id.
        /// </summary>
        protected WorkItemTypeTableInfo WorkItemContentTableInfo
        {
            get { return _workItemMetaService.GetWorkItemTypeTableInfo(_session.DataSourceName, _queueQueryStrategy.WorkItemType, _queueQueryStrategy.ClassID); }
        }
        /// <summary>
        /// Gets the alias which identifies this table.
        /// </summary>
        /// <exception cref="QueryGeneratorException">
        /// An alias has not been specified
        /// </exception>
        public override string Alias
        {
            get { return UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableAlias; }
        }

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <exception cref="QueryGeneratorException">
        /// This element represents a corrupted table
        /// </exception>
        public override string TableName
        {
            get { return UnityWorkflowTablesQueryMeta.LoadBalancingTableInfo.TableName; }
        }

        /// <summary>
        /// Gets a value indicating if this element should be joined
        /// to the primary element.
        /// </summary>
        public override bool JoinToPrimary
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the number of other query elements which will make up this element.
        /// <para>
        /// Strategies should recalculate their select clauses.
        /// </para>
        /// </summary>
        public override long SelectColumnCount
        {
            get
            {
                if (!_queueQueryStrategy.Settings.RetrieveAssignments)
                {
                    return 0;
                }

                return _selectColumns.Length;
            }
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            // This is a shallow copy: the clone shares the strategy, session, service and coverage
            // query with this instance.
            return this.MemberwiseClone() as UnityLoadBalancingQueueQueryElement;
        }

        /// <summary>
        /// Adds a group by clause column to a query.
        /// </summary>
        /// <param name="queryState">
        /// A state object which defines the state of the query generator
        /// </param>
        /// <param name="desc">
        /// A description which defines the parent clause
        /// </param>
        /// <param name="index">
        /// The zero-based index to generate the clause for
        /// </param>
        /// <returns>
        /// <see langword="true"/> if a select clause column
        /// was added successfully; otherwise, <see langword="false"/>
        /// </returns>
        /// <exception cref="QueryGeneratorException">
        /// An error occurs while trying to add this clause
        /// </exception>
        public override bool GetGroupByClauseColumn(
            QueryGeneratorState queryState,
            QueryClauseDescription desc,
            long index)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            Guard.DoNotVerify(index);

            return GetSelectOrGroupByClause(queryState, desc, index, false);
        }

        /// <summary>
        /// Adds a from clause element to a query.
        /// </summary>
        /// <param name="queryState">
        /// A state object which defines the state of the query generator
        /// </param>
        /// <param name="desc">
        /// A description which defines the parent clause
        /// </param>
        /// <returns>
        /// <see langword="true"/> if a from clause element
        /// was added successfully; otherwise, <see langword="false"/>
        /// </returns>
        /// <exception cref="QueryGeneratorException">
        /// An error occurs while trying to add this clause
        /// </exception>
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);

            queryState.CheckTableAlias(Alias);

            // These list types must keep items that have no load balancing row, so they use an
            // outer join; UserGroup and Role require a matching row, so they use an inner join.
            StringBuilder fromClause = new StringBuilder(
                (_queueQueryStrategy.Settings.ListType == QueueQueryListType.All ||
                _queueQueryStrategy.Settings.ListType == QueueQueryListType.Queue ||
                _queueQueryStrategy.Settings.ListType == QueueQueryListType.Unassigned ||
                _queueQueryStrategy.Settings.ListType == QueueQueryListType.User) ?
                "LEFT OUTER " : "INNER ");

            // Which join is used depends on whether the item id is unique in the content table, so
            // that rows from other item types cannot match.
            fromClause.Append((WorkItemContentTableInfo.ItemIdIsUnique) ? _fromClauseByUniqueContentNum : _fromClauseByContentNumAndClass);

            queryState.Builder.Append(fromClause);

            // Coverage is joined only when the members are users, in the same way as the WHERE
            // clause below.
            if (_coverageQuery != null &&
                _queueQueryStrategy.LoadBalanceMemberType ==
                Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User)
            {
                _coverageQuery.From(queryState);
            }

            // The load balancing table is always joined here, whatever the list type, so this
            // always returns true.
            return true;
        }

        /// <summary>
        /// Adds a where clause element to a query.
        /// </summary>
        /// <param name="queryState">
        /// A state object which defines the state of the query generator
        /// </param>
        /// <param name="desc">
        /// A description which defines the parent clause
        /// </param>
        /// <returns>
        /// <see langword="true"/> if a where clause element
        /// was added successfully; otherwise, <see langword="false"/>
        /// </returns>
        /// <exception cref="QueryGeneratorException">
        /// An error occurs while trying to add this clause
        /// </exception>
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);

            bool added = false;
            QueueQueryListType listType = _queueQueryStrategy.Settings.ListType;

            switch (listType)
            {
                case QueueQueryListType.Unassigned:
                    // No parameters are bound here. The text is wrapped in parentheses, so its
                    // OR stays inside this clause.
                    queryState.Builder.Append(_unassignedWhereClause);
                    added = true;
                    break;
                case QueueQueryListType.User:
                    if (_queueQueryStrategy.LoadBalanceMemberType ==
                        Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User)
                    {
                        queryState.Builder.Append("(");
                        queryState.Builder.Append(_commonWhereClause);
                        // The type parameter is added before the assignee id because its
                        // placeholder comes first in _commonWhereClause.
                        queryState.AddParameter(DataType.Numeric, (long)Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User);
                        queryState.Builder.Append(" = ? ");

                        queryState.AddParameter(
                            DataType.Numeric,
                            _queueQueryStrategy.Settings.AssigneeID);

                        // Include the bounding coverage if there is any
                        if (_coverageQuery != null)
                        {
                            _coverageQuery.Where(queryState);
                        }

                        queryState.Builder.Append(")");

                        added = true;
                    }
                    else if (_queueQueryStrategy.LoadBalanceMemberType ==
                             Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Group)
                    {
                        // Two groups joined by OR: assigned directly to the user, or assigned to
                        // one of the user's groups. Parameters go in order: User type, user id,
                        // Group type, user id again.
                        queryState.Builder.Append("((");
                        queryState.Builder.Append(_commonWhereClause);
                        queryState.AddParameter(DataType.Numeric, (long)Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User);
                        queryState.Builder.Append(" = ? ) OR (");

                        queryState.AddParameter(
                            DataType.Numeric,
                            _queueQueryStrategy.Settings.AssigneeID);

                        queryState.Builder.Append(_commonWhereClause);
                        queryState.AddParameter(DataType.Numeric, (long)Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Group);
                        queryState.Builder.Append(" IN (SELECT usergroupnum FROM dranerel.userxusergroup WHERE usernum = ? )))");

                        queryState.AddParameter(
                            DataType.Numeric,
                            _queueQueryStrategy.Settings.AssigneeID);
                        added = true;
                    }
                    else if (_queueQueryStrategy.LoadBalanceMemberType ==
                             Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Role)
                    {
                        queryState.Builder.Append("(");
                        queryState.Builder.Append(_commonWhereClause);
                        // The user id and the role flags value are bound in the order of the
                        // placeholders in the sub-select.
                        queryState.AddParameter(DataType.Numeric, (long)Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Role);
                        queryState.Builder.Append(" IN (SELECT rolenum FROM dranerel.userxrole WHERE usernum = ? AND flags = ?))");

                        queryState.AddParameter(
                            DataType.Numeric,
                            _queueQueryStrategy.Settings.AssigneeID);

                        queryState.AddParameter(
                            DataType.Numeric,
                            Convert.ToInt64(Role.RoleType.None));

                        added = true;
                    }

                    break;

                case QueueQueryListType.UserGroup:
                case QueueQueryListType.Role:
                    StringBuilder whereClause = new StringBuilder(_commonWhereClause);
                    whereClause.Append(" = ? ");
                    queryState.Builder.Append(whereClause);

                    // The list type decides which assignment type is matched, so a group id can
                    // only match group rows and a role id only role rows.
                    Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType memberType =
                        (listType == QueueQueryListType.UserGroup) ?
                        Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Group :
                        Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Role;

                    queryState.AddParameter(DataType.Numeric, (long)memberType);

                    queryState.AddParameter(
                        DataType.Numeric,
                        _queueQueryStrategy.Settings.AssigneeID);
                    added = true;
                    break;
            }

            return added;
        }

        /// <summary>
        /// Gets a hash code for this instance.
        /// </summary>
        ///
        /// <returns>
        /// A hash code for this instance, suitable for use in
        /// hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // Unlike the other element, no item element is hashed here, because this class holds
            // none; the fields match Equals.
            int hash = ((_queueQueryStrategy.GetHashCode()) ^
                (_queueQueryStrategy.Settings.ListType.GetHashCode() * 29) ^
                (_queueQueryStrategy.Settings.AssigneeID.GetHashCode() * 29 * 29));

            if (_coverageQuery != null)
            {
                hash ^= (_coverageQuery.GetHashCode() * 29 * 29 * 29);
            }

            return hash;
        }

        /// <summary>
        /// Returns a value indicating if this instance is equal to another object.
        /// </summary>
        ///
        /// <returns>
        /// True if the parameter is not null and represents the same query element.
        /// </returns>
        /// <param name="obj">
        /// The other object to compare against.
        /// </param>
        public override bool Equals(object obj)
        {
            Guard.DoNotVerify(obj);

            return Equals<UnityLoadBalancingQueueQueryElement>(obj, this);
        }

        private bool GetSelectOrGroupByClause(QueryGeneratorState queryState, QueryClauseDescription desc, long index, bool includeAlias)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            Guard.DoNotVerify(index);

            // index must be below SelectColumnCount, which is 2 when assignments are retrieved;
            // with them off only the alias would be written, so callers should not ask.
            int clausePos = OnBaseUtility.ConvertToInt32(index);

            if (_queueQueryStrategy.Settings.RetrieveAssignments == true)
            {
                queryState.Builder.AppendFormat("{0}.{1}", Alias, _selectColumns[clausePos]);
            }

            if (includeAlias)
            {
                queryState.Builder.AppendFormat(" as {0}", _selectAliasColumns[clausePos]);
            }

            return true;
        }

        public bool Equals(UnityLoadBalancingQueueQueryElement other)
        {
            Guard.DoNotVerify(other);

            if (this._queueQueryStrategy.Equals(other._queueQueryStrategy) &&
                this._queueQueryStrategy.Settings.ListType ==
                other._queueQueryStrategy.Settings.ListType &&
                this._queueQueryStrategy.Settings.AssigneeID ==
                other._queueQueryStrategy.Settings.AssigneeID &&
                object.Equals(_coverageQuery, other._coverageQuery))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Adds a select clause column to a query.
        /// </summary>
        /// <param name="queryState">
        /// A state object which defines the state of the query generator
        /// </param>
        /// <param name="desc">
        /// A description which defines the parent clause
        /// </param>
        /// <param name="index">
        /// The zero-based index to generate the clause for
        /// </param>
        /// <returns>
        /// <see langword="true"/> if a select clause column
        /// was added successfully; otherwise, <see langword="false"/>
        /// </returns>
        /// <exception cref="QueryGeneratorException">
        /// An error occurs while trying to add this clause
        /// </exception>
        public override bool GetSelectClauseColumn(
            QueryGeneratorState queryState,
            QueryClauseDescription desc,
            long index)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            Guard.DoNotVerify(index);

            return GetSelectOrGroupByClause(queryState, desc, index, true);
        }
    }
}
