/*
 * Maps one row of the scheduledprocess table onto an object of the DataObject base class. Fifteen
 * private fields hold the column values. Public properties read those fields directly and write
 * them through setFieldIfDifferent, passing the column's name. A single static TableDefinition
 * built by initTableDef describes the columns, their types and text lengths, and marks
 * schedprocnum as the primary key. The nested Columns class builds its column objects from that
 * definition, InitializeColumns binds each field to its column, and SetMaxnumKey fills in
 * schedprocnum from a generated key when it is still zero.
 */
namespace FenteLor {
  
  using System;
  
  using Meldanix.Data;
  /// <summary>
  /// Marked serializable, so the instance fields, including all fifteen column values, take part in
  /// .NET binary serialization. The static table definition is not instance state and is not
  /// carried along.
  /// </summary>
  [Serializable]
  public sealed class scheduledprocess : DataObject {
		#region Private Members
    
    /// <summary>
    /// Primary key of the row. It starts at 0, which SetMaxnumKey reads as not yet assigned.
    /// </summary>
    private long _schedprocnum;
    /// <summary>
    /// Text fields start from the shared FenteLor.Common.Default.ONBASE_DEFAULT_STRING value
    /// instead of the language default; semaphorepath and localinstanceid start from the same
    /// value.
    /// </summary>
    private string _schedprocname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _flags;
    private long _schedtype;
    /// <summary>
    /// lastprocdate and lastproctime are stored as two separate integer columns; nothing in this
    /// class combines or checks them.
    /// </summary>
    private long _lastprocdate;
    private long _lastproctime;
    private long _procinterval;
    private long _prockey;
    private long _schedtemplatenum;
    private long _forcetorun;
    /// <summary>
    /// Backs a column declared with a length of 255 in initTableDef; nothing in this class trims or
    /// checks longer values.
    /// </summary>
    private string _semaphorepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _itemtypenum;
    private long _registernum;
    private long _idletimeout;
    /// <summary>
    /// Backs a column declared with a length of 40 in initTableDef.
    /// </summary>
    private string _localinstanceid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		#endregion
		
		#region Exposed Properties
		/// <summary>
		/// Gets or sets the schedprocnum field in the database.
		/// </summary>
    public long schedprocnum {
      get {
				return _schedprocnum;
			}
			
      set {
        // Writes go through the base class helper together with the column name, so code should
        // set the property rather than the field when the base class must see the change. The
        // mapper in InitializeColumns is the one place that works on the fields directly.
        setFieldIfDifferent(ref _schedprocnum, value, "schedprocnum");
			}
		}
		
		/// <summary>
		/// Gets or sets the schedprocname field in the database.
		/// </summary>
    public string schedprocname {
      get {
				return _schedprocname;
			}
			
      set {
        setFieldIfDifferent(ref _schedprocname, value, "schedprocname");
			}
		}
		
