/*
 * Maps one row of the postagepurchase table onto an object. Private fields hold the five column
 * values, the properties pass writes to setFieldIfDifferent along with the column name, and
 * InitializeColumns registers each field with the mapper. While popurchasenum is still zero,
 * SetMaxnumKey fills it from KeyGenerator. pocustomernum carries a value with the same name and
 * type as postagecustomer's key. The static TableDefinition, placed in DbSpace.DYNTAB, is built
 * once and shared by every instance and by the Columns helpers.
 */
using System;
using Meldanix.Data;


namespace FenteLor {

	[Serializable()]
	public sealed class postagepurchase : DataObject {
		/// <summary>
		/// defines all the columns that can be used in WHERE, ORDER BY, etc. clauses
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Touching _tableDef runs postagepurchase's static initializer first, so the
			/// definition exists before any column object is created.
			/// </summary>
			public static readonly IntegerColumn POPURCHASENUM = DatabaseColumn.Create<IntegerColumn>("popurchasenum", _tableDef);
			public static readonly IntegerColumn POCUSTOMERNUM = DatabaseColumn.Create<IntegerColumn>("pocustomernum", _tableDef);
			public static readonly DateTimeColumn PURCHASEDATE = DatabaseColumn.Create<DateTimeColumn>("purchasedate", _tableDef);
			public static readonly IntegerColumn PURCHASEAMOUNT = DatabaseColumn.Create<IntegerColumn>("purchaseamount", _tableDef);
			public static readonly DateTimeColumn ACKNOWLEDGEDATE = DatabaseColumn.Create<DateTimeColumn>("acknowledgedate", _tableDef);
			/// <summary>
			/// Must stay after the five column fields, because static initializers run from top to
			/// bottom.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(POPURCHASENUM, POCUSTOMERNUM, PURCHASEDATE, PURCHASEAMOUNT, ACKNOWLEDGEDATE);
		}
		/// <summary>
		/// declares a public constant string that represents a column name for each column
		/// </summary>
		public static class ColumnNames {
			public const string POPURCHASENUM = "popurchasenum";
			public const string POCUSTOMERNUM = "pocustomernum";
			public const string PURCHASEDATE = "purchasedate";
			public const string PURCHASEAMOUNT = "purchaseamount";
			public const string ACKNOWLEDGEDATE = "acknowledgedate";
		}
		private long _popurchasenum = Common.Default.ONBASE_DEFAULT_INT;
		/// <summary>
		/// A plain data column, not part of the key; nothing in this class checks that the value
		/// matches an existing postagecustomer row.
		/// </summary>
		private long _pocustomernum = Common.Default.ONBASE_DEFAULT_INT;
		private DateTime _purchasedate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _purchaseamount = Common.Default.ONBASE_DEFAULT_INT;
		/// <summary>
		/// purchasedate and acknowledgedate both start from the shared datetime default, and this
		/// class sets neither of them automatically.
		/// </summary>
		private DateTime _acknowledgedate = Common.Default.ONBASE_DEFAULT_DATETIME;

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		/// <summary>
		/// Auto-key Primary Key.
		/// </summary>
		public long popurchasenum {
			get {
				return _popurchasenum;
			}
			set {
				setFieldIfDifferent<long>( ref _popurchasenum, value, "popurchasenum" );
			}
		}
		public long pocustomernum {
			get {
				return _pocustomernum;
			}
			set {
				setFieldIfDifferent<long>( ref _pocustomernum, value, "pocustomernum" );
			}
		}
		public DateTime purchasedate {
			get {
				return _purchasedate;
			}
			set {
				setFieldIfDifferent<DateTime>( ref _purchasedate, value, "purchasedate" );
			}
		}
		public long purchaseamount {
			get {
				return _purchaseamount;
			}
			set {
				setFieldIfDifferent<long>( ref _purchaseamount, value, "purchaseamount" );
			}
		}
		public DateTime acknowledgedate {
			get {
				return _acknowledgedate;
			}
			set {
				setFieldIfDifferent<DateTime>( ref _acknowledgedate, value, "acknowledgedate" );
			}
		}
		/// <summary>
		/// Returns the table name of the postagepurchase table
		/// </summary>
		static private string _tableName;
		static public string TableName {
			get {
				// Cached on first read from typeof(postagepurchase).Name, which matches the table
				// name string in initTableDef.
				return _tableName
				       ?? ( _tableName = typeof(postagepurchase).Name );
			}
		}
		/// <summary>
		/// Initializes the columns of the postagepurchase table
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Each field must be paired with its own Columns entry, because the mapper moves
			// values between exactly the pairs registered here.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _popurchasenum,Columns.POPURCHASENUM);
				objectMapper.MapColumn(ref _pocustomernum,Columns.POCUSTOMERNUM);
				objectMapper.MapColumn(ref _purchasedate,Columns.PURCHASEDATE);
				objectMapper.MapColumn(ref _purchaseamount,Columns.PURCHASEAMOUNT);
				objectMapper.MapColumn(ref _acknowledgedate,Columns.ACKNOWLEDGEDATE);
			});
		}
		/// <summary>
		/// Sets this object to use a max key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			// Only a zero key is replaced; a non-zero value, whether set by the caller or loaded,
			// is kept, so repeated calls do not draw a new key.
			if(popurchasenum == 0) {
				// The key is drawn for the given data source under LegacyKeys.PostagePurchase and
				// stored through the property setter.
				popurchasenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PostagePurchase);
			}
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
		/// Returns the table definition of the postagepurchase table.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// popurchasenum is the only primary column and the only one with a non-zero MaxNumKey;
			// the amount is INTEGER and maps to a long, and both dates are DATETIME.
			ColumnDefinition[] columns = new ColumnDefinition[]{
				new ColumnDefinition("popurchasenum", DataType.INTEGER ){Property="_popurchasenum", IsPrimary=true, IsIdentity=false, MaxNumKey=97 },
				new ColumnDefinition("pocustomernum", DataType.INTEGER ){Property="_pocustomernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("purchasedate", DataType.DATETIME ){Property="_purchasedate", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("purchaseamount", DataType.INTEGER ){Property="_purchaseamount", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("acknowledgedate", DataType.DATETIME ){Property="_acknowledgedate", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
			};
			return new TableDefinition( "postagepurchase", columns, new IndexDefinition[]{ }, DbSpace.DYNTAB, typeof(postagepurchase), "dranerel" );
		}
	}
}
