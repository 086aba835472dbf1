/*
 * Maps one row of the identityproviderdata table onto a DataObject: two integers, obblobnum and
 * seqnum, plus a text value of up to 64000 characters. No column is marked primary, and the one
 * index over obblobnum and seqnum is not declared unique. SetMaxnumKey is empty, so every value
 * comes from whoever fills the object. As in the other row types, initTableDef, Columns and
 * InitializeColumns together define the table, the query columns and the field bindings.
 */
using System;
using System.Data.SqlTypes;
using FenteLor;
using Meldanix.Data;
namespace FenteLor {
	/// <summary>
	/// Represents database table "identityproviderdata" in schema version 23
	/// </summary>
	[Serializable]
	public sealed class identityproviderdata : DataObject {
		
		
		/// <summary>SQL definition of table identityproviderdata.</summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private long _obblobnum;
		
		private long _seqnum;
		
		/// <summary>
		/// Defaults to Common.Default.ONBASE_DEFAULT_STRING rather than null.
		/// </summary>
		private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;
		
		/// <summary>
		/// Returns the TableDefinition that defines this Type.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		
		/// <summary>
		/// Class constructor.
		/// </summary>
		public identityproviderdata() {
		}
		
		public long obblobnum {
			get {
				return _obblobnum;
			}
			set {
				// The column name text must stay equal to ColumnNames.OBBLOBNUM.
				setFieldIfDifferent(ref _obblobnum, value, "obblobnum");
			}
		}
		
		public long seqnum {
			get {
				return _seqnum;
			}
			set {
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
		}
		
		public string obblobdata {
			get {
				return _obblobdata;
			}
			set {
				setFieldIfDifferent(ref _obblobdata, value, "obblobdata");
			}
		}
		
		internal static TableDefinition initTableDef() {
			var columns = new ColumnDefinition[] {
				new ColumnDefinition("obblobnum", DataType.Integer) {
					// Every column here has IsPrimary false. This row type therefore has no key
					// that SetMaxnumKey could fill.
					Property = "_obblobnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("seqnum", DataType.Integer) {
					Property = "_seqnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("obblobdata", DataType.String, 64000) {
					Property = "_obblobdata",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};
			// Unlike the other index definitions in these files, this one leaves IsUnique unset,
			// and the constructor call ends without an initializer block. It indexes obblobnum
			// first, then seqnum.
			var indices = new IndexDefinition[] {
				new IndexDefinition("identityproviderdata1",
					new ColumnDefinition[]{
						columns[0],
						columns[1],
					}, DbSpace.SystemTables),
			};
			// Both table and index use DbSpace.SystemTables. The name must match the class name
			// used by TableName.
			return new TableDefinition("identityproviderdata", columns, indices, DbSpace.SystemTables, typeof(identityproviderdata), "dranerel");
		}
		
		/// <summary>
		/// Contains string constants to be used in LINQ queries
		/// </summary>
		public static class ColumnNames {
			
			public const string OBBLOBNUM = "obblobnum";
			
			public const string SEQNUM = "seqnum";
			
			public const string OBBLOBDATA = "obblobdata";
		}
		
		/// <summary>
		/// Contains column objects to be used in LINQ queries
		/// </summary>
		public static class Columns {
			
			public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBBLOBNUM, _tableDef);
			
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
			
			/// <summary>
			/// The DataType.String column is exposed as a VarcharColumn, whereas the fixed
			/// Character columns in the other tables become CharColumn.
			/// </summary>
			public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>(ColumnNames.OBBLOBDATA, _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { OBBLOBNUM, SEQNUM, OBBLOBDATA });
		}
		
		private static string _tableName;
		
		/// <summary>
		/// Gets the TableName
		/// </summary>
		public static string TableName { 
			get {
				if ((_tableName == null)) {
					_tableName = typeof(identityproviderdata).Name;
				}
				return _tableName;
			}
		}
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			
			// Binds all three fields. A field missing here would have no binding to its column.
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
					objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
					objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
					objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
			});
		}
		
		/// <summary>Sets the value of the primary key(s).</summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}
		
		/// <summary>
		/// Returns false. SetMaxnumKey has an empty body, so no key is filled in by this type.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { 
			get {
				return false;
			}
		}
	}
}
