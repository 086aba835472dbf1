using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{
    /// <summary>
    /// Data Object class for table 'rcmarcoverage'.
    /// </summary>
    [Serializable]
    public sealed class rcmarcoverage : DataObject
    {
        #region Private Variables

        private long _rcmarcoveragenum;
        private long _rcmarinsurancenum;
        /// <summary>
        /// Both name fields and the plan code start at the shared string default, so a new coverage
        /// row never holds null in these fixed-length columns.
        /// </summary>
        private string _rcminspollastname = Default.ONBASE_DEFAULT_STRING;
        private string _rcminspolfirstname = Default.ONBASE_DEFAULT_STRING;
        private string _rcmarplancode = Default.ONBASE_DEFAULT_STRING;

        #endregion // Private Variables

        #region Constructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        public rcmarcoverage() : base()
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
        /// Declares the value of the <c>rcmarcoveragenum</c> column.
        /// </summary>
        public long rcmarcoveragenum
        {
            get
            { return _rcmarcoveragenum; }
            set
            { setFieldIfDifferent(ref _rcmarcoveragenum, value, "rcmarcoveragenum"); }
        }

        /// <summary>
        /// Declares the value of the <c>rcmarinsurancenum</c> column.
        /// </summary>
        public long rcmarinsurancenum
        {
            get
            { return _rcmarinsurancenum; }
            set
            { setFieldIfDifferent(ref _rcmarinsurancenum, value, "rcmarinsurancenum"); }
        }

        /// <summary>
        /// Declares the value of the <c>rcminspollastname</c> column.
        /// </summary>
        public string rcminspollastname
        {
            get
            { return _rcminspollastname; }
            // The name passed here must stay "rcminspollastname" to match the property.
            set
            { setFieldIfDifferent(ref _rcminspollastname, value, "rcminspollastname"); }
        }

        /// <summary>
        /// Declares the value of the <c>rcminspolfirstname</c> column.
        /// </summary>
        public string rcminspolfirstname
        {
            get
            { return _rcminspolfirstname; }
            set
            { setFieldIfDifferent(ref _rcminspolfirstname, value, "rcminspolfirstname"); }
        }

        /// <summary>
        /// Declares the value of the <c>rcmarplancode</c> column.
        /// </summary>
        public string rcmarplancode
        {
            get
            { return _rcmarplancode; }
            set
            { setFieldIfDifferent(ref _rcmarplancode, value, "rcmarplancode"); }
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
                    // Agrees with the table definition string only while the class is named
                    // rcmarcoverage.
                    _tableName = typeof(rcmarcoverage).Name;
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
                // Each ref field must be the one named in that column's Property string in
                // initTableDef.
                objectMapper.MapColumn(ref _rcmarcoveragenum, Columns.RCMARCOVERAGENUM);
                objectMapper.MapColumn(ref _rcmarinsurancenum, Columns.RCMARINSURANCENUM);
                objectMapper.MapColumn(ref _rcminspollastname, Columns.RCMINSPOLLASTNAME);
                objectMapper.MapColumn(ref _rcminspolfirstname, Columns.RCMINSPOLFIRSTNAME);
                objectMapper.MapColumn(ref _rcmarplancode, Columns.RCMARPLANCODE);
            });
        }

        /// <summary>
        /// Generates a legacy key for the primary key column if it is currently not set (i.e. is zero).
        /// </summary>
        /// <param name="dataSourceName">The name of the data source associated with this instance.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means the coverage row has no key yet. A key already set is not replaced.
            if(rcmarcoveragenum == 0)
            {
                // The key is taken from the legacy generator for the given data source, since the
                // key column is not an identity column.
                rcmarcoveragenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCMARCoverageNum);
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
            ColumnDefinition rcmarcoveragenum = new ColumnDefinition("rcmarcoveragenum", DataType.Integer);
            rcmarcoveragenum.Property = "_rcmarcoveragenum";
            rcmarcoveragenum.IsPrimary = true;
            rcmarcoveragenum.IsIdentity = false;
            // Only the primary key column is given a nonzero MaxNumKey.
            rcmarcoveragenum.MaxNumKey = 1308;
            ColumnDefinition rcmarinsurancenum = new ColumnDefinition("rcmarinsurancenum", DataType.Integer);
            rcmarinsurancenum.Property = "_rcmarinsurancenum";
            rcmarinsurancenum.IsPrimary = false;
            rcmarinsurancenum.IsIdentity = false;
            rcmarinsurancenum.MaxNumKey = 0;
            // Fixed-length columns: last name 60, first name 35, plan code 10. Values longer than
            // these do not fit.
            ColumnDefinition rcminspollastname = new ColumnDefinition("rcminspollastname", DataType.Fixed, (System.Int64)60);
            rcminspollastname.Property = "_rcminspollastname";
            rcminspollastname.IsPrimary = false;
            rcminspollastname.IsIdentity = false;
            rcminspollastname.MaxNumKey = 0;
            ColumnDefinition rcminspolfirstname = new ColumnDefinition("rcminspolfirstname", DataType.Fixed, (System.Int64)35);
            rcminspolfirstname.Property = "_rcminspolfirstname";
            rcminspolfirstname.IsPrimary = false;
            rcminspolfirstname.IsIdentity = false;
            rcminspolfirstname.MaxNumKey = 0;
            ColumnDefinition rcmarplancode = new ColumnDefinition("rcmarplancode", DataType.Fixed, (System.Int64)10);
            rcmarplancode.Property = "_rcmarplancode";
            rcmarplancode.IsPrimary = false;
            rcmarplancode.IsIdentity = false;
            rcmarplancode.MaxNumKey = 0;
            IndexDefinition index1 = new IndexDefinition("rcmarcoverage1", new ColumnDefinition[] { rcmarcoveragenum }, DbSpace.Data);
            index1.IsUnique = true;
            // A composite, non-unique index led by last name, then first name, insurance number
            // and plan code. A lookup can only use it starting from the last name. Reordering
            // these columns changes which queries it serves. Duplicate combinations are allowed.
            IndexDefinition index2 = new IndexDefinition("rcmarcoverage2", new ColumnDefinition[] { rcminspollastname, rcminspolfirstname, rcmarinsurancenum, rcmarplancode }, DbSpace.Data);
            // Columns.All lists these five columns in this same order.
            return new TableDefinition("rcmarcoverage", new ColumnDefinition[] {
                rcmarcoveragenum, rcmarinsurancenum, rcminspollastname, rcminspolfirstname, rcmarplancode}, new IndexDefinition[] { index1, index2 }, DbSpace.Data, typeof(rcmarcoverage), "dranerel");
        }

        #endregion // Methods

        #region Columns
        /// <summary>
        /// Identifies this column set.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Declares the name of the <c>rcmarcoveragenum</c> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMARCOVERAGENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmarcoveragenum", _tableDef);
            /// <summary>
            /// Declares the name of the <c>rcmarinsurancenum</c> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMARINSURANCENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmarinsurancenum", _tableDef);
            /// <summary>
            /// Declares the name of the <c>rcminspollastname</c> column.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn RCMINSPOLLASTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcminspollastname", _tableDef);
            /// <summary>
            /// Declares the name of the <c>rcminspolfirstname</c> column.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn RCMINSPOLFIRSTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcminspolfirstname", _tableDef);
            /// <summary>
            /// Declares the name of the <c>rcmarplancode</c> column.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn RCMARPLANCODE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmarplancode", _tableDef);
            /// <summary>
            /// Represents all the columns in this table.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
            RCMARCOVERAGENUM,
            RCMARINSURANCENUM,
            RCMINSPOLLASTNAME,
            RCMINSPOLFIRSTNAME,
            RCMARPLANCODE});
        }
        #endregion // Columns

        #region Column Names
        /// <summary>
        /// Identifies this column set.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Declares the name of the <c>rcmarcoveragenum</c> column.
            /// </summary>
            public const string RCMARCOVERAGENUM = "rcmarcoveragenum";
            /// <summary>
            /// Declares the name of the <c>rcmarinsurancenum</c> column.
            /// </summary>
            public const string RCMARINSURANCENUM = "rcmarinsurancenum";
            /// <summary>
            /// Declares the name of the <c>rcminspollastname</c> column.
            /// </summary>
            public const string RCMINSPOLLASTNAME = "rcminspollastname";
            /// <summary>
            /// Declares the name of the <c>rcminspolfirstname</c> column.
            /// </summary>
            public const string RCMINSPOLFIRSTNAME = "rcminspolfirstname";
            /// <summary>
            /// Declares the name of the <c>rcmarplancode</c> column.
            /// </summary>
            public const string RCMARPLANCODE = "rcmarplancode";
        }
        #endregion // Column Names
    }
}
