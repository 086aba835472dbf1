using System;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
    /// <summary>
    /// Instantiation of table zoneocrquickforms which extends <see cref="Meldanix.Data.DataObject"/> which extends <see cref="System.Object"/><para>Table Description: This table provides data for document forms used with SetZI in ONBASE product.</para>
    /// </summary>
    [Serializable()]
    public sealed class zoneocrquickforms : DataObject
    {
        /// <summary>
        /// Default constructor for the zoneocrquickforms class.  If you use this constructor, you must set all non-nullable properties before calling Save().
        /// </summary>
        public zoneocrquickforms()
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

            // Values of formautoname are bounded by the 255-character width declared here; a
            // longer name will not fit the column.
            ColumnDefinition formautoname = new ColumnDefinition("formautoname", DataType.Char, 255)
            {
                 Property = "_formautoname"
            }; 

            // The review status is stored as a plain integer; this class applies no range or set
            // of allowed values.
            ColumnDefinition formreviewstatus = new ColumnDefinition("formreviewstatus", DataType.Integer)
            {
                 Property = "_formreviewstatus"
            }; 

            ColumnDefinition aggregateguid = new ColumnDefinition("aggregateguid", DataType.Char, 50)
            {
                 Property = "_aggregateguid"
            }; 

            ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer)
            {
                 Property = "_flags"
            }; 

            // This unique index allows one form per queue and item type. Quick form field rows use
            // the same pair plus a key type, so each form can have at most one field row per key
            // type.
            IndexDefinition index2 = new IndexDefinition("zoneocrquickforms2",new[] {queuenum,itemtypenum,}){IsUnique=true};

            // The column array sets the table's column order; Columns.All lists the same columns
            // in the same order and must be kept in step when a column is added or removed.
            return new TableDefinition("zoneocrquickforms", new[]{ queuenum,itemtypenum,formautoname,formreviewstatus,aggregateguid,flags,}, new[] { index2, }, DbSpace.TableSpace, typeof(zoneocrquickforms), "dranerel");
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
        /// The queue and item type numbers default to zero, so an unset pair takes the zero slot of
        /// the unique index, and a second such row collides with it.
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
        /// Property for formautoname, mapped to column formautoname.  This property may be null.
        /// </summary>
        public string formautoname
        {
            get
            {
                   return _formautoname;
            }
            set
            {
               setFieldIfDifferent(ref _formautoname, value, "formautoname");
            }
        }

        /// <summary>
        /// New rows start from the shared default string rather than null, even though the column
        /// allows null.
        /// </summary>
        private string _formautoname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Property for formreviewstatus, mapped to column formreviewstatus.  This property may not be null.
        /// </summary>
        public long formreviewstatus
        {
            get
            {
                   return _formreviewstatus;
            }
            set
            {
               setFieldIfDifferent(ref _formreviewstatus, value, "formreviewstatus");
            }
        }

        private long _formreviewstatus;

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
                    _tableName = typeof(zoneocrquickforms).Name;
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
                    objectMapper.MapColumn(ref _formautoname, Columns.FORMAUTONAME);
                    objectMapper.MapColumn(ref _formreviewstatus, Columns.FORMREVIEWSTATUS);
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
            // pair.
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
            public const String FORMAUTONAME = "formautoname";
            public const String FORMREVIEWSTATUS = "formreviewstatus";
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
            public static readonly CharColumn FORMAUTONAME = DatabaseColumn.Create<CharColumn>("formautoname", _tableDef);
            public static readonly IntegerColumn FORMREVIEWSTATUS = DatabaseColumn.Create<IntegerColumn>("formreviewstatus", _tableDef);
            public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>("aggregateguid", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
        /// <summary>
        /// Lists the columns in the same order as the table definition, for operations that address
        /// every column.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(QUEUENUM, ITEMTYPENUM, FORMAUTONAME, FORMREVIEWSTATUS, AGGREGATEGUID, FLAGS);
        }
        #endregion
    }
}
