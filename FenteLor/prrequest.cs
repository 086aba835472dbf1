/*
 * Maps rows of the prrequest table, whose fourteen columns hold a request number, item,
 * repository, user and delivery-method numbers, two dates, further integers and text fields.
 * Unlike prosarsetting, proxysignatures and prrepxdelivmethod, requestnum is a primary key here.
 * SetMaxnumKey fills that key from a legacy key counter while it is still 0. The static definition
 * from initTableDef also declares three indexes, and the nested Columns set is built from it.
 * InitializeColumns binds every private field to its column by reference.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class prrequest : DataObject
    {
        /// <summary>
        /// This starts at 0, which SetMaxnumKey treats as not yet assigned. A nonzero value set
        /// earlier is kept.
        /// </summary>
        private long _requestnum;
        private long _itemnum;
        private long _repositorynum;
        private long _recordtype;
        /// <summary>
        /// pending appears in two indexes: after itemnum in prrequest1 and after requestingusernum
        /// in prrequest3.
        /// </summary>
        private long _pending;
        /// <summary>
        /// Both dates start at the shared default date-time value, so an unset date is never left
        /// at whatever a plain DateTime field would hold.
        /// </summary>
        private DateTime _requestdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _daterequired = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _requestingusernum;
        private string _reasonforrequest = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// urgent, like pending and recordtype, is a plain integer, and nothing in this class
        /// limits its range.
        /// </summary>
        private long _urgent;
        private long _delivmethodnum;
        private string _delivinstructions = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// This starts at the shared default string, and its column limits it to 30 characters,
        /// narrower than the other text columns.
        /// </summary>
        private string _pruniqueid = Common.Default.ONBASE_DEFAULT_STRING;
        private long _numberofdays;

        /// <summary>
        /// This is set once by the static initializer. Columns below reads it, and reaching
        /// prrequest._tableDef from Columns runs this initializer first, so it is ready before any
        /// column is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName = null;

        /// <summary>
        /// This returns the one static definition, so every instance reports the same table.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        public long requestnum
        {
            get { return _requestnum; }
            set { setFieldIfDifferent(ref _requestnum, value, "requestnum"); }
        }
        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }
        public long repositorynum
        {
            get { return _repositorynum; }
            set { setFieldIfDifferent(ref _repositorynum, value, "repositorynum"); }
        }
        public long recordtype
        {
            get { return _recordtype; }
            set { setFieldIfDifferent(ref _recordtype, value, "recordtype"); }
        }
        public long pending
        {
            get { return _pending; }
            set { setFieldIfDifferent(ref _pending, value, "pending"); }
        }
        public DateTime requestdate
        {
            get { return _requestdate; }
            set { setFieldIfDifferent(ref _requestdate, value, "requestdate"); }
        }
        public DateTime daterequired
        {
            get { return _daterequired; }
            set { setFieldIfDifferent(ref _daterequired, value, "daterequired"); }
        }
        public long requestingusernum
        {
            get { return _requestingusernum; }
            set { setFieldIfDifferent(ref _requestingusernum, value, "requestingusernum"); }
        }
        public string reasonforrequest
        {
            get { return _reasonforrequest; }
            set { setFieldIfDifferent(ref _reasonforrequest, value, "reasonforrequest"); }
        }
        public long urgent
        {
            get { return _urgent; }
            set { setFieldIfDifferent(ref _urgent, value, "urgent"); }
        }
        public long delivmethodnum
        {
            get { return _delivmethodnum; }
            set { setFieldIfDifferent(ref _delivmethodnum, value, "delivmethodnum"); }
        }
        public string delivinstructions
        {
            get { return _delivinstructions; }
            set { setFieldIfDifferent(ref _delivinstructions, value, "delivinstructions"); }
        }
        public string pruniqueid
        {
            get { return _pruniqueid; }
            set { setFieldIfDifferent(ref _pruniqueid, value, "pruniqueid"); }
        }
        public long numberofdays
        {
            get { return _numberofdays; }
            set { setFieldIfDifferent(ref _numberofdays, value, "numberofdays"); }
        }
		/// <summary>
		/// This caches typeof(prrequest).Name on first read. It equals the table name given to
		/// TableDefinition only while the class keeps that name.
		/// </summary>
		public static string TableName
		{
            get
			{
				if (_tableName == null)
				{
				    _tableName = typeof(prrequest).Name;
				}
				return _tableName;
			}
		}
		
		/// <summary>
		/// There are fourteen MapColumn calls, one per field, in colDefs order. Adding a column
		/// means adding a field, a property, a ColumnDefinition, a Columns entry, a ColumnNames
		/// constant and a line here.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._requestnum, Columns.REQUESTNUM);
                objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref this._repositorynum, Columns.REPOSITORYNUM);
                objectMapper.MapColumn(ref this._recordtype, Columns.RECORDTYPE);
                objectMapper.MapColumn(ref this._pending, Columns.PENDING);
                objectMapper.MapColumn(ref this._requestdate, Columns.REQUESTDATE);
                objectMapper.MapColumn(ref this._daterequired, Columns.DATEREQUIRED);
                objectMapper.MapColumn(ref this._requestingusernum, Columns.REQUESTINGUSERNUM);
                objectMapper.MapColumn(ref this._reasonforrequest, Columns.REASONFORREQUEST);
                objectMapper.MapColumn(ref this._urgent, Columns.URGENT);
                objectMapper.MapColumn(ref this._delivmethodnum, Columns.DELIVMETHODNUM);
                objectMapper.MapColumn(ref this._delivinstructions, Columns.DELIVINSTRUCTIONS);
                objectMapper.MapColumn(ref this._pruniqueid, Columns.PRUNIQUEID);
                objectMapper.MapColumn(ref this._numberofdays, Columns.NUMBEROFDAYS);
            });
        }
		/// <summary>
		/// The key is filled only when requestnum is 0. For example, a new request left at 0 takes
		/// whatever GenerateLegacyKey returns for that data source, while a request already holding
		/// 42 keeps 42 and no key is generated.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (this.requestnum == 0)
			{
				// The value comes from the PRRequestNum legacy counter for the given data source,
				// so each data source draws its own key.
				// This goes through the property setter, so the change is recorded like any other
				// field update.
				this.requestnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PRRequestNum);
			}
		}
		public override bool UseNonStandardKeyGeneration { get { return false; } }
				
		internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of ColumnDefinition entries filled below, which
            // is fourteen here.
            var colDefs = new ColumnDefinition[14];
            // This is the only primary column in the file and the only one with a nonzero
            // MaxNumKey, and SetMaxnumKey is what gives it a value.
            colDefs[0] = new ColumnDefinition("requestnum", DataType.INTEGER)
            {
                 Property = ("_requestnum"),
                 IsPrimary = (true),
                 IsIdentity = (false),
                 MaxNumKey = (long)158 };
            colDefs[1] = new ColumnDefinition("itemnum", DataType.INTEGER)
            {
                 Property = ("_itemnum"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            colDefs[2] = new ColumnDefinition("repositorynum", DataType.INTEGER)
            {
                 Property = ("_repositorynum"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            colDefs[3] = new ColumnDefinition("recordtype", DataType.INTEGER)
            {
                 Property = ("_recordtype"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            colDefs[4] = new ColumnDefinition("pending", DataType.INTEGER)
            {
                 Property = ("_pending"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            // The two DATETIME columns line up with the DateTime fields and with the
            // DateTimeColumn entries in Columns.
            colDefs[5] = new ColumnDefinition("requestdate", DataType.DATETIME)
            {
                 Property = ("_requestdate"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            colDefs[6] = new ColumnDefinition("daterequired", DataType.DATETIME)
            {
                 Property = ("_daterequired"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            colDefs[7] = new ColumnDefinition("requestingusernum", DataType.INTEGER)
            {
                 Property = ("_requestingusernum"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            // CHAR 255 bounds reasonforrequest, as it does delivinstructions; the fields
            // themselves have no length check in this class.
            colDefs[8] = new ColumnDefinition("reasonforrequest", DataType.CHAR, 255)
            {
                 Property = ("_reasonforrequest"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            colDefs[9] = new ColumnDefinition("urgent", DataType.INTEGER)
            {
                 Property = ("_urgent"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            colDefs[10] = new ColumnDefinition("delivmethodnum", DataType.INTEGER)
            {
                 Property = ("_delivmethodnum"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            colDefs[11] = new ColumnDefinition("delivinstructions", DataType.CHAR, 255)
            {
                 Property = ("_delivinstructions"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            colDefs[12] = new ColumnDefinition("pruniqueid", DataType.CHAR, 30)
            {
                 Property = ("_pruniqueid"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            colDefs[13] = new ColumnDefinition("numberofdays", DataType.INTEGER)
            {
                 Property = ("_numberofdays"),
                 IsPrimary = (false),
                 IsIdentity = (false),
                 MaxNumKey = (long)0 };
            // Each index is built from colDefs entries by position: prrequest1 covers itemnum,
            // pending and requestnum, prrequest2 covers repositorynum and recordtype, and
            // prrequest3 covers requestingusernum and pending. Reordering colDefs would change
            // these indexes silently.
            var idxDef = new IndexDefinition[3];
            idxDef[0] = new IndexDefinition("prrequest1", new[] { colDefs[1], colDefs[4], colDefs[0], }, DbSpace.DbSpace1);
            idxDef[1] = new IndexDefinition("prrequest2", new[] { colDefs[2], colDefs[3], }, DbSpace.DbSpace1);
            idxDef[2] = new IndexDefinition("prrequest3", new[] { colDefs[7], colDefs[4], }, DbSpace.DbSpace1);
            // The table and its indexes are placed in DbSpace1, while the other three tables shown
            // here use DbSpace8.
            return new TableDefinition("prrequest", colDefs, idxDef, DbSpace.DbSpace1, typeof(prrequest), "dranerel");
        }


        /// <summary>
        /// Each column is built from _tableDef by name, so every string must match a colDefs name.
        /// All repeats all fourteen columns in definition order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn REQUESTNUM = DatabaseColumn.Create<IntegerColumn>("requestnum", prrequest._tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", prrequest._tableDef);
            public static readonly IntegerColumn REPOSITORYNUM = DatabaseColumn.Create<IntegerColumn>("repositorynum", prrequest._tableDef);
            public static readonly IntegerColumn RECORDTYPE = DatabaseColumn.Create<IntegerColumn>("recordtype", prrequest._tableDef);
            public static readonly IntegerColumn PENDING = DatabaseColumn.Create<IntegerColumn>("pending", prrequest._tableDef);
            public static readonly DateTimeColumn REQUESTDATE = DatabaseColumn.Create<DateTimeColumn>("requestdate", prrequest._tableDef);
            public static readonly DateTimeColumn DATEREQUIRED = DatabaseColumn.Create<DateTimeColumn>("daterequired", prrequest._tableDef);
            public static readonly IntegerColumn REQUESTINGUSERNUM = DatabaseColumn.Create<IntegerColumn>("requestingusernum", prrequest._tableDef);
            public static readonly CharColumn REASONFORREQUEST = DatabaseColumn.Create<CharColumn>("reasonforrequest", prrequest._tableDef);
            public static readonly IntegerColumn URGENT = DatabaseColumn.Create<IntegerColumn>("urgent", prrequest._tableDef);
            public static readonly IntegerColumn DELIVMETHODNUM = DatabaseColumn.Create<IntegerColumn>("delivmethodnum", prrequest._tableDef);
            public static readonly CharColumn DELIVINSTRUCTIONS = DatabaseColumn.Create<CharColumn>("delivinstructions", prrequest._tableDef);
            public static readonly CharColumn PRUNIQUEID = DatabaseColumn.Create<CharColumn>("pruniqueid", prrequest._tableDef);
            public static readonly IntegerColumn NUMBEROFDAYS = DatabaseColumn.Create<IntegerColumn>("numberofdays", prrequest._tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(REQUESTNUM, ITEMNUM, REPOSITORYNUM, RECORDTYPE, PENDING, REQUESTDATE, DATEREQUIRED, REQUESTINGUSERNUM, REASONFORREQUEST, URGENT, DELIVMETHODNUM, DELIVINSTRUCTIONS, PRUNIQUEID, NUMBEROFDAYS);
        }

        /// <summary>
        /// These are compile-time copies of the fourteen column names and must be kept in step with
        /// the definitions above.
        /// </summary>
        public static class ColumnNames
        {
            public const string REQUESTNUM = "requestnum";
            public const string ITEMNUM = "itemnum";
            public const string REPOSITORYNUM = "repositorynum";
            public const string RECORDTYPE = "recordtype";
            public const string PENDING = "pending";
            public const string REQUESTDATE = "requestdate";
            public const string DATEREQUIRED = "daterequired";
            public const string REQUESTINGUSERNUM = "requestingusernum";
            public const string REASONFORREQUEST = "reasonforrequest";
            public const string URGENT = "urgent";
            public const string DELIVMETHODNUM = "delivmethodnum";
            public const string DELIVINSTRUCTIONS = "delivinstructions";
            public const string PRUNIQUEID = "pruniqueid";
            public const string NUMBEROFDAYS = "numberofdays";
        }
    }
}
