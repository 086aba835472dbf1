using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{
    /// <summary>
    /// Data Object class for table 'rcmactivityhistory'.
    /// </summary>
    [Serializable]
    public sealed class rcmactivityhistory : DataObject
    {
        #region Private Variables

        /// <summary>
        /// Zero is the "no key yet" value. SetMaxnumKey replaces it with a generated key, so any
        /// other nonzero value set before saving is kept as the primary key.
        /// </summary>
        private long _rcmacthistorynum;
        private long _rcmwlcommonnum;
        private long _rcmactivitynum;
        /// <summary>
        /// Starts at the shared default rather than DateTime.MinValue, so an unset activity date
        /// holds the same value as in every other table built on these defaults.
        /// </summary>
        private DateTime _rcmactivitydate = Default.ONBASE_DEFAULT_DATETIME;
        private long _rcmworklistnum;
        private long _rcmwlreasonnum;
        /// <summary>
        /// Starts at the shared string default instead of null. A new row whose note was never set
        /// still gives the mapper a value to write.
        /// </summary>
        private string _rcmnote = Default.ONBASE_DEFAULT_STRING;
        private long _usernum;
        private long _itemnum;
        private long _rcmdmdenialnum;

        #endregion // Private Variables

        #region Constructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        public rcmactivityhistory() : base()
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
            // Every instance returns the same static definition built once by initTableDef.
            // Changing it at runtime would affect all rcmactivityhistory objects.
            return _tableDef;
        }

        #endregion // DataObject

        #region Properties
        /// <summary>
        /// Declares the value of the <c>rcmacthistorynum</c> column.
        /// </summary>
        public long rcmacthistorynum
        {
            get
            { return _rcmacthistorynum; }
            // Setting a value equal to the current one is expected to leave the object unchanged.
            // The string argument must match the property name exactly, or the change is reported
            // under the wrong member.
            set
            { setFieldIfDifferent(ref _rcmacthistorynum, value, "rcmacthistorynum"); }
        }

        /// <summary>
        /// Declares the value of the <c>rcmwlcommonnum</c> column.
        /// </summary>
        public long rcmwlcommonnum
        {
            get
            { return _rcmwlcommonnum; }
            set
            { setFieldIfDifferent(ref _rcmwlcommonnum, value, "rcmwlcommonnum"); }
        }

        /// <summary>
        /// Declares the value of the <c>rcmactivitynum</c> column.
        /// </summary>
        public long rcmactivitynum
        {
            get
            { return _rcmactivitynum; }
            set
            { setFieldIfDifferent(ref _rcmactivitynum, value, "rcmactivitynum"); }
        }

        /// <summary>
        /// Declares the value of the <c>rcmactivitydate</c> column.
        /// </summary>
        public DateTime rcmactivitydate
        {
            get
            { return _rcmactivitydate; }
            set
            { setFieldIfDifferent(ref _rcmactivitydate, value, "rcmactivitydate"); }
        }

        /// <summary>
        /// Declares the value of the <c>rcmworklistnum</c> column.
        /// </summary>
        public long rcmworklistnum
        {
            get
            { return _rcmworklistnum; }
            set
            { setFieldIfDifferent(ref _rcmworklistnum, value, "rcmworklistnum"); }
        }

        /// <summary>
        /// Declares the value of the <c>rcmwlreasonnum</c> column.
        /// </summary>
        public long rcmwlreasonnum
        {
            get
            { return _rcmwlreasonnum; }
            set
            { setFieldIfDifferent(ref _rcmwlreasonnum, value, "rcmwlreasonnum"); }
        }

        /// <summary>
        /// Declares the value of the <c>rcmnote</c> column.
        /// </summary>
        public string rcmnote
        {
            get
            { return _rcmnote; }
            set
            { setFieldIfDifferent(ref _rcmnote, value, "rcmnote"); }
        }

        /// <summary>
        /// Declares the value of the <c>usernum</c> column.
        /// </summary>
        public long usernum
        {
            get
            { return _usernum; }
            set
            { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        /// <summary>
        /// Declares the value of the <c>itemnum</c> column.
        /// </summary>
        public long itemnum
        {
            get
            { return _itemnum; }
            set
            { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        /// <summary>
        /// Declares the value of the <c>rcmdmdenialnum</c> column.
        /// </summary>
        public long rcmdmdenialnum
        {
            get
            { return _rcmdmdenialnum; }
            set
            { setFieldIfDifferent(ref _rcmdmdenialnum, value, "rcmdmdenialnum"); }
        }

        /// <summary>
        /// Gets the name of the table associated with this class.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Built on first use from the class name, so it only matches the
                // "rcmactivityhistory" string given to TableDefinition while the class keeps that
                // name. Renaming the class changes TableName but not the table definition.
                if(_tableName == null)
                {
                    _tableName = typeof(rcmactivityhistory).Name;
                }
                return _tableName;
            }
        }
        #endregion // Properties

        #region Static Variables

        /// <summary>
        /// This field is declared before the nested Columns class reads it. Reading it from there
        /// runs this type's static initializer first, so every column is created against a built
        /// definition.
        /// </summary>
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
            // Each field passed by ref here must be the one named in its ColumnDefinition's
            // Property string. A mismatch maps a column to the wrong field.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _rcmacthistorynum, Columns.RCMACTHISTORYNUM);
                objectMapper.MapColumn(ref _rcmwlcommonnum, Columns.RCMWLCOMMONNUM);
                objectMapper.MapColumn(ref _rcmactivitynum, Columns.RCMACTIVITYNUM);
                objectMapper.MapColumn(ref _rcmactivitydate, Columns.RCMACTIVITYDATE);
                objectMapper.MapColumn(ref _rcmworklistnum, Columns.RCMWORKLISTNUM);
                objectMapper.MapColumn(ref _rcmwlreasonnum, Columns.RCMWLREASONNUM);
                objectMapper.MapColumn(ref _rcmnote, Columns.RCMNOTE);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _rcmdmdenialnum, Columns.RCMDMDENIALNUM);
            });
        }

        /// <summary>
        /// Generates a legacy key for the primary key column if it is currently not set (i.e. is zero).
        /// </summary>
        /// <param name="dataSourceName">The name of the data source associated with this instance.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // The key is only generated while the value is still zero. Calling this again on a row
            // that already has a key does not take a new one.
            if(rcmacthistorynum == 0)
            {
                // Keys come from the legacy generator for this data source, not from a database
                // identity. This agrees with IsIdentity being false on the key column.
                // Assigned through the property rather than the field, so the new key goes through
                // setFieldIfDifferent like any other edit.
                rcmacthistorynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementActivityHistoryNum);
            }
        }

        /// <summary>
        /// Gets whether non-standard key generation is used; always false for this type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // False keeps this type on the standard path, where new keys come from
                // SetMaxnumKey.
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // Only this primary key column is given a nonzero MaxNumKey. All other columns use
            // zero.
            ColumnDefinition rcmacthistorynum = new ColumnDefinition("rcmacthistorynum", DataType.Integer);
            rcmacthistorynum.Property = "_rcmacthistorynum";
            rcmacthistorynum.IsPrimary = true;
            rcmacthistorynum.IsIdentity = false;
            rcmacthistorynum.MaxNumKey = 1113;
            ColumnDefinition rcmwlcommonnum = new ColumnDefinition("rcmwlcommonnum", DataType.Integer);
            rcmwlcommonnum.Property = "_rcmwlcommonnum";
            rcmwlcommonnum.IsPrimary = false;
            rcmwlcommonnum.IsIdentity = false;
            rcmwlcommonnum.MaxNumKey = 0;
            ColumnDefinition rcmactivitynum = new ColumnDefinition("rcmactivitynum", DataType.Integer);
            rcmactivitynum.Property = "_rcmactivitynum";
            rcmactivitynum.IsPrimary = false;
            rcmactivitynum.IsIdentity = false;
            rcmactivitynum.MaxNumKey = 0;
            ColumnDefinition rcmactivitydate = new ColumnDefinition("rcmactivitydate", DataType.DateTime);
            rcmactivitydate.Property = "_rcmactivitydate";
            rcmactivitydate.IsPrimary = false;
            rcmactivitydate.IsIdentity = false;
            rcmactivitydate.MaxNumKey = 0;
            ColumnDefinition rcmworklistnum = new ColumnDefinition("rcmworklistnum", DataType.Integer);
            rcmworklistnum.Property = "_rcmworklistnum";
            rcmworklistnum.IsPrimary = false;
            rcmworklistnum.IsIdentity = false;
            rcmworklistnum.MaxNumKey = 0;
            ColumnDefinition rcmwlreasonnum = new ColumnDefinition("rcmwlreasonnum", DataType.Integer);
            rcmwlreasonnum.Property = "_rcmwlreasonnum";
            rcmwlreasonnum.IsPrimary = false;
            rcmwlreasonnum.IsIdentity = false;
            rcmwlreasonnum.MaxNumKey = 0;
            // Variable-length column sized 64000, the largest in this table. Notes longer than
            // that do not fit the declared column.
            ColumnDefinition rcmnote = new ColumnDefinition("rcmnote", DataType.Variable, (System.Int64)64000);
            rcmnote.Property = "_rcmnote";
            rcmnote.IsPrimary = false;
            rcmnote.IsIdentity = false;
            rcmnote.MaxNumKey = 0;
            ColumnDefinition usernum = new ColumnDefinition("usernum", DataType.Integer);
            usernum.Property = "_usernum";
            usernum.IsPrimary = false;
            usernum.IsIdentity = false;
            usernum.MaxNumKey = 0;
            ColumnDefinition itemnum = new ColumnDefinition("itemnum", DataType.Integer);
            itemnum.Property = "_itemnum";
            itemnum.IsPrimary = false;
            itemnum.IsIdentity = false;
            itemnum.MaxNumKey = 0;
            ColumnDefinition rcmdmdenialnum = new ColumnDefinition("rcmdmdenialnum", DataType.Integer);
            rcmdmdenialnum.Property = "_rcmdmdenialnum";
            rcmdmdenialnum.IsPrimary = false;
            rcmdmdenialnum.IsIdentity = false;
            rcmdmdenialnum.MaxNumKey = 0;
            // The only unique index. Two rows with the same history number are rejected. The other
            // five single-column indexes allow duplicates.
            IndexDefinition index1 = new IndexDefinition("rcmactivityhistory1", new ColumnDefinition[] { rcmacthistorynum }, DbSpace.Data);
            index1.IsUnique = true;
            IndexDefinition index2 = new IndexDefinition("rcmactivityhistory2", new ColumnDefinition[] { rcmwlcommonnum }, DbSpace.Data);
            IndexDefinition index3 = new IndexDefinition("rcmactivityhistory3", new ColumnDefinition[] { rcmactivitynum }, DbSpace.Data);
            IndexDefinition index4 = new IndexDefinition("rcmactivityhistory4", new ColumnDefinition[] { rcmworklistnum }, DbSpace.Data);
            IndexDefinition index5 = new IndexDefinition("rcmactivityhistory5", new ColumnDefinition[] { rcmwlreasonnum }, DbSpace.Data);
            // The date, note, usernum and itemnum columns have no index. Queries filtering on them
            // alone get no index from this definition.
            IndexDefinition index6 = new IndexDefinition("rcmactivityhistory6", new ColumnDefinition[] { rcmdmdenialnum }, DbSpace.Data);
            // The column order in this array is the table's column order. Columns.All lists the
            // same columns in the same order and should be kept in step with it.
            return new TableDefinition("rcmactivityhistory", new ColumnDefinition[] {
                rcmacthistorynum, rcmwlcommonnum, rcmactivitynum, rcmactivitydate, rcmworklistnum, 
                rcmwlreasonnum, rcmnote, usernum, itemnum, rcmdmdenialnum}, new IndexDefinition[] { index1, index2, index3, index4, index5, index6 }, DbSpace.Data, typeof(rcmactivityhistory), "dranerel");
        }

        #endregion // Methods

        #region Columns
        /// <summary>
        /// Identifies this column set.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Declares the name of the <c>rcmacthistorynum</c> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMACTHISTORYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmacthistorynum", _tableDef);
            /// <summary>
            /// Declares the name of the <c>rcmwlcommonnum</c> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMWLCOMMONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmwlcommonnum", _tableDef);
            /// <summary>
            /// Declares the name of the <c>rcmactivitynum</c> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMACTIVITYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmactivitynum", _tableDef);
            /// <summary>
            /// Declares the name of the <c>rcmactivitydate</c> column.
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn RCMACTIVITYDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("rcmactivitydate", _tableDef);
            /// <summary>
            /// Declares the name of the <c>rcmworklistnum</c> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMWORKLISTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmworklistnum", _tableDef);
            /// <summary>
            /// Declares the name of the <c>rcmwlreasonnum</c> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMWLREASONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmwlreasonnum", _tableDef);
            /// <summary>
            /// Declares the name of the <c>rcmnote</c> column.
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn RCMNOTE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("rcmnote", _tableDef);
            /// <summary>
            /// Declares the name of the <c>usernum</c> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// Declares the name of the <c>itemnum</c> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
            /// <summary>
            /// Declares the name of the <c>rcmdmdenialnum</c> column.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RCMDMDENIALNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmdmdenialnum", _tableDef);
            /// <summary>
            /// Represents all the columns in this table.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
            RCMACTHISTORYNUM,
            RCMWLCOMMONNUM,
            RCMACTIVITYNUM,
            RCMACTIVITYDATE,
            RCMWORKLISTNUM,
            RCMWLREASONNUM,
            RCMNOTE,
            USERNUM,
            ITEMNUM,
            RCMDMDENIALNUM});
        }
        #endregion // Columns

        #region Column Names
        /// <summary>
        /// Identifies this column set.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Declares the name of the <c>rcmacthistorynum</c> column.
            /// </summary>
            public const string RCMACTHISTORYNUM = "rcmacthistorynum";
            /// <summary>
            /// Declares the name of the <c>rcmwlcommonnum</c> column.
            /// </summary>
            public const string RCMWLCOMMONNUM = "rcmwlcommonnum";
            /// <summary>
            /// Declares the name of the <c>rcmactivitynum</c> column.
            /// </summary>
            public const string RCMACTIVITYNUM = "rcmactivitynum";
            /// <summary>
            /// Declares the name of the <c>rcmactivitydate</c> column.
            /// </summary>
            public const string RCMACTIVITYDATE = "rcmactivitydate";
            /// <summary>
            /// Declares the name of the <c>rcmworklistnum</c> column.
            /// </summary>
            public const string RCMWORKLISTNUM = "rcmworklistnum";
            /// <summary>
            /// Declares the name of the <c>rcmwlreasonnum</c> column.
            /// </summary>
            public const string RCMWLREASONNUM = "rcmwlreasonnum";
            /// <summary>
            /// Declares the name of the <c>rcmnote</c> column.
            /// </summary>
            public const string RCMNOTE = "rcmnote";
            /// <summary>
            /// Declares the name of the <c>usernum</c> column.
            /// </summary>
            public const string USERNUM = "usernum";
            /// <summary>
            /// Declares the name of the <c>itemnum</c> column.
            /// </summary>
            public const string ITEMNUM = "itemnum";
            /// <summary>
            /// Declares the name of the <c>rcmdmdenialnum</c> column.
            /// </summary>
            public const string RCMDMDENIALNUM = "rcmdmdenialnum";
        }
        #endregion // Column Names
    }
}
