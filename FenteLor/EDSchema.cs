/*
 * Declares four sealed, serializable DataObject classes, each binding one database table's columns
 * to private fields and describing that table's schema. Every class builds its static
 * TableDefinition once through initTableDef, and its nested Columns fields are created against
 * that definition, so the column objects, the ColumnNames strings and the Property strings in the
 * definition must all agree. Property setters route writes through setFieldIfDifferent with the
 * column name, while InitializeColumns registers a map action that binds each field by reference
 * to its column. Only the facility class has a primary key, and only it generates one in
 * SetMaxnumKey.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
namespace FenteLor
{
	//===========================================================================
	//
	//  Defines the DataObject class for the 
	//  rcmeobcheckpostingstatus table.
	//
	//===========================================================================
	
	[Serializable]
	public sealed class rcmeobcheckpostingstatus : DataObject
	{
		/// <summary>
		/// Contains all DatabaseColumns for rcmeobcheckpostingstatus table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef here touches a static field of the outer type, which runs that
			/// type's static initializer first, so initTableDef has already built the definition
			/// these columns are created against.
			/// </summary>
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>( "batchnum", _tableDef );
			public static readonly IntegerColumn RCMEOBCHECKNUM = DatabaseColumn.Create<IntegerColumn>( "rcmeobchecknum", _tableDef );
			public static readonly IntegerColumn RCMPOSTSTATNUM = DatabaseColumn.Create<IntegerColumn>( "rcmpoststatnum", _tableDef );
			/// <summary>
			/// All lists the columns in the same order as the ColumnDefinition array in
			/// initTableDef and the map action in InitializeColumns; keep the three in step when a
			/// column is added or removed.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { BATCHNUM, RCMEOBCHECKNUM, RCMPOSTSTATNUM } );
		}
	
		/// <summary>
		/// Contains all string column names for rcmeobcheckpostingstatus table.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These strings must equal the names passed to ColumnDefinition in initTableDef,
			/// because the setters identify the written column by them.
			/// </summary>
			public const string BATCHNUM = "batchnum";
			public const string RCMEOBCHECKNUM = "rcmeobchecknum";
			public const string RCMPOSTSTATNUM = "rcmpoststatnum";			
		}
	
		/// <summary>
		/// Built once per type by the static initializer and shared by every instance;
		/// GetTableDefinition and the Columns fields both read this one object.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
	
		/// <summary>
		/// Numeric fields start at zero for a new object; both the property setters and the mapper
		/// write them by reference.
		/// </summary>
		private long _batchnum = 0;
		private long _rcmeobchecknum = 0;
		private long _rcmpoststatnum = 0;
		/// <summary>
		/// Cached by TableName on first read and null until then.
		/// </summary>
		private static string _tableName;
	

		/// <summary>
		/// Do not call this directly! Already defined in DataObject!
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }


		/// <summary>
		/// The setter does not assign directly; it hands the field by reference to
		/// setFieldIfDifferent together with the column name, so writes through the property go
		/// through the base class, while assigning the field itself skips that call.
		/// </summary>
		public long batchnum
		{
			get{ return _batchnum;}
			set{ setFieldIfDifferent( ref this._batchnum, value, ColumnNames.BATCHNUM ); }
		}

		public long rcmeobchecknum
		{
			get{ return _rcmeobchecknum;}
			set{ setFieldIfDifferent( ref this._rcmeobchecknum, value, ColumnNames.RCMEOBCHECKNUM ); }
		}

		public long rcmpoststatnum
		{
			get{ return _rcmpoststatnum;}
			set{ setFieldIfDifferent( ref this._rcmpoststatnum, value, ColumnNames.RCMPOSTSTATNUM ); }
		}
		
		public static string TableName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// Lazily caches the class name, which is the same string as the table name given
				// to TableDefinition; concurrent first reads each compute that same string, so
				// whichever assignment lands last stores an identical value.
				if ( _tableName == null )
				{
					_tableName = typeof(rcmeobcheckpostingstatus).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Only registers the delegate; the mapper invokes it later, and because each field is
		/// passed by ref it can both read the current value and write a loaded one.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Map the DatabaseColumns to the data object's properties for object persistence
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref _batchnum, Columns.BATCHNUM );
				objectMapper.MapColumn( ref _rcmeobchecknum, Columns.RCMEOBCHECKNUM );
				objectMapper.MapColumn( ref _rcmpoststatnum, Columns.RCMPOSTSTATNUM );
			});
		}
		
		/// <summary>
		/// Left empty because this table has no primary key column and every MaxNumKey in
		/// initTableDef is zero, so there is no key to generate.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName ) { }

		public override bool UseNonStandardKeyGeneration => false;
		
		internal static TableDefinition initTableDef()
		{
			// Each column gets the same settings: the private field name in Property, no primary
			// or identity flag, and a MaxNumKey of zero; these columns are declared Int32 while
			// their backing fields are long.
			ColumnDefinition batchnum_coldef = new ColumnDefinition( "batchnum", DataType.Int32 );
			// Property holds the backing field's name as a string, so renaming _batchnum means
			// changing this string as well.
			batchnum_coldef.Property = "_batchnum";
			batchnum_coldef.IsPrimary = false;
			batchnum_coldef.IsIdentity = false;
			batchnum_coldef.MaxNumKey = 0;

			ColumnDefinition rcmeobchecknum_coldef = new ColumnDefinition( "rcmeobchecknum", DataType.Int32 );
			rcmeobchecknum_coldef.Property = "_rcmeobchecknum";
			rcmeobchecknum_coldef.IsPrimary = false;
			rcmeobchecknum_coldef.IsIdentity = false;
			rcmeobchecknum_coldef.MaxNumKey = 0;

			ColumnDefinition rcmpoststatnum_coldef = new ColumnDefinition( "rcmpoststatnum", DataType.Int32 );
			rcmpoststatnum_coldef.Property = "_rcmpoststatnum";
			rcmpoststatnum_coldef.IsPrimary = false;
			rcmpoststatnum_coldef.IsIdentity = false;
			rcmpoststatnum_coldef.MaxNumKey = 0;
			
			// One single-column index per column, all in the Permanent space like the table; none
			// sets IsUnique, unlike the key index of the facility table.
			IndexDefinition[] idefs = new IndexDefinition[]
			{
						new IndexDefinition( "rcmeobcheckpostingstatus1", new ColumnDefinition[] { batchnum_coldef }, DbSpace.Permanent ),
			new IndexDefinition( "rcmeobcheckpostingstatus2", new ColumnDefinition[] { rcmeobchecknum_coldef }, DbSpace.Permanent ),
			new IndexDefinition( "rcmeobcheckpostingstatus3", new ColumnDefinition[] { rcmpoststatnum_coldef }, DbSpace.Permanent ),
			};
			
			// The table name string and the typeof argument tie this definition to this class; the
			// final string argument is passed through as given.
			return new TableDefinition( "rcmeobcheckpostingstatus",
				new ColumnDefinition[] { batchnum_coldef, rcmeobchecknum_coldef, rcmpoststatnum_coldef }, idefs, DbSpace.Permanent,
				typeof(rcmeobcheckpostingstatus), "dranerel" );
		}
		
	}
	
	//===========================================================================
	//
	//  Defines the DataObject class for the 
	//  rcmeobcheckvalstatus table.
	//
	//===========================================================================
	
	[Serializable]
	public sealed class rcmeobcheckvalstatus : DataObject
	{
		/// <summary>
		/// Contains all DatabaseColumns for rcmeobcheckvalstatus table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// As in the other classes, referencing _tableDef forces the outer static initializer
			/// to run before these columns are created.
			/// </summary>
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>( "batchnum", _tableDef );
			public static readonly IntegerColumn RCMEOBCHECKNUM = DatabaseColumn.Create<IntegerColumn>( "rcmeobchecknum", _tableDef );
			public static readonly IntegerColumn RCMVALSTATNUM = DatabaseColumn.Create<IntegerColumn>( "rcmvalstatnum", _tableDef );
			public static readonly IntegerColumn RCMGRDCOLENUM = DatabaseColumn.Create<IntegerColumn>( "rcmgrdcolenum", _tableDef );
			/// <summary>
			/// The only text column of this table, created as a CharColumn to match its Char
			/// definition in initTableDef.
			/// </summary>
			public static readonly CharColumn RCMERRORMSG = DatabaseColumn.Create<CharColumn>( "rcmerrormsg", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { BATCHNUM, RCMEOBCHECKNUM, RCMVALSTATNUM, RCMGRDCOLENUM, RCMERRORMSG } );
		}
	
		/// <summary>
		/// Contains all string column names for rcmeobcheckvalstatus table.
		/// </summary>
		public static class ColumnNames
		{
			public const string BATCHNUM = "batchnum";
			public const string RCMEOBCHECKNUM = "rcmeobchecknum";
			public const string RCMVALSTATNUM = "rcmvalstatnum";
			public const string RCMGRDCOLENUM = "rcmgrdcolenum";
			public const string RCMERRORMSG = "rcmerrormsg";			
		}
	
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
	
		private long _batchnum = 0;
		private long _rcmeobchecknum = 0;
		private long _rcmvalstatnum = 0;
		private long _rcmgrdcolenum = 0;
		/// <summary>
		/// Text fields start from the shared default string constant rather than null, while the
		/// numeric fields start at zero.
		/// </summary>
		private string _rcmerrormsg = Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;
	

		/// <summary>
		/// Do not call this directly! Already defined in DataObject!
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }


		public long batchnum
		{
			get{ return _batchnum;}
			set{ setFieldIfDifferent( ref this._batchnum, value, ColumnNames.BATCHNUM ); }
		}

		public long rcmeobchecknum
		{
			get{ return _rcmeobchecknum;}
			set{ setFieldIfDifferent( ref this._rcmeobchecknum, value, ColumnNames.RCMEOBCHECKNUM ); }
		}

		public long rcmvalstatnum
		{
			get{ return _rcmvalstatnum;}
			set{ setFieldIfDifferent( ref this._rcmvalstatnum, value, ColumnNames.RCMVALSTATNUM ); }
		}

		public long rcmgrdcolenum
		{
			get{ return _rcmgrdcolenum;}
			set{ setFieldIfDifferent( ref this._rcmgrdcolenum, value, ColumnNames.RCMGRDCOLENUM ); }
		}

		/// <summary>
		/// Same setter pattern for the text column, which initTableDef declares with a length of
		/// 128.
		/// </summary>
		public String rcmerrormsg
		{
			get{ return _rcmerrormsg;}
			set{ setFieldIfDifferent( ref this._rcmerrormsg, value, ColumnNames.RCMERRORMSG ); }
		}
		
		public static string TableName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				// Same lazy cache as the other classes; the result is the class name, matching the
				// table name string.
				if ( _tableName == null )
				{
					_tableName = typeof(rcmeobcheckvalstatus).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Five fields are bound here in the same order as Columns.All, the message field included.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Map the DatabaseColumns to the data object's properties for object persistence
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref _batchnum, Columns.BATCHNUM );
				objectMapper.MapColumn( ref _rcmeobchecknum, Columns.RCMEOBCHECKNUM );
				objectMapper.MapColumn( ref _rcmvalstatnum, Columns.RCMVALSTATNUM );
				objectMapper.MapColumn( ref _rcmgrdcolenum, Columns.RCMGRDCOLENUM );
				objectMapper.MapColumn( ref _rcmerrormsg, Columns.RCMERRORMSG );
			});
		}
		
		/// <summary>
		/// No primary key in this table either, so nothing is generated.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName ) { }

		public override bool UseNonStandardKeyGeneration => false;
		
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition batchnum_coldef = new ColumnDefinition( "batchnum", DataType.Int32 );
			batchnum_coldef.Property = "_batchnum";
			batchnum_coldef.IsPrimary = false;
			batchnum_coldef.IsIdentity = false;
			batchnum_coldef.MaxNumKey = 0;

			ColumnDefinition rcmeobchecknum_coldef = new ColumnDefinition( "rcmeobchecknum", DataType.Int32 );
			rcmeobchecknum_coldef.Property = "_rcmeobchecknum";
			rcmeobchecknum_coldef.IsPrimary = false;
			rcmeobchecknum_coldef.IsIdentity = false;
			rcmeobchecknum_coldef.MaxNumKey = 0;

			ColumnDefinition rcmvalstatnum_coldef = new ColumnDefinition( "rcmvalstatnum", DataType.Int32 );
			rcmvalstatnum_coldef.Property = "_rcmvalstatnum";
			rcmvalstatnum_coldef.IsPrimary = false;
			rcmvalstatnum_coldef.IsIdentity = false;
			rcmvalstatnum_coldef.MaxNumKey = 0;

			ColumnDefinition rcmgrdcolenum_coldef = new ColumnDefinition( "rcmgrdcolenum", DataType.Int32 );
			rcmgrdcolenum_coldef.Property = "_rcmgrdcolenum";
			rcmgrdcolenum_coldef.IsPrimary = false;
			rcmgrdcolenum_coldef.IsIdentity = false;
			rcmgrdcolenum_coldef.MaxNumKey = 0;

			// The third constructor argument is the Char length, 128 here; the integer columns
			// omit it.
			ColumnDefinition rcmerrormsg_coldef = new ColumnDefinition( "rcmerrormsg", DataType.Char, 128 );
			rcmerrormsg_coldef.Property = "_rcmerrormsg";
			rcmerrormsg_coldef.IsPrimary = false;
			rcmerrormsg_coldef.IsIdentity = false;
			rcmerrormsg_coldef.MaxNumKey = 0;
			
			// This table and its indexes are placed in the Referential space, unlike the other
			// three tables, which use Permanent; rcmgrdcolenum and rcmerrormsg have no index.
			IndexDefinition[] idefs = new IndexDefinition[]
			{
						new IndexDefinition( "rcmeobcheckvalstatus1", new ColumnDefinition[] { batchnum_coldef }, DbSpace.Referential ),
			new IndexDefinition( "rcmeobcheckvalstatus2", new ColumnDefinition[] { rcmeobchecknum_coldef }, DbSpace.Referential ),
			new IndexDefinition( "rcmeobcheckvalstatus3", new ColumnDefinition[] { rcmvalstatnum_coldef }, DbSpace.Referential ),
			};
			
			return new TableDefinition( "rcmeobcheckvalstatus",
				new ColumnDefinition[] { batchnum_coldef, rcmeobchecknum_coldef, rcmvalstatnum_coldef, rcmgrdcolenum_coldef, rcmerrormsg_coldef }, idefs, DbSpace.Referential,
				typeof(rcmeobcheckvalstatus), "dranerel" );
		}
		
	}
	
	//===========================================================================
	//
	//  Defines the DataObject class for the 
	//  rcmevalcolumns table.
	//
	//===========================================================================
	
	[Serializable]
	public sealed class rcmevalcolumns : DataObject
	{
		/// <summary>
		/// Contains all DatabaseColumns for rcmevalcolumns table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Two Char columns lead this table; like every column here they reference _tableDef,
			/// which triggers the outer initializer first.
			/// </summary>
			public static readonly CharColumn RCMCOLUMNID = DatabaseColumn.Create<CharColumn>( "rcmcolumnid", _tableDef );
			public static readonly CharColumn RCMCOLUMNALIAS = DatabaseColumn.Create<CharColumn>( "rcmcolumnalias", _tableDef );
			public static readonly IntegerColumn RCMSEQUENCE = DatabaseColumn.Create<IntegerColumn>( "rcmsequence", _tableDef );
			public static readonly IntegerColumn RCMFWLPANELNUM = DatabaseColumn.Create<IntegerColumn>( "rcmfwlpanelnum", _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { RCMCOLUMNID, RCMCOLUMNALIAS, RCMSEQUENCE, RCMFWLPANELNUM, FLAGS } );
		}
	
		/// <summary>
		/// Contains all string column names for rcmevalcolumns table.
		/// </summary>
		public static class ColumnNames
		{
			public const string RCMCOLUMNID = "rcmcolumnid";
			public const string RCMCOLUMNALIAS = "rcmcolumnalias";
			public const string RCMSEQUENCE = "rcmsequence";
			public const string RCMFWLPANELNUM = "rcmfwlpanelnum";
			public const string FLAGS = "flags";			
		}
	
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
	
		/// <summary>
		/// Both text fields start from the shared default string constant; the three numeric fields
		/// start at zero.
		/// </summary>
		private string _rcmcolumnid = Common.Default.ONBASE_DEFAULT_STRING;
		private string _rcmcolumnalias = Common.Default.ONBASE_DEFAULT_STRING;
		private long _rcmsequence = 0;
		private long _rcmfwlpanelnum = 0;
		private long _flags = 0;
		private static string _tableName;
	

		/// <summary>
		/// Do not call this directly! Already defined in DataObject!
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }


		public String rcmcolumnid
		{
			get{ return _rcmcolumnid;}
			set{ setFieldIfDifferent( ref this._rcmcolumnid, value, ColumnNames.RCMCOLUMNID ); }
		}

		public String rcmcolumnalias
		{
			get{ return _rcmcolumnalias;}
			set{ setFieldIfDifferent( ref this._rcmcolumnalias, value, ColumnNames.RCMCOLUMNALIAS ); }
		}

		public long rcmsequence
		{
			get{ return _rcmsequence;}
			set{ setFieldIfDifferent( ref this._rcmsequence, value, ColumnNames.RCMSEQUENCE ); }
		}

		public long rcmfwlpanelnum
		{
			get{ return _rcmfwlpanelnum;}
			set{ setFieldIfDifferent( ref this._rcmfwlpanelnum, value, ColumnNames.RCMFWLPANELNUM ); }
		}

		/// <summary>
		/// Stored as a plain long; this class gives no meaning to individual bits.
		/// </summary>
		public long flags
		{
			get{ return _flags;}
			set{ setFieldIfDifferent( ref this._flags, value, ColumnNames.FLAGS ); }
		}
		
		public static string TableName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof(rcmevalcolumns).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Binds all five fields, text and numeric, in Columns.All order.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Map the DatabaseColumns to the data object's properties for object persistence
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref _rcmcolumnid, Columns.RCMCOLUMNID );
				objectMapper.MapColumn( ref _rcmcolumnalias, Columns.RCMCOLUMNALIAS );
				objectMapper.MapColumn( ref _rcmsequence, Columns.RCMSEQUENCE );
				objectMapper.MapColumn( ref _rcmfwlpanelnum, Columns.RCMFWLPANELNUM );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
			});
		}
		
		/// <summary>
		/// No primary key column, so there is no key to generate.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName ) { }

		public override bool UseNonStandardKeyGeneration => false;
		
		internal static TableDefinition initTableDef()
		{
			// Text lengths in this table are 100 for the column id and 50 for the alias.
			ColumnDefinition rcmcolumnid_coldef = new ColumnDefinition( "rcmcolumnid", DataType.Char, 100 );
			rcmcolumnid_coldef.Property = "_rcmcolumnid";
			rcmcolumnid_coldef.IsPrimary = false;
			rcmcolumnid_coldef.IsIdentity = false;
			rcmcolumnid_coldef.MaxNumKey = 0;

			ColumnDefinition rcmcolumnalias_coldef = new ColumnDefinition( "rcmcolumnalias", DataType.Char, 50 );
			rcmcolumnalias_coldef.Property = "_rcmcolumnalias";
			rcmcolumnalias_coldef.IsPrimary = false;
			rcmcolumnalias_coldef.IsIdentity = false;
			rcmcolumnalias_coldef.MaxNumKey = 0;

			ColumnDefinition rcmsequence_coldef = new ColumnDefinition( "rcmsequence", DataType.Int32 );
			rcmsequence_coldef.Property = "_rcmsequence";
			rcmsequence_coldef.IsPrimary = false;
			rcmsequence_coldef.IsIdentity = false;
			rcmsequence_coldef.MaxNumKey = 0;

			ColumnDefinition rcmfwlpanelnum_coldef = new ColumnDefinition( "rcmfwlpanelnum", DataType.Int32 );
			rcmfwlpanelnum_coldef.Property = "_rcmfwlpanelnum";
			rcmfwlpanelnum_coldef.IsPrimary = false;
			rcmfwlpanelnum_coldef.IsIdentity = false;
			rcmfwlpanelnum_coldef.MaxNumKey = 0;

			ColumnDefinition flags_coldef = new ColumnDefinition( "flags", DataType.Int32 );
			flags_coldef.Property = "_flags";
			flags_coldef.IsPrimary = false;
			flags_coldef.IsIdentity = false;
			flags_coldef.MaxNumKey = 0;
			
			// The array is empty, so this table is defined with no indexes, yet the constructor
			// still receives an array rather than null.
			IndexDefinition[] idefs = new IndexDefinition[]
			{
						};
			
			// Placed in the Permanent space with the five columns in Columns.All order.
			return new TableDefinition( "rcmevalcolumns",
				new ColumnDefinition[] { rcmcolumnid_coldef, rcmcolumnalias_coldef, rcmsequence_coldef, rcmfwlpanelnum_coldef, flags_coldef }, idefs, DbSpace.Permanent,
				typeof(rcmevalcolumns), "dranerel" );
		}
		
	}
	
	//===========================================================================
	//
	//  Defines the DataObject class for the 
	//  rcmfacility table.
	//
	//===========================================================================
	
	[Serializable]
	public sealed class rcmfacility : DataObject
	{
		/// <summary>
		/// Contains all DatabaseColumns for rcmfacility table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// RCMFACILITYNUM is the primary key column of this table, the only primary column in
			/// the whole file.
			/// </summary>
			public static readonly IntegerColumn RCMFACILITYNUM = DatabaseColumn.Create<IntegerColumn>( "rcmfacilitynum", _tableDef );
			public static readonly CharColumn RCMFACILITYNAME = DatabaseColumn.Create<CharColumn>( "rcmfacilityname", _tableDef );
			public static readonly CharColumn RCMFACILITYPREFIX = DatabaseColumn.Create<CharColumn>( "rcmfacilityprefix", _tableDef );
			public static readonly CharColumn RCMFACILITYDATABASE = DatabaseColumn.Create<CharColumn>( "rcmfacilitydatabase", _tableDef );
			public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>( "active", _tableDef );
			public static readonly CharColumn FACILITYNPI = DatabaseColumn.Create<CharColumn>( "facilitynpi", _tableDef );
			public static readonly IntegerColumn RCMHOSTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>( "rcmhostsystemnum", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] { RCMFACILITYNUM, RCMFACILITYNAME, RCMFACILITYPREFIX, RCMFACILITYDATABASE, ACTIVE, FACILITYNPI, RCMHOSTSYSTEMNUM } );
		}
	
		/// <summary>
		/// Contains all string column names for rcmfacility table.
		/// </summary>
		public static class ColumnNames
		{
			public const string RCMFACILITYNUM = "rcmfacilitynum";
			public const string RCMFACILITYNAME = "rcmfacilityname";
			public const string RCMFACILITYPREFIX = "rcmfacilityprefix";
			public const string RCMFACILITYDATABASE = "rcmfacilitydatabase";
			public const string ACTIVE = "active";
			public const string FACILITYNPI = "facilitynpi";
			public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";			
		}
	
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
	
		/// <summary>
		/// A value of zero here is what SetMaxnumKey reads as no key assigned yet.
		/// </summary>
		private long _rcmfacilitynum = 0;
		private string _rcmfacilityname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _rcmfacilityprefix = Common.Default.ONBASE_DEFAULT_STRING;
		private string _rcmfacilitydatabase = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Stored as a long; this class enforces no range on it.
		/// </summary>
		private long _active = 0;
		private string _facilitynpi = Common.Default.ONBASE_DEFAULT_STRING;
		private long _rcmhostsystemnum = 0;
		private static string _tableName;
	

		/// <summary>
		/// Do not call this directly! Already defined in DataObject!
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }


		public long rcmfacilitynum
		{
			get{ return _rcmfacilitynum;}
			set{ setFieldIfDifferent( ref this._rcmfacilitynum, value, ColumnNames.RCMFACILITYNUM ); }
		}

		public String rcmfacilityname
		{
			get{ return _rcmfacilityname;}
			set{ setFieldIfDifferent( ref this._rcmfacilityname, value, ColumnNames.RCMFACILITYNAME ); }
		}

		public String rcmfacilityprefix
		{
			get{ return _rcmfacilityprefix;}
			set{ setFieldIfDifferent( ref this._rcmfacilityprefix, value, ColumnNames.RCMFACILITYPREFIX ); }
		}

		public String rcmfacilitydatabase
		{
			get{ return _rcmfacilitydatabase;}
			set{ setFieldIfDifferent( ref this._rcmfacilitydatabase, value, ColumnNames.RCMFACILITYDATABASE ); }
		}

		public long active
		{
			get{ return _active;}
			set{ setFieldIfDifferent( ref this._active, value, ColumnNames.ACTIVE ); }
		}

		public String facilitynpi
		{
			get{ return _facilitynpi;}
			set{ setFieldIfDifferent( ref this._facilitynpi, value, ColumnNames.FACILITYNPI ); }
		}

		public long rcmhostsystemnum
		{
			get{ return _rcmhostsystemnum;}
			set{ setFieldIfDifferent( ref this._rcmhostsystemnum, value, ColumnNames.RCMHOSTSYSTEMNUM ); }
		}
		
		public static string TableName
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof(rcmfacility).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Map the DatabaseColumns to the data object's properties for object persistence
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref _rcmfacilitynum, Columns.RCMFACILITYNUM );
				objectMapper.MapColumn( ref _rcmfacilityname, Columns.RCMFACILITYNAME );
				objectMapper.MapColumn( ref _rcmfacilityprefix, Columns.RCMFACILITYPREFIX );
				objectMapper.MapColumn( ref _rcmfacilitydatabase, Columns.RCMFACILITYDATABASE );
				objectMapper.MapColumn( ref _active, Columns.ACTIVE );
				objectMapper.MapColumn( ref _facilitynpi, Columns.FACILITYNPI );
				objectMapper.MapColumn( ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM );
			});
		}
		
		/// <summary>
		/// Generates a key only while rcmfacilitynum is still zero: a new object, which starts at
		/// zero, gets a generated number, while an object already holding, say, 42 keeps 42 and the
		/// call does nothing.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
			if (rcmfacilitynum == 0)
			{
				// Assigns through the property, so the generated key goes through
				// setFieldIfDifferent like any other write; the data source name and the
				// LegacyKeys value are passed to KeyGenerator as given.
				rcmfacilitynum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.RevenueCycleManagementFacilityNum );
			}
		}

		/// <summary>
		/// Returns false, as in the other classes, even though this class fills its key in
		/// SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;
		
		internal static TableDefinition initTableDef()
		{
			// The only column in the file with IsPrimary true and a nonzero MaxNumKey; every other
			// column keeps zero.
			ColumnDefinition rcmfacilitynum_coldef = new ColumnDefinition( "rcmfacilitynum", DataType.Int32 );
			rcmfacilitynum_coldef.Property = "_rcmfacilitynum";
			rcmfacilitynum_coldef.IsPrimary = true;
			rcmfacilitynum_coldef.IsIdentity = false;
			rcmfacilitynum_coldef.MaxNumKey = 968;

			ColumnDefinition rcmfacilityname_coldef = new ColumnDefinition( "rcmfacilityname", DataType.Char, 128 );
			rcmfacilityname_coldef.Property = "_rcmfacilityname";
			rcmfacilityname_coldef.IsPrimary = false;
			rcmfacilityname_coldef.IsIdentity = false;
			rcmfacilityname_coldef.MaxNumKey = 0;

			// Short text limits: 5 characters for the prefix, 8 for the database, and 80 for
			// facilitynpi below.
			ColumnDefinition rcmfacilityprefix_coldef = new ColumnDefinition( "rcmfacilityprefix", DataType.Char, 5 );
			rcmfacilityprefix_coldef.Property = "_rcmfacilityprefix";
			rcmfacilityprefix_coldef.IsPrimary = false;
			rcmfacilityprefix_coldef.IsIdentity = false;
			rcmfacilityprefix_coldef.MaxNumKey = 0;

			ColumnDefinition rcmfacilitydatabase_coldef = new ColumnDefinition( "rcmfacilitydatabase", DataType.Char, 8 );
			rcmfacilitydatabase_coldef.Property = "_rcmfacilitydatabase";
			rcmfacilitydatabase_coldef.IsPrimary = false;
			rcmfacilitydatabase_coldef.IsIdentity = false;
			rcmfacilitydatabase_coldef.MaxNumKey = 0;

			ColumnDefinition active_coldef = new ColumnDefinition( "active", DataType.Int32 );
			active_coldef.Property = "_active";
			active_coldef.IsPrimary = false;
			active_coldef.IsIdentity = false;
			active_coldef.MaxNumKey = 0;

			ColumnDefinition facilitynpi_coldef = new ColumnDefinition( "facilitynpi", DataType.Char, 80 );
			facilitynpi_coldef.Property = "_facilitynpi";
			facilitynpi_coldef.IsPrimary = false;
			facilitynpi_coldef.IsIdentity = false;
			facilitynpi_coldef.MaxNumKey = 0;

			ColumnDefinition rcmhostsystemnum_coldef = new ColumnDefinition( "rcmhostsystemnum", DataType.Int32 );
			rcmhostsystemnum_coldef.Property = "_rcmhostsystemnum";
			rcmhostsystemnum_coldef.IsPrimary = false;
			rcmhostsystemnum_coldef.IsIdentity = false;
			rcmhostsystemnum_coldef.MaxNumKey = 0;
			
			// rcmfacility1 is marked unique on the key column, so under this definition two rows
			// cannot share a facility number; the name and host system columns get plain indexes.
			IndexDefinition[] idefs = new IndexDefinition[]
			{
						new IndexDefinition( "rcmfacility1", new ColumnDefinition[] { rcmfacilitynum_coldef }, DbSpace.Permanent ) { IsUnique = true },
			new IndexDefinition( "rcmfacility2", new ColumnDefinition[] { rcmfacilityname_coldef }, DbSpace.Permanent ),
			new IndexDefinition( "rcmfacility3", new ColumnDefinition[] { rcmhostsystemnum_coldef }, DbSpace.Permanent ),
			};
			
			// The table and all three indexes are placed in the Permanent space.
			return new TableDefinition( "rcmfacility",
				new ColumnDefinition[] { rcmfacilitynum_coldef, rcmfacilityname_coldef, rcmfacilityprefix_coldef, rcmfacilitydatabase_coldef, active_coldef, facilitynpi_coldef, rcmhostsystemnum_coldef }, idefs, DbSpace.Permanent,
				typeof(rcmfacility), "dranerel" );
		}
		
	}
}
