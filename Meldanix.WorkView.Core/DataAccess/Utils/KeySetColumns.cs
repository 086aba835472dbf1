/*
 * Resolves configured column names to DatabaseColumn objects of a given table. Each name in Names
 * is looked up once in the constructor, and an empty or null name leaves the matching property
 * null.
 */
using System;
using System.Linq;
using Meldanix.Data;

namespace Meldanix.WorkView.Core.DataAccess.Utils
{
	public class KeySetColumns
	{
		TableDefinition _tableDefinition;

		#region Properties
		public DatabaseColumn KeyWordNum { get; }
		public DatabaseColumn KeyValueChar { get; }
		#endregion

		public KeySetColumns(TableDefinition tableDefinition, Names columns)
		{
			_tableDefinition = tableDefinition;

			if (!string.IsNullOrEmpty(columns.keywordnum))
				KeyWordNum = getDatabaseColumn(columns.keywordnum);
			if (!string.IsNullOrEmpty(columns.keyvaluechar))
				KeyValueChar = getDatabaseColumn(columns.keyvaluechar);
		}

		private DatabaseColumn getDatabaseColumn(string columnname)
		{
			// Matching is exact and case-sensitive. SingleOrDefault throws if two columns share
			// the name.
			ColumnDefinition columnDefinition = _tableDefinition.Columns.SingleOrDefault(z => string.Equals(z.ColumnName, columnname));
			if (columnDefinition != null)
			{
				switch (columnDefinition.DataType)
				{
					case DataType.Varchar:
						return DatabaseColumn.Create(columnDefinition.ColumnName, _tableDefinition);
					case DataType.Integer8:
						return DatabaseColumn.Create(columnDefinition.ColumnName, _tableDefinition);
					case DataType.NumericDouble:
						return DatabaseColumn.Create(columnDefinition.ColumnName, _tableDefinition);
				}
			}
			// Reached when no column matches or when its type is not Varchar, Integer8 or
			// NumericDouble. Both cases raise the same exception out of the constructor.
			throw new InvalidOperationException("Column name " + columnname + " doesn't exist in the database table " + _tableDefinition.TableName + ".");
		}
		public class Names
		{
			public string keywordnum { get; set; }
			public string keyvaluechar { get; set; }
		}
	}
}
