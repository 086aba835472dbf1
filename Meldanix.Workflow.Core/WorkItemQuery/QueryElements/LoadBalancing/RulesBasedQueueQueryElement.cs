using System;
using System.Data;
using System.Linq;

using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements.LoadBalancing
{
    /// <summary>
    /// Represents a workflow queue table.
    /// </summary>
    internal class RulesBasedQueueQueryElement : CustomQueryElementBase, IEquatable<RulesBasedQueueQueryElement>
    {
        /// <summary>
        /// The alias is fixed, so two of these elements in one query would collide; GetFromClause
        /// checks it with the query state before any join text is written.
        /// </summary>
        private static readonly string _alias = "ilcxu";
        private static readonly string _tableName = "dranerel.itemlcxuser";
        /// <summary>
        /// The order of these three columns must match _selectAliasColumns below, because both
        /// arrays are read with the same select index.
        /// </summary>
        private static readonly string[] _selectColumns =
            new[] { "usernum", "usergroupnum", "rolenum" };
        /// <summary>
        /// These are the result names callers read the assignment values back by: usernum comes
        /// back as wflbuserid, usergroupnum as wflbgroupid, rolenum as wflbroleid.
        /// </summary>
        private static readonly string[] _selectAliasColumns =
            new[] { "wflbuserid", "wflbgroupid", "wflbroleid" };

        // the strategy
        private readonly IQueueQueryStrategy _queueQueryStrategy;

        // the queue element representing the query tables queue
        private IQueryElement _ItemLCElement;

        /// <summary>
        /// This stays null unless the settings ask for coverage and the strategy reports valid
        /// coverage; every use checks for null first.
        /// </summary>
        private readonly CoverageQuery _coverageQuery;

        /// <summary>
        /// A query element which represents a
        /// <see cref="ImplicitQueueQueryStrategy.QueueIdColumns"/>
        /// </summary>
        public RulesBasedQueueQueryElement(
            ISession session,
            IQueueQueryStrategy strategy,
            IQueryElement itemlcElement)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(strategy, "strategy");
            Guard.VerifyArgumentNotNull(itemlcElement, "itemlcElement");

            _queueQueryStrategy = strategy;

            _ItemLCElement = itemlcElement;

            // Coverage is built once here, so changing AddCoverage or ValidLBCoverage on the
            // strategy after construction has no effect on this element.
            if (strategy.Settings.AddCoverage &&
                strategy.ValidLBCoverage)
            {
                _coverageQuery = new CoverageQuery(session, strategy);
            }

        }

        /// <summary>
        /// Gets the alias which identifies this table.
        /// </summary>
        /// <exception cref="QueryGeneratorException">
        /// An alias has not been specified
        /// </exception>
        public static string StaticAlias
        {
            get { return _alias; }
        }

        /// <summary>
        /// Gets the alias which identifies this table.
        /// </summary>
        /// <exception cref="QueryGeneratorException">
        /// An alias has not been specified
        /// </exception>
        public override string Alias
        {
            get { return _alias; }
        }

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <exception cref="QueryGeneratorException">
        /// This element represents a corrupted table
        /// </exception>
        public override string TableName
        {
            get { return _tableName; }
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
                // With assignments off, no assignment columns are offered, so
                // GetSelectClauseColumn and GetGroupByClauseColumn should not be reached for this
                // element.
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
            // MemberwiseClone copies the references, so the clone shares the strategy and the
            // coverage query with this instance; only the item element is cloned separately below.
            var obj = base.MemberwiseClone() as RulesBasedQueueQueryElement;
            // The item element gets its own copy so that the clone can change it without touching
            // this instance.
            obj._ItemLCElement = obj._ItemLCElement.Clone() as IQueryElement;

            return obj;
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

            // The alias is checked before any text is appended, so a clash is seen before this
            // element writes a join.
            queryState.CheckTableAlias(_alias);

            bool joined = false;

            // All and Unassigned must not drop rows that have no assignment, so the table is
            // joined only when its columns are needed, and then only with a LEFT OUTER JOIN.
            if (_queueQueryStrategy.Settings.ListType == QueueQueryListType.All ||
                _queueQueryStrategy.Settings.ListType == QueueQueryListType.Unassigned)
            {
                /*
                 * For these ListTypes, we are always do a quote query
                 * using zero or more provided states.
                 * NOTE: Coverage queries only add assignments, not remove
                 * them, so all coverage assignments will be included
                 * in the results as well for these query types.
                 */
                if (_queueQueryStrategy.Settings.RetrieveAssignments ||
                    _queueQueryStrategy.Settings.AddAssignedTo)
                {
                    // The join keys are item number and state number taken from the item element,
                    // so each row found is an assignment of that item in that queue state.
                    queryState.Builder.AppendFormat(
                        "LEFT OUTER JOIN {1} {0} ON ({2}.itemnum = {0}.itemnum ",
                        _alias, _tableName, _ItemLCElement.Alias);

                    // Without the state match, an item assigned in a different state would join
                    // here and repeat the row.
                    queryState.Builder.AppendFormat(
                        "AND {0}.statenum = {1}.statenum) ",
                        _ItemLCElement.Alias, _alias);
                    joined = true;
                }
            }
            else if (_queueQueryStrategy.Settings.ListType !=
                     QueueQueryListType.Unassigned)
            {
                 /*
                 * For these ListTypes, we are always performing
                 * a strict quote query using zero or
                 * more provided states.
                 */
                queryState.Builder.AppendFormat("INNER JOIN {0} {1} ON", _tableName, _alias);

                // This join takes the item number from the primary element but the state number
                // from the item element, unlike the outer join above, which takes both from the
                // item element.
                queryState.Builder.AppendFormat(
                    " ( {0}.itemnum = {1}.itemnum AND",
                    _alias, PrimaryElement.Alias);

                queryState.Builder.AppendFormat(
                    "   {0}.statenum = {1}.statenum)",
                     _alias, _ItemLCElement.Alias);
                joined = true;

            }

                // Coverage joins are added for any list type, but only when the load balance
                // members are users; with groups or roles coverage adds nothing to the FROM
                // clause.
                if (_coverageQuery != null &&
                     _queueQueryStrategy.LoadBalanceMemberType ==
                     Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User)
                {
                     _coverageQuery.From(queryState);

                     // Reporting that something was joined tells the caller text was written, even
                     // if the list type added no join of its own.
                     joined = true;
                }

            return joined;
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

            switch (_queueQueryStrategy.Settings.ListType)
            {
                case QueueQueryListType.Unassigned:
                    // Unassigned uses NOT EXISTS against the table name itself, not the ilcxu
                    // alias, so it stays correct even when the outer join above was added.
                    queryState.Builder.Append("NOT EXISTS (SELECT * FROM dranerel.itemlcxuser WHERE ");
                    queryState.Builder.AppendFormat("{0}.itemnum = dranerel.itemlcxuser.itemnum AND ", this._ItemLCElement.Alias);
                    queryState.Builder.Append("dranerel.itemlcxuser.statenum ");

                    // One queue id gives "= ?" and more give an IN list. With no queue ids the
                    // else branch loops zero times and leaves " IN (" unclosed, so at least one id
                    // is expected.
                    if (_queueQueryStrategy.QueueIds.Count() == 1)
                    {
                        queryState.Builder.Append(" = ?)");
                        queryState.AddParameter(DataType.Numeric, _queueQueryStrategy.QueueIds.First());
                    }
                    else
                    {
                        queryState.Builder.Append(" IN (");
                        // count is the index of the last id; for three ids the text is " IN ( ?,
                        // ?, ?))", where the last "?))" closes both the IN list and the NOT
                        // EXISTS.
                        int count = _queueQueryStrategy.QueueIds.Count() - 1;

                        for (int index = 0; index <= count; ++index)
                        {
                            if (index == count)
                            {
                                queryState.Builder.Append(" ?))");
                            }
                            else
                            {
                                queryState.Builder.Append(" ?,");
                            }

                            // ElementAt walks the sequence again on every step, so the parameters
                            // are added in the same order as their placeholders, one per id.
                            queryState.AddParameter(DataType.Numeric, _queueQueryStrategy.QueueIds.ElementAt(index));
                        }
                    }

                    added = true;
                    break;

                case QueueQueryListType.User:

                    if (_queueQueryStrategy.LoadBalanceMemberType ==
                        Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.User)
                    {
                        // The opening parenthesis stays open so that the coverage condition, which
                        // is appended inside it, is joined to the user match as one group.
                        queryState.Builder.AppendFormat(
                           "({0}.usernum = ?", _alias);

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
                        // The itemlcxuser table does not index
                        // LoadBalanceMemberType.Group
                        // so in this final case, we need to
                        // query each group
                        // and append an OR statement to the SQL.
                        queryState.Builder.AppendFormat(
                            "({0}.usernum = ? OR ", _alias);

                        queryState.AddParameter(
                            DataType.Numeric,
                            _queueQueryStrategy.Settings.AssigneeID);

                        queryState.Builder.AppendFormat(
                            " ({0}.usergroupnum IN ", _alias);

                        queryState.Builder.Append(
                            "  (SELECT usergroupnum FROM dranerel.userxusergroup WHERE usernum = ?)))");

                        queryState.AddParameter(
                            DataType.Numeric,
                            _queueQueryStrategy.Settings.AssigneeID);
                        added = true;
                    }
                    else if (_queueQueryStrategy.LoadBalanceMemberType ==
                             Meldanix.Workflow.LoadBalancer.LoadBalanceMemberType.Role)
                    {
                        queryState.Builder.AppendFormat(
                            "({0}.rolenum IN ", _alias);

                        // Parameter order follows the placeholders: the user id first, then the
                        // role flags value.
                        queryState.Builder.Append(
                            " (SELECT rolenum FROM dranerel.userxrole WHERE usernum = ? AND flags = ?))");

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
                    // UserGroup and Role compare the id directly; these list types have no
                    // coverage condition.
                    queryState.Builder.AppendFormat("{0}.usergroupnum = ?", _alias);
                    queryState.AddParameter(
                        DataType.Numeric,
                        _queueQueryStrategy.Settings.AssigneeID);
                    added = true;
                    break;

                case QueueQueryListType.Role:
                    queryState.Builder.AppendFormat("{0}.rolenum = ?", _alias);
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
            // Each term is scaled by a further factor of 29 so that equal values in different
            // fields do not cancel out under XOR; coverage is mixed in only when it exists, in the
            // same way Equals compares it.
            int hash = (_queueQueryStrategy.GetHashCode()) ^
                (_ItemLCElement.GetHashCode() * 29) ^
                (_queueQueryStrategy.Settings.ListType.GetHashCode() * 29 * 29) ^
                (_queueQueryStrategy.Settings.AssigneeID.GetHashCode() * 29 * 29 * 29);

            if (_coverageQuery != null)
            {
                hash ^= (_coverageQuery.GetHashCode() * 29 * 29 * 29 * 29);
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

            // The comparison takes the same fields as GetHashCode, so equal elements give equal
            // hashes.
            return Equals<RulesBasedQueueQueryElement>(obj, this);
        }

        public bool Equals(RulesBasedQueueQueryElement other)
        {
            Guard.DoNotVerify(other);

            // The list type and assignee id are compared as well as the strategy, because two
            // elements with one strategy would still write different WHERE text if these differed.
            if (this._queueQueryStrategy.Equals(other._queueQueryStrategy) &&
                this._ItemLCElement.Equals(other._ItemLCElement) &&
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

        private bool GetSelectOrGroupByClause(QueryGeneratorState queryState, QueryClauseDescription desc, long index, bool includeAlias)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            Guard.DoNotVerify(index);

            // index is assumed to be below SelectColumnCount; a larger value makes the array reads
            // below throw.
            int clausePos = OnBaseUtility.ConvertToInt32(index);

            // With assignments off only the " as" alias would be written, with no column before
            // it, so callers are expected to ask for columns only when SelectColumnCount is above
            // zero.
            if (_queueQueryStrategy.Settings.RetrieveAssignments == true)
            {
                queryState.Builder.Append(_alias).Append('.').Append(_selectColumns[clausePos]);
            }

            // GROUP BY passes false, because a column alias is not allowed there; SELECT passes
            // true.
            if (includeAlias)
            {
                queryState.Builder.AppendFormat(" as {0}", _selectAliasColumns[clausePos]);
            }

            return true;
        }
    }
}
