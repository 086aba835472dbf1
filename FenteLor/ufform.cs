using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Represents the underlying database record for the <see cref="ufform"/> schema object.
    /// </summary>
    [Serializable]
    public sealed class ufform : DataObject
    {
        #region Static Fields
        /// <summary>
        /// Must be initialized before Columns is touched, because the column objects below look up
        /// their definitions in this table.
        /// </summary>
        [NonSerialized] private static readonly TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Filled on first read of TableName. A concurrent first read writes the same value.
        /// </summary>
        private static string _tableName;
        #endregion

        #region Private Fields
        /// <summary>
        /// Primary key. Zero means no key has been assigned, and that is the only case in which
        /// SetMaxnumKey draws a new one.
        /// </summary>
        private long _ufformnum;
        /// <summary>
        /// Both string fields start at the shared default string rather than null. Compare against
        /// Common.Default.ONBASE_DEFAULT_STRING when checking whether a value is unset.
        /// </summary>
        private string _formname = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Stored as a plain integer. Nothing in this class ties it to the revision numbers
        /// recorded in uffiulog.
        /// </summary>
        private long _maxrevnum;
        private long _itemtypenum;
        private long _ufformtype;
        private long _flags;
        private long _dstype;
        private long _primarylcid;
        private string _localename = Common.Default.ONBASE_DEFAULT_STRING;
        private long _formstatus;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the underlying table definition for the <see cref="ufform"/> schema object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the 'ufformnum' field value.
        /// </summary>
        public long ufformnum
        {
            get { return _ufformnum; }
            // setFieldIfDifferent passes along the column name, so the string must match the
            // column name exactly.
            set { setFieldIfDifferent(ref _ufformnum, value, "ufformnum"); }
        }

        /// <summary>
        /// Gets or sets the 'formname' field value.
        /// </summary>
        public string formname
        {
            get { return _formname; }
            // Strings go through the same setter. Nothing here checks the length against the
            // 80-character column limit.
            set { setFieldIfDifferent(ref _formname, value, "formname"); }
        }

        /// <summary>
        /// Gets or sets the 'maxrevnum' field value.
        /// </summary>
        public long maxrevnum
        {
            get { return _maxrevnum; }
            set { setFieldIfDifferent(ref _maxrevnum, value, "maxrevnum"); }
        }

        /// <summary>
        /// Gets or sets the 'itemtypenum' field value.
        /// </summary>
        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }

        /// <summary>
        /// Gets or sets the 'ufformtype' field value.
        /// </summary>
        public long ufformtype
        {
            get { return _ufformtype; }
            set { setFieldIfDifferent(ref _ufformtype, value, "ufformtype"); }
        }

        /// <summary>
        /// Gets or sets the 'flags' field value.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Gets or sets the 'dstype' field value.
        /// </summary>
        public long dstype
        {
            get { return _dstype; }
            set { setFieldIfDifferent(ref _dstype, value, "dstype"); }
        }

        /// <summary>
        /// Gets or sets the 'primarylcid' field value.
        /// </summary>
        public long primarylcid
        {
            get { return _primarylcid; }
            set { setFieldIfDifferent(ref _primarylcid, value, "primarylcid"); }
        }

        /// <summary>
        /// Gets or sets the 'localename' field value.
        /// </summary>
        public string localename
        {
            get { return _localename; }
            set { setFieldIfDifferent(ref _localename, value, "localename"); }
        }

        /// <summary>
        /// Gets or sets the 'formstatus' field value.
        /// </summary>
        public long formstatus
        {
            get { return _formstatus; }
            set { setFieldIfDifferent(ref _formstatus, value, "formstatus"); }
        }

        /// <summary>
        /// Gets the schema name for this schema object.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if(_tableName == null)
                {
                    // Must stay equal to the "ufform" name passed to TableDefinition below.
                    _tableName = typeof(ufform).Name;
                }
                
                return _tableName;
            }
        }
        #endregion
        #region Utility

        /// <summary>
        /// Initializes the <see cref="DatabaseColumn"/> instances for this object.
        /// </summary>
        /// <param name="builder">
        /// The object that can be used to initialize the method map action.
        /// </param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Every field must be mapped once, to the Columns entry with the same name. A field
            // left out is neither loaded nor saved.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
                    objectMapper.MapColumn(ref _formname, Columns.FORMNAME);
                    objectMapper.MapColumn(ref _maxrevnum, Columns.MAXREVNUM);
                    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref _ufformtype, Columns.UFFORMTYPE);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _dstype, Columns.DSTYPE);
                    objectMapper.MapColumn(ref _primarylcid, Columns.PRIMARYLCID);
                    objectMapper.MapColumn(ref _localename, Columns.LOCALENAME);
                    objectMapper.MapColumn(ref _formstatus, Columns.FORMSTATUS);
                }
            );
        }

        /// <summary>
        /// Sets the value of the max num key fields for this object.
        /// </summary>
        /// <param name="dataSourceName">
        /// The <see cref="IDataSource.Name"/> of the data source where the record should be saved.
        /// </param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only an unset key is replaced, so saving an existing form again keeps its number.
            if (ufformnum == 0)
            {
                // UFFormNum is this table's legacy counter. The value it returns becomes the
                // primary key.
                ufformnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UFFormNum);
            }
        }

        /// <summary>
        /// Gets whether this object's key is generated adhering to a premise other than the primary key being the max value.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion
        #region Schema Initialization

        /// <summary>
        /// Defines a table definition instance that encodes the underlying database table schema
        /// for this object type.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // ---------------------------------------------
            // First define all of the columns of the table
            // ---------------------------------------------
            ColumnDefinition[] colDefs = new ColumnDefinition[10];
            
            // Only this column is primary. Its MaxNumKey is 643, and every other column's
            // MaxNumKey is 0.
            colDefs[0] = new ColumnDefinition("ufformnum", DataType.Integer);
				colDefs[0].Property = "_ufformnum";
				colDefs[0].IsPrimary = true;
				colDefs[0].IsIdentity = false;
				colDefs[0].MaxNumKey = 643;
			
            // The third argument is the column length. formname allows 80 characters and
            // localename allows 100.
            colDefs[1] = new ColumnDefinition("formname", DataType.StringFixedLength, 80);
				colDefs[1].Property = "_formname";
				colDefs[1].IsPrimary = false;
				colDefs[1].IsIdentity = false;
				colDefs[1].MaxNumKey = 0;
			
            colDefs[2] = new ColumnDefinition("maxrevnum", DataType.Integer);
				colDefs[2].Property = "_maxrevnum";
				colDefs[2].IsPrimary = false;
				colDefs[2].IsIdentity = false;
				colDefs[2].MaxNumKey = 0;
			
            colDefs[3] = new ColumnDefinition("itemtypenum", DataType.Integer);
				colDefs[3].Property = "_itemtypenum";
				colDefs[3].IsPrimary = false;
				colDefs[3].IsIdentity = false;
				colDefs[3].MaxNumKey = 0;
			
            colDefs[4] = new ColumnDefinition("ufformtype", DataType.Integer);
				colDefs[4].Property = "_ufformtype";
				colDefs[4].IsPrimary = false;
				colDefs[4].IsIdentity = false;
				colDefs[4].MaxNumKey = 0;
			
            colDefs[5] = new ColumnDefinition("flags", DataType.Integer);
				colDefs[5].Property = "_flags";
				colDefs[5].IsPrimary = false;
				colDefs[5].IsIdentity = false;
				colDefs[5].MaxNumKey = 0;
			
            colDefs[6] = new ColumnDefinition("dstype", DataType.Integer);
				colDefs[6].Property = "_dstype";
				colDefs[6].IsPrimary = false;
				colDefs[6].IsIdentity = false;
				colDefs[6].MaxNumKey = 0;
			
            colDefs[7] = new ColumnDefinition("primarylcid", DataType.Integer);
				colDefs[7].Property = "_primarylcid";
				colDefs[7].IsPrimary = false;
				colDefs[7].IsIdentity = false;
				colDefs[7].MaxNumKey = 0;
			
            colDefs[8] = new ColumnDefinition("localename", DataType.StringFixedLength, 100);
				colDefs[8].Property = "_localename";
				colDefs[8].IsPrimary = false;
				colDefs[8].IsIdentity = false;
				colDefs[8].MaxNumKey = 0;
			
            // The array length of 10 must match the number of column definitions, MapColumn calls
            // and entries in Columns.All.
            colDefs[9] = new ColumnDefinition("formstatus", DataType.Integer);
				colDefs[9].Property = "_formstatus";
				colDefs[9].IsPrimary = false;
				colDefs[9].IsIdentity = false;
				colDefs[9].MaxNumKey = 0;
			

            // -------------------------------------------------
            // Next, define indexes on top of the defined columns
            // -------------------------------------------------
            IndexDefinition[] indexes = new IndexDefinition[1];
            
            // The single index, unique on position 0 (ufformnum), backs the primary key. It lives
            // in DbSpace.Config, the same space as the table.
            indexes[0] = new IndexDefinition("ufform1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Config);
				indexes[0].IsUnique = true;
			

            // ---------------------------------------------
            // Finally, create the TableDefinition to return
            // ---------------------------------------------
            return new TableDefinition("ufform", colDefs, indexes, DbSpace.Config,
                    typeof(ufform), "dranerel");
        }
        #endregion

        #region Column Definitions

        /// <summary>
        /// Defines <see cref="DatabaseColumn"/> instances for the 'ufform' schema object.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Defines the 'ufformnum' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
            /// <summary>
            /// Defines the 'formname' <see cref="CharColumn"/> column.
            /// </summary>
            public static readonly CharColumn FORMNAME = DatabaseColumn.Create<CharColumn>("formname", _tableDef);
            /// <summary>
            /// Defines the 'maxrevnum' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn MAXREVNUM = DatabaseColumn.Create<IntegerColumn>("maxrevnum", _tableDef);
            /// <summary>
            /// Defines the 'itemtypenum' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            /// <summary>
            /// Defines the 'ufformtype' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn UFFORMTYPE = DatabaseColumn.Create<IntegerColumn>("ufformtype", _tableDef);
            /// <summary>
            /// Defines the 'flags' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Defines the 'dstype' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn DSTYPE = DatabaseColumn.Create<IntegerColumn>("dstype", _tableDef);
            /// <summary>
            /// Defines the 'primarylcid' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn PRIMARYLCID = DatabaseColumn.Create<IntegerColumn>("primarylcid", _tableDef);
            /// <summary>
            /// Defines the 'localename' <see cref="CharColumn"/> column.
            /// </summary>
            public static readonly CharColumn LOCALENAME = DatabaseColumn.Create<CharColumn>("localename", _tableDef);
            /// <summary>
            /// Defines the 'formstatus' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn FORMSTATUS = DatabaseColumn.Create<IntegerColumn>("formstatus", _tableDef);

            /// <summary>
            /// Defines a mapping for all of the columns of the object.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                UFFORMNUM,
                FORMNAME,
                MAXREVNUM,
                ITEMTYPENUM,
                UFFORMTYPE,
                FLAGS,
                DSTYPE,
                PRIMARYLCID,
                LOCALENAME,
                FORMSTATUS
            });
        }

        /// <summary>
        /// Contains constant fields that can be used as the name of columns in the 'ufform' schema object.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Stores the column name of the 'ufformnum' column.
            /// </summary>
            public const string UFFORMNUM = "ufformnum";
            /// <summary>
            /// Stores the column name of the 'formname' column.
            /// </summary>
            public const string FORMNAME = "formname";
            /// <summary>
            /// Stores the column name of the 'maxrevnum' column.
            /// </summary>
            public const string MAXREVNUM = "maxrevnum";
            /// <summary>
            /// Stores the column name of the 'itemtypenum' column.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";
            /// <summary>
            /// Stores the column name of the 'ufformtype' column.
            /// </summary>
            public const string UFFORMTYPE = "ufformtype";
            /// <summary>
            /// Stores the column name of the 'flags' column.
            /// </summary>
            public const string FLAGS = "flags";
            /// <summary>
            /// Stores the column name of the 'dstype' column.
            /// </summary>
            public const string DSTYPE = "dstype";
            /// <summary>
            /// Stores the column name of the 'primarylcid' column.
            /// </summary>
            public const string PRIMARYLCID = "primarylcid";
            /// <summary>
            /// Stores the column name of the 'localename' column.
            /// </summary>
            public const string LOCALENAME = "localename";
            /// <summary>
            /// Stores the column name of the 'formstatus' column.
            /// </summary>
            public const string FORMSTATUS = "formstatus";
        }
        #endregion
    }
}
