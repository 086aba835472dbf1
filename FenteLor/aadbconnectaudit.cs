/*
 * Maps one row of aadbconnectaudit onto a serializable object. The row carries the same six
 * columns as aadbconnect, with the same names, types and sizes, behind a leading masterauditnum
 * column. One static TableDefinition from initTableDef serves GetTableDefinition, the Columns
 * handles and the schema. Setters pass changes to setFieldIfDifferent, and InitializeColumns binds
 * each field to its column. No column is flagged primary and SetMaxnumKey does nothing, so
 * uniqueness rests only on the unique index over masterauditnum, and this class never generates a
 * key.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{

    /// <summary>
    /// Class that represents Data Object schema for the aadbconnectaudit Database Table.
    /// </summary>
    [Serializable]
    public sealed class aadbconnectaudit : DataObject
    {
        /// <summary>
        /// Every instance returns the same shared static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Built once by the type initializer. Because Columns reads this field, touching Columns
        /// first still forces this definition to be created before any column handle.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Marked non-primary in initTableDef; the unique index aadbconnectaudit1 is its only guard
        /// against duplicates.
        /// </summary>
        private long _masterauditnum;
        /// <summary>
        /// This is the key column of aadbconnect, but here it is a plain value, so many audit rows
        /// may hold the same connection number.
        /// </summary>
        private long _aadbconnectnum;
        private long _aahostnum;
        /// <summary>
        /// Starts from the shared default string rather than null until it is set or loaded.
        /// </summary>
        private string _dbconnectioninfo = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _dbconnectiontype;
        private long _aatenantnum;
        private long _flags;

        public long masterauditnum
        {
            get
            {
                return _masterauditnum;
            }
            set
            {
                // The column name passed here must stay spelled as in Columns, ColumnNames and
                // initTableDef.
                setFieldIfDifferent(ref _masterauditnum, value, "masterauditnum");
            }
        }

        public long aadbconnectnum
        {
            get
            {
                return _aadbconnectnum;
            }
            set
            {
                setFieldIfDifferent(ref _aadbconnectnum, value, "aadbconnectnum");
            }
        }

        public long aahostnum
        {
            get
            {
                return _aahostnum;
            }
            set
            {
                setFieldIfDifferent(ref _aahostnum, value, "aahostnum");
            }
        }

        public string dbconnectioninfo
        {
            get
            {
                return _dbconnectioninfo;
            }
            set
            {
                setFieldIfDifferent(ref _dbconnectioninfo, value, "dbconnectioninfo");
            }
        }

        public long dbconnectiontype
        {
            get
            {
                return _dbconnectiontype;
            }
            set
            {
                setFieldIfDifferent(ref _dbconnectiontype, value, "dbconnectiontype");
            }
        }

        public long aatenantnum
        {
            get
            {
                return _aatenantnum;
            }
            set
            {
                setFieldIfDifferent(ref _aatenantnum, value, "aatenantnum");
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// The name is cached on first use and equals the class name, which matches the
        /// "aadbconnectaudit" name given to TableDefinition.
        /// </summary>
        [NonSerialized]
        private static string _tableName;
        /// <summary>
        /// Gets the table name defined in the database for this data object
        /// </summary>
        public static string TableName => _tableName ?? (_tableName = typeof(aadbconnectaudit).Name);

        /// <summary>
        /// Defines the lists of columns and actions used to map data into the specific object type
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by ref on this instance, so mapping writes them directly without
            // the setters. The order matches columnList slot by slot.
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref _masterauditnum, Columns.MASTERAUDITNUM);
                                     objectMapper.MapColumn(ref _aadbconnectnum, Columns.AADBCONNECTNUM);
                                     objectMapper.MapColumn(ref _aahostnum, Columns.AAHOSTNUM);
                                     objectMapper.MapColumn(ref _dbconnectioninfo, Columns.DBCONNECTIONINFO);
                                     objectMapper.MapColumn(ref _dbconnectiontype, Columns.DBCONNECTIONTYPE);
                                     objectMapper.MapColumn(ref _aatenantnum, Columns.AATENANTNUM);
                                     objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                                 });
        }

        /// <summary>
        /// Left empty on purpose. masterauditnum keeps whatever the caller set, and an object never
        /// assigned stays 0, a value the unique index accepts for only one row.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;
        /// <summary>
        /// Each handle type must agree with the DataType given to the same column in initTableDef,
        /// for example VarcharColumn with DataType.Varchar for dbconnectioninfo.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn MASTERAUDITNUM = DatabaseColumn.Create<IntegerColumn>("masterauditnum", _tableDef);
            public static readonly IntegerColumn AADBCONNECTNUM = DatabaseColumn.Create<IntegerColumn>("aadbconnectnum", _tableDef);
            public static readonly IntegerColumn AAHOSTNUM = DatabaseColumn.Create<IntegerColumn>("aahostnum", _tableDef);
            public static readonly VarcharColumn DBCONNECTIONINFO = DatabaseColumn.Create<VarcharColumn>("dbconnectioninfo", _tableDef);
            public static readonly IntegerColumn DBCONNECTIONTYPE = DatabaseColumn.Create<IntegerColumn>("dbconnectiontype", _tableDef);
            public static readonly IntegerColumn AATENANTNUM = DatabaseColumn.Create<IntegerColumn>("aatenantnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the seven columns in slot order, with masterauditnum first.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(MASTERAUDITNUM, AADBCONNECTNUM, AAHOSTNUM, DBCONNECTIONINFO, DBCONNECTIONTYPE, AATENANTNUM, FLAGS);

        }
        /// <summary>
        /// These are compile-time copies of the column literals, so renaming a column means editing
        /// these, Columns and initTableDef together.
        /// </summary>
        public static class ColumnNames
        {
            public const string MASTERAUDITNUM = "masterauditnum";
            public const string AADBCONNECTNUM = "aadbconnectnum";
            public const string AAHOSTNUM = "aahostnum";
            public const string DBCONNECTIONINFO = "dbconnectioninfo";
            public const string DBCONNECTIONTYPE = "dbconnectiontype";
            public const string AATENANTNUM = "aatenantnum";
            public const string FLAGS = "flags";
        }

        internal static TableDefinition initTableDef()
        {
            // Every aadbconnect column sits one slot later here because masterauditnum takes slot
            // 0. The index slot numbers below count on this layout, not on aadbconnect's.
            ColumnDefinition[] columnList = new ColumnDefinition[7];
            columnList[0] = new ColumnDefinition("masterauditnum", DataType.Integer);
            columnList[0].Property = "_masterauditnum";
            columnList[0].IsPrimary = false;
            columnList[0].IsIdentity = false;
            // All seven columns use a MaxNumKey of 0, in line with SetMaxnumKey generating
            // nothing.
            columnList[0].MaxNumKey = 0;
            columnList[1] = new ColumnDefinition("aadbconnectnum", DataType.Integer);
            columnList[1].Property = "_aadbconnectnum";
            columnList[1].IsPrimary = false;
            columnList[1].IsIdentity = false;
            columnList[1].MaxNumKey = 0;
            columnList[2] = new ColumnDefinition("aahostnum", DataType.Integer);
            columnList[2].Property = "_aahostnum";
            columnList[2].IsPrimary = false;
            columnList[2].IsIdentity = false;
            columnList[2].MaxNumKey = 0;
            // Same Varchar size of 64000 as in aadbconnect, so any value that fits there fits
            // here.
            columnList[3] = new ColumnDefinition("dbconnectioninfo", DataType.Varchar, (long)64000);
            columnList[3].Property = "_dbconnectioninfo";
            columnList[3].IsPrimary = false;
            columnList[3].IsIdentity = false;
            columnList[3].MaxNumKey = 0;
            columnList[4] = new ColumnDefinition("dbconnectiontype", DataType.Integer);
            columnList[4].Property = "_dbconnectiontype";
            columnList[4].IsPrimary = false;
            columnList[4].IsIdentity = false;
            columnList[4].MaxNumKey = 0;
            columnList[5] = new ColumnDefinition("aatenantnum", DataType.Integer);
            columnList[5].Property = "_aatenantnum";
            columnList[5].IsPrimary = false;
            columnList[5].IsIdentity = false;
            columnList[5].MaxNumKey = 0;
            columnList[6] = new ColumnDefinition("flags", DataType.Integer);
            columnList[6].Property = "_flags";
            columnList[6].IsPrimary = false;
            columnList[6].IsIdentity = false;
            columnList[6].MaxNumKey = 0;

            IndexDefinition[] indexList = new IndexDefinition[4];
            // The only unique index, so masterauditnum is the one value that tells two audit rows
            // apart.
            indexList[0] = new IndexDefinition("aadbconnectaudit1", new ColumnDefinition[] { columnList[0] }, DbSpace.Index);
            indexList[0].IsUnique = true;                
            
            // Not unique, so all audit rows for one connection number can be found through it.
            indexList[1] = new IndexDefinition("aadbconnectaudit2", new ColumnDefinition[] { columnList[1] }, DbSpace.Index);
            // Slots 2 and 4 are aahostnum and dbconnectiontype, the same pair as aadbconnect2.
            indexList[2] = new IndexDefinition("aadbconnectaudit3", new ColumnDefinition[] { columnList[2], columnList[4] }, DbSpace.Index);
            // Slots 5 and 4 are aatenantnum and dbconnectiontype, mirroring aadbconnect3 with the
            // tenant column first.
            indexList[3] = new IndexDefinition("aadbconnectaudit4", new ColumnDefinition[] { columnList[5] , columnList[4] }, DbSpace.Index);

            return new TableDefinition("aadbconnectaudit", columnList, indexList, DbSpace.Index, typeof(aadbconnectaudit), "dranerel");
        }


        public aadbconnectaudit()
        {
        }


    }
}