		/// <summary>
		/// Gets or sets the flags field in the database.
		/// </summary>
    public long flags {
      get {
				return _flags;
			}
			
      set {
        setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		
		/// <summary>
		/// Gets or sets the schedtype field in the database.
		/// </summary>
    public long schedtype {
      get {
				return _schedtype;
			}
			
      set {
        setFieldIfDifferent(ref _schedtype, value, "schedtype");
			}
		}
		
		/// <summary>
		/// Gets or sets the lastprocdate field in the database.
		/// </summary>
    public long lastprocdate {
      get {
				return _lastprocdate;
			}
			
      set {
        setFieldIfDifferent(ref _lastprocdate, value, "lastprocdate");
			}
		}
		
		/// <summary>
		/// Gets or sets the lastproctime field in the database.
		/// </summary>
    public long lastproctime {
      get {
				return _lastproctime;
			}
			
      set {
        setFieldIfDifferent(ref _lastproctime, value, "lastproctime");
			}
		}
		
		/// <summary>
		/// Gets or sets the procinterval field in the database.
		/// </summary>
    public long procinterval {
      get {
				return _procinterval;
			}
			
      set {
        setFieldIfDifferent(ref _procinterval, value, "procinterval");
			}
		}
		
		/// <summary>
		/// Gets or sets the prockey field in the database.
		/// </summary>
    public long prockey {
      get {
				return _prockey;
			}
			
      set {
        setFieldIfDifferent(ref _prockey, value, "prockey");
			}
		}
		
		/// <summary>
		/// Gets or sets the schedtemplatenum field in the database.
		/// </summary>
    public long schedtemplatenum {
      get {
				return _schedtemplatenum;
			}
			
      set {
        setFieldIfDifferent(ref _schedtemplatenum, value, "schedtemplatenum");
			}
		}
		
		/// <summary>
		/// Gets or sets the forcetorun field in the database.
		/// </summary>
    public long forcetorun {
      get {
				return _forcetorun;
			}
			
      set {
        setFieldIfDifferent(ref _forcetorun, value, "forcetorun");
			}
		}
		
		/// <summary>
		/// Gets or sets the semaphorepath field in the database.
		/// </summary>
    public string semaphorepath {
      get {
				return _semaphorepath;
			}
			
      set {
        setFieldIfDifferent(ref _semaphorepath, value, "semaphorepath");
			}
		}
		
		/// <summary>
		/// Gets or sets the itemtypenum field in the database.
		/// </summary>
    public long itemtypenum {
      get {
				return _itemtypenum;
			}
			
      set {
        setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			}
		}
		
		/// <summary>
		/// Gets or sets the registernum field in the database.
		/// </summary>
    public long registernum {
      get {
				return _registernum;
			}
			
      set {
        setFieldIfDifferent(ref _registernum, value, "registernum");
			}
		}
		
		/// <summary>
		/// Gets or sets the idletimeout field in the database.
		/// </summary>
    public long idletimeout {
      get {
				return _idletimeout;
			}
			
      set {
        setFieldIfDifferent(ref _idletimeout, value, "idletimeout");
			}
		}
		
		/// <summary>
		/// Gets or sets the localinstanceid field in the database.
		/// </summary>
    public string localinstanceid {
      get {
				return _localinstanceid;
			}
			
      set {
        setFieldIfDifferent(ref _localinstanceid, value, "localinstanceid");
			}
		}
		#endregion
		
		#region Static Members
		/// <summary>
		/// Cached table name, filled on the first read of TableName and reused afterwards.
		/// </summary>
		private static String _tableName;
		/// <summary>
		/// Gets the name of the table.
		/// </summary>
		public static String TableName {
			get {
				if (_tableName == null) {
					// typeof(scheduledprocess).Name gives the class's simple name,
					// "scheduledprocess", the same text initTableDef passes to TableDefinition.
					// Renaming the class changes this value but not that one.
					_tableName = typeof(scheduledprocess).Name;
				} // End if
				return _tableName;
			} // End get
		} // End Property TableName


		#endregion 
		#region Constructor
		
		/// <summary>
		/// Instantiates a new object.
		/// </summary>
    public scheduledprocess() {
		} // End constructor()
		
		#endregion
		
		#region Populate
		/// <summary>
		/// One table definition shared by every instance and built once when the class is
		/// initialised. Columns reads it, and C# runs this outer static initializer before the
		/// nested class's static fields can use it.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Returns the shared definition, so every instance reports the same columns, key and text
		/// lengths.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		
		/// <summary>
		/// Database column declarations.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Each column object is created by name against _tableDef, so these names must match
			/// the names given in initTableDef.
			/// </summary>
			public static readonly IntegerColumn SCHEDPROCNUM = DatabaseColumn.Create<IntegerColumn>("schedprocnum", _tableDef);
			public static readonly CharColumn SCHEDPROCNAME = DatabaseColumn.Create<CharColumn>("schedprocname", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn SCHEDTYPE = DatabaseColumn.Create<IntegerColumn>("schedtype", _tableDef);
			public static readonly IntegerColumn LASTPROCDATE = DatabaseColumn.Create<IntegerColumn>("lastprocdate", _tableDef);
			public static readonly IntegerColumn LASTPROCTIME = DatabaseColumn.Create<IntegerColumn>("lastproctime", _tableDef);
			public static readonly IntegerColumn PROCINTERVAL = DatabaseColumn.Create<IntegerColumn>("procinterval", _tableDef);
			public static readonly IntegerColumn PROCKEY = DatabaseColumn.Create<IntegerColumn>("prockey", _tableDef);
			public static readonly IntegerColumn SCHEDTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("schedtemplatenum", _tableDef);
			public static readonly IntegerColumn FORCETORUN = DatabaseColumn.Create<IntegerColumn>("forcetorun", _tableDef);
			public static readonly CharColumn SEMAPHOREPATH = DatabaseColumn.Create<CharColumn>("semaphorepath", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			public static readonly IntegerColumn IDLETIMEOUT = DatabaseColumn.Create<IntegerColumn>("idletimeout", _tableDef);
			public static readonly CharColumn LOCALINSTANCEID = DatabaseColumn.Create<CharColumn>("localinstanceid", _tableDef);
			
			/// <summary>
			/// Includes all the columns for the table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SCHEDPROCNUM, SCHEDPROCNAME, FLAGS, SCHEDTYPE, LASTPROCDATE, LASTPROCTIME, PROCINTERVAL, PROCKEY, SCHEDTEMPLATENUM, FORCETORUN, SEMAPHOREPATH, ITEMTYPENUM, REGISTERNUM, IDLETIMEOUT, LOCALINSTANCEID });
		} // End Class Columns
		
		/// <summary>
		/// Database column name declarations.
		/// </summary>
		public static class ColumnNames {
			/// <summary>
			/// Plain constants equal to the column names, usable where a constant expression is
			/// needed. They repeat the names in Columns and initTableDef and must be kept in step
			/// with them.
			/// </summary>
			public const string SCHEDPROCNUM = "schedprocnum";
			public const string SCHEDPROCNAME = "schedprocname";
			public const string FLAGS = "flags";
			public const string SCHEDTYPE = "schedtype";
			public const string LASTPROCDATE = "lastprocdate";
			public const string LASTPROCTIME = "lastproctime";
			public const string PROCINTERVAL = "procinterval";
			public const string PROCKEY = "prockey";
			public const string SCHEDTEMPLATENUM = "schedtemplatenum";
			public const string FORCETORUN = "forcetorun";
			public const string SEMAPHOREPATH = "semaphorepath";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string REGISTERNUM = "registernum";
			public const string IDLETIMEOUT = "idletimeout";
			public const string LOCALINSTANCEID = "localinstanceid";
		} // End Class ColumnNames

		/// <summary>
    /// Initializes the list of columns.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      // The lambda is handed to the builder rather than run here. Each MapColumn call passes a
      // private field by reference together with its column object, so the mapping works on the
      // fields themselves and not through the property setters.
      builder.SetMapAction(objectMapper => {
  		objectMapper.MapColumn(ref _schedprocnum, Columns.SCHEDPROCNUM);
  		objectMapper.MapColumn(ref _schedprocname, Columns.SCHEDPROCNAME);
  		objectMapper.MapColumn(ref _flags, Columns.FLAGS);
  		objectMapper.MapColumn(ref _schedtype, Columns.SCHEDTYPE);
  		objectMapper.MapColumn(ref _lastprocdate, Columns.LASTPROCDATE);
  		objectMapper.MapColumn(ref _lastproctime, Columns.LASTPROCTIME);
  		objectMapper.MapColumn(ref _procinterval, Columns.PROCINTERVAL);
  		objectMapper.MapColumn(ref _prockey, Columns.PROCKEY);
  		objectMapper.MapColumn(ref _schedtemplatenum, Columns.SCHEDTEMPLATENUM);
  		objectMapper.MapColumn(ref _forcetorun, Columns.FORCETORUN);
  		objectMapper.MapColumn(ref _semaphorepath, Columns.SEMAPHOREPATH);
  		objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
  		objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
  		objectMapper.MapColumn(ref _idletimeout, Columns.IDLETIMEOUT);
  		// All fifteen fields are mapped, in the same order as the columns in initTableDef.
  		objectMapper.MapColumn(ref _localinstanceid, Columns.LOCALINSTANCEID);
      });
    } // End InitializeColumns()

		/// <summary>
		/// Assigns a primary key only when schedprocnum is still 0. Any nonzero value, for example
		/// one loaded from a row or set by a caller, is left as it is.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if (schedprocnum == 0) {
				// The generated key is written through the property, so it passes through
				// setFieldIfDifferent like any other change. dataSourceName is handed to
				// KeyGenerator unchanged.
				schedprocnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SchedProc);
			}
		} // End SetMaxnumKey()

