using System;
using Meldanix.Data;
namespace FenteLor {
	/// <summary>
	/// Represents a single row in or a set of zero or more rows from the database
	/// table rcmworklistcolumns.
	/// <para />
	/// Object instances of type rcmworklistcolumns can be retrieved from the database in
	/// one of two ways -- either by using one of the overloaded object
	/// store retrieval methods or by constructing a Query instance
	/// and passing this instance to DatabaseConnection.ExecuteQuery(Query).
	/// <para />
	/// The following primary key columns from the rcmworklistcolumns
	/// table can be used to retrieve specific stored object instances by using the
	/// IDataSource.Get&lt;T&gt;(IQueryCondition) method or passing a
	/// ResultSetRange instance to the various DatabaseConnection.ExecuteQuery
	/// methods.
	/// </summary>
	[Serializable]
	public sealed class rcmworklistcolumns : DataObject {
		/// <summary>
		/// One display column of a worklist; a worklist has several rows, ordered by rcmsequence.
		/// </summary>
		private long _rcmworklistnum;
		/// <summary>
		/// String columns start from the shared default string rather than null, so a new row saves
		/// that default when never set.
		/// </summary>
		private string _rcmcolumnid = Common.Default.ONBASE_DEFAULT_STRING;
		private string _rcmcolumnalias = Common.Default.ONBASE_DEFAULT_STRING;
		private long _rcmsequence;
		/// <summary>
		/// Stored as an integer column, not a boolean type.
		/// </summary>
		private long _isinquiry;

		/// <summary>
		/// Shared by all instances and read by the Columns class when it first loads.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Returns the table definition used to create the specified DataObject
		/// class.
		/// </summary>
		/// <returns>
		/// The table definition used to create the specified DataObject class.
		/// </returns>
		protected internal override TableDefinition GetTableDefinition() {
			// Returns the one static definition for all instances.
			return _tableDef;
		}

		/// <summary>
		/// Gets or sets the value of the rcmworklistnum property,
		/// which corresponds to the rcmworklistnum column in the
		/// underlying database table.
		/// </summary>
		public long rcmworklistnum {
			get {
				return _rcmworklistnum;
			}
			set {
				setFieldIfDifferent<long>(ref _rcmworklistnum, value, "rcmworklistnum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the rcmcolumnid property,
		/// which corresponds to the rcmcolumnid column in the
		/// underlying database table.
		/// </summary>
		public string rcmcolumnid {
			get {
				return _rcmcolumnid;
			}
			set {
				// Values longer than the declared width of 100 are not checked here; the limit is
				// set only in initTableDef.
				setFieldIfDifferent<string>(ref _rcmcolumnid, value, "rcmcolumnid");
			}
		}

		/// <summary>
		/// Gets or sets the value of the rcmcolumnalias property,
		/// which corresponds to the rcmcolumnalias column in the
		/// underlying database table.
		/// </summary>
		public string rcmcolumnalias {
			get {
				return _rcmcolumnalias;
			}
			set {
				// Declared width is 50, half that of rcmcolumnid, with no length check in this
				// setter.
				setFieldIfDifferent<string>(ref _rcmcolumnalias, value, "rcmcolumnalias");
			}
		}

		/// <summary>
		/// Gets or sets the value of the rcmsequence property,
		/// which corresponds to the rcmsequence column in the
		/// underlying database table.
		/// </summary>
		public long rcmsequence {
			get {
				return _rcmsequence;
			}
			set {
				// Nothing here keeps sequence values unique or gap-free within a worklist.
				setFieldIfDifferent<long>(ref _rcmsequence, value, "rcmsequence");
			}
		}

		/// <summary>
		/// Gets or sets the value of the isinquiry property,
		/// which corresponds to the isinquiry column in the
		/// underlying database table.
		/// </summary>
		public long isinquiry {
			get {
				return _isinquiry;
			}
			set {
				setFieldIfDifferent<long>(ref _isinquiry, value, "isinquiry");
			}
		}

		/// <summary>
		/// Returns the table name associated with the rcmworklistcolumns
		/// table.
		/// </summary>
		public static string TableName {
			get {
				// Taken from the class name, which must stay equal to "rcmworklistcolumns" in
				// initTableDef.
				if (_tableName == null)
					_tableName = typeof(rcmworklistcolumns).Name;
				return _tableName;
			}
		}
		private static string _tableName;

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				// All five fields are mapped; a new column needs a line here as well as in
				// colDefs, Columns and All.
				objectMapper.MapColumn(ref _rcmworklistnum, Columns.RCMWORKLISTNUM);
				objectMapper.MapColumn(ref _rcmcolumnid, Columns.RCMCOLUMNID);
				objectMapper.MapColumn(ref _rcmcolumnalias, Columns.RCMCOLUMNALIAS);
				objectMapper.MapColumn(ref _rcmsequence, Columns.RCMSEQUENCE);
				objectMapper.MapColumn(ref _isinquiry, Columns.ISINQUIRY);
			});
		}
	
