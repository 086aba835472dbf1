/*
 * Maps one row of the xfersenddetails table onto a serializable data object, with each backing
 * field behind a property that forwards changes through setFieldIfDifferent. initTableDef builds
 * the static definition used by the Columns descriptors, and InitializeColumns binds those
 * descriptors to the fields for a mapper. No column is marked primary and SetMaxnumKey generates
 * nothing, so the caller supplies both xfersendnum and seqnum. The pair of those two values is
 * kept unique by an index.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    using FenteLor.Common;

    
    [Serializable()]
    public sealed class xfersenddetails : DataObject {

        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        #region public variables

        /// <summary>
        /// Forms the unique pair in index xfersenddetails1 together with seqnum. Several rows may
        /// share one xfersendnum as long as their seqnum values differ, for example seqnum 1 and 2
        /// under the same xfersendnum.
        /// </summary>
        private long _xfersendnum;

        public long xfersendnum
        {
            get => _xfersendnum;
            set => base.setFieldIfDifferent<long>(ref _xfersendnum, value, nameof(xfersendnum));
        }

        private long _seqnum;
        
        public long seqnum
        {
            get => _seqnum;
            set => base.setFieldIfDifferent<long>(ref _seqnum, value, nameof(seqnum));
        }

        private long _detailtype;
        
        public long detailtype
        {
            get => _detailtype;
            set => base.setFieldIfDifferent<long>(ref _detailtype, value, nameof(detailtype));
        }

        /// <summary>
        /// Starts at the shared default string instead of null; its column is defined with length
        /// 255.
        /// </summary>
        private string _detaildescription = Default.ONBASE_DEFAULT_STRING;

        public string detaildescription
        {
            get => _detaildescription;
            set => base.setFieldIfDifferent<string>(ref _detaildescription, value, nameof(detaildescription));
        }

        /// <summary>
        /// Starts at the shared default date from Default rather than the DateTime default.
        /// </summary>
        private DateTime _datemodified = Default.ONBASE_DEFAULT_DATETIME;

        public DateTime datemodified
        {
            get => _datemodified;
            set => base.setFieldIfDifferent<DateTime>(ref _datemodified, value, nameof(datemodified));
        }

        #endregion public variables

        #region Columns

        /// <summary>
        /// Descriptors are created by name against _tableDef; the names must match those in
        /// initTableDef, ColumnNames and InitializeColumns.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn XFERSENDNUM = DatabaseColumn.Create<IntegerColumn>("xfersendnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn DETAILTYPE = DatabaseColumn.Create<IntegerColumn>("detailtype", _tableDef);
            public static readonly CharColumn DETAILDESCRIPTION = DatabaseColumn.Create<CharColumn>("detaildescription", _tableDef);
            public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>("datemodified", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                XFERSENDNUM,
                SEQNUM,
                DETAILTYPE,
                DETAILDESCRIPTION,
                DATEMODIFIED
            });
        }

        public static class ColumnNames {
            public const string XFERSENDNUM = "xfersendnum";
            public const string SEQNUM = "seqnum";
            public const string DETAILTYPE = "detailtype";
            public const string DETAILDESCRIPTION = "detaildescription";
            public const string DATEMODIFIED = "datemodified";
        }

        #endregion Columns

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        /// <summary>
        /// The table name that is used in the database for this table
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null)
                {
                    // Yields "xfersenddetails", the same string passed to the TableDefinition
                    // below.
                    _tableName = typeof(xfersenddetails).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are passed by reference, so loading a row writes the fields directly and does
            // not go through the property setters.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref this._xfersendnum, Columns.XFERSENDNUM);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref this._detailtype, Columns.DETAILTYPE);
                objectMapper.MapColumn(ref this._detaildescription, Columns.DETAILDESCRIPTION);
                objectMapper.MapColumn(ref this._datemodified, Columns.DATEMODIFIED);
            });
        }

        /// <summary>
        /// Left empty, so no key is generated here: xfersendnum and seqnum stay as the caller set
        /// them, or zero if never set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Control for non standard way key generation. 
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef() {
            // Order matters because the index below selects columns[0] and columns[1] by position;
            // no column is primary, and every MaxNumKey is zero.
            ColumnDefinition[] columns = {
                    new ColumnDefinition("xfersendnum", DataType.Integer)
                {
                    Property = "_xfersendnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                    new ColumnDefinition("seqnum", DataType.Integer)
                {
                    Property = "_seqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                    new ColumnDefinition("detailtype", DataType.Integer)
                {
                    Property = "_detailtype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                    new ColumnDefinition("detaildescription", DataType.Char, 255L)
                {
                    Property = "_detaildescription",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                    new ColumnDefinition("datemodified", DataType.DateTime)
                {
                    Property = "_datemodified",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                }
            };
            IndexDefinition[] indexes = {
                    new IndexDefinition("xfersenddetails1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.DEFAULT)
                {
                    // Unique on xfersendnum then seqnum, so the database rejects a duplicate pair,
                    // and lookups by xfersendnum alone can use the index's leading column.
                    IsUnique = true,
                }
            };
            // Creates the table in the default space under the "dranerel" owner/schema argument.
            return new TableDefinition("xfersenddetails", columns, indexes, DbSpace.DEFAULT, typeof(xfersenddetails), "dranerel");
        }
    }
}
