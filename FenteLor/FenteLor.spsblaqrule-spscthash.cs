/*
 * Maps four database tables to serializable DataObject subclasses, one class per table, all built
 * to the same pattern. Each class builds its TableDefinition once, from a static initializer, and
 * exposes typed column handles plus the same column names as plain strings. It keeps one private
 * field per column behind a property that writes through setFieldIfDifferent, and registers a map
 * action that binds those fields to the column handles. SetMaxnumKey fills a zero primary key from
 * KeyGenerator. spsctconfig and spscthash share the column name spscthashnum, and spsblaqrule and
 * spscolumnsearch share spsblaqactionnum.
 */
using Meldanix.ADCU;
using Meldanix.Data;
using Microsoft.Extensions.Logging;
using System;

namespace FenteLor
{
    /// <summary>
    /// Row object for the spsblaqrule table: five columns, with spsblaqrulenum as primary key, and
    /// keywordvalue as its only string column.
    /// </summary>
    [Serializable]
    public sealed class spsblaqrule : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Each handle is created against _tableDef. Reading that outer static field runs
            /// spsblaqrule's static initializer first, so initTableDef has built the definition
            /// before any handle exists. The name passed is the same text as a column name in
            /// initTableDef, but the two are spelled separately, so a rename has to touch both.
            /// </summary>
            public static readonly IntegerColumn SPSBLAQRULENUM = DatabaseColumn.Create<IntegerColumn>("spsblaqrulenum", _tableDef);
            public static readonly IntegerColumn SPSBLAQACTIONNUM = DatabaseColumn.Create<IntegerColumn>("spsblaqactionnum", _tableDef);
            public static readonly IntegerColumn KEYID = DatabaseColumn.Create<IntegerColumn>("keyid", _tableDef);
            public static readonly CharColumn KEYWORDVALUE = DatabaseColumn.Create<CharColumn>("keywordvalue", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the five handles in the same order as the column definitions and the map
            /// action; a column added elsewhere is not picked up here by itself.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SPSBLAQRULENUM, SPSBLAQACTIONNUM, KEYID, KEYWORDVALUE, FLAGS });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// String constants for code that needs a column name as text; they repeat the strings
            /// in Columns and initTableDef, and nothing checks them against each other.
            /// </summary>
            public const string SPSBLAQRULENUM = "spsblaqrulenum";
            public const string SPSBLAQACTIONNUM = "spsblaqactionnum";
            public const string KEYID = "keyid";
            public const string KEYWORDVALUE = "keywordvalue";
            public const string FLAGS = "flags";
        }

        // create the private members
        private long _spsblaqrulenum;
        /// <summary>
        /// Backing fields, one per column, each passed by ref to the mapper. The long fields start
        /// at 0, which SetMaxnumKey reads as an unset key for the primary column. keywordvalue
        /// starts at the shared Common.Default.ONBASE_DEFAULT_STRING rather than null.
        /// </summary>
        private long _spsblaqactionnum;
        private long _keyid;
        private string _keywordvalue = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        /// <summary>
        /// Cache for TableName, filled on its first read.
        /// </summary>
        static String _tableName;

        /// <summary>
        /// Every instance returns the same static _tableDef built once by initTableDef, so the
        /// definition is shared by all objects of this class, not held per object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        // create the public properties
        public long spsblaqrulenum
        {
            get
            {
                return _spsblaqrulenum;
            }

            set
            {
                // Every setter in these classes follows this form: the backing field by ref, the
                // new value, and the column name as text, which is typed separately from
                // initTableDef and ColumnNames.
                setFieldIfDifferent(ref _spsblaqrulenum, value, "spsblaqrulenum");
            }
        }

        public long spsblaqactionnum
        {
            get
            {
                return _spsblaqactionnum;
            }

            set
            {
                setFieldIfDifferent(ref _spsblaqactionnum, value, "spsblaqactionnum");
            }
        }

        public long keyid
        {
            get
            {
                return _keyid;
            }

            set
            {
                setFieldIfDifferent(ref _keyid, value, "keyid");
            }
        }

