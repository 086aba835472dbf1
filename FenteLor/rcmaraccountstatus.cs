using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{
    /// <summary>
    /// Data Object class for table 'rcmaraccountstatus'.
    /// </summary>
    [Serializable]
    public sealed class rcmaraccountstatus : DataObject
    {
        #region Private Variables

        private long _rcmaracctstatnum;
        private string _rcmaraccountstatus = Default.ONBASE_DEFAULT_STRING;

        #endregion // Private Variables

        #region Constructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        public rcmaraccountstatus() : base()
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
        /// Declares the value of the <c>rcmaracctstatnum</c> column.
        /// </summary>
        public long rcmaracctstatnum
        {
            get
            { return _rcmaracctstatnum; }
            set
            { setFieldIfDifferent(ref _rcmaracctstatnum, value, "rcmaracctstatnum"); }
        }

        /// <summary>
        /// Declares the value of the <c>rcmaraccountstatus</c> column.
        /// </summary>
        public string rcmaraccountstatus_
        {
            get
            { return _rcmaraccountstatus; }
            // The property has a trailing underscore because C# does not allow a member to share
            // its enclosing type's name. Change notifications use the column name.
            set
            { setFieldIfDifferent(ref _rcmaraccountstatus, value, "rcmaraccountstatus"); }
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
                    // Matches the table definition string only while the class is named
                    // rcmaraccountstatus.
                    _tableName = typeof(rcmaraccountstatus).Name;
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
                objectMapper.MapColumn(ref _rcmaracctstatnum, Columns.RCMARACCTSTATNUM);
                // Maps the field to the column named without the underscore. The property name and
                // the column name differ on purpose.
                objectMapper.MapColumn(ref _rcmaraccountstatus, Columns.RCMARACCOUNTSTATUS);
            });
        }

        /// <summary>
        /// Generates a legacy key for the primary key column if it is currently not set (i.e. is zero).
        /// </summary>
        /// <param name="dataSourceName">The name of the data source associated with this instance.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero marks a status row with no key yet. A nonzero value set by the caller is kept.
            if(rcmaracctstatnum == 0)
            {
                // Uses this table's own legacy key, separate from those of the other tables here.
                rcmaracctstatnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCMARAccountStatusNum);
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
            ColumnDefinition rcmaracctstatnum = new ColumnDefinition("rcmaracctstatnum", DataType.Integer);
            rcmaracctstatnum.Property = "_rcmaracctstatnum";
            rcmaracctstatnum.IsPrimary = true;
            rcmaracctstatnum.IsIdentity = false;
            // Only the key column carries a nonzero MaxNumKey.
            rcmaracctstatnum.MaxNumKey = 1303;
            // Fixed-length column of 20. Status text longer than 20 does not fit.
            ColumnDefinition rcmaraccountstatus = new ColumnDefinition("rcmaraccountstatus", DataType.Fixed, (System.Int64)20);
            rcmaraccountstatus.Property = "_rcmaraccountstatus";
            rcmaraccountstatus.IsPrimary = false;
            rcmaraccountstatus.IsIdentity = false;
            rcmaraccountstatus.MaxNumKey = 0;
            IndexDefinition index1 = new IndexDefinition("rcmaraccountstatus1", new ColumnDefinition[] { rcmaracctstatnum }, DbSpace.Data);
            // The unique index is on the number. The status text index below is not unique, so two
            // rows may hold the same status text.
            index1.IsUnique = true;
            IndexDefinition index2 = new IndexDefinition("rcmaraccountstatus2", new ColumnDefinition[] { rcmaraccountstatus }, DbSpace.Data);
            return new TableDefinition("rcmaraccountstatus", new ColumnDefinition[] {
                rcmaracctstatnum, rcmaraccountstatus}, new IndexDefinition[] { index1, index2 }, DbSpace.Data, typeof(rcmaraccountstatus), "dranerel");
        }

        #endregion // Methods

        #region Columns
        /// <summary>
        /// Identifies this column set.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Declares the name of the <c>rcmaracctstatnum</c> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMARACCTSTATNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmaracctstatnum", _tableDef);
            /// <summary>
            /// Declares the name of the <c>rcmaraccountstatus</c> column.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn RCMARACCOUNTSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmaraccountstatus", _tableDef);
            /// <summary>
            /// Represents all the columns in this table.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
            RCMARACCTSTATNUM,
            RCMARACCOUNTSTATUS});
        }
        #endregion // Columns

        #region Column Names
        /// <summary>
        /// Identifies this column set.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Declares the name of the <c>rcmaracctstatnum</c> column.
            /// </summary>
            public const string RCMARACCTSTATNUM = "rcmaracctstatnum";
            /// <summary>
            /// Declares the name of the <c>rcmaraccountstatus</c> column.
            /// </summary>
            public const string RCMARACCOUNTSTATUS = "rcmaraccountstatus";
        }
        #endregion // Column Names
    }
}
