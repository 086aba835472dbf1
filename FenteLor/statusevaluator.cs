/*
 * Maps one row of the statusevaluator table to an object with ten columns, nine of them long and
 * one a string. Each instance keeps the row in private backing fields. The public properties write
 * through setFieldIfDifferent under a ColumnNames key, so only real changes are tracked. The table
 * layout is built once in initTableDef and shared by all instances through _tableDef, and the
 * Columns handles are created from it by name. InitializeColumns gives the data layer a map action
 * that binds each field by ref for loading and saving, and SetMaxnumKey fills a zero evaluatornum
 * with a drawn legacy key before an insert.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// Table of status evaluators, keyed on evaluatornum, with a unique index on that key.
    /// </summary>
    [Serializable()]
    public sealed class statusevaluator : DataObject
    {
        /// <summary>
        /// All the long fields start at 0. For _evaluatornum that 0 is the no-key-yet marker that
        /// SetMaxnumKey tests, so a new object keeps 0 until a key is drawn or set.
        /// </summary>
        private long _evaluatornum;
        private long _evaluatortype;
        private long _valuenum;
        /// <summary>
        /// Starts at Common.Default.ONBASE_DEFAULT_STRING rather than null, and is defined as a
        /// Char column of width 255 in initTableDef.
        /// </summary>
        private string _evaluatorvalue = Common.Default.ONBASE_DEFAULT_STRING;
        private long _ordinalposition;
        private long _sourcenodenum;
        private long _targetnodenum;
        private long _scanprocessxsqnum;
        private long _sourceside;
        private long _targetside;
        /// <summary>
        /// Declared before Columns, whose static initializers read it; moving it below them would
        /// pass a null definition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Typed column handles for queries. Each one is created from _tableDef by the same name
        /// string used in initTableDef, so a name changed in one place must change in the other.
        /// </summary>
        public static class Columns
        {

            public static readonly IntegerColumn EVALUATORNUM = DatabaseColumn.Create<IntegerColumn>("evaluatornum", _tableDef);

            public static readonly IntegerColumn EVALUATORTYPE = DatabaseColumn.Create<IntegerColumn>("evaluatortype", _tableDef);

            public static readonly IntegerColumn VALUENUM = DatabaseColumn.Create<IntegerColumn>("valuenum", _tableDef);

            /// <summary>
            /// EVALUATORVALUE is the one CharColumn here, matching its DataType.Char definition;
            /// the nine others are IntegerColumn to match DataType.Long.
            /// </summary>
            public static readonly CharColumn EVALUATORVALUE = DatabaseColumn.Create<CharColumn>("evaluatorvalue", _tableDef);

            public static readonly IntegerColumn ORDINALPOSITION = DatabaseColumn.Create<IntegerColumn>("ordinalposition", _tableDef);

            public static readonly IntegerColumn SOURCENODENUM = DatabaseColumn.Create<IntegerColumn>("sourcenodenum", _tableDef);

            public static readonly IntegerColumn TARGETNODENUM = DatabaseColumn.Create<IntegerColumn>("targetnodenum", _tableDef);

            public static readonly IntegerColumn SCANPROCESSXSQNUM = DatabaseColumn.Create<IntegerColumn>("scanprocessxsqnum", _tableDef);

            public static readonly IntegerColumn SOURCESIDE = DatabaseColumn.Create<IntegerColumn>("sourceside", _tableDef);

            public static readonly IntegerColumn TARGETSIDE = DatabaseColumn.Create<IntegerColumn>("targetside", _tableDef);

            /// <summary>
            /// Keep this list, the ColumnNames constants, the map action and the columns array in
            /// initTableDef in the same order and in step with one another.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                    EVALUATORNUM,
                    EVALUATORTYPE,
                    VALUENUM,
                    EVALUATORVALUE,
                    ORDINALPOSITION,
                    SOURCENODENUM,
                    TARGETNODENUM,
                    SCANPROCESSXSQNUM,
                    SOURCESIDE,
                    TARGETSIDE});
        }

        /// <summary>
        /// The setters pass these strings to setFieldIfDifferent as the changed-column key, so each
        /// must equal the name given to its ColumnDefinition in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string EVALUATORNUM = "evaluatornum";
            public const string EVALUATORTYPE = "evaluatortype";
            public const string VALUENUM = "valuenum";
            public const string EVALUATORVALUE = "evaluatorvalue";
            public const string ORDINALPOSITION = "ordinalposition";
            public const string SOURCENODENUM = "sourcenodenum";
            public const string TARGETNODENUM = "targetnodenum";
            public const string SCANPROCESSXSQNUM = "scanprocessxsqnum";
            public const string SOURCESIDE = "sourceside";
            public const string TARGETSIDE = "targetside";
        }

        /// <summary>
        /// Returns the single static definition, so every instance reports the same table layout
        /// object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key of the row; the value 0 means no key has been assigned yet.
        /// </summary>
        public long evaluatornum {
            get {
                return _evaluatornum;
            }
            set {
                // Passing the field by ref lets setFieldIfDifferent compare and assign in one
                // call, so writing the current value again is not counted as a change.
                setFieldIfDifferent(ref _evaluatornum, value, ColumnNames.EVALUATORNUM);
            }
        }
        
        public long evaluatortype {
            get {
                return _evaluatortype;
            }
            set {
                setFieldIfDifferent(ref _evaluatortype, value, ColumnNames.EVALUATORTYPE);
            }
        }
        
        public long valuenum {
            get {
                return _valuenum;
            }
            set {
                setFieldIfDifferent(ref _valuenum, value, ColumnNames.VALUENUM);
            }
        }
        
        public string evaluatorvalue {
            get {
                return _evaluatorvalue;
            }
            set {
                setFieldIfDifferent(ref _evaluatorvalue, value, ColumnNames.EVALUATORVALUE);
            }
        }
        
        public long ordinalposition {
            get {
                return _ordinalposition;
            }
            set {
                setFieldIfDifferent(ref _ordinalposition, value, ColumnNames.ORDINALPOSITION);
            }
        }
        
        public long sourcenodenum {
            get {
                return _sourcenodenum;
            }
            set {
                setFieldIfDifferent(ref _sourcenodenum, value, ColumnNames.SOURCENODENUM);
            }
        }
        
        /// <summary>
        /// sourcenodenum and targetnodenum, like sourceside and targetside, are separate long
        /// columns with no link enforced between them in this class, so a row may hold any pair of
        /// values.
        /// </summary>
        public long targetnodenum {
            get {
                return _targetnodenum;
            }
            set {
                setFieldIfDifferent(ref _targetnodenum, value, ColumnNames.TARGETNODENUM);
            }
        }
        
        public long scanprocessxsqnum {
            get {
                return _scanprocessxsqnum;
            }
            set {
                setFieldIfDifferent(ref _scanprocessxsqnum, value, ColumnNames.SCANPROCESSXSQNUM);
            }
        }
        
        public long sourceside {
            get {
                return _sourceside;
            }
            set {
                setFieldIfDifferent(ref _sourceside, value, ColumnNames.SOURCESIDE);
            }
        }
        
        public long targetside {
            get {
                return _targetside;
            }
            set {
                setFieldIfDifferent(ref _targetside, value, ColumnNames.TARGETSIDE);
            }
        }

        private static string _tableName;

        /// <summary>
        /// Caches typeof(statusevaluator).Name, which equals the table name passed to
        /// TableDefinition only because both spell statusevaluator. Renaming the class would change
        /// this value but not that name. Two threads racing past the null check both store the same
        /// string.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(statusevaluator).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn call binds a backing field by ref to its column; a field left out
            // here is neither loaded nor saved, even though its property still tracks changes.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                    // Fields are mapped in the same order as Columns.All and the columns array in
                    // initTableDef.
                    objectMapper.MapColumn(ref _evaluatornum, Columns.EVALUATORNUM);
                    objectMapper.MapColumn(ref _evaluatortype, Columns.EVALUATORTYPE);
                    objectMapper.MapColumn(ref _valuenum, Columns.VALUENUM);
                    objectMapper.MapColumn(ref _evaluatorvalue, Columns.EVALUATORVALUE);
                    objectMapper.MapColumn(ref _ordinalposition, Columns.ORDINALPOSITION);
                    objectMapper.MapColumn(ref _sourcenodenum, Columns.SOURCENODENUM);
                    objectMapper.MapColumn(ref _targetnodenum, Columns.TARGETNODENUM);
                    objectMapper.MapColumn(ref _scanprocessxsqnum, Columns.SCANPROCESSXSQNUM);
                    objectMapper.MapColumn(ref _sourceside, Columns.SOURCESIDE);
                    objectMapper.MapColumn(ref _targetside, Columns.TARGETSIDE);
                });
        }

        /// <summary>
        /// Example: on a new object evaluatornum is 0, so a key is drawn, say 57, and stored
        /// through the property. On a loaded row with evaluatornum 42 the method does nothing and
        /// draws no key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero marks a record with no key yet. A nonzero evaluatornum set by the caller or
            // loaded from the table is kept, so calling this twice draws only one key.
            if ((evaluatornum == 0)) {
                // This local hides the property of the same name, which is why the next line must
                // write through this. to reach the property.
                long evaluatornum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EvaluatorNum);
                // Assigning through the property rather than the field records the new key as a
                // changed column.
                this.evaluatornum = evaluatornum;
            }
        }
        
        /// <summary>
        /// Returns false for every instance, and the key for evaluatornum is drawn in SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Each call builds a new TableDefinition; the shared instance is the one stored in
        /// _tableDef when the type is initialized.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The columns are held in a local array so that the index below can reuse columns[0],
            // the same ColumnDefinition object as the key column, instead of building a second
            // definition.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                new ColumnDefinition("evaluatornum", DataType.Long) {
                    // Only evaluatornum carries a nonzero MaxNumKey, marking it as the column that
                    // takes a drawn legacy key; every other column has 0.
                    Property = "_evaluatornum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1128},
                new ColumnDefinition("evaluatortype", DataType.Long) {
                    Property = "_evaluatortype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0},
                new ColumnDefinition("valuenum", DataType.Long) {
                    Property = "_valuenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0},
                new ColumnDefinition("evaluatorvalue", DataType.Char, 255) {
                    Property = "_evaluatorvalue",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0},
                new ColumnDefinition("ordinalposition", DataType.Long) {
                    Property = "_ordinalposition",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0},
                new ColumnDefinition("sourcenodenum", DataType.Long) {
                    Property = "_sourcenodenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0},
                new ColumnDefinition("targetnodenum", DataType.Long) {
                    Property = "_targetnodenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0},
                new ColumnDefinition("scanprocessxsqnum", DataType.Long) {
                    Property = "_scanprocessxsqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0},
                new ColumnDefinition("sourceside", DataType.Long) {
                    Property = "_sourceside",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0},
                new ColumnDefinition("targetside", DataType.Long) {
                    Property = "_targetside",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0}};
            // The unique index statusevaluator1 covers columns[0] alone, so two rows with the same
            // evaluatornum cannot both be stored.
            return new TableDefinition("statusevaluator", columns,
            new IndexDefinition[] {new IndexDefinition("statusevaluator1", new ColumnDefinition[] {
                            columns[0]}, DbSpace.ONBASE)
                {
                    // Without IsUnique set here, the index would allow duplicate evaluatornum
                    // values, as the statusstepblob1 index does.
                    IsUnique = true}},
            DbSpace.ONBASE,
            typeof(statusevaluator),
            "dranerel");
        }
    }
}