		public override bool UseNonStandardKeyGeneration {
			get {
				// Returns a constant false, the same for every instance.
				return false;
			}
		}

		/// <summary>
		/// Initializes the definition of the table for this DataObject.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// Fifteen entries, one per column; the array size must grow with any added column.
			ColumnDefinition[] columnDefs = new ColumnDefinition[15];
			columnDefs[0] = new ColumnDefinition("schedprocnum", DataType.INTEGER);
			// Property spells the backing field's name as a string, so renaming a field means
			// changing this text too.
			columnDefs[0].Property = "_schedprocnum";
			// schedprocnum is the only column marked primary. It is not an identity column, so its
			// value is not left to the database as an identity; SetMaxnumKey supplies it.
			columnDefs[0].IsPrimary = true;
			columnDefs[0].IsIdentity = false;
			// MaxNumKey is nonzero only on this primary key column; the other fourteen columns set
			// it to 0.
			columnDefs[0].MaxNumKey = 145;

			// CHAR columns carry a length: 80 here, 255 for semaphorepath and 40 for
			// localinstanceid. The integer columns take none.
			columnDefs[1] = new ColumnDefinition("schedprocname", DataType.CHAR, 80);
			columnDefs[1].Property = "_schedprocname";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;

			columnDefs[2] = new ColumnDefinition("flags", DataType.INTEGER);
			columnDefs[2].Property = "_flags";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;

