using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// A eassrulegroup object.
    /// </summary>
    [Serializable]
    public sealed class eassrulegroup : DataObject
    {
        #region Private Fields

        /// <summary>
        /// The single primary key column; SetMaxnumKey fills it from the key generator when it is
        /// still 0 at insert time.
        /// </summary>
        private long _ssrulegroupnum;
        /// <summary>
        /// Starts at the shared default string, so an unmapped record returns that default rather
        /// than null.
        /// </summary>
        private string _ssrulegroupname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _ssrulegroupflags;
        private long _messageitnum;
        private long _attachitemtypenum;
        private long _messagesaveformat;
        private long _messageflags;
        private long _seqnum;
        /// <summary>
        /// Cached by TableName on first read.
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
        public eassrulegroup()
            : base()
        {
        }

        /// <summary>
        /// Gets the <see cref="Meldanix.Data.TableDefinition" /> associated with the eassrulegroup object.
        /// </summary>
        /// <returns>The <see cref="Meldanix.Data.TableDefinition" /> associated with the database table represented by the eassrulegroup object.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Shared static definition; built once for the type.
            return _tableDef;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The ssrulegroupnum of the eassrulegroup.
        /// </summary>
        public long ssrulegroupnum
        {
            get
            {
                return this._ssrulegroupnum;
            }
            set
            {
                // The column-name argument is what the base class records as changed, so it must
                // match the name used in initTableDef.
                base.setFieldIfDifferent(ref this._ssrulegroupnum, value, "ssrulegroupnum");
            }
        }

        /// <summary>
        /// The ssrulegroupname of the eassrulegroup.
        /// <para>
        /// Note: An empty value and a NULL value are treated the same. An empty string is returned when the stored value is NULL or blank.
        /// </para>
        /// </summary>
        public string ssrulegroupname
        {
            get
            {
                return this._ssrulegroupname;
            }
            set
            {
                base.setFieldIfDifferent(ref this._ssrulegroupname, value, "ssrulegroupname");
            }
        }

        /// <summary>
        /// The ssrulegroupflags of the eassrulegroup.
        /// </summary>
        public long ssrulegroupflags
        {
            get
            {
                return this._ssrulegroupflags;
            }
            set
            {
                base.setFieldIfDifferent(ref this._ssrulegroupflags, value, "ssrulegroupflags");
            }
        }

        /// <summary>
        /// The messageitnum of the eassrulegroup.
        /// </summary>
        public long messageitnum
        {
            get
            {
                return this._messageitnum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._messageitnum, value, "messageitnum");
            }
        }

        /// <summary>
        /// The attachitemtypenum of the eassrulegroup.
        /// </summary>
        public long attachitemtypenum
        {
            get
            {
                return this._attachitemtypenum;
            }
            set
            {
                base.setFieldIfDifferent(ref this._attachitemtypenum, value, "attachitemtypenum");
            }
        }

        /// <summary>
        /// The messagesaveformat of the eassrulegroup.
        /// </summary>
        public long messagesaveformat
        {
            get
            {
                return this._messagesaveformat;
            }
            set
            {
                base.setFieldIfDifferent(ref this._messagesaveformat, value, "messagesaveformat");
            }
        }

        /// <summary>
        /// The messageflags of the eassrulegroup.
        /// </summary>
        public long messageflags
        {
            get
            {
                return this._messageflags;
            }
            set
            {
                base.setFieldIfDifferent(ref this._messageflags, value, "messageflags");
            }
        }

        /// <summary>
        /// The seqnum of the eassrulegroup.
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
        /// The name of the database table represented by the eassrulegroup object.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(eassrulegroup).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Initializes eassrulegroup's columns with the provided builder.
        /// </summary>
        /// <param name="builder">A <see cref="DatabaseColumnBuilder" /> for use in initializing the eassrulegroup object to the proper state based on a database column mapping.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Writes column values directly into the private fields through ref, so loading a row
            // does not pass through the change-tracking setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._ssrulegroupnum, Columns.SSRULEGROUPNUM);
                objectMapper.MapColumn(ref this._ssrulegroupname, Columns.SSRULEGROUPNAME);
                objectMapper.MapColumn(ref this._ssrulegroupflags, Columns.SSRULEGROUPFLAGS);
                objectMapper.MapColumn(ref this._messageitnum, Columns.MESSAGEITNUM);
                objectMapper.MapColumn(ref this._attachitemtypenum, Columns.ATTACHITEMTYPENUM);
                objectMapper.MapColumn(ref this._messagesaveformat, Columns.MESSAGESAVEFORMAT);
                objectMapper.MapColumn(ref this._messageflags, Columns.MESSAGEFLAGS);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
            });
        }

        /// <summary>
        /// Sets the key for the insert of eassrulegroup.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // set maxkey key fields

            if (ssrulegroupnum == 0)
            {
                // Runs only when ssrulegroupnum is 0, so 0 acts as the "no key yet" marker and a
                // caller-assigned nonzero key is kept. A group can therefore never be stored with
                // key 0 through this path.
                // Assigned through the property, so the new key is recorded as a change and
                // included in the insert.
                ssrulegroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SSRuleGroup);
            }
        }

        /// <summary>
        /// Gets a value indicating this type of data object uses a non standard key generation arrangement.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #endregion

        /// <summary>
        /// Called from the static initializer of _tableDef, which Columns depends on; Columns
        /// fields read _tableDef when they are created.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // MaxNumKey 149 on the primary column ties it to generated keys, alongside the
            // LegacyKeys.SSRuleGroup call in SetMaxnumKey; the other columns use 0 for no
            // generated key.
            ColumnDefinition[] cols = new ColumnDefinition[] 
            { 
                new ColumnDefinition("ssrulegroupnum", DataType.INTEGER) { Property = "_ssrulegroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 149 },
                new ColumnDefinition("ssrulegroupname", DataType.TEXT, 250) { Property = "_ssrulegroupname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("ssrulegroupflags", DataType.INTEGER) { Property = "_ssrulegroupflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("messageitnum", DataType.INTEGER) { Property = "_messageitnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("attachitemtypenum", DataType.INTEGER) { Property = "_attachitemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("messagesaveformat", DataType.INTEGER) { Property = "_messagesaveformat", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("messageflags", DataType.INTEGER) { Property = "_messageflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("seqnum", DataType.INTEGER) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            // Unique index on cols[0], the primary key, by array position; moving ssrulegroupnum
            // out of the first slot would point the index at another column.
            IndexDefinition[] indices = new IndexDefinition[] 
            { 
                new IndexDefinition("eassrulegroup1", new ColumnDefinition[] { cols[0] }, DbSpace.DRANEREL) { IsUnique = true } };
            // Literal table name kept apart from TableName; both currently equal the class name.
            return new TableDefinition("eassrulegroup", cols, indices, DbSpace.DRANEREL, typeof(eassrulegroup), "dranerel");
        }

        #region Database Columns

        /// <summary>
        /// The eassrulegroup columns that can be used in queries.
        /// </summary>
        /// <remarks>
        /// These column references should be used in place of string references to column names (ex. "column_name").
        /// </remarks>
        public static class Columns
        {
            /// <summary>
            /// The ssrulegroupnum of the eassrulegroup; used in queries.
            /// </summary>
            public static readonly IntegerColumn SSRULEGROUPNUM = DatabaseColumn.Create<IntegerColumn>("ssrulegroupnum", _tableDef);
            /// <summary>
            /// The ssrulegroupname of the eassrulegroup; used in queries.
            /// </summary>
            public static readonly CharColumn SSRULEGROUPNAME = DatabaseColumn.Create<CharColumn>("ssrulegroupname", _tableDef);
            /// <summary>
            /// The ssrulegroupflags of the eassrulegroup; used in queries.
            /// </summary>
            public static readonly IntegerColumn SSRULEGROUPFLAGS = DatabaseColumn.Create<IntegerColumn>("ssrulegroupflags", _tableDef);
            /// <summary>
            /// The messageitnum of the eassrulegroup; used in queries.
            /// </summary>
            public static readonly IntegerColumn MESSAGEITNUM = DatabaseColumn.Create<IntegerColumn>("messageitnum", _tableDef);
            /// <summary>
            /// The attachitemtypenum of the eassrulegroup; used in queries.
            /// </summary>
            public static readonly IntegerColumn ATTACHITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("attachitemtypenum", _tableDef);
            /// <summary>
            /// The messagesaveformat of the eassrulegroup; used in queries.
            /// </summary>
            public static readonly IntegerColumn MESSAGESAVEFORMAT = DatabaseColumn.Create<IntegerColumn>("messagesaveformat", _tableDef);
            /// <summary>
            /// The messageflags of the eassrulegroup; used in queries.
            /// </summary>
            public static readonly IntegerColumn MESSAGEFLAGS = DatabaseColumn.Create<IntegerColumn>("messageflags", _tableDef);
            /// <summary>
            /// The seqnum of the eassrulegroup; used in queries.
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

            /// <summary>
            /// All columns of the eassrulegroup; used in queries.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(SSRULEGROUPNUM, SSRULEGROUPNAME, SSRULEGROUPFLAGS, MESSAGEITNUM, ATTACHITEMTYPENUM, MESSAGESAVEFORMAT, MESSAGEFLAGS, SEQNUM);
        }

        /// <summary>
        /// eassrulegroup column names.
        /// </summary>
        /// <remarks>
        /// These should be used when a <see cref="DatabaseColumn">column</see> cannot be, such as in Query.From.
        /// </remarks>
        public static class ColumnNames
        {
            /// <summary>
            /// Column name for the ssrulegroupnum of the eassrulegroup.
            /// </summary>
            public const string SSRULEGROUPNUM = "ssrulegroupnum";
            /// <summary>
            /// Column name for the ssrulegroupname of the eassrulegroup.
            /// </summary>
            public const string SSRULEGROUPNAME = "ssrulegroupname";
            /// <summary>
            /// Column name for the ssrulegroupflags of the eassrulegroup.
            /// </summary>
            public const string SSRULEGROUPFLAGS = "ssrulegroupflags";
            /// <summary>
            /// Column name for the messageitnum of the eassrulegroup.
            /// </summary>
            public const string MESSAGEITNUM = "messageitnum";
            /// <summary>
            /// Column name for the attachitemtypenum of the eassrulegroup.
            /// </summary>
            public const string ATTACHITEMTYPENUM = "attachitemtypenum";
            /// <summary>
            /// Column name for the messagesaveformat of the eassrulegroup.
            /// </summary>
            public const string MESSAGESAVEFORMAT = "messagesaveformat";
            /// <summary>
            /// Column name for the messageflags of the eassrulegroup.
            /// </summary>
            public const string MESSAGEFLAGS = "messageflags";
            /// <summary>
            /// Column name for the seqnum of the eassrulegroup.
            /// </summary>
            public const string SEQNUM = "seqnum";
        }

        #endregion
    }
}
