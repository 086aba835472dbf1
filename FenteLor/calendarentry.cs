/*
 * Maps rows of the calendarentry table, which has four integer columns, onto an object whose
 * setters forward each change and its column name to setFieldIfDifferent. One static
 * TableDefinition built by initTableDef describes the columns and an index on wcalnum, and
 * GetTableDefinition returns it. The nested Columns class builds typed column objects from that
 * same definition, and InitializeColumns binds each field to one of them. No column is marked
 * primary.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
    /// <summary>
    /// Database object representation for the calendarentry table
    /// </summary>
    [System.Serializable()]
    public sealed partial class calendarentry : DataObject
    {
        #region Fields
        /// <summary>
        /// Sole column of the calendarentry1 index.
        /// </summary>
        long _wcalnum;
        /// <summary>
        /// Start and end times are held as long values mapped to integer columns. This class does
        /// no conversion and no ordering check, so an end time before the start time is accepted.
        /// </summary>
        long _wstarttime;
        long _wendtime;
        long _flags;
        #endregion

        #region TableDef

        /// <summary>
        /// Shared by every instance and set during type initialization, before the nested Columns
        /// class reads it.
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
        /// Reference to the parent calendar
        /// (Maps to wcalnum in database table [calendarentry])
        /// </summary>
        public long wcalnum
        {
            get
            {
                return _wcalnum;
            }

            set
            {
                // Any long is accepted; the name passed matches ColumnNames.WCALNUM.
                setFieldIfDifferent(ref _wcalnum, value, "wcalnum");
            }
        }

        /// <summary>
        /// Start of the calendar entry expressed in GMT minus HPTIME as a dou
        /// (Maps to wstarttime in database table [calendarentry])
        /// </summary>
        public long wstarttime
        {
            get
            {
                return _wstarttime;
            }

            set
            {
                // No check ties the start time to the end time; each setter works independently.
                setFieldIfDifferent(ref _wstarttime, value, "wstarttime");
            }
        }

        /// <summary>
        /// End of the calendar entry expressed in GMT minus HPTIME as a double
        /// (Maps to wendtime in database table [calendarentry])
        /// </summary>
        public long wendtime
        {
            get
            {
                return _wendtime;
            }

            set
            {
                setFieldIfDifferent(ref _wendtime, value, "wendtime");
            }
        }

        /// <summary>
        /// (Maps to flags in database table [calendarentry])
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }

            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        #endregion

        #region Table and Column Names
        
        public static class Columns
        {
            /// <summary>
            /// Names must match the definitions in initTableDef, since each column is created by
            /// name against _tableDef.
            /// </summary>
            public static readonly IntegerColumn WCALNUM = DatabaseColumn.Create<IntegerColumn>("wcalnum", _tableDef);
            public static readonly IntegerColumn WSTARTTIME = DatabaseColumn.Create<IntegerColumn>("wstarttime", _tableDef);
            public static readonly IntegerColumn WENDTIME = DatabaseColumn.Create<IntegerColumn>("wendtime", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the four columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(WCALNUM, WSTARTTIME, WENDTIME, FLAGS);
        }

        public static class ColumnNames
        {
            public const string WCALNUM = "wcalnum";
            public const string WSTARTTIME = "wstarttime";
            public const string WENDTIME = "wendtime";
            public const string FLAGS = "flags";
        }
        #endregion

        #region Methods

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Filled lazily from the class name, which matches the "calendarentry" literal in
                // initTableDef only while the two are spelled alike.
                if (_tableName == null)
                {
                    _tableName = typeof(calendarentry).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field goes to MapColumn by ref, letting the mapper read and assign this
            // instance's storage; the order follows the column definitions.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _wcalnum, Columns.WCALNUM);
                objectMapper.MapColumn(ref _wstarttime, Columns.WSTARTTIME);
                objectMapper.MapColumn(ref _wendtime, Columns.WENDTIME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// The body is empty, and no column definition sets MaxNumKey above 0.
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
        public calendarentry() : base()
        {
        }

        /// <summary>
        /// Builds the four integer column definitions and one index over cols[0], the wcalnum
        /// column. Inserting a column before it would shift which column the index uses.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            var cols = new ColumnDefinition[] {
                    new ColumnDefinition("wcalnum", DataType.Integer) { Property = "_wcalnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("wstarttime", DataType.Integer) { Property = "_wstarttime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("wendtime", DataType.Integer) { Property = "_wendtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }            };

            var idxs = new IndexDefinition[] {
                new IndexDefinition("calendarentry1", new ColumnDefinition[] { cols[0] }, DbSpace.Unspecified)
            };

            return new TableDefinition("calendarentry", cols, idxs, DbSpace.Unspecified, typeof(calendarentry), "dranerel");
        }
        #endregion
    }
}
