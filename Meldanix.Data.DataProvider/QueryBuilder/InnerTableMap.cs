/*
 * Chains a table map to an enclosing one. Each lookup first searches this map's own entries and
 * falls back to the wrapped map only when that search returns null, so a column resolves to the
 * innermost scope that knows its table.
 */
using Meldanix.Data.Query;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
	internal class InnerTableMap : TableMap
	{
		private readonly TableMap _tableMap;

		internal InnerTableMap(TableMap tableMap, Logger logger) : base(logger)
		{
			// Continues alias numbering from the enclosing map's suffix counter instead of
			// starting its own sequence.
			NextTableAliasSuffix = tableMap.NextTableAliasSuffix;

			_tableMap = tableMap;
		}

		internal override AliasedTable GetTableBasedOnColumnName(DatabaseColumn column)
		{
			AliasedTable result = base.GetTableBasedOnColumnName(column);
			if (result == null)
			{
				return _tableMap.GetTableBasedOnColumnName(column);
			}
			return result;
		}

		internal override AliasedTable GetTableBasedOnTableDefinition(DatabaseColumn column)
		{
			AliasedTable result = base.GetTableBasedOnTableDefinition(column);
			if (result == null)
			{
				return _tableMap.GetTableBasedOnTableDefinition(column);
			}
			return result;
		}

		internal override AliasedTable GetTableFromTableMapForProjected(DatabaseColumn projectedColumn)
		{
			// Projected columns try a table-definition match before a column-name match in this
			// map, and only then hand the whole projected lookup to the enclosing map.
			AliasedTable result = base.GetTableBasedOnTableDefinition(projectedColumn);
			if (result == null)
			{
				result = base.GetTableBasedOnColumnName(projectedColumn);
				if (result == null)
				{
					result = _tableMap.GetTableFromTableMapForProjected(projectedColumn);
				}
			}
			return result;
		}
	}
}
