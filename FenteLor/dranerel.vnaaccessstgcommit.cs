/*
 * Describes a six-column table of long counters keyed by vnaaccessnum, and maps it to a
 * serializable DataObject. The static initializer builds the TableDefinition once, via
 * initTableDef. The nested Columns class then binds typed column handles to that definition by
 * name. InitializeColumns pairs each private field with its handle so the base class can read and
 * write rows. No column is a primary key, and SetMaxnumKey generates nothing, so the row number
 * comes only from whatever the caller assigns.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// The vnaaccessstgcommit table contains information about vna commits.
    /// </summary>
    [Serializable]
    public sealed class vnaaccessstgcommit : DataObject
    {
        #region Properties

        private long _vnaaccessnum; // vnaaccessnum
        public long vnaaccessnum
        {
            get { return _vnaaccessnum; }
            // Each setter passes the backing field by ref, together with the column-name string,
            // to setFieldIfDifferent instead of assigning directly. The string repeats the
            // ColumnNames constant, so a renamed column must change both places.
            set { setFieldIfDifferent(ref _vnaaccessnum, value, "vnaaccessnum"); }
        }

        private long _vnaaccessnumitems; // vnaaccessnumitems
        public long vnaaccessnumitems
        {
            get { return _vnaaccessnumitems; }
            set { setFieldIfDifferent(ref _vnaaccessnumitems, value, "vnaaccessnumitems"); }
        }

        private long _vnaaccessnumonline; // vnaaccessnumonline
        public long vnaaccessnumonline
        {
            get { return _vnaaccessnumonline; }
            set { setFieldIfDifferent(ref _vnaaccessnumonline, value, "vnaaccessnumonline"); }
        }

        private long _vnaaccessnumnearline; // vnaaccessnumnearline
        public long vnaaccessnumnearline
        {
            get { return _vnaaccessnumnearline; }
            set { setFieldIfDifferent(ref _vnaaccessnumnearline, value, "vnaaccessnumnearline"); }
        }

        private long _vnaaccessnumoffline; // vnaaccessnumoffline
        public long vnaaccessnumoffline
        {
            get { return _vnaaccessnumoffline; }
            set { setFieldIfDifferent(ref _vnaaccessnumoffline, value, "vnaaccessnumoffline"); }
        }

        private long _vnaaccessnumunavail; // vnaaccessnumunavail
        public long vnaaccessnumunavail
        {
            get { return _vnaaccessnumunavail; }
            set { setFieldIfDifferent(ref _vnaaccessnumunavail, value, "vnaaccessnumunavail"); }
        }
        #endregion Properties

        private static string _tableName;
        /// <summary>
        /// Computed on first read and cached afterwards. It yields the class name, which equals the
        /// table name given to TableDefinition in initTableDef, so renaming the class changes both.
        /// </summary>
        public static string TableName => _tableName ?? (_tableName = nameof(vnaaccessstgcommit));

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Column Names

        public static class Columns
        {
            /// <summary>
            /// Each handle is looked up in _tableDef by its string name. The string must match a
            /// ColumnDefinition built in initTableDef.
            /// </summary>
            public static readonly IntegerColumn VNAACCESSNUM = DatabaseColumn.Create<IntegerColumn>("vnaaccessnum", _tableDef);

            public static readonly IntegerColumn VNAACCESSNUMITEMS = DatabaseColumn.Create<IntegerColumn>("vnaaccessnumitems", _tableDef);

            public static readonly IntegerColumn VNAACCESSNUMONLINE = DatabaseColumn.Create<IntegerColumn>("vnaaccessnumonline", _tableDef);

            public static readonly IntegerColumn VNAACCESSNUMNEARLINE = DatabaseColumn.Create<IntegerColumn>("vnaaccessnumnearline", _tableDef);

            public static readonly IntegerColumn VNAACCESSNUMOFFLINE = DatabaseColumn.Create<IntegerColumn>("vnaaccessnumoffline", _tableDef);

            public static readonly IntegerColumn VNAACCESSNUMUNAVAIL = DatabaseColumn.Create<IntegerColumn>("vnaaccessnumunavail", _tableDef);

            /// <summary>
            /// Groups all six handles in the same order as the columns array in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { VNAACCESSNUM, VNAACCESSNUMITEMS, VNAACCESSNUMONLINE, VNAACCESSNUMNEARLINE, VNAACCESSNUMOFFLINE, VNAACCESSNUMUNAVAIL });
        }

        public static class ColumnNames
        {
            public const string VNAACCESSNUM = "vnaaccessnum";
            public const string VNAACCESSNUMITEMS = "vnaaccessnumitems";
            public const string VNAACCESSNUMONLINE = "vnaaccessnumonline";
            public const string VNAACCESSNUMNEARLINE = "vnaaccessnumnearline";
            public const string VNAACCESSNUMOFFLINE = "vnaaccessnumoffline";
            public const string VNAACCESSNUMUNAVAIL = "vnaaccessnumunavail";
        }

        #endregion Column Names

        #region Column Mapping

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper gets each field by ref, so loaded values land directly in the private
            // fields rather than going through the setters. A new column needs its own MapColumn
            // line here.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _vnaaccessnum, Columns.VNAACCESSNUM);
                objectMapper.MapColumn(ref _vnaaccessnumitems, Columns.VNAACCESSNUMITEMS);
                objectMapper.MapColumn(ref _vnaaccessnumonline, Columns.VNAACCESSNUMONLINE);
                objectMapper.MapColumn(ref _vnaaccessnumnearline, Columns.VNAACCESSNUMNEARLINE);
                objectMapper.MapColumn(ref _vnaaccessnumoffline, Columns.VNAACCESSNUMOFFLINE);
                objectMapper.MapColumn(ref _vnaaccessnumunavail, Columns.VNAACCESSNUMUNAVAIL);
            });
        }

        /// <summary>
        /// Left empty, so no key is generated for this table; a new object keeps vnaaccessnum at 0
        /// unless the caller sets it.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {            
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion Column Mapping

        internal static TableDefinition initTableDef()
        {
            // The array length must equal the number of entries filled below; adding a seventh
            // column means growing it to 7.
            ColumnDefinition[] columns = new ColumnDefinition[6];
            // Property names the private backing field as a string, so the compiler won't catch a
            // field rename here. Every column has IsPrimary and IsIdentity false and MaxNumKey 0.
            columns[0] = new ColumnDefinition(ColumnNames.VNAACCESSNUM, DataType.INTEGER) { Property = "_vnaaccessnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[1] = new ColumnDefinition(ColumnNames.VNAACCESSNUMITEMS, DataType.INTEGER) { Property = "_vnaaccessnumitems", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[2] = new ColumnDefinition(ColumnNames.VNAACCESSNUMONLINE, DataType.INTEGER) { Property = "_vnaaccessnumonline", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[3] = new ColumnDefinition(ColumnNames.VNAACCESSNUMNEARLINE, DataType.INTEGER) { Property = "_vnaaccessnumnearline", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[4] = new ColumnDefinition(ColumnNames.VNAACCESSNUMOFFLINE, DataType.INTEGER) { Property = "_vnaaccessnumoffline", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            columns[5] = new ColumnDefinition(ColumnNames.VNAACCESSNUMUNAVAIL, DataType.INTEGER) { Property = "_vnaaccessnumunavail", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            IndexDefinition[] indexes = new IndexDefinition[1];
            // The only index covers vnaaccessnum alone and is placed in DbSpace.PRIMARY. Unlike
            // the indexes in the keyed tables, it is not marked IsUnique.
            indexes[0] = new IndexDefinition("vnaaccessstgcommit1", new ColumnDefinition[] { columns[0] }, DbSpace.PRIMARY);

            // The final argument places the table in the dranerel schema, matching the file name
            // prefix.
            return new TableDefinition("vnaaccessstgcommit", columns, indexes, DbSpace.PRIMARY, typeof(vnaaccessstgcommit), "dranerel");
        }
    }
}
