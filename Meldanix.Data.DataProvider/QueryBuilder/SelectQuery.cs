using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// A query which extracts data. It will typically be built to query for specific data,
    /// and will then be run to extract it.
    /// </summary>
    /// <remarks>This class should only be used as an internal mechanism of QueryBuilder package.</remarks>
    internal class SelectQuery : ISelectQuery, IEquatable<ISelectQuery>, IEquatable<SelectQuery>
    {
        #region Private Fields

        // Saved hash code
        private int? _hash;

        #endregion Private Fields

        #region Internal Properties

        /// <summary>
        /// Gets or sets the single, driving table to query.
        /// </summary>
        /// <value>The table.</value>
        internal TableDefinition Table { get; set; }

        /// <summary>
        /// Gets or sets the alias to use with the driving table.
        /// If unset, a default alias with be created.
        /// </summary>
        /// <value>The alias.</value>
        internal string Alias { get; set; }

        /// <summary>
        /// Gets or sets the projected columns. The columns of the result set that will included
        /// in the results.
        /// </summary>
        /// <value>The projected columns.</value>
        internal List<IProjectedColumn> ProjectedColumns { get; set; }

        /// <summary>
        /// Gets or sets the maximum row count. If the row count is 0, all rows will be included.
        /// </summary>
        /// <value>The maximum row count.</value> 
        internal int MaxRowCount { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is distinct. If
        /// false, duplicates will be included in the resulting set.
        /// </summary>
        /// <value><c>true</c> if this instance is distinct; otherwise, <c>false</c>.</value>
        internal bool IsDistinct { get; set; }

        /// <summary>
        /// Gets the where clause.
        /// </summary>
        /// <value>The where clause.</value>
        internal WhereClause WhereClause { get; set; }

        /// <summary>
        /// Gets or sets the join clauses.
        /// </summary>
        /// <value>The join clauses.</value>
        internal IEnumerable<JoinClause> JoinClauses { get; set; }

        /// <summary>
        /// Gets or sets the union clauses.
        /// </summary>
        /// <value>The union clauses.</value>
        internal IEnumerable<UnionClause> UnionClauses { get; set; }

        /// <summary>
        /// Gets or sets the group by columns.
        /// </summary>
        /// <value>The group by columns.</value>
        internal IEnumerable<IDatabaseColumn> GroupByColumns { get; set; }

        /// <summary>
        /// Gets or sets the having clause.
        /// </summary>
        /// <value>The having clause.</value>
        internal IEnumerable<IHavingItem> HavingClause { get; set; }

        /// <summary>
        /// Gets or sets the order by items.
        /// </summary>
        /// <value>The order by items.</value>
        internal IEnumerable<IOrderByItem> OrderByItems { get; set; }

        /// <summary>
        /// Gets or sets the inline view.
        /// </summary>
        /// <value>The inline view.</value>
        internal InlineView InlineView { get; set; }

        #endregion Internal Properties

        #region Internal Methods

        /// <summary>
        /// Uses the query builder provider to create a select query builder and configure it according to the properties set on this object.
        /// </summary>
        /// <param name="queryBuilderProvider">The query builder provider.</param>
        /// <returns>A compiled query.</returns>
        internal CompiledQuery CompileQuery(QueryBuilderProvider queryBuilderProvider)
        {
            var selectQueryBuilder = queryBuilderProvider.CreateSelectQueryBuilder();
            ConfigureSelectQuery(selectQueryBuilder);
            return selectQueryBuilder.Build();
        }
        /// <summary>
        /// Also called recursively for inline views and union members, so it only configures the
        /// given builder and never calls Build. Settings are applied in a fixed order: distinct,
        /// then the source, then columns and clauses, then joins, then unions.
        /// </summary>
        public virtual void ConfigureSelectQuery(SelectQueryBuilder selectQueryBuilder)
        {
            if (IsDistinct)
            {
                selectQueryBuilder.SetIsDistinct();
            }
            // Table takes precedence; when it is set, InlineView is ignored. When both are null,
            // no driving source is set here.
            if (Table != null)
            {
                selectQueryBuilder.SetDrivingTable(Table, Alias);
            }
            else if (InlineView != null)
            {
                // The inline view is configured into a sub-query builder created by this builder,
                // then attached under the inline view's alias rather than this query's Alias.
                var inlineViewQueryBuilder = selectQueryBuilder.CreateSubQueryBuilder();
                InlineView.Query.ConfigureSelectQuery(inlineViewQueryBuilder);
                selectQueryBuilder.SetInlineView(inlineViewQueryBuilder, InlineView.AliasedTable.Alias);
            }
            // These are passed as they are, even when null. A MaxRowCount of 0 means no row limit.
            selectQueryBuilder.AddProjectColumns(ProjectedColumns)
                .SetMaxRowCount(MaxRowCount)
                .AddWhereClause(WhereClause)
                .AddGroupByColumns(GroupByColumns)
                .AddHavingClause(HavingClause)
                .AddOrderByClause(OrderByItems);
            // Joins and unions are compiled in enumeration order. A null collection is skipped.
            if(JoinClauses != null)
            {
                foreach(JoinClause joinClause in JoinClauses)
                {
                    joinClause.CompileJoin(selectQueryBuilder);
                }
            }
            if(UnionClauses != null)
            {
                foreach(UnionClause unionClause in UnionClauses)
                {
                    unionClause.CompileUnion(selectQueryBuilder);
                }
            }
        }

        #endregion Internal Methods

        #region Object

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the current object is equal to the parameter; otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // Anything that is not a SelectQuery becomes null here and so compares unequal.
            return Equals(obj as SelectQuery);
        }

        #endregion Object

        #region ISelect<T> Members

        /// <summary>
        /// Other ISelectQuery implementations are never equal to a SelectQuery.
        /// </summary>
        public bool Equals(ISelectQuery other)
        {
            return Equals(other as SelectQuery);
        }

        #endregion ISelect<T> Members

        #region IEquatable<T> Members

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the parameter; otherwise false.</returns>
        public bool Equals(SelectQuery other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Every field is compared, including nested inline views and union queries.
            // GetHashCode must hash the same set of fields.
            return EqualsHelper.EqualTo(Table, other.Table) &&
                   EqualsHelper.StringEqualTo(Alias, other.Alias) &&
                   EqualsHelper.SequenceEqualTo(ProjectedColumns, other.ProjectedColumns) &&
                   MaxRowCount.Equals(other.MaxRowCount) &&
                   IsDistinct.Equals(other.IsDistinct) &&
                   EqualsHelper.SequenceEqualTo(WhereClause, other.WhereClause) &&
                   EqualsHelper.SequenceEqualTo(GroupByColumns, other.GroupByColumns) &&
                   EqualsHelper.SequenceEqualTo(OrderByItems, other.OrderByItems) &&
                   EqualsHelper.EqualTo(InlineView, other.InlineView) &&
                   EqualsHelper.SequenceEqualTo(JoinClauses, other.JoinClauses) &&
                   EqualsHelper.SequenceEqualTo(UnionClauses, other.UnionClauses) &&
                   EqualsHelper.SequenceEqualTo(HavingClause, other.HavingClause);
        }

        #endregion IEquatable<T> Members

        #region Object

        /// <summary>
        /// The hash is computed once and cached in _hash. Properties are settable, so an instance
        /// must not be changed after its first hash, or any hashed collection holding it will no
        /// longer find it.
        /// </summary>
        public override int GetHashCode()
        {
            if (!_hash.HasValue)
            {
                var hashCodeHelper = new HashCodeHelper();

                hashCodeHelper.Add(Table);
                hashCodeHelper.Add(Alias);
                hashCodeHelper.Add(MaxRowCount);
                hashCodeHelper.Add(IsDistinct);
                hashCodeHelper.Add(WhereClause);
                hashCodeHelper.Add(InlineView);

                // A null collection and an empty one add nothing, so they hash alike. Items are
                // added in enumeration order.
                if (ProjectedColumns?.Any() == true)
                {
                    foreach (var projectedColumn in ProjectedColumns)
                    {
                        hashCodeHelper.Add(projectedColumn);
                    }
                }

                if (GroupByColumns?.Any() == true)
                {
                    foreach (var groupByColumn in GroupByColumns)
                    {
                        hashCodeHelper.Add(groupByColumn);
                    }
                }

                if (OrderByItems?.Any() == true)
                {
                    foreach (var orderByColumn in OrderByItems)
                    {
                        hashCodeHelper.Add(orderByColumn);
                    }
                }

                if (JoinClauses?.Any() == true)
                {
                    foreach (var join in JoinClauses)
                    {
                        hashCodeHelper.Add(join);
                    }
                }

                if (UnionClauses?.Any() == true)
                {
                    foreach (var union in UnionClauses)
                    {
                        hashCodeHelper.Add(union);
                    }
                }

                if (HavingClause?.Any() == true)
                {
                    foreach (var having in HavingClause)
                    {
                        hashCodeHelper.Add(having);
                    }
                }

                _hash = hashCodeHelper.ToHashCode();
            }

            return _hash.Value;
        }

        #endregion Object
    }
}
