/*
 * Represents one row of the volqryproperty table as a serializable data object holding a field
 * number, display name, join table and join column names, and a column width. A static
 * TableDefinition built once by initTableDef describes each column's type and length and a unique
 * index on fieldnum, the only primary column. The nested Columns class builds typed column handles
 * from that same definition, and InitializeColumns pairs each private field with its handle so the
 * mapper can move values between rows and fields. Property setters pass every change through
 * setFieldIfDifferent, tagged with the column's name.
 */
namespace FenteLor
{
    using Meldanix.Data;
    using FenteLor.Common;
    using System;

    [Serializable]
    public sealed class volqryproperty : DataObject
    {
        /// <summary>
        /// Text fields start at Default.ONBASE_DEFAULT_STRING rather than null; the numeric fields
        /// start at 0.
        /// </summary>
        private string _displayname = Default.ONBASE_DEFAULT_STRING;
        private long _fieldnum;
        private string _jointablename = Default.ONBASE_DEFAULT_STRING;
        private string _joincolumnname = Default.ONBASE_DEFAULT_STRING;
        private long _columnwidth;
        /// <summary>
        /// Assigned during static initialization, so the definition already exists before any
        /// instance or the Columns class reads it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Filled on first read of TableName.
        /// </summary>
        private static string _tableName;

        public volqryproperty()
        {
        }

        protected internal override TableDefinition GetTableDefinition() =>
            _tableDef;

        public long fieldnum
        {
            get =>
                _fieldnum;
            // The string passed is the same column name listed in ColumnNames, so each change is
            // tied to its own column.
            set =>
                base.setFieldIfDifferent<long>(ref _fieldnum, value, "fieldnum");
        }

        public string displayname
        {
            get =>
                _displayname;
            set =>
                base.setFieldIfDifferent<string>(ref _displayname, value, "displayname");
        }

        public string jointablename
        {
            get =>
                _jointablename;
            set =>
                base.setFieldIfDifferent<string>(ref _jointablename, value, "jointablename");
        }

        public string joincolumnname
        {
            get =>
                _joincolumnname;
            set =>
                base.setFieldIfDifferent<string>(ref _joincolumnname, value, "joincolumnname");
        }

        public long columnwidth
        {
            get =>
                _columnwidth;
            set =>
                base.setFieldIfDifferent<long>(ref _columnwidth, value, "columnwidth");
        }

        public static string TableName
        {
            get
            {
                // Computed once; typeof(volqryproperty).Name yields "volqryproperty", the same
                // name initTableDef gives the TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(volqryproperty).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields go by ref so the mapper can read or assign them directly; each field is
            // paired with the handle for its own column, in the order initTableDef declares them.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _fieldnum, Columns.FIELDNUM);
                objectMapper.MapColumn(ref _displayname, Columns.DISPLAYNAME);
                objectMapper.MapColumn(ref _jointablename, Columns.JOINTABLENAME);
                objectMapper.MapColumn(ref _joincolumnname, Columns.JOINCOLUMNNAME);
                objectMapper.MapColumn(ref _columnwidth, Columns.COLUMNWIDTH);
            });
        }

        /// <summary>
        /// Takes no action: every column's MaxNumKey is 0 and fieldnum is not an identity column,
        /// so no key value is produced here.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration =>
            false;

        internal static TableDefinition initTableDef()
        {
            // VarChar lengths are 0xff (255) for displayname and 0x2d (45) for each join name;
            // array positions fix which column the indexes below refer to.
            ColumnDefinition[] columns = new ColumnDefinition[] { new ColumnDefinition("fieldnum", DataType.Integer), new ColumnDefinition("displayname", DataType.VarChar, 0xffL), new ColumnDefinition("jointablename", DataType.VarChar, 0x2dL), new ColumnDefinition("joincolumnname", DataType.VarChar, 0x2dL), new ColumnDefinition("columnwidth", DataType.Integer) };
            columns[0].Property = "_fieldnum";
            // fieldnum is the only primary column; every other column is set to false.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1].Property = "_displayname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2].Property = "_jointablename";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3].Property = "_joincolumnname";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4].Property = "_columnwidth";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            // volqryproperty1 covers fieldnum alone and is marked unique, so no two rows may share
            // a field number.
            IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("volqryproperty1", new ColumnDefinition[] { columns[0] }, DbSpace.Default) };
            indexes[0].IsUnique = true;
            // Bundles the table name, columns, index, storage space and this class's type into the
            // shared definition.
            return new TableDefinition("volqryproperty", columns, indexes, DbSpace.Default, typeof(volqryproperty), "dranerel");
        }

        /// <summary>
        /// Column names as compile-time constants, for places where the typed handles below cannot
        /// be used.
        /// </summary>
        public static class ColumnNames
        {
            public const string FIELDNUM = "fieldnum";
            public const string DISPLAYNAME = "displayname";
            public const string JOINTABLENAME = "jointablename";
            public const string JOINCOLUMNNAME = "joincolumnname";
            public const string COLUMNWIDTH = "columnwidth";
        }

        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here runs volqryproperty's static initializer first if it has not
            /// yet run, so each handle is created against a finished definition.
            /// </summary>
            public static readonly IntegerColumn FIELDNUM = DatabaseColumn.Create<IntegerColumn>("fieldnum", volqryproperty._tableDef);
            public static readonly CharColumn DISPLAYNAME = DatabaseColumn.Create<CharColumn>("displayname", volqryproperty._tableDef);
            public static readonly CharColumn JOINTABLENAME = DatabaseColumn.Create<CharColumn>("jointablename", volqryproperty._tableDef);
            public static readonly CharColumn JOINCOLUMNNAME = DatabaseColumn.Create<CharColumn>("joincolumnname", volqryproperty._tableDef);
            public static readonly IntegerColumn COLUMNWIDTH = DatabaseColumn.Create<IntegerColumn>("columnwidth", volqryproperty._tableDef);
            /// <summary>
            /// Groups all five handles in the same order as the table's columns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FIELDNUM, DISPLAYNAME, JOINTABLENAME, JOINCOLUMNNAME, COLUMNWIDTH });
        }
    }
}
