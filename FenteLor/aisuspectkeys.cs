/*
 * Maps the aisuspectkeys table onto a DataObject with one backing field and property per column.
 * The columns cover an item, batch and key type, a read value and its page and zone edges, a
 * suspect value, user changes with a review time, and line item data. The static definition is
 * built once by initTableDef, shared by every instance through GetTableDefinition, and used by the
 * nested Columns class to create typed column objects. InitializeColumns binds the backing fields
 * to those objects. No column is primary, and SetMaxnumKey assigns nothing.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// aisuspectkeys Information
    /// </summary>
    /// <remarks>
    /// This class is auto-generated. Use <see cref="DataObject"/> class 
    /// for accessing and manipulating the actual data. 
    /// </remarks>
    [Serializable]
    public sealed class aisuspectkeys : DataObject
    {
        #region Table Definition

        /// <summary>
        /// Built by the type initializer before any instance or Columns member can use it; every
        /// instance returns this same object.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the one shared definition, so changing a column here affects all instances at
        /// once.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Column & Property Definitions

        /// <summary>
        /// Not a key column: the definition marks no column primary, so itemnum is only the target
        /// of the first index.
        /// </summary>
        private long _itemnum;
        public long itemnum
        {
            get { return _itemnum; }
            // The name literal must stay equal to ColumnNames.ITEMNUM; every setter below follows
            // the same pattern with its own column name.
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        private long _batchnum;
        public long batchnum
        {
            get { return _batchnum; }
            set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
        }

        private long _keytypenum;
        public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
        }

        /// <summary>
        /// Starts at the shared default string from Default; the definition gives it a Char width
        /// of 255.
        /// </summary>
        private string _ocrreadvalue = Default.ONBASE_DEFAULT_STRING;
        public string ocrreadvalue
        {
            get { return _ocrreadvalue; }
            set { setFieldIfDifferent(ref _ocrreadvalue, value, "ocrreadvalue"); }
        }

        private long _itempagenum;
        public long itempagenum
        {
            get { return _itempagenum; }
            set { setFieldIfDifferent(ref _itempagenum, value, "itempagenum"); }
        }

        /// <summary>
        /// The four zone edges are separate long columns, each set and mapped independently; the
        /// class applies no relation between them.
        /// </summary>
        private long _zoneleft;
        public long zoneleft
        {
            get { return _zoneleft; }
            set { setFieldIfDifferent(ref _zoneleft, value, "zoneleft"); }
        }

        private long _zonetop;
        public long zonetop
        {
            get { return _zonetop; }
            set { setFieldIfDifferent(ref _zonetop, value, "zonetop"); }
        }

        private long _zoneright;
        public long zoneright
        {
            get { return _zoneright; }
            set { setFieldIfDifferent(ref _zoneright, value, "zoneright"); }
        }

        private long _zonebottom;
        public long zonebottom
        {
            get { return _zonebottom; }
            set { setFieldIfDifferent(ref _zonebottom, value, "zonebottom"); }
        }

        private long _suspectvalue;
        public long suspectvalue
        {
            get { return _suspectvalue; }
            set { setFieldIfDifferent(ref _suspectvalue, value, "suspectvalue"); }
        }

        private long _usermodified;
        public long usermodified
        {
            get { return _usermodified; }
            set { setFieldIfDifferent(ref _usermodified, value, "usermodified"); }
        }

        /// <summary>
        /// Also a Char column of width 255 that starts at the shared default string, like
        /// ocrreadvalue.
        /// </summary>
        private string _updatedvalue = Default.ONBASE_DEFAULT_STRING;
        public string updatedvalue
        {
            get { return _updatedvalue; }
            set { setFieldIfDifferent(ref _updatedvalue, value, "updatedvalue"); }
        }

        /// <summary>
        /// Starts at the shared default date from Default until a value is set or mapped.
        /// </summary>
        private DateTime _reviewtime = Default.ONBASE_DEFAULT_DATETIME;
        public DateTime reviewtime
        {
            get { return _reviewtime; }
            set { setFieldIfDifferent(ref _reviewtime, value, "reviewtime"); }
        }

        private long _recordnum;
        public long recordnum
        {
            get { return _recordnum; }
            set { setFieldIfDifferent(ref _recordnum, value, "recordnum"); }
        }

        private long _zoneregexnum;
        public long zoneregexnum
        {
            get { return _zoneregexnum; }
            set { setFieldIfDifferent(ref _zoneregexnum, value, "zoneregexnum"); }
        }

        /// <summary>
        /// The only Varchar column in this table, declared with length 64000, and the only one
        /// whose column object is a VarcharColumn rather than a CharColumn.
        /// </summary>
        private string _lineitemextractdata = Default.ONBASE_DEFAULT_STRING;
        public string lineitemextractdata
        {
            get { return _lineitemextractdata; }
            set { setFieldIfDifferent(ref _lineitemextractdata, value, "lineitemextractdata"); }
        }

        private long _sequencenum;
        public long sequencenum
        {
            get { return _sequencenum; }
            set { setFieldIfDifferent(ref _sequencenum, value, "sequencenum"); }
        }
        #endregion

        #region Column Names
        /// <summary>
        /// Compile-time constants, so initTableDef can read them during type initialization without
        /// starting the Columns initializer.
        /// </summary>
        public static class ColumnNames
        {
            public const string ITEMNUM = "itemnum";
            public const string BATCHNUM = "batchnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string OCRREADVALUE = "ocrreadvalue";
            public const string ITEMPAGENUM = "itempagenum";
            public const string ZONELEFT = "zoneleft";
            public const string ZONETOP = "zonetop";
            public const string ZONERIGHT = "zoneright";
            public const string ZONEBOTTOM = "zonebottom";
            public const string SUSPECTVALUE = "suspectvalue";
            public const string USERMODIFIED = "usermodified";
            public const string UPDATEDVALUE = "updatedvalue";
            public const string REVIEWTIME = "reviewtime";
            public const string RECORDNUM = "recordnum";
            public const string ZONEREGEXNUM = "zoneregexnum";
            public const string LINEITEMEXTRACTDATA = "lineitemextractdata";
            public const string SEQUENCENUM = "sequencenum";
        }
        #endregion

        #region Column Objects

        /// <summary>
        /// Reading any member here first runs the outer type initializer if needed, so _tableDef is
        /// already built when these column objects are created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);
            public static readonly CharColumn OCRREADVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.OCRREADVALUE, _tableDef);
            public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMPAGENUM, _tableDef);
            public static readonly IntegerColumn ZONELEFT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ZONELEFT, _tableDef);
            public static readonly IntegerColumn ZONETOP = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ZONETOP, _tableDef);
            public static readonly IntegerColumn ZONERIGHT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ZONERIGHT, _tableDef);
            public static readonly IntegerColumn ZONEBOTTOM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ZONEBOTTOM, _tableDef);
            public static readonly IntegerColumn SUSPECTVALUE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SUSPECTVALUE, _tableDef);
            public static readonly IntegerColumn USERMODIFIED = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERMODIFIED, _tableDef);
            public static readonly CharColumn UPDATEDVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.UPDATEDVALUE, _tableDef);
            public static readonly DateTimeColumn REVIEWTIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.REVIEWTIME, _tableDef);
            public static readonly IntegerColumn RECORDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RECORDNUM, _tableDef);
            public static readonly IntegerColumn ZONEREGEXNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ZONEREGEXNUM, _tableDef);
            /// <summary>
            /// Created as VarcharColumn to match the Varchar type given to this column in
            /// initTableDef.
            /// </summary>
            public static readonly VarcharColumn LINEITEMEXTRACTDATA = DatabaseColumn.Create<VarcharColumn>(ColumnNames.LINEITEMEXTRACTDATA, _tableDef);
            public static readonly IntegerColumn SEQUENCENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQUENCENUM, _tableDef);

            /// <summary>
            /// Lists the seventeen columns in the same order as the definition array, from itemnum
            /// to sequencenum.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                ITEMNUM,
                BATCHNUM,
                KEYTYPENUM,
                OCRREADVALUE,
                ITEMPAGENUM,
                ZONELEFT,
                ZONETOP,
                ZONERIGHT,
                ZONEBOTTOM,
                SUSPECTVALUE,
                USERMODIFIED,
                UPDATEDVALUE,
                REVIEWTIME,
                RECORDNUM,
                ZONEREGEXNUM,
                LINEITEMEXTRACTDATA,
                SEQUENCENUM);
        }

        #endregion

        #region TableName
        /// <summary>
        /// Filled on the first read of TableName and reused afterwards.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns the class name, which matches the table name string given to TableDefinition
        /// only while the two stay the same.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(aisuspectkeys).Name;
                }
                return _tableName;
            }
        }
        #endregion

        #endregion

        #region DataOperations

        /// <summary>
        /// The map action pairs each backing field, passed by reference, with its column object;
        /// the seventeen calls follow the same order as the definition.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _ocrreadvalue, Columns.OCRREADVALUE);
                objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
                objectMapper.MapColumn(ref _zoneleft, Columns.ZONELEFT);
                objectMapper.MapColumn(ref _zonetop, Columns.ZONETOP);
                objectMapper.MapColumn(ref _zoneright, Columns.ZONERIGHT);
                objectMapper.MapColumn(ref _zonebottom, Columns.ZONEBOTTOM);
                objectMapper.MapColumn(ref _suspectvalue, Columns.SUSPECTVALUE);
                objectMapper.MapColumn(ref _usermodified, Columns.USERMODIFIED);
                objectMapper.MapColumn(ref _updatedvalue, Columns.UPDATEDVALUE);
                objectMapper.MapColumn(ref _reviewtime, Columns.REVIEWTIME);
                objectMapper.MapColumn(ref _recordnum, Columns.RECORDNUM);
                objectMapper.MapColumn(ref _zoneregexnum, Columns.ZONEREGEXNUM);
                objectMapper.MapColumn(ref _lineitemextractdata, Columns.LINEITEMEXTRACTDATA);
                objectMapper.MapColumn(ref _sequencenum, Columns.SEQUENCENUM);
            });
        }
        #endregion

        #region Table Definition Generation

        /// <summary>
        /// This table has no generated key; nothing is assigned.
        /// </summary>
        /// <param name="dataSourceName">The datasource of the table.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Gets a value indicating whether this instance uses non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Called once from the _tableDef initializer; no column is primary and every MaxNumKey is
        /// 0, which matches the empty SetMaxnumKey.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer)
                {
                    // The property names in these definitions refer to the private backing fields,
                    // with the leading underscore, rather than to the public properties.
                    Property = "_itemnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.BATCHNUM, DataType.Integer)
                {
                    Property = "_batchnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.KEYTYPENUM, DataType.Integer)
                {
                    Property = "_keytypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.OCRREADVALUE, DataType.Char,255)
                {
                    Property = "_ocrreadvalue",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.ITEMPAGENUM, DataType.Integer)
                {
                    Property = "_itempagenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.ZONELEFT, DataType.Integer)
                {
                    Property = "_zoneleft",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.ZONETOP, DataType.Integer)
                {
                    Property = "_zonetop",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.ZONERIGHT, DataType.Integer)
                {
                    Property = "_zoneright",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.ZONEBOTTOM, DataType.Integer)
                {
                    Property = "_zonebottom",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.SUSPECTVALUE, DataType.Integer)
                {
                    Property = "_suspectvalue",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.USERMODIFIED, DataType.Integer)
                {
                    Property = "_usermodified",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.UPDATEDVALUE, DataType.Char,255)
                {
                    Property = "_updatedvalue",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.REVIEWTIME, DataType.DateTime)
                {
                    Property = "_reviewtime",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.RECORDNUM, DataType.Integer)
                {
                    Property = "_recordnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.ZONEREGEXNUM, DataType.Integer)
                {
                    Property = "_zoneregexnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.LINEITEMEXTRACTDATA, DataType.Varchar,64000)
                {
                    Property = "_lineitemextractdata",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.SEQUENCENUM, DataType.Integer)
                {
                    Property = "_sequencenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
            };
            // Two single-column indexes, on columns[0] (itemnum) and columns[1] (batchnum);
            // neither sets IsUnique, unlike the first index of aischeduledprocess.
            IndexDefinition[] indices = new IndexDefinition[]{
                new IndexDefinition("aisuspectkeys1", new ColumnDefinition[] {columns[0]}, DbSpace.Primary),
                new IndexDefinition("aisuspectkeys2", new ColumnDefinition[] {columns[1]}, DbSpace.Primary),
            };
            // Ties the name, columns, indexes and this type into the one definition that _tableDef
            // holds.
            return new TableDefinition("aisuspectkeys", columns, indices, DbSpace.Primary, typeof(aisuspectkeys), "dranerel");
        }
        #endregion
    }
}
