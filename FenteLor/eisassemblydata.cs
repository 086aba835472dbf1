using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    [Serializable()]
    public sealed class eisassemblydata : DataObject
    {
        #region Members
        /// <summary>
        /// Created on first use of the type. Columns reads it, so initTableDef must not touch
        /// Columns.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private long _obblobnum;
        private long _seqnum;
        /// <summary>
        /// obblobdata is stored as varchar of up to 64000 characters per row. Larger data spans
        /// several rows that share one obblobnum and differ by seqnum.
        /// </summary>
        private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;
        #endregion

        #region Columns Class
        /// <summary>
        ///  Functions for retrieving the columns for this table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Gets the column information for the OBBLOBNUM column.
            /// </summary>
        public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            /// <summary>
            /// Gets the column information for the SEQNUM column.
            /// </summary>
        public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// Gets the column information for the OBBLOBDATA column.
            /// </summary>
        public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);

        /// <summary>
        /// Must list the same three columns as initTableDef.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
        {
            OBBLOBNUM,
            SEQNUM,
            OBBLOBDATA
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
		    public const string OBBLOBNUM = "obblobnum";
		    public const string SEQNUM = "seqnum";
		    public const string OBBLOBDATA = "obblobdata";
	    }

        #endregion

        #region Properties
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the value of the OBBLOBNUM property.
        /// This property represents values of the OBBLOBNUM column.
        /// </summary>
        public long obblobnum
        {
            get { return _obblobnum; }
            set { setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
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
        /// Gets or sets the value of the OBBLOBDATA property.
        /// This property represents values of the OBBLOBDATA column.
        /// </summary>
        public string obblobdata
        {
            get { return _obblobdata; }
            set { setFieldIfDifferent(ref _obblobdata, value, "obblobdata"); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eisassemblydata).Name;
                }
                return _tableName;
            }
        }
        #endregion

        /// <summary>
        /// Initializes the columns for the eisassemblydata table
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
            });
        }

        #region Methods
        /// <summary>
        /// Empty because no column has a MaxNumKey. obblobnum and seqnum are always supplied by the
        /// caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// No primary key is declared. Nothing here stops two rows from having the same obblobnum
        /// and seqnum.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
                {
                    new ColumnDefinition("obblobnum", DataType.Integer)
                    {
                        Property = "_obblobnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("seqnum", DataType.Integer)
                    {
                        Property = "_seqnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    },
                    new ColumnDefinition("obblobdata", DataType.Varchar, 64000)
                    {
                        Property = "_obblobdata",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0
                    }
                };
            // The only index, eisassemblydata1, is on obblobnum (columns[0]) and is not unique, so
            // it groups all rows of one blob. It does not order them by seqnum.
            return new TableDefinition("eisassemblydata",
                columns, 
                new IndexDefinition[]
                {
                    new IndexDefinition("eisassemblydata1",
                        new ColumnDefinition[] { columns[0] }, DbSpace.Data) 
                }, DbSpace.Data, typeof(eisassemblydata), "dranerel");
        }

        public eisassemblydata()
            : base()
        {
        }

    }
}
