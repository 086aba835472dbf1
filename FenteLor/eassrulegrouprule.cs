using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// A eassrulegrouprule object.
    /// </summary>
    [Serializable]
    public sealed class eassrulegrouprule : DataObject
    {
        #region Private Fields

        /// <summary>
        /// Primary key; SetMaxnumKey generates it when it is still 0 before insert.
        /// </summary>
        private long _ssrulenum;
        /// <summary>
        /// Holds the owning rule group's number; it is indexed but not declared as a key, so
        /// nothing shown here checks that the group exists.
        /// </summary>
        private long _ssrulegroupnum;
        private long _ssrulefieldnum;
        private long _ssrulecompop;
        private long _ssruleoperator;
        private long _ssruleflags;
        private long _seqnum;
        /// <summary>
        /// Starts at the shared default string, so an unmapped record returns that default instead
        /// of null.
        /// </summary>
        private string _ssrulecompare = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Filled lazily by TableName.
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
        public eassrulegrouprule()
            : base()
        {
        }

        /// <summary>
        /// Gets the <see cref="Meldanix.Data.TableDefinition" /> associated with the eassrulegrouprule object.
        /// </summary>
        /// <returns>The <see cref="Meldanix.Data.TableDefinition" /> associated with the database table represented by the eassrulegrouprule object.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // One static definition shared by all instances.
            return _tableDef;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The ssrulenum of the eassrulegrouprule.
        /// </summary>
        public long ssrulenum
        {
            get
            {
                return this._ssrulenum;
            }
            set
            {
                // The column-name argument must match initTableDef so that change tracking names
                // the right column.
                base.setFieldIfDifferent(ref this._ssrulenum, value, "ssrulenum");
            }
        }

        /// <summary>
        /// The ssrulegroupnum of the eassrulegrouprule.
        /// </summary>
        public long ssrulegroupnum
        {
            get
            {
                return this._ssrulegroupnum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._ssrulegroupnum, value, "ssrulegroupnum");
            }
        }

        /// <summary>
        /// The ssrulefieldnum of the eassrulegrouprule.
        /// </summary>
        public long ssrulefieldnum
        {
            get
            {
                return this._ssrulefieldnum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._ssrulefieldnum, value, "ssrulefieldnum");
            }
        }

        /// <summary>
        /// The ssrulecompop of the eassrulegrouprule.
        /// </summary>
        public long ssrulecompop
        {
            get
            {
                return this._ssrulecompop;
            }
            set
            {
                base.setFieldIfDifferent(ref this._ssrulecompop, value, "ssrulecompop");
            }
        }

        /// <summary>
        /// The ssruleoperator of the eassrulegrouprule.
        /// </summary>
        public long ssruleoperator
        {
            get
            {
                return this._ssruleoperator;
            }
            set
            {
                base.setFieldIfDifferent(ref this._ssruleoperator, value, "ssruleoperator");
            }
        }

        /// <summary>
        /// The ssruleflags of the eassrulegrouprule.
        /// </summary>
        public long ssruleflags
        {
            get
            {
                return this._ssruleflags;
            }
            set
            {
                base.setFieldIfDifferent(ref this._ssruleflags, value, "ssruleflags");
            }
        }

        /// <summary>
        /// The seqnum of the eassrulegrouprule.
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
        /// The ssrulecompare of the eassrulegrouprule.
        /// <para>
        /// Note: An empty value and a NULL value are treated the same. An empty string is returned when the stored value is NULL or blank.
        /// </para>
        /// </summary>
        public string ssrulecompare
        {
            get
            {
                return this._ssrulecompare;
            }
            set
            {
                base.setFieldIfDifferent(ref this._ssrulecompare, value, "ssrulecompare");
            }
        }

        /// <summary>
        /// The name of the database table represented by the eassrulegrouprule object.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(eassrulegrouprule).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes eassrulegrouprule's columns with the provided builder.
        /// </summary>
        /// <param name="builder">A <see cref="DatabaseColumnBuilder" /> for use in initializing the eassrulegrouprule object to the proper state based on a database column mapping.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Loading binds fields by reference and bypasses the setters, so mapped values are not
            // recorded as changes.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._ssrulenum, Columns.SSRULENUM);
                objectMapper.MapColumn(ref this._ssrulegroupnum, Columns.SSRULEGROUPNUM);
                objectMapper.MapColumn(ref this._ssrulefieldnum, Columns.SSRULEFIELDNUM);
                objectMapper.MapColumn(ref this._ssrulecompop, Columns.SSRULECOMPOP);
                objectMapper.MapColumn(ref this._ssruleoperator, Columns.SSRULEOPERATOR);
                objectMapper.MapColumn(ref this._ssruleflags, Columns.SSRULEFLAGS);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                // Text column limited to 250 characters by its ColumnDefinition.
                objectMapper.MapColumn(ref this._ssrulecompare, Columns.SSRULECOMPARE);
            });
        }

        /// <summary>
        /// Sets the key for the insert of eassrulegrouprule.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // set maxkey key fields

            if (ssrulenum == 0)
            {
                // Runs only while ssrulenum is 0, treating 0 as "unassigned"; a preset nonzero
                // number is never replaced. It uses the SSRule sequence, not the group sequence,
                // so rule and group numbers are drawn independently.
                // Setting through the property marks the key as changed so it is written on
                // insert.
                ssrulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SSRule);
            }
        }

        /// <summary>
        /// Gets a value indicating this type of data object uses a non standard key generation arrangement.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #endregion

        /// <summary>
        /// Runs during static initialization of _tableDef, ahead of any use of the Columns fields,
        /// which depend on it.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] cols = new ColumnDefinition[] 
            { 
                new ColumnDefinition("ssrulenum", DataType.INTEGER) { Property = "_ssrulenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 150 },
                new ColumnDefinition("ssrulegroupnum", DataType.INTEGER) { Property = "_ssrulegroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("ssrulefieldnum", DataType.INTEGER) { Property = "_ssrulefieldnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("ssrulecompop", DataType.INTEGER) { Property = "_ssrulecompop", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("ssruleoperator", DataType.INTEGER) { Property = "_ssruleoperator", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("ssruleflags", DataType.INTEGER) { Property = "_ssruleflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("seqnum", DataType.INTEGER) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("ssrulecompare", DataType.TEXT, 250) { Property = "_ssrulecompare", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // Non-unique index on ssrulegroupnum, chosen by array position cols[1], so many rules
            // can share one group number; reordering cols changes which column is indexed.
            IndexDefinition[] indices = new IndexDefinition[] 
            { 
                new IndexDefinition("eassrulegrouprule1", new ColumnDefinition[] { cols[1] }, DbSpace.DRANEREL) };
            // Literal table name, kept separate from the TableName property.
            return new TableDefinition("eassrulegrouprule", cols, indices, DbSpace.DRANEREL, typeof(eassrulegrouprule), "dranerel");
        }

        #region Database Columns

        /// <summary>
        /// The eassrulegrouprule columns that can be used in queries.
        /// </summary>
        /// <remarks>
        /// These column references should be used in place of string references to column names (ex. "column_name").
        /// </remarks>
        public static class Columns
        {
            /// <summary>
            /// The ssrulenum of the eassrulegrouprule; used in queries.
            /// </summary>
            public static readonly IntegerColumn SSRULENUM = DatabaseColumn.Create<IntegerColumn>("ssrulenum", _tableDef);
            /// <summary>
            /// The ssrulegroupnum of the eassrulegrouprule; used in queries.
            /// </summary>
            public static readonly IntegerColumn SSRULEGROUPNUM = DatabaseColumn.Create<IntegerColumn>("ssrulegroupnum", _tableDef);
            /// <summary>
            /// The ssrulefieldnum of the eassrulegrouprule; used in queries.
            /// </summary>
            public static readonly IntegerColumn SSRULEFIELDNUM = DatabaseColumn.Create<IntegerColumn>("ssrulefieldnum", _tableDef);
            /// <summary>
            /// The ssrulecompop of the eassrulegrouprule; used in queries.
            /// </summary>
            public static readonly IntegerColumn SSRULECOMPOP = DatabaseColumn.Create<IntegerColumn>("ssrulecompop", _tableDef);
            /// <summary>
            /// The ssruleoperator of the eassrulegrouprule; used in queries.
            /// </summary>
            public static readonly IntegerColumn SSRULEOPERATOR = DatabaseColumn.Create<IntegerColumn>("ssruleoperator", _tableDef);
            /// <summary>
            /// The ssruleflags of the eassrulegrouprule; used in queries.
            /// </summary>
            public static readonly IntegerColumn SSRULEFLAGS = DatabaseColumn.Create<IntegerColumn>("ssruleflags", _tableDef);
            /// <summary>
            /// The seqnum of the eassrulegrouprule; used in queries.
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// The ssrulecompare of the eassrulegrouprule; used in queries.
            /// </summary>
            public static readonly CharColumn SSRULECOMPARE = DatabaseColumn.Create<CharColumn>("ssrulecompare", _tableDef);

            /// <summary>
            /// All columns of the eassrulegrouprule; used in queries.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(SSRULENUM, SSRULEGROUPNUM, SSRULEFIELDNUM, SSRULECOMPOP, SSRULEOPERATOR, SSRULEFLAGS, SEQNUM, SSRULECOMPARE);
        }

        /// <summary>
        /// eassrulegrouprule column names.
        /// </summary>
        /// <remarks>
        /// These should be used when a <see cref="DatabaseColumn">column</see> cannot be, such as in Query.From.
        /// </remarks>
        public static class ColumnNames
        {
            /// <summary>
            /// Column name for the ssrulenum of the eassrulegrouprule.
            /// </summary>
            public const string SSRULENUM = "ssrulenum";
            /// <summary>
            /// Column name for the ssrulegroupnum of the eassrulegrouprule.
            /// </summary>
            public const string SSRULEGROUPNUM = "ssrulegroupnum";
            /// <summary>
            /// Column name for the ssrulefieldnum of the eassrulegrouprule.
            /// </summary>
            public const string SSRULEFIELDNUM = "ssrulefieldnum";
            /// <summary>
            /// Column name for the ssrulecompop of the eassrulegrouprule.
            /// </summary>
            public const string SSRULECOMPOP = "ssrulecompop";
            /// <summary>
            /// Column name for the ssruleoperator of the eassrulegrouprule.
            /// </summary>
            public const string SSRULEOPERATOR = "ssruleoperator";
            /// <summary>
            /// Column name for the ssruleflags of the eassrulegrouprule.
            /// </summary>
            public const string SSRULEFLAGS = "ssruleflags";
            /// <summary>
            /// Column name for the seqnum of the eassrulegrouprule.
            /// </summary>
            public const string SEQNUM = "seqnum";
            /// <summary>
            /// Column name for the ssrulecompare of the eassrulegrouprule.
            /// </summary>
            public const string SSRULECOMPARE = "ssrulecompare";
        }

        #endregion
    }
}
