using System;
using System.Data.SqlTypes;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Database Wrapper Class for the <c>ScanFormatBlob</c> table.
	/// </summary>
	[Serializable]
	public sealed class scanformatblob : DataObject
	{
		#region columns

		/// <summary>
		/// Defines the table and column names of the <c>ScanFormatBlob</c> table for use within
		/// database queries.
		/// </summary>
		/// <remarks>
		/// <para>Often, Column names are used to filter certain data. Also, the columns defined
		/// on the table are used to determine what fields to pull back when a Select query
		/// is executed.</para>
		/// </remarks>
		public static class Columns
		{
			/// <summary>
			/// The column names here must match the definitions in initTableDef, because each
			/// column is resolved against the shared table definition.
			/// </summary>
			public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				OBBLOBNUM, SEQNUM, OBBLOBDATA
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
			public const string OBBLOBNUM = "obblobnum";
			public const string SEQNUM = "seqnum";
			public const string OBBLOBDATA = "obblobdata";
		}

		#endregion

		#region private members

		/// <summary>
		/// Kept out of serialization and shared by type. The Columns class reads it, so its
		/// initializer has to stay ahead of any use of Columns.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private long _obblobnum;
		private long _seqnum;
		/// <summary>
		/// obblobdata is declared as varchar of up to 64000 characters. Each row holds one chunk,
		/// and seqnum tells the chunks of one obblobnum apart.
		/// </summary>
		private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;
		#endregion

		/// <summary>
		/// Returns the <see cref="TableDefinition"/> of the <c>ScanFormatBlob</c> table,
		/// enabling use in a query where templating is required.
		/// </summary>
		/// <returns>TableDefinition object for this DataObject type</returns>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		#region properties
		/// <summary><see cref="Column"/>(<c>OBBLOBNUM</c>)</summary>
		public long obblobnum {
			get { return _obblobnum; }
			set { setFieldIfDifferent(ref _obblobnum, value, "obblobnum");}
		}

		/// <summary><see cref="Column"/>(<c>SEQNUM</c>)</summary>
		public long seqnum {
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum");}
		}

		/// <summary><see cref="Column"/>(<c>OBBLOBDATA</c>)</summary>
		public string obblobdata {
			get { return _obblobdata; }
			set { setFieldIfDifferent(ref _obblobdata, value, "obblobdata");}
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
					_tableName = typeof(scanformatblob).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Each field is mapped by reference to its column, and all three columns must appear here
		/// to be filled on load.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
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
		/// This table has no primary column and no MaxNumKey, so SetMaxnumKey is left empty and no
		/// key is generated. The caller supplies obblobnum and seqnum.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

		#endregion

		#region Initilization of Table Definition

		internal static TableDefinition initTableDef() {
			var ColumnDefs = new ColumnDefinition[3] {
				new ColumnDefinition("obblobnum", DataType.Int) {
					Property = "_obblobnum", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("seqnum", DataType.Int) {
					Property = "_seqnum", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition("obblobdata", DataType.Varchar, 64000) {
					Property = "_obblobdata", IsPrimary = false,
					IsIdentity = false, MaxNumKey = 0
				}
			};

			// The index covers obblobnum and then seqnum, so the chunks of one blob sit together
			// in sequence order. It is not marked unique, so a repeated pair of obblobnum and
			// seqnum is not refused by this definition.
			var IndexDefs = new IndexDefinition[1] {
				new IndexDefinition("scanformatblob1", new [] {ColumnDefs[0], ColumnDefs[1]}, DbSpace.Data) {
				}
			};

			return new TableDefinition("scanformatblob", ColumnDefs, IndexDefs, DbSpace.Data, typeof(scanformatblob), "dranerel");
		}

		#endregion
	}
}
