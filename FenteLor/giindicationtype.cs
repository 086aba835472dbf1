/*
 * Maps one row of giindicationtype onto a serializable data object. Its fields are a primary key,
 * a process-type number, a 100-character type name, flags, long text and a sequence number.
 * initTableDef builds the six-column schema and two indexes in the Keyword space once, at type
 * initialization. The nested Columns class binds each column by name to that schema, and the
 * property setters report changes under those column names. InitializeColumns gives the mapper
 * direct field references, and SetMaxnumKey generates the primary key from
 * LegacyKeys.GIIndicatTypeNum only while it is zero.
 */
using System;
using System.Collections.Generic;

// Data.dll dependencies
using Meldanix.Data;

namespace FenteLor
{
    [Serializable()]
    public sealed class giindicationtype : Meldanix.Data.DataObject
    {
        #region instance fields

        /// <summary>
        /// Zero here marks an object whose key has not been generated yet; SetMaxnumKey tests for
        /// exactly that value.
        /// </summary>
        private long _giindicattypenum = default;
        private long _giproctypenum = default;
        /// <summary>
        /// Both text fields start at Common.Default.ONBASE_DEFAULT_STRING instead of the language
        /// default for string.
        /// </summary>
        private string _indicationtype = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags = default;
        private string _indicationtext = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// seqnum is a plain column; neither index covers it, and nothing in this class orders by
        /// it.
        /// </summary>
        private long _seqnum = default;

        #endregion // instance fields

        #region static TableName property and field

        /// <summary>
        /// Cache for TableName, set on the first read and reused after that.
        /// </summary>
        private static string? _tableName = null;

        #endregion // static TableName property and field

        #region TableDefinition

        // *** private static TableDefinition _tableDef is defined in Initialization region ***
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        #endregion // TableDefinition

        #region properties, constructor, columns, and column inner class

