/*
    This is a machine generated file.

    Editing the file could result in unexpected behavior, and your changes will be lost if the file is regenerated. If you need to change it, consider adding to the existing file. ;

*/

using System;     
using Meldanix.Data;

namespace FenteLor {
    /// <summary>
    /// Instance fields such as _ecname and _expiredate travel with the object under serialization.
    /// The static schema fields belong to the type, not to an instance.
    /// </summary>
    [System.Serializable]
    public sealed class ecsubs : DataObject {
		#region Class Variables
        /// <summary>
        /// This is the row's primary key. Zero means no key has been assigned yet, and that is the
        /// condition SetMaxnumKey tests before generating one.
        /// </summary>
        private long _ecsubsnum;
        private long _ecaccountnum;
        private long _ecsubstypenum;
        private long _ecstorenum;
        /// <summary>
        /// String and date fields start from the shared defaults in FenteLor.Common.Default rather
        /// than the language defaults. A fresh object holds those values until they are set or
        /// loaded.
        /// </summary>
        private string _ecname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _datecreated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _expiredate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _dltokensavail;
        private long _flags;
        private long _deleteditem;
		/// <summary>
		/// initTableDef builds this once, through the static initializer, when the type is first
		/// used. The nested Columns class reads it through ecsubs, which forces this initializer to
		/// run first, so _tableDef is set before any column object is created.
		/// </summary>
		[NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// TableName fills this on first read; it has no initializer of its own.
		/// </summary>
		private static string _tableName;
        #endregion

		#region Public Methods

		/// <summary>
		/// Returns the one shared schema instance, so every ecsubs object reports the same columns,
		/// key and index.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
		    return _tableDef;
		}

		
		
		#region Properties

        public long ecsubsnum {
            get {
                return this._ecsubsnum;
            }
            // Writes go through setFieldIfDifferent with the column's name, which is the same text
            // as ColumnNames.ECSUBSNUM. The other setters follow the same pattern, so renaming a
            // column means changing its string here as well as in ColumnNames and initTableDef.
            set {
                this.setFieldIfDifferent(ref this._ecsubsnum, value, "ecsubsnum");
            }
        }
        public long ecaccountnum {
            get {
                return this._ecaccountnum;
            }
            set {
                this.setFieldIfDifferent(ref this._ecaccountnum, value, "ecaccountnum");
            }
        }
        public long ecsubstypenum {
            get {
                return this._ecsubstypenum;
            }
            set {
                this.setFieldIfDifferent(ref this._ecsubstypenum, value, "ecsubstypenum");
            }
        }
        public long ecstorenum {
            get {
                return this._ecstorenum;
            }
            set {
                this.setFieldIfDifferent(ref this._ecstorenum, value, "ecstorenum");
            }
        }
        public string ecname {
            get {
                return this._ecname;
            }
            set {
                this.setFieldIfDifferent(ref this._ecname, value, "ecname");
            }
        }
        public DateTime datecreated {
            get {
                return this._datecreated;
            }
            set {
                this.setFieldIfDifferent(ref this._datecreated, value, "datecreated");
            }
        }
        public DateTime expiredate {
            get {
                return this._expiredate;
            }
            set {
                this.setFieldIfDifferent(ref this._expiredate, value, "expiredate");
            }
        }
        public long dltokensavail {
            get {
                return this._dltokensavail;
            }
            set {
                this.setFieldIfDifferent(ref this._dltokensavail, value, "dltokensavail");
            }
        }
        public long flags {
            get {
                return this._flags;
            }
            set {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }
        public long deleteditem {
            get {
                return this._deleteditem;
            }
            set {
                this.setFieldIfDifferent(ref this._deleteditem, value, "deleteditem");
            }
        }
        #endregion

		#endregion
		
		#region Internal & Private Methods

		/// <summary>
		/// The value is computed on first read and cached. It comes from the class name, so it
		/// reads "ecsubs" and matches the name given to TableDefinition only while the class keeps
		/// that name.
		/// </summary>
		public static string TableName => _tableName ?? (_tableName = typeof(ecsubs).Name);

		#region Columns

		/// <summary>
		/// These are compile-time string constants. They must stay equal to the names in
		/// initTableDef, because Columns builds each column from one of them together with
		/// _tableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string ECSUBSNUM = "ecsubsnum";
			public const string ECACCOUNTNUM = "ecaccountnum";
			public const string ECSUBSTYPENUM = "ecsubstypenum";
			public const string ECSTORENUM = "ecstorenum";
			public const string ECNAME = "ecname";
			public const string DATECREATED = "datecreated";
			public const string EXPIREDATE = "expiredate";
			public const string DLTOKENSAVAIL = "dltokensavail";
			public const string FLAGS = "flags";
			public const string DELETEDITEM = "deleteditem";
		}

