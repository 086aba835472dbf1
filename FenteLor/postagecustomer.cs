/*
 * Maps one row of the postagecustomer table onto an object. Five private fields hold the column
 * values, the properties read them and send writes through the base class's setFieldIfDifferent,
 * and InitializeColumns binds each field to its column for the mapper. One static TableDefinition
 * is built when the type is first used, and GetTableDefinition and the Columns helpers both point
 * at it. SetMaxnumKey fills pocustomernum from KeyGenerator only when it is still zero.
 */
using System;
using Meldanix.Data;


namespace FenteLor {

	[Serializable()]
	public sealed class postagecustomer : DataObject {
		/// <summary>
		/// defines all the columns that can be used in WHERE, ORDER BY, etc. clauses
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Reading _tableDef here forces postagecustomer's static initializer to run first, so
			/// initTableDef has finished before any column object is made.
			/// </summary>
			public static readonly IntegerColumn POCUSTOMERNUM = DatabaseColumn.Create<IntegerColumn>("pocustomernum", _tableDef);
			public static readonly CharColumn CUSTOMERNAME = DatabaseColumn.Create<CharColumn>("customername", _tableDef);
			public static readonly CharColumn CUSTOMERUNIT = DatabaseColumn.Create<CharColumn>("customerunit", _tableDef);
			public static readonly IntegerColumn ISDEFAULT = DatabaseColumn.Create<IntegerColumn>("isdefault", _tableDef);
			public static readonly CharColumn EMAIL = DatabaseColumn.Create<CharColumn>("email", _tableDef);
			/// <summary>
			/// Static fields are assigned in textual order, so All must stay below the five columns
			/// it combines or Create would receive nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(POCUSTOMERNUM, CUSTOMERNAME, CUSTOMERUNIT, ISDEFAULT, EMAIL);
		}
		/// <summary>
		/// declares a public constant string that represents a column name for each column
		/// </summary>
		public static class ColumnNames {
			/// <summary>
			/// These strings repeat the names used in initTableDef and in the property setters, but
			/// nothing there refers to them, so a rename has to be made in each place.
			/// </summary>
			public const string POCUSTOMERNUM = "pocustomernum";
			public const string CUSTOMERNAME = "customername";
			public const string CUSTOMERUNIT = "customerunit";
			public const string ISDEFAULT = "isdefault";
			public const string EMAIL = "email";
		}
		private long _pocustomernum = Common.Default.ONBASE_DEFAULT_INT;
		private string _customername = Common.Default.ONBASE_DEFAULT_STRING;
		private string _customerunit = Common.Default.ONBASE_DEFAULT_STRING;
		private long _isdefault = Common.Default.ONBASE_DEFAULT_INT;
		private string _email = Common.Default.ONBASE_DEFAULT_STRING;

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		/// <summary>
		/// Auto-key Primary Key.
		/// </summary>
		public long pocustomernum {
			get {
				return _pocustomernum;
			}
			set {
				// The third argument is the column name, the same text as
				// ColumnNames.POCUSTOMERNUM, not the field name.
				setFieldIfDifferent<long>( ref _pocustomernum, value, "pocustomernum" );
			}
		}
		public string customername {
			get {
				return _customername;
			}
			set {
				setFieldIfDifferent<string>( ref _customername, value, "customername" );
			}
		}
		public string customerunit {
			get {
				return _customerunit;
			}
			set {
				setFieldIfDifferent<string>( ref _customerunit, value, "customerunit" );
			}
		}
		public long isdefault {
			get {
				return _isdefault;
			}
			set {
				setFieldIfDifferent<long>( ref _isdefault, value, "isdefault" );
			}
		}
		public string email {
			get {
				return _email;
			}
			set {
				setFieldIfDifferent<string>( ref _email, value, "email" );
			}
		}
		/// <summary>
		/// Returns the table name of the postagecustomer table
		/// </summary>
		static private string _tableName;
		static public string TableName {
			get {
				// Cached on first read; typeof(postagecustomer).Name gives the same text as the
				// table name passed to the TableDefinition, but the two are set separately, so
				// renaming the class changes only this one.
				return _tableName
				       ?? ( _tableName = typeof(postagecustomer).Name );
			}
		}
		/// <summary>
		/// Initializes the columns of the postagecustomer table
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// The lambda is handed to the builder, not run here; the ref arguments let the mapper
			// read and write this instance's fields directly whenever it runs.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _pocustomernum,Columns.POCUSTOMERNUM);
				objectMapper.MapColumn(ref _customername,Columns.CUSTOMERNAME);
				objectMapper.MapColumn(ref _customerunit,Columns.CUSTOMERUNIT);
				objectMapper.MapColumn(ref _isdefault,Columns.ISDEFAULT);
				objectMapper.MapColumn(ref _email,Columns.EMAIL);
			});
		}
		/// <summary>
		/// Sets this object to use a max key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			// Only a zero key is replaced, so a second call, or a row already holding a key, keeps
			// its value; the new key is stored through the property setter like any other write.
			if(pocustomernum == 0) {
				pocustomernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PostageCustomer);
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
		/// Returns the table definition of the postagecustomer table.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// Only pocustomernum is primary and only it has a non-zero MaxNumKey, in line with
			// SetMaxnumKey; customername, customerunit and email are CHAR columns of 200, 51 and
			// 80 characters, and the INTEGER columns map to long fields.
			ColumnDefinition[] columns = new ColumnDefinition[]{
				new ColumnDefinition("pocustomernum", DataType.INTEGER ){Property="_pocustomernum", IsPrimary=true, IsIdentity=false, MaxNumKey=96 },
				new ColumnDefinition("customername", DataType.CHAR, 200 ){Property="_customername", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("customerunit", DataType.CHAR, 51 ){Property="_customerunit", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("isdefault", DataType.INTEGER ){Property="_isdefault", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("email", DataType.CHAR, 80 ){Property="_email", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
			};
			return new TableDefinition( "postagecustomer", columns, new IndexDefinition[]{ }, DbSpace.MAIN, typeof(postagecustomer), "dranerel" );
		}
	}
}