        public string keywordvalue
        {
            get
            {
                return _keywordvalue;
            }

            set
            {
                // Stored in a CHAR column of length 250 per initTableDef; this setter itself does
                // not check length.
                setFieldIfDifferent(ref _keywordvalue, value, "keywordvalue");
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

        public static String TableName
        {
            get
            {
                // On first read this stores typeof(spsblaqrule).Name, the text spsblaqrule. That
                // equals the table name given to TableDefinition only because the class and table
                // are spelled the same; renaming the class would change TableName but not the
                // table.
                if (_tableName == null)
                {
                    _tableName = typeof(spsblaqrule).Name;
                }

                return _tableName;
            }
        }

        // table definition initialization
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Hands the builder an action instead of mapping directly. Inside it, each backing field
        /// of this instance is passed by ref together with its handle from Columns, so touching
        /// Columns here also triggers that nested class's static setup.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Order follows the column definitions; long fields pair with IntegerColumn
                // handles and the string field with the CharColumn handle.
                objectMapper.MapColumn(ref _spsblaqrulenum, FenteLor.spsblaqrule.Columns.SPSBLAQRULENUM);
                objectMapper.MapColumn(ref _spsblaqactionnum, FenteLor.spsblaqrule.Columns.SPSBLAQACTIONNUM);
                objectMapper.MapColumn(ref _keyid, FenteLor.spsblaqrule.Columns.KEYID);
                objectMapper.MapColumn(ref _keywordvalue, FenteLor.spsblaqrule.Columns.KEYWORDVALUE);
                objectMapper.MapColumn(ref _flags, FenteLor.spsblaqrule.Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(String dataSourceName)
        {
            // max number specified
            if (spsblaqrulenum == 0)
            {
                // A key is assigned only while spsblaqrulenum is still 0, so a key already set or
                // loaded is kept. A new object holding 0 gets a value from KeyGenerator for
                // LegacyKeys.SPSBlaqRuleNum from the named data source, while one holding 17 stays
                // 17. The assignment goes through the property, so it takes the same
                // setFieldIfDifferent path as any other write.
                spsblaqrulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SPSBlaqRuleNum);
            }
        }

        /// <summary>
        /// Fixed at false for this table; nothing in the class varies it per instance.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the schema once, when _tableDef is initialized: five column definitions, two
        /// indexes, and the table itself, all in DbSpace.MISC.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // columns
            var ColumnDefinition_1 = new ColumnDefinition("spsblaqrulenum", Meldanix.Data.DataType.INTEGER);
            // Property holds the backing field's name as plain text, which the compiler does not
            // check against the field declared above. The primary column is marked as not
            // identity, and SetMaxnumKey is the code here that fills its value.
            ColumnDefinition_1.Property = "_spsblaqrulenum";
            ColumnDefinition_1.IsPrimary = true;
            ColumnDefinition_1.IsIdentity = false;
            // Only the primary column gets a non-zero MaxNumKey; every other column in this table
            // is set to 0.
            ColumnDefinition_1.MaxNumKey = 404;
            var ColumnDefinition_2 = new ColumnDefinition("spsblaqactionnum", Meldanix.Data.DataType.INTEGER);
            ColumnDefinition_2.Property = "_spsblaqactionnum";
            ColumnDefinition_2.IsPrimary = false;
            ColumnDefinition_2.IsIdentity = false;
            ColumnDefinition_2.MaxNumKey = 0;
            var ColumnDefinition_3 = new ColumnDefinition("keyid", Meldanix.Data.DataType.INTEGER);
            ColumnDefinition_3.Property = "_keyid";
            ColumnDefinition_3.IsPrimary = false;
            ColumnDefinition_3.IsIdentity = false;
            ColumnDefinition_3.MaxNumKey = 0;
            // The only column in this table defined with an explicit length.
            var ColumnDefinition_4 = new ColumnDefinition("keywordvalue", Meldanix.Data.DataType.CHAR, 250);
            ColumnDefinition_4.Property = "_keywordvalue";
            ColumnDefinition_4.IsPrimary = false;
            ColumnDefinition_4.IsIdentity = false;
            ColumnDefinition_4.MaxNumKey = 0;
            var ColumnDefinition_5 = new ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            ColumnDefinition_5.Property = "_flags";
            ColumnDefinition_5.IsPrimary = false;
            ColumnDefinition_5.IsIdentity = false;
            ColumnDefinition_5.MaxNumKey = 0;

            // indexes
            var IndexDefinition_1 = new IndexDefinition("spsblaqrule1", new ColumnDefinition[] { ColumnDefinition_1 }, DbSpace.MISC);
            // Index spsblaqrule1 covers the primary key alone and is marked unique.
            IndexDefinition_1.IsUnique = true;
            // spsblaqrule2 covers spsblaqactionnum alone and gets no IsUnique setting here. The
            // returned TableDefinition lists the columns in the same order as Columns.All and
            // passes typeof(spsblaqrule) with the table name.
            var IndexDefinition_2 = new IndexDefinition("spsblaqrule2", new ColumnDefinition[] { ColumnDefinition_2 }, DbSpace.MISC);

            // table definition
            return new TableDefinition("spsblaqrule", new ColumnDefinition[] { ColumnDefinition_1, ColumnDefinition_2, ColumnDefinition_3, ColumnDefinition_4, ColumnDefinition_5 },
                new IndexDefinition[] { IndexDefinition_1, IndexDefinition_2 }, DbSpace.MISC, typeof(spsblaqrule), "dranerel");
        }

        // table definition default constructor
        public spsblaqrule() : base() { }
    }

