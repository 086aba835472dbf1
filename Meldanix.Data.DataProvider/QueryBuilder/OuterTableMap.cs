/*
 * Top-level table map with no parent, which also exposes its alias-to-table dictionary as
 * read-only.
 */
using System.Collections.Generic;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
	internal class OuterTableMap : TableMap
	{
		internal OuterTableMap(Logger logger) : base(logger)
		{}

		internal IReadOnlyDictionary<string, AliasedTable> GetMapppedAliases()
		{
			return MappedAliases;
		}
	}
}
