using System;
using Meldanix.Data;

namespace FenteLor {
    /// <summary>
    /// Generated class that represents records in the aiformzone table.
    /// </summary>
    /// <remarks>
    /// Internal comment: if you specify only one of Property and Field for a given column,
    /// then the other will be the same. If you want them to be different, just specify both.
    /// </remarks>
    [Serializable]
    public sealed class aiformzone
       : DataObject {

        /// <summary>
        /// Backing field for aiformnum property
        /// </summary>
        private Int64 _aiformnum;

        /// <summary>
        /// Backing field for zonetop property
        /// </summary>
        private Int64 _zonetop;

        /// <summary>
        /// Backing field for zoneleft property
        /// </summary>
        private Int64 _zoneleft;

        /// <summary>
        /// Backing field for zonewidth property
        /// </summary>
        private Int64 _zonewidth;

        /// <summary>
        /// Backing field for zoneheight property
        /// </summary>
        private Int64 _zoneheight;

        /// <summary>
        /// Backing field for zonetype property
        /// </summary>
        private Int64 _zonetype;

        /// <summary>
        /// Backing field for stddev property
        /// </summary>
        private Int64 _stddev;

        /// <summary>
        /// Statically accessible string for referring to the table name of the database
        /// object that this class represents.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Method for getting (at runtime) the table definition of the current type
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            // Returns the single static definition shared by all aiformzone instances.
            return _tableDef;
        }

        /// <summary>
        /// Publicly available property for the column aiformnum
        /// </summary>
        public Int64 aiformnum {
            get { return _aiformnum; }
            // The name string must equal the aiformnum column name.
            set { setFieldIfDifferent<Int64>(ref _aiformnum, value, "aiformnum"); }
        } /* END aiformnum Property */

        /// <summary>
        /// Publicly available property for the column zonetop
        /// </summary>
        public Int64 zonetop {
            get { return _zonetop; }
            // The name string must equal the zonetop column name.
            set { setFieldIfDifferent<Int64>(ref _zonetop, value, "zonetop"); }
        } /* END zonetop Property */

        /// <summary>
        /// Publicly available property for the column zoneleft
        /// </summary>
        public Int64 zoneleft {
            get { return _zoneleft; }
            // The name string must equal the zoneleft column name.
            set { setFieldIfDifferent<Int64>(ref _zoneleft, value, "zoneleft"); }
        } /* END zoneleft Property */

        /// <summary>
        /// Publicly available property for the column zonewidth
        /// </summary>
        public Int64 zonewidth {
            get { return _zonewidth; }
            // The name string must equal the zonewidth column name.
            set { setFieldIfDifferent<Int64>(ref _zonewidth, value, "zonewidth"); }
        } /* END zonewidth Property */

        /// <summary>
        /// Publicly available property for the column zoneheight
        /// </summary>
        public Int64 zoneheight {
            get { return _zoneheight; }
            // The name string must equal the zoneheight column name.
            set { setFieldIfDifferent<Int64>(ref _zoneheight, value, "zoneheight"); }
        } /* END zoneheight Property */

        /// <summary>
        /// Publicly available property for the column zonetype
        /// </summary>
        public Int64 zonetype {
            get { return _zonetype; }
            // The name string must equal the zonetype column name.
            set { setFieldIfDifferent<Int64>(ref _zonetype, value, "zonetype"); }
        } /* END zonetype Property */

        /// <summary>
        /// Publicly available property for the column stddev
        /// </summary>
        public Int64 stddev {
            get { return _stddev; }
            // Stored as Int64 like the other columns, so this column holds whole numbers only. Any
            // fraction must be scaled before it is assigned.
            set { setFieldIfDifferent<Int64>(ref _stddev, value, "stddev"); }
        } /* END stddev Property */

        /// <summary>
        /// Publicly accessible static property that lets you reference (at runtime) this type's table name
        /// </summary>
        public static string TableName {
            get {
                // Filled lazily on first read. Racing first reads each write the same type name.
                if (_tableName == null) {
                    // Tied to the class name rather than the "aiformzone" literal in initTableDef.
                    // The two must be renamed together.
                    _tableName = typeof(aiformzone).Name;
                }
                return _tableName;
            }
        } /* END TableName property*/

