using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
    public sealed class itemlcowner : DataObject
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
            public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly DateTimeColumn DATEASSIGNED = DatabaseColumn.Create<DateTimeColumn>("dateassigned", _tableDef);
            public static readonly DateTimeColumn LASTUPDATE = DatabaseColumn.Create<DateTimeColumn>("lastupdate", _tableDef);
            public static readonly IntegerColumn CURRENTSTATUS = DatabaseColumn.Create<IntegerColumn>("currentstatus", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { LCNUM, STATENUM, ITEMNUM, USERNUM, DATEASSIGNED, LASTUPDATE, CURRENTSTATUS, FLAGS });
        }

        public static class ColumnNames
        {
            public const string LCNUM = "lcnum";
            public const string STATENUM = "statenum";
            public const string ITEMNUM = "itemnum";
            public const string USERNUM = "usernum";
            public const string DATEASSIGNED = "dateassigned";
            public const string LASTUPDATE = "lastupdate";
            public const string CURRENTSTATUS = "currentstatus";
            public const string FLAGS = "flags";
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
        public DateTime dateassigned
        {
            get
            {
                return _dateassigned;
            }
            set
            {
                setFieldIfDifferent(ref _dateassigned, value, nameof(dateassigned));
            }
        }

        // should only be used in object instantiation
        public DateTime lastupdate
        {
            get
            {
                return _lastupdate;
            }
            set
            {
                setFieldIfDifferent(ref _lastupdate, value, nameof(lastupdate));
            }
        }

        // should only be used in object instantiation
        public long currentstatus
        {
            get
            {
                return _currentstatus;
            }
            set
            {
                setFieldIfDifferent(ref _currentstatus, value, nameof(currentstatus));
            }
        }

        // should only be used in object instantiation
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, nameof(flags));
            }
        }

        private long _lcnum = 0;

        private long _statenum = 0;

        private long _itemnum = 0;

        private long _usernum = 0;

        private DateTime _dateassigned = Default.ONBASE_DEFAULT_DATETIME;

        private DateTime _lastupdate = Default.ONBASE_DEFAULT_DATETIME;

        private long _currentstatus = 0;

        private long _flags = 0;

        private static string _tableName;

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(itemlcowner).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
                objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _dateassigned, Columns.DATEASSIGNED);
                objectMapper.MapColumn(ref _lastupdate, Columns.LASTUPDATE);
                objectMapper.MapColumn(ref _currentstatus, Columns.CURRENTSTATUS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
                new ColumnDefinition("statenum", DataType.Integer) { Property = "_statenum", IsPrimary = true, MaxNumKey = 0 },
                new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum", IsPrimary = true, MaxNumKey = 0 },
                new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = true, MaxNumKey = 0 },
                new ColumnDefinition("dateassigned", DataType.DateTime) { Property = "_dateassigned", MaxNumKey = 0 },
                new ColumnDefinition("lastupdate", DataType.DateTime) { Property = "_lastupdate", MaxNumKey = 0 },
                new ColumnDefinition("currentstatus", DataType.Integer) { Property = "_currentstatus", MaxNumKey = 0 },
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", MaxNumKey = 0 }
			};

            var indices = new IndexDefinition[] {
				new IndexDefinition("itemlcowner1", new ColumnDefinition[] { columns[1], columns[2], columns[3] }, DbSpace.Default),
				new IndexDefinition("itemlcowner2", new ColumnDefinition[] { columns[3], columns[2], columns[1] }, DbSpace.Default),
				new IndexDefinition("itemlcowner3", new ColumnDefinition[] { columns[2], columns[1], columns[3] }, DbSpace.Default)
            };
            //generated, do not edit
            return new TableDefinition("itemlcowner", columns, indices, DbSpace.Default, typeof(itemlcowner), "dranerel");
        }
    }
}
