/*
 * Maps one row of the wfgenxwvobjattribconfig table onto a serializable data object whose private
 * fields hold the column values. Property setters pass each change, with its column name from
 * ColumnNames, to the base class. InitializeColumns binds the same fields to the typed Columns
 * entries for the mapper. A single static TableDefinition, built by initTableDef during type
 * initialization, describes the columns and indexes; GetTableDefinition, Columns and the base
 * class all use that one instance. SetMaxnumKey fills the primary key wfgenxwvobjnum only while it
 * is still zero.
 */
namespace FenteLor
{
    /// <summary>
    /// Mapping to database table wfgenxwvobjattribconfig
    /// </summary>
    [global::System.Serializable]
    public sealed class wfgenxwvobjattribconfig : global::Meldanix.Data.DataObject
    {
        /// <summary>
        /// The integer fields start at 0. For _wfgenxwvobjnum, 0 is the value SetMaxnumKey treats
        /// as "no key assigned yet".
        /// </summary>
        private long _wfgeneratornum;
        private long _attributeid;
        private long _genkeystartrange;
        private long _genkeyendrange;
        private long _flags;
        private long _wfgenxwvobjnum;
        private long _genkeyprefixlen;
        /// <summary>
        /// Filled lazily on the first read of TableName and then reused for every later read.
        /// </summary>
        private static string _tableName;

        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition, so every instance reports the same
            // TableDefinition object.
            return _tableDef;
        }

#region Properties
        /// <summary>
        /// Maps to the column: wfgeneratornum
        /// </summary>
        public long wfgeneratornum
        {
            get { return _wfgeneratornum ; }
            // Each setter hands the backing field by reference, the new value and the matching
            // ColumnNames constant to setFieldIfDifferent, so the base class works with the field
            // and knows which column it belongs to.
            set { this.setFieldIfDifferent(ref _wfgeneratornum, value, ColumnNames.WFGENERATORNUM); }
        }

        /// <summary>
        /// Maps to the column: attributeid
        /// </summary>
        public long attributeid
        {
            get { return _attributeid ; }
            set { this.setFieldIfDifferent(ref _attributeid, value, ColumnNames.ATTRIBUTEID); }
        }

        /// <summary>
        /// Starts at the shared default string constant rather than null, so a new object carries
        /// that default until a value is set or mapped in.
        /// </summary>
        private string _genkeyconstant = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Maps to the column: genkeyconstant
        /// </summary>
        public string genkeyconstant
        {
            get { return _genkeyconstant ; }
            set { this.setFieldIfDifferent(ref _genkeyconstant, value, ColumnNames.GENKEYCONSTANT); }
        }
        /// <summary>
        /// Maps to the column: genkeystartrange
        /// </summary>
        public long genkeystartrange
        {
            get { return _genkeystartrange ; }
            set { this.setFieldIfDifferent(ref _genkeystartrange, value, ColumnNames.GENKEYSTARTRANGE); }
        }

        /// <summary>
        /// Maps to the column: genkeyendrange
        /// </summary>
        public long genkeyendrange
        {
            get { return _genkeyendrange ; }
            set { this.setFieldIfDifferent(ref _genkeyendrange, value, ColumnNames.GENKEYENDRANGE); }
        }

