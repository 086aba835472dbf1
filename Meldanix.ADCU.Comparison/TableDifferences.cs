using Meldanix.Data.Database;
using System.Collections.Generic;

namespace Meldanix.ADCU.Comparison
{
	/// <summary>
	/// This is a collection of differences found in database schema.
	/// </summary>
	public class TableDifferences
	{
		private readonly List<Column> _missingColumns = new List<Column>();
		private readonly List<Column> _extraColumns = new List<Column>();
		private readonly List<ColumnDifferences> _columnDifferences = new List<ColumnDifferences>();

		private readonly List<Index> _missingIndexes = new List<Index>();
		private readonly List<Index> _extraIndexes = new List<Index>();
		private readonly List<IndexDifferences> _indexDifferences = new List<IndexDifferences>();

		internal TableDifferences(Table table)
		{
			Guard.VerifyArgumentNotNull(table, nameof(table));

			Table = table;
		}

		public Table Table { get; }

		/// <summary>
		/// Enumerates all columns expected to exist but not found in the database.
		/// </summary>
		public IEnumerable<Column> MissingColumns => _missingColumns;

		/// <summary>
		/// Enumerates all columns not found in the schema, but found in the database.
		/// </summary>
		public IEnumerable<Column> ExtraColumns => _extraColumns;

		/// <summary>
		/// Enumerates all columns that are different.
		/// </summary>
		public IEnumerable<ColumnDifferences> ColumnDifferences => _columnDifferences;

		/// <summary>
		/// Enumerates all indexes expected to exist but not found in the database.
		/// </summary>
		public IEnumerable<Index> MissingIndexes => _missingIndexes;

		/// <summary>
		/// Enumerates all indexes found in the database, but not expected in the schema
		/// </summary>
		public IEnumerable<Index> ExtraIndexes => _extraIndexes;

		/// <summary>
		/// Enumerates all indexes that are different
		/// </summary>
		public IEnumerable<IndexDifferences> IndexDifferences => _indexDifferences;

		/// <summary>
		/// Null is rejected; duplicates are not checked and would be listed twice.
		/// </summary>
		internal void AddMissingColumns(Column columnDefinition)
		{
			Guard.VerifyArgumentNotNull(columnDefinition);

			_missingColumns.Add(columnDefinition);
		}

		internal void AddExtraColumns(Column columnDefinition)
		{
			Guard.VerifyArgumentNotNull(columnDefinition);

			_extraColumns.Add(columnDefinition);
		}

		internal void AddColumnDifferences(ColumnDifferences columnDifferences)
		{
			Guard.VerifyArgumentNotNull(columnDifferences);

			_columnDifferences.Add(columnDifferences);
		}

		internal void AddMissingIndex(Index indexDefinition)
		{
			Guard.VerifyArgumentNotNull(indexDefinition);

			_missingIndexes.Add(indexDefinition);
		}

		internal void AddExtraIndex(Index indexDefinition)
		{
			Guard.VerifyArgumentNotNull(indexDefinition);

			_extraIndexes.Add(indexDefinition);
		}

		internal void AddIndexDifferences(IndexDifferences indexDifferences)
		{
			Guard.VerifyArgumentNotNull(indexDifferences);

			_indexDifferences.Add(indexDifferences);
		}

		/// <summary>
		/// Adds the index changes of this table to a <see cref="DatabaseBuilder"/>
		/// </summary>
		/// <param name="databaseBuilder">
		/// The <see cref="DatabaseBuilder"/> used to generate the SQL changes
		/// </param>
		public void SetDatabaseBuilder(Meldanix.Data.Database.DatabaseBuilder databaseBuilder)
		{
			Guard.VerifyArgumentNotNull(databaseBuilder, nameof(databaseBuilder));

			foreach (Index missingIndex in MissingIndexes)
			{
				databaseBuilder.AddIndexToTable(Table.DataObject, missingIndex.IndexDefinition);
			}

			foreach (IndexDifferences indexDifference in IndexDifferences)
			{
				indexDifference.SetDatabaseBuilder(Table.DataObject, databaseBuilder);
			}
		}
	}
}
