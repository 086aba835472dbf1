/*
 * Maps one row of the portfoliorelmapping table onto a serializable DataObject with thirteen
 * columns: eleven integers held as long and two 100-character strings. As in portfoliorelation,
 * initTableDef builds a static TableDefinition once; that definition feeds both GetTableDefinition
 * and the nested Columns handles. InitializeColumns binds each backing field to its handle, and
 * setters route changes through setFieldIfDifferent. Unlike that class, the primary key here spans
 * six columns and SetMaxnumKey generates nothing, so every key value is whatever the caller has
 * assigned.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using System;

    [Serializable]
    public sealed class portfoliorelmapping : DataObject
    {
        /// <summary>
        /// One of the six primary columns and the only indexed one; it has the same name as the key
        /// column of portfoliorelation.
        /// </summary>
        private long _portfoliorelnum;
        private long _sourcemappingtype;
        private long _sourcemappingid;
        /// <summary>
        /// Both string fields start at the shared default rather than null. sourcemappingvalue lies
        /// outside the primary key, while destmappingvalue lies inside it.
        /// </summary>
        private string _sourcemappingvalue = Common.Default.ONBASE_DEFAULT_STRING;
        private long _destmappingtype;
        private long _destmappingid;
        private long _flags;
        private string _destmappingvalue = Common.Default.ONBASE_DEFAULT_STRING;
        private long _constraintoperator;
        private long _numleftparens;
        private long _numrightparens;
        private long _connector;
        private long _seqnum;
        private static string _tableName;
        /// <summary>
        /// Created once at type initialization and shared by all instances and by the Columns
        /// handles, which read it when that nested class is first used.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return portfoliorelmapping._tableDef;
        }

        public long portfoliorelnum
        {
            get
            {
                return this._portfoliorelnum;
            }
            // Every setter here passes its backing field by reference with the column name,
            // leaving the write to the base class rather than assigning the field directly.
            set
            {
                setFieldIfDifferent<long>(ref _portfoliorelnum, value, "portfoliorelnum");
            }
        }

        public long sourcemappingtype
        {
            get
            {
                return this._sourcemappingtype;
            }
            set
            {
                setFieldIfDifferent<long>(ref _sourcemappingtype, value, "sourcemappingtype");
            }
        }

        public long sourcemappingid
        {
            get
            {
                return this._sourcemappingid;
            }
            set
            {
                setFieldIfDifferent<long>(ref _sourcemappingid, value, "sourcemappingid");
            }
        }

        public string sourcemappingvalue
        {
            get
            {
                return this._sourcemappingvalue;
            }
            set
            {
                setFieldIfDifferent<string>(ref _sourcemappingvalue, value, "sourcemappingvalue");
            }
        }

        public long destmappingtype
        {
            get
            {
                return this._destmappingtype;
            }
            set
            {
                setFieldIfDifferent<long>(ref _destmappingtype, value, "destmappingtype");
            }
        }

        public long destmappingid
        {
            get
            {
                return this._destmappingid;
            }
            set
            {
                setFieldIfDifferent<long>(ref _destmappingid, value, "destmappingid");
            }
        }

        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }

        public string destmappingvalue
        {
            get
            {
                return this._destmappingvalue;
            }
            set
            {
                setFieldIfDifferent<string>(ref _destmappingvalue, value, "destmappingvalue");
            }
        }

        public long constraintoperator
        {
            get
            {
                return this._constraintoperator;
            }
            set
            {
                setFieldIfDifferent<long>(ref _constraintoperator, value, "constraintoperator");
            }
        }

        public long numleftparens
        {
            get
            {
                return this._numleftparens;
            }
            set
            {
                setFieldIfDifferent<long>(ref _numleftparens, value, "numleftparens");
            }
        }

        public long numrightparens
        {
            get
            {
                return this._numrightparens;
            }
            set
            {
                setFieldIfDifferent<long>(ref _numrightparens, value, "numrightparens");
            }
        }

        public long connector
        {
            get
            {
                return this._connector;
            }
            set
            {
                setFieldIfDifferent<long>(ref _connector, value, "connector");
            }
        }

        public long seqnum
        {
            get
            {
                return this._seqnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
            }
        }

        /// <summary>
        /// Cached from the type name on first read. It matches the literal "portfoliorelmapping"
        /// used in initTableDef only while the class name stays the same.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(portfoliorelmapping).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate that captures this instance and pairs each of the thirteen fields
        /// with its Columns handle. A column added elsewhere but left out here would not be mapped
        /// for this object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // The ref arguments give the mapper direct access to each field, bypassing the
                // property setters.
                objectMapper.MapColumn(ref _portfoliorelnum, Columns.PORTFOLIORELNUM);
                objectMapper.MapColumn(ref _sourcemappingtype, Columns.SOURCEMAPPINGTYPE);
                objectMapper.MapColumn(ref _sourcemappingid, Columns.SOURCEMAPPINGID);
                objectMapper.MapColumn(ref _sourcemappingvalue, Columns.SOURCEMAPPINGVALUE);
                objectMapper.MapColumn(ref _destmappingtype, Columns.DESTMAPPINGTYPE);
                objectMapper.MapColumn(ref _destmappingid, Columns.DESTMAPPINGID);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _destmappingvalue, Columns.DESTMAPPINGVALUE);
                objectMapper.MapColumn(ref _constraintoperator, Columns.CONSTRAINTOPERATOR);
                objectMapper.MapColumn(ref _numleftparens, Columns.NUMLEFTPARENS);
                objectMapper.MapColumn(ref _numrightparens, Columns.NUMRIGHTPARENS);
                objectMapper.MapColumn(ref _connector, Columns.CONNECTOR);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }

        /// <summary>
        /// Does nothing: no key is generated for this type. portfoliorelnum and the other five key
        /// columns keep whatever values the caller set, including 0 if none was set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// Always false for this type; it pairs with the empty SetMaxnumKey above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Runs as the static initializer for _tableDef and must not reference Columns, since
        /// Columns reads _tableDef, which is still unset during this call.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] { 
                new ColumnDefinition("portfoliorelnum", DataType.Int) { 
                    // Six columns are marked primary: portfoliorelnum, sourcemappingtype,
                    // sourcemappingid, destmappingtype, destmappingid and destmappingvalue. The
                    // integer ones set MaxNumKey to 0, and destmappingvalue sets none. A row is
                    // identified by all six together, so two rows may both have portfoliorelnum 5
                    // as long as another key column differs.
                    Property = "_portfoliorelnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0
                 }, new ColumnDefinition("sourcemappingtype", DataType.Int) { 
                    Property = "_sourcemappingtype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0
                 }, new ColumnDefinition("sourcemappingid", DataType.Int) { 
                    Property = "_sourcemappingid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0
                 }, new ColumnDefinition("sourcemappingvalue", DataType.Char, 100L) { 
                    Property = "_sourcemappingvalue", IsPrimary = false, IsIdentity = false
                 }, new ColumnDefinition("destmappingtype", DataType.Int) { 
                    Property = "_destmappingtype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0
                 }, new ColumnDefinition("destmappingid", DataType.Int) { 
                    Property = "_destmappingid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0
                 }, new ColumnDefinition("flags", DataType.Int) { 
                    Property = "_flags", IsPrimary = false, IsIdentity = false
                 }, new ColumnDefinition("destmappingvalue", DataType.Char, 100L) { 
                    Property = "_destmappingvalue", IsPrimary = true, IsIdentity = false
                 }, new ColumnDefinition("constraintoperator", DataType.Int) { 
                    Property = "_constraintoperator", IsPrimary = false, IsIdentity = false
                 }, new ColumnDefinition("numleftparens", DataType.Int) { 
                    Property = "_numleftparens", IsPrimary = false, IsIdentity = false
                 }, new ColumnDefinition("numrightparens", DataType.Int) { 
                    Property = "_numrightparens", IsPrimary = false, IsIdentity = false
                 }, new ColumnDefinition("connector", DataType.Int) { 
                    Property = "_connector", IsPrimary = false, IsIdentity = false
                 }, new ColumnDefinition("seqnum", DataType.Int) { 
                    Property = "_seqnum", IsPrimary = false, IsIdentity = false
                 }
            };
            // A single index on columns[0], portfoliorelnum, with IsUnique left unset, unlike
            // portfoliorelation1. The position ties it to the first array entry, so reordering the
            // columns above would move the index.
            IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("portfoliorelmapping1", new ColumnDefinition[] { columns[0] }, DbSpace.HFile) };
            // Stored in HFile space under the "dranerel" owner, alongside its index.
            return new TableDefinition("portfoliorelmapping", columns, indexes, DbSpace.HFile, typeof(portfoliorelmapping), "dranerel");
        }

        public static class Columns
        {
            /// <summary>
            /// Handles are looked up in _tableDef by name, so each string must match its
            /// ColumnDefinition in initTableDef.
            /// </summary>
            public static readonly IntegerColumn PORTFOLIORELNUM = DatabaseColumn.Create<IntegerColumn>("portfoliorelnum", _tableDef);
            public static readonly IntegerColumn SOURCEMAPPINGTYPE = DatabaseColumn.Create<IntegerColumn>("sourcemappingtype", _tableDef);
            public static readonly IntegerColumn SOURCEMAPPINGID = DatabaseColumn.Create<IntegerColumn>("sourcemappingid", _tableDef);
            public static readonly CharColumn SOURCEMAPPINGVALUE = DatabaseColumn.Create<CharColumn>("sourcemappingvalue", _tableDef);
            public static readonly IntegerColumn DESTMAPPINGTYPE = DatabaseColumn.Create<IntegerColumn>("destmappingtype", _tableDef);
            public static readonly IntegerColumn DESTMAPPINGID = DatabaseColumn.Create<IntegerColumn>("destmappingid", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn DESTMAPPINGVALUE = DatabaseColumn.Create<CharColumn>("destmappingvalue", _tableDef);
            public static readonly IntegerColumn CONSTRAINTOPERATOR = DatabaseColumn.Create<IntegerColumn>("constraintoperator", _tableDef);
            public static readonly IntegerColumn NUMLEFTPARENS = DatabaseColumn.Create<IntegerColumn>("numleftparens", _tableDef);
            public static readonly IntegerColumn NUMRIGHTPARENS = DatabaseColumn.Create<IntegerColumn>("numrightparens", _tableDef);
            public static readonly IntegerColumn CONNECTOR = DatabaseColumn.Create<IntegerColumn>("connector", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// Lists all thirteen handles in the same order as the column array and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PORTFOLIORELNUM, SOURCEMAPPINGTYPE, SOURCEMAPPINGID, SOURCEMAPPINGVALUE, DESTMAPPINGTYPE, DESTMAPPINGID, FLAGS, DESTMAPPINGVALUE, CONSTRAINTOPERATOR, NUMLEFTPARENS, NUMRIGHTPARENS, CONNECTOR, SEQNUM });
        }

        /// <summary>
        /// Constant strings identical to the column names, for code that needs a compile-time
        /// constant instead of a handle.
        /// </summary>
        public static class ColumnNames
        {
            public const string PORTFOLIORELNUM = "portfoliorelnum";
            public const string SOURCEMAPPINGTYPE = "sourcemappingtype";
            public const string SOURCEMAPPINGID = "sourcemappingid";
            public const string SOURCEMAPPINGVALUE = "sourcemappingvalue";
            public const string DESTMAPPINGTYPE = "destmappingtype";
            public const string DESTMAPPINGID = "destmappingid";
            public const string FLAGS = "flags";
            public const string DESTMAPPINGVALUE = "destmappingvalue";
            public const string CONSTRAINTOPERATOR = "constraintoperator";
            public const string NUMLEFTPARENS = "numleftparens";
            public const string NUMRIGHTPARENS = "numrightparens";
            public const string CONNECTOR = "connector";
            public const string SEQNUM = "seqnum";
        }
    }
}
