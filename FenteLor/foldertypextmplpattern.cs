/*
 * Maps a row of the foldertypextmplpattern table onto a serializable DataObject. Each row holds
 * one folder type's autonamestring together with a flags value. Unlike its neighbouring pair
 * tables, the key here is foldertypenum alone, so there is at most one pattern per folder type.
 * The definition from initTableDef backs both the Columns handles and GetTableDefinition.
 * InitializeColumns binds fields by reference, and setters pass changes through
 * setFieldIfDifferent.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class foldertypextmplpattern : DataObject
    {
        public static class Columns
        {
            public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERTYPENUM, _tableDef);
            /// <summary>
            /// The string field uses a CharColumn handle, while the two numeric fields use
            /// IntegerColumn.
            /// </summary>
            public static readonly CharColumn AUTONAMESTRING = DatabaseColumn.Create<CharColumn>(ColumnNames.AUTONAMESTRING, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {FOLDERTYPENUM, AUTONAMESTRING, FLAGS});
        }

        public static class ColumnNames
        {
            public const string FOLDERTYPENUM = "foldertypenum";
            public const string AUTONAMESTRING = "autonamestring";
            public const string FLAGS = "flags";
        }


        private long _foldertypenum;
        /// <summary>
        /// Starts from the shared default string in Common.Default rather than null, so a new row
        /// carries that value until autonamestring is set.
        /// </summary>
        private string _autonamestring = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long foldertypenum
        {
            get { return _foldertypenum; }
            set { setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum"); }
        }

        public string autonamestring
        {
            get { return _autonamestring; }
            // The same generic call handles a string field. The field goes by reference, along
            // with the column name the base class records.
            set { setFieldIfDifferent(ref _autonamestring, value, "autonamestring"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Returns the type name, which matches the table name in initTableDef; renaming the class
        /// alone would make the two differ.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null)
                {
                    _tableName = typeof(foldertypextmplpattern).Name;
                }
                return _tableName;
            }
        }


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The order of MapColumn calls follows the column order in initTableDef and
            // Columns.All.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
                objectMapper.MapColumn(ref _autonamestring, Columns.AUTONAMESTRING);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }


        public override void   SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool  UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef() {
            // Only foldertypenum is primary, so saving a second row for the same folder type
            // collides on the key. autonamestring is declared as Char with a length argument of
            // 150.
            ColumnDefinition[] cd = new ColumnDefinition[] {
                new ColumnDefinition("foldertypenum",DataType.Comp) { IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_foldertypenum" },
                new ColumnDefinition("autonamestring",DataType.Char, 150L) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_autonamestring" },
                new ColumnDefinition("flags",DataType.Comp) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_flags" }};
            // This index covers the single primary key column.
            IndexDefinition[] id = new IndexDefinition[] {
                new IndexDefinition("foldertypextmplpattern1",new ColumnDefinition[] {cd[0]},DbSpace.Index_Data_Space)
            };

            return new TableDefinition(
                "foldertypextmplpattern",
                cd,
                id,
                DbSpace.Index_Data_Space,
                typeof(foldertypextmplpattern),
                "dranerel");
        }

    
    }
}
