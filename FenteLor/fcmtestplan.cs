/*
 * Maps one row of the fcmtestplan table onto an object whose eleven integer columns are held as
 * long fields. A static table definition, built once by initTableDef, is shared by every instance
 * and by the Columns class, whose column objects are created against it. InitializeColumns binds
 * each private field by reference to its column, and each property setter passes its value to
 * setFieldIfDifferent along with the column's name. The primary key fctestplannum is filled by
 * SetMaxnumKey from the key generator only while it is still zero, so a key assigned beforehand is
 * kept.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    [Serializable]
    public sealed class fcmtestplan : DataObject
    {
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Returns the shared static definition rather than building a new one for each object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Primary key of the row. Zero means no key has been assigned yet, which is the case
        /// SetMaxnumKey tests for.
        /// </summary>
        long _fctestplannum;
        /// <summary>
        /// Like every column here, this is a long in C# and an INTEGER in initTableDef, and the
        /// same holds for each property below.
        /// </summary>
        public long fctestplannum
        {
            get
            {
                return _fctestplannum;
            }
            set 
            {
                // The name string must match the literal used in Columns, ColumnNames and
                // initTableDef, because the four are kept as separate literals and nothing ties
                // them together.
                setFieldIfDifferent(ref _fctestplannum, value, "fctestplannum");
            }
        }
        long _fcjournalentrynum;
        public long fcjournalentrynum
        {
            get
            {
                return _fcjournalentrynum;
            }
            set 
            {
                setFieldIfDifferent(ref _fcjournalentrynum, value, "fcjournalentrynum");
            }
        }
        long _fcgeneratemonthmap;
        public long fcgeneratemonthmap
        {
            get
            {
                return _fcgeneratemonthmap;
            }
            set 
            {
                setFieldIfDifferent(ref _fcgeneratemonthmap, value, "fcgeneratemonthmap");
            }
        }
        long _fcbackdatecount;
        public long fcbackdatecount
        {
            get
            {
                return _fcbackdatecount;
            }
            set 
            {
                setFieldIfDifferent(ref _fcbackdatecount, value, "fcbackdatecount");
            }
        }
        long _testerusernum;
        public long testerusernum
        {
            get
            {
                return _testerusernum;
            }
            set 
            {
                setFieldIfDifferent(ref _testerusernum, value, "testerusernum");
            }
        }
        long _reviewerusernum;
        public long reviewerusernum
        {
            get
            {
                return _reviewerusernum;
            }
            set 
            {
                setFieldIfDifferent(ref _reviewerusernum, value, "reviewerusernum");
            }
        }
        long _reviewer2usernum;
        public long reviewer2usernum
        {
            get
            {
                return _reviewer2usernum;
            }
            set 
            {
                setFieldIfDifferent(ref _reviewer2usernum, value, "reviewer2usernum");
            }
        }
        long _flags;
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
        long _fctestplantextid;
        public long fctestplantextid
        {
            get
            {
                return _fctestplantextid;
            }
            set 
            {
                setFieldIfDifferent(ref _fctestplantextid, value, "fctestplantextid");
            }
        }
        long _fctestplanstatus;
        public long fctestplanstatus
        {
            get
            {
                return _fctestplanstatus;
            }
            set 
            {
                setFieldIfDifferent(ref _fctestplanstatus, value, "fctestplanstatus");
            }
        }
        long _fctimestogenerate;
        public long fctimestogenerate
        {
            get
            {
                return _fctimestogenerate;
            }
            set 
            {
                setFieldIfDifferent(ref _fctimestogenerate, value, "fctimestogenerate");
            }
        }
        /// <summary>
        /// Column objects used by the field mapping. Each is created against _tableDef, so touching
        /// this class first forces the outer static initializer to run and build the definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn FCTESTPLANNUM = DatabaseColumn.Create<IntegerColumn>("fctestplannum", _tableDef);
            public static readonly IntegerColumn FCJOURNALENTRYNUM = DatabaseColumn.Create<IntegerColumn>("fcjournalentrynum", _tableDef);
            public static readonly IntegerColumn FCGENERATEMONTHMAP = DatabaseColumn.Create<IntegerColumn>("fcgeneratemonthmap", _tableDef);
            public static readonly IntegerColumn FCBACKDATECOUNT = DatabaseColumn.Create<IntegerColumn>("fcbackdatecount", _tableDef);
            public static readonly IntegerColumn TESTERUSERNUM = DatabaseColumn.Create<IntegerColumn>("testerusernum", _tableDef);
            public static readonly IntegerColumn REVIEWERUSERNUM = DatabaseColumn.Create<IntegerColumn>("reviewerusernum", _tableDef);
            public static readonly IntegerColumn REVIEWER2USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer2usernum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn FCTESTPLANTEXTID = DatabaseColumn.Create<IntegerColumn>("fctestplantextid", _tableDef);
            public static readonly IntegerColumn FCTESTPLANSTATUS = DatabaseColumn.Create<IntegerColumn>("fctestplanstatus", _tableDef);
            public static readonly IntegerColumn FCTIMESTOGENERATE = DatabaseColumn.Create<IntegerColumn>("fctimestogenerate", _tableDef);
            /// <summary>
            /// All lists the columns in the same order as colList in initTableDef. A new column has
            /// to be added here, to colList, to the map action, to ColumnNames and as a field with
            /// its property.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FCTESTPLANNUM, FCJOURNALENTRYNUM, FCGENERATEMONTHMAP, FCBACKDATECOUNT, TESTERUSERNUM, REVIEWERUSERNUM, REVIEWER2USERNUM, FLAGS, FCTESTPLANTEXTID, FCTESTPLANSTATUS, FCTIMESTOGENERATE });
        }

        /// <summary>
        /// Compile-time constants for the same names, usable where a readonly column object cannot
        /// be, such as in attribute arguments or case labels.
        /// </summary>
        public static class ColumnNames
        {
            public const string FCTESTPLANNUM = "fctestplannum";
            public const string FCJOURNALENTRYNUM = "fcjournalentrynum";
            public const string FCGENERATEMONTHMAP = "fcgeneratemonthmap";
            public const string FCBACKDATECOUNT = "fcbackdatecount";
            public const string TESTERUSERNUM = "testerusernum";
            public const string REVIEWERUSERNUM = "reviewerusernum";
            public const string REVIEWER2USERNUM = "reviewer2usernum";
            public const string FLAGS = "flags";
            public const string FCTESTPLANTEXTID = "fctestplantextid";
            public const string FCTESTPLANSTATUS = "fctestplanstatus";
            public const string FCTIMESTOGENERATE = "fctimestogenerate";
        }

        static string _tableName;
        public static string TableName
        {
            get
            {
                // Filled on first read from the type name, which yields fcmtestplan, the same
                // string given as the table name in initTableDef. Renaming the class would change
                // this value but not that literal.
                if (_tableName == null)
                {
                    _tableName = typeof(fcmtestplan).Name;
                }
                return _tableName;
            }
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is passed by reference, so mapping reads and writes the backing fields
            // directly and does not go through the property setters. The order follows colList.
            builder.SetMapAction((objectMapper) => { objectMapper.MapColumn(ref _fctestplannum, Columns.FCTESTPLANNUM);
             objectMapper.MapColumn(ref _fcjournalentrynum, Columns.FCJOURNALENTRYNUM);
             objectMapper.MapColumn(ref _fcgeneratemonthmap, Columns.FCGENERATEMONTHMAP);
             objectMapper.MapColumn(ref _fcbackdatecount, Columns.FCBACKDATECOUNT);
             objectMapper.MapColumn(ref _testerusernum, Columns.TESTERUSERNUM);
             objectMapper.MapColumn(ref _reviewerusernum, Columns.REVIEWERUSERNUM);
             objectMapper.MapColumn(ref _reviewer2usernum, Columns.REVIEWER2USERNUM);
             objectMapper.MapColumn(ref _flags, Columns.FLAGS);
             objectMapper.MapColumn(ref _fctestplantextid, Columns.FCTESTPLANTEXTID);
             objectMapper.MapColumn(ref _fctestplanstatus, Columns.FCTESTPLANSTATUS);
             objectMapper.MapColumn(ref _fctimestogenerate, Columns.FCTIMESTOGENERATE);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A zero key counts as unassigned. For example, an object with fctestplannum 0 gets a
            // generated key, while one already set to 42 keeps 42.
            if(fctestplannum == 0) {
                // Assigning through the property rather than the field routes the generated key
                // through setFieldIfDifferent like any other change.
                fctestplannum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCTestplanNum);
            }
        }
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Fixed to false for this table, with no per-instance choice.
                return false;
            }
        }
        internal static TableDefinition initTableDef() 
        {
            // Only the first column is primary, and only it has a nonzero MaxNumKey. Each Property
            // string names the private backing field, so a renamed field must be renamed in its
            // string here too.
            var colList = new[] {
                new ColumnDefinition("fctestplannum", DataType.INTEGER) { Property = "_fctestplannum", IsPrimary = true, IsIdentity = false, MaxNumKey = 593 },
                new ColumnDefinition("fcjournalentrynum", DataType.INTEGER) { Property = "_fcjournalentrynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("fcgeneratemonthmap", DataType.INTEGER) { Property = "_fcgeneratemonthmap", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("fcbackdatecount", DataType.INTEGER) { Property = "_fcbackdatecount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("testerusernum", DataType.INTEGER) { Property = "_testerusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("reviewerusernum", DataType.INTEGER) { Property = "_reviewerusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("reviewer2usernum", DataType.INTEGER) { Property = "_reviewer2usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("flags", DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("fctestplantextid", DataType.INTEGER) { Property = "_fctestplantextid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("fctestplanstatus", DataType.INTEGER) { Property = "_fctestplanstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("fctimestogenerate", DataType.INTEGER) { Property = "_fctimestogenerate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },

                };
            // A single unique index over colList[0], the key column, kept in the same CONFIG space
            // as the table, so two rows may not share an fctestplannum.
            var indexList = new[] {
                new IndexDefinition("fcmtestplan1", new[] { colList[0] }, DbSpace.CONFIG) { IsUnique = true },

                };
            // Combines the table name, columns, indexes, storage space and this CLR type into the
            // one definition that all instances share.
            return new TableDefinition("fcmtestplan", colList, indexList, DbSpace.CONFIG, typeof(fcmtestplan), "dranerel");
        }
    }
}