        private string _genkeyprefix = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Maps to the column: genkeyprefix
        /// </summary>
        public string genkeyprefix
        {
            get { return _genkeyprefix ; }
            set { this.setFieldIfDifferent(ref _genkeyprefix, value, ColumnNames.GENKEYPREFIX); }
        }
        /// <summary>
        /// Maps to the column: flags
        /// </summary>
        public long flags
        {
            get { return _flags ; }
            set { this.setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }

        /// <summary>
        /// Both DateTime range fields start at the shared default DateTime constant instead of
        /// DateTime's own default value.
        /// </summary>
        private global::System.DateTime _genkeystartdaterange = global::FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Maps to the column: genkeystartdaterange
        /// </summary>
        public global::System.DateTime genkeystartdaterange
        {
            get { return _genkeystartdaterange ; }
            set { this.setFieldIfDifferent(ref _genkeystartdaterange, value, ColumnNames.GENKEYSTARTDATERANGE); }
        }

        private global::System.DateTime _genkeyenddaterange = global::FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Maps to the column: genkeyenddaterange
        /// </summary>
        public global::System.DateTime genkeyenddaterange
        {
            get { return _genkeyenddaterange ; }
            set { this.setFieldIfDifferent(ref _genkeyenddaterange, value, ColumnNames.GENKEYENDDATERANGE); }
        }

        /// <summary>
        /// Maps to the column: wfgenxwvobjnum
        /// </summary>
        public long wfgenxwvobjnum
        {
            get { return _wfgenxwvobjnum ; }
            // This is the primary key column. A nonzero value set here before SetMaxnumKey runs is
            // kept as is.
            set { this.setFieldIfDifferent(ref _wfgenxwvobjnum, value, ColumnNames.WFGENXWVOBJNUM); }
        }

        /// <summary>
        /// Maps to the column: genkeyprefixlen
        /// </summary>
        public long genkeyprefixlen
        {
            get { return _genkeyprefixlen ; }
            set { this.setFieldIfDifferent(ref _genkeyprefixlen, value, ColumnNames.GENKEYPREFIXLEN); }
        }
#endregion

        /// <summary>
        /// Database table name.
        /// </summary>
        public new static string TableName
        {
            get
            {
                // The name comes from the CLR type name, which equals the table name passed to
                // TableDefinition in initTableDef. Renaming the class would therefore change this
                // value. The new modifier hides the base class member of the same name.
                if (_tableName is null)
                {
                    _tableName = typeof(wfgenxwvobjattribconfig).Name;
                }
                return _tableName;
            }
        }

#region Overrides
        /// <summary>
        /// The builder receives a mapping action rather than mappings made at once; the action runs
        /// later with an object mapper supplied by the builder.
        /// </summary>
        protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper => {
                // Each field is passed by ref, so the mapper reads or writes the field itself
                // rather than going through the property setter. The call order follows the column
                // order in initTableDef.
                objectMapper.MapColumn(ref _wfgeneratornum, Columns.WFGENERATORNUM);
                objectMapper.MapColumn(ref _attributeid, Columns.ATTRIBUTEID);
                objectMapper.MapColumn(ref _genkeyconstant, Columns.GENKEYCONSTANT);
                objectMapper.MapColumn(ref _genkeystartrange, Columns.GENKEYSTARTRANGE);
                objectMapper.MapColumn(ref _genkeyendrange, Columns.GENKEYENDRANGE);
                objectMapper.MapColumn(ref _genkeyprefix, Columns.GENKEYPREFIX);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _genkeystartdaterange, Columns.GENKEYSTARTDATERANGE);
                objectMapper.MapColumn(ref _genkeyenddaterange, Columns.GENKEYENDDATERANGE);
                objectMapper.MapColumn(ref _wfgenxwvobjnum, Columns.WFGENXWVOBJNUM);
                objectMapper.MapColumn(ref _genkeyprefixlen, Columns.GENKEYPREFIXLEN);
             });
        }

        /// <summary> 
        /// Set the MaxnumKey fields of the table in the provided data source
        /// </summary>
        /// <param name="dataSourceName">The database name</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. For a new object with wfgenxwvobjnum 0, the key
            // generator is asked for the next WorkflowGenXWorkviewObjectNum key in dataSourceName.
            // An object already holding 42 keeps 42. The assignment goes through the property
            // setter, so the change is reported with its column name.
            wfgenxwvobjnum = 0 == wfgenxwvobjnum ? KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WorkflowGenXWorkviewObjectNum) : wfgenxwvobjnum;

        }

        public override bool UseNonStandardKeyGeneration
        {
            // Fixed at false for every instance of this table.
            get { return false; }
        }
