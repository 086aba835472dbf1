/*
 * Maps one row of the eplanproject table onto a serializable data object with twelve per-instance
 * backing fields. A single static TableDefinition, built once by initTableDef, is shared by the
 * Columns descriptors, GetTableDefinition and every instance. InitializeColumns hands the base
 * class a delegate that binds each backing field by reference to its column descriptor. Property
 * setters pass writes and the column name to the base helper. SetMaxnumKey fills the epprojectnum
 * primary key from the key generator only while it is still zero, so a key a caller set earlier is
 * kept.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class eplanproject : DataObject
    {
        
        #region Static Declarations
        
        /// <summary>
        /// Runs once when the type is initialized. The nested Columns class reads this field, so
        /// first use of any Columns member forces this initializer to run first, and the
        /// descriptors always resolve against a complete definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    	
        /// <summary>
        /// Typed column descriptors are looked up in _tableDef by name string. Each string here
        /// must equal a ColumnDefinition name in initTableDef, because nothing else links the two.
        /// All lists the same twelve columns in the order initTableDef declares them.
        /// </summary>
        public static class Columns
        {
    		public static readonly IntegerColumn EPPROJECTNUM = DatabaseColumn.Create<IntegerColumn>("epprojectnum", _tableDef);
            public static readonly IntegerColumn          FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn     EPPROJNAME    = DatabaseColumn.Create<CharColumn>("epprojname", _tableDef);
            public static readonly CharColumn     EPPROJEXTID   = DatabaseColumn.Create<CharColumn>("epprojextid", _tableDef);
            public static readonly DateTimeColumn EPPROJDATE    = DatabaseColumn.Create<DateTimeColumn>("epprojdate", _tableDef);
            public static readonly CharColumn     EPPROJIDENTIFIER    = DatabaseColumn.Create<CharColumn>("epprojidentifier", _tableDef);
            public static readonly IntegerColumn          EPREVIEWTYPENUM = DatabaseColumn.Create<IntegerColumn>("epreviewtypenum", _tableDef);
            public static readonly CharColumn     EPSTATUS    = DatabaseColumn.Create<CharColumn>("epstatus", _tableDef);
            public static readonly IntegerColumn          EPSITEADDRESSNUM = DatabaseColumn.Create<IntegerColumn>("epsiteaddressnum", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn          EPPROJECTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("epprojectgroupnum", _tableDef);
            public static readonly IntegerColumn FORMITEMNUM = DatabaseColumn.Create<IntegerColumn>("formitemnum", _tableDef);
            /// <summary>
            /// Groups every descriptor into one value, so a caller can name the whole column set
            /// without listing the columns one by one.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                EPPROJECTNUM,
                FLAGS,
                EPPROJNAME,
                EPPROJEXTID,
                EPPROJDATE,
                EPPROJIDENTIFIER,
                EPREVIEWTYPENUM,
                EPSTATUS,
                EPSITEADDRESSNUM,
                STATUS,
                EPPROJECTGROUPNUM,
                FORMITEMNUM
            );
        }

        /// <summary>
        /// The same column names as compile-time constants, usable where a const string is
        /// required. They repeat the literals in Columns, in the property setters and in
        /// initTableDef, so a rename has to change all of them together.
        /// </summary>
        public static class ColumnNames
        {
    		public const string EPPROJECTNUM = "epprojectnum";
            public const string FLAGS = "flags";
            public const string EPPROJNAME = "epprojname";
            public const string EPPROJEXTID = "epprojextid";
            public const string EPPROJDATE = "epprojdate";
            public const string EPPROJIDENTIFIER = "epprojidentifier";
            public const string EPREVIEWTYPENUM = "epreviewtypenum";
            public const string EPSTATUS = "epstatus";
            public const string EPSITEADDRESSNUM = "epsiteaddressnum";
            public const string STATUS = "status";
            public const string EPPROJECTGROUPNUM = "epprojectgroupnum";
            public const string FORMITEMNUM = "formitemnum";
        }

        #endregion Static Declarations

        #region Constructors

        public eplanproject()
            : base()
        { }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Returns the shared static definition, so every instance reports the same TableDefinition
        /// object rather than a copy of its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion


        #region Properties

		/// <summary>
		/// Primary key of the row. The setter passes the backing field by reference together with
		/// the name "epprojectnum", the same string initTableDef uses. SetMaxnumKey also writes
		/// through this setter, so a generated key takes the same path as a caller's assignment.
		/// </summary>
		public long epprojectnum { 
        	get
            {
                return this._epprojectnum;
            }

            set
            {
	                setFieldIfDifferent<long>(ref this._epprojectnum, value, "epprojectnum");
            }
        }

        public long flags { 
        	get
            {
                return this._flags;
            }

            set
            {
	                setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }

        /// <summary>
        /// String columns start at Common.Default.ONBASE_DEFAULT_STRING rather than null, so this
        /// getter returns that default until a value is set or mapped in. initTableDef declares
        /// this column with a fixed length of 64.
        /// </summary>
        public string epprojname { 
        	get
            {
                return this._epprojname;
            }

            set
            {
	                setFieldIfDifferent<string>(ref this._epprojname, value, "epprojname");
            }
        }

        public string epprojextid { 
        	get
            {
                return this._epprojextid;
            }

            set
            {
	                setFieldIfDifferent<string>(ref this._epprojextid, value, "epprojextid");
            }
        }

        /// <summary>
        /// Starts at Common.Default.ONBASE_DEFAULT_DATETIME rather than DateTime's own default.
        /// epprojdate also has its own index, eplanproject4, in initTableDef.
        /// </summary>
        public System.DateTime epprojdate { 
        	get
            {
                return this._epprojdate;
            }

            set
            {
	                setFieldIfDifferent<System.DateTime>(ref this._epprojdate, value, "epprojdate");
            }
        }

        public string epprojidentifier { 
        	get
            {
                return this._epprojidentifier;
            }

            set
            {
	                setFieldIfDifferent<string>(ref this._epprojidentifier, value, "epprojidentifier");
            }
        }

        public long epreviewtypenum { 
        	get
            {
                return this._epreviewtypenum;
            }

            set
            {
	                setFieldIfDifferent<long>(ref this._epreviewtypenum, value, "epreviewtypenum");
            }
        }

        public string epstatus { 
        	get
            {
                return this._epstatus;
            }

            set
            {
	                setFieldIfDifferent<string>(ref this._epstatus, value, "epstatus");
            }
        }

        public long epsiteaddressnum { 
        	get
            {
                return this._epsiteaddressnum;
            }

            set
            {
	                setFieldIfDifferent<long>(ref this._epsiteaddressnum, value, "epsiteaddressnum");
            }
        }

        public long status { 
        	get
            {
                return this._status;
            }

            set
            {
	                setFieldIfDifferent<long>(ref this._status, value, "status");
            }
        }

        /// <summary>
        /// Holds the same number as the epprojectgroupnum key of eplanprojectgroup, and has its own
        /// index, eplanproject6.
        /// </summary>
        public long epprojectgroupnum { 
        	get
            {
                return this._epprojectgroupnum;
            }

            set
            {
	                setFieldIfDifferent<long>(ref this._epprojectgroupnum, value, "epprojectgroupnum");
            }
        }

        public long formitemnum { 
        	get
            {
                return this._formitemnum;
            }

            set
            {
	                setFieldIfDifferent<long>(ref this._formitemnum, value, "formitemnum");
            }
        }

        /// <summary>
        /// Caches the type's simple name on first read and returns the cached string after that.
        /// Because the class is named eplanproject, this equals the table name passed to
        /// TableDefinition. Renaming the class would change this value but not the definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eplanproject).Name;
                }
                return _tableName;
            }
        }


        #endregion

        #region Private Variables

        /// <summary>
        /// long fields start at 0, which SetMaxnumKey reads as "no key assigned yet". The string
        /// and DateTime fields below start at the shared Common.Default values.
        /// </summary>
        private long              _epprojectnum;
        private long              _flags;
        private string          _epprojname    = Common.Default.ONBASE_DEFAULT_STRING;
        private string          _epprojextid   = Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime        _epprojdate    = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string          _epprojidentifier    = Common.Default.ONBASE_DEFAULT_STRING;
        private long              _epreviewtypenum;
        private string          _epstatus    = Common.Default.ONBASE_DEFAULT_STRING;
        private long              _epsiteaddressnum;
        private long              _status;
        private long              _epprojectgroupnum;
        private long              _formitemnum;
        private static string     _tableName;
        #endregion

        #region Public Methods

        /// <summary>
        /// Does not map anything when it is called. It registers a delegate that captures this
        /// instance and binds each backing field by reference to its descriptor. Adding a column
        /// therefore takes a field, a property, a Columns entry, a ColumnNames constant, a
        /// ColumnDefinition and a MapColumn line here, all with the same name.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
    		builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
        		objectMapper.MapColumn(ref this._epprojectnum, Columns.EPPROJECTNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._epprojname, Columns.EPPROJNAME);
                objectMapper.MapColumn(ref this._epprojextid, Columns.EPPROJEXTID);
                objectMapper.MapColumn(ref this._epprojdate, Columns.EPPROJDATE);
                objectMapper.MapColumn(ref this._epprojidentifier, Columns.EPPROJIDENTIFIER);
                objectMapper.MapColumn(ref this._epreviewtypenum, Columns.EPREVIEWTYPENUM);
                objectMapper.MapColumn(ref this._epstatus, Columns.EPSTATUS);
                objectMapper.MapColumn(ref this._epsiteaddressnum, Columns.EPSITEADDRESSNUM);
                objectMapper.MapColumn(ref this._status, Columns.STATUS);
                objectMapper.MapColumn(ref this._epprojectgroupnum, Columns.EPPROJECTGROUPNUM);
                objectMapper.MapColumn(ref this._formitemnum, Columns.FORMITEMNUM);
            });
        }

        /// <summary>
        /// Assigns a key only when the current key is 0. For a new eplanproject(), epprojectnum is
        /// 0, so GenerateLegacyKey is called with dataSourceName and LegacyKeys.EPProjectNum and
        /// the result goes through the setter. A second call sees a nonzero key and does nothing.
        /// An instance loaded with its key already set also does nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
    		if (this.epprojectnum == 0)
            {
                this.epprojectnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPProjectNum);
            }
        }

        /// <summary>
        /// Returns false for every instance of this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        
        #endregion

        #region Private Methods
        
        /// <summary>
        /// Builds the column list first and then the indexes, which point at entries of that list.
        /// It runs from the static initializer, before the nested Columns class exists, so it must
        /// not touch Columns.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
    			{
    				new ColumnDefinition("epprojectnum", DataType.INTEGER)
                    {
                        // Property names the private backing field, not the public property, so
                        // renaming a field means updating this string too. Of the twelve columns,
                        // only this primary key column has IsPrimary set and a nonzero MaxNumKey.
                        Property = "_epprojectnum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 612
                    },
                    new ColumnDefinition("flags", DataType.INTEGER)
                    {
                        Property = "_flags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("epprojname", DataType.StringFixedLength, 64)
                    {
                        Property = "_epprojname",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("epprojextid", DataType.StringFixedLength, 40)
                    {
                        Property = "_epprojextid",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("epprojdate", DataType.DATETIME)
                    {
                        Property = "_epprojdate",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("epprojidentifier", DataType.StringFixedLength, 64)
                    {
                        Property = "_epprojidentifier",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("epreviewtypenum", DataType.INTEGER)
                    {
                        Property = "_epreviewtypenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("epstatus", DataType.StringFixedLength, 100)
                    {
                        Property = "_epstatus",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("epsiteaddressnum", DataType.INTEGER)
                    {
                        Property = "_epsiteaddressnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("status", DataType.INTEGER)
                    {
                        Property = "_status",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("epprojectgroupnum", DataType.INTEGER)
                    {
                        Property = "_epprojectgroupnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("formitemnum", DataType.INTEGER)
                    {
                        Property = "_formitemnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    }
                };

            // The indexes select columns by array position: 0 is epprojectnum, 2 epprojname, 5
            // epprojidentifier, 4 epprojdate, 6 epreviewtypenum, 10 epprojectgroupnum and 3
            // epprojextid. Inserting or reordering a column above would silently move an index
            // onto a different column. The table and all seven indexes are placed in
            // DbSpace.DRANEREL.
            var definition = new TableDefinition("eplanproject",
                columns,
                new IndexDefinition[]
                {
                    new IndexDefinition("eplanproject1", 
                        new ColumnDefinition[]
                        { 
                            columns[0]
                        },
                        DbSpace.DRANEREL)
                    {
                        // Of the seven indexes, only the one on the primary key sets IsUnique. The
                        // other six leave it at IndexDefinition's own default.
                        IsUnique = true
                    },
        			new IndexDefinition(
        				"eplanproject2",
    					new ColumnDefinition[]
    					{
    						columns[2]
    					},
                        DbSpace.DRANEREL
    				),
        			new IndexDefinition(
        				"eplanproject3",
    					new ColumnDefinition[]
    					{
    						columns[5]
    					},
                        DbSpace.DRANEREL
    				),
        			new IndexDefinition(
        				"eplanproject4",
    					new ColumnDefinition[]
    					{
    						columns[4]
    					},
                        DbSpace.DRANEREL
    				),
        			new IndexDefinition(
        				"eplanproject5",
    					new ColumnDefinition[]
    					{
    						columns[6]
    					},
                        DbSpace.DRANEREL
    				),
        			new IndexDefinition(
        				"eplanproject6",
    					new ColumnDefinition[]
    					{
    						columns[10]
    					},
                        DbSpace.DRANEREL
    				),
        			new IndexDefinition(
        				"eplanproject7",
    					new ColumnDefinition[]
    					{
    						columns[3]
    					},
                        DbSpace.DRANEREL
    				)
                },
                DbSpace.DRANEREL,
                typeof(eplanproject),
                "dranerel"
            );

            return definition;
        }
        
        #endregion
    }
}
