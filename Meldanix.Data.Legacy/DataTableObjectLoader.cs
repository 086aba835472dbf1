/*
 * Wraps an IDataReader so a DataObject type can load itself from the current row, after checking
 * that the reader's columns match the type's table definition in order. Create builds the column
 * list and a case-insensitive map from name to ordinal, which GetValue(DatabaseColumn) and
 * GetOrdinal consult, while the typed getters pass straight to the reader. Callers advance with
 * Read and hand the loader to Load, which lets the object read itself through IDataLoadable.
 * Dispose disposes the reader.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Meldanix.Data.Legacy
{
	/// <summary>
	/// Implementation of IDataObjectLoader that reads from an IDataReader.
	/// </summary>
	internal sealed class DataTableObjectLoader : IDataObjectLoader
	{
		#region Fields
		private Dictionary<string, Int32> _columnNameMap;
		private List<Tuple<DatabaseColumn, int>> _specifiedColumns;
		private IDataReader _reader;
		private bool _isDisposed;
		#endregion

		internal static DataTableObjectLoader Create<T>(IDataReader reader)
			where T : DataObject
		{
			TableDefinition tableDef = TableDefinitionManager.GetTableDefinition<T>(false);

			List<DatabaseColumn> columns = new();
			foreach (ColumnDefinition col in tableDef.Columns)
			{
				columns.Add(DatabaseColumn.Create(col.ColumnName, tableDef));
			}

			Dictionary<string, int> indexByColumnName = new(reader.FieldCount, StringComparer.OrdinalIgnoreCase);
			List<Tuple<DatabaseColumn, int>> columnsWithOrdinals = new(reader.FieldCount);
			// Reader field i must carry the name of the definition's column i, ignoring case, so
			// reordered columns throw, and a reader with more fields than the definition has
			// columns fails when indexing the columns list.
			for (int i = 0; i < reader.FieldCount; i++)
			{
				string colNameFromReader = reader.GetName(i);
				DatabaseColumn expectedColumn = columns[i];
				if (!expectedColumn.ToString().Equals(colNameFromReader, StringComparison.OrdinalIgnoreCase))
				{
					throw new ArgumentException(string.Format("Column mismatch between IDataReader and projected columns from query at ordinal {0}", i));
				}

				columnsWithOrdinals.Add(Tuple.Create(expectedColumn, i));
				// A duplicate column name in the reader, ignoring case, makes Add throw.
				indexByColumnName.Add(colNameFromReader, i);
			}

			return new DataTableObjectLoader(reader, indexByColumnName, columnsWithOrdinals);
		}

		internal DataTableObjectLoader(IDataReader reader, Dictionary<string, int> columnMap, List<Tuple<DatabaseColumn, int>> columnsWithOrdinals)
		{
			_reader = reader;
			_specifiedColumns = columnsWithOrdinals;
			_columnNameMap = columnMap;
		}

		#region IDataResult Members

		public object GetValue(int ordinal)
		{
			return _reader.GetValue(ordinal);
		}

		public object GetValue(DatabaseColumn column)
		{
			string colName = column.Name;
			Int32 ordinal = 0;

			// The lookup matches column.Name against the reader's names, ignoring case, so
			// "FileID" finds a field named "fileid".
			if (!_columnNameMap.TryGetValue(colName, out ordinal))
			{
				throw new InvalidOperationException("Expected column " + colName + " not found in reader.");
			}

			return GetValue(ordinal);
		}

		public bool Read()
		{
			return _reader.Read();
		}

		public int FieldCount
		{
			get { return _reader.FieldCount; }
		}

		#endregion

		#region IDataObjectLoader Members

		public IEnumerable<DatabaseColumn> Fields
		{
			get { return _specifiedColumns.Select((c) => c.Item1); }
		}

		public string GetName(int i)
		{
			return _reader.GetName(i);
		}

		public IDataReader DataReader
		{
			get { return _reader; }
		}

		public object Tag
		{
			get { return null; }
		}

		public void Load<T>(T dataObject)
			where T : class
		{
			// Objects that track state are marked neither new nor dirty both before and after
			// their own Load, so values assigned while loading do not leave them dirty.
			if (DataObjectUtility<T>.IsDataState)
			{
				IDataState state = dataObject as IDataState;
				state.IsNew = false;
				state.IsDirty = false;
			}

			if (DataObjectUtility<T>.IsDataLoadable)
			{
				IDataLoadable loadable = dataObject as IDataLoadable;
				loadable.Load(this);
				IDataState state = loadable as IDataState;

				if (state != null)
				{
					state.IsNew = false;
					state.IsDirty = false;
				}
			}
			else
			{
				// A type that is not IDataLoadable throws here, after its state flags have already
				// been cleared.
				throw new InvalidOperationException("Unable to load database object because it does not implement IDataLoadable");
			}
		}

		public DataObjectLoaderType LoaderType
		{
			get { return DataObjectLoaderType.Standard; }
		}

		public IEnumerable<Tuple<DatabaseColumn, int>> SpecifiedColumns
		{
			get
			{
				// An empty column list, from a reader with no fields, is reported as null instead
				// of an empty sequence.
				if (_specifiedColumns.Any())
				{
					return _specifiedColumns;
				}

				return null;
			}
		}

		public void Dispose()
		{
			// Repeated calls do nothing, and the reader is disposed only once and then released.
			if (!_isDisposed)
			{
				if (_reader != null)
				{
					_reader.Dispose();
					_reader = null;
				}

				_isDisposed = true;
			}
		}
		#endregion

		public string GetString(int ordinal)
		{
			return _reader.GetString(ordinal);
		}

		public DateTime GetDateTime(int ordinal)
		{
			return _reader.GetDateTime(ordinal);
		}

		public long GetInt64(int ordinal)
		{
			return _reader.GetInt64(ordinal);
		}

		public double GetDouble(int ordinal)
		{
			return _reader.GetDouble(ordinal);
		}

		public decimal GetDecimal(int ordinal)
		{
			return _reader.GetDecimal(ordinal);
		}

		public int GetOrdinal(string columnName)
		{
			int ordinal = 0;

			if (!_columnNameMap.TryGetValue(columnName, out ordinal))
			{
				throw new InvalidOperationException("Expected column " + columnName + " not found in reader.");
			}

			return ordinal;
		}

		public DateTimeOffset GetDateTimeOffset(int ordinal)
		{
			// The boxed value is unboxed directly, so a DBNull or any other type raises
			// InvalidCastException.
			return (DateTimeOffset)_reader.GetValue(ordinal);
		}
	}
}
