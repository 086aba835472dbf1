/*
 * Maps one row of the fcmtest table onto a serializable DataObject with nineteen columns, each
 * held in a private field and exposed through a property. The static _tableDef is built once by
 * initTableDef and describes the columns, the unique index on the key, and the table's space and
 * owner. GetTableDefinition returns that same instance, and the nested Columns fields are created
 * against it. InitializeColumns registers a map action that binds each field by reference to its
 * column object. SetMaxnumKey fills the key from a named counter while it is still zero, and every
 * property setter sends changes through setFieldIfDifferent with the column's name.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class fcmtest : DataObject
    {
        /// <summary>
        /// Key of the row; 0 means no key has been assigned yet, which is the case SetMaxnumKey
        /// checks for.
        /// </summary>
        private long _fctestnum;
        private long _fctestplannum;
        private long _fctestplantextid;
        private long _fcclosemonth;
        private long _fccloseyear;
        private long _fcteststatus;
        private long _fctestresult;
        /// <summary>
        /// Starts at the shared default date constant rather than default(DateTime), so a new
        /// object holds that value until completeddate is assigned.
        /// </summary>
        private DateTime _completeddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _fctestresultstextnum;
        private long _fcrectextnum;
        private long _fccommentnum;
        private long _testerusernum;
        private long _reviewerusernum;
        private long _reviewer2usernum;
        /// <summary>
        /// Uses the same default as _completeddate; these two are the only DateTime columns, and
        /// every other field is a long.
        /// </summary>
        private DateTime _fcrecommendapplieddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _fccloseeventnum;
        private long _fcjournalentrynum;
        private long _fcrecommendationstatus;
        private long _flags;
        /// <summary>
        /// Filled lazily by TableName; being static, it is shared by all instances.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns the single static definition built by initTableDef, the same object the Columns
        /// fields were created against, so every instance shares one schema.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Key property; writes from callers and from SetMaxnumKey both go through this setter.
        /// </summary>
        public long fctestnum
        {
            get
            {
                return _fctestnum;
            }
            set
            {
                // Changes go through setFieldIfDifferent rather than a plain assignment, and a
                // direct write to _fctestnum would bypass that call; every setter below follows
                // this pattern, passing the same string as the matching ColumnNames constant.
                setFieldIfDifferent(ref _fctestnum, value, "fctestnum");
            }
        }

        public long fctestplannum
        {
            get
            {
                return _fctestplannum;
            }
            set
            {
                setFieldIfDifferent(ref _fctestplannum, value, "fctestplannum");
            }
        }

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

        /// <summary>
        /// Month and year are stored as separate plain longs, and this class applies no range check
        /// to either, so any long value is accepted.
        /// </summary>
        public long fcclosemonth
        {
            get
            {
                return _fcclosemonth;
            }
            set
            {
                setFieldIfDifferent(ref _fcclosemonth, value, "fcclosemonth");
            }
        }

        public long fccloseyear
        {
            get
            {
                return _fccloseyear;
            }
            set
            {
                setFieldIfDifferent(ref _fccloseyear, value, "fccloseyear");
            }
        }

        public long fcteststatus
        {
            get
            {
                return _fcteststatus;
            }
            set
            {
                setFieldIfDifferent(ref _fcteststatus, value, "fcteststatus");
            }
        }

        public long fctestresult
        {
            get
            {
                return _fctestresult;
            }
            set
            {
                setFieldIfDifferent(ref _fctestresult, value, "fctestresult");
            }
        }

        /// <summary>
        /// The DateTime field goes through the same setFieldIfDifferent call as the long fields, so
        /// that method accepts fields of either type by reference.
        /// </summary>
        public DateTime completeddate
        {
            get
            {
                return _completeddate;
            }
            set
            {
                setFieldIfDifferent(ref _completeddate, value, "completeddate");
            }
        }

        public long fctestresultstextnum
        {
            get
            {
                return _fctestresultstextnum;
            }
            set
            {
                setFieldIfDifferent(ref _fctestresultstextnum, value, "fctestresultstextnum");
            }
        }

        public long fcrectextnum
        {
            get
            {
                return _fcrectextnum;
            }
            set
            {
                setFieldIfDifferent(ref _fcrectextnum, value, "fcrectextnum");
            }
        }

        public long fccommentnum
        {
            get
            {
                return _fccommentnum;
            }
            set
            {
                setFieldIfDifferent(ref _fccommentnum, value, "fccommentnum");
            }
        }

        /// <summary>
        /// Tester, reviewer and second reviewer are three independent user numbers; nothing in this
        /// class links them or prevents equal values.
        /// </summary>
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

        public DateTime fcrecommendapplieddate
        {
            get
            {
                return _fcrecommendapplieddate;
            }
            set
            {
                setFieldIfDifferent(ref _fcrecommendapplieddate, value, "fcrecommendapplieddate");
            }
        }

        public long fccloseeventnum
        {
            get
            {
                return _fccloseeventnum;
            }
            set
            {
                setFieldIfDifferent(ref _fccloseeventnum, value, "fccloseeventnum");
            }
        }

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

        public long fcrecommendationstatus
        {
            get
            {
                return _fcrecommendationstatus;
            }
            set
            {
                setFieldIfDifferent(ref _fcrecommendationstatus, value, "fcrecommendationstatus");
            }
        }

        /// <summary>
        /// Held as one long column; no individual bits are interpreted anywhere in this class.
        /// </summary>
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
        /// Resolved on the first read to the type's own name, "fcmtest", which matches the table
        /// name passed in initTableDef; later reads return the cached string. Renaming the class
        /// would change this value but not the string in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName is null)
                {
                    _tableName = typeof(fcmtest).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate instead of mapping at once; the lambda captures this instance, so
        /// each ref refers to this object's fields whenever the mapper runs it.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {

            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // Each call pairs a field, passed by ref so the mapper can read or write it, with
                // the Columns entry of the same name. Long fields pair with IntegerColumn and
                // DateTime fields with DateTimeColumn, in the same order as initTableDef.
                objectMapper.MapColumn(ref _fctestnum, Columns.FCTESTNUM);
                objectMapper.MapColumn(ref _fctestplannum, Columns.FCTESTPLANNUM);
                objectMapper.MapColumn(ref _fctestplantextid, Columns.FCTESTPLANTEXTID);
                objectMapper.MapColumn(ref _fcclosemonth, Columns.FCCLOSEMONTH);
                objectMapper.MapColumn(ref _fccloseyear, Columns.FCCLOSEYEAR);
                objectMapper.MapColumn(ref _fcteststatus, Columns.FCTESTSTATUS);
                objectMapper.MapColumn(ref _fctestresult, Columns.FCTESTRESULT);
                // One of the two DateTime mappings; the other is fcrecommendapplieddate further
                // down.
                objectMapper.MapColumn(ref _completeddate, Columns.COMPLETEDDATE);
                objectMapper.MapColumn(ref _fctestresultstextnum, Columns.FCTESTRESULTSTEXTNUM);
                objectMapper.MapColumn(ref _fcrectextnum, Columns.FCRECTEXTNUM);
                objectMapper.MapColumn(ref _fccommentnum, Columns.FCCOMMENTNUM);
                objectMapper.MapColumn(ref _testerusernum, Columns.TESTERUSERNUM);
                objectMapper.MapColumn(ref _reviewerusernum, Columns.REVIEWERUSERNUM);
                objectMapper.MapColumn(ref _reviewer2usernum, Columns.REVIEWER2USERNUM);
                objectMapper.MapColumn(ref _fcrecommendapplieddate, Columns.FCRECOMMENDAPPLIEDDATE);
                objectMapper.MapColumn(ref _fccloseeventnum, Columns.FCCLOSEEVENTNUM);
                objectMapper.MapColumn(ref _fcjournalentrynum, Columns.FCJOURNALENTRYNUM);
                objectMapper.MapColumn(ref _fcrecommendationstatus, Columns.FCRECOMMENDATIONSTATUS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Assigns a key only while fctestnum is 0. A new object with fctestnum = 0 gets a value
        /// drawn from the counter in dataSourceName, while an object already holding, say, 1234 is
        /// left unchanged, so a second call does not consume another key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (fctestnum == 0)
            {
                // Keys come from the legacy counter named FCTestNum in the given data source, not
                // from a database identity column. This matches IsIdentity = false on the key
                // column.
                // Assigning through the property records the key as a changed field, so it is
                // written out with the rest of the record.
                fctestnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCTestNum);
            }
        }

        /// <summary>
        /// Always false here, so this type reports standard key generation; its key comes from the
        /// SetMaxnumKey override above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Typed column handles created against _tableDef. Reading one of them needs fcmtest's
        /// static field, so fcmtest's type initializer, and with it initTableDef, has run before
        /// these handles are built.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn FCTESTNUM = DatabaseColumn.Create<IntegerColumn>("fctestnum", _tableDef);
            public static readonly IntegerColumn FCTESTPLANNUM = DatabaseColumn.Create<IntegerColumn>("fctestplannum", _tableDef);
            public static readonly IntegerColumn FCTESTPLANTEXTID = DatabaseColumn.Create<IntegerColumn>("fctestplantextid", _tableDef);
            public static readonly IntegerColumn FCCLOSEMONTH = DatabaseColumn.Create<IntegerColumn>("fcclosemonth", _tableDef);
            public static readonly IntegerColumn FCCLOSEYEAR = DatabaseColumn.Create<IntegerColumn>("fccloseyear", _tableDef);
            public static readonly IntegerColumn FCTESTSTATUS = DatabaseColumn.Create<IntegerColumn>("fcteststatus", _tableDef);
            public static readonly IntegerColumn FCTESTRESULT = DatabaseColumn.Create<IntegerColumn>("fctestresult", _tableDef);
            public static readonly DateTimeColumn COMPLETEDDATE = DatabaseColumn.Create<DateTimeColumn>("completeddate", _tableDef);
            public static readonly IntegerColumn FCTESTRESULTSTEXTNUM = DatabaseColumn.Create<IntegerColumn>("fctestresultstextnum", _tableDef);
            public static readonly IntegerColumn FCRECTEXTNUM = DatabaseColumn.Create<IntegerColumn>("fcrectextnum", _tableDef);
            public static readonly IntegerColumn FCCOMMENTNUM = DatabaseColumn.Create<IntegerColumn>("fccommentnum", _tableDef);
            public static readonly IntegerColumn TESTERUSERNUM = DatabaseColumn.Create<IntegerColumn>("testerusernum", _tableDef);
            public static readonly IntegerColumn REVIEWERUSERNUM = DatabaseColumn.Create<IntegerColumn>("reviewerusernum", _tableDef);
            public static readonly IntegerColumn REVIEWER2USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer2usernum", _tableDef);
            public static readonly DateTimeColumn FCRECOMMENDAPPLIEDDATE = DatabaseColumn.Create<DateTimeColumn>("fcrecommendapplieddate", _tableDef);
            public static readonly IntegerColumn FCCLOSEEVENTNUM = DatabaseColumn.Create<IntegerColumn>("fccloseeventnum", _tableDef);
            public static readonly IntegerColumn FCJOURNALENTRYNUM = DatabaseColumn.Create<IntegerColumn>("fcjournalentrynum", _tableDef);
            public static readonly IntegerColumn FCRECOMMENDATIONSTATUS = DatabaseColumn.Create<IntegerColumn>("fcrecommendationstatus", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Lists every column in the same order as the definition array. Adding a column means
            /// updating the field, the property, the map action, this list, ColumnNames and
            /// initTableDef together.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {FCTESTNUM,FCTESTPLANNUM,FCTESTPLANTEXTID,FCCLOSEMONTH,FCCLOSEYEAR,FCTESTSTATUS,FCTESTRESULT,COMPLETEDDATE,FCTESTRESULTSTEXTNUM,FCRECTEXTNUM,FCCOMMENTNUM,TESTERUSERNUM,REVIEWERUSERNUM,REVIEWER2USERNUM,FCRECOMMENDAPPLIEDDATE,FCCLOSEEVENTNUM,FCJOURNALENTRYNUM,FCRECOMMENDATIONSTATUS,FLAGS});
        }

        /// <summary>
        /// Compile-time constants equal to the column names, usable where a constant expression is
        /// required, such as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames
        {
            public const string FCTESTNUM = "fctestnum";
            public const string FCTESTPLANNUM = "fctestplannum";
            public const string FCTESTPLANTEXTID = "fctestplantextid";
            public const string FCCLOSEMONTH = "fcclosemonth";
            public const string FCCLOSEYEAR = "fccloseyear";
            public const string FCTESTSTATUS = "fcteststatus";
            public const string FCTESTRESULT = "fctestresult";
            public const string COMPLETEDDATE = "completeddate";
            public const string FCTESTRESULTSTEXTNUM = "fctestresultstextnum";
            public const string FCRECTEXTNUM = "fcrectextnum";
            public const string FCCOMMENTNUM = "fccommentnum";
            public const string TESTERUSERNUM = "testerusernum";
            public const string REVIEWERUSERNUM = "reviewerusernum";
            public const string REVIEWER2USERNUM = "reviewer2usernum";
            public const string FCRECOMMENDAPPLIEDDATE = "fcrecommendapplieddate";
            public const string FCCLOSEEVENTNUM = "fccloseeventnum";
            public const string FCJOURNALENTRYNUM = "fcjournalentrynum";
            public const string FCRECOMMENDATIONSTATUS = "fcrecommendationstatus";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Set once during type initialization by initTableDef and returned unchanged by
        /// GetTableDefinition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds the schema: nineteen column definitions, one unique index and the table
        /// descriptor. Array positions 0 to 18 follow the field declaration order.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[19];
            // Column 0 is the only column marked primary and the only one given a nonzero
            // MaxNumKey; every other column sets MaxNumKey to 0.
            columns[0] = new ColumnDefinition("fctestnum", DataType.Integer);
            // Property names the private field as a string, so renaming _fctestnum is not caught
            // by the compiler here; every column below repeats this pairing.
            columns[0].Property = "_fctestnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 592;
            columns[1] = new ColumnDefinition("fctestplannum", DataType.Integer);
            columns[1].Property = "_fctestplannum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("fctestplantextid", DataType.Integer);
            columns[2].Property = "_fctestplantextid";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("fcclosemonth", DataType.Integer);
            columns[3].Property = "_fcclosemonth";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("fccloseyear", DataType.Integer);
            columns[4].Property = "_fccloseyear";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("fcteststatus", DataType.Integer);
            columns[5].Property = "_fcteststatus";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("fctestresult", DataType.Integer);
            columns[6].Property = "_fctestresult";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            // DataType.DateTime here matches the DateTime field it describes, just as
            // DataType.Integer matches each long field.
            columns[7] = new ColumnDefinition("completeddate", DataType.DateTime);
            columns[7].Property = "_completeddate";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition("fctestresultstextnum", DataType.Integer);
            columns[8].Property = "_fctestresultstextnum";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition("fcrectextnum", DataType.Integer);
            columns[9].Property = "_fcrectextnum";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new ColumnDefinition("fccommentnum", DataType.Integer);
            columns[10].Property = "_fccommentnum";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11] = new ColumnDefinition("testerusernum", DataType.Integer);
            columns[11].Property = "_testerusernum";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            columns[12] = new ColumnDefinition("reviewerusernum", DataType.Integer);
            columns[12].Property = "_reviewerusernum";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            columns[13] = new ColumnDefinition("reviewer2usernum", DataType.Integer);
            columns[13].Property = "_reviewer2usernum";
            columns[13].IsPrimary = false;
            columns[13].IsIdentity = false;
            columns[13].MaxNumKey = 0;
            columns[14] = new ColumnDefinition("fcrecommendapplieddate", DataType.DateTime);
            columns[14].Property = "_fcrecommendapplieddate";
            columns[14].IsPrimary = false;
            columns[14].IsIdentity = false;
            columns[14].MaxNumKey = 0;
            columns[15] = new ColumnDefinition("fccloseeventnum", DataType.Integer);
            columns[15].Property = "_fccloseeventnum";
            columns[15].IsPrimary = false;
            columns[15].IsIdentity = false;
            columns[15].MaxNumKey = 0;
            columns[16] = new ColumnDefinition("fcjournalentrynum", DataType.Integer);
            columns[16].Property = "_fcjournalentrynum";
            columns[16].IsPrimary = false;
            columns[16].IsIdentity = false;
            columns[16].MaxNumKey = 0;
            columns[17] = new ColumnDefinition("fcrecommendationstatus", DataType.Integer);
            columns[17].Property = "_fcrecommendationstatus";
            columns[17].IsPrimary = false;
            columns[17].IsIdentity = false;
            columns[17].MaxNumKey = 0;
            columns[18] = new ColumnDefinition("flags", DataType.Integer);
            columns[18].Property = "_flags";
            columns[18].IsPrimary = false;
            columns[18].IsIdentity = false;
            columns[18].MaxNumKey = 0;
            // A single unique index named fcmtest1 covers column 0 alone, so no two rows can share
            // a fctestnum.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition("fcmtest1", new ColumnDefinition[] {
                        columns[0]}, DbSpace.Default);
            indexes[0].IsUnique = true;
            // Table "fcmtest" is placed in the default space under owner "dranerel", and the definition
            // is tied back to this type.
            return new TableDefinition("fcmtest", columns, indexes, DbSpace.Default, typeof(FenteLor.fcmtest), "dranerel");
        }

    }
}
