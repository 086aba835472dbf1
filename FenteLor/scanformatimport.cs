using System;
using System.Data.SqlTypes;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Database Wrapper Class for the <c>ScanFormatImport</c> table.
	/// </summary>
	[Serializable]
	public sealed class scanformatimport : DataObject
	{
		#region columns

		/// <summary>
		/// Defines the table and column names of the <c>ScanFormatImport</c> table for use within
		/// database queries.
		/// </summary>
		/// <remarks>
		/// <para>Often, Column names are used to filter certain data. Also, the columns defined
		/// on the table are used to determine what fields to pull back when a Select query
		/// is executed.</para>
		/// </remarks>
		public static class Columns
		{
			public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn IMPORTFILE = DatabaseColumn.Create<CharColumn>("importfile", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				REGISTERNUM, FLAGS, IMPORTFILE
			});
		}

		/// <summary>
		/// Constants which hold the names of literal columns in the database
		/// </summary>
		/// <remarks>
		/// <para>In most cases <see cref="Columns"/> should be used instead of these constants, however
		/// there are a few instances internally where this is either not possible or is the
		/// more optimal solution</para>
		/// </remarks>
		public static class ColumnNames
		{
			public const string REGISTERNUM = "registernum";
			public const string FLAGS = "flags";
			public const string IMPORTFILE = "importfile";
		}

		#endregion

		#region private members

		/// <summary>
		/// Shared per type and not serialized. The column objects in Columns are built from it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private long _registernum;
		private long _flags;
		/// <summary>
		/// importfile is declared as char of up to 255 characters. A new record starts from the
		/// shared default string rather than null.
		/// </summary>
		private string _importfile = Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;
		#endregion

		/// <summary>
		/// Returns the <see cref="TableDefinition"/> of the <c>ScanFormatImport</c> table,
		/// enabling use in a query where templating is required.
		/// </summary>
		/// <returns>TableDefinition object for this DataObject type</returns>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		#region properties
		/// <summary><see cref="Column"/>(<c>REGISTERNUM</c>)</summary>
		public long registernum {
			get { return _registernum; }
			set { setFieldIfDifferent(ref _registernum, value, "registernum");}
		}

		/// <summary><see cref="Column"/>(<c>FLAGS</c>)</summary>
		public long flags {
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags");}
		}

		/// <summary><see cref="Column"/>(<c>IMPORTFILE</c>)</summary>
		public string importfile {
			get { return _importfile; }
			set { setFieldIfDifferent(ref _importfile, value, "importfile");}
		}
		#endregion

		#region helper methods

		/// <summary>
		/// Helper property which returns the corresponding table name for this type of DataObject
		/// </summary>
		/// <returns>The name of the table</returns>
		public static string TableName {
			get {
				if(_tableName == null)
				{
					_tableName = typeof(scanformatimport).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// The map action binds each field to its column by reference, so that a loaded row fills
		/// them directly.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _importfile, Columns.IMPORTFILE);
			});
		}

		/// <summary>
		/// Set the correct MaxNum key if autogeneration is needed.
		/// DataObjects with a primary key of MaxNum type AND AutoGenerate set to true
		/// will be populated with the correct MaxNum by the predefined methods
		/// If a type has no need for this method, then it can safely be left blank.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source the key will be found in</param>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		/// <summary>
		/// There is no generated key. SetMaxnumKey is empty, and registernum has to be set by the
		/// caller.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

		#endregion

		#region Initilization of Table Definition

		internal static TableDefinition initTableDef() {
			var ColumnDefs = new ColumnDefinition[3] {
				new ColumnDefinition("registernum", DataType.Int) {
					Property = "_registernum", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.Int) {
					Property = "_flags", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("importfile", DataType.Char, 255) {
					Property = "_importfile", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				}
			};

			// The index is on registernum alone and is not unique, so several import files can be
			// registered under one number.
			var IndexDefs = new IndexDefinition[1] {
				new IndexDefinition("scanformatimport1", new [] {ColumnDefs[0]}, DbSpace.Onlive) {
				}
			};

			// Unlike the two scan format tables, this table and its index are placed in the Onlive
			// storage area, not Data.
			return new TableDefinition("scanformatimport", ColumnDefs, IndexDefs, DbSpace.Onlive, typeof(scanformatimport), "dranerel");
		}

		#endregion
	}
}
