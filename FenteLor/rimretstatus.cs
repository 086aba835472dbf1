/*
 * Maps one row of the rimretstatus table, which holds two status numbers, two timestamps, an event
 * type, an effective status, flags and a retention plan number, keyed by foldernum. initTableDef
 * builds the schema once into the static _tableDef, which GetTableDefinition and the Columns
 * fields share, and InitializeColumns binds each private field to its column. Property setters
 * pass each new value, with its column name, to setFieldIfDifferent. No key is drawn here, so
 * foldernum must come from the caller, and the unique index rimretstatus1 allows one row per
 * value. The table and both indexes are placed in DbSpace.Large.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable()]
    public sealed class rimretstatus : DataObject
    {
        /// <summary>
        /// Every instance shares the one static definition built by initTableDef. Because the
        /// Columns fields read _tableDef, first touching Columns also runs this type's static
        /// initializer.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        /// <summary>
        /// foldernum is the only column under a unique index, so a second row with the same value
        /// conflicts with rimretstatus1.
        /// </summary>
        long _foldernum;
        public long foldernum { 
            get { return _foldernum; }
            set { setFieldIfDifferent(ref _foldernum, value, ColumnNames.FOLDERNUM); }
        }
        /// <summary>
        /// currentstatus and prevstatus are independent fields. Setting currentstatus does not move
        /// its old value into prevstatus, so a caller recording a change sets both.
        /// </summary>
        long _currentstatus;
        public long currentstatus { 
            get { return _currentstatus; }
            set { setFieldIfDifferent(ref _currentstatus, value, ColumnNames.CURRENTSTATUS); }
        }
        long _prevstatus;
        public long prevstatus { 
            get { return _prevstatus; }
            set { setFieldIfDifferent(ref _prevstatus, value, ColumnNames.PREVSTATUS); }
        }
        /// <summary>
        /// A new row starts with the shared default DateTime, not DateTime.MinValue or null. Code
        /// that checks for an unset time must compare against that same default.
        /// </summary>
        DateTime _entrytime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        public DateTime entrytime { 
            get { return _entrytime; }
            set { setFieldIfDifferent(ref _entrytime, value, ColumnNames.ENTRYTIME); }
        }
        /// <summary>
        /// eventtypenum is a plain integer with no index or constraint declared in this type.
        /// </summary>
        long _eventtypenum;
        public long eventtypenum { 
            get { return _eventtypenum; }
            set { setFieldIfDifferent(ref _eventtypenum, value, ColumnNames.EVENTTYPENUM); }
        }
        /// <summary>
        /// Like entrytime, this field starts at the shared default rather than at a null date.
        /// </summary>
        DateTime _effectivedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        public DateTime effectivedate { 
            get { return _effectivedate; }
            set { setFieldIfDifferent(ref _effectivedate, value, ColumnNames.EFFECTIVEDATE); }
        }
        /// <summary>
        /// effectivestatus follows effectivedate in the non-unique index rimretstatus2, where the
        /// date is the leading column.
        /// </summary>
        long _effectivestatus;
        public long effectivestatus { 
            get { return _effectivestatus; }
            set { setFieldIfDifferent(ref _effectivestatus, value, ColumnNames.EFFECTIVESTATUS); }
        }
        long _flags;
        public long flags { 
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
        }
        /// <summary>
        /// retentionplannum has no index in this table, unlike rimretplansetplan, where
        /// rimretplansetplan2 covers it.
        /// </summary>
        long _retentionplannum;
        public long retentionplannum { 
            get { return _retentionplannum; }
            set { setFieldIfDifferent(ref _retentionplannum, value, ColumnNames.RETENTIONPLANNUM); }
        }
        /// <summary>
        /// _tableName is filled on the first read of TableName, not by the static initializer.
        /// </summary>
        static string _tableName = null;

        public static class Columns
        {
            /// <summary>
            /// Each field reads rimretstatus._tableDef, so initTableDef must not use Columns.
            /// Otherwise these fields would be created during the outer static initializer, while
            /// _tableDef is still null.
            /// </summary>
            public static readonly IntegerColumn FOLDERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FOLDERNUM, rimretstatus._tableDef);
            public static readonly IntegerColumn CURRENTSTATUS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.CURRENTSTATUS, rimretstatus._tableDef);
            public static readonly IntegerColumn PREVSTATUS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.PREVSTATUS, rimretstatus._tableDef);
            public static readonly DateTimeColumn ENTRYTIME = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ENTRYTIME, rimretstatus._tableDef);
            public static readonly IntegerColumn EVENTTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.EVENTTYPENUM, rimretstatus._tableDef);
            public static readonly DateTimeColumn EFFECTIVEDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>(ColumnNames.EFFECTIVEDATE, rimretstatus._tableDef);
            public static readonly IntegerColumn EFFECTIVESTATUS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.EFFECTIVESTATUS, rimretstatus._tableDef);
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, rimretstatus._tableDef);
            public static readonly IntegerColumn RETENTIONPLANNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.RETENTIONPLANNUM, rimretstatus._tableDef);
            /// <summary>
            /// All lists the nine columns in the same order as initTableDef and the map action.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { FOLDERNUM, CURRENTSTATUS, PREVSTATUS, ENTRYTIME, EVENTTYPENUM, EFFECTIVEDATE, EFFECTIVESTATUS, FLAGS, RETENTIONPLANNUM });
        }

        /// <summary>
        /// Each constant must equal the name string of its ColumnDefinition, since the Columns
        /// fields pass these names together with _tableDef.
        /// </summary>
        public static class ColumnNames
        {
	        public const string FOLDERNUM = "foldernum";
	        public const string CURRENTSTATUS = "currentstatus";
	        public const string PREVSTATUS = "prevstatus";
	        public const string ENTRYTIME = "entrytime";
	        public const string EVENTTYPENUM = "eventtypenum";
	        public const string EFFECTIVEDATE = "effectivedate";
	        public const string EFFECTIVESTATUS = "effectivestatus";
	        public const string FLAGS = "flags";
	        public const string RETENTIONPLANNUM = "retentionplannum";
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// The type name read here equals the table name passed to TableDefinition, so renaming the
        /// class changes what this returns. Two threads reading it first both compute the same
        /// value.
        /// </summary>
        public static string TableName
        {
            get 
            { 
                if (null == _tableName)
                {
                    _tableName = typeof(rimretstatus).Name;
                }
                
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                // The mapping order follows the column definitions and the All list. Keep all
                // three in step when a column is added.
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref _currentstatus, Columns.CURRENTSTATUS);
                objectMapper.MapColumn(ref _prevstatus, Columns.PREVSTATUS);
                objectMapper.MapColumn(ref _entrytime, Columns.ENTRYTIME);
                objectMapper.MapColumn(ref _eventtypenum, Columns.EVENTTYPENUM);
                objectMapper.MapColumn(ref _effectivedate, Columns.EFFECTIVEDATE);
                objectMapper.MapColumn(ref _effectivestatus, Columns.EFFECTIVESTATUS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _retentionplannum, Columns.RETENTIONPLANNUM);
            });
        }

        /// <summary>
        /// Leaves every field at its initializer value: the integers at 0 and both dates at the
        /// shared default.
        /// </summary>
        public rimretstatus()
        {
        }
        
        // Set Maximum Key Field initial value
        public override void SetMaxnumKey(string dataSourceName)
        {	
        }
        
        /// <summary>
        /// SetMaxnumKey above is empty and this returns false, so foldernum is never set from a
        /// counter. A row whose foldernum is left unset carries 0 into the unique column.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
          
        internal static TableDefinition initTableDef()
        {
            // No column here has IsPrimary set. The table relies on the unique index below instead
            // of a primary key.
            ColumnDefinition[] columns = new ColumnDefinition[] {
                    new ColumnDefinition("foldernum", DataType.Integer) { Property = "_foldernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("currentstatus", DataType.Integer) { Property = "_currentstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("prevstatus", DataType.Integer) { Property = "_prevstatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("entrytime", DataType.DateTime) { Property = "_entrytime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("eventtypenum", DataType.Integer) { Property = "_eventtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("effectivedate", DataType.DateTime) { Property = "_effectivedate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("effectivestatus", DataType.Integer) { Property = "_effectivestatus", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("retentionplannum", DataType.Integer) { Property = "_retentionplannum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                };
            // The indexes pick columns by position: columns[0] is foldernum, columns[5] is
            // effectivedate and columns[6] is effectivestatus. Adding a column before them shifts
            // these picks. Each Property string spells the private field it maps, so renaming a
            // field means changing its string too.
            return new TableDefinition(
                "rimretstatus",
                columns,
                new IndexDefinition[] {
                    new IndexDefinition("" + "rimretstatus1", new ColumnDefinition[] { columns[0] }, DbSpace.Large) { IsUnique = true },
                    new IndexDefinition("" + "rimretstatus2", new ColumnDefinition[] { columns[5], columns[6] }, DbSpace.Large),
                },
                DbSpace.Large,
                typeof(rimretstatus),
                "dranerel");
        }
    }
}
