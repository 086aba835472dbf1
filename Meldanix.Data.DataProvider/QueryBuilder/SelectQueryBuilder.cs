using System.Collections.Generic;
using Meldanix.Data.DataOperation;
using Meldanix.Data.Query;
using Meldanix.Data.Tables;
using Meldanix.Data.DataProvider.DatabaseOperation;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
	/// <summary>
	/// Provides a clean API to build a <see cref="Select"/> query against the database.
	/// </summary>
	public abstract class SelectQueryBuilder
	{
		// Query Definition

		/// <summary>
		/// Adds a collection of columns to be projected into the select query.
		/// </summary>
		/// <param name="projectedColumns">List of columns to be selected from.</param>
		/// <returns>Same <see cref="SelectQueryBuilder"/> instance, used for fluid method chaining.</returns>
		public abstract SelectQueryBuilder AddProjectColumns(IEnumerable<IProjectedColumn> projectedColumns);

		/// <summary>
		/// Sets the driving table for the query.
		/// </summary>
		/// <param name="tableDefinition">Definition of the table that this select will be run against.</param>
		/// <param name="tableAlias">A table alias for the underlying table map (as a future convenience for interrogating the Loader).</param>
		/// <returns>Same <see cref="SelectQueryBuilder"/> instance, used for fluid method chaining.</returns>
		public abstract SelectQueryBuilder SetDrivingTable(TableDefinition tableDefinition, string tableAlias)
        ;

		/// <summary>
		/// Define the top number of rows to return.
		/// </summary>
		/// <param name="maxRowCount">Number of rows to return.</param>
		/// <returns>Same <see cref="SelectQueryBuilder"/> instance, used for fluid method chaining.</returns>
		public abstract SelectQueryBuilder SetMaxRowCount(int maxRowCount);

		// Query Options

		/// <summary>
		/// Adds the provided where clause to the built query.
		/// </summary>
		/// <param name="whereItems">The where clause to be used, as an inner <see cref="WhereClause"/> component.</param>
		/// <returns>Same <see cref="SelectQueryBuilder"/> instance, used for fluid method chaining.</returns>
		public abstract SelectQueryBuilder AddWhereClause(IEnumerable<IWhereItem> whereItems);

		/// <summary>
		/// Adds an explicit group by clause to the select query.
		/// </summary>
		/// <param name="groupByColumns">Group by columns.</param>
		public abstract SelectQueryBuilder AddGroupByColumns(IEnumerable<IDatabaseColumn> groupByColumns);

		/// <summary>
		/// Adds a having clause to the select query.
		/// </summary>
		public abstract SelectQueryBuilder AddHavingClause(IEnumerable<IHavingItem> havingItems);

		/// <summary>
		/// Removes duplicate rows based on what has been selected (data sets are collected and then filtered to remove
		/// duplicates; therefore we don't perform distinct joins which ensures more predictable behavior).
		/// </summary>
		/// <returns>Same <see cref="SelectQueryBuilder"/> instance, used for fluid method chaining.</returns>
		public abstract SelectQueryBuilder SetIsDistinct();

		/// <summary>
		/// Add order by settings for this select query.
		/// </summary>
		/// <param name="orderByItems">Columns and ordering direction of those columns.</param>
		/// <returns>Same <see cref="SelectQueryBuilder"/> instance, used for fluid method chaining.</returns>
		public abstract SelectQueryBuilder AddOrderByClause(IEnumerable<IOrderByItem> orderByItems);

		/// <summary>
		/// Constructs the <see cref="CompiledQuery"/> from the information previously provided
		/// to the <see cref="SelectQueryBuilder"/>.
		/// </summary>
		/// <returns>A built <see cref="CompiledQuery"/> that can be executed against the database.</returns>
		public abstract CompiledQuery Build();

		// Joins
		public abstract JoinQueryBuilder CreateInner();

		public abstract JoinQueryBuilder CreateLeftOuter();

		public abstract JoinQueryBuilder CreateRightOuter();

		public abstract SelectQueryBuilder AddJoinClause(JoinQueryBuilder joinQueryBuilder);

		// Inline Views
		public abstract SelectQueryBuilder CreateSubQueryBuilder();

		/// <summary>
		/// Sets raw SQL as the query source in place of a built select.
		/// </summary>
		public abstract SelectQueryBuilder SetRawSQL(RawSQL sql);

		/// <summary>
		/// Uses another builder's query as the FROM source under the given alias.
		/// </summary>
		public abstract SelectQueryBuilder SetInlineView(SelectQueryBuilder subqueryBuilder, string alias);

		//UNION
		public abstract UnionQueryBuilder CreateUnionQueryBuilder();

		public abstract SelectQueryBuilder AddUnion(UnionQueryBuilder unionQueryBuilder);
	}
}
