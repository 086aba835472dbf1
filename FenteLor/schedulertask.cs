/*
 * Maps one row of the schedulertask table to an object that the DataObject base class can load,
 * change and save. Its sixteen columns cover the task's name and description, creator and last
 * updater with their dates, type and status codes, worker pool, effective start and end dates, an
 * execution window template number, flags, and time zone data stored both as a minute offset and
 * as an identifier string. A static table definition from initTableDef is shared by the Columns
 * handles, GetTableDefinition and the field mapping in InitializeColumns. SetMaxnumKey assigns the
 * primary key only while it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class schedulertask : DataObject
	{
		#region Class Variables
		/// <summary>
		/// Built once by initTableDef when the type is first used and shared by all instances and
		/// the Columns class; changing it affects every schedulertask at once.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Primary key value; it is 0 until a load maps a stored value into it or SetMaxnumKey
		/// generates one, and SetMaxnumKey treats 0 as unassigned.
		/// </summary>
		private long _schedtasknum;
		/// <summary>
		/// Text fields start at the shared library default rather than null, so a new unsaved task
		/// has a non-null value in every text column.
		/// </summary>
		private string _schedtaskname = Default.ONBASE_DEFAULT_STRING;
		private string _schedtaskdesc = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// User numbers for the creator and last updater are plain longs, and nothing in this class
		/// sets them automatically on save.
		/// </summary>
		private long _createduser;
		/// <summary>
		/// Date fields start at the library default date, the same value schedulerservice uses for
		/// its heartbeat column.
		/// </summary>
		private DateTime _createddate = Default.ONBASE_DEFAULT_DATETIME;
		private long _updateduser;
		private DateTime _updateddate = Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// Type and status are stored as raw integer codes; this class does not check their values.
		/// </summary>
		private long _schedtasktype;
		private long _schedtaskstatus;
		private long _workerpoolnum;
		/// <summary>
		/// The effective start and end dates are kept independently, and this class does not check
		/// that the start comes before the end.
		/// </summary>
		private DateTime _effectivedatestart = Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _effectivedateend = Default.ONBASE_DEFAULT_DATETIME;
		private long _execwindtemplnum;
		private long _flags;
		/// <summary>
		/// The offset in minutes and the identifier string in tzidstring are two separate columns,
		/// and nothing here keeps them consistent with each other.
		/// </summary>
		private long _utcoffsetmins;
		private string _tzidstring = Default.ONBASE_DEFAULT_STRING;
		#endregion

		#region Column Definition Class
		/// <summary>
		/// Typed column handles built against _tableDef. Reading any of them first runs the outer
		/// class's static initialiser, so the definition always exists before the handles.
		/// </summary>
		public static class Columns
		{
			public readonly static IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);
			public readonly static CharColumn SCHEDTASKNAME = DatabaseColumn.Create<CharColumn>("schedtaskname", _tableDef);
			public readonly static CharColumn SCHEDTASKDESC = DatabaseColumn.Create<CharColumn>("schedtaskdesc", _tableDef);
			public readonly static IntegerColumn CREATEDUSER = DatabaseColumn.Create<IntegerColumn>("createduser", _tableDef);
			public readonly static DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>("createddate", _tableDef);
			public readonly static IntegerColumn UPDATEDUSER = DatabaseColumn.Create<IntegerColumn>("updateduser", _tableDef);
			public readonly static DateTimeColumn UPDATEDDATE = DatabaseColumn.Create<DateTimeColumn>("updateddate", _tableDef);
			public readonly static IntegerColumn SCHEDTASKTYPE = DatabaseColumn.Create<IntegerColumn>("schedtasktype", _tableDef);
			public readonly static IntegerColumn SCHEDTASKSTATUS = DatabaseColumn.Create<IntegerColumn>("schedtaskstatus", _tableDef);
			public readonly static IntegerColumn WORKERPOOLNUM = DatabaseColumn.Create<IntegerColumn>("workerpoolnum", _tableDef);
			public readonly static DateTimeColumn EFFECTIVEDATESTART = DatabaseColumn.Create<DateTimeColumn>("effectivedatestart", _tableDef);
			public readonly static DateTimeColumn EFFECTIVEDATEEND = DatabaseColumn.Create<DateTimeColumn>("effectivedateend", _tableDef);
			public readonly static IntegerColumn EXECWINDTEMPLNUM = DatabaseColumn.Create<IntegerColumn>("execwindtemplnum", _tableDef);
			public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public readonly static IntegerColumn UTCOFFSETMINS = DatabaseColumn.Create<IntegerColumn>("utcoffsetmins", _tableDef);
			public readonly static CharColumn TZIDSTRING = DatabaseColumn.Create<CharColumn>("tzidstring", _tableDef);
			/// <summary>
			/// Lists all sixteen columns in the same order as columnsCollection and the MapColumn
			/// calls; keep the three in step when columns change.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(SCHEDTASKNUM, SCHEDTASKNAME, SCHEDTASKDESC, CREATEDUSER, CREATEDDATE, UPDATEDUSER, UPDATEDDATE, SCHEDTASKTYPE, SCHEDTASKSTATUS, WORKERPOOLNUM, EFFECTIVEDATESTART, EFFECTIVEDATEEND, EXECWINDTEMPLNUM, FLAGS, UTCOFFSETMINS, TZIDSTRING);
		}

		/// <summary>
		/// Constant copies of the column names; each must match the name in its ColumnDefinition
		/// and its Columns handle, or code that uses both will disagree.
		/// </summary>
		public static class ColumnNames
		{
			public const string SCHEDTASKNUM = "schedtasknum";
			public const string SCHEDTASKNAME = "schedtaskname";
			public const string SCHEDTASKDESC = "schedtaskdesc";
			public const string CREATEDUSER = "createduser";
			public const string CREATEDDATE = "createddate";
			public const string UPDATEDUSER = "updateduser";
			public const string UPDATEDDATE = "updateddate";
			public const string SCHEDTASKTYPE = "schedtasktype";
			public const string SCHEDTASKSTATUS = "schedtaskstatus";
			public const string WORKERPOOLNUM = "workerpoolnum";
			public const string EFFECTIVEDATESTART = "effectivedatestart";
			public const string EFFECTIVEDATEEND = "effectivedateend";
			public const string EXECWINDTEMPLNUM = "execwindtemplnum";
			public const string FLAGS = "flags";
			public const string UTCOFFSETMINS = "utcoffsetmins";
			public const string TZIDSTRING = "tzidstring";
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Returns the shared static definition, so every instance reports the same table, columns
		/// and indexes.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// Setters go through the base class's setFieldIfDifferent with the column name, instead of
		/// assigning the backing field directly.
		/// </summary>
		public long schedtasknum
		{
			get
			{
				return _schedtasknum;
			}
			set
			{
				base.setFieldIfDifferent(ref _schedtasknum, value, "schedtasknum");
			}
		}
		public string schedtaskname
		{
			get
			{
				return _schedtaskname;
			}
			set
			{
				base.setFieldIfDifferent(ref _schedtaskname, value, "schedtaskname");
			}
		}
		public string schedtaskdesc
		{
			get
			{
				return _schedtaskdesc;
			}
			set
			{
				base.setFieldIfDifferent(ref _schedtaskdesc, value, "schedtaskdesc");
			}
		}
		public long createduser
		{
			get
			{
				return _createduser;
			}
			set
			{
				base.setFieldIfDifferent(ref _createduser, value, "createduser");
			}
		}
		public DateTime createddate
		{
			get
			{
				return _createddate;
			}
			set
			{
				base.setFieldIfDifferent(ref _createddate, value, "createddate");
			}
		}
		public long updateduser
		{
			get
			{
				return _updateduser;
			}
			set
			{
				base.setFieldIfDifferent(ref _updateduser, value, "updateduser");
			}
		}
		public DateTime updateddate
		{
			get
			{
				return _updateddate;
			}
			set
			{
				base.setFieldIfDifferent(ref _updateddate, value, "updateddate");
			}
		}
		public long schedtasktype
		{
			get
			{
				return _schedtasktype;
			}
			set
			{
				base.setFieldIfDifferent(ref _schedtasktype, value, "schedtasktype");
			}
		}
		public long schedtaskstatus
		{
			get
			{
				return _schedtaskstatus;
			}
			set
			{
				base.setFieldIfDifferent(ref _schedtaskstatus, value, "schedtaskstatus");
			}
		}
		/// <summary>
		/// The worker pool number also has its own index, schedulertask2, defined in initTableDef.
		/// </summary>
		public long workerpoolnum
		{
			get
			{
				return _workerpoolnum;
			}
			set
			{
				base.setFieldIfDifferent(ref _workerpoolnum, value, "workerpoolnum");
			}
		}
		public DateTime effectivedatestart
		{
			get
			{
				return _effectivedatestart;
			}
			set
			{
				base.setFieldIfDifferent(ref _effectivedatestart, value, "effectivedatestart");
			}
		}
		public DateTime effectivedateend
		{
			get
			{
				return _effectivedateend;
			}
			set
			{
				base.setFieldIfDifferent(ref _effectivedateend, value, "effectivedateend");
			}
		}
		public long execwindtemplnum
		{
			get
			{
				return _execwindtemplnum;
			}
			set
			{
				base.setFieldIfDifferent(ref _execwindtemplnum, value, "execwindtemplnum");
			}
		}
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				base.setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		/// <summary>
		/// Stored as a long count of minutes; its sign convention is not set or checked here.
		/// </summary>
		public long utcoffsetmins
		{
			get
			{
				return _utcoffsetmins;
			}
			set
			{
				base.setFieldIfDifferent(ref _utcoffsetmins, value, "utcoffsetmins");
			}
		}
		public string tzidstring
		{
			get
			{
				return _tzidstring;
			}
			set
			{
				base.setFieldIfDifferent(ref _tzidstring, value, "tzidstring");
			}
		}
		#endregion

		#region Table Level Variables


		private static string _tableName;
		/// <summary>
		/// Computed on first read and then cached; it yields the class name schedulertask, the same
		/// text initTableDef passes as the table name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(schedulertask).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Empty because every field already has its starting value from its initialiser.
		/// </summary>
		public schedulertask()
		{
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Binds each private field by reference to its column handle, so loads and saves move
		/// values straight between fields and columns without calling the property setters. Leaving
		/// a field out of this list means that column is never mapped into or out of that field by
		/// this action.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
				objectMapper.MapColumn(ref _schedtaskname, Columns.SCHEDTASKNAME);
				objectMapper.MapColumn(ref _schedtaskdesc, Columns.SCHEDTASKDESC);
				objectMapper.MapColumn(ref _createduser, Columns.CREATEDUSER);
				objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
				objectMapper.MapColumn(ref _updateduser, Columns.UPDATEDUSER);
				objectMapper.MapColumn(ref _updateddate, Columns.UPDATEDDATE);
				objectMapper.MapColumn(ref _schedtasktype, Columns.SCHEDTASKTYPE);
				objectMapper.MapColumn(ref _schedtaskstatus, Columns.SCHEDTASKSTATUS);
				objectMapper.MapColumn(ref _workerpoolnum, Columns.WORKERPOOLNUM);
				objectMapper.MapColumn(ref _effectivedatestart, Columns.EFFECTIVEDATESTART);
				objectMapper.MapColumn(ref _effectivedateend, Columns.EFFECTIVEDATEEND);
				objectMapper.MapColumn(ref _execwindtemplnum, Columns.EXECWINDTEMPLNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _utcoffsetmins, Columns.UTCOFFSETMINS);
				objectMapper.MapColumn(ref _tzidstring, Columns.TZIDSTRING);
			});
		}
		/// <summary>
		/// Generates a key only while schedtasknum is 0. For example, a new task asks KeyGenerator
		/// for the ScheduleTaskNum legacy key in the given data source and stores the result
		/// through the property, while a task loaded with key 40 keeps 40. A second call after a
		/// key has been set changes nothing.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (schedtasknum == 0)
			{
				schedtasknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ScheduleTaskNum);
			}
		}

		/// <summary>
		/// Returns false, so the base class does not use its non-standard key generation path for
		/// this type.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

		#endregion

		#region Internal Methods
		/// <summary>
		/// Describes the table: sixteen columns, two indexes, and the Reg05 space used for the
		/// indexes and the table.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			//table columns
			ColumnDefinition columnschedtasknum = new ColumnDefinition("schedtasknum", DataType.Integer);
			columnschedtasknum.Property = "_schedtasknum";
			// The key is primary but not an identity column, so its value must be set in code,
			// which SetMaxnumKey does before a new row is saved.
			columnschedtasknum.IsPrimary = true;
			columnschedtasknum.IsIdentity = false;
			// Only the key column has a MaxNumKey value; every other column here sets it to 0.
			columnschedtasknum.MaxNumKey = 1016;
			// The task name and the time zone identifier are Char(100), while the description is
			// Char(255).
			ColumnDefinition columnschedtaskname = new ColumnDefinition("schedtaskname", DataType.Char, 100);
			columnschedtaskname.Property = "_schedtaskname";
			columnschedtaskname.IsPrimary = false;
			columnschedtaskname.IsIdentity = false;
			columnschedtaskname.MaxNumKey = 0;
			ColumnDefinition columnschedtaskdesc = new ColumnDefinition("schedtaskdesc", DataType.Char, 255);
			columnschedtaskdesc.Property = "_schedtaskdesc";
			columnschedtaskdesc.IsPrimary = false;
			columnschedtaskdesc.IsIdentity = false;
			columnschedtaskdesc.MaxNumKey = 0;
			ColumnDefinition columncreateduser = new ColumnDefinition("createduser", DataType.Integer);
			columncreateduser.Property = "_createduser";
			columncreateduser.IsPrimary = false;
			columncreateduser.IsIdentity = false;
			columncreateduser.MaxNumKey = 0;
			ColumnDefinition columncreateddate = new ColumnDefinition("createddate", DataType.DateTime);
			columncreateddate.Property = "_createddate";
			columncreateddate.IsPrimary = false;
			columncreateddate.IsIdentity = false;
			columncreateddate.MaxNumKey = 0;
			ColumnDefinition columnupdateduser = new ColumnDefinition("updateduser", DataType.Integer);
			columnupdateduser.Property = "_updateduser";
			columnupdateduser.IsPrimary = false;
			columnupdateduser.IsIdentity = false;
			columnupdateduser.MaxNumKey = 0;
			ColumnDefinition columnupdateddate = new ColumnDefinition("updateddate", DataType.DateTime);
			columnupdateddate.Property = "_updateddate";
			columnupdateddate.IsPrimary = false;
			columnupdateddate.IsIdentity = false;
			columnupdateddate.MaxNumKey = 0;
			ColumnDefinition columnschedtasktype = new ColumnDefinition("schedtasktype", DataType.Integer);
			columnschedtasktype.Property = "_schedtasktype";
			columnschedtasktype.IsPrimary = false;
			columnschedtasktype.IsIdentity = false;
			columnschedtasktype.MaxNumKey = 0;
			ColumnDefinition columnschedtaskstatus = new ColumnDefinition("schedtaskstatus", DataType.Integer);
			columnschedtaskstatus.Property = "_schedtaskstatus";
			columnschedtaskstatus.IsPrimary = false;
			columnschedtaskstatus.IsIdentity = false;
			columnschedtaskstatus.MaxNumKey = 0;
			ColumnDefinition columnworkerpoolnum = new ColumnDefinition("workerpoolnum", DataType.Integer);
			columnworkerpoolnum.Property = "_workerpoolnum";
			columnworkerpoolnum.IsPrimary = false;
			columnworkerpoolnum.IsIdentity = false;
			columnworkerpoolnum.MaxNumKey = 0;
			ColumnDefinition columneffectivedatestart = new ColumnDefinition("effectivedatestart", DataType.DateTime);
			columneffectivedatestart.Property = "_effectivedatestart";
			columneffectivedatestart.IsPrimary = false;
			columneffectivedatestart.IsIdentity = false;
			columneffectivedatestart.MaxNumKey = 0;
			ColumnDefinition columneffectivedateend = new ColumnDefinition("effectivedateend", DataType.DateTime);
			columneffectivedateend.Property = "_effectivedateend";
			columneffectivedateend.IsPrimary = false;
			columneffectivedateend.IsIdentity = false;
			columneffectivedateend.MaxNumKey = 0;
			ColumnDefinition columnexecwindtemplnum = new ColumnDefinition("execwindtemplnum", DataType.Integer);
			columnexecwindtemplnum.Property = "_execwindtemplnum";
			columnexecwindtemplnum.IsPrimary = false;
			columnexecwindtemplnum.IsIdentity = false;
			columnexecwindtemplnum.MaxNumKey = 0;
			ColumnDefinition columnflags = new ColumnDefinition("flags", DataType.Integer);
			columnflags.Property = "_flags";
			columnflags.IsPrimary = false;
			columnflags.IsIdentity = false;
			columnflags.MaxNumKey = 0;
			// The UTC offset is an Integer column, like the other numeric fields that are held as
			// long in this class.
			ColumnDefinition columnutcoffsetmins = new ColumnDefinition("utcoffsetmins", DataType.Integer);
			columnutcoffsetmins.Property = "_utcoffsetmins";
			columnutcoffsetmins.IsPrimary = false;
			columnutcoffsetmins.IsIdentity = false;
			columnutcoffsetmins.MaxNumKey = 0;
			ColumnDefinition columntzidstring = new ColumnDefinition("tzidstring", DataType.Char, 100);
			columntzidstring.Property = "_tzidstring";
			columntzidstring.IsPrimary = false;
			columntzidstring.IsIdentity = false;
			columntzidstring.MaxNumKey = 0;


			//table indexes
			IndexDefinition index0 = new IndexDefinition("schedulertask1", new ColumnDefinition[] { columnschedtasknum }, DbSpace.Reg05);
			// Only the key index schedulertask1 is marked unique, which enforces one row per
			// schedtasknum.
			index0.IsUnique = true;
			// This second index covers workerpoolnum for queries that filter by pool, and it is
			// not marked unique here, so many tasks can share one pool number.
			IndexDefinition index1 = new IndexDefinition("schedulertask2", new ColumnDefinition[] { columnworkerpoolnum }, DbSpace.Reg05);
			IndexDefinition[] indexCollection = { index0, index1 };

			// Column order here matches Columns.All and the mapping order. The returned definition
			// names the table schedulertask and ties it to this type.
			ColumnDefinition[] columnsCollection = { columnschedtasknum, columnschedtaskname, columnschedtaskdesc, columncreateduser, columncreateddate, columnupdateduser, columnupdateddate, columnschedtasktype, columnschedtaskstatus, columnworkerpoolnum, columneffectivedatestart, columneffectivedateend, columnexecwindtemplnum, columnflags, columnutcoffsetmins, columntzidstring };

			//tableDef (dbspace = Reg05)
			return new TableDefinition("schedulertask", columnsCollection, indexCollection, DbSpace.Reg05, typeof(schedulertask), "dranerel");
		}
		#endregion
	}
}
