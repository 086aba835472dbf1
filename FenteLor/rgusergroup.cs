using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Systemwide Readings for User Groups
    /// </summary>
    [Serializable]
#pragma warning disable 612
    public sealed class rgusergroup : DataObject
#pragma warning restore 612
    {
        /// <summary>
        /// The public members for accessing the columns in the "rgusergroup" table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// User group reading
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
            /// Used to represent all columns for the "rgusergroup" table.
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
        /// The public strings naming the columns in the "rgusergroup" table.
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
        /// Backing fields are written directly by the mapper in InitializeColumns, so their names
        /// must stay in step with the Property strings set in initTableDef.
        /// </summary>
        private long _readinggroupnum;
        private long _usergroupnum;
        /// <summary>
        /// Both dates start at the shared default date rather than DateTime.MinValue, so a row
        /// built in code and never given dates still carries the same placeholder the rest of the
        /// schema uses.
        /// </summary>
        private DateTime _dateactivated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _datedeactivated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _status;

        /// <summary>
        /// User group reading.
        /// </summary>
        public long readinggroupnum
        {
            get { return _readinggroupnum; }
            // setFieldIfDifferent takes the column name so that only columns whose value really
            // changed are tracked as dirty; assigning the same value again marks nothing.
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
        /// The name is cached on first read; two threads racing here both compute the same type
        /// name, so the double assignment is harmless.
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
                    _tableName = typeof(rgusergroup).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Every instance shares the single static definition built once by initTableDef.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Each MapColumn call binds a field by reference to its column, so the mapper reads into
        /// and writes from the fields without going through the property setters.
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
        /// Left empty because neither key column is generated; both keys are supplied by the
        /// caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// False keeps this table on the standard key path of the base class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #region TableDefinition
        /// <summary>
        /// The definition is rebuilt on type load rather than serialized with instances.
        /// </summary>
        [field: NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Define the table's structure
        internal static TableDefinition initTableDef()
        {
            // The column order here fixes the positions that the index below refers to by array
            // slot.
            ColumnDefinition[] columns = new ColumnDefinition[5];
            columns[0] = new ColumnDefinition(ColumnNames.READINGGROUPNUM, DataType.INTEGER);
            columns[0].Property = "_readinggroupnum";
            // readinggroupnum and usergroupnum together form the composite primary key, so one
            // user group can appear once per reading group.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // A MaxNumKey of 0 means no counter-backed key is taken for this column, matching the
            // empty SetMaxnumKey.
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition(ColumnNames.USERGROUPNUM, DataType.INTEGER);
            columns[1].Property = "_usergroupnum";
            columns[1].IsPrimary = true;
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

            // The index leads with usergroupnum, then readinggroupnum, then status, so lookups by
            // user group alone can use it, unlike the primary key order.
            IndexDefinition[] indexes = new IndexDefinition[1];
            // Slots 1, 0 and 4 are usergroupnum, readinggroupnum and status; reordering the
            // columns array without updating these slots would index the wrong columns.
            indexes[0] = new IndexDefinition("rgusergroup1", new ColumnDefinition[]{ columns[1], columns[0], columns[4] }, DbSpace.NONE);

            // The string table name passed here must match the ColumnNames constants and
            // TableName, which both come from the class name.
            return new TableDefinition("rgusergroup", columns, indexes, DbSpace.NONE, typeof(rgusergroup), "dranerel");
        }
        #endregion
    }
}
