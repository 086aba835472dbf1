/*
 * Maps a report type table row, with a numeric key, a name of up to 60 characters and a flags
 * value, onto a serializable data object. initTableDef builds the table's column metadata once, in
 * the static _tableDef. The Columns handles are created against that definition. InitializeColumns
 * binds the three private fields to those handles so the mapper can fill and read them.
 * SetMaxnumKey assigns a generated key only while the key is still zero.
 */
using System;

namespace FenteLor
{
    /// <summary>
    /// every DataObject model class must be attributed as Serializable.
    /// </summary>
    [System.Serializable]
    public sealed class reporttype : Meldanix.Data.DataObject
    {
        public static class ColumnNames
        {
            public const string REPORTTYPENUM = "reporttypenum";
            public const string REPORTTYPENAME = "reporttypename";
            public const string FLAGS = "flags";
        }

        public static class Columns
        {
            /// <summary>
            /// Each handle is created with the shared _tableDef, so these column objects are tied
            /// to the definition built by initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn REPORTTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("reporttypenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn REPORTTYPENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("reporttypename", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All groups the three columns in the same order as the definition and the map action.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]{REPORTTYPENUM, REPORTTYPENAME, FLAGS});
        }
        private long _reporttypenum;
        /// <summary>
        /// The name starts as the library default string rather than null, so a new unsaved object
        /// already has a value for this column.
        /// </summary>
        private string _reporttypename = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        /// <summary>
        /// Every instance returns the same static definition, built once when the type is
        /// initialized.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()      
        {                                                                 
            return _tableDef;                                             
        }


        public long reporttypenum
        {
            get { return _reporttypenum; }
            set { setFieldIfDifferent(ref _reporttypenum, value, "reporttypenum"); }
        }

        public string reporttypename
        {
            get { return _reporttypename; }
            set { setFieldIfDifferent(ref _reporttypename, value, "reporttypename"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        [System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        public static string TableName
        {
            get
            {
                // The name is computed on first access and then cached; typeof(reporttype).Name
                // yields "reporttype", the same text passed as the table name in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(reporttype).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Fields are passed by ref, so the mapper reads and writes the private storage
            // directly and the property setters are not run during mapping.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _reporttypenum, Columns.REPORTTYPENUM);
                objectMapper.MapColumn(ref _reporttypename, Columns.REPORTTYPENAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // An existing key is kept: a reporttypenum of 5 stays 5, while 0 is replaced by a key
            // from KeyGenerator for this data source and LegacyKeys.ReportType.
            if (reporttypenum == 0)
            {
                reporttypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ReportType);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.TableDefinition tableDef = new
                Meldanix.Data.TableDefinition("reporttype",
                    new Meldanix.Data.ColumnDefinition[] {
new Meldanix.Data.ColumnDefinition("reporttypenum", Meldanix.Data.DataType.LONG)
            {
                // reporttypenum is the primary key and is marked non-identity, so its value comes
                // from the object side through SetMaxnumKey.
                Property = "_reporttypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 106
            },
new Meldanix.Data.ColumnDefinition("reporttypename", Meldanix.Data.DataType.CHAR, 60L)
            {
                Property = "_reporttypename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
            },
new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.LONG)
            {
                Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
            },
                    },

                    new Meldanix.Data.IndexDefinition[] { },
                    Meldanix.Data.DbSpace.Dranerel,
                    typeof(FenteLor.reporttype),
                    "dranerel");
            return tableDef;
        }
    }
}
