/*
 * Maps one row of mrconfcodexpatient, holding confcodenum, mrnum, mpinum and flags as longs.
 * initTableDef builds the static definition once, and the Columns fields are bound to it.
 * InitializeColumns then registers a map action that hands each private field to the mapper by
 * reference, in definition order. No column is primary and SetMaxnumKey is empty, so every number
 * keeps what the caller assigns, zero when unset. Two non-unique indexes serve lookups by
 * confcodenum alone or by mpinum with confcodenum.
 */
using Meldanix.Data;

namespace FenteLor
{
    [global::System.Serializable]
    public sealed class mrconfcodexpatient : DataObject
    {
        private long _confcodenum;
        private long _mrnum;
        private long _mpinum;
        private long _flags;

        /// <summary>
        /// Stays null until TableName is first read, then holds the class name.
        /// </summary>
        private static string _tableName;

        protected internal sealed override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long confcodenum
        {
            get { return _confcodenum; }
            set { setFieldIfDifferent(ref _confcodenum, value, "confcodenum"); }
        }

        public long mrnum
        {
            get { return _mrnum; }
            set { setFieldIfDifferent(ref _mrnum, value, "mrnum"); }
        }

        public long mpinum
        {
            get { return _mpinum; }
            set { setFieldIfDifferent(ref _mpinum, value, "mpinum"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
    
        /// <summary>
        /// Gets the name of the table (value is "mrconfcodexpatient"). This table is under the dranerel schema.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Equals the literal "mrconfcodexpatient" in initTableDef only while the class
                    // keeps that exact name.
                    _tableName = typeof(mrconfcodexpatient).Name;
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
            /// First access to any of these fields reads _tableDef, which forces the outer class's
            /// static initializer to run before the column is created.
            /// </summary>
            public static readonly IntegerColumn CONFCODENUM = DatabaseColumn.Create<IntegerColumn>("confcodenum", _tableDef);
            public static readonly IntegerColumn MRNUM = DatabaseColumn.Create<IntegerColumn>("mrnum", _tableDef);
            public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All keeps the same order as the column array passed to TableDefinition.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CONFCODENUM, MRNUM, MPINUM, FLAGS });
        }

        /// <summary>
        /// Declaration of column names for this table
        /// </summary>
        public static class ColumnNames
        {
            public const string CONFCODENUM = "confcodenum";
            public const string MRNUM = "mrnum";
            public const string MPINUM = "mpinum";
            public const string FLAGS = "flags";
        }

        protected sealed override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by ref, so the mapper works on them directly and not through the
            // setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _confcodenum, Columns.CONFCODENUM);
                objectMapper.MapColumn(ref _mrnum, Columns.MRNUM);
                objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Nothing to do: no column here is primary or has a MaxNumKey.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            // Plain literals are used instead of Columns or ColumnNames entries; touching Columns
            // here would read _tableDef while it is still null.
            const string i_7 = "confcodenum";
            const string i_8 = "mrnum";
            const string i_9 = "mpinum";
            const string i_10 = "flags";

            ColumnDefinition c_7 = new ColumnDefinition(i_7, DataType.INTEGER) { Property = "_confcodenum" };

            ColumnDefinition c_8 = new ColumnDefinition(i_8, DataType.INTEGER) { Property = "_mrnum" };

            ColumnDefinition c_9 = new ColumnDefinition(i_9, DataType.INTEGER) { Property = "_mpinum" };
        
            ColumnDefinition c_10 = new ColumnDefinition(i_10, DataType.INTEGER) { Property = "_flags" };
        
            // Index 1 covers confcodenum alone. Index 2 puts mpinum first, so a search by mpinum,
            // optionally narrowed by confcodenum, can use it. mrnum has no index, and neither
            // index is unique.
            IndexDefinition[] indexDefs = {

                new IndexDefinition("mrconfcodexpatient1", new[] { c_7 }, DbSpace.DRANEREL),

                new IndexDefinition("mrconfcodexpatient2", new[] { c_9, c_7 }, DbSpace.DRANEREL),
            };

            // The order c_7 to c_10 matches the field order, the map action and Columns.All.
            return new TableDefinition("mrconfcodexpatient", new[] { c_7, c_8, c_9, c_10 }, indexDefs, DbSpace.DRANEREL, typeof(mrconfcodexpatient), "dranerel");
        }

        [global::System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
    }
}
