/*
 * Maps one row of the cblog table to a serializable DataObject. Each private field backs a public
 * property whose setter passes the field, the new value and a ColumnNames constant to
 * setFieldIfDifferent. InitializeColumns registers a delegate that binds the same fields by
 * reference to the Columns descriptors. The static TableDefinition built once by initTableDef is
 * shared by every instance through GetTableDefinition, and each Columns entry is created against
 * it. SetMaxnumKey fills the primary key from KeyGenerator only while it is still 0 and leaves an
 * already set key untouched.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable()]
	public sealed class cblog : DataObject
	{
		/// <summary>
		/// Primary key of the row; a new object leaves it at the long default of 0, which
		/// SetMaxnumKey treats as not yet assigned.
		/// </summary>
		private long _cblognum;
		private long _usernum;
		private long _registernum;
		/// <summary>
		/// Starts at the shared default date-time constant and stays there until the property is
		/// set or the mapper fills the field.
		/// </summary>
		private System.DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// String fields start at the shared default string constant instead of being left
		/// unassigned, so a fresh object returns that constant from messagetext.
		/// </summary>
		private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;
		private long _actionnum;
		private long _subactionnum;
		private long _severityflag;
		private long _workspacenum;
		private long _threadid;
		private long _itemnum;
		private long _objectid;
		private long _extrainfo1;
		private long _tracelvl;
		private long _meetnum;

		/// <summary>
		/// Cache for TableName; filled on the first read and never reset.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Returns the static definition built once by initTableDef, so every cblog instance hands
		/// the framework the same TableDefinition object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		/// <summary>Retrieves a value denoting a cblog's cblognum.</summary>
		public long cblognum
		{
			get
			{
				return this._cblognum;
			}
			set
			{
				// Every setter in this class has the same shape: the backing field is passed by
				// reference with the new value and the matching ColumnNames constant, so the
				// DataObject helper can write the field and identify its column.
				setFieldIfDifferent<long>(ref this._cblognum, value, ColumnNames.CBLOGNUM);
			}
		}
		/// <summary>Retrieves a value denoting a cblog's usernum.</summary>
		public long usernum
		{
			get
			{
				return this._usernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref this._usernum, value, ColumnNames.USERNUM);
			}
		}
		/// <summary>Retrieves a value denoting a cblog's registernum.</summary>
		public long registernum
		{
			get
			{
				return this._registernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref this._registernum, value, ColumnNames.REGISTERNUM);
			}
		}
		/// <summary>Retrieves the date and time the cblog was created.</summary>
		public System.DateTime logdate
		{
			get
			{
				return this._logdate;
			}
			set
			{
				setFieldIfDifferent<System.DateTime>(ref this._logdate, value, ColumnNames.LOGDATE);
			}
		}
		/// <summary>Retrieves a value denoting a cblog's messagetext.</summary>
		public string messagetext
		{
			get
			{
				return this._messagetext;
			}
			set
			{
				setFieldIfDifferent<string>(ref this._messagetext, value, ColumnNames.MESSAGETEXT);
			}
		}
		/// <summary>Retrieves a value denoting a cblog's actionnum.</summary>
		public long actionnum
		{
			get
			{
				return this._actionnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref this._actionnum, value, ColumnNames.ACTIONNUM);
			}
		}
		/// <summary>Retrieves a value denoting a cblog's subactionnum.</summary>
		public long subactionnum
		{
			get
			{
				return this._subactionnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref this._subactionnum, value, ColumnNames.SUBACTIONNUM);
			}
		}
		/// <summary>Retrieves a value denoting a cblog's severityflag.</summary>
		public long severityflag
		{
			get
			{
				return this._severityflag;
			}
			set
			{
				setFieldIfDifferent<long>(ref this._severityflag, value, ColumnNames.SEVERITYFLAG);
			}
		}
		/// <summary>Retrieves a value denoting a cblog's workspacenum.</summary>
		public long workspacenum
		{
			get
			{
				return this._workspacenum;
			}
			set
			{
				setFieldIfDifferent<long>(ref this._workspacenum, value, ColumnNames.WORKSPACENUM);
			}
		}
		/// <summary>Retrieves a value denoting a cblog's threadid.</summary>
		public long threadid
		{
			get
			{
				return this._threadid;
			}
			set
			{
				setFieldIfDifferent<long>(ref this._threadid, value, ColumnNames.THREADID);
			}
		}
		/// <summary>Retrieves a value denoting a cblog's itemnum.</summary>
		public long itemnum
		{
			get
			{
				return this._itemnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref this._itemnum, value, ColumnNames.ITEMNUM);
			}
		}
		/// <summary>Retrieves a value denoting a cblog's objectid.</summary>
		public long objectid
		{
			get
			{
				return this._objectid;
			}
			set
			{
				setFieldIfDifferent<long>(ref this._objectid, value, ColumnNames.OBJECTID);
			}
		}
		/// <summary>Retrieves a value denoting a cblog's extrainfo1.</summary>
		public long extrainfo1
		{
			get
			{
				return this._extrainfo1;
			}
			set
			{
				setFieldIfDifferent<long>(ref this._extrainfo1, value, ColumnNames.EXTRAINFO1);
			}
		}
		/// <summary>Retrieves a value denoting a cblog's tracelvl.</summary>
		public long tracelvl
		{
			get
			{
				return this._tracelvl;
			}
			set
			{
				setFieldIfDifferent<long>(ref this._tracelvl, value, ColumnNames.TRACELVL);
			}
		}
		/// <summary>Retrieves a value denoting a cblog's meetnum.</summary>
		public long meetnum
		{
			get
			{
				return this._meetnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref this._meetnum, value, ColumnNames.MEETNUM);
			}
		}
		/// <summary>Retrieves the name of the cblog table.</summary>
		public static string TableName
		{
			get
			{
				// Lazy fill without locking: concurrent first reads may each assign, but every
				// assignment stores the same string, the type name cblog.
				if (_tableName == null)
				{
					_tableName = typeof(cblog).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// Built by initTableDef during static initialization of cblog. Columns reads this field,
		/// and that read runs cblog's static initializer first, so the Columns entries are created
		/// against the built definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		public static class ColumnNames
		{
			/// <summary>
			/// Column-name strings; each equals the name given to the matching ColumnDefinition in
			/// initTableDef and is what the setters pass to setFieldIfDifferent.
			/// </summary>
			public const string CBLOGNUM = "cblognum";
			public const string USERNUM = "usernum";
			public const string REGISTERNUM = "registernum";
			public const string LOGDATE = "logdate";
			public const string MESSAGETEXT = "messagetext";
			public const string ACTIONNUM = "actionnum";
			public const string SUBACTIONNUM = "subactionnum";
			public const string SEVERITYFLAG = "severityflag";
			public const string WORKSPACENUM = "workspacenum";
			public const string THREADID = "threadid";
			public const string ITEMNUM = "itemnum";
			public const string OBJECTID = "objectid";
			public const string EXTRAINFO1 = "extrainfo1";
			public const string TRACELVL = "tracelvl";
			public const string MEETNUM = "meetnum";
		}
		public static class Columns
		{
			/// <summary>
			/// Typed column descriptors, each created from its ColumnNames constant against the
			/// shared _tableDef; the descriptor type follows the DataType in initTableDef: Integer
			/// to IntegerColumn, DateTime to DateTimeColumn, Char to CharColumn.
			/// </summary>
			public static readonly IntegerColumn CBLOGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CBLOGNUM, _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
			public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REGISTERNUM, _tableDef);
			public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LOGDATE, _tableDef);
			public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>(ColumnNames.MESSAGETEXT, _tableDef);
			public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ACTIONNUM, _tableDef);
			public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SUBACTIONNUM, _tableDef);
			public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEVERITYFLAG, _tableDef);
			public static readonly IntegerColumn WORKSPACENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WORKSPACENUM, _tableDef);
			public static readonly IntegerColumn THREADID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.THREADID, _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
			public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBJECTID, _tableDef);
			public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTRAINFO1, _tableDef);
			public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TRACELVL, _tableDef);
			public static readonly IntegerColumn MEETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MEETNUM, _tableDef);
			/// <summary>
			/// All lists the fifteen descriptors in the same order as columnDefs in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CBLOGNUM, USERNUM, REGISTERNUM, LOGDATE, MESSAGETEXT, ACTIONNUM, SUBACTIONNUM, SEVERITYFLAG, WORKSPACENUM, THREADID, ITEMNUM, OBJECTID, EXTRAINFO1, TRACELVL, MEETNUM });
		}
		#region User code regions
		#region DataObject Constructors
		#region Default

		/// <summary>
		/// A new object keeps the field initializers: numeric fields are 0, and logdate and
		/// messagetext hold the shared defaults.
		/// </summary>
		public cblog()
		{
		}
		#endregion
		#endregion

		#region Initialize Columns
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Registers the mapping delegate instead of copying values now. When the framework
			// later calls it with a mapper, each MapColumn receives a field by reference, so
			// values move directly into or out of the fields without going through the property
			// setters.
			builder.SetMapAction
			(
				delegate(IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _cblognum, cblog.Columns.CBLOGNUM);
					objectMapper.MapColumn(ref _usernum, cblog.Columns.USERNUM);
					objectMapper.MapColumn(ref _registernum, cblog.Columns.REGISTERNUM);
					objectMapper.MapColumn(ref _logdate, cblog.Columns.LOGDATE);
					objectMapper.MapColumn(ref _messagetext, cblog.Columns.MESSAGETEXT);
					objectMapper.MapColumn(ref _actionnum, cblog.Columns.ACTIONNUM);
					objectMapper.MapColumn(ref _subactionnum, cblog.Columns.SUBACTIONNUM);
					objectMapper.MapColumn(ref _severityflag, cblog.Columns.SEVERITYFLAG);
					objectMapper.MapColumn(ref _workspacenum, cblog.Columns.WORKSPACENUM);
					objectMapper.MapColumn(ref _threadid, cblog.Columns.THREADID);
					objectMapper.MapColumn(ref _itemnum, cblog.Columns.ITEMNUM);
					objectMapper.MapColumn(ref _objectid, cblog.Columns.OBJECTID);
					objectMapper.MapColumn(ref _extrainfo1, cblog.Columns.EXTRAINFO1);
					objectMapper.MapColumn(ref _tracelvl, cblog.Columns.TRACELVL);
					objectMapper.MapColumn(ref _meetnum, cblog.Columns.MEETNUM);
				}
			);
		}
		#endregion

		/// <summary>
		/// Generate the MaxNumKey value for a data source
		/// </summary>
		/// <param name="dataSourceName">Name of data source</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only an unassigned key (0) is replaced; a key already set by a caller or by the
			// mapper is kept, so calling this twice does not change it.
			if (this.cblognum == 0)
			{
				// Example: on a fresh cblog, cblognum is 0, so if the generator returns 1001 the
				// property setter stores 1001; a second call finds 1001 and skips this line.
				this.cblognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CBLogNum);
			}
		}
		#endregion
		/// <summary>
		/// UseNonStandardKeyGeneration
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Always false, so this class tells the DataObject base that it uses standard key
				// generation.
				return false;
			}
		}
		#region User code initTableDef
		internal static TableDefinition initTableDef()
		{	

		ColumnDefinition dd;
		// Fifteen slots, one per column; the positions matter because the index definitions below
		// refer to columnDefs[3], [8] and [10].
		ColumnDefinition[] columnDefs = new ColumnDefinition[15];
	
		dd = new ColumnDefinition("cblognum", DataType.Integer);
		// Property holds the backing field's name as text, so renaming a field means changing this
		// string as well.
		dd.Property = "_cblognum";
		// cblognum is the only column marked primary and identity, and the only one given a
		// nonzero MaxNumKey.
		dd.IsPrimary = true;
		dd.IsIdentity = true;
		dd.MaxNumKey = 234;
		columnDefs[0] = dd;
		dd = new ColumnDefinition("usernum", DataType.Integer);
		dd.Property = "_usernum";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[1] = dd;
		dd = new ColumnDefinition("registernum", DataType.Integer);
		dd.Property = "_registernum";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[2] = dd;
		dd = new ColumnDefinition("logdate", DataType.DateTime);
		dd.Property = "_logdate";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[3] = dd;
		// messagetext is the only Char column in this table and the only definition built with a
		// third constructor argument, 200.
		dd = new ColumnDefinition("messagetext", DataType.Char, 200);
		dd.Property = "_messagetext";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[4] = dd;
		dd = new ColumnDefinition("actionnum", DataType.Integer);
		dd.Property = "_actionnum";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[5] = dd;
		dd = new ColumnDefinition("subactionnum", DataType.Integer);
		dd.Property = "_subactionnum";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[6] = dd;
		dd = new ColumnDefinition("severityflag", DataType.Integer);
		dd.Property = "_severityflag";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[7] = dd;
		dd = new ColumnDefinition("workspacenum", DataType.Integer);
		dd.Property = "_workspacenum";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[8] = dd;
		dd = new ColumnDefinition("threadid", DataType.Integer);
		dd.Property = "_threadid";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[9] = dd;
		dd = new ColumnDefinition("itemnum", DataType.Integer);
		dd.Property = "_itemnum";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[10] = dd;
		dd = new ColumnDefinition("objectid", DataType.Integer);
		dd.Property = "_objectid";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[11] = dd;
		dd = new ColumnDefinition("extrainfo1", DataType.Integer);
		dd.Property = "_extrainfo1";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[12] = dd;
		dd = new ColumnDefinition("tracelvl", DataType.Integer);
		dd.Property = "_tracelvl";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[13] = dd;
		dd = new ColumnDefinition("meetnum", DataType.Integer);
		dd.Property = "_meetnum";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[14] = dd;
		// Three indexes, all in DbSpace.Other: cblog1 on logdate (columnDefs[3]) and cblog3 on
		// itemnum (columnDefs[10]).
		IndexDefinition[] indexDefs = new IndexDefinition[3];
		indexDefs[0] = new IndexDefinition("cblog1", new ColumnDefinition[]{columnDefs[3] }, DbSpace.Other);
		// cblog2 is composite, keyed on workspacenum first and logdate second, following the order
		// of the array.
		indexDefs[1] = new IndexDefinition("cblog2", new ColumnDefinition[]{columnDefs[8], columnDefs[3] }, DbSpace.Other);
		indexDefs[2] = new IndexDefinition("cblog3", new ColumnDefinition[]{columnDefs[10] }, DbSpace.Other);
			// Wraps the columns and indexes with the table name, the storage space and the cblog
			// type; the final string argument is passed through as written.
			return new TableDefinition("cblog", columnDefs, indexDefs, DbSpace.Other, typeof(FenteLor.cblog), "dranerel");
		}
		#endregion
	}
}
