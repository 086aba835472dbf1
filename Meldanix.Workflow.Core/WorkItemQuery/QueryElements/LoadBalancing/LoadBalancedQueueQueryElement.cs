/*
 * Produces the SQL fragments that limit a work-item query to load-balanced queue assignments,
 * using the user and group assignment columns of the wrapped _ItemLCElement's table. The query
 * generator asks for a column count, then for select or group-by columns by index, then for FROM
 * and WHERE text. Each call appends to the shared builder in queryState and reports whether it
 * wrote anything. The strategy's list type and member type choose the predicate: unassigned rows,
 * rows assigned directly to the assignee, or rows reached through the dranerel.userxusergroup link
 * table. An optional CoverageQuery, created only when coverage is enabled and valid, adds its own
 * FROM and WHERE text and requires a join to the primary table.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Workflow;
using Meldanix.Workflow.LoadBalancer;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.TableInfo;

namespace Meldanix.Workflow.Core.WorkItemQuery.QueryElements.LoadBalancing
{
    /// <summary>
    /// Custom query element class to handle Load Balanced Queue queries.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Inherent to Foundation Query Utility -- required coupling")]
    internal class LoadBalancedQueueQueryElement : CustomQueryElementBase,
        IEquatable<LoadBalancedQueueQueryElement>
    {
        /// <summary>
        /// Assignment columns read from the _ItemLCElement table. Index i here pairs with index i
        /// in _selectAliasColumns, so both arrays must keep the same length and order.
        /// </summary>
        private static readonly string[] _selectColumns =
        {
            "assignedtouser",
            "assignedtogroup"
        };

        /// <summary>
        /// Output names given to the select columns in the select clause. Group-by output leaves
        /// them off.
        /// </summary>
        private static readonly string[] _selectAliasColumns =
        {
            "wflbuserid",
            "wflbgroupid"
        };

        /// <summary>
        /// Supplies the list type, assignee ID, member type and the RetrieveAssignments and
        /// AddCoverage settings that drive every clause.
        /// </summary>
        private readonly IQueueQueryStrategy _queueQueryStrategy;
        /// <summary>
        /// Not readonly, so Clone can replace it with a cloned copy. It supplies the table name and
        /// the alias used in every column reference.
        /// </summary>
        private IQueryElement _ItemLCElement;
        /// <summary>
        /// Null unless coverage was requested and valid at construction. Whether it is null decides
        /// JoinToPrimary and whether any coverage SQL is written.
        /// </summary>
        private readonly CoverageQuery _coverageQuery;

        /// <summary>
        /// Takes the concrete LegacyQueueQueryStrategy because ValidLBCoverage is needed here, but
        /// stores it only as IQueueQueryStrategy. The decision to use coverage is made once, in
        /// this constructor.
        /// </summary>
        public LoadBalancedQueueQueryElement(
            ISession session,
            LegacyQueueQueryStrategy characteristics,
            IQueryElement itemlcElement)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(characteristics, nameof(characteristics));
            Guard.VerifyArgumentNotNull(itemlcElement, nameof(itemlcElement));
            _queueQueryStrategy = characteristics;
            _ItemLCElement = itemlcElement;

            // Both the AddCoverage setting and ValidLBCoverage must be true. Otherwise
            // _coverageQuery stays null and no coverage SQL is produced.
            if (characteristics.Settings.AddCoverage && characteristics.ValidLBCoverage)
            {
                // I can either have a coverage time range or just "Today"
                _coverageQuery = new CoverageQuery(session, characteristics);
            }
        }

        /// <summary>
        /// Reports the wrapped element's table, so this element and _ItemLCElement refer to the
        /// same rows.
        /// </summary>
        public override string TableName => _ItemLCElement.TableName;

        public override bool JoinToPrimary
        {
            // A join to the primary table is needed only when coverage is in use.
            get { return _coverageQuery != null; }
        }

        public override long SelectColumnCount
        {
            get 
            { 
                // Two columns (user and group) when assignments are retrieved, otherwise 0, which
                // leaves no column indexes for the generator to request.
                return this._queueQueryStrategy.Settings.RetrieveAssignments
                    ? _selectColumns.Length
                    : 0; 
            }
        }

        /// <summary>
        /// Clones a copy of <see cref="LoadBalancedQueueQueryElement"/>.
        /// </summary>
        /// <returns>Instance with all Shallow copies and clone copies of the IQueryElements"/>.</returns>
        public override object Clone()
        {
            var copy = MemberwiseClone() as LoadBalancedQueueQueryElement;
            // MemberwiseClone shares the strategy and the coverage query with the original. Only
            // _ItemLCElement is cloned, so the copy can change its inner element without affecting
            // the original. The cast requires the element to implement ICloneable.
            copy._ItemLCElement = ((ICloneable)_ItemLCElement).Clone() as IQueryElement;
            return copy;
        }

        public override bool GetSelectClauseColumn(QueryGeneratorState queryState,
                                                   QueryClauseDescription desc,
                                                   long index)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            Guard.DoNotVerify(index);
            // The select form appends a wflb output alias after the column.
            return GetSelectOrGroupByClause(queryState, desc, index, true);
        }

        public override bool GetGroupByClauseColumn(QueryGeneratorState queryState,
                                                    QueryClauseDescription desc,
                                                    long index)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            Guard.DoNotVerify(index);
            // The group-by form writes the same column text without the alias, so it matches the
            // select list.
            return GetSelectOrGroupByClause(queryState, desc, index, false);
        }

        public override bool GetFromClause(QueryGeneratorState queryState,
                                           QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            // Tracks whether a table has already been written, so that the next table is preceded
            // by a comma.
            bool queryTablesPopulated = false;

            if (_coverageQuery != null)
            {
                // Coverage tables are written first.
                _coverageQuery.From(queryState);
                queryTablesPopulated = true;
            }

            // The link table is needed only in the two mixed cases that GetWhereClause joins
            // through it: a user-balanced queue listed by group member, and a group-balanced queue
            // listed by owner.
            if ((_queueQueryStrategy.LoadBalanceMemberType == LoadBalanceMemberType.User && _queueQueryStrategy.Settings.ListType == QueueQueryListType.GroupMember) ||
                (_queueQueryStrategy.LoadBalanceMemberType == LoadBalanceMemberType.Group && _queueQueryStrategy.Settings.ListType == QueueQueryListType.Owner))
            {
                if (queryTablesPopulated)
                {
                    // With coverage present, the link table is comma-joined after the coverage
                    // tables. Without coverage nothing comes before it.
                    queryState.Builder.Append(", ");
                }

                // Append User x User Group connection table 
                queryState.Builder.Append("dranerel.userxusergroup");
                queryTablesPopulated = true;
            }

            // False when neither coverage nor the link table applies, for example an Unassigned
            // list on a user-balanced queue.
            return queryTablesPopulated;
        }

        public override bool GetWhereClause(QueryGeneratorState queryState,
                                            QueryClauseDescription desc)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            bool sqlAdded = false;

            // List types not handled below add nothing and return false.
            switch (_queueQueryStrategy.Settings.ListType)
            {
                case QueueQueryListType.Unassigned:
                    // Unassigned means both assignment columns are 0. With alias w this gives
                    // "w.assignedtouser = 0 AND w.assignedtogroup = 0".
                    queryState.Builder.AppendFormat("{0}.assignedtouser = 0 ", _ItemLCElement.Alias);
                    queryState.Builder.AppendFormat("AND {0}.assignedtogroup = 0", _ItemLCElement.Alias);
                    sqlAdded = true;
                    break;
                case QueueQueryListType.Owner:
                    if (_queueQueryStrategy.LoadBalanceMemberType == LoadBalanceMemberType.User)
                    {
                        // The opening parenthesis is closed only after any coverage predicate, so
                        // the coverage text falls inside the same group as the assignee test.
                        queryState.Builder.AppendFormat("({0}.assignedtouser = ?", _ItemLCElement.Alias);
                        // Parameters are added in the order their ? markers appear in the builder.
                        queryState.AddParameter(DataType.Number, _queueQueryStrategy.Settings.AssigneeID);
                        if (_coverageQuery != null)
                        {
                            _coverageQuery.Where(queryState);
                        }
                        queryState.Builder.Append(")");
                        sqlAdded = true;
                    }
                    else if (_queueQueryStrategy.LoadBalanceMemberType == LoadBalanceMemberType.Group)
                    {
                        // Group-balanced owner list: an item matches when its group is one of the
                        // assignee user's groups, found through the link table added in
                        // GetFromClause.
                        queryState.Builder.AppendFormat("{0}.assignedtogroup = dranerel.userxusergroup.usergroupnum ", _ItemLCElement.Alias);
                        queryState.Builder.Append("AND dranerel.userxusergroup.usernum = ?");
                        queryState.AddParameter(DataType.Number, _queueQueryStrategy.Settings.AssigneeID);
                        sqlAdded = true;
                    }
                    break;
                case QueueQueryListType.GroupMember:
                    if (_queueQueryStrategy.LoadBalanceMemberType == LoadBalanceMemberType.User)
                    {
                        // User-balanced group-member list: an item matches when its assigned user
                        // belongs to the group given by AssigneeID.
                        queryState.Builder.AppendFormat("{0}.assignedtouser = dranerel.userxusergroup.usernum ", _ItemLCElement.Alias);
                        queryState.Builder.Append("AND dranerel.userxusergroup.usergroupnum = ?");
                        queryState.AddParameter(DataType.Number, _queueQueryStrategy.Settings.AssigneeID);
                        sqlAdded = true;
                    }
                    else if (_queueQueryStrategy.LoadBalanceMemberType == LoadBalanceMemberType.Group)
                    {
                        // Group-balanced group-member list compares the group column directly, so
                        // no link table is needed.
                        queryState.Builder.AppendFormat("{0}.assignedtogroup = ?", _ItemLCElement.Alias);
                        queryState.AddParameter(DataType.Number, _queueQueryStrategy.Settings.AssigneeID);
                        sqlAdded = true;
                    }
                    break;
            }

            return sqlAdded;
        }

        /// <summary>
        /// Gets the clause with or without the as alias.
        /// </summary>
        private bool GetSelectOrGroupByClause(QueryGeneratorState queryState, 
            QueryClauseDescription desc, long index, bool includeAlias)
        {
            Guard.DoNotVerify(queryState);
            Guard.DoNotVerify(desc);
            Guard.DoNotVerify(index);
            // Converts the long index for array access. Only 0 and 1 index the column arrays.
            int columnIndex = OnBaseUtility.ConvertToInt32(index);

            if (_queueQueryStrategy.Settings.RetrieveAssignments)
            {
                // Writes alias.column, for example "w.assignedtouser" for index 0 with alias w.
                queryState.Builder.Append(_ItemLCElement.Alias)
                    .Append($".{_selectColumns[columnIndex]}");
            }

            if (includeAlias)
            {
                // In the select form this names the column, for example " as wflbuserid" for index
                // 0.
                queryState.Builder.AppendFormat(" as {0}", _selectAliasColumns[columnIndex]);
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Combines the fields that Equals compares. Each field is multiplied by a further
            // power of 29, so equal values in different fields shift the hash differently.
            int hash = _queueQueryStrategy.GetHashCode() ^
                    _ItemLCElement.GetHashCode() * 29 ^
                    _queueQueryStrategy.Settings.ListType.GetHashCode() * 29 * 29 ^
                    _queueQueryStrategy.Settings.AssigneeID.GetHashCode() * 29 * 29 * 29;

            if (_coverageQuery != null)
            {
                // Coverage contributes to the hash only when it is present.
                hash ^= _coverageQuery.GetHashCode() * 29 * 29 * 29 * 29;
            }

            return hash;
        }

        public override bool Equals(object obj)
        {
            Guard.DoNotVerify(obj);
            return Equals<LoadBalancedQueueQueryElement>(obj, this);
        }

        public bool Equals(LoadBalancedQueueQueryElement other)
        {
            Guard.DoNotVerify(other);

            // Coverage queries match only when they are the same instance or both are null. Clones
            // share their coverage query with the original, but two elements constructed
            // separately with coverage compare unequal.
            bool equals =  _queueQueryStrategy.Equals(other._queueQueryStrategy) && 
                   _ItemLCElement.Equals(other._ItemLCElement) &&
                   _queueQueryStrategy.Settings.ListType == other._queueQueryStrategy.Settings.ListType &&
                   _queueQueryStrategy.Settings.AssigneeID == other._queueQueryStrategy.Settings.AssigneeID &&
                   ReferenceEquals(_coverageQuery, other._coverageQuery);

            return equals;
        }
    }
}
