/*
 * Maps the aischeduledprocess table onto a DataObject with one backing field and property per
 * column. The static table definition is built once by initTableDef when the type initializes, and
 * GetTableDefinition hands out that one instance. The nested Columns class builds typed column
 * objects from the same definition. InitializeColumns binds each backing field to its column
 * object. SetMaxnumKey fills in the aiprocessnum key from the legacy key generator, but only while
 * it is still 0.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// aischeduledprocess Information
    /// </summary>
    /// <remarks>
    /// This class is auto-generated. Use <see cref="DataObject"/> class 
    /// for accessing and manipulating the actual data. 
    /// </remarks>
    [Serializable]
    public sealed class aischeduledprocess : DataObject
    {
        #region Table Definition

        /// <summary>
        /// Assigned by the type initializer, so it exists before any instance is built or any
        /// Columns member is read; every instance shares this one definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the shared static definition and builds nothing per call, so all instances
        /// report the same columns and indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Column & Property Definitions

        /// <summary>
        /// Primary key of the row; SetMaxnumKey treats 0 as "not yet assigned".
        /// </summary>
        private long _aiprocessnum;
        /// <summary>
        /// Each setter passes a name literal equal to its ColumnNames constant; renaming a column
        /// means changing the literal here, the constant and the definition together.
        /// </summary>
        public long aiprocessnum
        {
            get { return _aiprocessnum; }
            set { setFieldIfDifferent(ref _aiprocessnum, value, "aiprocessnum"); }
        }

        /// <summary>
        /// Starts at the shared default string from Default rather than null; the definition gives
        /// this column a width of 100.
        /// </summary>
        private string _aiprocessname = Default.ONBASE_DEFAULT_STRING;
        public string aiprocessname
        {
            get { return _aiprocessname; }
            set { setFieldIfDifferent(ref _aiprocessname, value, "aiprocessname"); }
        }

        private long _aiprocesstype;
        public long aiprocesstype
        {
            get { return _aiprocesstype; }
            set { setFieldIfDifferent(ref _aiprocesstype, value, "aiprocesstype"); }
        }

        private long _schedtemplatenum;
        public long schedtemplatenum
        {
            get { return _schedtemplatenum; }
            set { setFieldIfDifferent(ref _schedtemplatenum, value, "schedtemplatenum"); }
        }

        /// <summary>
        /// Starts at the shared default date from Default rather than DateTime.MinValue.
        /// </summary>
        private DateTime _lastaiprocdatetime = Default.ONBASE_DEFAULT_DATETIME;
        public DateTime lastaiprocdatetime
        {
            get { return _lastaiprocdatetime; }
            set { setFieldIfDifferent(ref _lastaiprocdatetime, value, "lastaiprocdatetime"); }
        }

        private long _aiprocessupdate;
        public long aiprocessupdate
        {
            get { return _aiprocessupdate; }
            set { setFieldIfDifferent(ref _aiprocessupdate, value, "aiprocessupdate"); }
        }

        private long _vbscriptnum;
        public long vbscriptnum
        {
            get { return _vbscriptnum; }
            set { setFieldIfDifferent(ref _vbscriptnum, value, "vbscriptnum"); }
        }

        private long _flags;
        /// <summary>
        /// Stored as a plain long; no bit meanings are defined in this class.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        private long _weekday;
        public long weekday
        {
            get { return _weekday; }
            set { setFieldIfDifferent(ref _weekday, value, "weekday"); }
        }
        #endregion

        #region Column Names
        /// <summary>
        /// These are const literals, so initTableDef can use them while the type is still
        /// initializing without triggering any other initializer.
        /// </summary>
        public static class ColumnNames
        {
            public const string AIPROCESSNUM = "aiprocessnum";
            public const string AIPROCESSNAME = "aiprocessname";
            public const string AIPROCESSTYPE = "aiprocesstype";
            public const string SCHEDTEMPLATENUM = "schedtemplatenum";
            public const string LASTAIPROCDATETIME = "lastaiprocdatetime";
            public const string AIPROCESSUPDATE = "aiprocessupdate";
            public const string VBSCRIPTNUM = "vbscriptnum";
            public const string FLAGS = "flags";
            public const string WEEKDAY = "weekday";
        }
        #endregion

        #region Column Objects

        /// <summary>
        /// Static initializers here read _tableDef, which runs the outer type initializer first if
        /// needed; initTableDef must not read Columns, or this class would see _tableDef still
        /// null.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn AIPROCESSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AIPROCESSNUM, _tableDef);
            public static readonly CharColumn AIPROCESSNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.AIPROCESSNAME, _tableDef);
            public static readonly IntegerColumn AIPROCESSTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AIPROCESSTYPE, _tableDef);
            public static readonly IntegerColumn SCHEDTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDTEMPLATENUM, _tableDef);
            public static readonly DateTimeColumn LASTAIPROCDATETIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTAIPROCDATETIME, _tableDef);
            public static readonly IntegerColumn AIPROCESSUPDATE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.AIPROCESSUPDATE, _tableDef);
            public static readonly IntegerColumn VBSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VBSCRIPTNUM, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly IntegerColumn WEEKDAY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WEEKDAY, _tableDef);

            /// <summary>
            /// Lists the columns in the same order as the ColumnDefinition array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                AIPROCESSNUM,
                AIPROCESSNAME,
                AIPROCESSTYPE,
                SCHEDTEMPLATENUM,
                LASTAIPROCDATETIME,
                AIPROCESSUPDATE,
                VBSCRIPTNUM,
                FLAGS,
                WEEKDAY);
        }

        #endregion

        #region TableName
        private static string _tableName;

        /// <summary>
        /// Caches the class name on first read, so TableName is "aischeduledprocess" and matches
        /// the table name passed in initTableDef only while the class keeps that name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(aischeduledprocess).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #endregion

        #region DataOperations

        /// <summary>
        /// The map action receives the backing fields by reference, not the properties, and pairs
        /// each field with the column object of the same name.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _aiprocessnum, Columns.AIPROCESSNUM);
                objectMapper.MapColumn(ref _aiprocessname, Columns.AIPROCESSNAME);
                objectMapper.MapColumn(ref _aiprocesstype, Columns.AIPROCESSTYPE);
                objectMapper.MapColumn(ref _schedtemplatenum, Columns.SCHEDTEMPLATENUM);
                objectMapper.MapColumn(ref _lastaiprocdatetime, Columns.LASTAIPROCDATETIME);
                objectMapper.MapColumn(ref _aiprocessupdate, Columns.AIPROCESSUPDATE);
                objectMapper.MapColumn(ref _vbscriptnum, Columns.VBSCRIPTNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _weekday, Columns.WEEKDAY);
            });
        }
        /// <summary>
        /// Assigns a newly generated key when the key property is not yet set.
        /// </summary>
        /// <param name="dataSourceName">The datasource of the table.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced; an object whose aiprocessnum is already 5 keeps 5,
            // while a new object at 0 gets a key for the given data source.
            if (aiprocessnum == 0)
            {
                // Legacy key generation.
                // This goes through the property setter, so the key change is recorded like any
                // other field change.
                this.aiprocessnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AIProcessNum);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance uses non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        #endregion

        #region Table Definition Generation

        /// <summary>
        /// Called once from the _tableDef initializer; the order of the columns array fixes the
        /// positions the indexes below refer to.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition(ColumnNames.AIPROCESSNUM, DataType.Integer)
                {
                    // The only column marked primary and the only one with a nonzero MaxNumKey;
                    // all others use 0.
                    Property = "_aiprocessnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 746
                },
                new ColumnDefinition(ColumnNames.AIPROCESSNAME, DataType.Char,100)
                {
                    Property = "_aiprocessname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.AIPROCESSTYPE, DataType.Integer)
                {
                    Property = "_aiprocesstype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.SCHEDTEMPLATENUM, DataType.Integer)
                {
                    Property = "_schedtemplatenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.LASTAIPROCDATETIME, DataType.DateTime)
                {
                    Property = "_lastaiprocdatetime",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.AIPROCESSUPDATE, DataType.Integer)
                {
                    Property = "_aiprocessupdate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.VBSCRIPTNUM, DataType.Integer)
                {
                    Property = "_vbscriptnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.WEEKDAY, DataType.Integer)
                {
                    Property = "_weekday",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
            };
            // The first index is unique on aiprocessnum alone; the second covers columns[0] and
            // columns[5], that is aiprocessnum and aiprocessupdate, so reordering the array would
            // change what it covers.
            IndexDefinition[] indices = new IndexDefinition[]{
                new IndexDefinition("aischeduledprocess1", new ColumnDefinition[] {columns[0]}, DbSpace.Primary) { IsUnique = true },
                new IndexDefinition("aischeduledprocess2", new ColumnDefinition[] {columns[0],columns[5]}, DbSpace.Primary),
            };
            // Uses the same table name string as the class name that TableName returns, plus the
            // index list and this type.
            return new TableDefinition("aischeduledprocess", columns, indices, DbSpace.Primary, typeof(aischeduledprocess), "dranerel");
        }
        #endregion
    }
}