		/// <summary>
		/// Typed column objects, each created from its name and the shared table definition. The
		/// column class chosen (IntegerColumn, CharColumn, DateTimeColumn) follows the DataType
		/// given for that column in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ECSUBSNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ECSUBSNUM, _tableDef );
			public static readonly IntegerColumn ECACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ECACCOUNTNUM, _tableDef );
			public static readonly IntegerColumn ECSUBSTYPENUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ECSUBSTYPENUM, _tableDef );
			public static readonly IntegerColumn ECSTORENUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ECSTORENUM, _tableDef );
			public static readonly CharColumn ECNAME = DatabaseColumn.Create<CharColumn>( ColumnNames.ECNAME, _tableDef );
			public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>( ColumnNames.DATECREATED, _tableDef );
			public static readonly DateTimeColumn EXPIREDATE = DatabaseColumn.Create<DateTimeColumn>( ColumnNames.EXPIREDATE, _tableDef );
			public static readonly IntegerColumn DLTOKENSAVAIL = DatabaseColumn.Create<IntegerColumn>( ColumnNames.DLTOKENSAVAIL, _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( ColumnNames.FLAGS, _tableDef );
			public static readonly IntegerColumn DELETEDITEM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.DELETEDITEM, _tableDef );
			/// <summary>
			/// Groups the ten columns in the same order as columnDefs.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( ECSUBSNUM, ECACCOUNTNUM, ECSUBSTYPENUM, ECSTORENUM, ECNAME, DATECREATED, EXPIREDATE, DLTOKENSAVAIL, FLAGS, DELETEDITEM );
		}

		#endregion
		#region InitializeColumns

		/// <summary>
		/// This registers a delegate rather than copying any values now. Each MapColumn call hands
		/// a field by ref, so the mapper reads and writes the backing fields directly, skipping the
		/// property setters and setFieldIfDifferent. Adding a column needs a line here, a property,
		/// a ColumnNames entry, a Columns entry and a ColumnDefinition.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _ecsubsnum, Columns.ECSUBSNUM );
                objectMapper.MapColumn(ref _ecaccountnum, Columns.ECACCOUNTNUM );
                objectMapper.MapColumn(ref _ecsubstypenum, Columns.ECSUBSTYPENUM );
                objectMapper.MapColumn(ref _ecstorenum, Columns.ECSTORENUM );
                objectMapper.MapColumn(ref _ecname, Columns.ECNAME );
                objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED );
                objectMapper.MapColumn(ref _expiredate, Columns.EXPIREDATE );
                objectMapper.MapColumn(ref _dltokensavail, Columns.DLTOKENSAVAIL );
                objectMapper.MapColumn(ref _flags, Columns.FLAGS );
                objectMapper.MapColumn(ref _deleteditem, Columns.DELETEDITEM );
            });
        }

		#endregion
		#region SetMaxnumKey

		/// <summary>
		/// The key is filled only while it is still zero. With ecsubsnum 0, a new value comes from
		/// KeyGenerator for the given data source; a caller-assigned 17 is kept as is. The
		/// assignment uses the property, so it passes through setFieldIfDifferent like any other
		/// write.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			
			if (this.ecsubsnum == 0) {
                this.ecsubsnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ECSubsNum);
				}
		}

		#endregion
		#region UseNonStandardKeyGeneration
		public override bool UseNonStandardKeyGeneration { get => false; }

		#endregion

		#region Schema

		/// <summary>
		/// Runs once, from the _tableDef initializer. Column order matters here: the index below
		/// takes columnDefs[0], so moving another entry to the front would put the unique index on
		/// that column instead of ecsubsnum.
		/// </summary>
		internal static TableDefinition initTableDef() 
		{
			// Each entry ties a database column name to its DataType and, through Property, to the
			// backing field's name. ecname is the only sized column, at 50 characters.
			ColumnDefinition[] columnDefs = new ColumnDefinition[] { 
				new ColumnDefinition ("ecsubsnum", DataType.Integer)
				{
					// ecsubsnum is the only primary column. It is not an identity column, and its
					// MaxNumKey is the only nonzero one in this table.
					Property = $"_ecsubsnum", IsPrimary = true , IsIdentity = false, MaxNumKey = 602
				},
				new ColumnDefinition ("ecaccountnum", DataType.Integer)
				{
					Property = $"_ecaccountnum", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("ecsubstypenum", DataType.Integer)
				{
					Property = $"_ecsubstypenum", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("ecstorenum", DataType.Integer)
				{
					Property = $"_ecstorenum", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("ecname", DataType.Char, 50)
				{
					Property = $"_ecname", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("datecreated", DataType.DateTime)
				{
					Property = $"_datecreated", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("expiredate", DataType.DateTime)
				{
					Property = $"_expiredate", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("dltokensavail", DataType.Integer)
				{
					Property = $"_dltokensavail", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("flags", DataType.Integer)
				{
					Property = $"_flags", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("deleteditem", DataType.Integer)
				{
					Property = $"_deleteditem", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				}};
			// Declares table "ecsubs" in DbSpace.Data, with a single index, ecsubs1, on the
			// primary key column.
			return new TableDefinition ( "ecsubs", columnDefs ,
			new IndexDefinition[] { 
				new IndexDefinition ("ecsubs1", new ColumnDefinition[] { 
					columnDefs[0]
				} , DbSpace.Data )
				{
					// Uniqueness on ecsubsnum alone means no two rows can share a key.
					IsUnique = true
				}} , DbSpace.Data , typeof(ecsubs), "dranerel");
		}

		#endregion

        /// <summary>
        /// Leaves every field at its initializer value, including a zero key for SetMaxnumKey to
        /// fill.
        /// </summary>
        public ecsubs() { }
        
        
        #endregion
    }
} // namespace