			columnDefs[3] = new ColumnDefinition("schedtype", DataType.INTEGER);
			columnDefs[3].Property = "_schedtype";
			columnDefs[3].IsPrimary = false;
			columnDefs[3].IsIdentity = false;
			columnDefs[3].MaxNumKey = 0;

			columnDefs[4] = new ColumnDefinition("lastprocdate", DataType.INTEGER);
			columnDefs[4].Property = "_lastprocdate";
			columnDefs[4].IsPrimary = false;
			columnDefs[4].IsIdentity = false;
			columnDefs[4].MaxNumKey = 0;

			columnDefs[5] = new ColumnDefinition("lastproctime", DataType.INTEGER);
			columnDefs[5].Property = "_lastproctime";
			columnDefs[5].IsPrimary = false;
			columnDefs[5].IsIdentity = false;
			columnDefs[5].MaxNumKey = 0;

			columnDefs[6] = new ColumnDefinition("procinterval", DataType.INTEGER);
			columnDefs[6].Property = "_procinterval";
			columnDefs[6].IsPrimary = false;
			columnDefs[6].IsIdentity = false;
			columnDefs[6].MaxNumKey = 0;

			columnDefs[7] = new ColumnDefinition("prockey", DataType.INTEGER);
			columnDefs[7].Property = "_prockey";
			columnDefs[7].IsPrimary = false;
			columnDefs[7].IsIdentity = false;
			columnDefs[7].MaxNumKey = 0;

			columnDefs[8] = new ColumnDefinition("schedtemplatenum", DataType.INTEGER);
			columnDefs[8].Property = "_schedtemplatenum";
			columnDefs[8].IsPrimary = false;
			columnDefs[8].IsIdentity = false;
			columnDefs[8].MaxNumKey = 0;

			columnDefs[9] = new ColumnDefinition("forcetorun", DataType.INTEGER);
			columnDefs[9].Property = "_forcetorun";
			columnDefs[9].IsPrimary = false;
			columnDefs[9].IsIdentity = false;
			columnDefs[9].MaxNumKey = 0;

			columnDefs[10] = new ColumnDefinition("semaphorepath", DataType.CHAR, 255);
			columnDefs[10].Property = "_semaphorepath";
			columnDefs[10].IsPrimary = false;
			columnDefs[10].IsIdentity = false;
			columnDefs[10].MaxNumKey = 0;

			columnDefs[11] = new ColumnDefinition("itemtypenum", DataType.INTEGER);
			columnDefs[11].Property = "_itemtypenum";
			columnDefs[11].IsPrimary = false;
			columnDefs[11].IsIdentity = false;
			columnDefs[11].MaxNumKey = 0;

			columnDefs[12] = new ColumnDefinition("registernum", DataType.INTEGER);
			columnDefs[12].Property = "_registernum";
			columnDefs[12].IsPrimary = false;
			columnDefs[12].IsIdentity = false;
			columnDefs[12].MaxNumKey = 0;

			columnDefs[13] = new ColumnDefinition("idletimeout", DataType.INTEGER);
			columnDefs[13].Property = "_idletimeout";
			columnDefs[13].IsPrimary = false;
			columnDefs[13].IsIdentity = false;
			columnDefs[13].MaxNumKey = 0;

			columnDefs[14] = new ColumnDefinition("localinstanceid", DataType.CHAR, 40);
			columnDefs[14].Property = "_localinstanceid";
			columnDefs[14].IsPrimary = false;
			columnDefs[14].IsIdentity = false;
			columnDefs[14].MaxNumKey = 0;

			// No index is declared for this table; an empty array is passed rather than null.
			IndexDefinition[] indexDefs = new IndexDefinition[0];
			// Ties the table name, columns, indexes, storage space and the scheduledprocess type
			// together; the last argument is passed as given.
			return new TableDefinition("scheduledprocess", columnDefs, indexDefs, DbSpace.DATA, typeof(scheduledprocess), "dranerel");
		} // End initTableDef()
		
		#endregion
	}
}
