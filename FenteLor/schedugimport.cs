namespace FenteLor {
  
  using System;
  
  using Meldanix.Data;
  [Serializable]
  public sealed class schedugimport : DataObject {
		#region Private Members
    
    private long _schedprocnum;
    /// <summary>
    /// String fields start at the shared default string rather than null, so an unsaved record maps
    /// a defined value for each character column.
    /// </summary>
    private string _defdirname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _deffilename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _flags;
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
        // Setting a value equal to the current one is ignored, so only real changes are recorded
        // against the field name.
        setFieldIfDifferent(ref _schedprocnum, value, "schedprocnum");
			}
		}
		
		/// <summary>
		/// Gets or sets the defdirname field in the database.
		/// </summary>
    public string defdirname {
      get {
				return _defdirname;
			}
			
      set {
        setFieldIfDifferent(ref _defdirname, value, "defdirname");
			}
		}
		
		/// <summary>
		/// Gets or sets the deffilename field in the database.
		/// </summary>
    public string deffilename {
      get {
				return _deffilename;
			}
			
      set {
        setFieldIfDifferent(ref _deffilename, value, "deffilename");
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
		#endregion
		
		#region Static Members
		private static String _tableName;
		/// <summary>
		/// Gets the name of the table.
		/// </summary>
		public static String TableName {
			get {
				// The name is taken from the class name on first use and then cached; it matches
				// the table name passed to TableDefinition only while the class keeps the same
				// name.
				if (_tableName == null) {
					_tableName = typeof(schedugimport).Name;
				} // End if
				return _tableName;
			} // End get
		} // End Property TableName


		#endregion 
		#region Constructor
		
		/// <summary>
		/// Instantiates a new object.
		/// </summary>
    public schedugimport() {
		} // End constructor()
		
		#endregion
		
		#region Populate
		/// <summary>
		/// The table definition is shared by every instance and is rebuilt from initTableDef when
		/// the type loads, so it is kept out of the serialized state.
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
			/// These columns read _tableDef during their own static setup, so the outer type's
			/// definition must already exist when Columns is first touched.
			/// </summary>
			public static readonly IntegerColumn SCHEDPROCNUM = DatabaseColumn.Create<IntegerColumn>("schedprocnum", _tableDef);
			public static readonly CharColumn DEFDIRNAME = DatabaseColumn.Create<CharColumn>("defdirname", _tableDef);
			public static readonly CharColumn DEFFILENAME = DatabaseColumn.Create<CharColumn>("deffilename", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			
			/// <summary>
			/// Includes all the columns for the table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SCHEDPROCNUM, DEFDIRNAME, DEFFILENAME, FLAGS });
		} // End Class Columns
		
		/// <summary>
		/// Database column name declarations.
		/// </summary>
		public static class ColumnNames {
			public const string SCHEDPROCNUM = "schedprocnum";
			public const string DEFDIRNAME = "defdirname";
			public const string DEFFILENAME = "deffilename";
			public const string FLAGS = "flags";
		} // End Class ColumnNames

		/// <summary>
    /// Initializes the list of columns.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
  		objectMapper.MapColumn(ref _schedprocnum, Columns.SCHEDPROCNUM);
  		objectMapper.MapColumn(ref _defdirname, Columns.DEFDIRNAME);
  		objectMapper.MapColumn(ref _deffilename, Columns.DEFFILENAME);
  		objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    } // End InitializeColumns()

		/// <summary>
		/// Left empty because this table has no primary key and no MaxNumKey column, so no key is
		/// generated and schedprocnum must be set by the caller before saving.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		} // End SetMaxnumKey()

		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}

		/// <summary>
		/// Initializes the definition of the table for this DataObject.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] columnDefs = new ColumnDefinition[4];
			columnDefs[0] = new ColumnDefinition("schedprocnum", DataType.INTEGER);
			columnDefs[0].Property = "_schedprocnum";
			columnDefs[0].IsPrimary = false;
			columnDefs[0].IsIdentity = false;
			columnDefs[0].MaxNumKey = 0;

			// The column holds up to 200 characters; a longer directory name exceeds the declared
			// column size.
			columnDefs[1] = new ColumnDefinition("defdirname", DataType.CHAR, 200);
			columnDefs[1].Property = "_defdirname";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;

			// The default file name is limited to 61 characters.
			columnDefs[2] = new ColumnDefinition("deffilename", DataType.CHAR, 61);
			columnDefs[2].Property = "_deffilename";
			columnDefs[2].IsPrimary = false;
			columnDefs[2].IsIdentity = false;
			columnDefs[2].MaxNumKey = 0;

			columnDefs[3] = new ColumnDefinition("flags", DataType.INTEGER);
			columnDefs[3].Property = "_flags";
			columnDefs[3].IsPrimary = false;
			columnDefs[3].IsIdentity = false;
			columnDefs[3].MaxNumKey = 0;

			IndexDefinition[] indexDefs = new IndexDefinition[1];
			indexDefs[0] = new IndexDefinition("schedugimport1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.DATA);
			indexDefs[0].IsUnique = true;
			return new TableDefinition("schedugimport", columnDefs, indexDefs, DbSpace.DATA, typeof(schedugimport), "dranerel");
		} // End initTableDef()
		
		#endregion
	}
}
