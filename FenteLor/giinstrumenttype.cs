/*
 * Maps one row of giinstrumenttype onto a serializable data object. Its fields are a primary key,
 * a process-type number, a 100-character type name, flags and a sequence number. initTableDef
 * builds the five-column schema with two Keyword-space indexes once, during static initialization.
 * The nested Columns class binds each column to that schema by name, and the property setters send
 * every change through setFieldIfDifferent under those names. InitializeColumns gives the mapper
 * the raw fields, and SetMaxnumKey fills the primary key from LegacyKeys.GIInstrumTypeNum while it
 * is still zero.
 */
using System;
using System.Collections.Generic;

// Data.dll dependencies
using Meldanix.Data;

namespace FenteLor
{
    [Serializable()]
    public sealed class giinstrumenttype : Meldanix.Data.DataObject
    {
        #region instance fields

        /// <summary>
        /// Starts at 0, the value SetMaxnumKey reads as not yet assigned.
        /// </summary>
        private long _giinstrumtypenum = default;
        private long _giproctypenum = default;
        /// <summary>
        /// Starts from Common.Default.ONBASE_DEFAULT_STRING rather than the language default for
        /// string.
        /// </summary>
        private string _giinstrumenttype = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags = default;
        private long _seqnum = default;

        #endregion // instance fields

        #region static TableName property and field

        /// <summary>
        /// Cache for TableName, filled on the first read.
        /// </summary>
        private static string? _tableName = null;

        #endregion // static TableName property and field

        #region TableDefinition

        // *** private static TableDefinition _tableDef is defined in Initialization region ***
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        #endregion // TableDefinition

        #region properties, constructor, columns, and column inner class

        public long giinstrumtypenum
        {
            get { return _giinstrumtypenum; }
            // Setters pass a ref to the backing field and the column's Name; touching Columns here
            // is what first initializes its static fields and, through them, _tableDef.
            set { setFieldIfDifferent(ref _giinstrumtypenum, value, Columns.GIINSTRUMTYPENUM.Name); }
        }
        public long giproctypenum
        {
            get { return _giproctypenum; }
            set { setFieldIfDifferent(ref _giproctypenum, value, Columns.GIPROCTYPENUM.Name); }
        }
        /// <summary>
        /// C# forbids a member with the same name as its enclosing type, so the property carries a
        /// trailing underscore. The backing field, the column and ColumnNames still use
        /// giinstrumenttype.
        /// </summary>
        public string giinstrumenttype_
        {
            get { return _giinstrumenttype; }
            set { setFieldIfDifferent(ref _giinstrumenttype, value, Columns.GIINSTRUMENTTYPE.Name); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, Columns.FLAGS.Name); }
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
                // The value is typeof(giinstrumenttype).Name, taken from the class name rather
                // than from the table name in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(giinstrumenttype).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper works on the fields by ref and so skips the property setters; the order
            // follows initTableDef's columns.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _giinstrumtypenum, Columns.GIINSTRUMTYPENUM);
                objectMapper.MapColumn(ref _giproctypenum, Columns.GIPROCTYPENUM);
                objectMapper.MapColumn(ref _giinstrumenttype, Columns.GIINSTRUMENTTYPE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }

        // Column names are in upper-case, 
        // in the order the columns were created in the table definition.
        public static class Columns
        {
            /// <summary>
            /// Each column is resolved by name in _tableDef, so these strings must match
            /// initTableDef. initTableDef must never reach into Columns, or these initializers
            /// would find _tableDef still null.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn GIINSTRUMTYPENUM =
                DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("giinstrumtypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn GIPROCTYPENUM =
                DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("giproctypenum", _tableDef);
            /// <summary>
            /// CharColumn matches DataType.Char for this column in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn GIINSTRUMENTTYPE =
                DatabaseColumn.Create<Meldanix.Data.CharColumn>("giinstrumenttype", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS =
                DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM =
                DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// All holds the five columns in schema order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
                GIINSTRUMTYPENUM,
                GIPROCTYPENUM,
                GIINSTRUMENTTYPE,
                FLAGS,
                SEQNUM
            });
        }
        /// <summary>
        /// Constants that callers compile in directly, so renaming a column here requires
        /// rebuilding every caller that uses them.
        /// </summary>
        public static class ColumnNames
        {
            public const string GIINSTRUMTYPENUM = "giinstrumtypenum";
            public const string GIPROCTYPENUM = "giproctypenum";
            public const string GIINSTRUMENTTYPE = "giinstrumenttype";
            public const string FLAGS = "flags";
            public const string SEQNUM = "seqnum";
        }

        
        #endregion // properties, constructor, columns, and column inner class

        #region KeyGeneration methods

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. For example, a new object with 0 gets a generated
            // number, while one given 15 beforehand keeps 15. A repeat call leaves an already
            // generated key alone.
            if (giinstrumtypenum == 0)
            {
                // Primary key is legacy key: use legacy MAXNUMS-based key generation.
                this.giinstrumtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIInstrumTypeNum);
            }
        }
        /// <summary>
        /// Returns false for every instance of this type.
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
        /// Runs once, from the _tableDef initializer. It builds five column definitions, two
        /// indexes over single columns, and the TableDefinition that links them to this class.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[5]; // used in indexes
            columns[0] = new ColumnDefinition(
                "giinstrumtypenum", Meldanix.Data.DataType.Integer);
            // This string must equal the backing field's name; nothing checks this when the field
            // is renamed.
            columns[0].Property = "_giinstrumtypenum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the primary key column sets a non-zero MaxNumKey; the rest use 0.
            columns[0].MaxNumKey = 700;
            columns[1] = new ColumnDefinition(
                "giproctypenum", Meldanix.Data.DataType.Integer);
            columns[1].Property = "_giproctypenum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // The type name column is a Char of length 100.
            columns[2] = new ColumnDefinition(
                "giinstrumenttype", Meldanix.Data.DataType.Char, 100);
            columns[2].Property = "_giinstrumenttype";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition(
                "flags", Meldanix.Data.DataType.Integer);
            columns[3].Property = "_flags";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition(
                "seqnum", Meldanix.Data.DataType.Integer);
            columns[4].Property = "_seqnum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;

            // Both indexes and the table use DbSpace.Keyword.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[2];
            indexes[0] = new Meldanix.Data.IndexDefinition("giinstrumenttype1", new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Keyword);
            // Only the primary key index is marked unique; giinstrumenttype2 on giproctypenum
            // leaves IsUnique at its default.
            indexes[0].IsUnique = true;
            indexes[1] = new Meldanix.Data.IndexDefinition("giinstrumenttype2", new ColumnDefinition[] { columns[1] }, Meldanix.Data.DbSpace.Keyword);

            TableDefinition tableDef = new TableDefinition(
                "giinstrumenttype", // SQL Server table name
                columns,
                indexes,
                Meldanix.Data.DbSpace.Keyword,
                typeof(giinstrumenttype), "dranerel");

            return tableDef;
        }
        #endregion // TableDefinition (initialization)
    }
}
