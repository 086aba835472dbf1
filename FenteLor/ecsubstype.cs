/*
    This is a machine generated file.

    Editing the file could result in unexpected behavior, and your changes will be lost if the file is regenerated. If you need to change it, consider adding to the existing file. ;

*/

using System;     
using Meldanix.Data;

namespace FenteLor {
    /// <summary>
    /// Instance fields, including the decimal _ecprice, are serialized with the object. The static
    /// schema fields belong to the type.
    /// </summary>
    [System.Serializable]
    public sealed class ecsubstype : DataObject {
		#region Class Variables
        /// <summary>
        /// This is the primary key, and SetMaxnumKey treats zero as unassigned.
        /// </summary>
        private long _ecsubstypenum;
        private long _ecstorenum;
        /// <summary>
        /// _ecname and _ecdesc start from the shared default string in FenteLor.Common.Default,
        /// while the numeric fields start at zero.
        /// </summary>
        private string _ecname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecdesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _canview;
        private long _canrenew;
        private long _seqnum;
        private long _flags;
        private long _durationtype;
        private long _duration;
        /// <summary>
        /// Held as a decimal and mapped to a CurrencyColumn, matching the DataType.Currency
        /// declared for ecprice in initTableDef.
        /// </summary>
        private decimal _ecprice;
        private long _ectokencount;
		/// <summary>
		/// initTableDef creates this when the type is first touched. Because Columns reads it
		/// through ecsubstype, it is set before any column object is built.
		/// </summary>
		[NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// TableName fills this cache on first read.
		/// </summary>
		private static string _tableName;
        #endregion

		#region Public Methods

		/// <summary>
		/// Hands back the one schema instance shared by all ecsubstype objects.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
		    return _tableDef;
		}

		
		
		#region Properties

        public long ecsubstypenum {
            get {
                return this._ecsubstypenum;
            }
            // The setter passes the field by ref, plus the column name, to setFieldIfDifferent,
            // and every setter below does the same. Each string therefore has to stay in step with
            // ColumnNames.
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
        public string ecdesc {
            get {
                return this._ecdesc;
            }
            set {
                this.setFieldIfDifferent(ref this._ecdesc, value, "ecdesc");
            }
        }
        public long canview {
            get {
                return this._canview;
            }
            set {
                this.setFieldIfDifferent(ref this._canview, value, "canview");
            }
        }
        public long canrenew {
            get {
                return this._canrenew;
            }
            set {
                this.setFieldIfDifferent(ref this._canrenew, value, "canrenew");
            }
        }
        public long seqnum {
            get {
                return this._seqnum;
            }
            set {
                this.setFieldIfDifferent(ref this._seqnum, value, "seqnum");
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
        public long durationtype {
            get {
                return this._durationtype;
            }
            set {
                this.setFieldIfDifferent(ref this._durationtype, value, "durationtype");
            }
        }
        public long duration {
            get {
                return this._duration;
            }
            set {
                this.setFieldIfDifferent(ref this._duration, value, "duration");
            }
        }
        public decimal ecprice {
            get {
                return this._ecprice;
            }
            set {
                this.setFieldIfDifferent(ref this._ecprice, value, "ecprice");
            }
        }
        public long ectokencount {
            get {
                return this._ectokencount;
            }
            set {
                this.setFieldIfDifferent(ref this._ectokencount, value, "ectokencount");
            }
        }
        #endregion

		#endregion
		
		#region Internal & Private Methods

		/// <summary>
		/// Derived from typeof(ecsubstype).Name and cached, which gives "ecsubstype", the same text
		/// passed to TableDefinition.
		/// </summary>
		public static string TableName => _tableName ?? (_tableName = typeof(ecsubstype).Name);

		#region Columns

		/// <summary>
		/// These constants must match the ColumnDefinition names, since Columns builds each column
		/// from one of them and _tableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string ECSUBSTYPENUM = "ecsubstypenum";
			public const string ECSTORENUM = "ecstorenum";
			public const string ECNAME = "ecname";
			public const string ECDESC = "ecdesc";
			public const string CANVIEW = "canview";
			public const string CANRENEW = "canrenew";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
			public const string DURATIONTYPE = "durationtype";
			public const string DURATION = "duration";
			public const string ECPRICE = "ecprice";
			public const string ECTOKENCOUNT = "ectokencount";
		}

		/// <summary>
		/// ecname and ecdesc become CharColumn, ecprice becomes a CurrencyColumn, and the rest
		/// become IntegerColumn. Each choice matches the DataType of that column's definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ECSUBSTYPENUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ECSUBSTYPENUM, _tableDef );
			public static readonly IntegerColumn ECSTORENUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ECSTORENUM, _tableDef );
			public static readonly CharColumn ECNAME = DatabaseColumn.Create<CharColumn>( ColumnNames.ECNAME, _tableDef );
			public static readonly CharColumn ECDESC = DatabaseColumn.Create<CharColumn>( ColumnNames.ECDESC, _tableDef );
			public static readonly IntegerColumn CANVIEW = DatabaseColumn.Create<IntegerColumn>( ColumnNames.CANVIEW, _tableDef );
			public static readonly IntegerColumn CANRENEW = DatabaseColumn.Create<IntegerColumn>( ColumnNames.CANRENEW, _tableDef );
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.SEQNUM, _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( ColumnNames.FLAGS, _tableDef );
			public static readonly IntegerColumn DURATIONTYPE = DatabaseColumn.Create<IntegerColumn>( ColumnNames.DURATIONTYPE, _tableDef );
			public static readonly IntegerColumn DURATION = DatabaseColumn.Create<IntegerColumn>( ColumnNames.DURATION, _tableDef );
			public static readonly CurrencyColumn ECPRICE = DatabaseColumn.Create<CurrencyColumn>( ColumnNames.ECPRICE, _tableDef );
			public static readonly IntegerColumn ECTOKENCOUNT = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ECTOKENCOUNT, _tableDef );
			/// <summary>
			/// Lists the twelve columns in the same order as columnDefs.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( ECSUBSTYPENUM, ECSTORENUM, ECNAME, ECDESC, CANVIEW, CANRENEW, SEQNUM, FLAGS, DURATIONTYPE, DURATION, ECPRICE, ECTOKENCOUNT );
		}

