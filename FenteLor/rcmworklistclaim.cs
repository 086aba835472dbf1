using System;
using Meldanix.Data;
namespace FenteLor {
	/// <summary>
	/// Represents a single row in or a set of zero or more rows from the database
	/// table rcmworklistclaim.
	/// <para />
	/// Object instances of type rcmworklistclaim can be retrieved from the database in
	/// one of two ways -- either by using one of the overloaded object
	/// store retrieval methods or by constructing a Query instance
	/// and passing this instance to DatabaseConnection.ExecuteQuery(Query).
	/// <para />
	/// The following primary key columns from the rcmworklistclaim
	/// table can be used to retrieve specific stored object instances by using the
	/// IDataSource.Get&lt;T&gt;(IQueryCondition) method or passing a
	/// ResultSetRange instance to the various DatabaseConnection.ExecuteQuery
	/// methods.
	/// </summary>
	[Serializable]
	public sealed class rcmworklistclaim : DataObject {
		/// <summary>
		/// Link row tying one shared worklist item to one claim; no column is a primary key, so
		/// rows are addressed only by the pair.
		/// </summary>
		private long _rcmwlcommonnum;
		private long _rcmclaimnum;

		/// <summary>
		/// Created once per type; the Columns class below builds its column objects from this
		/// instance.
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
			// Every instance returns the same static definition.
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
				// Goes through setFieldIfDifferent with the column name rather than assigning the
				// field directly.
				setFieldIfDifferent<long>(ref _rcmwlcommonnum, value, "rcmwlcommonnum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the rcmclaimnum property,
		/// which corresponds to the rcmclaimnum column in the
		/// underlying database table.
		/// </summary>
		public long rcmclaimnum {
			get {
				return _rcmclaimnum;
			}
			set {
				setFieldIfDifferent<long>(ref _rcmclaimnum, value, "rcmclaimnum");
			}
		}

		/// <summary>
		/// Returns the table name associated with the rcmworklistclaim
		/// table.
		/// </summary>
		public static string TableName {
			get {
				// Uses the class name, which must stay "rcmworklistclaim" to match initTableDef.
				if (_tableName == null)
					_tableName = typeof(rcmworklistclaim).Name;
				return _tableName;
			}
		}
		private static string _tableName;

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				// A column added to colDefs also needs a line here, or its value is never loaded
				// or saved.
				objectMapper.MapColumn(ref _rcmwlcommonnum, Columns.RCMWLCOMMONNUM);
				objectMapper.MapColumn(ref _rcmclaimnum, Columns.RCMCLAIMNUM);
			});
		}
	
		/// <summary>
		/// Empty on purpose: neither column carries a MaxNumKey, so both values come from the rows
		/// they refer to.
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
		/// the relational properties of the rcmworklistclaim table.
		/// </summary>
		/// <returns>
		/// A TableDefinition instance describing
		/// the relational properties of the rcmworklistclaim table.
		/// </returns>
		internal static TableDefinition initTableDef() {
			// Order matters: the index below takes colDefs[0] and colDefs[1] by position.
			ColumnDefinition[] colDefs = new ColumnDefinition[] {
				// RCMWLCOMMONNUM
				new ColumnDefinition("rcmwlcommonnum", DataType.Integer) {
					Property="_rcmwlcommonnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				// RCMCLAIMNUM
				new ColumnDefinition("rcmclaimnum", DataType.Integer) {
					Property="_rcmclaimnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// One non-unique index, item first, so lookups by item are served but lookups by claim
			// alone are not, and duplicate pairs are not rejected.
			IndexDefinition[] indexDefs = new IndexDefinition[] {
				new IndexDefinition("rcmworklistclaim1", new ColumnDefinition[] { colDefs[0], colDefs[1] }, DbSpace.Normal)
			};
			// Name must match the class name used by TableName.
			return new TableDefinition("rcmworklistclaim", colDefs, indexDefs,
				DbSpace.Normal, typeof(rcmworklistclaim), "dranerel");
		}	

		/// <summary>
		/// Initializes a new instance of the rcmworklistclaim
		/// class.
		/// </summary>
		public rcmworklistclaim() {}

		/// <summary>
		/// Contains properties and methods for retrieving column information
		/// for the rcmworklistclaim table.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Represents the rcmwlcommonnum column in the database table.
			/// </summary>
			public static readonly IntegerColumn RCMWLCOMMONNUM = DatabaseColumn.Create<IntegerColumn>("rcmwlcommonnum", _tableDef);

			/// <summary>
			/// Represents the rcmclaimnum column in the database table.
			/// </summary>
			public static readonly IntegerColumn RCMCLAIMNUM = DatabaseColumn.Create<IntegerColumn>("rcmclaimnum", _tableDef);

			/// <summary>
			/// Represents all database columns associated with the table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(RCMWLCOMMONNUM, RCMCLAIMNUM);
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
			/// Contains the column name for the rcmclaimnum column
			/// in the underlying database table.
			/// </summary>
			public const string RCMCLAIMNUM = "rcmclaimnum";
		}
	}
}
