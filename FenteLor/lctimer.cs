/*
 * Maps one row of the lctimer table to an object with twelve columns, keyed by timernum. Each
 * private field backs a public property whose setter hands the field, the new value and the column
 * name to the base DataObject. A static TableDefinition is built once and shared by every
 * instance. The typed column objects in Columns are created from that definition, and
 * InitializeColumns binds each field to its column by reference. SetMaxnumKey fills in timernum
 * from the key generator only while it is still zero.
 */
using System;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Each instance holds one row, whose values sit in the private fields below. Both the
	/// properties and the mapper action registered in InitializeColumns read and write those
	/// fields.
	/// </summary>
	[Serializable]
	public sealed class lctimer 
		: Meldanix.Data.DataObject
	{
		#region ------------------------------------------- Fields ------------------------------------------
		#region Private Fields

		/// <summary>
		/// Primary key, where zero means not yet assigned. SetMaxnumKey uses a zero here as its
		/// signal to generate a key.
		/// </summary>
		private long _timernum;
		/// <summary>
		/// Starts at the shared default string constant rather than the language default. The
		/// column definition gives it a length of 50.
		/// </summary>
		private string _timername = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		/// <summary>
		/// Days, hours and minutes are separate integer columns. Nothing in this class checks their
		/// ranges, so any long value is stored as given.
		/// </summary>
		private long _days;
		private long _hours;
		private long _minutes;
		private long _actionnum;
		private long _itemtypenum;
		private long _scope;
		/// <summary>
		/// Starts at the shared default date constant rather than DateTime.MinValue, matching how
		/// timername starts at the shared default string.
		/// </summary>
		private DateTime _lastexecuted = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _defaultcalendar;
		private long _configversion;
		/// <summary>
		/// Created by initTableDef when the type is first initialized and shared by all instances.
		/// The Columns fields read it, and reading it from there runs this type's static
		/// initializer first, so they never see it unset.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();

		#endregion

		#region Public Fields

		#endregion
		#endregion

		#region ----------------------------------------- Properties ----------------------------------------

		#region Protected 

		/// <summary>
		/// Hands back the one shared definition on every call instead of building a new one.
		/// Instances and the Columns fields therefore describe the same definition object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		#endregion

		#region Public
		public long timernum
		{
			get { return _timernum; }
			// Each setter passes the field by reference and the column name as a string to the
			// base class. That string matches the ColumnNames constant and the initTableDef entry,
			// so renaming a column means changing all three together.
			set { base.setFieldIfDifferent(ref _timernum, value, "timernum"); }
		}
		public string timername
		{
			get { return _timername; }
			set { base.setFieldIfDifferent(ref _timername, value, "timername"); }
		}
		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		public long days
		{
			get { return _days; }
			set { base.setFieldIfDifferent(ref _days, value, "days"); }
		}
		public long hours
		{
			get { return _hours; }
			set { base.setFieldIfDifferent(ref _hours, value, "hours"); }
		}
		public long minutes
		{
			get { return _minutes; }
			set { base.setFieldIfDifferent(ref _minutes, value, "minutes"); }
		}
		public long actionnum
		{
			get { return _actionnum; }
			set { base.setFieldIfDifferent(ref _actionnum, value, "actionnum"); }
		}
		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { base.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}
		public long scope
		{
			get { return _scope; }
			set { base.setFieldIfDifferent(ref _scope, value, "scope"); }
		}
		public DateTime lastexecuted
		{
			get { return _lastexecuted; }
			// Takes a DateTime, stored in the one column that initTableDef defines as
			// DataType.DateTime.
			set { base.setFieldIfDifferent(ref _lastexecuted, value, "lastexecuted"); }
		}
		public long defaultcalendar
		{
			get { return _defaultcalendar; }
			set { base.setFieldIfDifferent(ref _defaultcalendar, value, "defaultcalendar"); }
		}
		public long configversion
		{
			get { return _configversion; }
			set { base.setFieldIfDifferent(ref _configversion, value, "configversion"); }
		}
		#endregion
		#endregion

		#region ------------------------------------------ Methods ------------------------------------------
		#region Internal Methods


		/// <summary>
		/// Creates, Sets the properties of, and Returns a 'lctimer' TableDefinition object
		/// </summary>
		/// <returns>
		/// The 'lctimer' TableDefinition object
		/// </returns> 
		internal static TableDefinition initTableDef()
		{
			// Columns are listed in table order. Only timernum is primary and only it has a
			// nonzero MaxNumKey; none is an identity, so the key is filled in by SetMaxnumKey.
			// Each Property string names the private field its column maps to and must follow any
			// field rename. No indexes are defined for this table.
			TableDefinition retVal =
				new TableDefinition(
					"lctimer", new ColumnDefinition[] { new ColumnDefinition("timernum", DataType.Integer)
						{ Property = "_timernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 65 },
						new ColumnDefinition("timername", DataType.Char, 50)
						{ Property = "_timername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("flags", DataType.Integer)
						{ Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("days", DataType.Integer)
						{ Property = "_days", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("hours", DataType.Integer)
						{ Property = "_hours", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("minutes", DataType.Integer)
						{ Property = "_minutes", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("actionnum", DataType.Integer)
						{ Property = "_actionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("itemtypenum", DataType.Integer)
						{ Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("scope", DataType.Integer)
						{ Property = "_scope", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("lastexecuted", DataType.DateTime)
						{ Property = "_lastexecuted", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("defaultcalendar", DataType.Integer)
						{ Property = "_defaultcalendar", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
						new ColumnDefinition("configversion", DataType.Integer)
						{ Property = "_configversion", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
					}, 
					new IndexDefinition[0], DbSpace.Unspecified
				, typeof(lctimer), 
				"dranerel");
			return retVal;
		}
		
		/// <summary>
		/// Registers a delegate instead of mapping straight away, and the mapper invokes it later.
		/// Because each field is passed by reference, the mapper can read or assign it in place on
		/// this instance.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _timernum, Columns.TIMERNUM);
					objectMapper.MapColumn(ref _timername, Columns.TIMERNAME);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
					objectMapper.MapColumn(ref _days, Columns.DAYS);
					objectMapper.MapColumn(ref _hours, Columns.HOURS);
					objectMapper.MapColumn(ref _minutes, Columns.MINUTES);
					objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
					objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
					objectMapper.MapColumn(ref _scope, Columns.SCOPE);
					objectMapper.MapColumn(ref _lastexecuted, Columns.LASTEXECUTED);
					objectMapper.MapColumn(ref _defaultcalendar, Columns.DEFAULTCALENDAR);
					// Any new column needs a line here as well as entries in initTableDef, Columns
					// and ColumnNames.
					objectMapper.MapColumn(ref _configversion, Columns.CONFIGVERSION);
				});
		}
		#endregion
		#endregion

		#region ------------------------------ Required Special Properties ----------------------------------

		private static string _tableName;
		/// <summary>
		/// Computed on first use from the type name, which gives "lctimer", the same text given to
		/// TableDefinition. Callers racing on the first read each store that same string.
		/// </summary>
		public static string TableName
		{
			get { return _tableName ?? (_tableName = typeof(lctimer).Name); }
		}

		#endregion

		#region --------------------------------------- Columns ---------------------------------------------

		/// <summary>
		/// Typed column objects, each looked up by name in the shared definition. All groups all
		/// twelve in definition order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn TIMERNUM = DatabaseColumn.Create<IntegerColumn>("timernum", _tableDef);
			public static readonly CharColumn TIMERNAME = DatabaseColumn.Create<CharColumn>("timername", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn DAYS = DatabaseColumn.Create<IntegerColumn>("days", _tableDef);
			public static readonly IntegerColumn HOURS = DatabaseColumn.Create<IntegerColumn>("hours", _tableDef);
			public static readonly IntegerColumn MINUTES = DatabaseColumn.Create<IntegerColumn>("minutes", _tableDef);
			public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn SCOPE = DatabaseColumn.Create<IntegerColumn>("scope", _tableDef);
			public static readonly DateTimeColumn LASTEXECUTED = DatabaseColumn.Create<DateTimeColumn>("lastexecuted", _tableDef);
			public static readonly IntegerColumn DEFAULTCALENDAR = DatabaseColumn.Create<IntegerColumn>("defaultcalendar", _tableDef);
			public static readonly IntegerColumn CONFIGVERSION = DatabaseColumn.Create<IntegerColumn>("configversion", _tableDef);
			public static readonly AllColumns All = 
				DatabaseColumn.Create(new DatabaseColumn[] { TIMERNUM, TIMERNAME, FLAGS, DAYS, HOURS, MINUTES, ACTIONNUM, ITEMTYPENUM, SCOPE, LASTEXECUTED, DEFAULTCALENDAR, CONFIGVERSION });
		}

		#endregion

		#region ------------------------------------- MaxNum Handling ---------------------------------------

		/// <summary>
		/// Generates a key only for an object whose timernum is still zero. For example, a new
		/// lctimer left at 0 gets the next TimerNum key for dataSourceName, while one already set
		/// to 17 keeps 17.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (timernum == 0)
			{
				// Assigns through the property rather than the field, so the generated key goes
				// through setFieldIfDifferent like any other change.
				timernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TimerNum);
			}
		}  
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion

		#region ----------------------------------------- Column Names ----------------------------------------

		/// <summary>
		/// Compile-time constants holding the same names used in initTableDef and the property
		/// setters. Use them where a column name is needed as a string rather than as a typed
		/// column.
		/// </summary>
		public static class ColumnNames
		{
			public const string TIMERNUM = "timernum";
			public const string TIMERNAME = "timername";
			public const string FLAGS = "flags";
			public const string DAYS = "days";
			public const string HOURS = "hours";
			public const string MINUTES = "minutes";
			public const string ACTIONNUM = "actionnum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string SCOPE = "scope";
			public const string LASTEXECUTED = "lastexecuted";
			public const string DEFAULTCALENDAR = "defaultcalendar";
			public const string CONFIGVERSION = "configversion";
		}

		#endregion
	}
}
