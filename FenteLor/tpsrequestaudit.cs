/*
 * Maps one row of the tpsrequestaudit table onto a serializable DataObject with thirteen fields:
 * request, script and processing numbers, a status, lock state and lock value, creation and
 * modification stamps with their users, and two integer markers. initTableDef builds one static
 * TableDefinition, shared by every instance. GetTableDefinition hands it to the base class, and
 * the nested Columns class builds its typed column handles from it. InitializeColumns registers a
 * delegate that binds each backing field by reference to its column, while the property setters
 * send writes through setFieldIfDifferent. No column is primary or key-generated, so SetMaxnumKey
 * does nothing and tpsrequestnum keeps whatever the caller sets.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class tpsrequestaudit : DataObject
    {
        #region Fields
        /// <summary>
        /// Value of the tpsrequestnum column; it leads the only index, tpsrequestaudit1, so queries
        /// that filter on it can use that index.
        /// </summary>
        private long _tpsrequestnum;
		/// <summary>
		/// String and date fields start at the shared Common.Default values rather than null or the
		/// DateTime default, so a new instance carries those values until one is set or mapped in.
		/// </summary>
		private string _tpsuse = Common.Default.ONBASE_DEFAULT_STRING;
		private long _tpsscriptnum;
		private long _status;
		private long _processingtpsregnum;
		private long _lockstate;
		private string _lockvalue = Common.Default.ONBASE_DEFAULT_STRING;
		private System.DateTime _datecreated = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _createduser;
		/// <summary>
		/// Second column of tpsrequestaudit1, so within one tpsrequestnum the index orders the
		/// audit rows by this value.
		/// </summary>
		private System.DateTime _datemodified = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _lastmodifieduser;
		private long _donotpurge;
		private long _tpsdeleted;
        #endregion // Fields

        #region Table

		/// <summary>
		/// Built once during type initialization and shared by all instances. The Columns class
		/// reads this field, and reading it from there first forces this type's static initializer
		/// to run, so the definition exists before any column handle is created.
		/// </summary>
		[field: NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the shared definition instead of building a new one, so every instance reports
        /// the same column and index layout.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Every setter in this class passes the backing field by reference, the new value and the
        /// property name to setFieldIfDifferent instead of assigning directly, so whatever the base
        /// class does with a write happens for each property.
        /// </summary>
        public long tpsrequestnum
        {
            get { return _tpsrequestnum; }
            set { setFieldIfDifferent(ref _tpsrequestnum, value, nameof(tpsrequestnum)); }
        }

		public string tpsuse
		{
			get { return _tpsuse; }
			set { setFieldIfDifferent(ref _tpsuse, value, nameof(tpsuse)); }
		}

		public long tpsscriptnum
		{
			get { return _tpsscriptnum; }
			set { setFieldIfDifferent(ref _tpsscriptnum, value, nameof(tpsscriptnum)); }
		}

		public long status
		{
			get { return _status; }
			set { setFieldIfDifferent(ref _status, value, nameof(status)); }
		}

		public long processingtpsregnum
		{
			get { return _processingtpsregnum; }
			set { setFieldIfDifferent(ref _processingtpsregnum, value, nameof(processingtpsregnum)); }
		}

		public long lockstate
		{
			get { return _lockstate; }
			set { setFieldIfDifferent(ref _lockstate, value, nameof(lockstate)); }
		}

		public string lockvalue
		{
			get { return _lockvalue; }
			set { setFieldIfDifferent(ref _lockvalue, value, nameof(lockvalue)); }
		}

		public System.DateTime datecreated
		{
			get { return _datecreated; }
			set { setFieldIfDifferent(ref _datecreated, value, nameof(datecreated)); }
		}

		public long createduser
		{
			get { return _createduser; }
			set { setFieldIfDifferent(ref _createduser, value, nameof(createduser)); }
		}

		public System.DateTime datemodified
		{
			get { return _datemodified; }
			set { setFieldIfDifferent(ref _datemodified, value, nameof(datemodified)); }
		}

		public long lastmodifieduser
		{
			get { return _lastmodifieduser; }
			set { setFieldIfDifferent(ref _lastmodifieduser, value, nameof(lastmodifieduser)); }
		}

		public long donotpurge
		{
			get { return _donotpurge; }
			set { setFieldIfDifferent(ref _donotpurge, value, nameof(donotpurge)); }
		}

		public long tpsdeleted
		{
			get { return _tpsdeleted; }
			set { setFieldIfDifferent(ref _tpsdeleted, value, nameof(tpsdeleted)); }
		}

		#endregion

		/// <summary>
		/// Typed column handles looked up by name in _tableDef. Each name must match a
		/// ColumnDefinition in initTableDef, and each handle type matches the field it is bound to
		/// in InitializeColumns: IntegerColumn for long, CharColumn for string, DateTimeColumn for
		/// DateTime.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn TPSREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("tpsrequestnum", _tableDef);
			public static readonly CharColumn TPSUSE = DatabaseColumn.Create<CharColumn>("tpsuse", _tableDef);
			public static readonly IntegerColumn TPSSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>("tpsscriptnum", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			public static readonly IntegerColumn PROCESSINGTPSREGNUM = DatabaseColumn.Create<IntegerColumn>("processingtpsregnum", _tableDef);
			public static readonly IntegerColumn LOCKSTATE = DatabaseColumn.Create<IntegerColumn>("lockstate", _tableDef);
			public static readonly CharColumn LOCKVALUE = DatabaseColumn.Create<CharColumn>("lockvalue", _tableDef);
			public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);
			public static readonly IntegerColumn CREATEDUSER = DatabaseColumn.Create<IntegerColumn>("createduser", _tableDef);
			public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>("datemodified", _tableDef);
			public static readonly IntegerColumn LASTMODIFIEDUSER = DatabaseColumn.Create<IntegerColumn>("lastmodifieduser", _tableDef);
			public static readonly IntegerColumn DONOTPURGE = DatabaseColumn.Create<IntegerColumn>("donotpurge", _tableDef);
			public static readonly IntegerColumn TPSDELETED = DatabaseColumn.Create<IntegerColumn>("tpsdeleted", _tableDef);
			/// <summary>
			/// All holds the thirteen handles in the same order as the columns in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { TPSREQUESTNUM, TPSUSE, TPSSCRIPTNUM, STATUS, PROCESSINGTPSREGNUM, LOCKSTATE, LOCKVALUE, DATECREATED, CREATEDUSER, DATEMODIFIED, LASTMODIFIEDUSER, DONOTPURGE, TPSDELETED });
		}

		/// <summary>
		/// The same column names as compile-time constants, for code that needs a const string.
		/// They are kept apart from Columns and initTableDef, so a renamed column has to be changed
		/// in all three places.
		/// </summary>
		public static class ColumnNames
		{
			public const string TPSREQUESTNUM = "tpsrequestnum";
			public const string TPSUSE = "tpsuse";
			public const string TPSSCRIPTNUM = "tpsscriptnum";
			public const string STATUS = "status";
			public const string PROCESSINGTPSREGNUM = "processingtpsregnum";
			public const string LOCKSTATE = "lockstate";
			public const string LOCKVALUE = "lockvalue";
			public const string DATECREATED = "datecreated";
			public const string CREATEDUSER = "createduser";
			public const string DATEMODIFIED = "datemodified";
			public const string LASTMODIFIEDUSER = "lastmodifieduser";
			public const string DONOTPURGE = "donotpurge";
			public const string TPSDELETED = "tpsdeleted";
		}

		/// <summary>
		/// Cache for TableName, filled on first read.
		/// </summary>
		private static string _tableName;

        public static string TableName
        {
            get 
            { 
                // Lazy fill without a lock: two threads reading at once may both assign, but each
                // writes the same type name, which equals the table name passed to TableDefinition
                // below.
                if (_tableName == null)
                {
                    _tableName = typeof(tpsrequestaudit).Name;
                }
                return _tableName; 
            }
        }

        /// <summary>
        /// Registers the mapping delegate rather than running it; the builder later calls it with a
        /// mapper. Each MapColumn call binds one backing field by reference, so the mapper reads
        /// and writes the fields directly and bypasses the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _tpsrequestnum, Columns.TPSREQUESTNUM);
                objectMapper.MapColumn(ref _tpsuse, Columns.TPSUSE);
                objectMapper.MapColumn(ref _tpsscriptnum, Columns.TPSSCRIPTNUM);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _processingtpsregnum, Columns.PROCESSINGTPSREGNUM);
                objectMapper.MapColumn(ref _lockstate, Columns.LOCKSTATE);
                objectMapper.MapColumn(ref _lockvalue, Columns.LOCKVALUE);
                objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
                objectMapper.MapColumn(ref _createduser, Columns.CREATEDUSER);
                objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
                objectMapper.MapColumn(ref _lastmodifieduser, Columns.LASTMODIFIEDUSER);
                objectMapper.MapColumn(ref _donotpurge, Columns.DONOTPURGE);
                objectMapper.MapColumn(ref _tpsdeleted, Columns.TPSDELETED);
            });
        }

        /// <summary>
        /// Left empty: no column has a MaxNumKey, so no key is generated and tpsrequestnum stays as
        /// the caller set it, including 0 if it was never set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false, so the base class does not select non-standard key generation for this
        /// type.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Describes the table one column at a time. Each ColumnDefinition takes the database name,
        /// the type and, for character columns, a length, and Property names the backing field.
        /// Every column here is non-primary and non-identity and has MaxNumKey 0.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition column0 = new ColumnDefinition("tpsrequestnum", DataType.Integer);
            column0.Property = "_tpsrequestnum";
            column0.IsPrimary = false;
            column0.IsIdentity = false;
            column0.MaxNumKey = 0;
            // tpsuse and, further down, lockvalue are Char columns of length 255, so string values
            // longer than that do not fit the declared column.
            ColumnDefinition column1 = new ColumnDefinition("tpsuse", DataType.Char, 255);
            column1.Property = "_tpsuse";
            column1.IsPrimary = false;
            column1.IsIdentity = false;
            column1.MaxNumKey = 0;
            ColumnDefinition column2 = new ColumnDefinition("tpsscriptnum", DataType.Integer);
            column2.Property = "_tpsscriptnum";
            column2.IsPrimary = false;
            column2.IsIdentity = false;
            column2.MaxNumKey = 0;
            ColumnDefinition column3 = new ColumnDefinition("status", DataType.Integer);
            column3.Property = "_status";
            column3.IsPrimary = false;
            column3.IsIdentity = false;
            column3.MaxNumKey = 0;
            ColumnDefinition column4 = new ColumnDefinition("processingtpsregnum", DataType.Integer);
            column4.Property = "_processingtpsregnum";
            column4.IsPrimary = false;
            column4.IsIdentity = false;
            column4.MaxNumKey = 0;
            ColumnDefinition column5 = new ColumnDefinition("lockstate", DataType.Integer);
            column5.Property = "_lockstate";
            column5.IsPrimary = false;
            column5.IsIdentity = false;
            column5.MaxNumKey = 0;
            ColumnDefinition column6 = new ColumnDefinition("lockvalue", DataType.Char, 255);
            column6.Property = "_lockvalue";
            column6.IsPrimary = false;
            column6.IsIdentity = false;
            column6.MaxNumKey = 0;
            ColumnDefinition column7 = new ColumnDefinition("datecreated", DataType.DateTime);
            column7.Property = "_datecreated";
            column7.IsPrimary = false;
            column7.IsIdentity = false;
            column7.MaxNumKey = 0;
            ColumnDefinition column8 = new ColumnDefinition("createduser", DataType.Integer);
            column8.Property = "_createduser";
            column8.IsPrimary = false;
            column8.IsIdentity = false;
            column8.MaxNumKey = 0;
            ColumnDefinition column9 = new ColumnDefinition("datemodified", DataType.DateTime);
            column9.Property = "_datemodified";
            column9.IsPrimary = false;
            column9.IsIdentity = false;
            column9.MaxNumKey = 0;
            ColumnDefinition column10 = new ColumnDefinition("lastmodifieduser", DataType.Integer);
            column10.Property = "_lastmodifieduser";
            column10.IsPrimary = false;
            column10.IsIdentity = false;
            column10.MaxNumKey = 0;
            ColumnDefinition column11 = new ColumnDefinition("donotpurge", DataType.Integer);
            column11.Property = "_donotpurge";
            column11.IsPrimary = false;
            column11.IsIdentity = false;
            column11.MaxNumKey = 0;
            ColumnDefinition column12 = new ColumnDefinition("tpsdeleted", DataType.Integer);
            column12.Property = "_tpsdeleted";
            column12.IsPrimary = false;
            column12.IsIdentity = false;
            column12.MaxNumKey = 0;
            
            // One non-unique index on tpsrequestnum, then datemodified. For example, three audit
            // rows for request 40 sit together in this index, sorted by modification date, and
            // duplicate pairs are allowed.
            IndexDefinition[] indexes = new IndexDefinition[]{
                new IndexDefinition("tpsrequestaudit1", new ColumnDefinition[]{ column0, column9 }, DbSpace.Product)
            };
            
            // Lists the columns in the same order as Columns.All and passes
            // typeof(tpsrequestaudit) to tie the definition to this class.
            return new TableDefinition("tpsrequestaudit", new ColumnDefinition[]{
                    column0, column1, column2, column3, column4, column5, column6, column7, 
                    column8, column9, column10, column11, column12 
                }, indexes, DbSpace.Product, typeof(tpsrequestaudit), "dranerel");
        }
    }
}