#endregion

        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            // Eleven columns, in the same order as the fields in InitializeColumns. The Property
            // strings name the private backing fields. Only wfgenxwvobjnum is primary and has a
            // nonzero MaxNumKey. The two VarChar columns have length 255.
            var newColumns = new global::Meldanix.Data.ColumnDefinition[]
            {
                    new global::Meldanix.Data.ColumnDefinition("wfgeneratornum", global::Meldanix.Data.DataType.Int){Property = "_wfgeneratornum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new global::Meldanix.Data.ColumnDefinition("attributeid", global::Meldanix.Data.DataType.Int){Property = "_attributeid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new global::Meldanix.Data.ColumnDefinition("genkeyconstant", global::Meldanix.Data.DataType.VarChar, 255){Property = "_genkeyconstant", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new global::Meldanix.Data.ColumnDefinition("genkeystartrange", global::Meldanix.Data.DataType.Int){Property = "_genkeystartrange", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new global::Meldanix.Data.ColumnDefinition("genkeyendrange", global::Meldanix.Data.DataType.Int){Property = "_genkeyendrange", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new global::Meldanix.Data.ColumnDefinition("genkeyprefix", global::Meldanix.Data.DataType.VarChar, 255){Property = "_genkeyprefix", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new global::Meldanix.Data.ColumnDefinition("flags", global::Meldanix.Data.DataType.Int){Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new global::Meldanix.Data.ColumnDefinition("genkeystartdaterange", global::Meldanix.Data.DataType.DateTime){Property = "_genkeystartdaterange", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new global::Meldanix.Data.ColumnDefinition("genkeyenddaterange", global::Meldanix.Data.DataType.DateTime){Property = "_genkeyenddaterange", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    new global::Meldanix.Data.ColumnDefinition("wfgenxwvobjnum", global::Meldanix.Data.DataType.Int){Property = "_wfgenxwvobjnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1221},
                    new global::Meldanix.Data.ColumnDefinition("genkeyprefixlen", global::Meldanix.Data.DataType.Int){Property = "_genkeyprefixlen", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
            };
            // Indexes refer to columns by array position: newColumns[0] is wfgeneratornum and
            // newColumns[9] is wfgenxwvobjnum. Inserting or reordering columns above means
            // updating these positions.
            var indexes = new global::Meldanix.Data.IndexDefinition[]
            {
                new global::Meldanix.Data.IndexDefinition("wfgenxwvobjattribconfig1", new[] { newColumns[0] }, global::Meldanix.Data.DbSpace.General),
                new global::Meldanix.Data.IndexDefinition("wfgenxwvobjattribconfig2", new[] { newColumns[9] }, global::Meldanix.Data.DbSpace.General)
            };
            // Combines the table name, columns, indexes, storage space and mapped CLR type into
            // the definition. The final string argument is passed through unchanged.
            return new global::Meldanix.Data.TableDefinition("wfgenxwvobjattribconfig", newColumns, indexes, global::Meldanix.Data.DbSpace.General, typeof(FenteLor.wfgenxwvobjattribconfig), "dranerel");
        }

        /// <summary>
        /// Built once, during static initialization of this type, and shared by all instances. The
        /// Columns fields read it, and reading it from the nested class first triggers this type's
        /// static initialization, so it is set before they use it.
        /// </summary>
        [global::System.NonSerialized]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            /// <summary>
            /// Each typed column is looked up by name in _tableDef, so these strings must match the
            /// ColumnDefinition names. The column class follows the data type: IntegerColumn for
            /// Int, CharColumn for VarChar and DateTimeColumn for DateTime.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn WFGENERATORNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("wfgeneratornum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn ATTRIBUTEID = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("attributeid", _tableDef);
            public static readonly global::Meldanix.Data.CharColumn GENKEYCONSTANT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("genkeyconstant", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn GENKEYSTARTRANGE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("genkeystartrange", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn GENKEYENDRANGE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("genkeyendrange", _tableDef);
            public static readonly global::Meldanix.Data.CharColumn GENKEYPREFIX = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("genkeyprefix", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn FLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly global::Meldanix.Data.DateTimeColumn GENKEYSTARTDATERANGE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("genkeystartdaterange", _tableDef);
            public static readonly global::Meldanix.Data.DateTimeColumn GENKEYENDDATERANGE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("genkeyenddaterange", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn WFGENXWVOBJNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("wfgenxwvobjnum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn GENKEYPREFIXLEN = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("genkeyprefixlen", _tableDef);
            /// <summary>
            /// Groups all eleven columns in table order. The cast to IEnumerable selects the Create
            /// overload that builds an AllColumns value.
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(
                (global::System.Collections.Generic.IEnumerable<global::Meldanix.Data.DatabaseColumn>)new global::Meldanix.Data.DatabaseColumn[] {
                WFGENERATORNUM,
                ATTRIBUTEID,
                GENKEYCONSTANT,
                GENKEYSTARTRANGE,
                GENKEYENDRANGE,
                GENKEYPREFIX,
                FLAGS,
                GENKEYSTARTDATERANGE,
                GENKEYENDDATERANGE,
                WFGENXWVOBJNUM,
                GENKEYPREFIXLEN });
        }

        /// <summary>
        /// Compile-time constants passed by the property setters. They repeat the literal names
        /// used in initTableDef and Columns, so renaming a column means changing all three places.
        /// </summary>
        public static class ColumnNames
        {
            public const string WFGENERATORNUM = "wfgeneratornum";
            public const string ATTRIBUTEID = "attributeid";
            public const string GENKEYCONSTANT = "genkeyconstant";
            public const string GENKEYSTARTRANGE = "genkeystartrange";
            public const string GENKEYENDRANGE = "genkeyendrange";
            public const string GENKEYPREFIX = "genkeyprefix";
            public const string FLAGS = "flags";
            public const string GENKEYSTARTDATERANGE = "genkeystartdaterange";
            public const string GENKEYENDDATERANGE = "genkeyenddaterange";
            public const string WFGENXWVOBJNUM = "wfgenxwvobjnum";
            public const string GENKEYPREFIXLEN = "genkeyprefixlen";
        }
    }
}
