/*
 * Describes the eismsgitem table to the Meldanix data layer: its twelve columns with their types,
 * its key, its two indexes and its data space. initTableDef builds a single TableDefinition into a
 * static field. The typed column objects in Columns are bound to that definition, and
 * GetTableDefinition hands the same object to every instance. Each column name is written out in
 * Columns, in ColumnNames and in initTableDef, and the three spellings must agree.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
    // tableName: eismsgitem
    public sealed partial class eismsgitem : DataObject
    {
        /// <summary>
        /// Static initializers run in textual order, so this must stay above Columns, whose fields
        /// read _tableDef when they are created.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Holds one typed column object per table column, each made by pairing a name string with
        /// the shared _tableDef; that string must be spelled exactly as the matching
        /// ColumnDefinition name in initTableDef.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// This is the only column that initTableDef marks as primary, and it is the one that
            /// SetMaxnumKey fills when its value is still zero.
            /// </summary>
            public static readonly IntegerColumn EISMSGITEMNUM = DatabaseColumn.Create<IntegerColumn>("eismsgitemnum", _tableDef);
            public static readonly IntegerColumn EISMSGITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("eismsgitemtypenum", _tableDef);
            public static readonly IntegerColumn TRNSFRMSRCEISMSGITEMNUM = DatabaseColumn.Create<IntegerColumn>("trnsfrmsrceismsgitemnum", _tableDef);
            public static readonly IntegerColumn DATABLOBNUM = DatabaseColumn.Create<IntegerColumn>("datablobnum", _tableDef);
            public static readonly IntegerColumn RESPONSEBLOBNUM = DatabaseColumn.Create<IntegerColumn>("responseblobnum", _tableDef);
            /// <summary>
            /// The DateTimeColumn type matches the DataType.DateTime given for both date columns in
            /// initTableDef, so the two places must change together.
            /// </summary>
            public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>("createddate", _tableDef);
            public static readonly DateTimeColumn COMPLETEDDATE = DatabaseColumn.Create<DateTimeColumn>("completeddate", _tableDef);
            /// <summary>
            /// CharColumn goes with the DataType.Char, length 255 definition of itemname.
            /// </summary>
            public static readonly CharColumn ITEMNAME = DatabaseColumn.Create<CharColumn>("itemname", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn RETRYCOUNT = DatabaseColumn.Create<IntegerColumn>("retrycount", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);

            /// <summary>
            /// Lists every column in the same order as the table definition; keep both in step when
            /// adding or removing one.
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
                FLAGS,
                RETRYCOUNT,
                STATUS);
        }

        /// <summary>
        /// Plain strings matching the Columns names, for places that need a constant instead of a
        /// column object.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Each value equals the name used in Columns and in initTableDef, so renaming a column
            /// means changing all three places.
            /// </summary>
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
            public const string RETRYCOUNT = "retrycount";
            public const string STATUS = "status";
        }

        /// <summary>
        /// Returns the static definition built once at type initialization, so all eismsgitem
        /// instances share one schema object rather than each building its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Builds the schema in three steps: one ColumnDefinition per column, then the indexes over
        /// those definitions, then the TableDefinition. Property links a database column name to a
        /// member name with a leading underscore, so "eismsgitemnum" maps to "_eismsgitemnum".
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Only the key column is primary and carries a nonzero MaxNumKey; every other column
            // uses zero.
            ColumnDefinition _eismsgitemnum = new ColumnDefinition("eismsgitemnum", DataType.Integer) { Property = "_eismsgitemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1249 };
            // Property strings follow the same underscore rule, so renaming a backing member means
            // changing its string here too.
            ColumnDefinition _eismsgitemtypenum = new ColumnDefinition("eismsgitemtypenum", DataType.Integer) { Property = "_eismsgitemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition _trnsfrmsrceismsgitemnum = new ColumnDefinition("trnsfrmsrceismsgitemnum", DataType.Integer) { Property = "_trnsfrmsrceismsgitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition _datablobnum = new ColumnDefinition("datablobnum", DataType.Integer) { Property = "_datablobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition _responseblobnum = new ColumnDefinition("responseblobnum", DataType.Integer) { Property = "_responseblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition _createddate = new ColumnDefinition("createddate", DataType.DateTime) { Property = "_createddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition _completeddate = new ColumnDefinition("completeddate", DataType.DateTime) { Property = "_completeddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // itemname holds at most 255 characters.
            ColumnDefinition _itemname = new ColumnDefinition("itemname", DataType.Char, 255) { Property = "_itemname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // Every non-key column is an ordinary column: it is not primary, not identity, and has
            // MaxNumKey 0.
            ColumnDefinition _usernum = new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition _flags = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition _retrycount = new ColumnDefinition("retrycount", DataType.Integer) { Property = "_retrycount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // retrycount and status come last and exist only in this table, because the archive
            // definition stops at flags.
            ColumnDefinition _status = new ColumnDefinition("status", DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

            // The unique index on the key enforces one row per item number; the second index adds
            // type and both dates after it.
            var indices = new IndexDefinition[] {
                new IndexDefinition("eismsgitem1", new[] { _eismsgitemnum }, DbSpace.EVOLVE) { IsUnique = true },
                new IndexDefinition("eismsgitem2", new[] { _eismsgitemnum, _eismsgitemtypenum, _completeddate, _createddate }, DbSpace.EVOLVE),
            };

            // The column array order here fixes the table layout and must match Columns.All.
            return new TableDefinition("eismsgitem", new[] { _eismsgitemnum, _eismsgitemtypenum, _trnsfrmsrceismsgitemnum, _datablobnum, _responseblobnum, _createddate, _completeddate, _itemname, _usernum, _flags, _retrycount, _status }, indices, DbSpace.EVOLVE, typeof(eismsgitem), "dranerel");
        }
    }
}
