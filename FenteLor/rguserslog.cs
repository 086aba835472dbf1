using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// System log for single user readings
    /// </summary>
    [Serializable]
#pragma warning disable 612
    public sealed class rguserslog : DataObject
#pragma warning restore 612
    {
        /// <summary>
        /// The public members for accessing the columns in the "rguserslog" table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Systemwide reading group ID
            /// </summary>
            public static readonly IntegerColumn READINGGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("readinggroupnum", _tableDef);

            /// <summary>
            /// User ID
            /// </summary>
            public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);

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
            /// Flag for dedicated activity to False (0) or True (1).  
			///
			///This is a bit field.  
			///Flag for dedicated activity to False (0) or True (1).  
			///Coming up out of activity grid.  True => these are qualifiers to select for, False => exclude by
            /// </summary>
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// how many groups this user is in - almost always 0 or 1, from rgusergroup table
            /// </summary>
            public static readonly IntegerColumn GROUPCOUNT = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("groupcount", _tableDef);

            /// <summary>
            /// Used to represent all columns for the "rguserslog" table.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[]
            {
                READINGGROUPNUM,
                USERNUM,
                DATEACTIVATED,
                DATEDEACTIVATED,
                STATUS,
                FLAGS,
                GROUPCOUNT
            });
        }

        /// <summary>
        /// The public strings naming the columns in the "rguserslog" table.
        /// Useful for invoking the API without creating an instance of this class.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Name of column corresponding to the object's "readinggroupnum" property.
            /// </summary>
            public const string READINGGROUPNUM = "readinggroupnum";

            /// <summary>
            /// Name of column corresponding to the object's "usernum" property.
            /// </summary>
            public const string USERNUM = "usernum";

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

            /// <summary>
            /// Name of column corresponding to the object's "flags" property.
            /// </summary>
            public const string FLAGS = "flags";

            /// <summary>
            /// Name of column corresponding to the object's "groupcount" property.
            /// </summary>
            public const string GROUPCOUNT = "groupcount";
        }

        /// <summary>
        /// Field layout mirrors rgusers so a row there can be copied field for field into this log.
        /// </summary>
        private long _readinggroupnum;
        private long _usernum;
        /// <summary>
        /// Dates default to the shared schema default date rather than DateTime.MinValue.
        /// </summary>
        private DateTime _dateactivated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _datedeactivated = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _status;
        /// <summary>
        /// flags is kept as a whole integer; this class never reads or sets individual bits.
        /// </summary>
        private long _flags;
        /// <summary>
        /// groupcount is copied as stored, not recomputed from rgusergroup.
        /// </summary>
        private long _groupcount;

        /// <summary>
        /// Systemwide reading group ID.
        /// </summary>
        public long readinggroupnum
        {
            get { return _readinggroupnum; }
            // Only a real change of value records the named column as changed.
            set { setFieldIfDifferent(ref _readinggroupnum, value, ColumnNames.READINGGROUPNUM); }
        }

        /// <summary>
        /// User ID.
        /// </summary>
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); }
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
        /// Flag for dedicated activity to False (0) or True (1).  
		///
		///This is a bit field.  
		///Flag for dedicated activity to False (0) or True (1).  
		///Coming up out of activity grid.  True => these are qualifiers to select for, False => exclude by
        /// </summary>
        public long flags
        {
            get { return _flags; }
            // Any change to any bit of flags marks the column changed, since the whole value is
            // compared.
            set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }

        /// <summary>
        /// how many groups this user is in - almost always 0 or 1, from rgusergroup table
        /// </summary>
        public long groupcount
        {
            get { return _groupcount; }
            set { setFieldIfDifferent(ref _groupcount, value, ColumnNames.GROUPCOUNT); }
        }

        /// <summary>
        /// Cached on first read; a race on first read yields the same name twice.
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
                    _tableName = typeof(rguserslog).Name;
                return _tableName;
            }
        }

        /// <summary>
        /// Every instance returns the one shared static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Fields are bound by reference, so loading a row does not pass through the setters and
        /// marks nothing changed.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _readinggroupnum, Columns.READINGGROUPNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _dateactivated, Columns.DATEACTIVATED);
                objectMapper.MapColumn(ref _datedeactivated, Columns.DATEDEACTIVATED);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _groupcount, Columns.GROUPCOUNT);
            });
        }

        /// <summary>
        /// Empty because no column draws a generated key.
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
        /// The definition is rebuilt at type load and never serialized with instances.
        /// </summary>
        [field: NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Define the table's structure
        internal static TableDefinition initTableDef()
        {
            // Same seven columns and order as rgusers, but nothing is marked primary.
            ColumnDefinition[] columns = new ColumnDefinition[7];
            columns[0] = new ColumnDefinition(ColumnNames.READINGGROUPNUM, DataType.INTEGER);
            columns[0].Property = "_readinggroupnum";
            // Without a primary key, one user and reading group pair may be logged many times, one
            // row per logged change.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition(ColumnNames.USERNUM, DataType.INTEGER);
            columns[1].Property = "_usernum";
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
            columns[5] = new ColumnDefinition(ColumnNames.FLAGS, DataType.INTEGER);
            columns[5].Property = "_flags";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition(ColumnNames.GROUPCOUNT, DataType.INTEGER);
            columns[6].Property = "_groupcount";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;

            // No secondary index is defined, unlike rgusers, so lookups by user here have no index
            // from this definition.
            IndexDefinition[] indexes = new IndexDefinition[0];

            // Table name must match the class name that TableName returns.
            return new TableDefinition("rguserslog", columns, indexes, DbSpace.NONE, typeof(rguserslog), "dranerel");
        }
        #endregion
    }
}
