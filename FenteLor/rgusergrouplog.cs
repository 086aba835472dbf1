using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// System log for user group readings
    /// </summary>
    [Serializable]
#pragma warning disable 612
    public sealed class rgusergrouplog : DataObject
#pragma warning restore 612
    {
        /// <summary>
        /// The public members for accessing the columns in the "rgusergrouplog" table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Systemwide reading group ID
            /// </summary>
            public static readonly IntegerColumn READINGGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("readinggroupnum", _tableDef);

            /// <summary>
            /// User group ID
            /// </summary>
            public static readonly IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);

            /// <summary>
            /// Date group reading activated
            /// </summary>
            public static readonly DateTimeColumn DATEACTIVATED = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("dateactivated", _tableDef);

            /// <summary>
            /// Date group reading deactivated
            /// </summary>
            public static readonly DateTimeColumn DATEDEACTIVATED = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("datedeactivated", _tableDef);

            /// <summary>
            /// Status for user under systemwide readings: 0 for normal and 1 for passed over readings
            /// </summary>
            public static readonly IntegerColumn STATUS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("status", _tableDef);

            /// <summary>
            /// Used to represent all columns for the "rgusergrouplog" table.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[]
            {
                READINGGROUPNUM,
                USERGROUPNUM,
                DATEACTIVATED,
                DATEDEACTIVATED,
                STATUS
            });
        }

        /// <summary>
        /// The public strings naming the columns in the "rgusergrouplog" table.
        /// Useful for invoking the API without creating an instance of this class.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Name of column corresponding to the object's "readinggroupnum" property.
            /// </summary>
            public const string READINGGROUPNUM = "readinggroupnum";

            /// <summary>
            /// Name of column corresponding to the object's "usergroupnum" property.
            /// </summary>
            public const string USERGROUPNUM = "usergroupnum";

            /// <summary>
            /// Name of column corresponding to the object's "dateactivated" property.
            /// </summary>
            public const string DATEACTIVATED = "dateactivated";

            /// <summary>
            /// Name of column corresponding to the object's "datedeactivated" property.
            /// </summary>
            public const string DATEDEACTIVATED = "datedeactivated";

            /// <summary>
            /// Name of column corresponding to the object's "status" property.
            /// </summary>
            public const string STATUS = "status";
        }

        /// <summary>
        /// Field layout mirrors rgusergroup so a row there can be copied field for field into this
        /// log table.
        /// </summary>
        private long _readinggroupnum;
        private long _usergroupnum;
        /// <summary>
        /// Dates default to the shared schema default date, not DateTime.MinValue.
        /// </summary>
        private DateTime _dateactivated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _datedeactivated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _status;

        /// <summary>
        /// Systemwide reading group ID.
        /// </summary>
        public long readinggroupnum
        {
            get { return _readinggroupnum; }
            // Only values that differ from the current one are recorded as changed for the column
            // name given.
            set { setFieldIfDifferent(ref _readinggroupnum, value, ColumnNames.READINGGROUPNUM); }
        }

        /// <summary>
        /// User group ID.
        /// </summary>
        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value, ColumnNames.USERGROUPNUM); }
        }

        /// <summary>
        /// Date group reading activated.
        /// </summary>
        public DateTime dateactivated
        {
            get { return _dateactivated; }
            set { setFieldIfDifferent(ref _dateactivated, value, ColumnNames.DATEACTIVATED); }
        }

        /// <summary>
        /// Date group reading deactivated.
        /// </summary>
        public DateTime datedeactivated
        {
            get { return _datedeactivated; }
            set { setFieldIfDifferent(ref _datedeactivated, value, ColumnNames.DATEDEACTIVATED); }
        }

        /// <summary>
        /// Status for user under systemwide readings: 0 for normal and 1 for passed over readings
        /// </summary>
        public long status
        {
            get { return _status; }
            set { setFieldIfDifferent(ref _status, value, ColumnNames.STATUS); }
        }

        /// <summary>
        /// The cached name is the class name, which is also the table name passed to
        /// TableDefinition below.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// The name of the table that this <see cref="DataObject" /> class maps to.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(rgusergrouplog).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Returns the one static definition shared by every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Fields are bound by reference, so mapping bypasses the property setters and does not
        /// mark columns changed.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _readinggroupnum, Columns.READINGGROUPNUM);
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _dateactivated, Columns.DATEACTIVATED);
                objectMapper.MapColumn(ref _datedeactivated, Columns.DATEDEACTIVATED);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
            });
        }

        /// <summary>
        /// Empty because no column here draws a generated key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// False keeps key handling on the base class's standard path.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #region TableDefinition
        /// <summary>
        /// The definition is rebuilt when the type loads, not carried in serialized instances.
        /// </summary>
        [field: NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Define the table's structure
        internal static TableDefinition initTableDef()
        {
            // Same columns as rgusergroup in the same order, but none is marked primary.
            ColumnDefinition[] columns = new ColumnDefinition[5];
            columns[0] = new ColumnDefinition(ColumnNames.READINGGROUPNUM, DataType.INTEGER);
            columns[0].Property = "_readinggroupnum";
            // With no primary key, the same reading group and user group pair may be logged any
            // number of times, one row per logged change.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition(ColumnNames.USERGROUPNUM, DataType.INTEGER);
            columns[1].Property = "_usergroupnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition(ColumnNames.DATEACTIVATED, DataType.DATETIME);
            columns[2].Property = "_dateactivated";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition(ColumnNames.DATEDEACTIVATED, DataType.DATETIME);
            columns[3].Property = "_datedeactivated";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition(ColumnNames.STATUS, DataType.INTEGER);
            columns[4].Property = "_status";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;

            // An empty index array means no secondary index is defined; queries on this table scan
            // it unless the database adds one.
            IndexDefinition[] indexes = new IndexDefinition[0];

            // Table name here must match the class name returned by TableName.
            return new TableDefinition("rgusergrouplog", columns, indexes, DbSpace.NONE, typeof(rgusergrouplog), "dranerel");
        }
        #endregion
    }
}
