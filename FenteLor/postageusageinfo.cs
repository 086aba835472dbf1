/*
 * Maps one row of the postageusageinfo table onto an object. Five private fields are bound to
 * their columns through InitializeColumns and exposed by properties whose setters call
 * setFieldIfDifferent. pocustomernum is the only primary key, and it is never generated here
 * because SetMaxnumKey is empty, so each row is keyed by a value the caller supplies. postageleft,
 * avgpostageperday and daysleft are stored as given, and nothing in this class computes one from
 * the others.
 */
using System;
using Meldanix.Data;


namespace FenteLor {

	[Serializable()]
	public sealed class postageusageinfo : DataObject {
		/// <summary>
		/// defines all the columns that can be used in WHERE, ORDER BY, etc. clauses
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Creating this column reads _tableDef, which triggers the outer static initializer,
			/// so initTableDef runs before any column object is made.
			/// </summary>
			public static readonly IntegerColumn POCUSTOMERNUM = DatabaseColumn.Create<IntegerColumn>("pocustomernum", _tableDef);
			public static readonly IntegerColumn POSTAGELEFT = DatabaseColumn.Create<IntegerColumn>("postageleft", _tableDef);
			public static readonly IntegerColumn AVGPOSTAGEPERDAY = DatabaseColumn.Create<IntegerColumn>("avgpostageperday", _tableDef);
			public static readonly IntegerColumn DAYSLEFT = DatabaseColumn.Create<IntegerColumn>("daysleft", _tableDef);
			public static readonly CharColumn POSTAGEVALID = DatabaseColumn.Create<CharColumn>("postagevalid", _tableDef);
			/// <summary>
			/// Kept after the columns it combines, since static fields are assigned in textual
			/// order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(POCUSTOMERNUM, POSTAGELEFT, AVGPOSTAGEPERDAY, DAYSLEFT, POSTAGEVALID);
		}
		/// <summary>
		/// declares a public constant string that represents a column name for each column
		/// </summary>
		public static class ColumnNames {
			public const string POCUSTOMERNUM = "pocustomernum";
			public const string POSTAGELEFT = "postageleft";
			public const string AVGPOSTAGEPERDAY = "avgpostageperday";
			public const string DAYSLEFT = "daysleft";
			public const string POSTAGEVALID = "postagevalid";
		}
		/// <summary>
		/// Has the same name and type as postagecustomer's generated key, but here it is the
		/// primary key and is never produced by KeyGenerator.
		/// </summary>
		private long _pocustomernum = Common.Default.ONBASE_DEFAULT_INT;
		private long _postageleft = Common.Default.ONBASE_DEFAULT_INT;
		private long _avgpostageperday = Common.Default.ONBASE_DEFAULT_INT;
		private long _daysleft = Common.Default.ONBASE_DEFAULT_INT;
		/// <summary>
		/// postagevalid is a string stored in a 50-character CHAR column; this class gives its
		/// content no meaning.
		/// </summary>
		private string _postagevalid = Common.Default.ONBASE_DEFAULT_STRING;

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		public long pocustomernum {
			get {
				return _pocustomernum;
			}
			set {
				setFieldIfDifferent<long>( ref _pocustomernum, value, "pocustomernum" );
			}
		}
		public long postageleft {
			get {
				return _postageleft;
			}
			set {
				setFieldIfDifferent<long>( ref _postageleft, value, "postageleft" );
			}
		}
		public long avgpostageperday {
			get {
				return _avgpostageperday;
			}
			set {
				setFieldIfDifferent<long>( ref _avgpostageperday, value, "avgpostageperday" );
			}
		}
		public long daysleft {
			get {
				return _daysleft;
			}
			set {
				// daysleft is set on its own; changing postageleft or avgpostageperday does not
				// update it.
				setFieldIfDifferent<long>( ref _daysleft, value, "daysleft" );
			}
		}
		public string postagevalid {
			get {
				return _postagevalid;
			}
			set {
				setFieldIfDifferent<string>( ref _postagevalid, value, "postagevalid" );
			}
		}
		/// <summary>
		/// Returns the table name of the postageusageinfo table
		/// </summary>
		static private string _tableName;
		static public string TableName {
			get {
				// Cached on first read; the class name equals the "postageusageinfo" string in
				// initTableDef.
				return _tableName
				       ?? ( _tableName = typeof(postageusageinfo).Name );
			}
		}
		/// <summary>
		/// Initializes the columns of the postageusageinfo table
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Each ref binding lets the mapper fill and read this instance's fields directly when
			// the builder runs the lambda.
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _pocustomernum,Columns.POCUSTOMERNUM);
				objectMapper.MapColumn(ref _postageleft,Columns.POSTAGELEFT);
				objectMapper.MapColumn(ref _avgpostageperday,Columns.AVGPOSTAGEPERDAY);
				objectMapper.MapColumn(ref _daysleft,Columns.DAYSLEFT);
				objectMapper.MapColumn(ref _postagevalid,Columns.POSTAGEVALID);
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
			// Returns false like the other postage tables; with SetMaxnumKey empty, no key is
			// generated for this table.
			get {
				return false;
			}
		}
		[NonSerialized]
		static private TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Returns the table definition of the postageusageinfo table.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// Only pocustomernum is primary, with MaxNumKey 0; the three counts are INTEGER
			// columns mapped to long fields, and postagevalid is limited to 50 characters.
			ColumnDefinition[] columns = new ColumnDefinition[]{
				new ColumnDefinition("pocustomernum", DataType.INTEGER ){Property="_pocustomernum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("postageleft", DataType.INTEGER ){Property="_postageleft", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("avgpostageperday", DataType.INTEGER ){Property="_avgpostageperday", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("daysleft", DataType.INTEGER ){Property="_daysleft", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("postagevalid", DataType.CHAR, 50 ){Property="_postagevalid", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
			};
			// Stored in DbSpace.MAIN like postagecustomer, with no secondary indexes declared.
			return new TableDefinition( "postageusageinfo", columns, new IndexDefinition[]{ }, DbSpace.MAIN, typeof(postageusageinfo), "dranerel" );
		}
	}
}
