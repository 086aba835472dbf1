using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    [Serializable()]
    public sealed class ediparsefields : DataObject
    {
        #region Members
        /// <summary>
        /// Built when the type is first used. Columns depends on this field, so initTableDef must
        /// not reference Columns.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private long _parsingmethod;
        private long _fieldid;
        private string _edifieldname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _primaryxpath = Common.Default.ONBASE_DEFAULT_STRING;
        private string _secondaryxpath = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private static string _tableName;
        #endregion

        #region Columns Class
        /// <summary>
        ///  Functions for retrieving the columns for this table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Gets the column information for the PARSINGMETHOD column.
            /// </summary>
        public static readonly IntegerColumn PARSINGMETHOD = DatabaseColumn.Create<IntegerColumn>("parsingmethod", _tableDef);
            /// <summary>
            /// Gets the column information for the FIELDID column.
            /// </summary>
        public static readonly IntegerColumn FIELDID = DatabaseColumn.Create<IntegerColumn>("fieldid", _tableDef);
            /// <summary>
            /// Gets the column information for the EDIFIELDNAME column.
            /// </summary>
        public static readonly CharColumn EDIFIELDNAME = DatabaseColumn.Create<CharColumn>("edifieldname", _tableDef);
            /// <summary>
            /// Gets the column information for the PRIMARYXPATH column.
            /// </summary>
        public static readonly CharColumn PRIMARYXPATH = DatabaseColumn.Create<CharColumn>("primaryxpath", _tableDef);
            /// <summary>
            /// Gets the column information for the SECONDARYXPATH column.
            /// </summary>
        public static readonly CharColumn SECONDARYXPATH = DatabaseColumn.Create<CharColumn>("secondaryxpath", _tableDef);
            /// <summary>
            /// Gets the column information for the FLAGS column.
            /// </summary>
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

        /// <summary>
        /// Must list the same six columns that initTableDef and InitializeColumns use.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
        {
            PARSINGMETHOD,
            FIELDID,
            EDIFIELDNAME,
            PRIMARYXPATH,
            SECONDARYXPATH,
            FLAGS
        });
	}

        #endregion

        #region ColumnNames Class
        /// <summary>
        /// Gets the column names for this table.
	    /// </summary>
	    public static class ColumnNames
	    {
		    /// <summary>
		    /// Each constant must equal the column name string in initTableDef.
		    /// </summary>
		    public const string PARSINGMETHOD = "parsingmethod";
		    public const string FIELDID = "fieldid";
		    public const string EDIFIELDNAME = "edifieldname";
		    public const string PRIMARYXPATH = "primaryxpath";
		    public const string SECONDARYXPATH = "secondaryxpath";
		    public const string FLAGS = "flags";
	    }

        #endregion

        #region Properties
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the value of the PARSINGMETHOD property.
        /// This property represents values of the PARSINGMETHOD column.
        /// </summary>
        public long parsingmethod
        {
            get { return _parsingmethod; }
            set { setFieldIfDifferent(ref _parsingmethod, value, "parsingmethod"); }
        }
        /// <summary>
        /// Gets or sets the value of the FIELDID property.
        /// This property represents values of the FIELDID column.
        /// </summary>
        public long fieldid
        {
            get { return _fieldid; }
            set { setFieldIfDifferent(ref _fieldid, value, "fieldid"); }
        }
        /// <summary>
        /// Gets or sets the value of the EDIFIELDNAME property.
        /// This property represents values of the EDIFIELDNAME column.
        /// </summary>
        public string edifieldname
        {
            get { return _edifieldname; }
            set { setFieldIfDifferent(ref _edifieldname, value, "edifieldname"); }
        }
        /// <summary>
        /// Gets or sets the value of the PRIMARYXPATH property.
        /// This property represents values of the PRIMARYXPATH column.
        /// </summary>
        public string primaryxpath
        {
            get { return _primaryxpath; }
            set { setFieldIfDifferent(ref _primaryxpath, value, "primaryxpath"); }
        }
        /// <summary>
        /// Gets or sets the value of the SECONDARYXPATH property.
        /// This property represents values of the SECONDARYXPATH column.
        /// </summary>
        public string secondaryxpath
        {
            get { return _secondaryxpath; }
            set { setFieldIfDifferent(ref _secondaryxpath, value, "secondaryxpath"); }
        }
        /// <summary>
        /// Gets or sets the value of the FLAGS property.
        /// This property represents values of the FLAGS column.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(ediparsefields).Name;
                }
                return _tableName;
            }
        }
        #endregion

        /// <summary>
        /// Initializes the columns for the ediparsefields table
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Every mapped field is bound by ref; a column left out here keeps its default value
            // on load.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _parsingmethod, Columns.PARSINGMETHOD);
                objectMapper.MapColumn(ref _fieldid, Columns.FIELDID);
                objectMapper.MapColumn(ref _edifieldname, Columns.EDIFIELDNAME);
                objectMapper.MapColumn(ref _primaryxpath, Columns.PRIMARYXPATH);
                objectMapper.MapColumn(ref _secondaryxpath, Columns.SECONDARYXPATH);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        #region Methods
        /// <summary>
        /// Sets fieldid to a newly generated key if fieldid = 0; 
        /// otherwise, leaves fieldid unchanged. 
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key has been assigned yet. A nonzero fieldid set by the caller is
            // kept, so calling this twice never replaces a key.
            if (fieldid == 0)
            {
                // Draws the next value from the legacy counter for EDIParseFieldID. Each call
                // consumes a key, which is why it only runs when fieldid is still zero.
                fieldid = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EDIParseFieldID);
            }
        }
        #endregion

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// The primary key is fieldid together with primaryxpath. fieldid is the only column with a
        /// MaxNumKey, and SetMaxnumKey fills it.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
                {
                    new ColumnDefinition("parsingmethod", DataType.Integer)
                    {
                        Property = "_parsingmethod",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("fieldid", DataType.Integer)
                    {
                        Property = "_fieldid",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 160
                    },
                    new ColumnDefinition("edifieldname", DataType.Char, 100)
                    {
                        Property = "_edifieldname",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("primaryxpath", DataType.Char, 255)
                    {
                        Property = "_primaryxpath",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("secondaryxpath", DataType.Char, 255)
                    {
                        Property = "_secondaryxpath",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("flags", DataType.Integer)
                    {
                        Property = "_flags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    }
                };
            // Index ediparsefields1 covers columns[0] and columns[1], which are parsingmethod then
            // fieldid, not the primary key pair. Moving entries in the columns array changes the
            // indexed columns.
            return new TableDefinition("ediparsefields",
                columns, 
                new IndexDefinition[]
                {
                    new IndexDefinition("ediparsefields1",
                        new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Data) 
                }, DbSpace.Data, typeof(ediparsefields), "dranerel");
        }

        public ediparsefields()
            : base()
        {
        }

    }
}
