using System;
using Meldanix.Data;
namespace FenteLor {
	/// <summary>
	/// Represents a single row in or a set of zero or more rows from the database
	/// table rcmworklistar.
	/// <para />
	/// Object instances of type rcmworklistar can be retrieved from the database in
	/// one of two ways -- either by using one of the overloaded object
	/// store retrieval methods or by constructing a Query instance
	/// and passing this instance to DatabaseConnection.ExecuteQuery(Query).
	/// <para />
	/// The following primary key columns from the rcmworklistar
	/// table can be used to retrieve specific stored object instances by using the
	/// IDataSource.Get&lt;T&gt;(IQueryCondition) method or passing a
	/// ResultSetRange instance to the various DatabaseConnection.ExecuteQuery
	/// methods.
	/// </summary>
	[Serializable]
	public sealed class rcmworklistar : DataObject {
		/// <summary>
		/// Link row tying one shared worklist item to one receivable transaction; neither column is
		/// a primary key, so a row is found only by the pair of values.
		/// </summary>
		private long _rcmwlcommonnum;
		private long _rcmartransactnum;

		/// <summary>
		/// Built once per type when the class is first touched; Columns below reads this field, so
		/// its column objects all share this one definition.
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
			// Hands back the shared static definition, so every instance reports the same table
			// layout.
			return _tableDef;
		}

		/// <summary>
		/// Gets or sets the value of the rcmwlcommonnum property,
		/// which corresponds to the rcmwlcommonnum column in the
		/// underlying database table.
		/// </summary>
		public long rcmwlcommonnum {
			get {
				return _rcmwlcommonnum;
			}
			set {
				// Writes go through setFieldIfDifferent with the column name, not straight to the
				// field.
				setFieldIfDifferent<long>(ref _rcmwlcommonnum, value, "rcmwlcommonnum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the rcmartransactnum property,
		/// which corresponds to the rcmartransactnum column in the
		/// underlying database table.
		/// </summary>
		public long rcmartransactnum {
			get {
				return _rcmartransactnum;
			}
			set {
				setFieldIfDifferent<long>(ref _rcmartransactnum, value, "rcmartransactnum");
			}
		}

		/// <summary>
		/// Returns the table name associated with the rcmworklistar
		/// table.
		/// </summary>
		public static string TableName {
			get {
				// Falls back to the class name, so renaming the class changes this value and it
				// would no longer match "rcmworklistar" given in initTableDef.
				if (_tableName == null)
					_tableName = typeof(rcmworklistar).Name;
				return _tableName;
			}
		}
		private static string _tableName;

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				// Each field here needs a matching ColumnDefinition, Columns entry and All member;
				// a field left out of this map is never read or written.
				objectMapper.MapColumn(ref _rcmwlcommonnum, Columns.RCMWLCOMMONNUM);
				objectMapper.MapColumn(ref _rcmartransactnum, Columns.RCMARTRANSACTNUM);
			});
		}
	
		/// <summary>
		/// Left empty because neither column has MaxNumKey set; both values come from the item and
		/// transaction they point to.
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
		/// the relational properties of the rcmworklistar table.
		/// </summary>
		/// <returns>
		/// A TableDefinition instance describing
		/// the relational properties of the rcmworklistar table.
		/// </returns>
		internal static TableDefinition initTableDef() {
			// Index definitions below pick columns by position in this array, so reordering it
			// silently changes which columns they cover.
			ColumnDefinition[] colDefs = new ColumnDefinition[] {
				// RCMWLCOMMONNUM
				new ColumnDefinition("rcmwlcommonnum", DataType.Integer) {
					Property="_rcmwlcommonnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				// RCMARTRANSACTNUM
				new ColumnDefinition("rcmartransactnum", DataType.Integer) {
					Property="_rcmartransactnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// Two indexes with the columns in opposite order let lookups start from either the
			// item or the transaction; neither is unique, so the same pair can be stored twice.
			IndexDefinition[] indexDefs = new IndexDefinition[] {
				new IndexDefinition("rcmworklistar1", new ColumnDefinition[] { colDefs[0], colDefs[1] }, DbSpace.Normal),
				new IndexDefinition("rcmworklistar2", new ColumnDefinition[] { colDefs[1], colDefs[0] }, DbSpace.Normal)
			};
			// The table name given here must stay equal to the class name that TableName returns.
			return new TableDefinition("rcmworklistar", colDefs, indexDefs,
				DbSpace.Normal, typeof(rcmworklistar), "dranerel");
		}	

		/// <summary>
		/// Initializes a new instance of the rcmworklistar
		/// class.
		/// </summary>
		public rcmworklistar() {}

		/// <summary>
		/// Contains properties and methods for retrieving column information
		/// for the rcmworklistar table.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Represents the rcmwlcommonnum column in the database table.
			/// </summary>
			public static readonly IntegerColumn RCMWLCOMMONNUM = DatabaseColumn.Create<IntegerColumn>("rcmwlcommonnum", _tableDef);

			/// <summary>
			/// Represents the rcmartransactnum column in the database table.
			/// </summary>
			public static readonly IntegerColumn RCMARTRANSACTNUM = DatabaseColumn.Create<IntegerColumn>("rcmartransactnum", _tableDef);

			/// <summary>
			/// Represents all database columns associated with the table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(RCMWLCOMMONNUM, RCMARTRANSACTNUM);
		}
		/// <summary>
		/// Contains column names for the database table.  Each member of the ColumnNames class
		/// is a string that represents the name of a database column in the table.
		/// </summary>
		public static class ColumnNames {
			/// <summary>
			/// Contains the column name for the rcmwlcommonnum column
			/// in the underlying database table.
			/// </summary>
			public const string RCMWLCOMMONNUM = "rcmwlcommonnum";
			/// <summary>
			/// Contains the column name for the rcmartransactnum column
			/// in the underlying database table.
			/// </summary>
			public const string RCMARTRANSACTNUM = "rcmartransactnum";
		}
	}
}
