using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Represents the underlying database record for the <see cref="uffiulog"/> schema object.
    /// </summary>
    [Serializable]
    public sealed class uffiulog : DataObject
    {
        #region Static Fields
        /// <summary>
        /// Built once, when the type is first used. The Columns class further down reads this field
        /// in its own static initializers, so it has to be assigned before any column object is
        /// created. It is marked NonSerialized so that a serialized record never carries schema
        /// metadata.
        /// </summary>
        [NonSerialized] private static readonly TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Left null until TableName is first read, then filled from the class name. Two threads
        /// racing here both write the same string, so the race does no harm.
        /// </summary>
        private static string _tableName;
        #endregion

        #region Private Fields
        /// <summary>
        /// Primary key. Zero means no key has been assigned yet, and SetMaxnumKey only generates a
        /// key while this is still zero.
        /// </summary>
        private long _uffiulognum;
        private long _updatetype;
        private long _ufformnum;
        private long _formrevnum;
        /// <summary>
        /// The revision the instances are moved to. formrevnum holds the revision they start from.
        /// </summary>
        private long _targetformrevnum;
        private long _updatestatus;
        /// <summary>
        /// formstoupdate, formsupdated and formsfailed are independent counters. Nothing in this
        /// class enforces formsupdated + formsfailed &lt;= formstoupdate. For example, 10 to
        /// update, 7 updated and 2 failed leaves 1 still pending only if callers keep the counts
        /// consistent.
        /// </summary>
        private long _formstoupdate;
        private long _formsupdated;
        private long _formsfailed;
        private long _itemnum;
        /// <summary>
        /// Both dates start at the shared default value rather than DateTime.MinValue. Code that
        /// tests whether a date is unset should compare against
        /// Common.Default.ONBASE_DEFAULT_DATETIME.
        /// </summary>
        private System.DateTime _startdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _enddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _usernum;
        private long _flags;
        /// <summary>
        /// Refers to another uffiulog row by its uffiulognum. Zero is the field's default when no
        /// parent is set.
        /// </summary>
        private long _parentuffiulognum;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the underlying table definition for the <see cref="uffiulog"/> schema object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the 'uffiulognum' field value.
        /// </summary>
        public long uffiulognum
        {
            get { return _uffiulognum; }
            // The setter goes through setFieldIfDifferent, so assigning the value the field
            // already holds passes the unchanged value along with the column name. Do not write to
            // the field directly if change tracking must see the update.
            set { setFieldIfDifferent(ref _uffiulognum, value, "uffiulognum"); }
        }

        /// <summary>
        /// Gets or sets the 'updatetype' field value.
        /// </summary>
        public long updatetype
        {
            get { return _updatetype; }
            set { setFieldIfDifferent(ref _updatetype, value, "updatetype"); }
        }

        /// <summary>
        /// Gets or sets the 'ufformnum' field value.
        /// </summary>
        public long ufformnum
        {
            get { return _ufformnum; }
            set { setFieldIfDifferent(ref _ufformnum, value, "ufformnum"); }
        }

        /// <summary>
        /// Gets or sets the 'formrevnum' field value.
        /// </summary>
        public long formrevnum
        {
            get { return _formrevnum; }
            set { setFieldIfDifferent(ref _formrevnum, value, "formrevnum"); }
        }

        /// <summary>
        /// Gets or sets the 'targetformrevnum' field value.
        /// </summary>
        public long targetformrevnum
        {
            get { return _targetformrevnum; }
            set { setFieldIfDifferent(ref _targetformrevnum, value, "targetformrevnum"); }
        }

        /// <summary>
        /// Gets or sets the 'updatestatus' field value.
        /// </summary>
        public long updatestatus
        {
            get { return _updatestatus; }
            set { setFieldIfDifferent(ref _updatestatus, value, "updatestatus"); }
        }

        /// <summary>
        /// Gets or sets the 'formstoupdate' field value.
        /// </summary>
        public long formstoupdate
        {
            get { return _formstoupdate; }
            set { setFieldIfDifferent(ref _formstoupdate, value, "formstoupdate"); }
        }

        /// <summary>
        /// Gets or sets the 'formsupdated' field value.
        /// </summary>
        public long formsupdated
        {
            get { return _formsupdated; }
            set { setFieldIfDifferent(ref _formsupdated, value, "formsupdated"); }
        }

        /// <summary>
        /// Gets or sets the 'formsfailed' field value.
        /// </summary>
        public long formsfailed
        {
            get { return _formsfailed; }
            set { setFieldIfDifferent(ref _formsfailed, value, "formsfailed"); }
        }

        /// <summary>
        /// Gets or sets the 'itemnum' field value.
        /// </summary>
        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        /// <summary>
        /// Gets or sets the 'startdate' field value.
        /// </summary>
        public System.DateTime startdate
        {
            get { return _startdate; }
            set { setFieldIfDifferent(ref _startdate, value, "startdate"); }
        }

        /// <summary>
        /// Gets or sets the 'enddate' field value.
        /// </summary>
        public System.DateTime enddate
        {
            get { return _enddate; }
            set { setFieldIfDifferent(ref _enddate, value, "enddate"); }
        }

        /// <summary>
        /// Gets or sets the 'usernum' field value.
        /// </summary>
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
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
        /// Gets or sets the 'parentuffiulognum' field value.
        /// </summary>
        public long parentuffiulognum
        {
            get { return _parentuffiulognum; }
            set { setFieldIfDifferent(ref _parentuffiulognum, value, "parentuffiulognum"); }
        }

        /// <summary>
        /// Gets the schema name for this schema object.
        /// </summary>
        public static string TableName
        {
            get 
            {
                // Computed lazily. Renaming the class changes this value, and it must stay equal
                // to the table name given in initTableDef.
                if(_tableName == null)
                {
                    _tableName = typeof(uffiulog).Name;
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
            // The mapper binds each field by ref. Every field listed in initTableDef must appear
            // here with the Columns entry for the same name. A field left out would never be
            // filled from, or written to, its column.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _uffiulognum, Columns.UFFIULOGNUM);
                    objectMapper.MapColumn(ref _updatetype, Columns.UPDATETYPE);
                    objectMapper.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
                    objectMapper.MapColumn(ref _formrevnum, Columns.FORMREVNUM);
                    objectMapper.MapColumn(ref _targetformrevnum, Columns.TARGETFORMREVNUM);
                    objectMapper.MapColumn(ref _updatestatus, Columns.UPDATESTATUS);
                    objectMapper.MapColumn(ref _formstoupdate, Columns.FORMSTOUPDATE);
                    objectMapper.MapColumn(ref _formsupdated, Columns.FORMSUPDATED);
                    objectMapper.MapColumn(ref _formsfailed, Columns.FORMSFAILED);
                    objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                    // DateTime fields map through the DateTimeColumn entries. Every other field in
                    // this class maps through an IntegerColumn.
                    objectMapper.MapColumn(ref _startdate, Columns.STARTDATE);
                    objectMapper.MapColumn(ref _enddate, Columns.ENDDATE);
                    objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _parentuffiulognum, Columns.PARENTUFFIULOGNUM);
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
            // The key is generated only when none is set, so a record that already has a key keeps
            // it when it is saved again. Calling this twice on one object draws a key only once.
            if (uffiulognum == 0)
            {
                // UFFIULogNum is the legacy key counter for this table. It must be the counter
                // named for this table, or keys would be drawn from another table's sequence.
                uffiulognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UFFIULogNum);
            }
        }

        /// <summary>
        /// Gets whether this object's key is generated adhering to a premise other than the primary key being the max value.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // False means the key comes from the standard max-value scheme, in line with
            // SetMaxnumKey drawing from a legacy counter.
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
            ColumnDefinition[] colDefs = new ColumnDefinition[15];
            
            // Only this column is primary. Its MaxNumKey of 1383 is the one nonzero MaxNumKey in
            // the table. Every other column uses 0.
            colDefs[0] = new ColumnDefinition("uffiulognum", DataType.Integer);
				// Property must match the private field name exactly, including the leading
				// underscore, because it is given here as a string.
				colDefs[0].Property = "_uffiulognum";
				colDefs[0].IsPrimary = true;
				colDefs[0].IsIdentity = false;
				colDefs[0].MaxNumKey = 1383;
			
            colDefs[1] = new ColumnDefinition("updatetype", DataType.Integer);
				colDefs[1].Property = "_updatetype";
				colDefs[1].IsPrimary = false;
				colDefs[1].IsIdentity = false;
				colDefs[1].MaxNumKey = 0;
			
            colDefs[2] = new ColumnDefinition("ufformnum", DataType.Integer);
				colDefs[2].Property = "_ufformnum";
				colDefs[2].IsPrimary = false;
				colDefs[2].IsIdentity = false;
				colDefs[2].MaxNumKey = 0;
			
            colDefs[3] = new ColumnDefinition("formrevnum", DataType.Integer);
				colDefs[3].Property = "_formrevnum";
				colDefs[3].IsPrimary = false;
				colDefs[3].IsIdentity = false;
				colDefs[3].MaxNumKey = 0;
			
            colDefs[4] = new ColumnDefinition("targetformrevnum", DataType.Integer);
				colDefs[4].Property = "_targetformrevnum";
				colDefs[4].IsPrimary = false;
				colDefs[4].IsIdentity = false;
				colDefs[4].MaxNumKey = 0;
			
            colDefs[5] = new ColumnDefinition("updatestatus", DataType.Integer);
				colDefs[5].Property = "_updatestatus";
				colDefs[5].IsPrimary = false;
				colDefs[5].IsIdentity = false;
				colDefs[5].MaxNumKey = 0;
			
            colDefs[6] = new ColumnDefinition("formstoupdate", DataType.Integer);
				colDefs[6].Property = "_formstoupdate";
				colDefs[6].IsPrimary = false;
				colDefs[6].IsIdentity = false;
				colDefs[6].MaxNumKey = 0;
			
            colDefs[7] = new ColumnDefinition("formsupdated", DataType.Integer);
				colDefs[7].Property = "_formsupdated";
				colDefs[7].IsPrimary = false;
				colDefs[7].IsIdentity = false;
				colDefs[7].MaxNumKey = 0;
			
            colDefs[8] = new ColumnDefinition("formsfailed", DataType.Integer);
				colDefs[8].Property = "_formsfailed";
				colDefs[8].IsPrimary = false;
				colDefs[8].IsIdentity = false;
				colDefs[8].MaxNumKey = 0;
			
            colDefs[9] = new ColumnDefinition("itemnum", DataType.Integer);
				colDefs[9].Property = "_itemnum";
				colDefs[9].IsPrimary = false;
				colDefs[9].IsIdentity = false;
				colDefs[9].MaxNumKey = 0;
			
            colDefs[10] = new ColumnDefinition("startdate", DataType.DateTime);
				colDefs[10].Property = "_startdate";
				colDefs[10].IsPrimary = false;
				colDefs[10].IsIdentity = false;
				colDefs[10].MaxNumKey = 0;
			
            colDefs[11] = new ColumnDefinition("enddate", DataType.DateTime);
				colDefs[11].Property = "_enddate";
				colDefs[11].IsPrimary = false;
				colDefs[11].IsIdentity = false;
				colDefs[11].MaxNumKey = 0;
			
            colDefs[12] = new ColumnDefinition("usernum", DataType.Integer);
				colDefs[12].Property = "_usernum";
				colDefs[12].IsPrimary = false;
				colDefs[12].IsIdentity = false;
				colDefs[12].MaxNumKey = 0;
			
            colDefs[13] = new ColumnDefinition("flags", DataType.Integer);
				colDefs[13].Property = "_flags";
				colDefs[13].IsPrimary = false;
				colDefs[13].IsIdentity = false;
				colDefs[13].MaxNumKey = 0;
			
            // The array length of 15 must equal the number of columns defined here, the number of
            // MapColumn calls, and the number of entries in Columns.All. A mismatch leaves a null
            // slot or throws an IndexOutOfRangeException.
            colDefs[14] = new ColumnDefinition("parentuffiulognum", DataType.Integer);
				colDefs[14].Property = "_parentuffiulognum";
				colDefs[14].IsPrimary = false;
				colDefs[14].IsIdentity = false;
				colDefs[14].MaxNumKey = 0;
			

            // -------------------------------------------------
            // Next, define indexes on top of the defined columns
            // -------------------------------------------------
            IndexDefinition[] indexes = new IndexDefinition[6];
            
            // Indexes take columns by array position. Position 0 is uffiulognum, and making this
            // index unique backs the primary key. Reordering colDefs silently changes which
            // columns these indexes cover.
            indexes[0] = new IndexDefinition("uffiulog1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Index);
				indexes[0].IsUnique = true;
			
            indexes[1] = new IndexDefinition("uffiulog2", new ColumnDefinition[] { colDefs[1] }, DbSpace.Index);
			
            // A composite index on ufformnum and formrevnum (positions 2 and 3), in that order. It
            // serves lookups by form, or by form and starting revision.
            indexes[2] = new IndexDefinition("uffiulog3", new ColumnDefinition[] { colDefs[2], colDefs[3] }, DbSpace.Index);
			
            // Position 5 is updatestatus, position 9 is itemnum and position 12 is usernum. None
            // of these indexes is unique, so duplicate values are allowed.
            indexes[3] = new IndexDefinition("uffiulog4", new ColumnDefinition[] { colDefs[5] }, DbSpace.Index);
			
            indexes[4] = new IndexDefinition("uffiulog5", new ColumnDefinition[] { colDefs[9] }, DbSpace.Index);
			
            indexes[5] = new IndexDefinition("uffiulog6", new ColumnDefinition[] { colDefs[12] }, DbSpace.Index);
			

            // ---------------------------------------------
            // Finally, create the TableDefinition to return
            // ---------------------------------------------
            // Both the table and its indexes are placed in DbSpace.Index, unlike ufform, which
            // uses DbSpace.Config.
            return new TableDefinition("uffiulog", colDefs, indexes, DbSpace.Index,
                    typeof(uffiulog), "dranerel");
        }
        #endregion

        #region Column Definitions

        /// <summary>
        /// Defines <see cref="DatabaseColumn"/> instances for the 'uffiulog' schema object.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Defines the 'uffiulognum' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn UFFIULOGNUM = DatabaseColumn.Create<IntegerColumn>("uffiulognum", _tableDef);
            /// <summary>
            /// Defines the 'updatetype' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn UPDATETYPE = DatabaseColumn.Create<IntegerColumn>("updatetype", _tableDef);
            /// <summary>
            /// Defines the 'ufformnum' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
            /// <summary>
            /// Defines the 'formrevnum' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn FORMREVNUM = DatabaseColumn.Create<IntegerColumn>("formrevnum", _tableDef);
            /// <summary>
            /// Defines the 'targetformrevnum' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn TARGETFORMREVNUM = DatabaseColumn.Create<IntegerColumn>("targetformrevnum", _tableDef);
            /// <summary>
            /// Defines the 'updatestatus' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn UPDATESTATUS = DatabaseColumn.Create<IntegerColumn>("updatestatus", _tableDef);
            /// <summary>
            /// Defines the 'formstoupdate' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn FORMSTOUPDATE = DatabaseColumn.Create<IntegerColumn>("formstoupdate", _tableDef);
            /// <summary>
            /// Defines the 'formsupdated' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn FORMSUPDATED = DatabaseColumn.Create<IntegerColumn>("formsupdated", _tableDef);
            /// <summary>
            /// Defines the 'formsfailed' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn FORMSFAILED = DatabaseColumn.Create<IntegerColumn>("formsfailed", _tableDef);
            /// <summary>
            /// Defines the 'itemnum' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            /// <summary>
            /// Defines the 'startdate' <see cref="DateTimeColumn"/> column.
            /// </summary>
            public static readonly DateTimeColumn STARTDATE = DatabaseColumn.Create<DateTimeColumn>("startdate", _tableDef);
            /// <summary>
            /// Defines the 'enddate' <see cref="DateTimeColumn"/> column.
            /// </summary>
            public static readonly DateTimeColumn ENDDATE = DatabaseColumn.Create<DateTimeColumn>("enddate", _tableDef);
            /// <summary>
            /// Defines the 'usernum' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// Defines the 'flags' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Defines the 'parentuffiulognum' <see cref="IntegerColumn"/> column.
            /// </summary>
            public static readonly IntegerColumn PARENTUFFIULOGNUM = DatabaseColumn.Create<IntegerColumn>("parentuffiulognum", _tableDef);

            /// <summary>
            /// Defines a mapping for all of the columns of the object.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                UFFIULOGNUM,
                UPDATETYPE,
                UFFORMNUM,
                FORMREVNUM,
                TARGETFORMREVNUM,
                UPDATESTATUS,
                FORMSTOUPDATE,
                FORMSUPDATED,
                FORMSFAILED,
                ITEMNUM,
                STARTDATE,
                ENDDATE,
                USERNUM,
                FLAGS,
                PARENTUFFIULOGNUM
            });
        }

        /// <summary>
        /// Contains constant fields that can be used as the name of columns in the 'uffiulog' schema object.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Stores the column name of the 'uffiulognum' column.
            /// </summary>
            public const string UFFIULOGNUM = "uffiulognum";
            /// <summary>
            /// Stores the column name of the 'updatetype' column.
            /// </summary>
            public const string UPDATETYPE = "updatetype";
            /// <summary>
            /// Stores the column name of the 'ufformnum' column.
            /// </summary>
            public const string UFFORMNUM = "ufformnum";
            /// <summary>
            /// Stores the column name of the 'formrevnum' column.
            /// </summary>
            public const string FORMREVNUM = "formrevnum";
            /// <summary>
            /// Stores the column name of the 'targetformrevnum' column.
            /// </summary>
            public const string TARGETFORMREVNUM = "targetformrevnum";
            /// <summary>
            /// Stores the column name of the 'updatestatus' column.
            /// </summary>
            public const string UPDATESTATUS = "updatestatus";
            /// <summary>
            /// Stores the column name of the 'formstoupdate' column.
            /// </summary>
            public const string FORMSTOUPDATE = "formstoupdate";
            /// <summary>
            /// Stores the column name of the 'formsupdated' column.
            /// </summary>
            public const string FORMSUPDATED = "formsupdated";
            /// <summary>
            /// Stores the column name of the 'formsfailed' column.
            /// </summary>
            public const string FORMSFAILED = "formsfailed";
            /// <summary>
            /// Stores the column name of the 'itemnum' column.
            /// </summary>
            public const string ITEMNUM = "itemnum";
            /// <summary>
            /// Stores the column name of the 'startdate' column.
            /// </summary>
            public const string STARTDATE = "startdate";
            /// <summary>
            /// Stores the column name of the 'enddate' column.
            /// </summary>
            public const string ENDDATE = "enddate";
            /// <summary>
            /// Stores the column name of the 'usernum' column.
            /// </summary>
            public const string USERNUM = "usernum";
            /// <summary>
            /// Stores the column name of the 'flags' column.
            /// </summary>
            public const string FLAGS = "flags";
            /// <summary>
            /// Stores the column name of the 'parentuffiulognum' column.
            /// </summary>
            public const string PARENTUFFIULOGNUM = "parentuffiulognum";
        }
        #endregion
    }
}