		/// <summary>
		/// Empty: no column has MaxNumKey, so rcmworklistnum comes from the owning worklist.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}
		
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}	


		/// <summary>
		/// Initializes and returns a TableDefinition instance describing
		/// the relational properties of the rcmworklistcolumns table.
		/// </summary>
		/// <returns>
		/// A TableDefinition instance describing
		/// the relational properties of the rcmworklistcolumns table.
		/// </returns>
		internal static TableDefinition initTableDef() {
			// Char widths of 100 and 50 below are the storage limits for the two string columns.
			ColumnDefinition[] colDefs = new ColumnDefinition[] {
				// RCMWORKLISTNUM
				new ColumnDefinition("rcmworklistnum", DataType.Integer) {
					Property="_rcmworklistnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				// RCMCOLUMNID
				new ColumnDefinition("rcmcolumnid", DataType.Char, 100) {
					Property="_rcmcolumnid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				// RCMCOLUMNALIAS
				new ColumnDefinition("rcmcolumnalias", DataType.Char, 50) {
					Property="_rcmcolumnalias",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				// RCMSEQUENCE
				new ColumnDefinition("rcmsequence", DataType.Integer) {
					Property="_rcmsequence",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				// ISINQUIRY
				new ColumnDefinition("isinquiry", DataType.Integer) {
					Property="_isinquiry",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// No indexes, so every lookup by worklist scans the table and duplicate rows are not
			// rejected.
			IndexDefinition[] indexDefs = new IndexDefinition[] {
			};
			// Placed in the Archive space, unlike the other worklist tables, which use Normal.
			return new TableDefinition("rcmworklistcolumns", colDefs, indexDefs,
				DbSpace.Archive, typeof(rcmworklistcolumns), "dranerel");
		}	

		/// <summary>
		/// Initializes a new instance of the rcmworklistcolumns
		/// class.
		/// </summary>
		public rcmworklistcolumns() {}

		/// <summary>
		/// Contains properties and methods for retrieving column information
		/// for the rcmworklistcolumns table.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Represents the rcmworklistnum column in the database table.
			/// </summary>
			public static readonly IntegerColumn RCMWORKLISTNUM = DatabaseColumn.Create<IntegerColumn>("rcmworklistnum", _tableDef);

			/// <summary>
			/// Represents the rcmcolumnid column in the database table.
			/// </summary>
			public static readonly CharColumn RCMCOLUMNID = DatabaseColumn.Create<CharColumn>("rcmcolumnid", _tableDef);

			/// <summary>
			/// Represents the rcmcolumnalias column in the database table.
			/// </summary>
			public static readonly CharColumn RCMCOLUMNALIAS = DatabaseColumn.Create<CharColumn>("rcmcolumnalias", _tableDef);

			/// <summary>
			/// Represents the rcmsequence column in the database table.
			/// </summary>
			public static readonly IntegerColumn RCMSEQUENCE = DatabaseColumn.Create<IntegerColumn>("rcmsequence", _tableDef);

			/// <summary>
			/// Represents the isinquiry column in the database table.
			/// </summary>
			public static readonly IntegerColumn ISINQUIRY = DatabaseColumn.Create<IntegerColumn>("isinquiry", _tableDef);

			/// <summary>
			/// Represents all database columns associated with the table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(RCMWORKLISTNUM, RCMCOLUMNID, RCMCOLUMNALIAS, RCMSEQUENCE, ISINQUIRY);
		}
		/// <summary>
		/// Contains column names for the database table.  Each member of the ColumnNames class
		/// is a string that represents the name of a database column in the table.
		/// </summary>
		public static class ColumnNames {
			/// <summary>
			/// Contains the column name for the rcmworklistnum column
			/// in the underlying database table.
			/// </summary>
			public const string RCMWORKLISTNUM = "rcmworklistnum";
			/// <summary>
			/// Contains the column name for the rcmcolumnid column
			/// in the underlying database table.
			/// </summary>
			public const string RCMCOLUMNID = "rcmcolumnid";
			/// <summary>
			/// Contains the column name for the rcmcolumnalias column
			/// in the underlying database table.
			/// </summary>
			public const string RCMCOLUMNALIAS = "rcmcolumnalias";
			/// <summary>
			/// Contains the column name for the rcmsequence column
			/// in the underlying database table.
			/// </summary>
			public const string RCMSEQUENCE = "rcmsequence";
			/// <summary>
			/// Contains the column name for the isinquiry column
			/// in the underlying database table.
			/// </summary>
			public const string ISINQUIRY = "isinquiry";
		}
	}
}
