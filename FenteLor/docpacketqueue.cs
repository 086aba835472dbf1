#pragma warning disable 108

using System;
using Meldanix.Data;

namespace FenteLor {
    // ==================================================================
    /// <summary>
    /// <para>Database object class for the docpacketqueue table in the DRANEREL schema.</para>
    /// <code>
    /// CREATE TABLE dranerel.docpacketqueue
    ///  (docpacketjobnum                int                 NOT NULL,
    ///   usernum                        int                     NULL,
    ///   docpackettmplnum               int                 NOT NULL,
    ///   primaryitemnum                 int                 NOT NULL,
    ///   archiveitemtypenum             int                 NOT NULL,
    ///   documentdate                   datetime            NOT NULL,
    ///   status                         int                     NULL,
    ///   packetitemnum                  int                     NULL,
    ///   flags                          int                 NOT NULL)
    /// </code>
    /// <para><u>Constraints:</u></para>
    /// <code>
    /// CREATE UNIQUE INDEX docpacketqueue1 ON docpacketqueue (
    ///   docpacketjobnum);
    ///
    /// CREATE INDEX docpacketqueue2 ON docpacketqueue (
    ///   status);
    /// </code>
    /// </summary>
    // ==================================================================
    [System.Serializable()]
    public sealed class docpacketqueue : DataObject {

        #region Table definition
		// ==================================================================
        /// <summary>
        /// Override for DataObject.GetTableDefinition.
        /// </summary>
		// ==================================================================
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance returns the same shared definition, built once when the type is
			// initialized.
			return _tableDef;
		}

