/*
 * Maps a folderxitemexc row onto a serializable DataObject. Each row is keyed by a foldernum and
 * itemnum pair and also carries usernum, dateadded, flags and managedstatus. initTableDef builds
 * the static definition once, and it serves both the Columns handles and GetTableDefinition.
 * InitializeColumns registers a map action that binds all six backing fields by reference, in
 * column order. Each public setter passes its field, the new value and the column name to
 * setFieldIfDifferent. No key numbers are generated here, since SetMaxnumKey is empty and
 * MaxNumKey is 0 throughout.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class folderxitemexc : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Handles are declared foldernum first, matching the key order in initTableDef.
            /// folderxitem puts itemnum first, so code moving between the two tables cannot rely on
            /// position.
            /// </summary>
            public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERNUM, _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEADDED, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly IntegerColumn MANAGEDSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MANAGEDSTATUS, _tableDef);

            /// <summary>
            /// All lists the six handles in definition order; a column added to initTableDef also
            /// needs a handle here and a line in the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {FOLDERNUM, ITEMNUM, USERNUM, DATEADDED, FLAGS, MANAGEDSTATUS});
        }

        public static class ColumnNames
        {
            public const string FOLDERNUM = "foldernum";
            public const string ITEMNUM = "itemnum";
            public const string USERNUM = "usernum";
            public const string DATEADDED = "dateadded";
            public const string FLAGS = "flags";
            public const string MANAGEDSTATUS = "managedstatus";
        }


        private long _foldernum;
        private long _itemnum;
        private long _usernum;
        /// <summary>
        /// Starts at the shared default date in Common.Default; the numeric fields start at 0.
        /// </summary>
        private DateTime _dateadded = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _flags;
        private long _managedstatus;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long foldernum
        {
            get { return _foldernum; }
            set { setFieldIfDifferent(ref _foldernum, value, "foldernum"); }
        }

        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        public long usernum
        {
            get { return _usernum; }
            // usernum is not part of the key, so changing it updates the row without changing its
            // identity.
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        public DateTime dateadded
        {
            get { return _dateadded; }
            set { setFieldIfDifferent(ref _dateadded, value, "dateadded"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public long managedstatus
        {
            get { return _managedstatus; }
            // managedstatus and flags are plain Comp columns with no constraints in the
            // definition, so any long value is accepted at this level.
            set { setFieldIfDifferent(ref _managedstatus, value, "managedstatus"); }
        }

        public static string TableName {
            get {
                if (_tableName == null)
                {
                    _tableName = typeof(folderxitemexc).Name;
                }
                return _tableName;
            }
        }


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda closes over this instance. The mapper reads and writes the six fields
            // directly through the references, not through the property setters.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _dateadded, Columns.DATEADDED);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _managedstatus, Columns.MANAGEDSTATUS);
            });
        }


        /// <summary>
        /// Empty override: foldernum and itemnum are not identity columns, so the key is whatever
        /// the two properties hold when the row is written.
        /// </summary>
        public override void   SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Reports false, matching the zero MaxNumKey on every column.
        /// </summary>
        public override bool  UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef() {
            // Only foldernum and itemnum are primary, in that order. For example, folder 3 with
            // item 12 and folder 3 with item 13 are separate rows, but a second folder 3 with item
            // 12 repeats the key. The Property strings must match the private field names.
            ColumnDefinition[] cd = new ColumnDefinition[] {
                new ColumnDefinition("foldernum",DataType.Comp) { IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_foldernum" },
                new ColumnDefinition("itemnum",DataType.Comp) { IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_itemnum" },
                new ColumnDefinition("usernum",DataType.Comp) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_usernum" },
                new ColumnDefinition("dateadded",DataType.DateTime) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_dateadded" },
                new ColumnDefinition("flags",DataType.Comp) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_flags" },
                new ColumnDefinition("managedstatus",DataType.Comp) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_managedstatus" }};
            // Two single-column indexes, one per key column, let a search by folder or by item
            // each use its own index. Both, like the table, sit in Large_Data_Space.
            IndexDefinition[] id = new IndexDefinition[] {
                new IndexDefinition("folderxitemexc1",new ColumnDefinition[] {cd[0]},DbSpace.Large_Data_Space),
                new IndexDefinition("folderxitemexc2",new ColumnDefinition[] {cd[1]},DbSpace.Large_Data_Space)
            };

            return new TableDefinition(
                "folderxitemexc",
                cd,
                id,
                DbSpace.Large_Data_Space,
                typeof(folderxitemexc),
                "dranerel");
        }

    
    }
}