        public long giindicattypenum
        {
            get { return _giindicattypenum; }
            // Setters hand setFieldIfDifferent a reference to the backing field and the column's
            // Name; the first use of Columns here forces its static fields, and through them
            // _tableDef, to initialize.
            set { setFieldIfDifferent(ref _giindicattypenum, value, Columns.GIINDICATTYPENUM.Name); }
        }
        public long giproctypenum
        {
            get { return _giproctypenum; }
            set { setFieldIfDifferent(ref _giproctypenum, value, Columns.GIPROCTYPENUM.Name); }
        }
        public string indicationtype
        {
            get { return _indicationtype; }
            // The schema sizes this column at 100; this class itself does not check the length.
            set { setFieldIfDifferent(ref _indicationtype, value, Columns.INDICATIONTYPE.Name); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, Columns.FLAGS.Name); }
        }
        public string indicationtext
        {
            get { return _indicationtext; }
            set { setFieldIfDifferent(ref _indicationtext, value, Columns.INDICATIONTEXT.Name); }
        }
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, Columns.SEQNUM.Name); }
        }

        public static string TableName
        {
            get
            {
                // The cached value is the CLR type name, giindicationtype. It is independent of
                // the table name string in initTableDef, so renaming the class changes only this
                // value.
                if (_tableName == null)
                {
                    _tableName = typeof(giindicationtype).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper receives ref access to the six fields, so it bypasses the property
            // setters entirely; the call order matches the column order in initTableDef.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _giindicattypenum, Columns.GIINDICATTYPENUM);
                objectMapper.MapColumn(ref _giproctypenum, Columns.GIPROCTYPENUM);
                objectMapper.MapColumn(ref _indicationtype, Columns.INDICATIONTYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _indicationtext, Columns.INDICATIONTEXT);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }

        // Column names are in upper-case, 
        // in the order the columns were created in the table definition.
        public static class Columns
        {
            /// <summary>
            /// Each Create call looks the column up by name in _tableDef, so the strings must match
            /// initTableDef. initTableDef must never read Columns, because these initializers would
            /// then see _tableDef while it is still null.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn GIINDICATTYPENUM =
                DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("giindicattypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn GIPROCTYPENUM =
                DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("giproctypenum", _tableDef);
            /// <summary>
            /// CharColumn here pairs with DataType.Char in initTableDef, and VarcharColumn below
            /// pairs with DataType.String; changing one side alone leaves the two out of step.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn INDICATIONTYPE =
                DatabaseColumn.Create<Meldanix.Data.CharColumn>("indicationtype", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS =
                DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.VarcharColumn INDICATIONTEXT =
                DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("indicationtext", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM =
                DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// All collects the six columns in schema order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
                GIINDICATTYPENUM,
                GIPROCTYPENUM,
                INDICATIONTYPE,
                FLAGS,
                INDICATIONTEXT,
                SEQNUM
            });
        }
        /// <summary>
        /// Compile-time constants that repeat the column names; referencing code embeds these
        /// strings when it compiles, so a rename here needs those callers rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            public const string GIINDICATTYPENUM = "giindicattypenum";
            public const string GIPROCTYPENUM = "giproctypenum";
            public const string INDICATIONTYPE = "indicationtype";
            public const string FLAGS = "flags";
            public const string INDICATIONTEXT = "indicationtext";
            public const string SEQNUM = "seqnum";
        }

        
        #endregion // properties, constructor, columns, and column inner class

        #region KeyGeneration methods

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. A fresh object gets a generated value, while a key set
            // earlier, say 7, is kept. Calling again after generation changes nothing, and a
            // negative key also survives because the test is == 0.
            if (giindicattypenum == 0)
            {
                // Primary key is legacy key: use legacy MAXNUMS-based key generation.
                this.giindicattypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIIndicatTypeNum);
            }
        }
        /// <summary>
        /// Constant false for this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion // KeyGeneration methods

        #region TableDefinition (initialization)
        
        // Initialization of static _tableDef field must come after all initialization of static
        // fields used in column definitions and index definitions.

        [NonSerialized()]
        // Note: nonserialized because only used for class definition, not per instance.
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Called once, from the static _tableDef initializer. It fills six column definitions,
        /// builds two single-column indexes from them, then wraps both in a TableDefinition for
        /// this type.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Index definitions below reuse these array elements, so the array must be filled
            // before the indexes are built.
            ColumnDefinition[] columns = new ColumnDefinition[6]; // used in indexes
            columns[0] = new ColumnDefinition(
                "giindicattypenum", Meldanix.Data.DataType.Integer);
            columns[0].Property = "_giindicattypenum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // The primary key is the only column with a non-zero MaxNumKey; the other five set 0.
            columns[0].MaxNumKey = 698;
            columns[1] = new ColumnDefinition(
                "giproctypenum", Meldanix.Data.DataType.Integer);
            columns[1].Property = "_giproctypenum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // A Char column with length 100, exposed by Columns as a CharColumn.
            columns[2] = new ColumnDefinition(
                "indicationtype", Meldanix.Data.DataType.Char, 100);
            columns[2].Property = "_indicationtype";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition(
                "flags", Meldanix.Data.DataType.Integer);
            columns[3].Property = "_flags";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // String with length 64000, exposed by Columns as a VarcharColumn.
            columns[4] = new ColumnDefinition(
                "indicationtext", Meldanix.Data.DataType.String, 64000);
            columns[4].Property = "_indicationtext";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition(
                "seqnum", Meldanix.Data.DataType.Integer);
            columns[5].Property = "_seqnum";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;

            // Both indexes and the table below use DbSpace.Keyword.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[2];
            indexes[0] = new Meldanix.Data.IndexDefinition("giindicationtype1", new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Keyword);
            // Only giindicationtype1, on the primary key, is marked unique; giindicationtype2 on
            // giproctypenum keeps the default.
            indexes[0].IsUnique = true;
            indexes[1] = new Meldanix.Data.IndexDefinition("giindicationtype2", new ColumnDefinition[] { columns[1] }, Meldanix.Data.DbSpace.Keyword);

            TableDefinition tableDef = new TableDefinition(
                "giindicationtype", // SQL Server table name
                columns,
                indexes,
                Meldanix.Data.DbSpace.Keyword,
                typeof(giindicationtype), "dranerel");

            return tableDef;
        }
        #endregion // TableDefinition (initialization)
    }
}
