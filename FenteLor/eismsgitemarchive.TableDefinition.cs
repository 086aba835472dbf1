/*
 * Describes the eismsgitemarchive table using the same pattern as eismsgitem: a static
 * TableDefinition built once by initTableDef, typed column objects bound to it, and plain name
 * constants. It has the first ten eismsgitem columns with the same names, types and order, and
 * leaves out retrycount and status. Nothing in it is marked primary or carries a MaxNumKey, so its
 * layout and indexes are the only schema it gives.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
    // tableName: eismsgitemarchive
    public sealed partial class eismsgitemarchive : DataObject
    {
        /// <summary>
        /// Must stay above Columns, since static fields initialize in textual order and the Columns
        /// fields read _tableDef.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Each field binds a column name to the shared _tableDef, and that name must match the
        /// ColumnDefinition name in initTableDef exactly.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn EISMSGITEMNUM = DatabaseColumn.Create<IntegerColumn>("eismsgitemnum", _tableDef);
            public static readonly IntegerColumn EISMSGITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("eismsgitemtypenum", _tableDef);
            public static readonly IntegerColumn TRNSFRMSRCEISMSGITEMNUM = DatabaseColumn.Create<IntegerColumn>("trnsfrmsrceismsgitemnum", _tableDef);
            public static readonly IntegerColumn DATABLOBNUM = DatabaseColumn.Create<IntegerColumn>("datablobnum", _tableDef);
            public static readonly IntegerColumn RESPONSEBLOBNUM = DatabaseColumn.Create<IntegerColumn>("responseblobnum", _tableDef);
            public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>("createddate", _tableDef);
            public static readonly DateTimeColumn COMPLETEDDATE = DatabaseColumn.Create<DateTimeColumn>("completeddate", _tableDef);
            public static readonly CharColumn ITEMNAME = DatabaseColumn.Create<CharColumn>("itemname", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// flags is the last column here; this table has no RETRYCOUNT or STATUS, unlike
            /// eismsgitem.Columns.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Lists all ten columns in the same order as the array passed to TableDefinition in
            /// initTableDef; adding or removing a column means updating both.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                EISMSGITEMNUM,
                EISMSGITEMTYPENUM,
                TRNSFRMSRCEISMSGITEMNUM,
                DATABLOBNUM,
                RESPONSEBLOBNUM,
                CREATEDDATE,
                COMPLETEDDATE,
                ITEMNAME,
                USERNUM,
                FLAGS);
        }

        /// <summary>
        /// These ten strings are the same as the first ten eismsgitem.ColumnNames values, so a name
        /// change in one table has to be repeated in the other to keep them aligned.
        /// </summary>
        public static class ColumnNames
        {
            public const string EISMSGITEMNUM = "eismsgitemnum";
            public const string EISMSGITEMTYPENUM = "eismsgitemtypenum";
            public const string TRNSFRMSRCEISMSGITEMNUM = "trnsfrmsrceismsgitemnum";
            public const string DATABLOBNUM = "datablobnum";
            public const string RESPONSEBLOBNUM = "responseblobnum";
            public const string CREATEDDATE = "createddate";
            public const string COMPLETEDDATE = "completeddate";
            public const string ITEMNAME = "itemname";
            public const string USERNUM = "usernum";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Returns the one static definition, so every eismsgitemarchive instance reports the same
        /// schema object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Builds the ten column definitions, then the two indexes over them, then the table
        /// definition in the same data space as the live table.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Not marked primary, unlike the live table; uniqueness of the item number comes only
            // from the unique index below.
            ColumnDefinition _eismsgitemnum = new ColumnDefinition("eismsgitemnum", DataType.Integer) { Property = "_eismsgitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // Every column apart from the item number is defined exactly as in eismsgitem, with
            // the same types and flags.
            ColumnDefinition _eismsgitemtypenum = new ColumnDefinition("eismsgitemtypenum", DataType.Integer) { Property = "_eismsgitemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition _trnsfrmsrceismsgitemnum = new ColumnDefinition("trnsfrmsrceismsgitemnum", DataType.Integer) { Property = "_trnsfrmsrceismsgitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition _datablobnum = new ColumnDefinition("datablobnum", DataType.Integer) { Property = "_datablobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition _responseblobnum = new ColumnDefinition("responseblobnum", DataType.Integer) { Property = "_responseblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition _createddate = new ColumnDefinition("createddate", DataType.DateTime) { Property = "_createddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition _completeddate = new ColumnDefinition("completeddate", DataType.DateTime) { Property = "_completeddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // Has the same 255-character length as the live itemname column, so any value that
            // fits there also fits here.
            ColumnDefinition _itemname = new ColumnDefinition("itemname", DataType.Char, 255) { Property = "_itemname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition _usernum = new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // This table's schema ends at flags.
            ColumnDefinition _flags = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // The second index leaves out createddate, which the live table's second index
            // includes.
            var indices = new IndexDefinition[] {
                new IndexDefinition("eismsgitemarchive1", new[] { _eismsgitemnum }, DbSpace.EVOLVE) { IsUnique = true },
                new IndexDefinition("eismsgitemarchive2", new[] { _eismsgitemnum, _eismsgitemtypenum, _completeddate }, DbSpace.EVOLVE),
            };

            // Column order must match Columns.All and the field mapping.
            return new TableDefinition("eismsgitemarchive", new[] { _eismsgitemnum, _eismsgitemtypenum, _trnsfrmsrceismsgitemnum, _datablobnum, _responseblobnum, _createddate, _completeddate, _itemname, _usernum, _flags }, indices, DbSpace.EVOLVE, typeof(eismsgitemarchive), "dranerel");
        }
    }
}
