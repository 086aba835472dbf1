using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class itemlc : DataObject
    {

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
            public static readonly DateTimeColumn TRANSDATE = DatabaseColumn.Create<DateTimeColumn>("transdate", _tableDef);
            public static readonly IntegerColumn TRANSITNUM = DatabaseColumn.Create<IntegerColumn>("transitnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn ASSIGNEDTOGROUP = DatabaseColumn.Create<IntegerColumn>("assignedtogroup", _tableDef);
            public static readonly IntegerColumn ASSIGNEDTOUSER = DatabaseColumn.Create<IntegerColumn>("assignedtouser", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { LCNUM, ITEMNUM, FOLDERNUM, STATENUM, TRANSDATE, TRANSITNUM, USERNUM, ASSIGNEDTOGROUP, ASSIGNEDTOUSER, STATUS });
        }

        public static class ColumnNames
        {
            public const string LCNUM = "lcnum";
            public const string ITEMNUM = "itemnum";
            public const string FOLDERNUM = "foldernum";
            public const string STATENUM = "statenum";
            public const string TRANSDATE = "transdate";
            public const string TRANSITNUM = "transitnum";
            public const string USERNUM = "usernum";
            public const string ASSIGNEDTOGROUP = "assignedtogroup";
            public const string ASSIGNEDTOUSER = "assignedtouser";
            public const string STATUS = "status";
        }

        // should only be used in object instantiation
        public long lcnum
        {
            get
            {
                return _lcnum;
            }
            set
            {
                setFieldIfDifferent(ref _lcnum, value, nameof(lcnum));
            }
        }

        // should only be used in object instantiation
        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                setFieldIfDifferent(ref _itemnum, value, nameof(itemnum));
            }
        }

        // should only be used in object instantiation
        public long foldernum
        {
            get
            {
                return _foldernum;
            }
            set
            {
                setFieldIfDifferent(ref _foldernum, value, nameof(foldernum));
            }
        }

        // should only be used in object instantiation
        public long statenum
        {
            get
            {
                return _statenum;
            }
            set
            {
                setFieldIfDifferent(ref _statenum, value, nameof(statenum));
            }
        }

        // should only be used in object instantiation
        public DateTime transdate
        {
            get
            {
                return _transdate;
            }
            set
            {
                setFieldIfDifferent(ref _transdate, value, nameof(transdate));
            }
        }

        // should only be used in object instantiation
        public long transitnum
        {
            get
            {
                return _transitnum;
            }
            set
            {
                setFieldIfDifferent(ref _transitnum, value, nameof(transitnum));
            }
        }

        // should only be used in object instantiation
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, nameof(usernum));
            }
        }

        // should only be used in object instantiation
        public long assignedtogroup
        {
            get
            {
                return _assignedtogroup;
            }
            set
            {
                setFieldIfDifferent(ref _assignedtogroup, value, nameof(assignedtogroup));
            }
        }

        // should only be used in object instantiation
        public long assignedtouser
        {
            get
            {
                return _assignedtouser;
            }
            set
            {
                setFieldIfDifferent(ref _assignedtouser, value, nameof(assignedtouser));
            }
        }

        // should only be used in object instantiation
        public long status
        {
            get
            {
                return _status;
            }
            set
            {
                setFieldIfDifferent(ref _status, value, nameof(status));
            }
        }

        private long _lcnum = 0;

        private long _itemnum = 0;

        private long _foldernum = 0;

        private long _statenum = 0;

        private DateTime _transdate = Default.ONBASE_DEFAULT_DATETIME;

        private long _transitnum = 0;

        private long _usernum = 0;

        private long _assignedtogroup = 0;

        private long _assignedtouser = 0;

        private long _status = 0;

        private static string _tableName;

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(itemlc).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref _transdate, Columns.TRANSDATE);
                objectMapper.MapColumn(ref _transitnum, Columns.TRANSITNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _assignedtogroup, Columns.ASSIGNEDTOGROUP);
                objectMapper.MapColumn(ref _assignedtouser, Columns.ASSIGNEDTOUSER);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
            });
        }

        /// <summary>
        /// Do Nothing.  
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Do Nothing.  There are no Keys that are flagged with usemaxnum in database object definition file
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[] {
                new ColumnDefinition("lcnum", DataType.Integer) { Property = "_lcnum", IsPrimary = true, MaxNumKey = 0 },
                new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum", IsPrimary = true, MaxNumKey = 0 },
                new ColumnDefinition("foldernum", DataType.Integer) { Property = "_foldernum", MaxNumKey = 0 },
                new ColumnDefinition("statenum", DataType.Integer) { Property = "_statenum", IsPrimary = true, MaxNumKey = 0 },
                new ColumnDefinition("transdate", DataType.DateTime) { Property = "_transdate", MaxNumKey = 0 },
                new ColumnDefinition("transitnum", DataType.Integer) { Property = "_transitnum", MaxNumKey = 0 },
                new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", MaxNumKey = 0 },
                new ColumnDefinition("assignedtogroup", DataType.Integer) { Property = "_assignedtogroup", MaxNumKey = 0 },
                new ColumnDefinition("assignedtouser", DataType.Integer) { Property = "_assignedtouser", MaxNumKey = 0 },
                new ColumnDefinition("status", DataType.Integer) { Property = "_status", MaxNumKey = 0 }
			};

            var indices = new IndexDefinition[] {
				new IndexDefinition("itemlc3", new ColumnDefinition[] { columns[1], columns[0], columns[3], columns[9] }, DbSpace.Workflow),
				new IndexDefinition("itemlc4", new ColumnDefinition[] { columns[3], columns[9], columns[1] }, DbSpace.Workflow),
				new IndexDefinition("itemlc5", new ColumnDefinition[] { columns[3], columns[9], columns[4], columns[1] }, DbSpace.Workflow),
				new IndexDefinition("itemlc6", new ColumnDefinition[] { columns[3], columns[1] }, DbSpace.Workflow),
				new IndexDefinition("itemlc7", new ColumnDefinition[] { columns[3], columns[4], columns[1] }, DbSpace.Workflow)
            };
            //generated, do not edit
            return new TableDefinition("itemlc", columns, indices, DbSpace.Workflow, typeof(itemlc), "dranerel");
        }
    }
}
