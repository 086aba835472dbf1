/*
 * Maps one row of the giindication table onto a serializable data object with five fields: a
 * primary key, two numeric references, a long text and flags. initTableDef builds the column and
 * index schema once, and the nested Columns class binds each column by name to that schema.
 * Property setters route each change through setFieldIfDifferent with the column's name, while
 * InitializeColumns gives the mapper direct references to the backing fields. SetMaxnumKey fills
 * the primary key only while it is still zero, so it has to run before any save that relies on a
 * generated key.
 */
using System;
using System.Collections.Generic;

// Data.dll dependencies
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Serializable covers only the instance fields below; the static schema and the cached table
    /// name are not serialized and are rebuilt by their own initializers in each process.
    /// </summary>
    [Serializable()]
    public sealed class giindication : Meldanix.Data.DataObject
    {
        #region instance fields

        /// <summary>
        /// A new object keeps 0 here, and 0 is the value SetMaxnumKey treats as having no key yet.
        /// </summary>
        private long _giindicationnum = default;
        private long _gireportnum = default;
        private long _giindicattypenum = default;
        /// <summary>
        /// The text field starts from Common.Default.ONBASE_DEFAULT_STRING, not from the language
        /// default for string.
        /// </summary>
        private string _giindicationtext = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags = default;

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

        public long giindicationnum
        {
            get { return _giindicationnum; }
            // Each setter passes a reference to the backing field, the new value and the column's
            // Name; reading Columns here also forces the Columns static fields, and through them
            // _tableDef, to be initialized on first use.
            set { setFieldIfDifferent(ref _giindicationnum, value, Columns.GIINDICATIONNUM.Name); }
        }
        public long gireportnum
        {
            get { return _gireportnum; }
            set { setFieldIfDifferent(ref _gireportnum, value, Columns.GIREPORTNUM.Name); }
        }
        public long giindicattypenum
        {
            get { return _giindicattypenum; }
            set { setFieldIfDifferent(ref _giindicattypenum, value, Columns.GIINDICATTYPENUM.Name); }
        }
        public string giindicationtext
        {
            get { return _giindicationtext; }
            // The schema gives this column a length of 64000, but this class does no length check
            // of its own.
            set { setFieldIfDifferent(ref _giindicationtext, value, Columns.GIINDICATIONTEXT.Name); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, Columns.FLAGS.Name); }
        }

        public static string TableName
        {
            get
            {
                // The value comes from the CLR type name, giindication, not from the table name
                // passed in initTableDef, so renaming the class changes TableName but not the
                // schema's name.
                if (_tableName == null)
                {
                    _tableName = typeof(giindication).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper gets ref access to each field, so anything it reads or writes bypasses
            // the property setters; the calls follow the column order used in initTableDef.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _giindicationnum, Columns.GIINDICATIONNUM);
                objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
                objectMapper.MapColumn(ref _giindicattypenum, Columns.GIINDICATTYPENUM);
                objectMapper.MapColumn(ref _giindicationtext, Columns.GIINDICATIONTEXT);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        // Column names are in upper-case, 
        // in the order the columns were created in the table definition.
        public static class Columns
        {
            /// <summary>
            /// Each column is looked up by name in _tableDef, so these names must match
            /// initTableDef; initTableDef must never touch Columns, or these initializers would run
            /// while _tableDef is still null.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn GIINDICATIONNUM =
                DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("giindicationnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn GIREPORTNUM =
                DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("gireportnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn GIINDICATTYPENUM =
                DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("giindicattypenum", _tableDef);
            public static readonly Meldanix.Data.VarcharColumn GIINDICATIONTEXT =
                DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("giindicationtext", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS =
                DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All holds the five columns in schema order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
                GIINDICATIONNUM,
                GIREPORTNUM,
                GIINDICATTYPENUM,
                GIINDICATIONTEXT,
                FLAGS
            });
        }
        /// <summary>
        /// Compile-time constants repeating the schema's column names; callers embed the values
        /// when they compile, so changing one means rebuilding them.
        /// </summary>
        public static class ColumnNames
        {
            public const string GIINDICATIONNUM = "giindicationnum";
            public const string GIREPORTNUM = "gireportnum";
            public const string GIINDICATTYPENUM = "giindicattypenum";
            public const string GIINDICATIONTEXT = "giindicationtext";
            public const string FLAGS = "flags";
        }

        
        #endregion // properties, constructor, columns, and column inner class

        #region KeyGeneration methods

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. A new object gets a generated value, while a key set
            // earlier, for example 42, is kept. A second call after generation leaves the key
            // unchanged, and a negative key is kept too, since the test is == 0.
            if (giindicationnum == 0)
            {
                // Primary key is legacy key: use legacy MAXNUMS-based key generation.
                this.giindicationnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIIndicationNum);
            }
        }
        /// <summary>
        /// Returns false for every instance; nothing in this class varies it.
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
        /// Runs once, from the _tableDef initializer. It builds five column definitions, then two
        /// single-column indexes, then the table definition that ties them to this type.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The index definitions below reuse these same array elements, so each index refers to
            // the exact ColumnDefinition objects built here.
            ColumnDefinition[] columns = new ColumnDefinition[5]; // used in indexes
            columns[0] = new ColumnDefinition(
                "giindicationnum", Meldanix.Data.DataType.Integer);
            // Property names the backing field as a string, so it must be kept in step with the
            // field name by hand.
            columns[0].Property = "_giindicationnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the primary key column gets a non-zero MaxNumKey; every other column here sets
            // 0.
            columns[0].MaxNumKey = 738;
            columns[1] = new ColumnDefinition(
                "gireportnum", Meldanix.Data.DataType.Integer);
            columns[1].Property = "_gireportnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition(
                "giindicattypenum", Meldanix.Data.DataType.Integer);
            columns[2].Property = "_giindicattypenum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition(
                "giindicationtext", Meldanix.Data.DataType.String, 64000);
            columns[3].Property = "_giindicationtext";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition(
                "flags", Meldanix.Data.DataType.Integer);
            columns[4].Property = "_flags";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;

            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[2];
            // Both indexes use DbSpace.Index, the same space the table itself is given below.
            indexes[0] = new Meldanix.Data.IndexDefinition("giindication1", new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Index);
            // IsUnique is set only on giindication1, the primary key index; giindication2 on
            // gireportnum leaves it at its default.
            indexes[0].IsUnique = true;
            indexes[1] = new Meldanix.Data.IndexDefinition("giindication2", new ColumnDefinition[] { columns[1] }, Meldanix.Data.DbSpace.Index);

            TableDefinition tableDef = new TableDefinition(
                "giindication", // SQL Server table name
                columns,
                indexes,
                Meldanix.Data.DbSpace.Index,
                typeof(giindication), "dranerel");

            return tableDef;
        }
        #endregion // TableDefinition (initialization)
    }
}
