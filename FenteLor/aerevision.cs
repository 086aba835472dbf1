using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Sets and maintains the primary key field for this datasource.
    /// </summary>
    [Serializable]
    public sealed class aerevision : DataObject
    {

        private long _aerevisionnum;
        private long _aeconfignum;
        private long _revision;
        private long _flags;

        /// <summary>
        /// This is the shared static definition for every aerevision instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// This is the generated single key. aemultipartblob rows refer to it through their own
        /// aerevisionnum column.
        /// </summary>
        public long aerevisionnum
        {
            get { return _aerevisionnum; }
            set { setFieldIfDifferent(ref _aerevisionnum, value, "aerevisionnum"); }
        }

        /// <summary>
        /// This links the revision to its aeconfigfile row. Together with revision it must be
        /// unique per index aerevision2, so one configuration cannot have the same revision number
        /// twice.
        /// </summary>
        public long aeconfignum
        {
            get { return _aeconfignum; }
            set { setFieldIfDifferent(ref _aeconfignum, value, "aeconfignum"); }
        }

        public long revision
        {
            get { return _revision; }
            set { setFieldIfDifferent(ref _revision, value, "revision"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        #region Table Definition Support

        /// <summary>
        /// This must be initialized before Columns reads it, so initTableDef must not touch
        /// Columns.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private static string _tableName;
        /// <summary>
        /// This returns the CLR type name, which matches the "aerevision" table string only while
        /// the two stay the same.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(aerevision).Name;
                }

                return _tableName;
            }

        }

        /// <summary>
        /// Creates the column definitions for the table and sets mapping actions.
        /// </summary>
        /// <param name="builder">The object to build the columns definitions for the table.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // A field left out of this mapping is not saved or loaded.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _aerevisionnum, Columns.AEREVISIONNUM);
                objectMapper.MapColumn(ref _aeconfignum, Columns.AECONFIGNUM);
                objectMapper.MapColumn(ref _revision, Columns.REVISION);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Creates the maximum numeric key value and stores it in the legacy table.
        /// </summary>
        /// <param name="dataSourceName">Name of data source.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Set the primary key of this table to the nexthighest value diven the current database values.
            if (this.aerevisionnum == 0)
            {
                // The key comes from the legacy key source LegacyKeys.AERevisionNum. No identity
                // column supplies it.
                this.aerevisionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AERevisionNum);
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not to use non-standard key generation.
        /// Non-standard key generation is a bit faster, but can't be as easily used in transaction.
        /// This defaults to false for safety.  You can override in your derived classes
        /// if you know it's more appropriate for your use.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        // Define the table.
        internal static TableDefinition initTableDef()
        {
            // Define the columns.
            ColumnDefinition[] cols = new  ColumnDefinition[4];
            cols[0] = new ColumnDefinition("aerevisionnum", DataType.Integer);
            cols[0].Property = "_aerevisionnum";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            // This is the only column with a nonzero MaxNumKey, and it is the primary key.
            cols[0].MaxNumKey = 366;
            cols[1] = new ColumnDefinition("aeconfignum", DataType.Integer);
            cols[1].Property = "_aeconfignum";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition("revision", DataType.Integer);
            cols[2].Property = "_revision";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new ColumnDefinition("flags", DataType.Integer);
            cols[3].Property = "_flags";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
        
            // Define the indexes.
            IndexDefinition[] indexes = new IndexDefinition[2];
            indexes[0] = new IndexDefinition("aerevision1", new ColumnDefinition[] {cols[0]}, DbSpace.Data);
            indexes[0].IsUnique = true;
            // The second unique index rejects a duplicate (aeconfignum, revision) pair at insert,
            // even when aerevisionnum is new.
            indexes[1] = new IndexDefinition("aerevision2", new ColumnDefinition[] {cols[1], cols[2]}, DbSpace.Data);
            indexes[1].IsUnique = true;

            // Create the table definition.
            return new TableDefinition("aerevision", cols, indexes, DbSpace.Data, typeof(aerevision), "dranerel");
        }

        public static class Columns
        {
            public static readonly IntegerColumn AEREVISIONNUM = DatabaseColumn.Create<IntegerColumn>("aerevisionnum", _tableDef);
            public static readonly IntegerColumn AECONFIGNUM = DatabaseColumn.Create<IntegerColumn>("aeconfignum", _tableDef);
            public static readonly IntegerColumn REVISION = DatabaseColumn.Create<IntegerColumn>("revision", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All lists the columns in the same order as cols. Keep both in step.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AEREVISIONNUM, AECONFIGNUM, REVISION, FLAGS });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These must equal the names used in initTableDef.
            /// </summary>
            public const string AEREVISIONNUM = "aerevisionnum";
            public const string AECONFIGNUM = "aeconfignum";
            public const string REVISION = "revision";
            public const string FLAGS = "flags";
        }

        #endregion
    }
}