    /// <summary>
    /// Row object for spscolumnsearch, built like spsblaqrule but with four integer columns and no
    /// string column. spscolsearchnum is its primary key, and it also has a spsblaqactionnum
    /// column.
    /// </summary>
    [Serializable]
    public sealed class spscolumnsearch : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here forces this class's own static initializer, so these handles
            /// bind to spscolumnsearch's definition, not to a sibling class that uses the same
            /// column names such as spsblaqactionnum or flags.
            /// </summary>
            public static readonly IntegerColumn SPSCOLSEARCHNUM = DatabaseColumn.Create<IntegerColumn>("spscolsearchnum", _tableDef);
            public static readonly IntegerColumn SPSBLAQACTIONNUM = DatabaseColumn.Create<IntegerColumn>("spsblaqactionnum", _tableDef);
            public static readonly IntegerColumn SPSMAPPINGNUM = DatabaseColumn.Create<IntegerColumn>("spsmappingnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SPSCOLSEARCHNUM, SPSBLAQACTIONNUM, SPSMAPPINGNUM, FLAGS });
        }

        public static class ColumnNames
        {
            public const string SPSCOLSEARCHNUM = "spscolsearchnum";
            public const string SPSBLAQACTIONNUM = "spsblaqactionnum";
            public const string SPSMAPPINGNUM = "spsmappingnum";
            public const string FLAGS = "flags";
        }

        // create the private members
        private long _spscolsearchnum;
        /// <summary>
        /// Every backing field here is a long, so each starts at 0, and no explicit default is
        /// needed.
        /// </summary>
        private long _spsblaqactionnum;
        private long _spsmappingnum;
        private long _flags;
        static String _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        // create the public properties
        public long spscolsearchnum
        {
            get
            {
                return _spscolsearchnum;
            }

            set
            {
                // Same write path as the other classes: the field by ref plus the column name as
                // text.
                setFieldIfDifferent(ref _spscolsearchnum, value, "spscolsearchnum");
            }
        }

        public long spsblaqactionnum
        {
            get
            {
                return _spsblaqactionnum;
            }

            set
            {
                setFieldIfDifferent(ref _spsblaqactionnum, value, "spsblaqactionnum");
            }
        }