        /// <summary>
        /// Initializes the data columns for this type using the database column builder
        /// </summary>
        /// <param name="builder">The database column builder</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The seven MapColumn calls must cover the same seven columns as initTableDef. A
            // column left out here is never read into or written from its field.
            builder.SetMapAction(
                objectMapper => {
                    objectMapper.MapColumn(ref _aiformnum, Columns.AIFORMNUM);
                    objectMapper.MapColumn(ref _zonetop, Columns.ZONETOP);
                    objectMapper.MapColumn(ref _zoneleft, Columns.ZONELEFT);
                    objectMapper.MapColumn(ref _zonewidth, Columns.ZONEWIDTH);
                    objectMapper.MapColumn(ref _zoneheight, Columns.ZONEHEIGHT);
                    objectMapper.MapColumn(ref _zonetype, Columns.ZONETYPE);
                    objectMapper.MapColumn(ref _stddev, Columns.STDDEV);
                });
        }

        /// <summary>
        /// Sets the maxnum key.
        /// </summary>
        ///
        /// <param name="dataSourceName"> Name of the data source.
        ///  </param>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Used to check if this uses a non-standard key generation approach.
        /// </summary>
        ///
        /// <remarks>
        /// This is for actual non-standard key generation done via UpdateMaxnum,
        /// not the standard key generation done using a <see cref="MaxnumKeyPool"/>.
        /// </remarks>
        public override bool UseNonStandardKeyGeneration {
            get
            {
                // This type never uses UpdateMaxnum, and SetMaxnumKey does nothing, so no column
                // receives a generated key.
                return false;
            }
        }

        /// <summary>
        /// Initializes the table definition that describes a database
        /// object that closely resembles this type.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // The size 7 must match the seven columns filled below. A mismatch either throws
            // during type initialization or leaves null entries in the definition.
            ColumnDefinition[] myColumns = new ColumnDefinition[7];
            myColumns[0] = new ColumnDefinition("aiformnum", DataType.Int64);
            // Each Property value must be the exact name of the matching private backing field,
            // including the underscore.
            myColumns[0].Property = "_aiformnum";
            // No column is primary. A form may have any number of zone rows, including identical
            // ones.
            myColumns[0].IsPrimary = false;
            myColumns[0].IsIdentity = false;
            myColumns[0].MaxNumKey = (long) 0;

            // The four geometry columns (top, left, width, height) are stored as 64-bit integers.
            // Their units are whatever the writer uses; nothing here converts them.
            myColumns[1] = new ColumnDefinition("zonetop", DataType.Int64);
            myColumns[1].Property = "_zonetop";
            myColumns[1].IsPrimary = false;
            myColumns[1].IsIdentity = false;
            myColumns[1].MaxNumKey = (long) 0;

            myColumns[2] = new ColumnDefinition("zoneleft", DataType.Int64);
            myColumns[2].Property = "_zoneleft";
            myColumns[2].IsPrimary = false;
            myColumns[2].IsIdentity = false;
            myColumns[2].MaxNumKey = (long) 0;

            myColumns[3] = new ColumnDefinition("zonewidth", DataType.Int64);
            myColumns[3].Property = "_zonewidth";
            myColumns[3].IsPrimary = false;
            myColumns[3].IsIdentity = false;
            myColumns[3].MaxNumKey = (long) 0;

            myColumns[4] = new ColumnDefinition("zoneheight", DataType.Int64);
            myColumns[4].Property = "_zoneheight";
            myColumns[4].IsPrimary = false;
            myColumns[4].IsIdentity = false;
            myColumns[4].MaxNumKey = (long) 0;

            myColumns[5] = new ColumnDefinition("zonetype", DataType.Int64);
            myColumns[5].Property = "_zonetype";
            myColumns[5].IsPrimary = false;
            myColumns[5].IsIdentity = false;
            myColumns[5].MaxNumKey = (long) 0;

            myColumns[6] = new ColumnDefinition("stddev", DataType.Int64);
            myColumns[6].Property = "_stddev";
            myColumns[6].IsPrimary = false;
            myColumns[6].IsIdentity = false;
            myColumns[6].MaxNumKey = (long) 0;

            IndexDefinition[] myIndexes = new IndexDefinition[1];
            // Only aiformnum is indexed, and not uniquely, so reading all zones for a form uses
            // the index, while filtering on other columns does not.
            myIndexes[0] = new IndexDefinition("aiformzone1", new ColumnDefinition[]{myColumns[0]}, DbSpace.XXVOLATILE_OR_SCRATCH_XX);

            // Table and index share the volatile or scratch space.
            return new TableDefinition("aiformzone", myColumns, myIndexes, DbSpace.XXVOLATILE_OR_SCRATCH_XX, typeof(aiformzone), "dranerel");
        }

        /// <summary>
        /// Statically accessible TableDefinition that defines this type
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();


        /// <summary>
        /// Default constructor
        /// </summary>
        public aiformzone() {
        } /* END aiformzone constructor() */


        /// <summary>
        /// Statically accessible column definitions for use
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Created on first use of Columns, after the outer static initializer has built
            /// _tableDef.
            /// </summary>
            public static readonly IntegerColumn AIFORMNUM = DatabaseColumn.Create<IntegerColumn>("aiformnum", _tableDef);
            public static readonly IntegerColumn ZONETOP = DatabaseColumn.Create<IntegerColumn>("zonetop", _tableDef);
            public static readonly IntegerColumn ZONELEFT = DatabaseColumn.Create<IntegerColumn>("zoneleft", _tableDef);
            public static readonly IntegerColumn ZONEWIDTH = DatabaseColumn.Create<IntegerColumn>("zonewidth", _tableDef);
            public static readonly IntegerColumn ZONEHEIGHT = DatabaseColumn.Create<IntegerColumn>("zoneheight", _tableDef);
            public static readonly IntegerColumn ZONETYPE = DatabaseColumn.Create<IntegerColumn>("zonetype", _tableDef);
            public static readonly IntegerColumn STDDEV = DatabaseColumn.Create<IntegerColumn>("stddev", _tableDef);

            /// <summary>
            /// Static property for getting all the DatabaseColumns
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                AIFORMNUM,
                    ZONETOP,
                    ZONELEFT,
                    ZONEWIDTH,
                    ZONEHEIGHT,
                    ZONETYPE,
                    STDDEV
            );

        } /* END Columns class */


        /// <summary>
        /// Statically accessible column name constants for use when needing one,
        /// table qualification doesn't matter, and field name doesn't match column name
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// Constants are compiled into callers. Changing a value requires rebuilding the code
            /// that uses it.
            /// </summary>
            public const string AIFORMNUM = "aiformnum";
            public const string ZONETOP = "zonetop";
            public const string ZONELEFT = "zoneleft";
            public const string ZONEWIDTH = "zonewidth";
            public const string ZONEHEIGHT = "zoneheight";
            public const string ZONETYPE = "zonetype";
            public const string STDDEV = "stddev";

        } /* END ColumnNames class */
    } /* END aiformzone table class */    
} /* END Schema namespace */
