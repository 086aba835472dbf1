using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;

using Meldanix.Data;
using Meldanix.ChangeControl.Shared.Tags;

namespace Meldanix.ChangeControl.Shared.Import
{
	/// <summary>
	/// Provides access to table meta-data required for cross-reference determination.
	/// </summary>
	public class CrossReferenceIndex
	{
		// PERFORMANCE NOTESS:
		//		Caching per-table queries gave a large performance gain.

		/// <summary>
		/// Gets the indexes defined on the given table.
		/// </summary>
		/// <param name="tableName">The name of the table.</param>
		/// <returns>The table indexes</returns>
		public static IEnumerable<IndexDefinition> GetIndexes(string tableName)
		{
			return GetDefinition(tableName).Indexes;
		}

		/// <summary>
		/// Gets a list of all the multi-column keys.
		/// </summary>
		/// <param name="tableName">The name of the table.</param>
		/// <returns></returns>
		public static IEnumerable<IndexDefinition> GetCompoundIndexes(string tableName)
		{
			// The result is cached per table name for the life of the process, so later schema
			// changes are not seen.
			return _compoundIndexes.GetOrAdd(tableName, FindCompoundIndexes);
		}

		/// <summary>
		/// Gets the set of table columns which uniquely identify
		/// a single row in the table.
		/// </summary>
		/// <param name="tableName">The name of the table.</param>
		/// <returns>The complete set of primary key columns.</returns>
		public static IEnumerable<ColumnDefinition> GetKeyColumns(string tableName)
		{
			return _primaryKeys.GetOrAdd(tableName, GetKeys);
		}

		/// <summary>
		/// Determines if the specified table has more than one reference to other
		/// tables and a compound index containing at least one of those references.
		/// </summary>
		/// <param name="tableName">The name of the table.</param>
		/// <returns>
		/// <c>true</c> if the table is a cross-table; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsCrossTable(string tableName)
		{
			var tags = TableTagManager.GetTableTags(tableName);

			// Must have at least two references within the table and at least
			//	one compound index containing a reference.
			return (tags.AllReferences.Count > 1) && (GetCompoundIndexes(tableName)
				.Where (index => index.Columns.Any (c => IsReference (tags, c)))
				.Count() > 0);
		}

		private static IEnumerable<IndexDefinition> FindCompoundIndexes(string tableName)
		{
			// Only unique indexes with two or more columns count; a single-column unique index is
			// never treated as compound.
			return GetIndexes(tableName).Where(index => (index.IsUnique)).Where(index => index.Columns.Length > 1);
		}

		private static IEnumerable<ColumnDefinition> GetKeys(string tableName)
		{
			// A table with no primary column yields an empty sequence, which is cached like any
			// other result.
			return GetDefinition(tableName).Columns.Where(c => c.IsPrimary);
		}

		private static bool IsReference (TableTag tags, ColumnDefinition column)
		{
			ColumnTag tag;
			// A column without a tag is never treated as a reference, even when it is part of the
			// index.
			if (!tags.Columns.TryGetValue (column.ColumnName, out tag))
			{
				return false;
			}

			return (tag.TagType == ImportExportTag.Link) || (tag.TagType == ImportExportTag.Reference);
		}

        
        private static TableDefinition GetDefinition(string tableName)
		{
			// An unknown table throws here, and because nothing is cached on failure the lookup is
			// retried on every call.
			TableDefinition schemaInfo = TableDefinitionManager.GetTableDefinition<string>(tableName, false);
            if (schemaInfo == null)
			{
				throw new ArgumentException("Table is undefined: " + tableName);
			}
			return schemaInfo;
		}
        private static ConcurrentDictionary<string, IEnumerable<ColumnDefinition>> _primaryKeys =
            new ConcurrentDictionary<string, IEnumerable<ColumnDefinition>>();
        private static ConcurrentDictionary<string, IEnumerable<IndexDefinition>> _compoundIndexes =
            new ConcurrentDictionary<string, IEnumerable<IndexDefinition>>();
    }
}
