/*
 * Builds the second query of a UNION from its own SelectBuilder and checks it against the main
 * query's select list before returning the clause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Query;
using Meldanix.Data.Tables.Comparers;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
	internal class UnionBuilder
	{
		private readonly SelectBuilder _union;
		private bool _unionAll;

		internal UnionBuilder(SelectBuilder union)
		{
			_union = union;
		}

		/// <summary>
		/// Switches the clause to UNION ALL, and there is no call that switches it back.
		/// </summary>
		internal void IsUnionAll()
		{
			_unionAll = true;
		}

		internal UnionClause Build(IEnumerable<DatabaseColumn> projectedColumns)
		{
			Guard.VerifyArgumentNotNull(_union, nameof(_union));

			if (projectedColumns == null)
			{
				throw new QueryBuildingException("UnionBuilder.ValidateProjectedColumns must be called when configured a UNION.");
			}

			// The unioned query is built as a full top-level query, with its own table map and
			// loader information.
			SelectQueryData unionQueryData = _union.Build();
			DataOperation.LoaderInformation unionedLoaderInformation = unionQueryData.LoaderInformation;
			// An ORDER BY inside the unioned query is rejected; a null order-by list counts as
			// none.
			if (unionQueryData.SelectQuery.OrderByItems?.Any() ?? false)
			{
				throw new QueryBuildingException("Order by clauses may not appear before an unioned query.");
			}
			// Column counts must match exactly. The columns are then compared in pairs by position
			// using only their data types, so a main list (int, string) accepts a union list (int,
			// string) even if the names and aliases differ.
			if (projectedColumns.Count() != unionedLoaderInformation.ProjectedColumns.Count())
			{
				throw new QueryBuildingException("Queries in a union must have matching number of columns in the select list.");
			}
			IEnumerator<DatabaseColumn> mainQueryCursor = projectedColumns.GetEnumerator();
			IEnumerator<DatabaseColumn> unionQueryCursor = unionedLoaderInformation.ProjectedColumns.GetEnumerator();
			while (mainQueryCursor.MoveNext() && unionQueryCursor.MoveNext())
			{
				if (!_columnComparer.Equals(mainQueryCursor.Current, unionQueryCursor.Current))
				{
					throw new QueryBuildingException("Queries in a union must have matching select list data types.");
				}
			}

			return new UnionClause
			{
				IsUnionAll = _unionAll,
				UnionQuery = unionQueryData.SelectQuery
			};
		}

		private static ColumnComparerWithOptions _columnComparer = new ColumnComparerWithOptions(ColumnComparerWithOptions.ColumnCompareOption.DataType);
	}
}
