using System;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
    /// <summary>
    /// Instantiation of table zoneocrquickformfields which extends <see cref="Meldanix.Data.DataObject"/> which extends <see cref="System.Object"/><para>Table Description: This table provides data for document form fields used with SetZI in ONBASE product.</para>
    /// </summary>
    [Serializable()]
    public sealed class zoneocrquickformfields : DataObject
    {
        /// <summary>
        /// Default constructor for the zoneocrquickformfields class.  If you use this constructor, you must set all non-nullable properties before calling Save().
        /// </summary>
        public zoneocrquickformfields()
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
            ColumnDefinition queuenum = new ColumnDefinition("queuenum", DataType.Integer)
            {
                 Property = "_queuenum"
            }; 

            ColumnDefinition itemtypenum = new ColumnDefinition("itemtypenum", DataType.Integer)
            {
                 Property = "_itemtypenum"
            }; 

            ColumnDefinition keytypenum = new ColumnDefinition("keytypenum", DataType.Integer)
            {
                 Property = "_keytypenum"
            }; 

            ColumnDefinition zoneregexnum = new ColumnDefinition("zoneregexnum", DataType.Integer)
            {
                 Property = "_zoneregexnum"
            }; 

            // Despite its name, floatingvalue is declared as an Integer column and held as long,
            // so it stores whole numbers only.
            ColumnDefinition floatingvalue = new ColumnDefinition("floatingvalue", DataType.Integer)
            {
                 Property = "_floatingvalue"
            }; 

            // Fifty characters wide, the same as aggregateguid in the other two tables.
            ColumnDefinition aggregateguid = new ColumnDefinition("aggregateguid", DataType.Char, 50)
            {
                 Property = "_aggregateguid"
            }; 

            // The flags column is stored as a single integer; nothing in this class sets or reads
            // individual bits.
            ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer)
            {
                 Property = "_flags"
            }; 

            // This unique index allows only one field row per queue, item type and key type;
            // saving a second row with the same three values fails at the database.
            IndexDefinition index2 = new IndexDefinition("zoneocrquickformfields2",new[] {queuenum,itemtypenum,keytypenum,}){IsUnique=true};

            // The column array sets the table's column order; Columns.All lists the same columns
            // in the same order and must be kept in step when a column is added or removed.
            return new TableDefinition("zoneocrquickformfields", new[]{ queuenum,itemtypenum,keytypenum,zoneregexnum,floatingvalue,aggregateguid,flags,}, new[] { index2, }, DbSpace.TableSpace, typeof(zoneocrquickformfields), "dranerel");
        }
        #endregion

        #region properties
        /// <summary>
        /// Property for queuenum, mapped to column queuenum.  This property may not be null.
        /// </summary>
        public long queuenum
        {
            get
            {
                   return _queuenum;
            }
            set
            {
               // The third argument is the column name used by the base class change tracking; it
               // must match the ColumnDefinition name exactly.
               setFieldIfDifferent(ref _queuenum, value, "queuenum");
            }
        }

        /// <summary>
        /// The three key fields default to zero, so a row saved without setting them takes the zero
        /// slot of the unique index, and a second such row collides with it.
        /// </summary>
        private long _queuenum;

        /// <summary>
        /// Property for itemtypenum, mapped to column itemtypenum.  This property may not be null.
        /// </summary>
        public long itemtypenum
        {
            get
            {
                   return _itemtypenum;
            }
            set
            {
               setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
            }
        }

        private long _itemtypenum;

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
        /// Property for zoneregexnum, mapped to column zoneregexnum.  This property may not be null.
        /// </summary>
        public long zoneregexnum
        {
            get
            {
                   return _zoneregexnum;
            }
            set
            {
               setFieldIfDifferent(ref _zoneregexnum, value, "zoneregexnum");
            }
        }

        private long _zoneregexnum;

        /// <summary>
        /// Property for floatingvalue, mapped to column floatingvalue.  This property may not be null.
        /// </summary>
        public long floatingvalue
        {
            get
            {
                   return _floatingvalue;
            }
            set
            {
               setFieldIfDifferent(ref _floatingvalue, value, "floatingvalue");
            }
        }

        private long _floatingvalue;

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
        /// New rows start from the shared default string rather than null, even though the column
        /// allows null.
        /// </summary>
        private string _aggregateguid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Property for flags, mapped to column flags.  This property may not be null.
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

        private long _flags;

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
                    _tableName = typeof(zoneocrquickformfields).Name;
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
                    objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
                    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                    objectMapper.MapColumn(ref _zoneregexnum, Columns.ZONEREGEXNUM);
                    objectMapper.MapColumn(ref _floatingvalue, Columns.FLOATINGVALUE);
                    objectMapper.MapColumn(ref _aggregateguid, Columns.AGGREGATEGUID);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
            // SetMaxnumKey above keeps no maximum key, because rows are identified by the unique
            // composite index.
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
            public const String QUEUENUM = "queuenum";
            public const String ITEMTYPENUM = "itemtypenum";
            public const String KEYTYPENUM = "keytypenum";
            public const String ZONEREGEXNUM = "zoneregexnum";
            public const String FLOATINGVALUE = "floatingvalue";
            public const String AGGREGATEGUID = "aggregateguid";
            public const String FLAGS = "flags";
        }
                public static class Columns
        {
            /// <summary>
            /// Each handle is resolved by name against _tableDef; a name missing from the table
            /// definition breaks creation of these handles.
            /// </summary>
            public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn ZONEREGEXNUM = DatabaseColumn.Create<IntegerColumn>("zoneregexnum", _tableDef);
            public static readonly IntegerColumn FLOATINGVALUE = DatabaseColumn.Create<IntegerColumn>("floatingvalue", _tableDef);
            public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>("aggregateguid", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
        /// <summary>
        /// Lists the columns in the same order as the table definition, for operations that address
        /// every column.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(QUEUENUM, ITEMTYPENUM, KEYTYPENUM, ZONEREGEXNUM, FLOATINGVALUE, AGGREGATEGUID, FLAGS);
        }
        #endregion
    }
}
