/*
 * Maps one row of the fcmtestcontrol table, eight integer columns keyed by fctestcontrolnum, onto
 * a serializable DataObject. It uses the same layout as fcmtest. GetTableDefinition returns the
 * static definition from initTableDef, which the Columns handles share, and InitializeColumns
 * binds each field by reference to its column. SetMaxnumKey draws a key from its own counter,
 * FCTestControlNum, only while the key is zero. All fields are long, so there are no date defaults
 * to set.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class fcmtestcontrol : DataObject
    {
        /// <summary>
        /// Key; stays 0 until SetMaxnumKey or a caller assigns it.
        /// </summary>
        private long _fctestcontrolnum;
        /// <summary>
        /// Holds the number of a related row; this class does not check that such a row exists.
        /// </summary>
        private long _fcriskctrlnum;
        private long _status;
        private long _ownerusernum;
        private long _reviewerusernum;
        private long _reviewer2usernum;
        private long _fcyear;
        private long _fcextendedinfonum;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long fctestcontrolnum
        {
            get
            {
                return _fctestcontrolnum;
            }
            set
            {
                setFieldIfDifferent(ref _fctestcontrolnum, value, "fctestcontrolnum");
            }
        }

        public long fcriskctrlnum
        {
            get
            {
                return _fcriskctrlnum;
            }
            set
            {
                setFieldIfDifferent(ref _fcriskctrlnum, value, "fcriskctrlnum");
            }
        }

        /// <summary>
        /// The only column here without a prefix; its constant is ColumnNames.STATUS.
        /// </summary>
        public long status
        {
            get
            {
                return _status;
            }
            set
            {
                setFieldIfDifferent(ref _status, value, "status");
            }
        }

        public long ownerusernum
        {
            get
            {
                return _ownerusernum;
            }
            set
            {
                setFieldIfDifferent(ref _ownerusernum, value, "ownerusernum");
            }
        }

        public long reviewerusernum
        {
            get
            {
                return _reviewerusernum;
            }
            set
            {
                setFieldIfDifferent(ref _reviewerusernum, value, "reviewerusernum");
            }
        }

        public long reviewer2usernum
        {
            get
            {
                return _reviewer2usernum;
            }
            set
            {
                setFieldIfDifferent(ref _reviewer2usernum, value, "reviewer2usernum");
            }
        }

        /// <summary>
        /// A single year column with no month column beside it, stored as a plain long with no
        /// range check.
        /// </summary>
        public long fcyear
        {
            get
            {
                return _fcyear;
            }
            set
            {
                setFieldIfDifferent(ref _fcyear, value, "fcyear");
            }
        }

        public long fcextendedinfonum
        {
            get
            {
                return _fcextendedinfonum;
            }
            set
            {
                setFieldIfDifferent(ref _fcextendedinfonum, value, "fcextendedinfonum");
            }
        }


        /// <summary>
        /// Caches the type name, "fcmtestcontrol", which equals the table name given in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName is null)
                {
                    _tableName = typeof(fcmtestcontrol).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The same deferred map action as in fcmtest, capturing this instance; the eight MapColumn
        /// calls follow the definition order.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {

            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _fctestcontrolnum, Columns.FCTESTCONTROLNUM);
                objectMapper.MapColumn(ref _fcriskctrlnum, Columns.FCRISKCTRLNUM);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _ownerusernum, Columns.OWNERUSERNUM);
                objectMapper.MapColumn(ref _reviewerusernum, Columns.REVIEWERUSERNUM);
                objectMapper.MapColumn(ref _reviewer2usernum, Columns.REVIEWER2USERNUM);
                objectMapper.MapColumn(ref _fcyear, Columns.FCYEAR);
                objectMapper.MapColumn(ref _fcextendedinfonum, Columns.FCEXTENDEDINFONUM);
            });
        }

        /// <summary>
        /// Replaces only a zero key. A new object with fctestcontrolnum = 0 gets the next value
        /// from the FCTestControlNum counter in dataSourceName, and a second call leaves that value
        /// alone. This counter is separate from fcmtest's FCTestNum.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (fctestcontrolnum == 0)
            {
                fctestcontrolnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FCTestControlNum);
            }
        }

        /// <summary>
        /// Constant false, as in fcmtest, so only SetMaxnumKey supplies the key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Handles bound to _tableDef; All keeps them in definition order, so any new column must
        /// be added in step with initTableDef and the map action.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn FCTESTCONTROLNUM = DatabaseColumn.Create<IntegerColumn>("fctestcontrolnum", _tableDef);
            public static readonly IntegerColumn FCRISKCTRLNUM = DatabaseColumn.Create<IntegerColumn>("fcriskctrlnum", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn OWNERUSERNUM = DatabaseColumn.Create<IntegerColumn>("ownerusernum", _tableDef);
            public static readonly IntegerColumn REVIEWERUSERNUM = DatabaseColumn.Create<IntegerColumn>("reviewerusernum", _tableDef);
            public static readonly IntegerColumn REVIEWER2USERNUM = DatabaseColumn.Create<IntegerColumn>("reviewer2usernum", _tableDef);
            public static readonly IntegerColumn FCYEAR = DatabaseColumn.Create<IntegerColumn>("fcyear", _tableDef);
            public static readonly IntegerColumn FCEXTENDEDINFONUM = DatabaseColumn.Create<IntegerColumn>("fcextendedinfonum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {FCTESTCONTROLNUM,FCRISKCTRLNUM,STATUS,OWNERUSERNUM,REVIEWERUSERNUM,REVIEWER2USERNUM,FCYEAR,FCEXTENDEDINFONUM});
        }

        /// <summary>
        /// Constants equal to the strings used in Columns, initTableDef and the property setters.
        /// </summary>
        public static class ColumnNames
        {
            public const string FCTESTCONTROLNUM = "fctestcontrolnum";
            public const string FCRISKCTRLNUM = "fcriskctrlnum";
            public const string STATUS = "status";
            public const string OWNERUSERNUM = "ownerusernum";
            public const string REVIEWERUSERNUM = "reviewerusernum";
            public const string REVIEWER2USERNUM = "reviewer2usernum";
            public const string FCYEAR = "fcyear";
            public const string FCEXTENDEDINFONUM = "fcextendedinfonum";
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Eight definitions in field order; only column 0 is primary and has a nonzero MaxNumKey.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[8];
            columns[0] = new ColumnDefinition("fctestcontrolnum", DataType.Integer);
            columns[0].Property = "_fctestcontrolnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 795;
            columns[1] = new ColumnDefinition("fcriskctrlnum", DataType.Integer);
            columns[1].Property = "_fcriskctrlnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("status", DataType.Integer);
            columns[2].Property = "_status";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("ownerusernum", DataType.Integer);
            columns[3].Property = "_ownerusernum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("reviewerusernum", DataType.Integer);
            columns[4].Property = "_reviewerusernum";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("reviewer2usernum", DataType.Integer);
            columns[5].Property = "_reviewer2usernum";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("fcyear", DataType.Integer);
            columns[6].Property = "_fcyear";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("fcextendedinfonum", DataType.Integer);
            columns[7].Property = "_fcextendedinfonum";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The unique index fcmtestcontrol1 covers column 0 alone, so no two rows can share a
            // fctestcontrolnum.
            indexes[0] = new IndexDefinition("fcmtestcontrol1", new ColumnDefinition[] {
                        columns[0]}, DbSpace.Default);
            indexes[0].IsUnique = true;
            // Uses the same default space and owner as fcmtest and ties the definition to this
            // type.
            return new TableDefinition("fcmtestcontrol", columns, indexes, DbSpace.Default, typeof(FenteLor.fcmtestcontrol), "dranerel");
        }

    }
}
