using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{
    /// <summary>
    /// Data Object class for table 'rcmaraccounttype'.
    /// </summary>
    [Serializable]
    public sealed class rcmaraccounttype : DataObject
    {
        #region Private Variables

        private long _rcmaraccttypenum;
        private string _rcmaraccounttype = Default.ONBASE_DEFAULT_STRING;

        #endregion // Private Variables

        #region Constructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        public rcmaraccounttype() : base()
        {
        }
        #endregion // Constructor:

        #region DataObject
        /// <summary>
        /// Returns the table definition associated with this type.
        /// </summary>
        /// <returns>The table definition for this type of data object.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion // DataObject

        #region Properties
        /// <summary>
        /// Declares the value of the <c>rcmaraccttypenum</c> column.
        /// </summary>
        public long rcmaraccttypenum
        {
            get
            { return _rcmaraccttypenum; }
            set
            { setFieldIfDifferent(ref _rcmaraccttypenum, value, "rcmaraccttypenum"); }
        }

        /// <summary>
        /// Declares the value of the <c>rcmaraccounttype</c> column.
        /// </summary>
        public string rcmaraccounttype_
        {
            get
            { return _rcmaraccounttype; }
            // Trailing underscore for the same reason as the status table: the member cannot share
            // the class name. Notifications use the column name.
            set
            { setFieldIfDifferent(ref _rcmaraccounttype, value, "rcmaraccounttype"); }
        }

        /// <summary>
        /// Gets the name of the table associated with this class.
        /// </summary>
        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    // Stays equal to "rcmaraccounttype" only while the class name is unchanged.
                    _tableName = typeof(rcmaraccounttype).Name;
                }
                return _tableName;
            }
        }
        #endregion // Properties

        #region Static Variables

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        #endregion // Static Variables

        #region Methods

        /// <summary>
        /// Sets the column mapping on the given <code>DatabaseColumnBuilder</code>.
        /// </summary>
        /// <param name="builder">The <code>DatabaseColumnBuilder</code> to initialize.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _rcmaraccttypenum, Columns.RCMARACCTTYPENUM);
                objectMapper.MapColumn(ref _rcmaraccounttype, Columns.RCMARACCOUNTTYPE);
            });
        }

        /// <summary>
        /// Generates a legacy key for the primary key column if it is currently not set (i.e. is zero).
        /// </summary>
        /// <param name="dataSourceName">The name of the data source associated with this instance.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A generated key is only assigned while the number is still zero.
            if(rcmaraccttypenum == 0)
            {
                rcmaraccttypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCMARAccountTypeNum);
            }
        }

        /// <summary>
        /// Gets whether non-standard key generation is used; always false for this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition rcmaraccttypenum = new ColumnDefinition("rcmaraccttypenum", DataType.Integer);
            rcmaraccttypenum.Property = "_rcmaraccttypenum";
            rcmaraccttypenum.IsPrimary = true;
            rcmaraccttypenum.IsIdentity = false;
            // The key column alone has a nonzero MaxNumKey.
            rcmaraccttypenum.MaxNumKey = 1305;
            // Fixed-length column of only 5, so type codes must be 5 characters or fewer.
            ColumnDefinition rcmaraccounttype = new ColumnDefinition("rcmaraccounttype", DataType.Fixed, (System.Int64)5);
            rcmaraccounttype.Property = "_rcmaraccounttype";
            rcmaraccounttype.IsPrimary = false;
            rcmaraccounttype.IsIdentity = false;
            rcmaraccounttype.MaxNumKey = 0;
            IndexDefinition index1 = new IndexDefinition("rcmaraccounttype1", new ColumnDefinition[] { rcmaraccttypenum }, DbSpace.Data);
            // Unlike the status table, the type text has no index, so lookups by type text get no
            // index from this definition.
            index1.IsUnique = true;
            // Columns.All must keep this same column order.
            return new TableDefinition("rcmaraccounttype", new ColumnDefinition[] {
                rcmaraccttypenum, rcmaraccounttype}, new IndexDefinition[] { index1 }, DbSpace.Data, typeof(rcmaraccounttype), "dranerel");
        }

        #endregion // Methods

        #region Columns
        /// <summary>
        /// Identifies this column set.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Declares the name of the <c>rcmaraccttypenum</c> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMARACCTTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmaraccttypenum", _tableDef);
            /// <summary>
            /// Declares the name of the <c>rcmaraccounttype</c> column.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn RCMARACCOUNTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmaraccounttype", _tableDef);
            /// <summary>
            /// Represents all the columns in this table.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
            RCMARACCTTYPENUM,
            RCMARACCOUNTTYPE});
        }
        #endregion // Columns

        #region Column Names
        /// <summary>
        /// Identifies this column set.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Declares the name of the <c>rcmaraccttypenum</c> column.
            /// </summary>
            public const string RCMARACCTTYPENUM = "rcmaraccttypenum";
            /// <summary>
            /// Declares the name of the <c>rcmaraccounttype</c> column.
            /// </summary>
            public const string RCMARACCOUNTTYPE = "rcmaraccounttype";
        }
        #endregion // Column Names
    }
}
