/*
 * Maps one row of the chartaccessreq table to an object with thirteen long, DateTime and string
 * fields. Each field is exposed by a property whose setter goes through setFieldIfDifferent with
 * that column's name. One static TableDefinition, built by initTableDef, describes the columns,
 * the single primary key and the single index, and both GetTableDefinition and the typed handles
 * in Columns read it. InitializeColumns ties each private field to its typed handle by reference,
 * and SetMaxnumKey fills in chtrequestnum from KeyGenerator when it is still zero. Column names
 * are written as literals in Columns, ColumnNames and initTableDef, so a column change has to be
 * made in all three as well as in the field, property and mapping.
 */
using Meldanix.Data;
using Microsoft.Extensions.Logging;


namespace FenteLor
{
    /// <summary>
    ///
    /// ChART Access Request Table
    ///
    /// </summary>
    [System.Serializable]
    public sealed class chartaccessreq : DataObject
    {
        /// <summary>
        /// Columns to allow easy access from code.
        /// These are basically copies of the class instance objects.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each handle is created from a name literal and the shared _tableDef. Reading any
            /// member of Columns runs chartaccessreq's static initializer first, so _tableDef is
            /// already built here. That holds only while initTableDef never reads Columns; if it
            /// did, these calls would receive a still-null _tableDef.
            /// </summary>
            public static readonly IntegerColumn CHTREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("chtrequestnum", _tableDef);
            public static readonly IntegerColumn REQUSERNUM = DatabaseColumn.Create<IntegerColumn>("requsernum", _tableDef);
            public static readonly DateTimeColumn REQUESTDATE = DatabaseColumn.Create<DateTimeColumn>("requestdate", _tableDef);
            public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
            public static readonly IntegerColumn MRNUM = DatabaseColumn.Create<IntegerColumn>("mrnum", _tableDef);
            public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
            public static readonly IntegerColumn EMERGENCYACCESS = DatabaseColumn.Create<IntegerColumn>("emergencyaccess", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn REQUESTACCNOTE = DatabaseColumn.Create<CharColumn>("requestaccnote", _tableDef);
            /// <summary>
            /// REQUESTREASON is a VarcharColumn while REQUESTACCNOTE above is a CharColumn,
            /// matching the String and Char types given to those columns in initTableDef.
            /// </summary>
            public static readonly VarcharColumn REQUESTREASON = DatabaseColumn.Create<VarcharColumn>("requestreason", _tableDef);
            public static readonly IntegerColumn CHTACCREASONNUM = DatabaseColumn.Create<IntegerColumn>("chtaccreasonnum", _tableDef);
            public static readonly IntegerColumn DELETESTATUS = DatabaseColumn.Create<IntegerColumn>("deletestatus", _tableDef);
            public static readonly IntegerColumn REQUESTDAYS = DatabaseColumn.Create<IntegerColumn>("requestdays", _tableDef);

            /// <summary>
            /// All bundles the thirteen handles in the same order as the cols array in
            /// initTableDef, so a column added to the table needs adding here too.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                CHTREQUESTNUM,
                REQUSERNUM,
                REQUESTDATE,
                MPINUM,
                MRNUM,
                CHTNUM,
                EMERGENCYACCESS,
                FLAGS,
                REQUESTACCNOTE,
                REQUESTREASON,
                CHTACCREASONNUM,
                DELETESTATUS,
                REQUESTDAYS);
        }

