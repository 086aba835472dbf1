/*
 * Maps one row of bpmnprocesselementprops onto a Meldanix DataObject, using the same pattern as
 * bpmnprocesselement. The row holds three numeric columns shared in name with that table, two
 * string columns (propertyname and propertyvalue) and flags. initTableDef builds the static
 * definition with a non-unique index over processnum and versionnum. Columns wraps that definition
 * in typed query columns, and InitializeColumns registers a delegate that maps each field by
 * reference.
 */
namespace FenteLor
{
    using Meldanix.Data;

    /// <summary>
    /// Represents the bpmnprocesselementprops table. Do not modify generated code as it will be overwritten by subsequent compilations
    /// </summary>
    [System.Serializable()]
    public sealed class bpmnprocesselementprops : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Built once during type initialization and shared by all instances. Reading it from the
        /// Columns initializers triggers that initialization first.
        /// </summary>
        [System.NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
#pragma warning disable 0414
        /// <summary>
        /// Both string columns start from the shared default string rather than null.
        /// </summary>
        private string _propertyname = Common.Default.ONBASE_DEFAULT_STRING;
#pragma warning restore 0414
#pragma warning disable 0414
        private string _propertyvalue = Common.Default.ONBASE_DEFAULT_STRING;
#pragma warning restore 0414
        /// <summary>
        /// Numeric columns are held as long and start at 0.
        /// </summary>
        private long _processnum;
        private long _versionnum;
        private long _elementnum;
        private long _flags;
        /// <summary>
        /// Cache for TableName, filled on first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns TableDefinition of relevant table
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition.
            return _tableDef;
        }
        public long processnum
        {
            get
            {
                return this._processnum;
            }

            set
            {
                // Like every setter here, it routes the write through the base class with the
                // column's name instead of assigning the field.
                this.setFieldIfDifferent<long>(ref this._processnum, value, ColumnNames.PROCESSNUM);
            }
        }

        public long versionnum
        {
            get
            {
                return this._versionnum;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref this._versionnum, value, ColumnNames.VERSIONNUM);
            }
        }

        public long elementnum
        {
            get
            {
                return this._elementnum;
            }

            set
            {
                // elementnum is stored but is not part of this table's index.
                this.setFieldIfDifferent<long>(ref this._elementnum, value, ColumnNames.ELEMENTNUM);
            }
        }

        public string propertyname
        {
            get
            {
                return this._propertyname;
            }

            set
            {
                // Stored in a Char column of length 64. The setter does not check the length.
                this.setFieldIfDifferent<string>(ref this._propertyname, value, ColumnNames.PROPERTYNAME);
            }
        }

        public string propertyvalue
        {
            get
            {
                return this._propertyvalue;
            }

            set
            {
                // Stored in a Char column of length 255.
                this.setFieldIfDifferent<string>(ref this._propertyvalue, value, ColumnNames.PROPERTYVALUE);
            }
        }

        public long flags
        {
            get
            {
                return this._flags;
            }

            set
            {
                this.setFieldIfDifferent<long>(ref this._flags, value, ColumnNames.FLAGS);
            }
        }

        public static string TableName
        {
            get
            {
                // On the first read this stores "bpmnprocesselementprops", the same string used as
                // the table name in initTableDef.
                if ((_tableName == null))
                {
                    _tableName = typeof(bpmnprocesselementprops).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Defines static column objects for strongly typed structured querying.  Implemented as a class for accessibility only.
        /// </summary>
        public static class Columns
        {

            /// <summary>
            /// Each typed column is created from _tableDef, so its name must match a column defined
            /// in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn PROCESSNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("processnum", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn VERSIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("versionnum", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn ELEMENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("elementnum", _tableDef);

            /// <summary>
            /// CharColumn is used for the two DataType.Char columns.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn PROPERTYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("propertyname", _tableDef);

            public static readonly Meldanix.Data.CharColumn PROPERTYVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("propertyvalue", _tableDef);

            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);

            // Add a static reference to all columns defined using a special AllColumns type so that they
            // can be expanded as selected columns when using static fields of Columns in queries.
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {PROCESSNUM, VERSIONNUM, ELEMENTNUM, PROPERTYNAME, PROPERTYVALUE, FLAGS});
        }
        /// <summary>
        /// Defines a constants for all tables and column names referenced in this code
        /// </summary>
        public static class ColumnNames
        {

            /// <summary>
            /// Const values are compiled into the calling code, so changing one requires rebuilding
            /// the code that references it.
            /// </summary>
            public const string PROCESSNUM = "processnum";

            public const string VERSIONNUM = "versionnum";

            public const string ELEMENTNUM = "elementnum";

            public const string PROPERTYNAME = "propertyname";

            public const string PROPERTYVALUE = "propertyvalue";

            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Initializes database columns for this class.  This method is used to initialize columns defined in
        /// derived types when columns need to be added due to generated code dependencies
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this instance and passes each field by reference with its
            // typed column, in initTableDef order.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
objectMapper.MapColumn(ref this._processnum, Columns.PROCESSNUM);
objectMapper.MapColumn(ref this._versionnum, Columns.VERSIONNUM);
objectMapper.MapColumn(ref this._elementnum, Columns.ELEMENTNUM);
objectMapper.MapColumn(ref this._propertyname, Columns.PROPERTYNAME);
objectMapper.MapColumn(ref this._propertyvalue, Columns.PROPERTYVALUE);
objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// The body is empty, matching MaxNumKey 0 on every column.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // This type always reports false.
                return false;
            }
        }

        /// <summary>
        /// Initialize TableDefinition object for this type
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array size must equal the six entries below, or type initialization fails.
            ColumnDefinition[] columns = new ColumnDefinition[6];
            columns[0] = new ColumnDefinition("processnum", DataType.Integer);
            columns[0].Property = "_processnum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("versionnum", DataType.Integer);
            columns[1].Property = "_versionnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("elementnum", DataType.Integer);
            columns[2].Property = "_elementnum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // propertyname is capped at 64 characters.
            columns[3] = new ColumnDefinition("propertyname", DataType.Char, 64);
            columns[3].Property = "_propertyname";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // propertyvalue is capped at 255 characters.
            columns[4] = new ColumnDefinition("propertyvalue", DataType.Char, 255);
            columns[4].Property = "_propertyvalue";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("flags", DataType.Integer);
            columns[5].Property = "_flags";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The index covers only processnum and versionnum and is not marked unique. Several
            // rows can share a pair, such as three rows all with processnum 5 and versionnum 2.
            indexes[0] = new IndexDefinition("bpmnprocesselementprops1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.DRANEREL);
            // The definition names the table "bpmnprocesselementprops" and uses the same DbSpace
            // value and data source name as bpmnprocesselement.
            return new TableDefinition("bpmnprocesselementprops", columns, indexes, DbSpace.DRANEREL, typeof(bpmnprocesselementprops), "dranerel");
        }
    }
}