        // ==================================================================
        /// <summary>
        /// Builds the column and index definitions for this table.
        /// </summary>
        // ==================================================================
        internal static TableDefinition initTableDef()
        {
            // The order of this array matters. The index definitions below pick columns by
            // position, and Columns.All lists the same columns in the same order. docpacketjobnum
            // is the only primary column and the only one with a nonzero MaxNumKey, which ties it
            // to the key drawn in SetMaxnumKey.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("docpacketjobnum", DataType.Integer) { Property = "_docpacketjobnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1350 },
                new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("docpackettmplnum", DataType.Integer) { Property = "_docpackettmplnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("primaryitemnum", DataType.Integer) { Property = "_primaryitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("archiveitemtypenum", DataType.Integer) { Property = "_archiveitemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("documentdate", DataType.DateTime) { Property = "_documentdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("status", DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("packetitemnum", DataType.Integer) { Property = "_packetitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // Indexes refer to columns by array position, so columns[0] is docpacketjobnum and
            // columns[6] is status. If a column is inserted or moved above, these positions must
            // change too, or the index would cover the wrong column. Only the job number index is
            // unique, so two queue rows may share a status but never a job number.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition("docpacketqueue1", new ColumnDefinition[] { columns[0] }, DbSpace.Tables) { IsUnique = true },
                new IndexDefinition("docpacketqueue2", new ColumnDefinition[] { columns[6] }, DbSpace.Tables)
            };

            // The table definition is built once per type and shared by every instance. The
            // Columns class below reads _tableDef, so this method must not touch Columns or any
            // column constant. Doing so would re-enter type initialization and see _tableDef still
            // null.
            return new TableDefinition("docpacketqueue", columns, indexes, DbSpace.Tables, typeof(docpacketqueue), "dranerel");
        }
		#endregion

        #region Properties

        // ============================================================
        /// <summary>
        /// <para>Property for docpacketjobnum column in schema.</para>
        /// <code>int NOT NULL</code>
        /// </summary>
        // ============================================================
        public long docpacketjobnum {
            get {
                return _docpacketjobnum;
            }
            set {
                // The property is long, but the column is int NOT NULL, so stored values must fit
                // in 32 bits. The name passed here must match the column name in the table
                // definition.
                base.setFieldIfDifferent<long>(ref _docpacketjobnum, value, "docpacketjobnum");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>Property for usernum column in schema.</para>
        /// <code>int</code>
        /// </summary>
        // ============================================================
        public long usernum {
            get {
                return _usernum;
            }
            set {
                // The column allows NULL, but the field is a plain long, so a row without a user
                // reads as whatever the mapper assigns and not as a distinct null.
                base.setFieldIfDifferent<long>(ref _usernum, value, "usernum");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>Property for docpackettmplnum column in schema.</para>
        /// <code>int NOT NULL</code>
        /// </summary>
        // ============================================================
        public long docpackettmplnum {
            get {
                return _docpackettmplnum;
            }
            set {
                base.setFieldIfDifferent<long>(ref _docpackettmplnum, value, "docpackettmplnum");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>Property for primaryitemnum column in schema.</para>
        /// <code>int NOT NULL</code>
        /// </summary>
        // ============================================================
        public long primaryitemnum {
            get {
                return _primaryitemnum;
            }
            set {
                base.setFieldIfDifferent<long>(ref _primaryitemnum, value, "primaryitemnum");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>Property for archiveitemtypenum column in schema.</para>
        /// <code>int NOT NULL</code>
        /// </summary>
        // ============================================================
        public long archiveitemtypenum {
            get {
                return _archiveitemtypenum;
            }
            set {
                base.setFieldIfDifferent<long>(ref _archiveitemtypenum, value, "archiveitemtypenum");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>Property for documentdate column in schema.</para>
        /// <code>datetime NOT NULL</code>
        /// </summary>
        // ============================================================
        public System.DateTime documentdate {
            get {
                return _documentdate;
            }
            set {
                // The column is NOT NULL. A new instance therefore starts from the shared default
                // date and not from DateTime.MinValue.
                base.setFieldIfDifferent<System.DateTime>(ref _documentdate, value, "documentdate");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>Property for status column in schema.</para>
        /// <code>int</code>
        /// </summary>
        // ============================================================
        public long status {
            get {
                return _status;
            }
            set {
                // status is the column indexed by docpacketqueue2, so queries that select jobs by
                // status depend on it.
                base.setFieldIfDifferent<long>(ref _status, value, "status");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>Property for packetitemnum column in schema.</para>
        /// <code>int</code>
        /// </summary>
        // ============================================================
        public long packetitemnum {
            get {
                return _packetitemnum;
            }
            set {
                // The column allows NULL, but the long field cannot hold null.
                base.setFieldIfDifferent<long>(ref _packetitemnum, value, "packetitemnum");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>Property for flags column in schema.</para>
        /// <code>int NOT NULL</code>
        /// </summary>
        // ============================================================
        public long flags {
            get {
                return _flags;
            }
            set {
                // The column is NOT NULL. An unset value is stored as zero.
                base.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>The actual table name that maps to this class.</para>
        /// </summary>
        // ============================================================
        public static string TableName {
            get {
                // The name is taken from the class name, so renaming the class would change the
                // table name returned here. Concurrent first calls may both assign, but they store
                // the same string.
                if (_tableName == null) {
                    _tableName = typeof(docpacketqueue).Name;
                }

                return _tableName;
            }
        }
        #endregion

        #region Private fields

        private long _docpacketjobnum;
        private long _usernum;
        private long _docpackettmplnum;
        private long _primaryitemnum;
        private long _archiveitemtypenum;
        /// <summary>
        /// The non-null default keeps the NOT NULL documentdate column from being written empty for
        /// a new job.
        /// </summary>
        private DateTime _documentdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _status;
        private long _packetitemnum;
        private long _flags;
        private static string _tableName;

        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion

        #region Column Mapping
        // ==================================================================
        /// <summary>
        /// <para>Override for DataObject.InitializeColumns.</para>
        /// </summary>
        // ==================================================================
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Every field must be mapped to the column of matching type and name. A field left out
			// here would not be read from or written to the row. Mapping order follows the column
			// definition order.
			builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref this._docpacketjobnum, docpacketqueue.Columns.DOCPACKETJOBNUM);
                objectMapper.MapColumn(ref this._usernum, docpacketqueue.Columns.USERNUM);
                objectMapper.MapColumn(ref this._docpackettmplnum, docpacketqueue.Columns.DOCPACKETTMPLNUM);
                objectMapper.MapColumn(ref this._primaryitemnum, docpacketqueue.Columns.PRIMARYITEMNUM);
                objectMapper.MapColumn(ref this._archiveitemtypenum, docpacketqueue.Columns.ARCHIVEITEMTYPENUM);
                objectMapper.MapColumn(ref this._documentdate, docpacketqueue.Columns.DOCUMENTDATE);
                objectMapper.MapColumn(ref this._status, docpacketqueue.Columns.STATUS);
                objectMapper.MapColumn(ref this._packetitemnum, docpacketqueue.Columns.PACKETITEMNUM);
                objectMapper.MapColumn(ref this._flags, docpacketqueue.Columns.FLAGS);
            });
        }
        #endregion

        #region Key generation
        // ==================================================================
        /// <summary>
        /// <para>Assigns a new docpacketjobnum when none has been set yet.</para>
        /// </summary>
        // ==================================================================
        public override void SetMaxnumKey(string dataSourceName) {
            // Zero means no job number has been assigned yet, because a new instance starts with
            // _docpacketjobnum at the default of zero. A job number set by the caller is kept, so
            // calling this twice draws at most one key. A row loaded with a real job number is
            // never renumbered. Child rows in docpacketqueueitems and docpacketqueuekeywords have
            // no key of their own. They carry this number, so it must be drawn before their
            // docpacketjobnum is filled in.
            if (docpacketjobnum == 0L) {
                // The new key comes from the legacy key counter for the named data source. It is
                // written through the property so the change is recorded like any other field
                // change.
                docpacketjobnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocPacketJobNum);
            }
        }

        // ==================================================================
        /// <summary>
        /// <para>This table uses the standard key generation.</para>
        /// </summary>
        // ==================================================================
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        #endregion

        #region Column Definitions
        // ==================================================================
        /// <summary>
        /// <para>Contains the generated table definition in the form of database columns.</para>
        /// </summary>
        // ==================================================================
        public static class Columns {
            /// <summary>
            /// <para>docpacketjobnum property is mapped to column named docpacketjobnum.</para>
            /// </summary>
            public static readonly IntegerColumn DOCPACKETJOBNUM = DatabaseColumn.Create<IntegerColumn>("docpacketjobnum", _tableDef);

            /// <summary>
            /// <para>usernum property is mapped to column named usernum.</para>
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);

            /// <summary>
            /// <para>docpackettmplnum property is mapped to column named docpackettmplnum.</para>
            /// </summary>
            public static readonly IntegerColumn DOCPACKETTMPLNUM = DatabaseColumn.Create<IntegerColumn>("docpackettmplnum", _tableDef);

            /// <summary>
            /// <para>primaryitemnum property is mapped to column named primaryitemnum.</para>
            /// </summary>
            public static readonly IntegerColumn PRIMARYITEMNUM = DatabaseColumn.Create<IntegerColumn>("primaryitemnum", _tableDef);

            /// <summary>
            /// <para>archiveitemtypenum property is mapped to column named archiveitemtypenum.</para>
            /// </summary>
            public static readonly IntegerColumn ARCHIVEITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("archiveitemtypenum", _tableDef);

            /// <summary>
            /// <para>documentdate property is mapped to column named documentdate.</para>
            /// </summary>
            public static readonly DateTimeColumn DOCUMENTDATE = DatabaseColumn.Create<DateTimeColumn>("documentdate", _tableDef);

            /// <summary>
            /// <para>status property is mapped to column named status.</para>
            /// </summary>
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);

            /// <summary>
            /// <para>packetitemnum property is mapped to column named packetitemnum.</para>
            /// </summary>
            public static readonly IntegerColumn PACKETITEMNUM = DatabaseColumn.Create<IntegerColumn>("packetitemnum", _tableDef);

            /// <summary>
            /// <para>flags property is mapped to column named flags.</para>
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

        	/// <summary>
        	/// Retrieve all columns in order.
        	/// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DOCPACKETJOBNUM, USERNUM, DOCPACKETTMPLNUM, PRIMARYITEMNUM, ARCHIVEITEMTYPENUM, DOCUMENTDATE, STATUS, PACKETITEMNUM, FLAGS });
        }

        // ==================================================================
        /// <summary>
        /// <para>Contains the generated table definition. This is meant to be used
        /// with writing raw sql.</para>
        /// </summary>
        // ==================================================================
        public static class ColumnNames {
            /// <summary>
            /// <para>docpacketjobnum property is mapped to column named docpacketjobnum.</para>
            /// </summary>
            public const string DOCPACKETJOBNUM = "docpacketjobnum";
            
            /// <summary>
            /// <para>usernum property is mapped to column named usernum.</para>
            /// </summary>
            public const string USERNUM = "usernum";
            
            /// <summary>
            /// <para>docpackettmplnum property is mapped to column named docpackettmplnum.</para>
            /// </summary>
            public const string DOCPACKETTMPLNUM = "docpackettmplnum";
            
            /// <summary>
            /// <para>primaryitemnum property is mapped to column named primaryitemnum.</para>
            /// </summary>
            public const string PRIMARYITEMNUM = "primaryitemnum";
            
            /// <summary>
            /// <para>archiveitemtypenum property is mapped to column named archiveitemtypenum.</para>
            /// </summary>
            public const string ARCHIVEITEMTYPENUM = "archiveitemtypenum";
            
            /// <summary>
            /// <para>documentdate property is mapped to column named documentdate.</para>
            /// </summary>
            public const string DOCUMENTDATE = "documentdate";
            
            /// <summary>
            /// <para>status property is mapped to column named status.</para>
            /// </summary>
            public const string STATUS = "status";
            
            /// <summary>
            /// <para>packetitemnum property is mapped to column named packetitemnum.</para>
            /// </summary>
            public const string PACKETITEMNUM = "packetitemnum";
            
            /// <summary>
            /// <para>flags property is mapped to column named flags.</para>
            /// </summary>
            public const string FLAGS = "flags";
        }
        #endregion
	                /// <summary>
                    /// <para>Default constructor for docpacketqueue.</para>
                    /// </summary>
	                public docpacketqueue() {
	                }
    }

    // ==================================================================
    /// <summary>
    /// <para>Database object class for the docpacketqueueitems table in the DRANEREL schema.</para>
    /// <code>
    /// CREATE TABLE dranerel.docpacketqueueitems
    ///  (docpacketjobnum                int                 NOT NULL,
    ///   itemnum                        int                 NOT NULL,
    ///   filetypenum                    int                 NOT NULL,
    ///   documentseqnum                 int                 NOT NULL,
    ///   packetseqnum                   int                 NOT NULL,
    ///   flags                          int                 NOT NULL,
    ///   pagerange                      char(255)           NOT NULL)
    /// </code>
    /// <para><u>Constraints:</u></para>
    /// <code>
    /// CREATE INDEX docpacketqueueitems1 ON docpacketqueueitems (
    ///   docpacketjobnum);
    ///
    /// CREATE INDEX docpacketqueueitems2 ON docpacketqueueitems (
    ///   packetseqnum);
    /// </code>
    /// </summary>
    // ==================================================================
    [System.Serializable()]
    public sealed class docpacketqueueitems : DataObject {

        #region Table definition
		// ==================================================================
        /// <summary>
        /// Override for DataObject.GetTableDefinition.
        /// </summary>
		// ==================================================================
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance shares the one definition built at type initialization.
			return _tableDef;
		}

        // ==================================================================
        /// <summary>
        /// Builds the column and index definitions for this table.
        /// </summary>
        // ==================================================================
        internal static TableDefinition initTableDef()
        {
            // The index definitions below select columns[0] for docpacketjobnum and columns[4] for
            // packetseqnum. Moving a column in this array shifts what those indexes cover.
            // pagerange is fixed-width char of length 255, so longer ranges do not fit.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("docpacketjobnum", DataType.Integer) { Property = "_docpacketjobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("filetypenum", DataType.Integer) { Property = "_filetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("documentseqnum", DataType.Integer) { Property = "_documentseqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("packetseqnum", DataType.Integer) { Property = "_packetseqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("pagerange", DataType.Char, 255L) { Property = "_pagerange", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // Neither index is unique. The first finds all items for one job, and the second
            // orders or finds items by packetseqnum.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition("docpacketqueueitems1", new ColumnDefinition[] { columns[0] }, DbSpace.Tables),
                new IndexDefinition("docpacketqueueitems2", new ColumnDefinition[] { columns[4] }, DbSpace.Tables)
            };

            // This table has no primary or unique column, so duplicate rows for one job are
            // allowed by the schema. Rows are tied to their job only through docpacketjobnum.
            return new TableDefinition("docpacketqueueitems", columns, indexes, DbSpace.Tables, typeof(docpacketqueueitems), "dranerel");
        }
		#endregion

        #region Properties

        // ============================================================
        /// <summary>
        /// <para>Property for docpacketjobnum column in schema.</para>
        /// <code>int NOT NULL</code>
        /// </summary>
        // ============================================================
        public long docpacketjobnum {
            get {
                return _docpacketjobnum;
            }
            set {
                // This field holds the parent job's number and must be set from docpacketqueue
                // after that job has drawn its key, because this table never generates one.
                base.setFieldIfDifferent<long>(ref _docpacketjobnum, value, "docpacketjobnum");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>Property for itemnum column in schema.</para>
        /// <code>int NOT NULL</code>
        /// </summary>
        // ============================================================
        public long itemnum {
            get {
                return _itemnum;
            }
            set {
                base.setFieldIfDifferent<long>(ref _itemnum, value, "itemnum");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>Property for filetypenum column in schema.</para>
        /// <code>int NOT NULL</code>
        /// </summary>
        // ============================================================
        public long filetypenum {
            get {
                return _filetypenum;
            }
            set {
                base.setFieldIfDifferent<long>(ref _filetypenum, value, "filetypenum");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>Property for documentseqnum column in schema.</para>
        /// <code>int NOT NULL</code>
        /// </summary>
        // ============================================================
        public long documentseqnum {
            get {
                return _documentseqnum;
            }
            set {
                base.setFieldIfDifferent<long>(ref _documentseqnum, value, "documentseqnum");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>Property for packetseqnum column in schema.</para>
        /// <code>int NOT NULL</code>
        /// </summary>
        // ============================================================
        public long packetseqnum {
            get {
                return _packetseqnum;
            }
            set {
                // The column is int NOT NULL although the property is long, so values must fit in
                // 32 bits.
                base.setFieldIfDifferent<long>(ref _packetseqnum, value, "packetseqnum");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>Property for flags column in schema.</para>
        /// <code>int NOT NULL</code>
        /// </summary>
        // ============================================================
        public long flags {
            get {
                return _flags;
            }
            set {
                base.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>Property for pagerange column in schema.</para>
        /// <code>char(255) NOT NULL</code>
        /// </summary>
        // ============================================================
        public string pagerange {
            get {
                return _pagerange;
            }
            set {
                // The column is char(255) NOT NULL, so a range string longer than 255 characters
                // will not fit.
                base.setFieldIfDifferent<string>(ref _pagerange, value, "pagerange");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>The actual table name that maps to this class.</para>
        /// </summary>
        // ============================================================
        public static string TableName {
            get {
                if (_tableName == null) {
                    // The table name equals the class name, so renaming the class changes the
                    // table this maps to.
                    _tableName = typeof(docpacketqueueitems).Name;
                }

                return _tableName;
            }
        }
        #endregion

        #region Private fields

        private long _docpacketjobnum;
        private long _itemnum;
        private long _filetypenum;
        private long _documentseqnum;
        private long _packetseqnum;
        private long _flags;
        /// <summary>
        /// The non-null default keeps the NOT NULL pagerange column from being written as null on a
        /// new row.
        /// </summary>
        private string _pagerange = Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion

        #region Column Mapping
        // ==================================================================
        /// <summary>
        /// <para>Override for DataObject.InitializeColumns.</para>
        /// </summary>
        // ==================================================================
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Each field must be paired with the column of the same name and matching type. An
			// unmapped field would be neither loaded nor saved.
			builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref this._docpacketjobnum, docpacketqueueitems.Columns.DOCPACKETJOBNUM);
                objectMapper.MapColumn(ref this._itemnum, docpacketqueueitems.Columns.ITEMNUM);
                objectMapper.MapColumn(ref this._filetypenum, docpacketqueueitems.Columns.FILETYPENUM);
                objectMapper.MapColumn(ref this._documentseqnum, docpacketqueueitems.Columns.DOCUMENTSEQNUM);
                objectMapper.MapColumn(ref this._packetseqnum, docpacketqueueitems.Columns.PACKETSEQNUM);
                objectMapper.MapColumn(ref this._flags, docpacketqueueitems.Columns.FLAGS);
                objectMapper.MapColumn(ref this._pagerange, docpacketqueueitems.Columns.PAGERANGE);
            });
        }
        #endregion

        #region Key generation
        // ==================================================================
        /// <summary>
        /// <para>This table has no generated key.</para>
        /// </summary>
        // ==================================================================
        public override void SetMaxnumKey(string dataSourceName) {
        }

        // ==================================================================
        /// <summary>
        /// <para>This table uses the standard key generation.</para>
        /// </summary>
        // ==================================================================
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        #endregion

        #region Column Definitions
        // ==================================================================
        /// <summary>
        /// <para>Contains the generated table definition in the form of database columns.</para>
        /// </summary>
        // ==================================================================
        public static class Columns {
            /// <summary>
            /// <para>docpacketjobnum property is mapped to column named docpacketjobnum.</para>
            /// </summary>
            public static readonly IntegerColumn DOCPACKETJOBNUM = DatabaseColumn.Create<IntegerColumn>("docpacketjobnum", _tableDef);

            /// <summary>
            /// <para>itemnum property is mapped to column named itemnum.</para>
            /// </summary>
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

            /// <summary>
            /// <para>filetypenum property is mapped to column named filetypenum.</para>
            /// </summary>
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);

            /// <summary>
            /// <para>documentseqnum property is mapped to column named documentseqnum.</para>
            /// </summary>
            public static readonly IntegerColumn DOCUMENTSEQNUM = DatabaseColumn.Create<IntegerColumn>("documentseqnum", _tableDef);

            /// <summary>
            /// <para>packetseqnum property is mapped to column named packetseqnum.</para>
            /// </summary>
            public static readonly IntegerColumn PACKETSEQNUM = DatabaseColumn.Create<IntegerColumn>("packetseqnum", _tableDef);

            /// <summary>
            /// <para>flags property is mapped to column named flags.</para>
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// <para>pagerange property is mapped to column named pagerange.</para>
            /// </summary>
            public static readonly CharColumn PAGERANGE = DatabaseColumn.Create<CharColumn>("pagerange", _tableDef);

        	/// <summary>
        	/// Retrieve all columns in order.
        	/// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DOCPACKETJOBNUM, ITEMNUM, FILETYPENUM, DOCUMENTSEQNUM, PACKETSEQNUM, FLAGS, PAGERANGE });
        }

        // ==================================================================
        /// <summary>
        /// <para>Contains the generated table definition. This is meant to be used
        /// with writing raw sql.</para>
        /// </summary>
        // ==================================================================
        public static class ColumnNames {
            /// <summary>
            /// <para>docpacketjobnum property is mapped to column named docpacketjobnum.</para>
            /// </summary>
            public const string DOCPACKETJOBNUM = "docpacketjobnum";
            
            /// <summary>
            /// <para>itemnum property is mapped to column named itemnum.</para>
            /// </summary>
            public const string ITEMNUM = "itemnum";
            
            /// <summary>
            /// <para>filetypenum property is mapped to column named filetypenum.</para>
            /// </summary>
            public const string FILETYPENUM = "filetypenum";
            
            /// <summary>
            /// <para>documentseqnum property is mapped to column named documentseqnum.</para>
            /// </summary>
            public const string DOCUMENTSEQNUM = "documentseqnum";
            
            /// <summary>
            /// <para>packetseqnum property is mapped to column named packetseqnum.</para>
            /// </summary>
            public const string PACKETSEQNUM = "packetseqnum";
            
            /// <summary>
            /// <para>flags property is mapped to column named flags.</para>
            /// </summary>
            public const string FLAGS = "flags";
            
            /// <summary>
            /// <para>pagerange property is mapped to column named pagerange.</para>
            /// </summary>
            public const string PAGERANGE = "pagerange";
        }
        #endregion
	                /// <summary>
                    /// <para>Default constructor for docpacketqueueitems.</para>
                    /// </summary>
	                public docpacketqueueitems() {
	                }
    }

    // ==================================================================
    /// <summary>
    /// <para>Database object class for the docpacketqueuekeywords table in the DRANEREL schema.</para>
    /// <code>
    /// CREATE TABLE dranerel.docpacketqueuekeywords
    ///  (docpacketjobnum                int                 NOT NULL,
    ///   keytypenum                     int                 NOT NULL,
    ///   value                          char(255)           NOT NULL)
    /// </code>
    /// <para><u>Constraints:</u></para>
    /// <code>
    /// CREATE INDEX docpacketqueuekeywords1 ON docpacketqueuekeywords (
    ///   docpacketjobnum);
    /// </code>
    /// </summary>
    // ==================================================================
    [System.Serializable()]
    public sealed class docpacketqueuekeywords : DataObject {

        #region Table definition
		// ==================================================================
        /// <summary>
        /// Override for DataObject.GetTableDefinition.
        /// </summary>
		// ==================================================================
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance shares the one definition built at type initialization.
			return _tableDef;
		}

        // ==================================================================
        /// <summary>
        /// Builds the column and index definitions for this table.
        /// </summary>
        // ==================================================================
        internal static TableDefinition initTableDef()
        {
            // The single index below uses columns[0], the job number. value is fixed-width char of
            // length 255.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("docpacketjobnum", DataType.Integer) { Property = "_docpacketjobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keytypenum", DataType.Integer) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("value", DataType.Char, 255L) { Property = "_value", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // This index is not unique. It serves lookups of all keyword rows for one job.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition("docpacketqueuekeywords1", new ColumnDefinition[] { columns[0] }, DbSpace.Tables)
            };

            // As with the item table, there is no primary or unique column here. The same
            // keytypenum may appear more than once for a job.
            return new TableDefinition("docpacketqueuekeywords", columns, indexes, DbSpace.Tables, typeof(docpacketqueuekeywords), "dranerel");
        }
		#endregion

        #region Properties

        // ============================================================
        /// <summary>
        /// <para>Property for docpacketjobnum column in schema.</para>
        /// <code>int NOT NULL</code>
        /// </summary>
        // ============================================================
        public long docpacketjobnum {
            get {
                return _docpacketjobnum;
            }
            set {
                // This field holds the parent job's number. It is copied from docpacketqueue after
                // that job's key is drawn, since this table generates none.
                base.setFieldIfDifferent<long>(ref _docpacketjobnum, value, "docpacketjobnum");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>Property for keytypenum column in schema.</para>
        /// <code>int NOT NULL</code>
        /// </summary>
        // ============================================================
        public long keytypenum {
            get {
                return _keytypenum;
            }
            set {
                base.setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>Property for value column in schema.</para>
        /// <code>char(255) NOT NULL</code>
        /// </summary>
        // ============================================================
        public string value {
            get {
                return _value;
            }
            set {
                // The column is char(255) NOT NULL, so values longer than 255 characters will not
                // fit.
                base.setFieldIfDifferent<string>(ref _value, value, "value");
            }
        }

        // ============================================================
        /// <summary>
        /// <para>The actual table name that maps to this class.</para>
        /// </summary>
        // ============================================================
        public static string TableName {
            get {
                if (_tableName == null) {
                    // The table name equals the class name.
                    _tableName = typeof(docpacketqueuekeywords).Name;
                }

                return _tableName;
            }
        }
        #endregion

        #region Private fields

        private long _docpacketjobnum;
        private long _keytypenum;
        /// <summary>
        /// The non-null default keeps the NOT NULL value column from being written as null for a
        /// new row.
        /// </summary>
        private string _value = Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion

        #region Column Mapping
        // ==================================================================
        /// <summary>
        /// <para>Override for DataObject.InitializeColumns.</para>
        /// </summary>
        // ==================================================================
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Each field is paired with its same-named column. A missing mapping would leave that
			// field out of loads and saves.
			builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref this._docpacketjobnum, docpacketqueuekeywords.Columns.DOCPACKETJOBNUM);
                objectMapper.MapColumn(ref this._keytypenum, docpacketqueuekeywords.Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref this._value, docpacketqueuekeywords.Columns.VALUE);
            });
        }
        #endregion

        #region Key generation
        // ==================================================================
        /// <summary>
        /// <para>This table has no generated key.</para>
        /// </summary>
        // ==================================================================
        public override void SetMaxnumKey(string dataSourceName) {
        }

        // ==================================================================
        /// <summary>
        /// <para>This table uses the standard key generation.</para>
        /// </summary>
        // ==================================================================
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        #endregion

        #region Column Definitions
        // ==================================================================
        /// <summary>
        /// <para>Contains the generated table definition in the form of database columns.</para>
        /// </summary>
        // ==================================================================
        public static class Columns {
            /// <summary>
            /// <para>docpacketjobnum property is mapped to column named docpacketjobnum.</para>
            /// </summary>
            public static readonly IntegerColumn DOCPACKETJOBNUM = DatabaseColumn.Create<IntegerColumn>("docpacketjobnum", _tableDef);

            /// <summary>
            /// <para>keytypenum property is mapped to column named keytypenum.</para>
            /// </summary>
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);

            /// <summary>
            /// <para>value property is mapped to column named value.</para>
            /// </summary>
            public static readonly CharColumn VALUE = DatabaseColumn.Create<CharColumn>("value", _tableDef);

        	/// <summary>
        	/// Retrieve all columns in order.
        	/// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DOCPACKETJOBNUM, KEYTYPENUM, VALUE });
        }

        // ==================================================================
        /// <summary>
        /// <para>Contains the generated table definition. This is meant to be used
        /// with writing raw sql.</para>
        /// </summary>
        // ==================================================================
        public static class ColumnNames {
            /// <summary>
            /// <para>docpacketjobnum property is mapped to column named docpacketjobnum.</para>
            /// </summary>
            public const string DOCPACKETJOBNUM = "docpacketjobnum";
            
            /// <summary>
            /// <para>keytypenum property is mapped to column named keytypenum.</para>
            /// </summary>
            public const string KEYTYPENUM = "keytypenum";
            
            /// <summary>
            /// <para>value property is mapped to column named value.</para>
            /// </summary>
            public const string VALUE = "value";
        }
        #endregion
	                /// <summary>
                    /// <para>Default constructor for docpacketqueuekeywords.</para>
                    /// </summary>
	                public docpacketqueuekeywords() {
	                }
    }
}