        /// <summary>
        /// Column names for the table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These constants repeat the literals used in Columns and initTableDef, and the
            /// property setters pass them to setFieldIfDifferent, so each must equal the column
            /// name given there exactly.
            /// </summary>
            public const string CHTREQUESTNUM = "chtrequestnum";
            public const string REQUSERNUM = "requsernum";
            public const string REQUESTDATE = "requestdate";
            public const string MPINUM = "mpinum";
            public const string MRNUM = "mrnum";
            public const string CHTNUM = "chtnum";
            public const string EMERGENCYACCESS = "emergencyaccess";
            public const string FLAGS = "flags";
            public const string REQUESTACCNOTE = "requestaccnote";
            public const string REQUESTREASON = "requestreason";
            public const string CHTACCREASONNUM = "chtaccreasonnum";
            public const string DELETESTATUS = "deletestatus";
            public const string REQUESTDAYS = "requestdays";

        }

        #region mapped values
        /// <summary>
        /// Every mapped property reads its backing field directly and writes through
        /// setFieldIfDifferent with the matching ColumnNames constant. A new property should follow
        /// the same pattern rather than assigning the field itself.
        /// </summary>
        public long chtrequestnum
        {
            get => _chtrequestnum;
            // chtrequestnum is the primary key. Leaving it at 0 lets SetMaxnumKey generate a
            // value, while any nonzero value set here is kept as the key.
            set => setFieldIfDifferent(ref _chtrequestnum, value, ColumnNames.CHTREQUESTNUM);
        }
        public long requsernum
        {
            get => _requsernum;
            set => setFieldIfDifferent(ref _requsernum, value, ColumnNames.REQUSERNUM);
        }
        public System.DateTime requestdate
        {
            get => _requestdate;
            set => setFieldIfDifferent(ref _requestdate, value, ColumnNames.REQUESTDATE);
        }
        public long mpinum
        {
            get => _mpinum;
            set => setFieldIfDifferent(ref _mpinum, value, ColumnNames.MPINUM);
        }
        public long mrnum
        {
            get => _mrnum;
            set => setFieldIfDifferent(ref _mrnum, value, ColumnNames.MRNUM);
        }
        public long chtnum
        {
            get => _chtnum;
            set => setFieldIfDifferent(ref _chtnum, value, ColumnNames.CHTNUM);
        }
        public long emergencyaccess
        {
            get => _emergencyaccess;
            set => setFieldIfDifferent(ref _emergencyaccess, value, ColumnNames.EMERGENCYACCESS);
        }
        public long flags
        {
            get => _flags;
            set => setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
        }
        /// <summary>
        /// requestaccnote is declared in initTableDef as a Char column of length 255.
        /// </summary>
        public string requestaccnote
        {
            get => _requestaccnote;
            set => setFieldIfDifferent(ref _requestaccnote, value, ColumnNames.REQUESTACCNOTE);
        }
        /// <summary>
        /// requestreason is declared in initTableDef as a String column of length 64000.
        /// </summary>
        public string requestreason
        {
            get => _requestreason;
            set => setFieldIfDifferent(ref _requestreason, value, ColumnNames.REQUESTREASON);
        }
        public long chtaccreasonnum
        {
            get => _chtaccreasonnum;
            set => setFieldIfDifferent(ref _chtaccreasonnum, value, ColumnNames.CHTACCREASONNUM);
        }
        public long deletestatus
        {
            get => _deletestatus;
            set => setFieldIfDifferent(ref _deletestatus, value, ColumnNames.DELETESTATUS);
        }
        public long requestdays
        {
            get => _requestdays;
            set => setFieldIfDifferent(ref _requestdays, value, ColumnNames.REQUESTDAYS);
        }
        #endregion
        #region member variables
        /// <summary>
        /// The long fields start at the language default of 0. For _chtrequestnum, that 0 is
        /// exactly what SetMaxnumKey reads as no key assigned yet.
        /// </summary>
        private long _chtrequestnum;
        private long _requsernum;
        private long _mpinum;
        private long _mrnum;
        private long _chtnum;
        private long _emergencyaccess;
        private long _flags;
        private long _chtaccreasonnum;
        private long _deletestatus;
        private long _requestdays;
        /// <summary>
        /// The date and string fields start from the Common.Default constants, so a new object
        /// carries those values rather than default(DateTime) or null until a setter or the mapping
        /// replaces them.
        /// </summary>
        private System.DateTime _requestdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _requestaccnote = Common.Default.ONBASE_DEFAULT_STRING;
        private string _requestreason = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion

        /// <summary>
        /// Returns the one static definition, so every instance reports the same table layout.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        private static string _tableName = null;
        /// <summary>
        /// Built lazily from the class name, so it reads "chartaccessreq". It matches the table
        /// name literal passed to TableDefinition only while the class keeps that name; renaming
        /// the class would change this value but not that literal.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null) { _tableName = typeof(chartaccessreq).Name; }
                return _tableName;
            }
        }
        /// <summary>
        /// Registers a map action that pairs each private field, by reference, with its typed
        /// handle from Columns. The thirteen calls follow the column order of initTableDef, and a
        /// field left out here is not tied to its column by this action.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _chtrequestnum, Columns.CHTREQUESTNUM);
                objectMapper.MapColumn(ref _requsernum, Columns.REQUSERNUM);
                objectMapper.MapColumn(ref _requestdate, Columns.REQUESTDATE);
                objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
                objectMapper.MapColumn(ref _mrnum, Columns.MRNUM);
                objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
                objectMapper.MapColumn(ref _emergencyaccess, Columns.EMERGENCYACCESS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _requestaccnote, Columns.REQUESTACCNOTE);
                objectMapper.MapColumn(ref _requestreason, Columns.REQUESTREASON);
                objectMapper.MapColumn(ref _chtaccreasonnum, Columns.CHTACCREASONNUM);
                objectMapper.MapColumn(ref _deletestatus, Columns.DELETESTATUS);
                objectMapper.MapColumn(ref _requestdays, Columns.REQUESTDAYS);
            });
        }

        /// <summary>
        ///
        /// Set the max num key before this object is inserted into the database.
        ///
        /// </summary>
        /// <param name="dataSourceName">name of the database that the keys will come from</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            //primary key(s)
            if (chtrequestnum == 0)
            {
                // Zero means no key yet. A fresh object with chtrequestnum 0 gets a key from
                // KeyGenerator for LegacyKeys.ChtRequestNum in the named data source, while one
                // already set to, say, 57 keeps 57. A key of 0 therefore never survives this call.
                this.chtrequestnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ChtRequestNum);
            }

        }

        /// <summary>
        /// Always false for this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;


        /// <summary>
        /// Static and built once during type initialization, so all instances and all Columns
        /// handles share a single TableDefinition.
        /// </summary>
        [System.NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            // Array positions matter: the index below picks its column as cols[5], so inserting or
            // reordering entries shifts which column that index covers.
            ColumnDefinition[] cols = new ColumnDefinition[13];
            cols[0] = new ColumnDefinition("chtrequestnum", DataType.Integer);
            // Property holds the private field's name as a string, so renaming a backing field
            // means changing this literal too.
            cols[0].Property = "_chtrequestnum";
            // chtrequestnum is the only column marked primary and the only one given a nonzero
            // MaxNumKey (182); every other column sets IsPrimary false and MaxNumKey 0.
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 182;
            cols[1] = new ColumnDefinition("requsernum", DataType.Integer);
            cols[1].Property = "_requsernum";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition("requestdate", DataType.DateTime);
            cols[2].Property = "_requestdate";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new ColumnDefinition("mpinum", DataType.Integer);
            cols[3].Property = "_mpinum";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            cols[4] = new ColumnDefinition("mrnum", DataType.Integer);
            cols[4].Property = "_mrnum";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;
            cols[5] = new ColumnDefinition("chtnum", DataType.Integer);
            cols[5].Property = "_chtnum";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;
            cols[6] = new ColumnDefinition("emergencyaccess", DataType.Integer);
            cols[6].Property = "_emergencyaccess";
            cols[6].IsPrimary = false;
            cols[6].IsIdentity = false;
            cols[6].MaxNumKey = 0;
            cols[7] = new ColumnDefinition("flags", DataType.Integer);
            cols[7].Property = "_flags";
            cols[7].IsPrimary = false;
            cols[7].IsIdentity = false;
            cols[7].MaxNumKey = 0;
            cols[8] = new ColumnDefinition("requestaccnote", DataType.Char, 255);
            cols[8].Property = "_requestaccnote";
            cols[8].IsPrimary = false;
            cols[8].IsIdentity = false;
            cols[8].MaxNumKey = 0;
            cols[9] = new ColumnDefinition("requestreason", DataType.String, 64000);
            cols[9].Property = "_requestreason";
            cols[9].IsPrimary = false;
            cols[9].IsIdentity = false;
            cols[9].MaxNumKey = 0;
            cols[10] = new ColumnDefinition("chtaccreasonnum", DataType.Integer);
            cols[10].Property = "_chtaccreasonnum";
            cols[10].IsPrimary = false;
            cols[10].IsIdentity = false;
            cols[10].MaxNumKey = 0;
            cols[11] = new ColumnDefinition("deletestatus", DataType.Integer);
            cols[11].Property = "_deletestatus";
            cols[11].IsPrimary = false;
            cols[11].IsIdentity = false;
            cols[11].MaxNumKey = 0;
            cols[12] = new ColumnDefinition("requestdays", DataType.Integer);
            cols[12].Property = "_requestdays";
            cols[12].IsPrimary = false;
            cols[12].IsIdentity = false;
            cols[12].MaxNumKey = 0;

            IndexDefinition[] indexes = new IndexDefinition[1];
            // The single index, chartaccessreq1, covers only cols[5], which is chtnum, in the
            // default space.
            indexes[0] = new IndexDefinition("chartaccessreq1", new ColumnDefinition[] { cols[5] }, DbSpace.Default);

            // The table name, column set, index set, mapped type and "dranerel" owner are fixed here.
            // The type argument has to stay typeof(chartaccessreq).
            return new TableDefinition(
                "chartaccessreq",
                cols,
                indexes,
                DbSpace.Default,
                typeof(chartaccessreq),
                "dranerel");
        }
    }
}
