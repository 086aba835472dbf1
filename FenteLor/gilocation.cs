/*
 * Maps one row of gilocation onto a serializable data object. Its fields are a primary key, a
 * parent location number, a 50-character name, a sequence number, flags and a process-type number.
 * initTableDef builds the six-column schema and two Keyword-space indexes once, when the type
 * initializes, and the nested Columns class binds each column to it by name. Property setters
 * report changes through setFieldIfDifferent under those names, InitializeColumns lets the mapper
 * reach the fields directly, and SetMaxnumKey assigns the primary key from
 * LegacyKeys.GILocationNum only while it is zero.
 */
using System;
using System.Collections.Generic;

// Data.dll dependencies
using Meldanix.Data;

namespace FenteLor
{
    [Serializable()]
    public sealed class gilocation : Meldanix.Data.DataObject
    {
        #region instance fields

        /// <summary>
        /// A new object leaves this at 0, which SetMaxnumKey takes as not yet assigned.
        /// </summary>
        private long _gilocationnum = default;
        /// <summary>
        /// Stored as a plain integer column; neither index covers it.
        /// </summary>
        private long _parentlocationnum = default;
        /// <summary>
        /// Starts at Common.Default.ONBASE_DEFAULT_STRING; the schema declares this column as Char
        /// of length 50.
        /// </summary>
        private string _gilocationname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _seqnum = default;
        private long _flags = default;
        private long _giproctypenum = default;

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

        public long gilocationnum
        {
            get { return _gilocationnum; }
            // Setters give setFieldIfDifferent a ref to the field, the new value and the column's
            // Name; the first access to Columns here initializes its static fields, and through
            // them _tableDef.
            set { setFieldIfDifferent(ref _gilocationnum, value, Columns.GILOCATIONNUM.Name); }
        }
        public long parentlocationnum
        {
            get { return _parentlocationnum; }
            set { setFieldIfDifferent(ref _parentlocationnum, value, Columns.PARENTLOCATIONNUM.Name); }
        }
        public string gilocationname
        {
            get { return _gilocationname; }
            // The schema allows 50 characters for this column, and this class performs no length
            // check before passing the value on.
            set { setFieldIfDifferent(ref _gilocationname, value, Columns.GILOCATIONNAME.Name); }
        }
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, Columns.SEQNUM.Name); }
        }
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, Columns.FLAGS.Name); }
        }
        public long giproctypenum
        {
            get { return _giproctypenum; }
            set { setFieldIfDifferent(ref _giproctypenum, value, Columns.GIPROCTYPENUM.Name); }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The value is the CLR class name, gilocation. It is not read from
                    // initTableDef, so the two names only agree while the class keeps its name.
                    _tableName = typeof(gilocation).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper gets ref access to all six fields and so bypasses the property setters;
            // the order follows initTableDef.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _gilocationnum, Columns.GILOCATIONNUM);
                objectMapper.MapColumn(ref _parentlocationnum, Columns.PARENTLOCATIONNUM);
                objectMapper.MapColumn(ref _gilocationname, Columns.GILOCATIONNAME);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _giproctypenum, Columns.GIPROCTYPENUM);
            });
        }

        // Column names are in upper-case, 
        // in the order the columns were created in the table definition.
        public static class Columns
        {
            /// <summary>
            /// Every column is looked up by name in _tableDef, so these strings must stay identical
            /// to initTableDef's. initTableDef must never read Columns, since these initializers
            /// would then see _tableDef still null.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn GILOCATIONNUM =
                DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("gilocationnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PARENTLOCATIONNUM =
                DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("parentlocationnum", _tableDef);
            /// <summary>
            /// CharColumn matches the Char type that initTableDef gives gilocationname.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn GILOCATIONNAME =
                DatabaseColumn.Create<Meldanix.Data.CharColumn>("gilocationname", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM =
                DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS =
                DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn GIPROCTYPENUM =
                DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("giproctypenum", _tableDef);
            /// <summary>
            /// All lists the six columns in schema order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
                GILOCATIONNUM,
                PARENTLOCATIONNUM,
                GILOCATIONNAME,
                SEQNUM,
                FLAGS,
                GIPROCTYPENUM
            });
        }
        /// <summary>
        /// Constants compiled straight into calling code; changing a value here needs every caller
        /// rebuilt to pick it up.
        /// </summary>
        public static class ColumnNames
        {
            public const string GILOCATIONNUM = "gilocationnum";
            public const string PARENTLOCATIONNUM = "parentlocationnum";
            public const string GILOCATIONNAME = "gilocationname";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
            public const string GIPROCTYPENUM = "giproctypenum";
        }

        
        #endregion // properties, constructor, columns, and column inner class

        #region KeyGeneration methods

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. For example, a fresh object with 0 gets a generated
            // number, while one given 120 before the call keeps 120. A second call after
            // generation changes nothing, and negative values are kept as well.
            if (gilocationnum == 0)
            {
                // Primary key is legacy key: use legacy MAXNUMS-based key generation.
                this.gilocationnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GILocationNum);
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
        /// Runs once, from the static _tableDef initializer. It defines six columns, two indexes
        /// over single columns and the TableDefinition that ties them to this class.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Index definitions below take elements of this array directly, so indexes refer to
            // these same ColumnDefinition objects.
            ColumnDefinition[] columns = new ColumnDefinition[6]; // used in indexes
            columns[0] = new ColumnDefinition(
                "gilocationnum", Meldanix.Data.DataType.Integer);
            // Each Property string names a backing field and has to be renamed along with that
            // field.
            columns[0].Property = "_gilocationnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // The primary key is the only column with a non-zero MaxNumKey; all the others set 0.
            columns[0].MaxNumKey = 765;
            columns[1] = new ColumnDefinition(
                "parentlocationnum", Meldanix.Data.DataType.Integer);
            columns[1].Property = "_parentlocationnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition(
                "gilocationname", Meldanix.Data.DataType.Char, 50);
            columns[2].Property = "_gilocationname";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition(
                "seqnum", Meldanix.Data.DataType.Integer);
            columns[3].Property = "_seqnum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition(
                "flags", Meldanix.Data.DataType.Integer);
            columns[4].Property = "_flags";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition(
                "giproctypenum", Meldanix.Data.DataType.Integer);
            columns[5].Property = "_giproctypenum";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;

            // Both indexes and the table use DbSpace.Keyword.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[2];
            indexes[0] = new Meldanix.Data.IndexDefinition("gilocation1", new ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Keyword);
            // Only gilocation1, over the primary key, is marked unique.
            indexes[0].IsUnique = true;
            // The second index uses columns[5], giproctypenum, not columns[1]; parentlocationnum
            // has no index here.
            indexes[1] = new Meldanix.Data.IndexDefinition("gilocation2", new ColumnDefinition[] { columns[5] }, Meldanix.Data.DbSpace.Keyword);

            TableDefinition tableDef = new TableDefinition(
                "gilocation", // SQL Server table name
                columns,
                indexes,
                Meldanix.Data.DbSpace.Keyword,
                typeof(gilocation), "dranerel");

            return tableDef;
        }
        #endregion // TableDefinition (initialization)
    }
}
