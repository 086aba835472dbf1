/*
 * Maps rows of the m2wchartseries table onto a DataObject. Each row is keyed by chartseriesnum,
 * linked to a web part by webpartnum, and holds a colour string, a name string, orientation and
 * style codes, and flags. initTableDef builds one static definition that all instances and the
 * Columns handles share. InitializeColumns binds the seven columns to their backing fields, and
 * the setters pass writes to the base class. SetMaxnumKey fills the key from the legacy generator
 * only while it is 0.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class m2wchartseries : DataObject
    {
        /// <summary>
        /// Created once for the type; the Columns handles and GetTableDefinition both rely on this
        /// single instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Reading _tableDef from these initializers triggers the outer type's static
        /// initialization first, so each handle is bound to the built definition. All lists the
        /// seven columns in declaration order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn CHARTSERIESNUM = DatabaseColumn.Create<IntegerColumn>("chartseriesnum", _tableDef);
            public static readonly IntegerColumn WEBPARTNUM = DatabaseColumn.Create<IntegerColumn>("webpartnum", _tableDef);
            public static readonly CharColumn SERIESCOLOR = DatabaseColumn.Create<CharColumn>("seriescolor", _tableDef);
            public static readonly CharColumn SERIESNAME = DatabaseColumn.Create<CharColumn>("seriesname", _tableDef);
            public static readonly IntegerColumn ORIENTATIONCODE = DatabaseColumn.Create<IntegerColumn>("orientationcode", _tableDef);
            public static readonly IntegerColumn CHARTSTYLECODE = DatabaseColumn.Create<IntegerColumn>("chartstylecode", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                                                                          CHARTSERIESNUM,WEBPARTNUM,SERIESCOLOR,SERIESNAME,ORIENTATIONCODE,CHARTSTYLECODE,FLAGS
                                                                      });
        }
        /// <summary>
        /// These literals are what the setters pass to setFieldIfDifferent. They must stay
        /// identical to the names in Columns and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string CHARTSERIESNUM = "chartseriesnum";
            public const string WEBPARTNUM = "webpartnum";
            public const string SERIESCOLOR = "seriescolor";
            public const string SERIESNAME = "seriesname";
            public const string ORIENTATIONCODE = "orientationcode";
            public const string CHARTSTYLECODE = "chartstylecode";
            public const string FLAGS = "flags";
        }
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Primary key; 0 means it has not been assigned, and SetMaxnumKey fills it only in that
        /// case.
        /// </summary>
        private long _chartseriesnum = 0;
        /// <summary>
		/// Get/set the _chartseriesnum value
		/// </summary>
		public long chartseriesnum
        {
            get
            {
                return _chartseriesnum;
            }
            set
            {
                // The value goes through the base class's setFieldIfDifferent with the column name
                // rather than being stored directly. The remaining setters repeat this pattern.
                setFieldIfDifferent(ref _chartseriesnum, value, ColumnNames.CHARTSERIESNUM);
            }
        }
        private long _webpartnum = 0;
        /// <summary>
		/// Get/set the _webpartnum value
		/// </summary>
		public long webpartnum
        {
            get
            {
                return _webpartnum;
            }
            set
            {
                setFieldIfDifferent(ref _webpartnum, value, ColumnNames.WEBPARTNUM);
            }
        }
        /// <summary>
        /// Both string fields begin with the shared default string constant, not null. initTableDef
        /// sizes seriescolor as CHAR 25 and seriesname as CHAR 100, and the setters do not enforce
        /// these lengths.
        /// </summary>
        private string _seriescolor = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
		/// Get/set the _seriescolor value
		/// </summary>
		public string seriescolor
        {
            get
            {
                return _seriescolor;
            }
            set
            {
                setFieldIfDifferent(ref _seriescolor, value, ColumnNames.SERIESCOLOR);
            }
        }
        private string _seriesname = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
		/// Get/set the _seriesname value
		/// </summary>
		public string seriesname
        {
            get
            {
                return _seriesname;
            }
            set
            {
                setFieldIfDifferent(ref _seriesname, value, ColumnNames.SERIESNAME);
            }
        }
        private long _orientationcode = 0;
        /// <summary>
		/// Get/set the _orientationcode value
		/// </summary>
		public long orientationcode
        {
            get
            {
                return _orientationcode;
            }
            set
            {
                setFieldIfDifferent(ref _orientationcode, value, ColumnNames.ORIENTATIONCODE);
            }
        }
        private long _chartstylecode = 0;
        /// <summary>
		/// Get/set the _chartstylecode value
		/// </summary>
		public long chartstylecode
        {
            get
            {
                return _chartstylecode;
            }
            set
            {
                setFieldIfDifferent(ref _chartstylecode, value, ColumnNames.CHARTSTYLECODE);
            }
        }
        private long _flags = 0;
        /// <summary>
		/// Get/set the _flags value
		/// </summary>
		public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }
        /// <summary>
        /// Computed lazily from the type name and kept for later reads. It equals the literal name
        /// given to TableDefinition as long as the class name and that literal agree.
        /// </summary>
        private static string _tableName = null;
        /// <summary>
        /// Gets the listed table name. 
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(m2wchartseries).Name;
                return _tableName;
            }
        }
        /// <summary>
        /// Binds each backing field by reference to its column, so rows load straight into the
        /// fields and bypass the setters. Each field declared in initTableDef appears here once.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _chartseriesnum, Columns.CHARTSERIESNUM);
                objectMapper.MapColumn(ref _webpartnum, Columns.WEBPARTNUM);
                objectMapper.MapColumn(ref _seriescolor, Columns.SERIESCOLOR);
                objectMapper.MapColumn(ref _seriesname, Columns.SERIESNAME);
                objectMapper.MapColumn(ref _orientationcode, Columns.ORIENTATIONCODE);
                objectMapper.MapColumn(ref _chartstylecode, Columns.CHARTSTYLECODE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Generates a key only when chartseriesnum is 0. A new series with 0 receives the next
        /// legacy key for the data source under LegacyKeys.ChartSeriesNum, while one already
        /// holding 15 keeps 15. The assignment uses the property setter.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (chartseriesnum == 0)
            {
                chartseriesnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ChartSeriesNum);
            }
        }

        /// <summary>
        /// Always false for this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Declares seven columns, with chartseriesnum as the primary, non-identity key whose
        /// MaxNumKey is 503 while every other column has 0. It adds a unique index on the key and a
        /// non-unique index on webpartnum for finding a web part's series.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefinitions = new ColumnDefinition[7];
            columnDefinitions[0] = new ColumnDefinition("chartseriesnum", DataType.INTEGER) { Property = "_chartseriesnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 503 };
            columnDefinitions[1] = new ColumnDefinition("webpartnum", DataType.INTEGER) { Property = "_webpartnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[2] = new ColumnDefinition("seriescolor", DataType.CHAR, 25) { Property = "_seriescolor", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[3] = new ColumnDefinition("seriesname", DataType.CHAR, 100) { Property = "_seriesname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[4] = new ColumnDefinition("orientationcode", DataType.INTEGER) { Property = "_orientationcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[5] = new ColumnDefinition("chartstylecode", DataType.INTEGER) { Property = "_chartstylecode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columnDefinitions[6] = new ColumnDefinition("flags", DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            IndexDefinition[] indexDefinitions = new IndexDefinition[2];
            indexDefinitions[0] = new IndexDefinition("m2wchartseries1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.Default) { IsUnique = true };
            indexDefinitions[1] = new IndexDefinition("m2wchartseries2", new ColumnDefinition[] { columnDefinitions[1] }, DbSpace.Default);
            return new TableDefinition("m2wchartseries", columnDefinitions, indexDefinitions, DbSpace.Default, typeof(m2wchartseries), "dranerel");
        }
    }
}
