/*
 * Maps rows of the calendartable table onto an object. Each row holds an outage start date, a
 * reason string and a nonholiday flag, and the setters pass each change and its column name to
 * setFieldIfDifferent. A static TableDefinition from initTableDef describes the three columns and
 * is returned by GetTableDefinition. The nested Columns class builds typed column objects from it,
 * and InitializeColumns binds each field to its column. The table defines no index and no primary
 * key.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
    /// <summary>
    /// Database object representation for the calendartable table
    /// </summary>
    [System.Serializable()]
    public sealed partial class calendartable : DataObject
    {
        #region Fields
        /// <summary>
        /// Starts from the shared DateTime default in Common.Default. It is the only DateTime-typed
        /// column here and is read and written through a DateTimeColumn.
        /// </summary>
        DateTime _outagedate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// The column definition gives this field a length of 255 characters.
        /// </summary>
        string _outagereason = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Stored as a long mapped to an integer column, so the true/false meaning is carried as a
        /// number; this class does not limit it to 0 or 1.
        /// </summary>
        long _nonholiday;
        #endregion

        #region TableDef

        /// <summary>
        /// Shared by every instance and assigned during type initialization, before Columns reads
        /// it.
        /// </summary>
        [NonSerialized()]
        static TableDefinition _tableDef= initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Start of a scheduled outage
        /// (Maps to outagedate in database table [calendartable])
        /// </summary>
        public DateTime outagedate
        {
            get
            {
                return _outagedate;
            }

            set
            {
                // DateTime is a value type, so no null can reach the field through this setter.
                setFieldIfDifferent(ref _outagedate, value, "outagedate");
            }
        }

        /// <summary>
        /// The reason for the scheduled outage
        /// (Maps to outagereason in database table [calendartable])
        /// </summary>
        public string outagereason
        {
            get
            {
                return _outagereason;
            }

            set
            {
                setFieldIfDifferent(ref _outagereason, value, "outagereason");
            }
        }

        /// <summary>
        /// Flag indicating if the outage is deployment-wide (false) or for non-holidays only (true)
        /// (Maps to nonholiday in database table [calendartable])
        /// </summary>
        public long nonholiday
        {
            get
            {
                return _nonholiday;
            }

            set
            {
                // Any long is passed on; no check keeps the value to two states.
                setFieldIfDifferent(ref _nonholiday, value, "nonholiday");
            }
        }

        #endregion

        #region Table and Column Names
        
        public static class Columns
        {
            /// <summary>
            /// Created as a DateTimeColumn to match DataType.DateTime in initTableDef; the two must
            /// agree for this column.
            /// </summary>
            public static readonly DateTimeColumn OUTAGEDATE = DatabaseColumn.Create<DateTimeColumn>("outagedate", _tableDef);
            public static readonly CharColumn OUTAGEREASON = DatabaseColumn.Create<CharColumn>("outagereason", _tableDef);
            public static readonly IntegerColumn NONHOLIDAY = DatabaseColumn.Create<IntegerColumn>("nonholiday", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(OUTAGEDATE, OUTAGEREASON, NONHOLIDAY);
        }

        public static class ColumnNames
        {
            public const string OUTAGEDATE = "outagedate";
            public const string OUTAGEREASON = "outagereason";
            public const string NONHOLIDAY = "nonholiday";
        }
        #endregion

        #region Methods

        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Set lazily from the class name, which equals the "calendartable" literal in
                    // initTableDef only while both are spelled alike.
                    _tableName = typeof(calendartable).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields go to MapColumn by ref so the mapper can read and assign them, in definition
            // order.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _outagedate, Columns.OUTAGEDATE);
                objectMapper.MapColumn(ref _outagereason, Columns.OUTAGEREASON);
                objectMapper.MapColumn(ref _nonholiday, Columns.NONHOLIDAY);
            });
        }
        
        /// <summary>
        /// The body is empty; no column definition sets MaxNumKey above 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        
        /// <summary>
        /// A default constructor. 
        /// </summary>
        public calendartable() : base()
        {
        }

        internal static TableDefinition initTableDef()
        {
            var cols = new ColumnDefinition[] {
                    new ColumnDefinition("outagedate", DataType.DateTime) { Property = "_outagedate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("outagereason", DataType.Char, 255) { Property = "_outagereason", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("nonholiday", DataType.Integer) { Property = "_nonholiday", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }            };

            // The array is empty, so the definition carries no index; every column also has
            // IsPrimary false.
            var idxs = new IndexDefinition[] {
            };

            return new TableDefinition("calendartable", cols, idxs, DbSpace.Unspecified, typeof(calendartable), "dranerel");
        }
        #endregion
    }
}
