/*
 * Maps a row of mrdeficiencynotifier: deficiencyurl, two label text columns and a flags value. The
 * table has no primary column and no index, and SetMaxnumKey is empty. As a result, rows get no
 * generated identity, and nothing in this definition tells one row from another. Each string field
 * starts at the shared default string. InitializeColumns binds all four fields to the mapper by
 * reference, in definition order.
 */
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [global::System.Serializable]
    public sealed class mrdeficiencynotifier : DataObject
    {
        /// <summary>
        /// The three text fields start at the shared default string from Default rather than null,
        /// so an unset field still holds that value when mapped.
        /// </summary>
        private string _deficiencyurl = Default.ONBASE_DEFAULT_STRING;
        private string _externallabel = Default.ONBASE_DEFAULT_STRING;
        private string _onbaselabel = Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        /// <summary>
        /// Stays null until TableName is first read, then holds the class name.
        /// </summary>
        private static string _tableName;

        protected internal sealed override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public string deficiencyurl
        {
            get { return _deficiencyurl; }
            set { setFieldIfDifferent(ref _deficiencyurl, value, "deficiencyurl"); }
        }

        public string externallabel
        {
            get { return _externallabel; }
            set { setFieldIfDifferent(ref _externallabel, value, "externallabel"); }
        }

        public string onbaselabel
        {
            get { return _onbaselabel; }
            set { setFieldIfDifferent(ref _onbaselabel, value, "onbaselabel"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
    
        /// <summary>
        /// Gets the name of the table (value is "mrdeficiencynotifier"). This table is under the dranerel schema.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(mrdeficiencynotifier).Name;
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
            /// CharColumn for the three text columns and IntegerColumn for flags line up with
            /// DataType.CHAR and DataType.INTEGER in initTableDef.
            /// </summary>
            public static readonly CharColumn DEFICIENCYURL = DatabaseColumn.Create<CharColumn>("deficiencyurl", _tableDef);
            public static readonly CharColumn EXTERNALLABEL = DatabaseColumn.Create<CharColumn>("externallabel", _tableDef);
            public static readonly CharColumn ONBASELABEL = DatabaseColumn.Create<CharColumn>("onbaselabel", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All keeps the same order as the column array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DEFICIENCYURL, EXTERNALLABEL, ONBASELABEL, FLAGS });
        }

        /// <summary>
        /// Declaration of column names for this table
        /// </summary>
        public static class ColumnNames
        {
            public const string DEFICIENCYURL = "deficiencyurl";
            public const string EXTERNALLABEL = "externallabel";
            public const string ONBASELABEL = "onbaselabel";
            public const string FLAGS = "flags";
        }

        protected sealed override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are handed over by ref, so the mapper reads and fills them directly instead
            // of calling the setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _deficiencyurl, Columns.DEFICIENCYURL);
                objectMapper.MapColumn(ref _externallabel, Columns.EXTERNALLABEL);
                objectMapper.MapColumn(ref _onbaselabel, Columns.ONBASELABEL);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty because no column is primary or has a MaxNumKey, so no key is generated for this
        /// table.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            // Literals are used instead of Columns, since Columns reads _tableDef, which is still
            // null during this call.
            const string i_45 = "deficiencyurl";
            const string i_46 = "externallabel";
            const string i_47 = "onbaselabel";
            const string i_48 = "flags";

            // deficiencyurl allows up to 255 characters and each label up to 100; the setters do
            // not enforce these lengths.
            ColumnDefinition c_45 = new ColumnDefinition(i_45, DataType.CHAR, 255) { Property = "_deficiencyurl" };

            ColumnDefinition c_46 = new ColumnDefinition(i_46, DataType.CHAR, 100) { Property = "_externallabel" };

            ColumnDefinition c_47 = new ColumnDefinition(i_47, DataType.CHAR, 100) { Property = "_onbaselabel" };

            ColumnDefinition c_48 = new ColumnDefinition(i_48, DataType.INTEGER) { Property = "_flags" };
        
            // With an empty index array, no column is indexed and no uniqueness is enforced, so
            // identical rows are not rejected by this definition.
            IndexDefinition[] indexDefs = { };

            // The table name literal must agree with TableName, which is derived from the class
            // name.
            return new TableDefinition("mrdeficiencynotifier", new[] { c_45, c_46, c_47, c_48 }, indexDefs, DbSpace.DRANEREL, typeof(mrdeficiencynotifier), "dranerel");
        }

        [global::System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
}
