using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Provides table/columns information and CRUD operations for rmbatchobject
    /// </summary>
    [Serializable]
    public sealed class rmbatchobject : DataObject
    {
        /// <summary>
        /// Static definition built on first use of the type. Columns reads it, so it must already
        /// be assigned.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// One definition serves every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        /// <summary>
        /// Refers to a batch by id. No foreign-key constraint to rmbatch is declared in this
        /// definition.
        /// </summary>
        private long _rmbatchid;
        private long _classid;
        private long _objectid;
        private long _transactionid;
        /// <summary>
        /// All five fields are integers that start at 0.
        /// </summary>
        private long _flags;

        /// <summary>
        /// Initializes a new instance of the rmbatchobject class
        /// </summary>
        public rmbatchobject() : base()
        {
        }

        #region Properties

        /// <summary>Value of rmbatchobject.rmbatchid</summary>
        public long rmbatchid
        {
            get => _rmbatchid;
            // Recorded as a change only when the value differs from the current one.
            set => this.setFieldIfDifferent(ref _rmbatchid, value, nameof(rmbatchid));
        }

        /// <summary>Value of rmbatchobject.classid</summary>
        public long classid
        {
            get => _classid;
            set => this.setFieldIfDifferent(ref _classid, value, nameof(classid));
        }

        /// <summary>Value of rmbatchobject.objectid</summary>
        public long objectid
        {
            get => _objectid;
            // classid and objectid are independent integers; no pairing is checked here.
            set => this.setFieldIfDifferent(ref _objectid, value, nameof(objectid));
        }

        /// <summary>Value of rmbatchobject.transactionid</summary>
        public long transactionid
        {
            get => _transactionid;
            // transactionid has the same differs-only change rule.
            set => this.setFieldIfDifferent(ref _transactionid, value, nameof(transactionid));
        }

        /// <summary>Value of rmbatchobject.flags</summary>
        public long flags
        {
            get => _flags;
            // flags is one integer whose bits this class leaves uninterpreted.
            set => this.setFieldIfDifferent(ref _flags, value, nameof(flags));
        }

        #endregion

        /// <summary>
        /// Table name
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Table name
        /// </summary>
        public static string TableName
        {
            get
            {
                // Filled on first read from the type name. Concurrent first reads agree on the
                // value.
                if (_tableName == null)
                {
                    // The table name is derived from the class name.
                    _tableName = typeof(rmbatchobject).Name;
                }

                return _tableName;
            }
        }



        /// <summary>
        /// Sets up column definitions
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The order and names here must stay aligned with the five ColumnDefinition entries.
            // An unmatched field is never persisted.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rmbatchid, rmbatchobject.Columns.RMBATCHID);
                objectMapper.MapColumn(ref _classid, rmbatchobject.Columns.CLASSID);
                objectMapper.MapColumn(ref _objectid, rmbatchobject.Columns.OBJECTID);
                objectMapper.MapColumn(ref _transactionid, rmbatchobject.Columns.TRANSACTIONID);
                objectMapper.MapColumn(ref _flags, rmbatchobject.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Updates the table and sets max num keys in primary column
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary> Whether or not non-standard key generation is used </summary>
        public override bool UseNonStandardKeyGeneration => true;

        /// <summary>
        /// Runs once from the static initializer. Five columns, none marked primary.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] defs1 = new ColumnDefinition[5];
            ColumnDefinition[] columnDefinitionArray19;
            defs1[0] = new ColumnDefinition("rmbatchid", DataType.INTEGER);
            defs1[0].Property = "_rmbatchid";
            // With no primary column, rows are identified only through the values they hold.
            defs1[0].IsPrimary = false;
            defs1[0].IsIdentity = false;
            defs1[0].MaxNumKey = 0;
            defs1[1] = new ColumnDefinition("classid", DataType.INTEGER);
            defs1[1].Property = "_classid";
            defs1[1].IsPrimary = false;
            defs1[1].IsIdentity = false;
            defs1[1].MaxNumKey = 0;
            defs1[2] = new ColumnDefinition("objectid", DataType.INTEGER);
            defs1[2].Property = "_objectid";
            defs1[2].IsPrimary = false;
            defs1[2].IsIdentity = false;
            defs1[2].MaxNumKey = 0;
            defs1[3] = new ColumnDefinition("transactionid", DataType.INTEGER);
            defs1[3].Property = "_transactionid";
            defs1[3].IsPrimary = false;
            defs1[3].IsIdentity = false;
            defs1[3].MaxNumKey = 0;
            defs1[4] = new ColumnDefinition("flags", DataType.INTEGER);
            defs1[4].Property = "_flags";
            defs1[4].IsPrimary = false;
            defs1[4].IsIdentity = false;
            defs1[4].MaxNumKey = 0;
            IndexDefinition[] indices3 = new IndexDefinition[1];
            // Indexed on rmbatchid alone, which serves lookups of the members of one batch.
            columnDefinitionArray19 = new ColumnDefinition[] { defs1[0] };
            // IsUnique is not set here, so many rows may share one rmbatchid. That is how one
            // batch holds several objects.
            indices3[0] = new IndexDefinition(("rmbatchobject1"), 
            columnDefinitionArray19, DbSpace.WorkFlow);
            // Stored with its index in WorkFlow, the same space as rmbatch.
            return new TableDefinition( "rmbatchobject", defs1, indices3,  DbSpace.WorkFlow, typeof(rmbatchobject), "dranerel");
        }

        /// <summary>
        /// Database columns
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static IntegerColumn RMBATCHID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RMBATCHID, _tableDef);
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CLASSID, _tableDef);
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBJECTID, _tableDef);
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static IntegerColumn TRANSACTIONID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TRANSACTIONID, _tableDef);
            /// <summary>
            /// Column definition
            /// </summary>
            public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            // field for use by external classes to access all columns
            /// <summary>
            /// Access all columns
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RMBATCHID, CLASSID, OBJECTID, TRANSACTIONID, FLAGS });
        }

        /// <summary>
        /// Database column names
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>Name of column rmbatchobject.rmbatchid </summary>
            public const string RMBATCHID = "rmbatchid";
            /// <summary>Name of column rmbatchobject.classid </summary>
            public const string CLASSID = "classid";
            /// <summary>Name of column rmbatchobject.objectid </summary>
            public const string OBJECTID = "objectid";
            /// <summary>Name of column rmbatchobject.transactionid </summary>
            public const string TRANSACTIONID = "transactionid";
            /// <summary>Name of column rmbatchobject.flags </summary>
            public const string FLAGS = "flags";
        }
    }

}
