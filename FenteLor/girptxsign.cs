/*
 * Maps rows of the girptxsign table onto a serializable data object with four integer columns and
 * one date column: gireportnum, usernum, signeddate, flags and rptrevnum. A schema built once by
 * initTableDef is shared through a static field. The nested Columns class reads that field to
 * create typed columns, an IntegerColumn for each integer and a DateTimeColumn for signeddate.
 * InitializeColumns maps each of those columns to its private field. The schema carries two
 * indexes, one of them composite, and both take columns by position in the colDefs array.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

//T_GIRPTXSIGN
namespace FenteLor
{
    /// <summary class="DataObject" table="GIRPTXSIGN">
    /// Contains the information for report signatures and addenda
    /// </summary>
    [Serializable]
    public sealed class girptxsign : DataObject 
    {
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// Surrogate key to identify a report in ONBASESQL.
        private long _gireportnum ;
        public long gireportnum
        {
            get
            {
                return _gireportnum;
            }
            set
            {
                // The setter hands the base helper the field, the value and its column name rather
                // than writing the field itself.
                setFieldIfDifferent(ref _gireportnum, value, "gireportnum");
            }
        }

        /// user number of signing clinician
        private long _usernum ;
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, "usernum");
            }
        }

        /// <summary>
        /// New objects start with the shared default date from Common.Default rather than
        /// default(DateTime), so an unset signeddate holds that value when saved.
        /// </summary>
        private DateTime _signeddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        public DateTime signeddate
        {
            get
            {
                return _signeddate;
            }
            set
            {
                // Goes through the same helper as the integer setters; DateTime is compared as a
                // value type.
                setFieldIfDifferent(ref _signeddate, value, "signeddate");
            }
        }

        private long _flags ;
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

        private long _rptrevnum ;
        public long rptrevnum
        {
            get
            {
                return _rptrevnum;
            }
            set
            {
                setFieldIfDifferent(ref _rptrevnum, value, "rptrevnum");
            }
        }
        public static class Columns
        {
            public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>("gireportnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly DateTimeColumn SIGNEDDATE = DatabaseColumn.Create<DateTimeColumn>("signeddate", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn RPTREVNUM = DatabaseColumn.Create<IntegerColumn>("rptrevnum", _tableDef);
            /// <summary>
            /// Column order here matches the definitions and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            { 
                GIREPORTNUM,USERNUM,SIGNEDDATE,FLAGS,RPTREVNUM});
        }

        public static class ColumnNames
        {
            public const string GIREPORTNUM = "gireportnum";
            public const string USERNUM = "usernum";
            public const string SIGNEDDATE = "signeddate";
            public const string FLAGS = "flags";
            public const string RPTREVNUM = "rptrevnum";
        }
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // typeof(girptxsign).Name yields "girptxsign", the same text as the table name
                    // in initTableDef.
                    _tableName = typeof(girptxsign).Name;
                }
                return _tableName;
            }  
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper works on refs to the private fields, so assignments from it do not pass
            // through the setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                // signeddate is bound to the DateTimeColumn; each field must be paired with a
                // column of the matching kind.
                objectMapper.MapColumn(ref _signeddate, Columns.SIGNEDDATE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _rptrevnum, Columns.RPTREVNUM);
            });
        }

        /// <summary>
        /// Left empty; all column definitions use MaxNumKey = 0 with no primary or identity column.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            var colDefs = new ColumnDefinition[5] {
                new ColumnDefinition("gireportnum", DataType.Integer) { Property = "_gireportnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("signeddate", DataType.DateTime) { Property = "_signeddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition("rptrevnum", DataType.Integer) { Property = "_rptrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
            };
            // girptxsign1 covers gireportnum (colDefs[0]), and girptxsign2 covers gireportnum then
            // rptrevnum (colDefs[0], colDefs[4]); inserting a column before rptrevnum would shift
            // index 4 onto a different column.
            var indexDefs = new IndexDefinition[2] {
                new IndexDefinition("girptxsign1", new ColumnDefinition[] { colDefs[0] } , DbSpace.HSX), 
                new IndexDefinition("girptxsign2", new ColumnDefinition[] { colDefs[0], colDefs[4] } , DbSpace.HSX)
            };


            // Both indexes and the table go into DbSpace.HSX.
            return new TableDefinition("girptxsign", colDefs, indexDefs, DbSpace.HSX, typeof(girptxsign), "dranerel");
        }
    } // class girptxsign
} // namespace FenteLor
