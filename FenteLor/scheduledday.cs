namespace FenteLor {
  
  using System;
  
  using Meldanix.Data;
  [Serializable]
  public sealed class scheduledday : DataObject {
		#region Private Members
    
    private long _scheddaynum;
    private long _schedtemplatenum;
    private long _encodingtype;
    private long _value1;
    private long _value2;
    private long _value3;
    private long _flags;
    private long _timemode;
    private long _schedstarttime;
    private long _schedendtime;
		#endregion
		
		#region Exposed Properties
		/// <summary>
		/// Gets or sets the scheddaynum field in the database.
		/// </summary>
    public long scheddaynum {
      get {
				return _scheddaynum;
			}
			
      set {
        setFieldIfDifferent(ref _scheddaynum, value, "scheddaynum");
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
		/// Gets or sets the encodingtype field in the database.
		/// </summary>
    public long encodingtype {
      get {
				return _encodingtype;
			}
			
      set {
        setFieldIfDifferent(ref _encodingtype, value, "encodingtype");
			}
		}
		
		/// <summary>
		/// Gets or sets the value1 field in the database.
		/// </summary>
    public long value1 {
      get {
				return _value1;
			}
			
      set {
        setFieldIfDifferent(ref _value1, value, "value1");
			}
		}
		
		/// <summary>
		/// Gets or sets the value2 field in the database.
		/// </summary>
    public long value2 {
      get {
				return _value2;
			}
			
      set {
        setFieldIfDifferent(ref _value2, value, "value2");
			}
		}
		
		/// <summary>
		/// Gets or sets the value3 field in the database.
		/// </summary>
    public long value3 {
      get {
				return _value3;
			}
			
      set {
        setFieldIfDifferent(ref _value3, value, "value3");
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
		/// Gets or sets the timemode field in the database.
		/// </summary>
    public long timemode {
      get {
				return _timemode;
			}
			
      set {
        setFieldIfDifferent(ref _timemode, value, "timemode");
			}
		}
		
		/// <summary>
		/// Gets or sets the schedstarttime field in the database.
		/// </summary>
    public long schedstarttime {
      get {
				return _schedstarttime;
			}
			
      set {
        setFieldIfDifferent(ref _schedstarttime, value, "schedstarttime");
			}
		}
		
		/// <summary>
		/// Gets or sets the schedendtime field in the database.
		/// </summary>
    public long schedendtime {
      get {
				return _schedendtime;
			}
			
      set {
        setFieldIfDifferent(ref _schedendtime, value, "schedendtime");
			}
		}

		#endregion
		
		#region Static Members
		private static String _tableName;
		/// <summary>
		/// Gets the name of the table.
		/// </summary>
		public static String TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(scheduledday).Name;
				} // End if
				return _tableName;
			} // End get
		} // End Property TableName


		#endregion 
		#region Constructor
		
		/// <summary>
		/// Instantiates a new object.
		/// </summary>
    public scheduledday() {
		} // End constructor()
		
		#endregion
		
		#region Populate
		/// <summary>
		/// Like the other tables, the definition is static and excluded from serialization, and it
		/// is built once when the type is initialized.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		
		/// <summary>
		/// Database column declarations.
		/// </summary>
		public static class Columns {
			/// <summary>
			/// Each column is created against _tableDef, so these names must match the names given
			/// in initTableDef exactly.
			/// </summary>
			public static readonly IntegerColumn SCHEDDAYNUM = DatabaseColumn.Create<IntegerColumn>("scheddaynum", _tableDef);
			public static readonly IntegerColumn SCHEDTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("schedtemplatenum", _tableDef);
			public static readonly IntegerColumn ENCODINGTYPE = DatabaseColumn.Create<IntegerColumn>("encodingtype", _tableDef);
			public static readonly IntegerColumn VALUE1 = DatabaseColumn.Create<IntegerColumn>("value1", _tableDef);
			public static readonly IntegerColumn VALUE2 = DatabaseColumn.Create<IntegerColumn>("value2", _tableDef);
			public static readonly IntegerColumn VALUE3 = DatabaseColumn.Create<IntegerColumn>("value3", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn TIMEMODE = DatabaseColumn.Create<IntegerColumn>("timemode", _tableDef);
			public static readonly IntegerColumn SCHEDSTARTTIME = DatabaseColumn.Create<IntegerColumn>("schedstarttime", _tableDef);
			public static readonly IntegerColumn SCHEDENDTIME = DatabaseColumn.Create<IntegerColumn>("schedendtime", _tableDef);
			
			/// <summary>
			/// Includes all the columns for the table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SCHEDDAYNUM, SCHEDTEMPLATENUM, ENCODINGTYPE, VALUE1, VALUE2, VALUE3, FLAGS, TIMEMODE, SCHEDSTARTTIME, SCHEDENDTIME });
		} // End Class Columns
		
		/// <summary>
		/// Database column name declarations.
		/// </summary>
		public static class ColumnNames {
			public const string SCHEDDAYNUM = "scheddaynum";
			public const string SCHEDTEMPLATENUM = "schedtemplatenum";
			public const string ENCODINGTYPE = "encodingtype";
			public const string VALUE1 = "value1";
			public const string VALUE2 = "value2";
			public const string VALUE3 = "value3";
			public const string FLAGS = "flags";
			public const string TIMEMODE = "timemode";
			public const string SCHEDSTARTTIME = "schedstarttime";
			public const string SCHEDENDTIME = "schedendtime";
		} // End Class ColumnNames

		/// <summary>
    /// Initializes the list of columns.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      // Every private field must be mapped here with the column of the same name; a field left out
      // is neither loaded nor saved.
      builder.SetMapAction(objectMapper => {
  		objectMapper.MapColumn(ref _scheddaynum, Columns.SCHEDDAYNUM);
  		objectMapper.MapColumn(ref _schedtemplatenum, Columns.SCHEDTEMPLATENUM);
  		objectMapper.MapColumn(ref _encodingtype, Columns.ENCODINGTYPE);
  		objectMapper.MapColumn(ref _value1, Columns.VALUE1);
  		objectMapper.MapColumn(ref _value2, Columns.VALUE2);
  		objectMapper.MapColumn(ref _value3, Columns.VALUE3);
  		objectMapper.MapColumn(ref _flags, Columns.FLAGS);
  		objectMapper.MapColumn(ref _timemode, Columns.TIMEMODE);
  		objectMapper.MapColumn(ref _schedstarttime, Columns.SCHEDSTARTTIME);
  		objectMapper.MapColumn(ref _schedendtime, Columns.SCHEDENDTIME);
      });
    } // End InitializeColumns()

		/// <summary>
		/// A key is generated only when scheddaynum is still 0, so a record that already has a key
		/// keeps it, and 0 always means "not yet assigned".
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			if (scheddaynum == 0) {
				// Keys come from the legacy key counter for scheduled days, which keeps them in
				// step with keys issued elsewhere for this table.
				scheddaynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SchedDay);
			}
		} // End SetMaxnumKey()

		/// <summary>
		/// False means keys for this table come only from the legacy path in SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}

		/// <summary>
		/// Initializes the definition of the table for this DataObject.
		/// </summary>
		internal static TableDefinition initTableDef() {
			// The array size must equal the number of column definitions below; each index fills
			// exactly one slot, and an unfilled slot would leave a null entry in the table
			// definition.
			ColumnDefinition[] columnDefs = new ColumnDefinition[10];
			columnDefs[0] = new ColumnDefinition("scheddaynum", DataType.INTEGER);
			columnDefs[0].Property = "_scheddaynum";
			// scheddaynum is the primary key, and 144 ties it to the legacy key counter used in
			// SetMaxnumKey; changing either one without the other separates the stored counter
			// from the key column.
			columnDefs[0].IsPrimary = true;
			columnDefs[0].IsIdentity = false;
			columnDefs[0].MaxNumKey = 144;

			columnDefs[1] = new ColumnDefinition("schedtemplatenum", DataType.INTEGER);
			columnDefs[1].Property = "_schedtemplatenum";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;

			columnDefs[2] = new ColumnDefinition("encodingtype", DataType.INTEGER);
			columnDefs[2].Property = "_encodingtype";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;

			columnDefs[3] = new ColumnDefinition("value1", DataType.INTEGER);
			columnDefs[3].Property = "_value1";
			columnDefs[3].IsPrimary = false;
			columnDefs[3].IsIdentity = false;
			columnDefs[3].MaxNumKey = 0;

			columnDefs[4] = new ColumnDefinition("value2", DataType.INTEGER);
			columnDefs[4].Property = "_value2";
			columnDefs[4].IsPrimary = false;
			columnDefs[4].IsIdentity = false;
			columnDefs[4].MaxNumKey = 0;

			columnDefs[5] = new ColumnDefinition("value3", DataType.INTEGER);
			columnDefs[5].Property = "_value3";
			columnDefs[5].IsPrimary = false;
			columnDefs[5].IsIdentity = false;
			columnDefs[5].MaxNumKey = 0;

			columnDefs[6] = new ColumnDefinition("flags", DataType.INTEGER);
			columnDefs[6].Property = "_flags";
			columnDefs[6].IsPrimary = false;
			columnDefs[6].IsIdentity = false;
			columnDefs[6].MaxNumKey = 0;

			columnDefs[7] = new ColumnDefinition("timemode", DataType.INTEGER);
			columnDefs[7].Property = "_timemode";
			columnDefs[7].IsPrimary = false;
			columnDefs[7].IsIdentity = false;
			columnDefs[7].MaxNumKey = 0;

			columnDefs[8] = new ColumnDefinition("schedstarttime", DataType.INTEGER);
			columnDefs[8].Property = "_schedstarttime";
			columnDefs[8].IsPrimary = false;
			columnDefs[8].IsIdentity = false;
			columnDefs[8].MaxNumKey = 0;

			columnDefs[9] = new ColumnDefinition("schedendtime", DataType.INTEGER);
			columnDefs[9].Property = "_schedendtime";
			columnDefs[9].IsPrimary = false;
			columnDefs[9].IsIdentity = false;
			columnDefs[9].MaxNumKey = 0;

			// No secondary index is declared, so lookups by schedtemplatenum are not backed by an
			// index in this definition.
			IndexDefinition[] indexDefs = new IndexDefinition[0];
			return new TableDefinition("scheduledday", columnDefs, indexDefs, DbSpace.DATA, typeof(scheduledday), "dranerel");
		} // End initTableDef()
		
		#endregion
	}
}
