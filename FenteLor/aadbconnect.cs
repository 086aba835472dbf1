/*
 * Maps one row of the aadbconnect table onto a serializable object. The row ties a host number and
 * a tenant number to a connection type and a block of connection text. A single static
 * TableDefinition built by initTableDef describes the six columns and three indexes, and
 * GetTableDefinition, the Columns handles and the schema all share it. Property setters pass each
 * change to setFieldIfDifferent with the column's name. InitializeColumns binds each backing field
 * to its column, and SetMaxnumKey fills the primary key only while it is still zero.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{

    /// <summary>
    /// This table is for all AADBConnect defintions used by agents.
    /// <p>
    /// The primary key column is <b>aadbconnectnum</b>.
    /// </summary>
    [Serializable]
    public sealed class aadbconnect : DataObject
    {
        /// <summary>
        /// Returns the one shared static definition, so every instance reports the same columns and
        /// indexes and none is built per object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The type initializer builds this once. Columns reads this field in its own initializers,
        /// so touching Columns first still forces this definition to exist before any column handle
        /// is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Starts at 0, which SetMaxnumKey reads as "no key yet". Assigning or loading any nonzero
        /// value keeps it from being replaced.
        /// </summary>
        private long _aadbconnectnum;
        private long _aahostnum;
        /// <summary>
        /// The string field starts from the shared default value rather than null, so a fresh
        /// object holds that value until it is set or loaded.
        /// </summary>
        private string _dbconnectioninfo = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _dbconnectiontype;
        private long _aatenantnum;
        private long _flags;

        /// <summary>
        /// Primary Key.  Used to identify a specific database connection.
        /// </summary>
        public long aadbconnectnum
        {
            get
            {
                return _aadbconnectnum;
            }
            set
            {
                // The third argument repeats the column name spelled in Columns, ColumnNames and
                // initTableDef, so renaming a column means keeping all of these identical.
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
        /// The name is cached on first use and is the class name, which equals the "aadbconnect"
        /// name given to TableDefinition below. Renaming the class would change TableName but not
        /// the schema name.
        /// </summary>
        [NonSerialized]
        private static string _tableName;
        /// <summary>
        /// Gets the table name defined in the database for this data object
        /// </summary>
        public static string TableName => _tableName ?? (_tableName = typeof(aadbconnect).Name);

        /// <summary>
        /// Defines the lists of columns and actions used to map data into the specific object type
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda passes this instance's backing fields by ref, so mapping reaches the
            // fields directly and skips the property setters. Its order matches columnList and
            // Columns.All.
            builder.SetMapAction(objectMapper =>
                                 {
                                     objectMapper.MapColumn(ref _aadbconnectnum, Columns.AADBCONNECTNUM);
                                     objectMapper.MapColumn(ref _aahostnum, Columns.AAHOSTNUM);
                                     objectMapper.MapColumn(ref _dbconnectioninfo, Columns.DBCONNECTIONINFO);
                                     objectMapper.MapColumn(ref _dbconnectiontype, Columns.DBCONNECTIONTYPE);
                                     objectMapper.MapColumn(ref _aatenantnum, Columns.AATENANTNUM);
                                     objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                                 });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Sets the MaxNumKey value with a key from KeyGenerator
            if (aadbconnectnum == 0)
            {
                // Example: a new object with aadbconnectnum 0 receives a generated key here. One
                // loaded with 42 keeps 42, and a second call after generation leaves the generated
                // key in place.
                this.aadbconnectnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AdvancedAdminDBConnectNum);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;
        /// <summary>
        /// These are typed column handles bound to _tableDef. Each handle type, IntegerColumn or
        /// VarcharColumn, must agree with the DataType given to the same column in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn AADBCONNECTNUM = DatabaseColumn.Create<IntegerColumn>("aadbconnectnum", _tableDef);
            public static readonly IntegerColumn AAHOSTNUM = DatabaseColumn.Create<IntegerColumn>("aahostnum", _tableDef);
            public static readonly VarcharColumn DBCONNECTIONINFO = DatabaseColumn.Create<VarcharColumn>("dbconnectioninfo", _tableDef);
            public static readonly IntegerColumn DBCONNECTIONTYPE = DatabaseColumn.Create<IntegerColumn>("dbconnectiontype", _tableDef);
            public static readonly IntegerColumn AATENANTNUM = DatabaseColumn.Create<IntegerColumn>("aatenantnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(AADBCONNECTNUM, AAHOSTNUM, DBCONNECTIONINFO, DBCONNECTIONTYPE, AATENANTNUM, FLAGS);

        }
        /// <summary>
        /// These are compile-time copies of the same literals used in Columns and initTableDef, so
        /// a column rename has to touch all three places.
        /// </summary>
        public static class ColumnNames
        {
            public const string AADBCONNECTNUM = "aadbconnectnum";
            public const string AAHOSTNUM = "aahostnum";
            public const string DBCONNECTIONINFO = "dbconnectioninfo";
            public const string DBCONNECTIONTYPE = "dbconnectiontype";
            public const string AATENANTNUM = "aatenantnum";
            public const string FLAGS = "flags";
        }

        internal static TableDefinition initTableDef()
        {
            // Array slots fix the column order. The indexes below pick columns by slot number, so
            // inserting or reordering a column here silently changes which columns each index
            // covers.
            ColumnDefinition[] columnList = new ColumnDefinition[6];
            columnList[0] = new ColumnDefinition("aadbconnectnum", DataType.Integer);
            columnList[0].Property = "_aadbconnectnum";
            columnList[0].IsPrimary = true;
            columnList[0].IsIdentity = false;
            // Only the primary key column carries a nonzero MaxNumKey; all five other columns use
            // 0.
            columnList[0].MaxNumKey = 1315;
            columnList[1] = new ColumnDefinition("aahostnum", DataType.Integer);
            columnList[1].Property = "_aahostnum";
            columnList[1].IsPrimary = false;
            columnList[1].IsIdentity = false;
            columnList[1].MaxNumKey = 0;
            // The only text column, typed Varchar with a size of 64000, which matches the
            // VarcharColumn handle in Columns.
            columnList[2] = new ColumnDefinition("dbconnectioninfo", DataType.Varchar, (long)64000);
            columnList[2].Property = "_dbconnectioninfo";
            columnList[2].IsPrimary = false;
            columnList[2].IsIdentity = false;
            columnList[2].MaxNumKey = 0;
            columnList[3] = new ColumnDefinition("dbconnectiontype", DataType.Integer);
            columnList[3].Property = "_dbconnectiontype";
            columnList[3].IsPrimary = false;
            columnList[3].IsIdentity = false;
            columnList[3].MaxNumKey = 0;
            columnList[4] = new ColumnDefinition("aatenantnum", DataType.Integer);
            columnList[4].Property = "_aatenantnum";
            columnList[4].IsPrimary = false;
            columnList[4].IsIdentity = false;
            columnList[4].MaxNumKey = 0;
            columnList[5] = new ColumnDefinition("flags", DataType.Integer);
            columnList[5].Property = "_flags";
            columnList[5].IsPrimary = false;
            columnList[5].IsIdentity = false;
            columnList[5].MaxNumKey = 0;

            IndexDefinition[] indexList = new IndexDefinition[3];
            // Unique on the primary key alone, so no two rows can share aadbconnectnum.
            indexList[0] = new IndexDefinition("aadbconnect1", new ColumnDefinition[] { columnList[0] }, DbSpace.Index);
            indexList[0].IsUnique = true;                
            
            // Slots 1 and 3 are aahostnum and dbconnectiontype. The index is not unique, so it
            // does not stop one host from holding several rows of the same type.
            indexList[1] = new IndexDefinition("aadbconnect2", new ColumnDefinition[] { columnList[1], columnList[3] }, DbSpace.Index);
            // Slots 4 and 3 give a tenant-then-type lookup, with aatenantnum as the leading
            // column.
            indexList[2] = new IndexDefinition("aadbconnect3", new ColumnDefinition[] { columnList[4] , columnList[3] }, DbSpace.Index);

            // Columns and indexes use the DbSpace.Index space and the "dranerel" owner; the audit
            // tables use the same.
            return new TableDefinition("aadbconnect", columnList, indexList, DbSpace.Index, typeof(aadbconnect), "dranerel");
        }

        public aadbconnect()
        {
        }


    }
}
