/*
 * Maps one row of the mrconfcodexitemtype table onto three long fields, linking a confcodenum to
 * an itemtypenum with a flags value. initTableDef runs once during static initialization and
 * builds the definition held in _tableDef. The Columns fields are then created against that same
 * definition. InitializeColumns binds each private field to its column, so the mapper works on the
 * fields by reference. No column is primary and SetMaxnumKey does nothing, so both numbers keep
 * whatever the caller assigns, zero when unset.
 */
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Row mapping for the dranerel table mrconfcodexitemtype; each row pairs a confcodenum with an
    /// itemtypenum and carries a flags value.
    /// </summary>
    [global::System.Serializable]
    public sealed class mrconfcodexitemtype : DataObject
    {
        private long _confcodenum;
        private long _itemtypenum;
        private long _flags;

        /// <summary>
        /// Stays null until TableName is first read, then holds the class name.
        /// </summary>
        private static string _tableName;

        protected internal sealed override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long confcodenum
        {
            get { return _confcodenum; }
            // The name string passed by each setter equals the matching constant in ColumnNames.
            set { setFieldIfDifferent(ref _confcodenum, value, "confcodenum"); }
        }

        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
    
        /// <summary>
        /// Gets the name of the table (value is "mrconfcodexitemtype"). This table is under the dranerel schema.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The class name matches the table name literal in initTableDef only while the
                    // two are spelled alike; renaming the class changes this value but not the
                    // definition.
                    _tableName = typeof(mrconfcodexitemtype).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Declaration of database columns
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here starts the outer class's static initialization if it has not
            /// run yet, so every column is bound to the definition that initTableDef built.
            /// </summary>
            public static readonly IntegerColumn CONFCODENUM = DatabaseColumn.Create<IntegerColumn>("confcodenum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All lists the columns in the same order as the definition's column array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CONFCODENUM, ITEMTYPENUM, FLAGS });
        }

        /// <summary>
        /// Declaration of column names for this table
        /// </summary>
        public static class ColumnNames
        {
            public const string CONFCODENUM = "confcodenum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FLAGS = "flags";
        }

        protected sealed override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // MapColumn receives each field by ref, so the mapper reaches the fields directly
            // rather than through the property setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _confcodenum, Columns.CONFCODENUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty because no column of this table is marked primary or carries a MaxNumKey, so
        /// there is no key to generate.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            // The definition is built from literals rather than from Columns, because Columns
            // reads _tableDef, which is still null while this method runs.
            const string i_7 = "confcodenum";
            const string i_8 = "itemtypenum";
            const string i_9 = "flags";

            ColumnDefinition c_7 = new ColumnDefinition(i_7, DataType.INTEGER) { Property = "_confcodenum" };

            ColumnDefinition c_8 = new ColumnDefinition(i_8, DataType.INTEGER) { Property = "_itemtypenum" };
        
            ColumnDefinition c_9 = new ColumnDefinition(i_9, DataType.INTEGER) { Property = "_flags" };
        
            // The single index leads with itemtypenum, then confcodenum, and is not marked unique,
            // so it does not reject duplicate pairs.
            IndexDefinition[] indexDefs = {

                new IndexDefinition("mrconfcodexitemtype1", new[] { c_8, c_7 }, DbSpace.DRANEREL),
            };

            return new TableDefinition("mrconfcodexitemtype", new[] { c_7, c_8, c_9 }, indexDefs, DbSpace.DRANEREL, typeof(mrconfcodexitemtype), "dranerel");
        }

        [global::System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
}
