/*
 * Maps one row of the ocrlog table onto an object with ten columns: eight long numbers, a log date
 * and a text field. One static TableDefinition, built once by initTableDef, is shared by every
 * instance and by the typed Columns handles. InitializeColumns binds each private field by
 * reference so the base mapper can load and store it. Column names appear as string literals in
 * four places (Columns, ColumnNames, initTableDef and the setters), so renaming a column means
 * changing all four. The class assigns no key values itself.
 */
using System;
using Meldanix.Data;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace FenteLor
{
	[Serializable()]
	public sealed partial class ocrlog: DataObject
	{
		#region Class member declarations

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }
		/// <summary>
		/// Static initializer. Because Columns reads this field, using any column handle forces
		/// this type's static initialization first, so the definition exists before the handles are
		/// created.
		/// </summary>
		[NonSerialized()]private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn CONTEXT = DatabaseColumn.Create<IntegerColumn>("context", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn OCRLOGCODE = DatabaseColumn.Create<IntegerColumn>("ocrlogcode", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
			public static readonly Meldanix.Data.CharColumn OCRLOGINFO = DatabaseColumn.Create<CharColumn>("ocrloginfo", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn OCRFORMATID = DatabaseColumn.Create<IntegerColumn>("ocrformatid", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All repeats the ten handles in the same order as the columns array in initTableDef.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(ITEMNUM, DOCREVNUM, FILETYPENUM, ITEMPAGENUM, CONTEXT, OCRLOGCODE, LOGDATE, OCRLOGINFO, OCRFORMATID, FLAGS);
		}
		/// <summary>
		/// Plain string constants for code that needs a column name at compile time. Each must stay
		/// equal to the matching literal in Columns and initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string DOCREVNUM = "docrevnum";
			public const string FILETYPENUM = "filetypenum";
			public const string ITEMPAGENUM = "itempagenum";
			public const string CONTEXT = "context";
			public const string OCRLOGCODE = "ocrlogcode";
			public const string LOGDATE = "logdate";
			public const string OCRLOGINFO = "ocrloginfo";
			public const string OCRFORMATID = "ocrformatid";
			public const string FLAGS = "flags";
		}

		internal static TableDefinition initTableDef()
		{
			// Each Property string names a private backing field below. Renaming a field such as
			// _itemnum without changing its string here breaks that binding.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] { 
				new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer)
						{
							Property = "_itemnum"
						},
				new Meldanix.Data.ColumnDefinition("docrevnum", Meldanix.Data.DataType.Integer)
						{
							Property = "_docrevnum"
						},
				new Meldanix.Data.ColumnDefinition("filetypenum", Meldanix.Data.DataType.Integer)
						{
							Property = "_filetypenum"
						},
				new Meldanix.Data.ColumnDefinition("itempagenum", Meldanix.Data.DataType.Integer)
						{
							Property = "_itempagenum"
						},
				new Meldanix.Data.ColumnDefinition("context", Meldanix.Data.DataType.Integer)
						{
							Property = "_context"
						},
				new Meldanix.Data.ColumnDefinition("ocrlogcode", Meldanix.Data.DataType.Integer)
						{
							Property = "_ocrlogcode"
						},
				new Meldanix.Data.ColumnDefinition("logdate", Meldanix.Data.DataType.DateTime)
						{
							Property = "_logdate"
						},
				new Meldanix.Data.ColumnDefinition("ocrloginfo", Meldanix.Data.DataType.Char, 250)
						{
							Property = "_ocrloginfo"
						},
				new Meldanix.Data.ColumnDefinition("ocrformatid", Meldanix.Data.DataType.Integer)
						{
							Property = "_ocrformatid"
						},
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer)
						{
							Property = "_flags"
						}
			};
			// The single index ocrlog1 covers columns[0] to columns[3], that is itemnum,
			// docrevnum, filetypenum and itempagenum. IsUnique is not set on it, unlike the
			// ocrtype1 index.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] { 
				new Meldanix.Data.IndexDefinition("ocrlog1", new Meldanix.Data.ColumnDefinition[] { 
							columns[0], 
							columns[1], 
							columns[2], 
							columns[3]
					}, DbSpace.Primary)
			};
			// The table name passed here is a literal and is separate from the TableName property
			// below, which takes its value from the class name.
			return new Meldanix.Data.TableDefinition("ocrlog", columns, indexes, DbSpace.Primary, typeof(ocrlog), "dranerel");
		}
		#endregion

		#region Field property declarations
		/// <summary>
		/// The map action pairs each field, passed by ref, with its typed column, so the mapper
		/// reads and writes the field itself. The list covers all ten handles in Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _itemnum, ocrlog.Columns.ITEMNUM);
				objectMapper.MapColumn(ref _docrevnum, ocrlog.Columns.DOCREVNUM);
				objectMapper.MapColumn(ref _filetypenum, ocrlog.Columns.FILETYPENUM);
				objectMapper.MapColumn(ref _itempagenum, ocrlog.Columns.ITEMPAGENUM);
				objectMapper.MapColumn(ref _context, ocrlog.Columns.CONTEXT);
				objectMapper.MapColumn(ref _ocrlogcode, ocrlog.Columns.OCRLOGCODE);
				objectMapper.MapColumn(ref _logdate, ocrlog.Columns.LOGDATE);
				objectMapper.MapColumn(ref _ocrloginfo, ocrlog.Columns.OCRLOGINFO);
				objectMapper.MapColumn(ref _ocrformatid, ocrlog.Columns.OCRFORMATID);
				objectMapper.MapColumn(ref _flags, ocrlog.Columns.FLAGS);
			});
		}

		private long _itemnum = 0;
		public long itemnum
		{
			get { return _itemnum; }
			// Each setter goes through base.setFieldIfDifferent with the column name as a string,
			// which must match the name used in initTableDef.
			set { base.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
		}

		private long _docrevnum = 0;
		public long docrevnum
		{
			get { return _docrevnum; }
			set { base.setFieldIfDifferent(ref _docrevnum, value, "docrevnum"); }
		}

		private long _filetypenum = 0;
		public long filetypenum
		{
			get { return _filetypenum; }
			set { base.setFieldIfDifferent(ref _filetypenum, value, "filetypenum"); }
		}

		private long _itempagenum = 0;
		public long itempagenum
		{
			get { return _itempagenum; }
			set { base.setFieldIfDifferent(ref _itempagenum, value, "itempagenum"); }
		}

		private long _context = 0;
		public long context
		{
			get { return _context; }
			set { base.setFieldIfDifferent(ref _context, value, "context"); }
		}

		private long _ocrlogcode = 0;
		public long ocrlogcode
		{
			get { return _ocrlogcode; }
			set { base.setFieldIfDifferent(ref _ocrlogcode, value, "ocrlogcode"); }
		}

		/// <summary>
		/// The date and string fields start from shared defaults in Common.Default rather than from
		/// the language defaults.
		/// </summary>
		private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime logdate
		{
			get { return _logdate; }
			set { base.setFieldIfDifferent(ref _logdate, value, "logdate"); }
		}

		/// <summary>
		/// Declared in initTableDef as Char with width 250.
		/// </summary>
		private string _ocrloginfo = Common.Default.ONBASE_DEFAULT_STRING;
		public string ocrloginfo
		{
			get { return _ocrloginfo; }
			set { base.setFieldIfDifferent(ref _ocrloginfo, value, "ocrloginfo"); }
		}

		private long _ocrformatid = 0;
		public long ocrformatid
		{
			get { return _ocrformatid; }
			set { base.setFieldIfDifferent(ref _ocrformatid, value, "ocrformatid"); }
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
			// Computed on first read from typeof(ocrlog).Name, which gives "ocrlog", and then
			// cached. Two threads reading at once may both assign, but they store the same string.
			get { return _tableName ?? (_tableName = typeof(ocrlog).Name); }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Leaves every field at its initializer value: zero for the numbers, and the shared
		/// defaults for logdate and ocrloginfo.
		/// </summary>
		public ocrlog() {}
		#endregion
		#region public functions
		//Overrides DataObject.SetMaxnumKey
		public override void SetMaxnumKey(string dataSourceName){}
		
		/// <summary>
		/// Returns false in every case. Together with the empty SetMaxnumKey override just above,
		/// this class assigns no key value, so itemnum and the other indexed fields keep whatever
		/// they were set to.
		/// </summary>
		public override Boolean UseNonStandardKeyGeneration
		{ 
			get { return false; }
		}
		//End public functions
		#endregion
	}
}
