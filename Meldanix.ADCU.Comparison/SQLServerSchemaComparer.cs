/*
 * Supplies SQL Server column, index and index-comparison objects to the shared schema comparison,
 * all bound to one set of database properties.
 */
using Meldanix.Data;
using Meldanix.Data.Tables.Comparers;
using Meldanix.Data.Database;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.ADCU.Comparison
{
	internal class SQLServerSchemaComparer : SchemaComparer
	{
		private readonly DatabaseProperties _properties;
		internal SQLServerSchemaComparer(DatabaseProperties properties)
		{
			_properties = properties;
		}

		internal override Column GetColumn(ColumnDefinition columnDefinition)
		{
			return new SQLServerColumn(columnDefinition, _properties);
		}

		/// <summary>
		/// Each index column is wrapped in a SQLServerColumn with the same properties as standalone
		/// columns.
		/// </summary>
		internal override Index GetIndex(IndexDefinition indexDefinition)
		{
			return new SQLServerIndex(indexDefinition, indexDefinition.Columns.Select(s => new SQLServerColumn(s, _properties)));
		} 

		/// <summary>
		/// Index definitions are compared only on the index and column options listed here.
		/// </summary>
		internal override IEqualityComparer<IndexDefinition> GetIndexComparer()
		{
			return IndexDefinition.GetComparer(new IndexDefinitionComparerOptions
			{
				IndexDefinitionOptions = IndexDefinitionOption.InUse | IndexDefinitionOption.IsUnique | IndexDefinitionOption.IndexType,
				ColumnDefinitionOptions = ColumnDefinitionOption.IsPrimary | ColumnDefinitionOption.SortOrder
			});
		}
	}
}
