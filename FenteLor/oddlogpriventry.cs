/*
 * Maps rows of the oddlogpriventry table: two dates, three long numbers, two text settings and a
 * flags value. The shared static TableDefinition, the typed Columns handles and the by-ref field
 * map work as in the other data objects. Names are repeated as literals across Columns,
 * ColumnNames, initTableDef and the setters. No column is flagged as primary and SetMaxnumKey does
 * nothing, so the object never fills a field on its own. Its only index runs over usernum and
 * expiredate.
 */
using System;
using Meldanix.Data;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace FenteLor
{
	[Serializable()]
	public sealed partial class oddlogpriventry: DataObject
	{
		#region Class member declarations
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }
		/// <summary>
		/// Created once when the type initializes. Columns reads this field, which ensures the
		/// definition exists before the handles are built.
		/// </summary>
		[NonSerialized()]private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			public static readonly Meldanix.Data.DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>("createdate", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn MAXTIME = DatabaseColumn.Create<IntegerColumn>("maxtime", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn EXPIREDATE = DatabaseColumn.Create<DateTimeColumn>("expiredate", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn CREATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("createdusernum", _tableDef);
			public static readonly Meldanix.Data.CharColumn MODULENAME = DatabaseColumn.Create<CharColumn>("modulename", _tableDef);
			public static readonly Meldanix.Data.CharColumn SETTINGVALUE = DatabaseColumn.Create<CharColumn>("settingvalue", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All lists the eight handles in the order of the columns array.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(CREATEDATE, MAXTIME, USERNUM, EXPIREDATE, CREATEDUSERNUM, MODULENAME, SETTINGVALUE, FLAGS);
		}
		/// <summary>
		/// Compile-time copies of the column names. Keep them equal to the literals in Columns and
		/// initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string CREATEDATE = "createdate";
			public const string MAXTIME = "maxtime";
			public const string USERNUM = "usernum";
			public const string EXPIREDATE = "expiredate";
			public const string CREATEDUSERNUM = "createdusernum";
			public const string MODULENAME = "modulename";
			public const string SETTINGVALUE = "settingvalue";
			public const string FLAGS = "flags";
		}

		internal static TableDefinition initTableDef()
		{
			// Unlike ocrtype, no column here sets IsPrimary or MaxNumKey. Each Property names the
			// matching private field.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] { 
				new Meldanix.Data.ColumnDefinition("createdate", Meldanix.Data.DataType.DateTime)
						{
							Property = "_createdate"
						},
				new Meldanix.Data.ColumnDefinition("maxtime", Meldanix.Data.DataType.Integer)
						{
							Property = "_maxtime"
						},
				new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer)
						{
							Property = "_usernum"
						},
				new Meldanix.Data.ColumnDefinition("expiredate", Meldanix.Data.DataType.DateTime)
						{
							Property = "_expiredate"
						},
				new Meldanix.Data.ColumnDefinition("createdusernum", Meldanix.Data.DataType.Integer)
						{
							Property = "_createdusernum"
						},
				new Meldanix.Data.ColumnDefinition("modulename", Meldanix.Data.DataType.Char, 100)
						{
							Property = "_modulename"
						},
				new Meldanix.Data.ColumnDefinition("settingvalue", Meldanix.Data.DataType.Char, 255)
						{
							Property = "_settingvalue"
						},
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer)
						{
							Property = "_flags"
						}
			};
			// oddlogpriventry1 indexes columns[2] and columns[3], that is usernum then expiredate.
			// It is not marked unique, so as far as this definition goes, the same user and date
			// pair may repeat.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] { 
				new Meldanix.Data.IndexDefinition("oddlogpriventry1", new Meldanix.Data.ColumnDefinition[] { 
							columns[2], 
							columns[3]
					}, DbSpace.Primary)
			};
			// The table and its index both go to DbSpace.Primary.
			return new Meldanix.Data.TableDefinition("oddlogpriventry", columns, indexes, DbSpace.Primary, typeof(oddlogpriventry), "dranerel");
		}
		#endregion

		#region Field property declarations
		/// <summary>
		/// Binds all eight fields by ref to their handles, in the same order as Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _createdate, oddlogpriventry.Columns.CREATEDATE);
				objectMapper.MapColumn(ref _maxtime, oddlogpriventry.Columns.MAXTIME);
				objectMapper.MapColumn(ref _usernum, oddlogpriventry.Columns.USERNUM);
				objectMapper.MapColumn(ref _expiredate, oddlogpriventry.Columns.EXPIREDATE);
				objectMapper.MapColumn(ref _createdusernum, oddlogpriventry.Columns.CREATEDUSERNUM);
				objectMapper.MapColumn(ref _modulename, oddlogpriventry.Columns.MODULENAME);
				objectMapper.MapColumn(ref _settingvalue, oddlogpriventry.Columns.SETTINGVALUE);
				objectMapper.MapColumn(ref _flags, oddlogpriventry.Columns.FLAGS);
			});
		}

		/// <summary>
		/// Both dates start from the shared default in Common.Default rather than from DateTime's
		/// default value.
		/// </summary>
		private DateTime _createdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime createdate
		{
			get { return _createdate; }
			set { base.setFieldIfDifferent(ref _createdate, value, "createdate"); }
		}

		/// <summary>
		/// maxtime is a plain long that starts at 0; the code gives it no unit or range.
		/// </summary>
		private long _maxtime = 0;
		public long maxtime
		{
			get { return _maxtime; }
			set { base.setFieldIfDifferent(ref _maxtime, value, "maxtime"); }
		}

		private long _usernum = 0;
		public long usernum
		{
			get { return _usernum; }
			set { base.setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}

		private DateTime _expiredate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime expiredate
		{
			get { return _expiredate; }
			set { base.setFieldIfDifferent(ref _expiredate, value, "expiredate"); }
		}

		private long _createdusernum = 0;
		public long createdusernum
		{
			get { return _createdusernum; }
			set { base.setFieldIfDifferent(ref _createdusernum, value, "createdusernum"); }
		}

		/// <summary>
		/// Declared Char 100 in initTableDef. Neither this setter nor the one for settingvalue
		/// (Char 255) checks the length itself.
		/// </summary>
		private string _modulename = Common.Default.ONBASE_DEFAULT_STRING;
		public string modulename
		{
			get { return _modulename; }
			set { base.setFieldIfDifferent(ref _modulename, value, "modulename"); }
		}

		private string _settingvalue = Common.Default.ONBASE_DEFAULT_STRING;
		public string settingvalue
		{
			get { return _settingvalue; }
			set { base.setFieldIfDifferent(ref _settingvalue, value, "settingvalue"); }
		}

		private long _flags = 0;
		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		#endregion

		#region static members

		private static string _tableName = null;
		public static string TableName
		{
			// Caches typeof(oddlogpriventry).Name, which is "oddlogpriventry". A race on first
			// read only stores the same string twice.
			get { return _tableName ?? (_tableName = typeof(oddlogpriventry).Name); }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// A new object holds zeros and the shared defaults until a caller or the mapper sets its
		/// fields.
		/// </summary>
		public oddlogpriventry() {}
		#endregion
		#region public functions
		//Overrides DataObject.SetMaxnumKey
		public override void SetMaxnumKey(string dataSourceName){}
		
		/// <summary>
		/// Returns false for every instance. The SetMaxnumKey override above has an empty body, so
		/// this class generates no key value.
		/// </summary>
		public override Boolean UseNonStandardKeyGeneration
		{ 
			get { return false; }
		}
		//End public functions
		#endregion
	}
}
