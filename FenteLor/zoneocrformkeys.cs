using System;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
    /// <summary>
    /// Instantiation of table zoneocrformkeys which extends <see cref="Meldanix.Data.DataObject"/> which extends <see cref="System.Object"/><para>Table Description: This table provides data for document Auto Completion key fields used with SetZI in ONBASE product.</para>
    /// </summary>
    [Serializable()]
    public sealed class zoneocrformkeys : DataObject
    {
        /// <summary>
        /// Default constructor for the zoneocrformkeys class.  If you use this constructor, you must set all non-nullable properties before calling Save().
        /// </summary>
        public zoneocrformkeys()
            : base()
        {
        }

        #region database column definition
        /// <summary>
        /// Static method to create the column definitions, one per column.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds the schema once per type, when the static _tableDef field is first initialised;
        /// the Columns class reads that field, so it must stay assigned before any column handle is
        /// created.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Each Property value names the private backing field, not the public property, so
            // renaming a field means updating the string here too.
            ColumnDefinition zoneocrformnum = new ColumnDefinition("zoneocrformnum", DataType.Integer)
            {
                 Property = "_zoneocrformnum"
            }; 

            ColumnDefinition keytypenum = new ColumnDefinition("keytypenum", DataType.Integer)
            {
                 Property = "_keytypenum"
            }; 

            // Reads and writes of ocrreadvalue are bounded by the 255-character width declared
            // here; a longer value will not fit the column.
            ColumnDefinition ocrreadvalue = new ColumnDefinition("ocrreadvalue", DataType.Char, 255)
            {
                 Property = "_ocrreadvalue"
            }; 

            ColumnDefinition zoneidentitytype = new ColumnDefinition("zoneidentitytype", DataType.Integer)
            {
                 Property = "_zoneidentitytype"
            }; 

            // The aggregateguid column is 50 characters wide in all three tables; keep the widths
            // the same if rows are copied between them.
            ColumnDefinition aggregateguid = new ColumnDefinition("aggregateguid", DataType.Char, 50)
            {
                 Property = "_aggregateguid"
            }; 

            // The index on zoneocrformnum is not unique, so one form number can own many key rows,
            // such as one per key type.
            IndexDefinition index1 = new IndexDefinition("zoneocrformkeys1",new[] {zoneocrformnum,});

            // The column array sets the table's column order; Columns.All lists the same columns
            // in the same order and must be kept in step when a column is added or removed.
            return new TableDefinition("zoneocrformkeys", new[]{ zoneocrformnum,keytypenum,ocrreadvalue,zoneidentitytype,aggregateguid,}, new[] { index1, }, DbSpace.TableSpace, typeof(zoneocrformkeys), "dranerel");
        }
        #endregion

        #region properties
        /// <summary>
        /// Property for zoneocrformnum, mapped to column zoneocrformnum.  This property may not be null.
        /// </summary>
        public long zoneocrformnum
        {
            get
            {
                   return _zoneocrformnum;
            }
            set
            {
               // The third argument is the column name used by the base class change tracking; it
               // must match the ColumnDefinition name exactly.
               setFieldIfDifferent(ref _zoneocrformnum, value, "zoneocrformnum");
            }
        }

        /// <summary>
        /// Integer columns are held as long, so the zero default here is what Save writes unless
        /// the caller sets a value first.
        /// </summary>
        private long _zoneocrformnum;

        /// <summary>
        /// Property for keytypenum, mapped to column keytypenum.  This property may not be null.
        /// </summary>
        public long keytypenum
        {
            get
            {
                   return _keytypenum;
            }
            set
            {
               setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
            }
        }

        private long _keytypenum;

        /// <summary>
        /// Property for ocrreadvalue, mapped to column ocrreadvalue.  This property may be null.
        /// </summary>
        public string ocrreadvalue
        {
            get
            {
                   return _ocrreadvalue;
            }
            set
            {
               setFieldIfDifferent(ref _ocrreadvalue, value, "ocrreadvalue");
            }
        }

        /// <summary>
        /// New rows start from the shared default string rather than null, even though the column
        /// allows null.
        /// </summary>
        private string _ocrreadvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Property for zoneidentitytype, mapped to column zoneidentitytype.  This property may not be null.
        /// </summary>
        public long zoneidentitytype
        {
            get
            {
                   return _zoneidentitytype;
            }
            set
            {
               setFieldIfDifferent(ref _zoneidentitytype, value, "zoneidentitytype");
            }
        }

        private long _zoneidentitytype;

        /// <summary>
        /// Property for aggregateguid, mapped to column aggregateguid.  This property may be null.
        /// </summary>
        public string aggregateguid
        {
            get
            {
                   return _aggregateguid;
            }
            set
            {
               setFieldIfDifferent(ref _aggregateguid, value, "aggregateguid");
            }
        }

        /// <summary>
        /// Uses the same shared default string as ocrreadvalue, so an unset guid is saved as that
        /// default rather than as null.
        /// </summary>
        private string _aggregateguid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #endregion //properties

        #region methods
        /// <summary>
        /// Provide the TableDefinition for this object. Will be used by the DataObject.GetTable() method internally.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region database schema properties

        private static string _tableName;
        /// <summary>
        /// Gets the simple table name.
        /// </summary>
        /// <value>The simple table name.</value>
        public static string TableName
        {
            get
            {
                // Lazy and unlocked; two threads may both assign, but they store the same type
                // name, so the result does not change.
                if (_tableName == null)
                    _tableName = typeof(zoneocrformkeys).Name;
                return _tableName;
            }
        }
        #endregion

        #region mapping methods

        /// <summary>
        /// The action the DataObject class calls when mapping the columns to database properties.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action binds each backing field by reference to its column handle; a field
            // left out here is neither loaded nor saved.
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _zoneocrformnum, Columns.ZONEOCRFORMNUM);
                    objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                    objectMapper.MapColumn(ref _ocrreadvalue, Columns.OCRREADVALUE);
                    objectMapper.MapColumn(ref _zoneidentitytype, Columns.ZONEIDENTITYTYPE);
                    objectMapper.MapColumn(ref _aggregateguid, Columns.AGGREGATEGUID);
                });
        }
        #endregion

        #region other
        /// <summary>
        /// Funtion sets the Maximum Key for this class if the child class implements one.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
        }

        /// <summary>
        /// Specifies whether the data class uses a non-standard algorithm for key generation.
        /// </summary>
        
        public override Boolean UseNonStandardKeyGeneration
        {
            // False means key generation follows the base class's standard path; the empty
            // SetMaxnumKey above keeps no maximum key for this table.
            get { return false; }
        }
        #endregion
        #endregion//methods

        #region Column Variables

        /// <summary>
        /// Plain string constants for code that needs a column name at compile time; each must
        /// equal the name given in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const String ZONEOCRFORMNUM = "zoneocrformnum";
            public const String KEYTYPENUM = "keytypenum";
            public const String OCRREADVALUE = "ocrreadvalue";
            public const String ZONEIDENTITYTYPE = "zoneidentitytype";
            public const String AGGREGATEGUID = "aggregateguid";
        }
                public static class Columns
        {
            /// <summary>
            /// Each handle is resolved by name against _tableDef; a name missing from the table
            /// definition breaks creation of these handles.
            /// </summary>
            public static readonly IntegerColumn ZONEOCRFORMNUM = DatabaseColumn.Create<IntegerColumn>("zoneocrformnum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly CharColumn OCRREADVALUE = DatabaseColumn.Create<CharColumn>("ocrreadvalue", _tableDef);
            public static readonly IntegerColumn ZONEIDENTITYTYPE = DatabaseColumn.Create<IntegerColumn>("zoneidentitytype", _tableDef);
            public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>("aggregateguid", _tableDef);
        public static readonly AllColumns All = DatabaseColumn.Create(ZONEOCRFORMNUM, KEYTYPENUM, OCRREADVALUE, ZONEIDENTITYTYPE, AGGREGATEGUID);
        }
        #endregion
    }
}
