/*
 * Describes one database table and maps its rows onto instances: initTableDef builds the column
 * and index layout once into the static _tableDef, the nested Columns class derives typed column
 * handles from that definition, and InitializeColumns binds each handle to its private field by
 * reference. Property setters send every change through setFieldIfDifferent with the column name.
 * SetMaxnumKey supplies the primary key from KeyGenerator only while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class x12n835se : DataObject
    {
        // Default constructor
        public x12n835se()
        {
        }

        // Initialization method
        internal static TableDefinition initTableDef()
        {
            // Order matters here because the index list below picks columns by position:
            // columns[1] is batchnum and columns[2] is st835num, so inserting or moving an entry
            // changes what gets indexed.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("se835num", DataType.Integer) { Property = "_se835num", IsPrimary = true, MaxNumKey = 1004 },
                new ColumnDefinition("batchnum", DataType.Integer) { Property = "_batchnum" },
                new ColumnDefinition("st835num", DataType.Integer) { Property = "_st835num" },
                new ColumnDefinition("se01segcount", DataType.Integer) { Property = "_se01segcount" },
                new ColumnDefinition("se02ctrlnumber", DataType.Char, 9) { Property = "_se02ctrlnumber" }
            };

            // x12n835se1 is unique on se835num; x12n835se2 covers st835num, which has the same
            // name as the x12n835st primary key; x12n835se3 covers batchnum.
            return new TableDefinition(
                "x12n835se",
                columns,
                new IndexDefinition[] {
                    new IndexDefinition("x12n835se1", new ColumnDefinition[] { columns[0] }, DbSpace.Default) { IsUnique = true },
                    new IndexDefinition("x12n835se2", new ColumnDefinition[] { columns[2] }, DbSpace.Default),
                    new IndexDefinition("x12n835se3", new ColumnDefinition[] { columns[1] }, DbSpace.Default)
                },
                DbSpace.Default,
                typeof(x12n835se),
                "dranerel");
        }

        // The definition for this table and index set up
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        // A copy of the columns, with their definitions (will be read-only)
        public static class Columns
        {
            /// <summary>
            /// Each handle is looked up in _tableDef by name, so these strings must match
            /// initTableDef exactly; reading any of them first forces the outer class's static
            /// _tableDef to be built.
            /// </summary>
            public static readonly IntegerColumn SE835NUM = DatabaseColumn.Create<IntegerColumn>("se835num", _tableDef);
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            public static readonly IntegerColumn ST835NUM = DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);
            public static readonly IntegerColumn SE01SEGCOUNT = DatabaseColumn.Create<IntegerColumn>("se01segcount", _tableDef);
            public static readonly CharColumn SE02CTRLNUMBER = DatabaseColumn.Create<CharColumn>("se02ctrlnumber", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SE835NUM, BATCHNUM, ST835NUM, SE01SEGCOUNT, SE02CTRLNUMBER });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These constants are separate from _tableDef, so renaming a column means editing them
            /// too.
            /// </summary>
            public const string SE835NUM = "se835num";
            public const string BATCHNUM = "batchnum";
            public const string ST835NUM = "st835num";
            public const string SE01SEGCOUNT = "se01segcount";
            public const string SE02CTRLNUMBER = "se02ctrlnumber";
        }

        // Fields
        long _se835num;
        long _batchnum;
        long _st835num;
        long _se01segcount;
        /// <summary>
        /// The long fields start at zero, which SetMaxnumKey reads as no key yet; the string starts
        /// at the shared default constant rather than null.
        /// </summary>
        string _se02ctrlnumber = Common.Default.ONBASE_DEFAULT_STRING;

        // Get or set the se835num value
        public long se835num
        {
            get { return _se835num; }
            set { setFieldIfDifferent(ref _se835num, value, "se835num"); }
        }

        // Get or set the batchnum value
        public long batchnum
        {
            get { return _batchnum; }
            set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
        }

        // Get or set the st835num value
        public long st835num
        {
            get { return _st835num; }
            set { setFieldIfDifferent(ref _st835num, value, "st835num"); }
        }

        // Get or set the se01segcount value
        public long se01segcount
        {
            get { return _se01segcount; }
            set { setFieldIfDifferent(ref _se01segcount, value, "se01segcount"); }
        }

        // Get or set the se02ctrlnumber value
        public string se02ctrlnumber
        {
            get { return _se02ctrlnumber; }
            set { setFieldIfDifferent(ref _se02ctrlnumber, value, "se02ctrlnumber"); }
        }

        static string _tableName;
        public static string TableName
        {
            get
            {
                // Computed on first read from the type name, giving "x12n835se", the same text
                // passed to TableDefinition.
                if (_tableName is null)
                    _tableName = typeof(x12n835se).Name;

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields go in by ref so the mapper can read and write them directly; a new column
            // needs a line here as well as in initTableDef, Columns, ColumnNames and the fields.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _se835num, Columns.SE835NUM);
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
                objectMapper.MapColumn(ref _se01segcount, Columns.SE01SEGCOUNT);
                objectMapper.MapColumn(ref _se02ctrlnumber, Columns.SE02CTRLNUMBER);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // For example, a new object with se835num 0 gets the generated key, while one holding
            // 42 keeps it; once a nonzero key is set, later calls change nothing.
            if (se835num == 0)
            {
                long key;

                key = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SE835Num);

                se835num = key;
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

    }
}
