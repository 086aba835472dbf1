/*
 * Describes the x12n835st table and maps its rows onto instances, following the same pattern as
 * x12n835se: initTableDef builds the layout once into the static _tableDef, Columns and
 * ColumnNames expose the six columns by handle and by constant, and InitializeColumns ties each
 * handle to a private field by reference. SetMaxnumKey fills st835num from KeyGenerator only while
 * it is zero; that primary key shares its name with the st835num column of x12n835se.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class x12n835st : DataObject
    {
        // Default constructor
        public x12n835st()
        {
        }

        // Initialization method
        internal static TableDefinition initTableDef()
        {
            // The two Char columns are fixed at widths of 3 and 9; index positions below rely on
            // this order, with columns[1] as batchnum and columns[2] as gs835num.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("st835num", DataType.Integer) { Property = "_st835num", IsPrimary = true, MaxNumKey = 1003 },
                new ColumnDefinition("batchnum", DataType.Integer) { Property = "_batchnum" },
                new ColumnDefinition("gs835num", DataType.Integer) { Property = "_gs835num" },
                new ColumnDefinition("segposition", DataType.Integer) { Property = "_segposition" },
                new ColumnDefinition("st01setid", DataType.Char, 3) { Property = "_st01setid" },
                new ColumnDefinition("st02ctrlnumber", DataType.Char, 9) { Property = "_st02ctrlnumber" }
            };

            // x12n835st1 is unique on st835num, x12n835st2 covers gs835num and x12n835st3 covers
            // batchnum, so lookups by gs835num or by batchnum each have an index.
            return new TableDefinition(
                "x12n835st",
                columns,
                new IndexDefinition[] {
                    new IndexDefinition("x12n835st1", new ColumnDefinition[] { columns[0] }, DbSpace.Default) { IsUnique = true },
                    new IndexDefinition("x12n835st2", new ColumnDefinition[] { columns[2] }, DbSpace.Default),
                    new IndexDefinition("x12n835st3", new ColumnDefinition[] { columns[1] }, DbSpace.Default)
                },
                DbSpace.Default,
                typeof(x12n835st),
                "dranerel");
        }

        // The definition for this table and index set up
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Every instance returns the one definition built when the type initializes, not a copy.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        // A copy of the columns, with their definitions (will be read-only)
        public static class Columns
        {
            /// <summary>
            /// Built by name from _tableDef, so each string has to equal a name in initTableDef;
            /// touching this class first causes the outer type's static initializer, and thus
            /// initTableDef, to run.
            /// </summary>
            public static readonly IntegerColumn ST835NUM = DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn GS835NUM = DatabaseColumn.Create<IntegerColumn>("gs835num", _tableDef);
            public static readonly IntegerColumn SEGPOSITION = DatabaseColumn.Create<IntegerColumn>("segposition", _tableDef);
            public static readonly CharColumn ST01SETID = DatabaseColumn.Create<CharColumn>("st01setid", _tableDef);
            public static readonly CharColumn ST02CTRLNUMBER = DatabaseColumn.Create<CharColumn>("st02ctrlnumber", _tableDef);

            /// <summary>
            /// All keeps the six handles in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ST835NUM, BATCHNUM, GS835NUM, SEGPOSITION, ST01SETID, ST02CTRLNUMBER });
        }

        public static class ColumnNames
        {
            public const string ST835NUM = "st835num";
            public const string BATCHNUM = "batchnum";
            public const string GS835NUM = "gs835num";
            public const string SEGPOSITION = "segposition";
            public const string ST01SETID = "st01setid";
            public const string ST02CTRLNUMBER = "st02ctrlnumber";
        }

        // Fields
        long _st835num;
        long _batchnum;
        long _gs835num;
        long _segposition;
        /// <summary>
        /// Both strings begin at the shared default constant instead of null; the four long fields
        /// begin at zero.
        /// </summary>
        string _st01setid = Common.Default.ONBASE_DEFAULT_STRING;
        string _st02ctrlnumber = Common.Default.ONBASE_DEFAULT_STRING;

        // Get or set the st835num value
        public long st835num
        {
            get { return _st835num; }
            set { setFieldIfDifferent(ref _st835num, value, "st835num"); }
        }

        // Get or set the batchnum value
        public long batchnum
        {
            get { return _batchnum; }
            set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
        }

        // Get or set the gs835num value
        public long gs835num
        {
            get { return _gs835num; }
            set { setFieldIfDifferent(ref _gs835num, value, "gs835num"); }
        }

        // Get or set the segposition value
        public long segposition
        {
            get { return _segposition; }
            // Like every setter here, passes the column name as text, which must match the
            // definition name.
            set { setFieldIfDifferent(ref _segposition, value, "segposition"); }
        }

        // Get or set the st01setid value
        public string st01setid
        {
            get { return _st01setid; }
            set { setFieldIfDifferent(ref _st01setid, value, "st01setid"); }
        }

        // Get or set the st02ctrlnumber value
        public string st02ctrlnumber
        {
            get { return _st02ctrlnumber; }
            set { setFieldIfDifferent(ref _st02ctrlnumber, value, "st02ctrlnumber"); }
        }

        static string _tableName;
        public static string TableName
        {
            get
            {
                // Lazily set to the type name "x12n835st" on first read; later reads return the
                // cached string.
                if (_tableName is null)
                    _tableName = typeof(x12n835st).Name;

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // One MapColumn call per field, each by ref; the order matches the column definitions,
            // and any added column needs a line here too.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _gs835num, Columns.GS835NUM);
                objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
                objectMapper.MapColumn(ref _st01setid, Columns.ST01SETID);
                objectMapper.MapColumn(ref _st02ctrlnumber, Columns.ST02CTRLNUMBER);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key has been assigned yet: st835num 0 is replaced by the
            // GenerateLegacyKey result through the property setter, while an existing value such
            // as 17 is kept.
            if (st835num == 0)
            {
                long key;

                key = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ST835Num);

                st835num = key;
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
    }
}
