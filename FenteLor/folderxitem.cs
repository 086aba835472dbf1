/*
 * Maps a folderxitem row, which links an itemnum to a foldernum and records a seqnum and a
 * dateadded value, onto a serializable DataObject. The pair of item and folder is the key, so one
 * item can appear in many folders and one folder can hold many items, but each pairing only once.
 * initTableDef builds the static definition that backs the Columns handles and GetTableDefinition.
 * InitializeColumns binds the four fields by reference, and the setters pass changes through
 * setFieldIfDifferent.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class folderxitem : DataObject
    {
        public static class Columns
        {
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERNUM, _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
            /// <summary>
            /// dateadded gets a DateTimeColumn handle, while the three numeric fields use
            /// IntegerColumn.
            /// </summary>
            public static readonly DateTimeColumn DATEADDED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEADDED, _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {ITEMNUM, FOLDERNUM, SEQNUM, DATEADDED});
        }

        public static class ColumnNames
        {
            public const string ITEMNUM = "itemnum";
            public const string FOLDERNUM = "foldernum";
            public const string SEQNUM = "seqnum";
            public const string DATEADDED = "dateadded";
        }


        private long _itemnum;
        private long _foldernum;
        private long _seqnum;
        /// <summary>
        /// Starts at the shared default date in Common.Default rather than DateTime.MinValue, so an
        /// unset row carries that value into the mapping.
        /// </summary>
        private DateTime _dateadded = Common.Default.ONBASE_DEFAULT_DATETIME;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        public long foldernum
        {
            get { return _foldernum; }
            set { setFieldIfDifferent(ref _foldernum, value, "foldernum"); }
        }

        public long seqnum
        {
            get { return _seqnum; }
            // seqnum is not part of the key, so two links into the same folder may hold the same
            // seqnum as far as this definition goes.
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        public DateTime dateadded
        {
            get { return _dateadded; }
            // DateTime is a value type, so the field is passed by reference like the long fields.
            set { setFieldIfDifferent(ref _dateadded, value, "dateadded"); }
        }

        public static string TableName {
            get {
                if (_tableName == null)
                {
                    _tableName = typeof(folderxitem).Name;
                }
                return _tableName;
            }
        }


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds fields directly, bypassing the properties, in the same order as the column
            // definitions.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _dateadded, Columns.DATEADDED);
            });
        }


        /// <summary>
        /// Empty override: the composite key comes from the itemnum and foldernum values set on the
        /// object, with no generated number.
        /// </summary>
        public override void   SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool  UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef() {
            // itemnum and foldernum are both primary. For example, item 12 in folder 3 and item 12
            // in folder 4 are two rows, while a second item 12 in folder 3 repeats the key.
            ColumnDefinition[] cd = new ColumnDefinition[] {
                new ColumnDefinition("itemnum",DataType.Comp) { IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_itemnum" },
                new ColumnDefinition("foldernum",DataType.Comp) { IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property = "_foldernum" },
                new ColumnDefinition("seqnum",DataType.Comp) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_seqnum" },
                new ColumnDefinition("dateadded",DataType.DateTime) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property = "_dateadded" }};
            // folderxitem1 orders the key as foldernum then itemnum, reversing the column order,
            // so its leading column can serve a search by folder. folderxitem2 on itemnum serves a
            // search by item. Table and indexes use Large_Data_Space, not the Index_Data_Space of
            // the other tables here.
            IndexDefinition[] id = new IndexDefinition[] {
                new IndexDefinition("folderxitem1",new ColumnDefinition[] {cd[1], cd[0]},DbSpace.Large_Data_Space),
                new IndexDefinition("folderxitem2",new ColumnDefinition[] {cd[0]},DbSpace.Large_Data_Space)
            };

            return new TableDefinition(
                "folderxitem",
                cd,
                id,
                DbSpace.Large_Data_Space,
                typeof(folderxitem),
                "dranerel");
        }

    
    }
}
