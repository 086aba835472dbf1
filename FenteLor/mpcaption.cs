/*
 * Maps one row of the mpcaption table onto a DataObject: a caption number, a media number, a start
 * and an end time, and caption text of up to 128 characters. mpcaptionnum is the primary key, and
 * SetMaxnumKey assigns it from KeyGenerator.GenerateLegacyKey only while it is 0. Setters route
 * through setFieldIfDifferent, and InitializeColumns binds the fields by reference to the static
 * Columns entries. initTableDef builds the definition with a unique index on the key and a second
 * index on mpmedianum.
 */
using Meldanix.ADCU.Common;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using FenteLor.Common;
namespace FenteLor
{
    [System.Serializable()]
    public sealed class mpcaption : DataObject
    {
        public mpcaption()
            : base()
        {        }

        private long _mpcaptionnum;
        private long _mpmedianum;
        /// <summary>
        /// Both times start from the shared Default date; nothing in this class checks that endtime
        /// falls after starttime.
        /// </summary>
        private System.DateTime _starttime = Default.ONBASE_DEFAULT_DATETIME;
        private System.DateTime _endtime = Default.ONBASE_DEFAULT_DATETIME;
        private string _mpcaption = Default.ONBASE_DEFAULT_STRING;
        
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long mpcaptionnum
        {
            get { return _mpcaptionnum; }
            set { setFieldIfDifferent<long>(ref _mpcaptionnum, value, "mpcaptionnum"); }
        }
        public long mpmedianum
        {
            get { return _mpmedianum; }
            set { setFieldIfDifferent<long>(ref _mpmedianum, value, "mpmedianum"); }
        }
        public System.DateTime starttime
        {
            get { return _starttime; }
            set { setFieldIfDifferent<System.DateTime>(ref _starttime, value, "starttime"); }
        }
        public System.DateTime endtime
        {
            get { return _endtime; }
            set { setFieldIfDifferent<System.DateTime>(ref _endtime, value, "endtime"); }
        }
        /// <summary>
        /// The property carries a trailing underscore because C# forbids a member named like its
        /// enclosing type; the field, the column and the name passed to the setter stay plain
        /// mpcaption.
        /// </summary>
        public string mpcaption_
        {
            get { return _mpcaption; }
            // The change is reported as "mpcaption", the column name, not as the property name
            // mpcaption_.
            set { setFieldIfDifferent<string>(ref _mpcaption, value, "mpcaption"); }
        }

        private static string _tableName;

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                     // The cached value is the class name "mpcaption", which matches the table
                     // name given in initTableDef.
                     _tableName = typeof(FenteLor.mpcaption).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
				// Each field is passed by ref, so the mapper works on the instance's own storage;
				// the text field maps to Columns.MPCAPTION despite the renamed property.
				objectMapper.MapColumn(ref _mpcaptionnum, Columns.MPCAPTIONNUM);
				objectMapper.MapColumn(ref _mpmedianum, Columns.MPMEDIANUM);
				objectMapper.MapColumn(ref _starttime, Columns.STARTTIME);
				objectMapper.MapColumn(ref _endtime, Columns.ENDTIME);
				objectMapper.MapColumn(ref _mpcaption, Columns.MPCAPTION);
            });
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Example: a new caption has mpcaptionnum 0 and receives a generated number; one
            // loaded with 7 keeps 7, so calling this again never renumbers a row.
            if (mpcaptionnum == 0)
            {
                // LegacyKeys.MPCaptionNum picks the counter, and the result is written through the
                // property so setFieldIfDifferent sees it.
                mpcaptionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPCaptionNum);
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
        /// This must be assigned before Columns reads it; reading this outer static field from
        /// Columns runs this type's initializer first.
        /// </summary>
        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                    new ColumnDefinition("mpcaptionnum", DataType.Integer) 
                {
                    // This is the only primary column and the only one with a nonzero MaxNumKey,
                    // which ties it to the legacy key generation above.
                    Property = "_mpcaptionnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 857,
                },
                new ColumnDefinition("mpmedianum", DataType.Integer) 
                {
                    Property = "_mpmedianum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("starttime", DataType.DateTime) 
                {
                    Property = "_starttime",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("endtime", DataType.DateTime) 
                {
                    Property = "_endtime",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                new ColumnDefinition("mpcaption", DataType.Char, 128) 
                {
                    Property = "_mpcaption",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
            };

            var indexes = new IndexDefinition[]
            {
                new IndexDefinition("mpcaption1", new ColumnDefinition[] { columns[0] }, DbSpace.Data) 
                {
                    IsUnique = true,
                },
                new IndexDefinition("mpcaption2", new ColumnDefinition[] { columns[1] }, DbSpace.Data),
            };

            return new TableDefinition("mpcaption", columns, indexes, DbSpace.Data, typeof(FenteLor.mpcaption), "dranerel");
        }

        public static class Columns
        {
            public static readonly IntegerColumn MPCAPTIONNUM = DatabaseColumn.Create<IntegerColumn>("mpcaptionnum", _tableDef);
            public static readonly IntegerColumn MPMEDIANUM = DatabaseColumn.Create<IntegerColumn>("mpmedianum", _tableDef);
            public static readonly DateTimeColumn STARTTIME = DatabaseColumn.Create<DateTimeColumn>("starttime", _tableDef);
            public static readonly DateTimeColumn ENDTIME = DatabaseColumn.Create<DateTimeColumn>("endtime", _tableDef);
            public static readonly CharColumn MPCAPTION = DatabaseColumn.Create<CharColumn>("mpcaption", _tableDef);
            /// <summary>
            /// All must follow the five columns it lists, because static readonly fields initialize
            /// in declaration order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn [] { MPCAPTIONNUM, MPMEDIANUM, STARTTIME, ENDTIME, MPCAPTION });
        }
        public static class ColumnNames
        {
            /// <summary>
            /// These are compile-time copies of the names used by the setters and the table
            /// definition, and all three must change together.
            /// </summary>
            public const string MPCAPTIONNUM = "mpcaptionnum";
            public const string MPMEDIANUM = "mpmedianum";
            public const string STARTTIME = "starttime";
            public const string ENDTIME = "endtime";
            public const string MPCAPTION = "mpcaption";
        }
    }

} //end of root namespace