        public long spsmappingnum
        {
            get
            {
                return _spsmappingnum;
            }

            set
            {
                setFieldIfDifferent(ref _spsmappingnum, value, "spsmappingnum");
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

        public static String TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Caches typeof(spscolumnsearch).Name, which matches the table string in
                    // initTableDef only by spelling.
                    _tableName = typeof(spscolumnsearch).Name;
                }

                return _tableName;
            }
        }

        // table definition initialization
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // All four fields are longs mapped to IntegerColumn handles, in definition order.
                objectMapper.MapColumn(ref _spscolsearchnum, FenteLor.spscolumnsearch.Columns.SPSCOLSEARCHNUM);
                objectMapper.MapColumn(ref _spsblaqactionnum, FenteLor.spscolumnsearch.Columns.SPSBLAQACTIONNUM);
                objectMapper.MapColumn(ref _spsmappingnum, FenteLor.spscolumnsearch.Columns.SPSMAPPINGNUM);
                objectMapper.MapColumn(ref _flags, FenteLor.spscolumnsearch.Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(String dataSourceName)
        {
            // max number specified
            if (spscolsearchnum == 0)
            {
                // Only a zero spscolsearchnum is replaced, here from LegacyKeys.SPSColSearchNum.
                // Each class names its own LegacyKeys entry, so this line is where that entry
                // would change if the method were copied to another class.
                spscolsearchnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SPSColSearchNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Same shape as spsblaqrule's definition: four INTEGER columns, a primary key on
        /// spscolsearchnum with a unique index, and a second index on spsblaqactionnum.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // columns
            var ColumnDefinition_1 = new ColumnDefinition("spscolsearchnum", Meldanix.Data.DataType.INTEGER);
            ColumnDefinition_1.Property = "_spscolsearchnum";
            ColumnDefinition_1.IsPrimary = true;
            ColumnDefinition_1.IsIdentity = false;
            // As in the other tables, the primary column is the only one with a non-zero
            // MaxNumKey.
            ColumnDefinition_1.MaxNumKey = 403;
            var ColumnDefinition_2 = new ColumnDefinition("spsblaqactionnum", Meldanix.Data.DataType.INTEGER);
            ColumnDefinition_2.Property = "_spsblaqactionnum";
            ColumnDefinition_2.IsPrimary = false;
            ColumnDefinition_2.IsIdentity = false;
            ColumnDefinition_2.MaxNumKey = 0;
            var ColumnDefinition_3 = new ColumnDefinition("spsmappingnum", Meldanix.Data.DataType.INTEGER);
            ColumnDefinition_3.Property = "_spsmappingnum";
            ColumnDefinition_3.IsPrimary = false;
            ColumnDefinition_3.IsIdentity = false;
            ColumnDefinition_3.MaxNumKey = 0;
            var ColumnDefinition_4 = new ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            ColumnDefinition_4.Property = "_flags";
            ColumnDefinition_4.IsPrimary = false;
            ColumnDefinition_4.IsIdentity = false;
            ColumnDefinition_4.MaxNumKey = 0;

            // indexes
            var IndexDefinition_1 = new IndexDefinition("spscolumnsearch1", new ColumnDefinition[] { ColumnDefinition_1 }, DbSpace.MISC);
            IndexDefinition_1.IsUnique = true;
            // spscolumnsearch2 covers spsblaqactionnum alone; spsmappingnum and flags are in no
            // index of this definition.
            var IndexDefinition_2 = new IndexDefinition("spscolumnsearch2", new ColumnDefinition[] { ColumnDefinition_2 }, DbSpace.MISC);

            // table definition
            return new TableDefinition("spscolumnsearch", new ColumnDefinition[] { ColumnDefinition_1, ColumnDefinition_2, ColumnDefinition_3, ColumnDefinition_4 },
                new IndexDefinition[] { IndexDefinition_1, IndexDefinition_2 }, DbSpace.MISC, typeof(spscolumnsearch), "dranerel");
        }

        // table definition default constructor
        public spscolumnsearch() : base() { }
    }

    /// <summary>
    /// Row object for spsctconfig: primary key spsctconfignum, a string column spssiteguid, and a
    /// spscthashnum column named like the primary key of spscthash.
    /// </summary>
    [Serializable]
    public sealed class spsctconfig : DataObject
    {
        public static class Columns
        {
            public static readonly IntegerColumn SPSCTCONFIGNUM = DatabaseColumn.Create<IntegerColumn>("spsctconfignum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            /// <summary>
            /// SPSSITEGUID is a CharColumn, matching its string field and the CHAR definition; the
            /// other four handles are integer columns.
            /// </summary>
            public static readonly CharColumn SPSSITEGUID = DatabaseColumn.Create<CharColumn>("spssiteguid", _tableDef);
            public static readonly IntegerColumn SPSCTHASHNUM = DatabaseColumn.Create<IntegerColumn>("spscthashnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SPSCTCONFIGNUM, ITEMTYPENUM, SPSSITEGUID, SPSCTHASHNUM, FLAGS });
        }

        public static class ColumnNames
        {
            public const string SPSCTCONFIGNUM = "spsctconfignum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string SPSSITEGUID = "spssiteguid";
            public const string SPSCTHASHNUM = "spscthashnum";
            public const string FLAGS = "flags";
        }

        // create the private members
        private long _spsctconfignum;
        private long _itemtypenum;
        /// <summary>
        /// spssiteguid is the only string field here and starts at the shared default string, not
        /// null.
        /// </summary>
        private string _spssiteguid = Common.Default.ONBASE_DEFAULT_STRING;
        private long _spscthashnum;
        private long _flags;
        static String _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        // create the public properties
        public long spsctconfignum
        {
            get
            {
                return _spsctconfignum;
            }

            set
            {
                setFieldIfDifferent(ref _spsctconfignum, value, "spsctconfignum");
            }
        }

        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }

            set
            {
                setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
            }
        }

        public string spssiteguid
        {
            get
            {
                return _spssiteguid;
            }

            set
            {
                // Stored in a CHAR column of length 36 per initTableDef; the setter does not check
                // length or format.
                setFieldIfDifferent(ref _spssiteguid, value, "spssiteguid");
            }
        }

        public long spscthashnum
        {
            get
            {
                return _spscthashnum;
            }

            set
            {
                setFieldIfDifferent(ref _spscthashnum, value, "spscthashnum");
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

        public static String TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Caches typeof(spsctconfig).Name, which matches the table string in
                    // initTableDef only by spelling.
                    _tableName = typeof(spsctconfig).Name;
                }

                return _tableName;
            }
        }

        // table definition initialization
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _spsctconfignum, FenteLor.spsctconfig.Columns.SPSCTCONFIGNUM);
                objectMapper.MapColumn(ref _itemtypenum, FenteLor.spsctconfig.Columns.ITEMTYPENUM);
                // Five mappings, one per column, in definition order; spssiteguid is the only
                // string among them.
                objectMapper.MapColumn(ref _spssiteguid, FenteLor.spsctconfig.Columns.SPSSITEGUID);
                objectMapper.MapColumn(ref _spscthashnum, FenteLor.spsctconfig.Columns.SPSCTHASHNUM);
                objectMapper.MapColumn(ref _flags, FenteLor.spsctconfig.Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(String dataSourceName)
        {
            // max number specified
            if (spsctconfignum == 0)
            {
                // Replaces spsctconfignum only while it is 0, drawing from
                // LegacyKeys.SPSCTConfigNum, so a config row that already has its number keeps it.
                spsctconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SPSCTConfigNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Five columns, a unique index on the primary key, and a two-column second index, all in
        /// DbSpace.MISC.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // columns
            var ColumnDefinition_1 = new ColumnDefinition("spsctconfignum", Meldanix.Data.DataType.INTEGER);
            ColumnDefinition_1.Property = "_spsctconfignum";
            ColumnDefinition_1.IsPrimary = true;
            ColumnDefinition_1.IsIdentity = false;
            // Non-zero MaxNumKey only on the primary column, as in the other tables.
            ColumnDefinition_1.MaxNumKey = 407;
            var ColumnDefinition_2 = new ColumnDefinition("itemtypenum", Meldanix.Data.DataType.INTEGER);
            ColumnDefinition_2.Property = "_itemtypenum";
            ColumnDefinition_2.IsPrimary = false;
            ColumnDefinition_2.IsIdentity = false;
            ColumnDefinition_2.MaxNumKey = 0;
            // Length 36 makes spssiteguid the only sized column in this table.
            var ColumnDefinition_3 = new ColumnDefinition("spssiteguid", Meldanix.Data.DataType.CHAR, 36);
            ColumnDefinition_3.Property = "_spssiteguid";
            ColumnDefinition_3.IsPrimary = false;
            ColumnDefinition_3.IsIdentity = false;
            ColumnDefinition_3.MaxNumKey = 0;
            var ColumnDefinition_4 = new ColumnDefinition("spscthashnum", Meldanix.Data.DataType.INTEGER);
            ColumnDefinition_4.Property = "_spscthashnum";
            ColumnDefinition_4.IsPrimary = false;
            ColumnDefinition_4.IsIdentity = false;
            ColumnDefinition_4.MaxNumKey = 0;
            var ColumnDefinition_5 = new ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            ColumnDefinition_5.Property = "_flags";
            ColumnDefinition_5.IsPrimary = false;
            ColumnDefinition_5.IsIdentity = false;
            ColumnDefinition_5.MaxNumKey = 0;

            // indexes
            var IndexDefinition_1 = new IndexDefinition("spsctconfig1", new ColumnDefinition[] { ColumnDefinition_1 }, DbSpace.MISC);
            IndexDefinition_1.IsUnique = true;
            // spsctconfig2 is the only index in these tables that covers two columns. It lists
            // spssiteguid first, then spscthashnum, and it gets no IsUnique setting here.
            var IndexDefinition_2 = new IndexDefinition("spsctconfig2", new ColumnDefinition[] { ColumnDefinition_3, ColumnDefinition_4 }, DbSpace.MISC);

            // table definition
            return new TableDefinition("spsctconfig", new ColumnDefinition[] { ColumnDefinition_1, ColumnDefinition_2, ColumnDefinition_3, ColumnDefinition_4, ColumnDefinition_5 },
                new IndexDefinition[] { IndexDefinition_1, IndexDefinition_2 }, DbSpace.MISC, typeof(spsctconfig), "dranerel");
        }

        // table definition default constructor
        public spsctconfig() : base() { }
    }

    /// <summary>
    /// Row object for spscthash: a numeric key, a fixed-length CHAR hash value, and a wide VARCHAR
    /// content type id.
    /// </summary>
    [Serializable]
    public sealed class spscthash : DataObject
    {
        public static class Columns
        {
            public static readonly IntegerColumn SPSCTHASHNUM = DatabaseColumn.Create<IntegerColumn>("spscthashnum", _tableDef);
            public static readonly CharColumn SPSCTHASHVALUE = DatabaseColumn.Create<CharColumn>("spscthashvalue", _tableDef);
            /// <summary>
            /// SPSCONTENTTYPEID is the only VarcharColumn in these classes, though its field is
            /// still a plain string.
            /// </summary>
            public static readonly VarcharColumn SPSCONTENTTYPEID = DatabaseColumn.Create<VarcharColumn>("spscontenttypeid", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SPSCTHASHNUM, SPSCTHASHVALUE, SPSCONTENTTYPEID });
        }

        public static class ColumnNames
        {
            public const string SPSCTHASHNUM = "spscthashnum";
            public const string SPSCTHASHVALUE = "spscthashvalue";
            public const string SPSCONTENTTYPEID = "spscontenttypeid";
        }

        // create the private members
        private long _spscthashnum;
        /// <summary>
        /// Both string fields start at the shared default string rather than null, and the key
        /// starts at 0 for SetMaxnumKey.
        /// </summary>
        private string _spscthashvalue = Common.Default.ONBASE_DEFAULT_STRING;
        private string _spscontenttypeid = Common.Default.ONBASE_DEFAULT_STRING;
        static String _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        // create the public properties
        public long spscthashnum
        {
            get
            {
                return _spscthashnum;
            }

            set
            {
                setFieldIfDifferent(ref _spscthashnum, value, "spscthashnum");
            }
        }

        public string spscthashvalue
        {
            get
            {
                return _spscthashvalue;
            }

            set
            {
                // Stored in a CHAR column of length 100 per initTableDef; the setter does not
                // check length.
                setFieldIfDifferent(ref _spscthashvalue, value, "spscthashvalue");
            }
        }

        public string spscontenttypeid
        {
            get
            {
                return _spscontenttypeid;
            }

            set
            {
                // Stored in a VARCHAR of up to 64000 per initTableDef, far wider than any other
                // column in these tables.
                setFieldIfDifferent(ref _spscontenttypeid, value, "spscontenttypeid");
            }
        }

        public static String TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Caches typeof(spscthash).Name, which matches the table string in
                    // initTableDef only by spelling.
                    _tableName = typeof(spscthash).Name;
                }

                return _tableName;
            }
        }

        // table definition initialization
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Three mappings in definition order: the long key to an IntegerColumn, then the
                // two strings to CharColumn and VarcharColumn handles.
                objectMapper.MapColumn(ref _spscthashnum, FenteLor.spscthash.Columns.SPSCTHASHNUM);
                objectMapper.MapColumn(ref _spscthashvalue, FenteLor.spscthash.Columns.SPSCTHASHVALUE);
                objectMapper.MapColumn(ref _spscontenttypeid, FenteLor.spscthash.Columns.SPSCONTENTTYPEID);
            });
        }

        public override void SetMaxnumKey(String dataSourceName)
        {
            // max number specified
            if (spscthashnum == 0)
            {
                // Only a zero spscthashnum is replaced, from LegacyKeys.SPSCTHashNum; a number
                // already set, for example one copied in from elsewhere, stays as it is.
                spscthashnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SPSCTHashNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Three columns and two indexes. This is the only definition here that uses VARCHAR.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // columns
            var ColumnDefinition_1 = new ColumnDefinition("spscthashnum", Meldanix.Data.DataType.INTEGER);
            ColumnDefinition_1.Property = "_spscthashnum";
            ColumnDefinition_1.IsPrimary = true;
            ColumnDefinition_1.IsIdentity = false;
            // Non-zero MaxNumKey only on the primary column.
            ColumnDefinition_1.MaxNumKey = 408;
            var ColumnDefinition_2 = new ColumnDefinition("spscthashvalue", Meldanix.Data.DataType.CHAR, 100);
            ColumnDefinition_2.Property = "_spscthashvalue";
            ColumnDefinition_2.IsPrimary = false;
            ColumnDefinition_2.IsIdentity = false;
            ColumnDefinition_2.MaxNumKey = 0;
            // VARCHAR with length 64000, unlike the fixed CHAR used for every other string column
            // in these tables.
            var ColumnDefinition_3 = new ColumnDefinition("spscontenttypeid", Meldanix.Data.DataType.VARCHAR, 64000);
            ColumnDefinition_3.Property = "_spscontenttypeid";
            ColumnDefinition_3.IsPrimary = false;
            ColumnDefinition_3.IsIdentity = false;
            ColumnDefinition_3.MaxNumKey = 0;

            // indexes
            var IndexDefinition_1 = new IndexDefinition("spscthash1", new ColumnDefinition[] { ColumnDefinition_1 }, DbSpace.MISC);
            IndexDefinition_1.IsUnique = true;
            // spscthash2 covers spscthashvalue and gets no IsUnique setting here; the wide
            // spscontenttypeid column is in no index.
            var IndexDefinition_2 = new IndexDefinition("spscthash2", new ColumnDefinition[] { ColumnDefinition_2 }, DbSpace.MISC);

            // table definition
            return new TableDefinition("spscthash", new ColumnDefinition[] { ColumnDefinition_1, ColumnDefinition_2, ColumnDefinition_3 },
                new IndexDefinition[] { IndexDefinition_1, IndexDefinition_2 }, DbSpace.MISC, typeof(spscthash), "dranerel");
        }

        // table definition default constructor
        public spscthash() : base() { }
    }
}
