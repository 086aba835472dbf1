/*
 * Maps the urlxexternalevent table, four integer columns held in long fields, onto a DataObject.
 * initTableDef builds the schema once into the static _tableDef, and the Columns objects and
 * GetTableDefinition both read that single instance. InitializeColumns binds each private field by
 * reference to its column object, and the public properties send writes through
 * setFieldIfDifferent with the matching ColumnNames constant. None of the columns is marked
 * primary or identity, and the key hooks neither set a key counter nor ask for non-standard key
 * generation.
 */
using Meldanix.Data;
using System;
using System.ComponentModel;

namespace FenteLor
{
    [Serializable]
    public sealed class urlxexternalevent : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here triggers the outer class's static setup first, so
            /// initTableDef must not reference Columns, or this field would see _tableDef still
            /// null.
            /// </summary>
            public static readonly IntegerColumn EXTERNALEVENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTERNALEVENTNUM, _tableDef);
            public static readonly IntegerColumn EXTEVENTURLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTEVENTURLNUM, _tableDef);
            public static readonly IntegerColumn PROCESSFLAG = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROCESSFLAG, _tableDef);
            public static readonly IntegerColumn ERSDTGRANULARITY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ERSDTGRANULARITY, _tableDef);
            /// <summary>
            /// All lists the four columns in the same order as the array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(EXTERNALEVENTNUM, EXTEVENTURLNUM, PROCESSFLAG, ERSDTGRANULARITY);
        }

        /// <summary>
        /// This static class is only used to refer to table and field names. 
        /// DO NOT USE (otherwise third party applications may fail).
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These names reappear as literals in initTableDef, next to Property strings naming
            /// the backing fields, so a rename has to keep all three in step.
            /// </summary>
            public const string EXTERNALEVENTNUM = "externaleventnum";
            public const string EXTEVENTURLNUM = "exteventurlnum";
            public const string PROCESSFLAG = "processflag";
            public const string ERSDTGRANULARITY = "ersdtgranularity";
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _externaleventnum;
        /// <summary>
        /// DO NOT USE! Internal property to interact directly with SQL.
        /// </summary>
        public long externaleventnum
        {
            get { return _externaleventnum; }
            // Each setter passes its own ColumnNames constant; copying a setter without changing
            // the constant would attach the change to the wrong column.
            set { setFieldIfDifferent(ref _externaleventnum, value, ColumnNames.EXTERNALEVENTNUM); }
        }

        private long _exteventurlnum;
        /// <summary>
        /// DO NOT USE! Internal property to interact directly with SQL.
        /// </summary>
        public long exteventurlnum
        {
            get { return _exteventurlnum; }
            set { setFieldIfDifferent(ref _exteventurlnum, value, ColumnNames.EXTEVENTURLNUM); }
        }

        private long _processflag;
        /// <summary>
        /// DO NOT USE! Internal property to interact directly with SQL.
        /// </summary>
        public long processflag
        {
            get { return _processflag; }
            set { setFieldIfDifferent(ref _processflag, value, ColumnNames.PROCESSFLAG); }
        }

        private long _ersdtgranularity;
        /// <summary>
        /// DO NOT USE! Internal property to interact directly with SQL.
        /// </summary>
        public long ersdtgranularity
        {
            get { return _ersdtgranularity; }
            set { setFieldIfDifferent(ref _ersdtgranularity, value, ColumnNames.ERSDTGRANULARITY); }
        }

        private static string _tableName;
        /// <summary>
        /// Returns the name of this table: urlxexternalevent.
        /// </summary>
        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    // Cached on first access from the class name, which matches the literal table
                    // name in initTableDef only while the class keeps its current name.
                    _tableName = typeof(urlxexternalevent).Name;
                }
                return _tableName;
            }
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.
                SetMapAction(objectMapper =>
                {
                    // Binds the private fields by reference rather than the properties, so this
                    // mapping does not call setFieldIfDifferent.
                    objectMapper.MapColumn(ref _externaleventnum, Columns.EXTERNALEVENTNUM);
                    objectMapper.MapColumn(ref _exteventurlnum, Columns.EXTEVENTURLNUM);
                    objectMapper.MapColumn(ref _processflag, Columns.PROCESSFLAG);
                    objectMapper.MapColumn(ref _ersdtgranularity, Columns.ERSDTGRANULARITY);
                });
        }

        /// <summary>
        /// Does nothing: no column here has IsIdentity set or a MaxNumKey other than 0, so this
        /// class generates no value for any column.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("externaleventnum", DataType.Integer) {
                    // Property must name the private field exactly, as a string; the columns are
                    // declared DataType.Integer while the fields are long.
                    Property = "_externaleventnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("exteventurlnum", DataType.Integer) {
                    Property = "_exteventurlnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("processflag", DataType.Integer) {
                    Property = "_processflag",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("ersdtgranularity", DataType.Integer) {
                    Property = "_ersdtgranularity",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
            };
            // Indexes refer to the array by position: urlxexternalevent1 covers columns[2],
            // processflag, and urlxexternalevent2 is the pair columns[0] then columns[1],
            // externaleventnum then exteventurlnum, so reordering the array changes both indexes.
            return new TableDefinition("urlxexternalevent", columns, new [] {
                new IndexDefinition("urlxexternalevent1", new ColumnDefinition[] {
                    columns[2],
                }),
                new IndexDefinition("urlxexternalevent2", new ColumnDefinition[] {
                    columns[0],
                    columns[1],
                }),
            }, dataObjectType: typeof(urlxexternalevent), schemaName: "dranerel");
        }
        /// <summary>
        /// A new instance starts with all four fields at 0 until they are set or mapped.
        /// </summary>
        public urlxexternalevent()
        {
        }
    }
}