		#endregion
		#region InitializeColumns

		/// <summary>
		/// This only stores the map delegate. The mapper later receives each field by ref, so
		/// loaded values go straight into the backing fields without going through
		/// setFieldIfDifferent. Every field that has a column appears exactly once here.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _ecsubstypenum, Columns.ECSUBSTYPENUM );
                objectMapper.MapColumn(ref _ecstorenum, Columns.ECSTORENUM );
                objectMapper.MapColumn(ref _ecname, Columns.ECNAME );
                objectMapper.MapColumn(ref _ecdesc, Columns.ECDESC );
                objectMapper.MapColumn(ref _canview, Columns.CANVIEW );
                objectMapper.MapColumn(ref _canrenew, Columns.CANRENEW );
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM );
                objectMapper.MapColumn(ref _flags, Columns.FLAGS );
                objectMapper.MapColumn(ref _durationtype, Columns.DURATIONTYPE );
                objectMapper.MapColumn(ref _duration, Columns.DURATION );
                objectMapper.MapColumn(ref _ecprice, Columns.ECPRICE );
                objectMapper.MapColumn(ref _ectokencount, Columns.ECTOKENCOUNT );
            });
        }

		#endregion
		#region SetMaxnumKey

		/// <summary>
		/// A key is generated only while ecsubstypenum is 0. For example, a new object gets one
		/// from KeyGenerator under LegacyKeys.ECSubsTypeNum, but an object whose key was set to 5
		/// keeps 5. The write uses the property setter.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
			
			if (this.ecsubstypenum == 0) {
                this.ecsubstypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ECSubsTypeNum);
				}
		}

		#endregion
		#region UseNonStandardKeyGeneration
		/// <summary>
		/// Reports false, as ecsubs does.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get => false; }

		#endregion

		#region Schema

		/// <summary>
		/// Called once by the _tableDef initializer. The index references columnDefs[0], so the key
		/// column must stay first in the array.
		/// </summary>
		internal static TableDefinition initTableDef() 
		{
			// Property holds each backing field's name. ecname allows 50 characters and ecdesc
			// allows 250.
			ColumnDefinition[] columnDefs = new ColumnDefinition[] { 
				new ColumnDefinition ("ecsubstypenum", DataType.Integer)
				{
					// This is the single primary column. It is not an identity column and has
					// MaxNumKey 601, the only nonzero value here.
					Property = $"_ecsubstypenum", IsPrimary = true , IsIdentity = false, MaxNumKey = 601
				},
				new ColumnDefinition ("ecstorenum", DataType.Integer)
				{
					Property = $"_ecstorenum", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("ecname", DataType.Char, 50)
				{
					Property = $"_ecname", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("ecdesc", DataType.Char, 250)
				{
					Property = $"_ecdesc", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("canview", DataType.Integer)
				{
					Property = $"_canview", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("canrenew", DataType.Integer)
				{
					Property = $"_canrenew", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("seqnum", DataType.Integer)
				{
					Property = $"_seqnum", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("flags", DataType.Integer)
				{
					Property = $"_flags", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("durationtype", DataType.Integer)
				{
					Property = $"_durationtype", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("duration", DataType.Integer)
				{
					Property = $"_duration", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("ecprice", DataType.Currency)
				{
					Property = $"_ecprice", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("ectokencount", DataType.Integer)
				{
					Property = $"_ectokencount", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				}};
			// Declares table "ecsubstype", with both it and its index placed in DbSpace.Keyword
			// rather than the DbSpace.Data used by ecsubs.
			return new TableDefinition ( "ecsubstype", columnDefs ,
			new IndexDefinition[] { 
				new IndexDefinition ("ecsubstype1", new ColumnDefinition[] { 
					columnDefs[0]
				} , DbSpace.Keyword )
				{
					// Uniqueness on ecsubstypenum alone stops two rows from sharing a key.
					IsUnique = true
				}} , DbSpace.Keyword , typeof(ecsubstype), "dranerel");
		}

		#endregion

        /// <summary>
        /// Fields keep their initializer values, so ecsubstypenum stays 0 until it is set or
        /// generated.
        /// </summary>
        public ecsubstype() { }
        
        
        #endregion
    }
} // namespace
