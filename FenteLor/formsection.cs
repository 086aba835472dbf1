using System;
using Meldanix.Data;


namespace FenteLor
{
    /// <summary>
    /// Represents properties for the [formsection] DataObject.
    /// </summary>
    [Serializable]
    public sealed class formsection : DataObject
    {
        #region Fields and TableDef

        private long _frmsectnum;

        /// <summary>
        /// Starts at the shared default string rather than null, so a new section that never gets a
        /// name still writes that default.
        /// </summary>
        private string _frmsectname = Common.Default.ONBASE_DEFAULT_STRING;

        private static string _tableName;


        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Public Property/Field Accessors

        public long frmsectnum
        {
            get
            {
                return _frmsectnum;
            }

            set
            {
                // Assigning 0 keeps the row eligible for a new key from SetMaxnumKey.
                setFieldIfDifferent<long>(ref _frmsectnum, value, "frmsectnum");
            }
        }

        public string frmsectname
        {
            get
            {
                return _frmsectname;
            }

            set
            {
                setFieldIfDifferent<string>(ref _frmsectname, value, "frmsectname");
            }
        }

        #endregion // Public Property Accessors

        /// <summary>
        /// Gets the name of the table
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(formsection).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Maps the fields to their columns
        /// </summary>
        /// <param name="builder">The builder used to initialize the columns</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _frmsectnum, Columns.FRMSECTNUM);

                objectMapper.MapColumn(ref _frmsectname, Columns.FRMSECTNAME);

            });
        }

        /// <summary>
        /// Only draws from the legacy counter when frmsectnum is still 0, so a key already set by
        /// the caller is kept and the counter is not advanced a second time for the same row.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.frmsectnum == 0)
            {
                // The counter is looked up per data source, so keys come from the database the row
                // is saved to.
                this.frmsectnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FrmSectNum);
            }
        }
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #region Table Columns

        public static class Columns
        {
            /// <summary>
            /// Represents the [frmsectnum] column 
            /// </summary>
            public static readonly IntegerColumn FRMSECTNUM = DatabaseColumn.Create<IntegerColumn>("frmsectnum", _tableDef);

            /// <summary>
            /// Represents the [frmsectname] column 
            /// </summary>
            public static readonly CharColumn FRMSECTNAME = DatabaseColumn.Create<CharColumn>("frmsectname", _tableDef);

            /// <summary>
            /// Allows for easier object construction with all columns typed properly
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FRMSECTNUM, FRMSECTNAME });
        }

        /// <summary>
        /// Since query flexibility is desired for most tables, the ColumnNames class provides
        /// short handed references to the string name of columns and properties to be used
        /// anywhere a string is necessary, as opposed to the IDatabaseColumn, 
        /// DatabaseColumn, and SmallIntColumn objects.  ALL CAPITALS
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Corresponds to Column/Property [frmsectnum]
            /// </summary>
            public const string FRMSECTNUM = "frmsectnum";

            /// <summary>
            /// Corresponds to Column/Property [frmsectname]
            /// </summary>
            public const string FRMSECTNAME = "frmsectname";

        }
        #endregion


        /// <summary>
        /// Initialize the TableDefinition for this type.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns;
            IndexDefinition[] indices;
            // frmsectnum is the sole primary key, and MaxNumKey=313 ties it to the legacy counter
            // used in SetMaxnumKey; frmsectname is fixed Char of width 100.
            columns = new ColumnDefinition[] {
                new ColumnDefinition("frmsectnum", DataType.Integer) { Property="_frmsectnum", IsPrimary=true, IsIdentity=false, MaxNumKey=313 },
                new ColumnDefinition("frmsectname", DataType.Char, 100) { Property="_frmsectname", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }
            };
            // The unique index on frmsectnum makes a repeated key fail on insert instead of
            // creating a second section with that number.
            indices = new IndexDefinition[] {
                new IndexDefinition("formsection1", new ColumnDefinition[] { columns[0] }, DbSpace.DefaultTableSpace) { IsUnique=true }
            };
            return new TableDefinition("formsection", columns, indices, DbSpace.DefaultTableSpace, typeof(formsection), "dranerel");
        }

        /// <summary>
        /// Empty constructor just invokes base constructor.
        /// </summary>
        public formsection() : base() { }
    }
}
