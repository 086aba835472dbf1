/*
 * Maps rows of the s3dgcschunk table onto a DataObject. Each row holds a generated integer key, an
 * s3dgcsjobnum, a chunkstatus, and a startcriteria/endcriteria pair of dates. The schema from
 * initTableDef is built during static initialization and is shared by the Columns fields,
 * GetTableDefinition and the field bindings in InitializeColumns. Property setters hand each
 * backing field by reference to the base helper with its column name. SetMaxnumKey fills in the
 * key from the legacy key generator only when the caller has left it at 0.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    
    [Serializable]
    public sealed class s3dgcschunk : DataObject
    {
        #region Columns
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here triggers the outer type's static initializer, so the schema
            /// exists before any of these column objects is built.
            /// </summary>
            public static readonly IntegerColumn S3DGCSCHUNKNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("s3dgcschunknum", _tableDef);
            /// <summary>
            /// Has the same name and integer type as the key column of s3dgcsjob.
            /// </summary>
            public static readonly IntegerColumn S3DGCSJOBNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("s3dgcsjobnum", _tableDef);
            public static readonly IntegerColumn CHUNKSTATUS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("chunkstatus", _tableDef);
            public static readonly DateTimeColumn STARTCRITERIA = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("startcriteria", _tableDef);
            public static readonly DateTimeColumn ENDCRITERIA = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("endcriteria", _tableDef);
            /// <summary>
            /// All lists the five columns in the same order as the cols array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { S3DGCSCHUNKNUM, S3DGCSJOBNUM, CHUNKSTATUS, STARTCRITERIA, ENDCRITERIA });
        }
        #endregion
        
        #region Column Names
        public static class ColumnNames
        {
            public const string S3DGCSCHUNKNUM = "s3dgcschunknum";
            public const string S3DGCSJOBNUM = "s3dgcsjobnum";
            public const string CHUNKSTATUS = "chunkstatus";
            public const string STARTCRITERIA = "startcriteria";
            public const string ENDCRITERIA = "endcriteria";
        }
        #endregion

        /// <summary>
        /// The schema is static, so every instance shares one TableDefinition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private long _s3dgcschunknum = 0;
        private long _s3dgcsjobnum = 0;
        private long _chunkstatus = 0;
        /// <summary>
        /// The date fields start at the shared default from FenteLor.Common.Default. An unset
        /// criteria therefore reads as that value, never as null, because DateTime is a value type.
        /// </summary>
        private DateTime _startcriteria = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _endcriteria = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private static String _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long s3dgcschunknum
        {
            get
            {
                return _s3dgcschunknum;
            }
            set
            {
                // Passes the backing field by reference and names the column, so the base helper
                // can relate the change to the schema entry of the same name.
                setFieldIfDifferent(ref _s3dgcschunknum, value, "s3dgcschunknum");
            }
        }

        public long s3dgcsjobnum
        {
            get
            {
                return _s3dgcsjobnum;
            }
            set
            {
                setFieldIfDifferent(ref _s3dgcsjobnum, value, "s3dgcsjobnum");
            }
        }

        public long chunkstatus
        {
            get
            {
                return _chunkstatus;
            }
            set
            {
                setFieldIfDifferent(ref _chunkstatus, value, "chunkstatus");
            }
        }

        public DateTime startcriteria
        {
            get
            {
                return _startcriteria;
            }
            set
            {
                setFieldIfDifferent(ref _startcriteria, value, "startcriteria");
            }
        }

        public DateTime endcriteria
        {
            get
            {
                return _endcriteria;
            }
            set
            {
                setFieldIfDifferent(ref _endcriteria, value, "endcriteria");
            }
        }

        public static string TableName
        {
            get
            {
                // Built lazily from the type name, so it always equals "s3dgcschunk", the name
                // passed to TableDefinition. A race between threads can only store the same string
                // twice.
                if (_tableName == null)
                {
                    _tableName = typeof(s3dgcschunk).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn call binds one backing field by reference to its column. A new column
            // must be added both here and in Columns, or its value will not be read or written.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _s3dgcschunknum, Columns.S3DGCSCHUNKNUM);
                objectMapper.MapColumn(ref _s3dgcsjobnum, Columns.S3DGCSJOBNUM);
                objectMapper.MapColumn(ref _chunkstatus, Columns.CHUNKSTATUS);
                objectMapper.MapColumn(ref _startcriteria, Columns.STARTCRITERIA);
                objectMapper.MapColumn(ref _endcriteria, Columns.ENDCRITERIA);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. For example, a new chunk with s3dgcschunknum 0 gets the
            // next LegacyKeys.S3DGCSChunkNum value for dataSourceName, while one already holding
            // 42 keeps 42.
            if (this.s3dgcschunknum == 0)
            {
                // The key is assigned through the property, so it takes the same setter path as
                // any other change.
                this.s3dgcschunknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.S3DGCSChunkNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // The array length must equal the number of column blocks below. Adding a column also
            // needs a field, a property, a ColumnNames entry, a Columns entry and a MapColumn
            // call.
            ColumnDefinition[] cols = new ColumnDefinition[5];
            { // Init s3dgcschunknum Column Definition
                ColumnDefinition col = new ColumnDefinition("s3dgcschunknum", DataType.Integer);
                col.Property = "_s3dgcschunknum";
                // This is the only primary column and the only one with a nonzero MaxNumKey; all
                // the others use 0.
                col.IsPrimary = true;
                col.IsIdentity = false;
                col.MaxNumKey = 1396;
                cols[0] = col;
            }
            { // Init s3dgcsjobnum Column Definition
                ColumnDefinition col = new ColumnDefinition("s3dgcsjobnum", DataType.Integer);
                col.Property = "_s3dgcsjobnum";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[1] = col;
            }
            { // Init chunkstatus Column Definition
                ColumnDefinition col = new ColumnDefinition("chunkstatus", DataType.Integer);
                col.Property = "_chunkstatus";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[2] = col;
            }
            { // Init startcriteria Column Definition
                ColumnDefinition col = new ColumnDefinition("startcriteria", DataType.DateTime);
                col.Property = "_startcriteria";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[3] = col;
            }
            { // Init endcriteria Column Definition
                ColumnDefinition col = new ColumnDefinition("endcriteria", DataType.DateTime);
                col.Property = "_endcriteria";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[4] = col;
            }
            IndexDefinition[] indexes = new IndexDefinition[1];
            { // Init s3dgcschunk1 Index Definition
                // Unique on the key alone, so the table has no constraint tying chunks to jobs or
                // to their criteria ranges.
                IndexDefinition index = new IndexDefinition("s3dgcschunk1", new ColumnDefinition[] {cols[0]}, DbSpace.Data);
                index.IsUnique = true;
                indexes[0] = index;
            }
            // The table and its index are both placed in DbSpace.Data.
            return new TableDefinition("s3dgcschunk", cols, indexes, DbSpace.Data, typeof(s3dgcschunk), "dranerel");
        }
    }
    
}
