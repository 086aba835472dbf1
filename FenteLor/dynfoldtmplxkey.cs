using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// A dynfoldtmplxkey object.
    /// </summary>
    [Serializable]
    public sealed class dynfoldtmplxkey : DataObject
    {
        #region Private Fields

        /// <summary>
        /// Together with seqnum and foldertypenum, this field makes up the composite primary key
        /// declared in initTableDef.
        /// </summary>
        private long _keytypenum;
        private long _seqnum;
        private long _foldertypenum;
        private long _itemtypenum;
        private long _keytypesetflags;
        private long _dynfoldflags;
        private long _keysetnum;
        /// <summary>
        /// Starts at the shared default string rather than null, so a new record that is never
        /// mapped from a row still returns that default from keyvaluechar.
        /// </summary>
        private string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _templatenum;
        /// <summary>
        /// Filled lazily by TableName; stays null until the first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// The default TableDefinition instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion

        #region Public Methods

        /// <summary>
        /// Default constructor.
        /// </summary>
        public dynfoldtmplxkey()
            : base()
        {
        }

        /// <summary>
        /// Gets the <see cref="Meldanix.Data.TableDefinition" /> associated with the dynfoldtmplxkey object.
        /// </summary>
        /// <returns>The <see cref="Meldanix.Data.TableDefinition" /> associated with the database table represented by the dynfoldtmplxkey object.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition, so the table layout is built once
            // per type, not per object.
            return _tableDef;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The keytypenum of the dynfoldtmplxkey.
        /// </summary>
        public long keytypenum
        {
            get
            {
                return this._keytypenum;
            }
            set
            {
                // Routing through setFieldIfDifferent lets the base class record the change under
                // the column name given here; that name must match the column name in
                // initTableDef.
                base.setFieldIfDifferent(ref this._keytypenum, value, "keytypenum");
            }
        }

        /// <summary>
        /// The seqnum of the dynfoldtmplxkey.
        /// </summary>
        public long seqnum
        {
            get
            {
                return this._seqnum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._seqnum, value, "seqnum");
            }
        }

        /// <summary>
        /// The foldertypenum of the dynfoldtmplxkey.
        /// </summary>
        public long foldertypenum
        {
            get
            {
                return this._foldertypenum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._foldertypenum, value, "foldertypenum");
            }
        }

        /// <summary>
        /// The itemtypenum of the dynfoldtmplxkey.
        /// </summary>
        public long itemtypenum
        {
            get
            {
                return this._itemtypenum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
            }
        }

        /// <summary>
        /// The keytypesetflags of the dynfoldtmplxkey.
        /// </summary>
        public long keytypesetflags
        {
            get
            {
                return this._keytypesetflags;
            }
            set
            {
                base.setFieldIfDifferent(ref this._keytypesetflags, value, "keytypesetflags");
            }
        }

        /// <summary>
        /// The dynfoldflags of the dynfoldtmplxkey.
        /// </summary>
        public long dynfoldflags
        {
            get
            {
                return this._dynfoldflags;
            }
            set
            {
                base.setFieldIfDifferent(ref this._dynfoldflags, value, "dynfoldflags");
            }
        }

        /// <summary>
        /// The keysetnum of the dynfoldtmplxkey.
        /// </summary>
        public long keysetnum
        {
            get
            {
                return this._keysetnum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._keysetnum, value, "keysetnum");
            }
        }

        /// <summary>
        /// The keyvaluechar of the dynfoldtmplxkey.
        /// <para>
        /// Note: An empty value and a NULL value are treated the same. An empty string is returned when the stored value is NULL or blank.
        /// </para>
        /// </summary>
        public string keyvaluechar
        {
            get
            {
                return this._keyvaluechar;
            }
            set
            {
                base.setFieldIfDifferent(ref this._keyvaluechar, value, "keyvaluechar");
            }
        }

        /// <summary>
        /// The flags of the dynfoldtmplxkey.
        /// </summary>
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                base.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        /// <summary>
        /// The templatenum of the dynfoldtmplxkey.
        /// </summary>
        public long templatenum
        {
            get
            {
                return this._templatenum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._templatenum, value, "templatenum");
            }
        }

        /// <summary>
        /// The name of the database table represented by the dynfoldtmplxkey object.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The name comes from the class name, so renaming the class changes the value
                // TableName reports, while initTableDef still passes its own literal table name.
                if (_tableName == null)
                    _tableName = typeof(dynfoldtmplxkey).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes dynfoldtmplxkey's columns with the provided builder.
        /// </summary>
        /// <param name="builder">A <see cref="DatabaseColumnBuilder" /> for use in initializing the dynfoldtmplxkey object to the proper state based on a database column mapping.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action binds fields by reference, so the mapper writes column values
            // straight into this instance's private fields and skips the change-tracking setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // Each field is paired with its Columns entry; a new column needs a line here as
                // well as a ColumnDefinition and a Columns field, or it is never read or written.
                objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref this._foldertypenum, Columns.FOLDERTYPENUM);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._keytypesetflags, Columns.KEYTYPESETFLAGS);
                objectMapper.MapColumn(ref this._dynfoldflags, Columns.DYNFOLDFLAGS);
                objectMapper.MapColumn(ref this._keysetnum, Columns.KEYSETNUM);
                // Text column limited to 250 characters by its ColumnDefinition.
                objectMapper.MapColumn(ref this._keyvaluechar, Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._templatenum, Columns.TEMPLATENUM);
            });
        }

        /// <summary>
        /// Sets the key for the insert of dynfoldtmplxkey.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Gets a value indicating this type of data object uses a non standard key generation arrangement.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #endregion

        /// <summary>
        /// Runs from the static initializer of _tableDef, which must come before the Columns class
        /// is used, because every Columns field reads _tableDef.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The first three columns (keytypenum, seqnum, foldertypenum) are all flagged primary,
            // giving a composite key. Every MaxNumKey is 0, so this table has no generated key,
            // which matches the empty SetMaxnumKey.
            ColumnDefinition[] cols = new ColumnDefinition[] 
            { 
                new ColumnDefinition("keytypenum", DataType.INTEGER) { Property = "_keytypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("seqnum", DataType.INTEGER) { Property = "_seqnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("foldertypenum", DataType.INTEGER) { Property = "_foldertypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("itemtypenum", DataType.INTEGER) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keytypesetflags", DataType.INTEGER) { Property = "_keytypesetflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("dynfoldflags", DataType.INTEGER) { Property = "_dynfoldflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keysetnum", DataType.INTEGER) { Property = "_keysetnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keyvaluechar", DataType.TEXT, 250) { Property = "_keyvaluechar", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("flags", DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("templatenum", DataType.INTEGER) { Property = "_templatenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // The index lists foldertypenum, seqnum and dynfoldflags by array position (cols[2],
            // cols[1], cols[5]), so reordering the cols array silently changes which columns are
            // indexed. It is not flagged unique.
            IndexDefinition[] indices = new IndexDefinition[] 
            { 
                new IndexDefinition("dynfoldtmplxkey1", new ColumnDefinition[] { cols[2], cols[1], cols[5] }, DbSpace.DRANEREL) };
            // The table name passed here is a literal, separate from TableName, and both must stay
            // equal to the class name for the two to agree.
            return new TableDefinition("dynfoldtmplxkey", cols, indices, DbSpace.DRANEREL, typeof(dynfoldtmplxkey), "dranerel");
        }

        #region Database Columns

        /// <summary>
        /// The dynfoldtmplxkey columns that can be used in queries.
        /// </summary>
        /// <remarks>
        /// These column references should be used in place of string references to column names (ex. "column_name").
        /// </remarks>
        public static class Columns
        {
            /// <summary>
            /// The keytypenum of the dynfoldtmplxkey; used in queries.
            /// </summary>
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            /// <summary>
            /// The seqnum of the dynfoldtmplxkey; used in queries.
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// The foldertypenum of the dynfoldtmplxkey; used in queries.
            /// </summary>
            public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
            /// <summary>
            /// The itemtypenum of the dynfoldtmplxkey; used in queries.
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            /// <summary>
            /// The keytypesetflags of the dynfoldtmplxkey; used in queries.
            /// </summary>
            public static readonly IntegerColumn KEYTYPESETFLAGS = DatabaseColumn.Create<IntegerColumn>("keytypesetflags", _tableDef);
            /// <summary>
            /// The dynfoldflags of the dynfoldtmplxkey; used in queries.
            /// </summary>
            public static readonly IntegerColumn DYNFOLDFLAGS = DatabaseColumn.Create<IntegerColumn>("dynfoldflags", _tableDef);
            /// <summary>
            /// The keysetnum of the dynfoldtmplxkey; used in queries.
            /// </summary>
            public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>("keysetnum", _tableDef);
            /// <summary>
            /// The keyvaluechar of the dynfoldtmplxkey; used in queries.
            /// </summary>
            public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>("keyvaluechar", _tableDef);
            /// <summary>
            /// The flags of the dynfoldtmplxkey; used in queries.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// The templatenum of the dynfoldtmplxkey; used in queries.
            /// </summary>
            public static readonly IntegerColumn TEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("templatenum", _tableDef);

            /// <summary>
            /// All columns of the dynfoldtmplxkey; used in queries.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(KEYTYPENUM, SEQNUM, FOLDERTYPENUM, ITEMTYPENUM, KEYTYPESETFLAGS, DYNFOLDFLAGS, KEYSETNUM, KEYVALUECHAR, FLAGS, TEMPLATENUM);
        }

        /// <summary>
        /// dynfoldtmplxkey column names.
        /// </summary>
        /// <remarks>
        /// These should be used when a <see cref="DatabaseColumn">column</see> cannot be, such as in Query.From.
        /// </remarks>
        public static class ColumnNames
        {
            /// <summary>
            /// Column name for the keytypenum of the dynfoldtmplxkey.
            /// </summary>
            public const string KEYTYPENUM = "keytypenum";
            /// <summary>
            /// Column name for the seqnum of the dynfoldtmplxkey.
            /// </summary>
            public const string SEQNUM = "seqnum";
            /// <summary>
            /// Column name for the foldertypenum of the dynfoldtmplxkey.
            /// </summary>
            public const string FOLDERTYPENUM = "foldertypenum";
            /// <summary>
            /// Column name for the itemtypenum of the dynfoldtmplxkey.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";
            /// <summary>
            /// Column name for the keytypesetflags of the dynfoldtmplxkey.
            /// </summary>
            public const string KEYTYPESETFLAGS = "keytypesetflags";
            /// <summary>
            /// Column name for the dynfoldflags of the dynfoldtmplxkey.
            /// </summary>
            public const string DYNFOLDFLAGS = "dynfoldflags";
            /// <summary>
            /// Column name for the keysetnum of the dynfoldtmplxkey.
            /// </summary>
            public const string KEYSETNUM = "keysetnum";
            /// <summary>
            /// Column name for the keyvaluechar of the dynfoldtmplxkey.
            /// </summary>
            public const string KEYVALUECHAR = "keyvaluechar";
            /// <summary>
            /// Column name for the flags of the dynfoldtmplxkey.
            /// </summary>
            public const string FLAGS = "flags";
            /// <summary>
            /// Column name for the templatenum of the dynfoldtmplxkey.
            /// </summary>
            public const string TEMPLATENUM = "templatenum";
        }

        #endregion
    }
}
