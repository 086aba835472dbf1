/*
 * Index built from an index definition, with its columns typed as SQLServerColumn.
 */
using Meldanix.Data;
using System.Collections.Generic;

namespace Meldanix.ADCU.Comparison
{
	internal class SQLServerIndex : Index
	{
		internal SQLServerIndex(IndexDefinition indexDefinition, IEnumerable<SQLServerColumn> columns) : base(indexDefinition, columns)
		{
		}
	}
}
