using System;
using Meldanix.Data;


namespace FenteLor {

	/// <summary>
	/// Record for the postageoptions table, which has one row for each customerunitkey and holds
	/// its flags.
	/// </summary>
	[Serializable()]
	public sealed class postageoptions : DataObject {
		/// <summary>
		/// defines all the columns that can be used in WHERE, ORDER BY, etc. clauses
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Both columns are created from _tableDef, so their names must match the column
			/// definitions below.
			/// </summary>
			public static readonly IntegerColumn CUSTOMERUNITKEY = DatabaseColumn.Create<IntegerColumn>("customerunitkey", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(CUSTOMERUNITKEY, FLAGS);
		}
		/// <summary>
		/// declares a public constant string that represents a column name for each column
		/// </summary>
		public static class ColumnNames {
			public const string CUSTOMERUNITKEY = "customerunitkey";
			public const string FLAGS = "flags";
		}
		private long _customerunitkey = Common.Default.ONBASE_DEFAULT_INT;
		private long _flags = Common.Default.ONBASE_DEFAULT_INT;

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		public long customerunitkey {
			get {
				return _customerunitkey;
			}
			set {
				setFieldIfDifferent<long>( ref _customerunitkey, value, "customerunitkey" );
			}
		}
		public long flags {
			get {
				return _flags;
			}
			set {
				setFieldIfDifferent<long>( ref _flags, value, "flags" );
			}
		}
		/// <summary>
		/// Returns the table name of the postageoptions table
		/// </summary>
		static private string _tableName;
		static public string TableName {
			get {
				return _tableName
				       ?? ( _tableName = typeof(postageoptions).Name );
			}
		}
		/// <summary>
		/// Initializes the columns of the postageoptions table
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				// The two mappings must stay in step with the two column definitions and the All
				// list.
				objectMapper.MapColumn(ref _customerunitkey,Columns.CUSTOMERUNITKEY);
				objectMapper.MapColumn(ref _flags,Columns.FLAGS);
			});
		}
		/// <summary>
		/// This object does NOT use a max key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}
		/// <summary>
		/// Indicates that this object does not use non-standard key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		[NonSerialized]
		static private TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Returns the table definition of the postageoptions table.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// customerunitkey is the only primary key column and is never generated, since its
			// MaxNumKey is 0.
			ColumnDefinition[] columns = new ColumnDefinition[]{
				new ColumnDefinition("customerunitkey", DataType.INTEGER ){Property="_customerunitkey", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("flags", DataType.INTEGER ){Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
			};
			return new TableDefinition( "postageoptions", columns, new IndexDefinition[]{ }, DbSpace.MAIN, typeof(postageoptions), "dranerel" );
		}
	}
}
