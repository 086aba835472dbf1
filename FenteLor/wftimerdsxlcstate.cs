using System;
using Meldanix.Data;

namespace FenteLor {
	/// <summary>
	/// Class that represents a row of the 'wftimerdsxlcstate' database table.
	/// </summary>
	[System.Serializable()]
	public sealed class wftimerdsxlcstate : DataObject {


		/// <summary>Database columns that can be used in database operations like queries, etc.</summary>
		public static class Columns {
			/// <summary>
			/// wftimerdsnum here holds the same kind of number as the wftimerdsconfig key. The
			/// shown definition declares no foreign-key constraint between them.
			/// </summary>
			public static readonly IntegerColumn WFTIMERDSNUM = DatabaseColumn.Create<IntegerColumn>("wftimerdsnum", _tableDef);
			public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
				/* wftimerdsxlcstate.wftimerdsnum */ WFTIMERDSNUM,
				/* wftimerdsxlcstate.statenum */ STATENUM,
				/* wftimerdsxlcstate.flags */ FLAGS
			});
		}
		public static class ColumnNames {
			public const string WFTIMERDSNUM = "wftimerdsnum";
			public const string STATENUM = "statenum";
			public const string FLAGS = "flags";
		}
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="wftimerdsxlcstate"/> class.
		/// </summary>
		public wftimerdsxlcstate() {
      
		}
		#endregion

		/// <summary>
		/// All three fields start at 0. This table has no key field for SetMaxnumKey to check.
		/// </summary>
		private long _wftimerdsnum;
		private long _statenum;
		private long _flags;

		private static string _tableName;

		/// <summary>
		/// Represents the table, including all columns, indexes, and constraints.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>Gets the definition that represents the table.</summary>		
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		#region Fields

		/// <summary>Type int. Indexed.</summary>
		public long wftimerdsnum {
			get { return _wftimerdsnum; }
			set {
				setFieldIfDifferent(ref _wftimerdsnum, value, "wftimerdsnum");
			}
		}

		/// <summary>Type int.</summary>
		public long statenum {
			get { return _statenum; }
			set {
				setFieldIfDifferent(ref _statenum, value, "statenum");
			}
		}

		/// <summary>Type int.</summary>
		public long flags {
			get { return _flags; }
			set {
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		#endregion
		/// <summary>Gets the name of the database table that this class represents.</summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					// The class name is the table name, and the unlocked lazy set is idempotent.
					_tableName = typeof(wftimerdsxlcstate).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Only these three fields are read and written through the mapper.
			builder.SetMapAction((IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _wftimerdsnum, Columns.WFTIMERDSNUM);
				objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>This table has no generated primary key, so no key is set.</summary>
		/// <param name="dataSourceName">The data source name.</param>
		public override void SetMaxnumKey(string dataSourceName) {
		} // End of SetMaxnumKey method

		/// <summary>
		/// Standard key generation is declared even though SetMaxnumKey does nothing, because no
		/// column is marked primary.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

		/// <summary>Creates and initializes TableDefinition. Called once (in a static constructor). Adds an index to ColumnNames.WFTIMERDSNUM (legacy name: wftimerdsxlcstate1).</summary>
		internal static TableDefinition initTableDef() {
			// No column has IsPrimary set, so the table has no primary key. Rows can repeat the
			// same wftimerdsnum and statenum pair.
			ColumnDefinition[] colDefs = new ColumnDefinition[] {
				new ColumnDefinition(ColumnNames.WFTIMERDSNUM, DataType.Integer) { Property = "_wftimerdsnum"}, 
			new ColumnDefinition(ColumnNames.STATENUM, DataType.Integer) { Property = "_statenum"}, 
			new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) { Property = "_flags"}, 
			};
			// A single non-unique index on colDefs[0], wftimerdsnum, supports lookups of the
			// states for one timer data source. Moving that column in colDefs would change what
			// this index covers.
			IndexDefinition[] idx = new IndexDefinition[] {
				new IndexDefinition("wftimerdsxlcstate1", new ColumnDefinition[] { colDefs[0] }, 
					DbSpace.Data ),
			};
			return new TableDefinition(TableName, colDefs, idx,
				 DbSpace.Data, typeof(wftimerdsxlcstate), "dranerel");
		}
	}
}
