/*
 * Maps rows of the eismsgitemcfgblob table onto a serializable data object with two integer
 * columns and one long text column. A static TableDefinition is built once by initTableDef, and
 * both GetTableDefinition and the nested Columns descriptors read it. InitializeColumns binds each
 * private backing field to its column descriptor by reference. The public properties send their
 * writes through setFieldIfDifferent. No column is primary and SetMaxnumKey does nothing, so
 * callers must supply every value, including obblobnum, themselves.
 */
using Meldanix.Data;
using System;
using System.Linq;


namespace FenteLor
{
    [Serializable()]
    public sealed class eismsgitemcfgblob : DataObject
    {
        #region Table definition
        /// <summary>
        /// Returns the one shared static definition, so every instance reports the same table
        /// layout however many objects exist.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion
        #region Columns
        private long _obblobnum;
        public long obblobnum
        {
            get { return _obblobnum; }
            // Writes go through the base helper with the column name as key rather than straight
            // to the field; the string must stay equal to the matching ColumnNames constant.
            set { setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
        }
        private long _seqnum;
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }
        /// <summary>
        /// Starts at the shared default string rather than null, so an object that was never loaded
        /// or assigned still holds that default.
        /// </summary>
        private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;
        public string obblobdata
        {
            get { return _obblobdata; }
            set { setFieldIfDifferent(ref _obblobdata, value, "obblobdata"); }
        }
        #endregion
        #region Table and column aliases
        // Gets the table name referenced by these data objects
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Filled lazily from the class name; because the class is named after its table,
                // this yields "eismsgitemcfgblob", the same name later passed to the
                // TableDefinition.
                if (_tableName == null)
                    _tableName = typeof(eismsgitemcfgblob).Name;
                return _tableName;
            }
        }
        #region Column fields
        public static class Columns
        {
            /// <summary>
            /// Reading eismsgitemcfgblob._tableDef here runs the outer class's static initializer
            /// first, so the definition exists before any descriptor is created from it.
            /// </summary>
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", eismsgitemcfgblob._tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", eismsgitemcfgblob._tableDef);
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", eismsgitemcfgblob._tableDef);
            /// <summary>
            /// Lists the descriptors in the same order as the column definitions; a new column has
            /// to be added here as well.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { OBBLOBNUM, SEQNUM, OBBLOBDATA });
        }
        #endregion
        #region Column names
        public static class ColumnNames {
            public const string OBBLOBNUM = "obblobnum";
            public const string SEQNUM = "seqnum";
            public const string OBBLOBDATA = "obblobdata";
        }
        #endregion
        #endregion
        #region Constructors
        public eismsgitemcfgblob()
        {
        }
        #endregion
        #region Table definition methods
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // MapColumn takes the backing field by ref, not the property, so mapped values
                // bypass setFieldIfDifferent; a new column needs a field, a descriptor and a line
                // here.
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
            });
        }

        // Because Unique is not specified in DB_MaxnumKey, we will never set the Maxnum key from here.
        public override void SetMaxnumKey(string dataSourceName)
        {
            // intentionally blank
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #region Table definition
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefs = new ColumnDefinition[] { 
                new ColumnDefinition("obblobnum", DataType.Int32 ) { 
                    // Property must match the private field name exactly, so renaming _obblobnum
                    // means changing this string too.
                    Property = "_obblobnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("seqnum", DataType.Int32 ) { 
                    Property = "_seqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("obblobdata", DataType.String, 64000) { 
                    Property = "_obblobdata",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // Indexes columnDefs[0], so reordering the array changes which column is indexed;
            // without IsUnique several rows may share one obblobnum.
            IndexDefinition[] indices = new IndexDefinition[] { 
                new IndexDefinition("eismsgitemcfgblob1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.Onbase)
            };

            return new TableDefinition("eismsgitemcfgblob", columnDefs, indices, DbSpace.Onbase, typeof(eismsgitemcfgblob), "dranerel");
        }
        #endregion
        #endregion
    }
}
