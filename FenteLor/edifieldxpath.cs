using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of the edifieldxpath table. A row is identified by the pair fieldid and seqnum,
    /// so one fieldid can own several xpath rows.
    /// </summary>
    [Serializable()]
    public sealed class edifieldxpath : DataObject
    {
        #region Members
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private long _fieldid;
        private long _seqnum;
        /// <summary>
        /// Starts at the shared default string rather than null, so a new unsaved row always has a
        /// value for xpath.
        /// </summary>
        private string _xpath = Common.Default.ONBASE_DEFAULT_STRING;
        private long _versionflags;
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
            /// Gets the column information for the FIELDID column.
            /// </summary>
        public static readonly IntegerColumn FIELDID = DatabaseColumn.Create<IntegerColumn>("fieldid", _tableDef);
            /// <summary>
            /// Gets the column information for the SEQNUM column.
            /// </summary>
        public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// Gets the column information for the XPATH column.
            /// </summary>
        public static readonly CharColumn XPATH = DatabaseColumn.Create<CharColumn>("xpath", _tableDef);
            /// <summary>
            /// Gets the column information for the VERSIONFLAGS column.
            /// </summary>
        public static readonly IntegerColumn VERSIONFLAGS = DatabaseColumn.Create<IntegerColumn>("versionflags", _tableDef);
            /// <summary>
            /// Gets the column information for the FLAGS column.
            /// </summary>
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

        /// <summary>
        /// Lists every column in declaration order. A column added to initTableDef must also be
        /// added here and in InitializeColumns, or it is never read or written.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
        {
            FIELDID,
            SEQNUM,
            XPATH,
            VERSIONFLAGS,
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
		    /// These literals must match the names passed to ColumnDefinition in initTableDef. The
		    /// mapping is looked up by string, so a mismatch is not caught at compile time.
		    /// </summary>
		    public const string FIELDID = "fieldid";
		    public const string SEQNUM = "seqnum";
		    public const string XPATH = "xpath";
		    public const string VERSIONFLAGS = "versionflags";
		    public const string FLAGS = "flags";
	    }

        #endregion

        #region Properties
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the value of the FIELDID property.
        /// This property represents values of the FIELDID column.
        /// </summary>
        public long fieldid
        {
            get { return _fieldid; }
            // Goes through setFieldIfDifferent so that assigning the current value again is not
            // counted as a change.
            set { setFieldIfDifferent(ref _fieldid, value, "fieldid"); }
        }
        /// <summary>
        /// Gets or sets the value of the SEQNUM property.
        /// This property represents values of the SEQNUM column.
        /// </summary>
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }
        /// <summary>
        /// Gets or sets the value of the XPATH property.
        /// This property represents values of the XPATH column.
        /// </summary>
        public string xpath
        {
            get { return _xpath; }
            set { setFieldIfDifferent(ref _xpath, value, "xpath"); }
        }
        /// <summary>
        /// Gets or sets the value of the VERSIONFLAGS property.
        /// This property represents values of the VERSIONFLAGS column.
        /// </summary>
        public long versionflags
        {
            get { return _versionflags; }
            set { setFieldIfDifferent(ref _versionflags, value, "versionflags"); }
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
                // This lazy fill can race between threads, but every thread writes the same type
                // name, so the result is the same either way.
                if (_tableName == null)
                {
                    // The table name comes from the class name. Renaming the class changes
                    // TableName while initTableDef still says "edifieldxpath".
                    _tableName = typeof(edifieldxpath).Name;
                }
                return _tableName;
            }
        }
        #endregion

        /// <summary>
        /// Initializes the columns for the edifieldxpath table
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each private field by ref to its column. Each field must appear exactly once
            // here.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _fieldid, Columns.FIELDID);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _xpath, Columns.XPATH);
                objectMapper.MapColumn(ref _versionflags, Columns.VERSIONFLAGS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        #region Methods
        /// <summary>
        /// Left empty because neither key column has a MaxNumKey. Callers must set fieldid and
        /// seqnum themselves before saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
                {
                    new ColumnDefinition("fieldid", DataType.Integer)
                    {
                        // The Property strings name the private fields. Renaming a field without
                        // updating its string here breaks the mapping silently.
                        Property = "_fieldid",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("seqnum", DataType.Integer)
                    {
                        Property = "_seqnum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("xpath", DataType.Char, 255)
                    {
                        Property = "_xpath",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("versionflags", DataType.Integer)
                    {
                        Property = "_versionflags",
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
            // Index edifieldxpath1 covers columns[0] and columns[1], which are fieldid then
            // seqnum, the same pair as the primary key. Reordering the columns array changes what
            // this index covers.
            return new TableDefinition("edifieldxpath",
                columns, 
                new IndexDefinition[]
                {
                    new IndexDefinition("edifieldxpath1",
                        new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Data) 
                }, DbSpace.Data, typeof(edifieldxpath), "dranerel");
        }

        public edifieldxpath()
            : base()
        {
        }

    }
}
