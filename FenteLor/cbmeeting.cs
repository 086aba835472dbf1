/*
 * Maps one row of the cbmeeting table to a serializable DataObject with five fields. Property
 * setters pass each backing field, its new value and its ColumnNames constant to
 * setFieldIfDifferent. The delegate registered in InitializeColumns binds the same fields by
 * reference to the Columns descriptors. initTableDef builds one static TableDefinition shared by
 * every instance and by Columns, and SetMaxnumKey fills meetnum from KeyGenerator only while it is
 * 0.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable()]
	public sealed class cbmeeting : DataObject
	{
		/// <summary>
		/// Primary key; a new object starts at 0, the value SetMaxnumKey treats as unassigned.
		/// </summary>
		private long _meetnum;
		/// <summary>
		/// hostmeetnum is a string field backed by a Char column, unlike the numeric schedmeetnum;
		/// it starts at the shared default string constant.
		/// </summary>
		private string _hostmeetnum = Common.Default.ONBASE_DEFAULT_STRING;
		private long _schedmeetnum;
		/// <summary>
		/// Starts at the shared default date-time constant until it is set or mapped.
		/// </summary>
		private System.DateTime _meettime = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _status;

		private static string _tableName;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		/// <summary>Retrieves a value denoting a cbmeeting's meetnum.</summary>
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
		/// <summary>Retrieves a value denoting a cbmeeting's hostmeetnum.</summary>
		public string hostmeetnum
		{
			get
			{
				return this._hostmeetnum;
			}
			set
			{
				// Uses the string instantiation of the same helper, with HOSTMEETNUM naming the
				// column.
				setFieldIfDifferent<string>(ref this._hostmeetnum, value, ColumnNames.HOSTMEETNUM);
			}
		}
		/// <summary>Retrieves a value denoting a cbmeeting's schedmeetnum.</summary>
		public long schedmeetnum
		{
			get
			{
				return this._schedmeetnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref this._schedmeetnum, value, ColumnNames.SCHEDMEETNUM);
			}
		}
		/// <summary>Retrieves a value denoting a cbmeeting's meettime.</summary>
		public System.DateTime meettime
		{
			get
			{
				return this._meettime;
			}
			set
			{
				setFieldIfDifferent<System.DateTime>(ref this._meettime, value, ColumnNames.MEETTIME);
			}
		}
		/// <summary>Retrieves a value denoting a cbmeeting's status.</summary>
		public long status
		{
			get
			{
				return this._status;
			}
			set
			{
				setFieldIfDifferent<long>(ref this._status, value, ColumnNames.STATUS);
			}
		}
		/// <summary>Retrieves the name of the cbmeeting table.</summary>
		public static string TableName
		{
			get
			{
				// Filled once from the type name, cbmeeting; concurrent first reads store the same
				// string.
				if (_tableName == null)
				{
					_tableName = typeof(cbmeeting).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// Built by initTableDef at static initialization; reading it from Columns first runs that
		/// initializer, so the descriptors refer to the built definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		public static class ColumnNames
		{
			public const string MEETNUM = "meetnum";
			public const string HOSTMEETNUM = "hostmeetnum";
			public const string SCHEDMEETNUM = "schedmeetnum";
			public const string MEETTIME = "meettime";
			public const string STATUS = "status";
		}
		public static class Columns
		{
			public static readonly IntegerColumn MEETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MEETNUM, _tableDef);
			public static readonly CharColumn HOSTMEETNUM = DatabaseColumn.Create<CharColumn>(ColumnNames.HOSTMEETNUM, _tableDef);
			public static readonly IntegerColumn SCHEDMEETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SCHEDMEETNUM, _tableDef);
			public static readonly DateTimeColumn MEETTIME = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.MEETTIME, _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATUS, _tableDef);
			/// <summary>
			/// All lists the five descriptors in columnDefs order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { MEETNUM, HOSTMEETNUM, SCHEDMEETNUM, MEETTIME, STATUS });
		}
		#region User code regions
		#region DataObject Constructors
		#region Default

		public cbmeeting()
		{
		}
		#endregion
		#endregion

		#region Initialize Columns
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Only stores the delegate; when the framework calls it, each MapColumn receives a
			// field by reference and bypasses the property setters.
			builder.SetMapAction
			(
				delegate(IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _meetnum, cbmeeting.Columns.MEETNUM);
					objectMapper.MapColumn(ref _hostmeetnum, cbmeeting.Columns.HOSTMEETNUM);
					objectMapper.MapColumn(ref _schedmeetnum, cbmeeting.Columns.SCHEDMEETNUM);
					objectMapper.MapColumn(ref _meettime, cbmeeting.Columns.MEETTIME);
					objectMapper.MapColumn(ref _status, cbmeeting.Columns.STATUS);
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
			// A nonzero meetnum, whether set by a caller or by the mapper, is left alone; only 0
			// gets a generated key.
			if (this.meetnum == 0)
			{
				// Example: a fresh cbmeeting has meetnum 0; if the generator returns 12 for the
				// named data source, meetnum becomes 12 and later calls skip this line.
				this.meetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MeetNum);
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
				return false;
			}
		}
		#region User code initTableDef
		internal static TableDefinition initTableDef()
		{	

		ColumnDefinition dd;
		ColumnDefinition[] columnDefs = new ColumnDefinition[5];
	
		dd = new ColumnDefinition("meetnum", DataType.Integer);
		dd.Property = "_meetnum";
		// meetnum is primary but not identity, and it is the only column with a nonzero MaxNumKey.
		dd.IsPrimary = true;
		dd.IsIdentity = false;
		dd.MaxNumKey = 246;
		columnDefs[0] = dd;
		// Char column built with a third constructor argument of 50.
		dd = new ColumnDefinition("hostmeetnum", DataType.Char, 50);
		dd.Property = "_hostmeetnum";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[1] = dd;
		dd = new ColumnDefinition("schedmeetnum", DataType.Integer);
		dd.Property = "_schedmeetnum";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[2] = dd;
		dd = new ColumnDefinition("meettime", DataType.DateTime);
		dd.Property = "_meettime";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[3] = dd;
		dd = new ColumnDefinition("status", DataType.Integer);
		dd.Property = "_status";
		dd.IsPrimary = false;
		dd.IsIdentity = false;
		dd.MaxNumKey = 0;
		columnDefs[4] = dd;
		IndexDefinition[] indexDefs = new IndexDefinition[1];
		// Single index, cbmeeting1, on columnDefs[0], meetnum; schedmeetnum, meettime and status
		// are not indexed here.
		indexDefs[0] = new IndexDefinition("cbmeeting1", new ColumnDefinition[]{columnDefs[0] }, DbSpace.Other);
			return new TableDefinition("cbmeeting", columnDefs, indexDefs, DbSpace.Other, typeof(FenteLor.cbmeeting), "dranerel");
		}
		#endregion
	}
}
