/*
 * Maps one row of the endorsersettings table onto a serializable DataObject with twenty backing
 * fields, nineteen longs and one string. Each field is exposed as a property whose setter routes
 * writes through the base class's setFieldIfDifferent with the column name. A static
 * TableDefinition, built once by initTableDef, describes the columns, the primary key on
 * scanformatnum and a unique index; GetTableDefinition hands it to the base class, and the nested
 * Columns objects are created from it. InitializeColumns binds each backing field by reference to
 * its column object. Column names appear as literals in the setters, Columns, ColumnNames and
 * initTableDef, and are kept identical in all four.
 */
namespace FenteLor { 
	using System;
	using System.Collections.Generic;
	using Meldanix.Data;

	
/// <summary>
/// Instances carry only the twenty backing fields; the table definition, the cached table name and
/// the column objects are static and shared by every instance.
/// </summary>
[System.Serializable] public sealed class endorsersettings : Meldanix.Data.DataObject { 



		/// <summary>
		/// Primary key of the row: initTableDef marks it IsPrimary and builds the unique index on
		/// it. Like the other long fields, it starts at 0 until it is set or mapped, and
		/// SetMaxnumKey never fills it in.
		/// </summary>
		private long _scanformatnum;
		
		/// <summary>
		/// Returns the single static definition built by initTableDef, so every instance reports
		/// the same object rather than building its own.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
		  return _tableDef;
		}



		/// <summary>
		/// Every property below follows this pattern: the getter returns the backing field, and the
		/// setter passes that field by reference, the new value and the column name string to the
		/// base class's setFieldIfDifferent, so writes go through the base class rather than
		/// straight into the field.
		/// </summary>
		public long scanformatnum { 

		  get {
				return _scanformatnum;
			} 

			set 
			{
				// The string passed here is the column name, identical to
				// ColumnNames.SCANFORMATNUM and to the name given to this column in initTableDef.
				setFieldIfDifferent<long>(ref _scanformatnum, value, "scanformatnum");
			}
		}

		private long _autoendorse;
		
		
		public long autoendorse { 

		  get {
				return _autoendorse;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _autoendorse, value, "autoendorse");
			}
		}

		private long _autoannotate;
		
		
		public long autoannotate { 

		  get {
				return _autoannotate;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _autoannotate, value, "autoannotate");
			}
		}

		private long _manualendorse;
		
		
		public long manualendorse { 

		  get {
				return _manualendorse;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _manualendorse, value, "manualendorse");
			}
		}

		private long _startnumber;
		
		
		public long startnumber { 

		  get {
				return _startnumber;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _startnumber, value, "startnumber");
			}
		}

		private long _startnumdigit;
		
		
		public long startnumdigit { 

		  get {
				return _startnumdigit;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _startnumdigit, value, "startnumdigit");
			}
		}

		private long _incmode;
		
		
		public long incmode { 

		  get {
				return _incmode;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _incmode, value, "incmode");
			}
		}

		private long _inconpage;
		
		
		public long inconpage { 

		  get {
				return _inconpage;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _inconpage, value, "inconpage");
			}
		}

		private long _inconpatch;
		
		
		public long inconpatch { 

		  get {
				return _inconpatch;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _inconpatch, value, "inconpatch");
			}
		}

		private long _incvalue;
		
		
		public long incvalue { 

		  get {
				return _incvalue;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _incvalue, value, "incvalue");
			}
		}

		private long _skipfirstpatch;
		
		
		public long skipfirstpatch { 

		  get {
				return _skipfirstpatch;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _skipfirstpatch, value, "skipfirstpatch");
			}
		}

		private long _resetmode;
		
		
		public long resetmode { 

		  get {
				return _resetmode;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _resetmode, value, "resetmode");
			}
		}

		private long _resetonpage;
		
		
		public long resetonpage { 

		  get {
				return _resetonpage;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _resetonpage, value, "resetonpage");
			}
		}

		private long _resetonpatch;
		
		
		public long resetonpatch { 

		  get {
				return _resetonpatch;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _resetonpatch, value, "resetonpatch");
			}
		}

		private long _resetvalue;
		
		
		public long resetvalue { 

		  get {
				return _resetvalue;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _resetvalue, value, "resetvalue");
			}
		}

		/// <summary>
		/// The only non-numeric field; it is initialized from Common.Default's default string, and
		/// initTableDef gives its column a Char length of 75.
		/// </summary>
		private string _endorseprefix = Common.Default.ONBASE_DEFAULT_STRING;
		
		
		public string endorseprefix { 

		  get {
				return _endorseprefix;
			} 

			set 
			{
				setFieldIfDifferent<string>(ref _endorseprefix, value, "endorseprefix");
			}
		}

		private long _fontorientation;
		
		
		public long fontorientation { 

		  get {
				return _fontorientation;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _fontorientation, value, "fontorientation");
			}
		}

		private long _fonttype;
		
		
		public long fonttype { 

		  get {
				return _fonttype;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _fonttype, value, "fonttype");
			}
		}

		private long _textoffsetleft;
		
		
		public long textoffsetleft { 

		  get {
				return _textoffsetleft;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _textoffsetleft, value, "textoffsetleft");
			}
		}

		private long _textoffsettop;
		
		
		public long textoffsettop { 

		  get {
				return _textoffsettop;
			} 

			set 
			{
				setFieldIfDifferent<long>(ref _textoffsettop, value, "textoffsettop");
			}
		}

		/// <summary>
		/// Cache for TableName; null means it has not been computed yet.
		/// </summary>
		static string _tableName = null;

		/// <summary>
		/// Yields typeof(endorsersettings).Name, that is "endorsersettings", the same string
		/// initTableDef passes to TableDefinition. The first read stores it; two first reads at
		/// once may both compute it, but both get an equal string.
		/// </summary>
		public static string TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(endorsersettings).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Typed column objects, each created from a column name and the static _tableDef. Because
		/// these initializers read _tableDef, first touching Columns forces endorsersettings'
		/// static initialization, which runs initTableDef before any column object is created.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn SCANFORMATNUM = DatabaseColumn.Create<IntegerColumn>("scanformatnum", _tableDef);
			public static readonly IntegerColumn AUTOENDORSE = DatabaseColumn.Create<IntegerColumn>("autoendorse", _tableDef);
			public static readonly IntegerColumn AUTOANNOTATE = DatabaseColumn.Create<IntegerColumn>("autoannotate", _tableDef);
			public static readonly IntegerColumn MANUALENDORSE = DatabaseColumn.Create<IntegerColumn>("manualendorse", _tableDef);
			public static readonly IntegerColumn STARTNUMBER = DatabaseColumn.Create<IntegerColumn>("startnumber", _tableDef);
			public static readonly IntegerColumn STARTNUMDIGIT = DatabaseColumn.Create<IntegerColumn>("startnumdigit", _tableDef);
			public static readonly IntegerColumn INCMODE = DatabaseColumn.Create<IntegerColumn>("incmode", _tableDef);
			public static readonly IntegerColumn INCONPAGE = DatabaseColumn.Create<IntegerColumn>("inconpage", _tableDef);
			public static readonly IntegerColumn INCONPATCH = DatabaseColumn.Create<IntegerColumn>("inconpatch", _tableDef);
			public static readonly IntegerColumn INCVALUE = DatabaseColumn.Create<IntegerColumn>("incvalue", _tableDef);
			public static readonly IntegerColumn SKIPFIRSTPATCH = DatabaseColumn.Create<IntegerColumn>("skipfirstpatch", _tableDef);
			public static readonly IntegerColumn RESETMODE = DatabaseColumn.Create<IntegerColumn>("resetmode", _tableDef);
			public static readonly IntegerColumn RESETONPAGE = DatabaseColumn.Create<IntegerColumn>("resetonpage", _tableDef);
			public static readonly IntegerColumn RESETONPATCH = DatabaseColumn.Create<IntegerColumn>("resetonpatch", _tableDef);
			public static readonly IntegerColumn RESETVALUE = DatabaseColumn.Create<IntegerColumn>("resetvalue", _tableDef);
			/// <summary>
			/// ENDORSEPREFIX is the one CharColumn, matching the Char column in initTableDef; the
			/// other nineteen are IntegerColumn, matching DataType.Long definitions.
			/// </summary>
			public static readonly CharColumn ENDORSEPREFIX = DatabaseColumn.Create<CharColumn>("endorseprefix", _tableDef);
			public static readonly IntegerColumn FONTORIENTATION = DatabaseColumn.Create<IntegerColumn>("fontorientation", _tableDef);
			public static readonly IntegerColumn FONTTYPE = DatabaseColumn.Create<IntegerColumn>("fonttype", _tableDef);
			public static readonly IntegerColumn TEXTOFFSETLEFT = DatabaseColumn.Create<IntegerColumn>("textoffsetleft", _tableDef);
			public static readonly IntegerColumn TEXTOFFSETTOP = DatabaseColumn.Create<IntegerColumn>("textoffsettop", _tableDef);

			/// <summary>
			/// All known columns in the endorsersettings table
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				SCANFORMATNUM,
				AUTOENDORSE,
				AUTOANNOTATE,
				MANUALENDORSE,
				STARTNUMBER,
				STARTNUMDIGIT,
				INCMODE,
				INCONPAGE,
				INCONPATCH,
				INCVALUE,
				SKIPFIRSTPATCH,
				RESETMODE,
				RESETONPAGE,
				RESETONPATCH,
				RESETVALUE,
				FONTORIENTATION,
				FONTTYPE,
				TEXTOFFSETLEFT,
				TEXTOFFSETTOP,
				ENDORSEPREFIX });
		}

		/// <summary>
		/// Compile-time constants holding the same strings as the literals in the setters, Columns
		/// and initTableDef, usable where a constant expression is required.
		/// </summary>
		public static class ColumnNames
		{
			public const string SCANFORMATNUM = "scanformatnum";
			public const string AUTOENDORSE = "autoendorse";
			public const string AUTOANNOTATE = "autoannotate";
			public const string MANUALENDORSE = "manualendorse";
			public const string STARTNUMBER = "startnumber";
			public const string STARTNUMDIGIT = "startnumdigit";
			public const string INCMODE = "incmode";
			public const string INCONPAGE = "inconpage";
			public const string INCONPATCH = "inconpatch";
			public const string INCVALUE = "incvalue";
			public const string SKIPFIRSTPATCH = "skipfirstpatch";
			public const string RESETMODE = "resetmode";
			public const string RESETONPAGE = "resetonpage";
			public const string RESETONPATCH = "resetonpatch";
			public const string RESETVALUE = "resetvalue";
			public const string ENDORSEPREFIX = "endorseprefix";
			public const string FONTORIENTATION = "fontorientation";
			public const string FONTTYPE = "fonttype";
			public const string TEXTOFFSETLEFT = "textoffsetleft";
			public const string TEXTOFFSETTOP = "textoffsettop";
		}	
		 
		/// <summary>
		/// Registers a map action with the builder. The lambda passes each backing field by
		/// reference together with its column object, so the mapper is given fields rather than
		/// properties, and the lambda itself calls no setter. Its order, with endorseprefix last,
		/// follows initTableDef's columns array and Columns.All, not the order of the properties.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
		  builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _scanformatnum, Columns.SCANFORMATNUM);
				objectMapper.MapColumn(ref _autoendorse, Columns.AUTOENDORSE);
				objectMapper.MapColumn(ref _autoannotate, Columns.AUTOANNOTATE);
				objectMapper.MapColumn(ref _manualendorse, Columns.MANUALENDORSE);
				objectMapper.MapColumn(ref _startnumber, Columns.STARTNUMBER);
				objectMapper.MapColumn(ref _startnumdigit, Columns.STARTNUMDIGIT);
				objectMapper.MapColumn(ref _incmode, Columns.INCMODE);
				objectMapper.MapColumn(ref _inconpage, Columns.INCONPAGE);
				objectMapper.MapColumn(ref _inconpatch, Columns.INCONPATCH);
				objectMapper.MapColumn(ref _incvalue, Columns.INCVALUE);
				objectMapper.MapColumn(ref _skipfirstpatch, Columns.SKIPFIRSTPATCH);
				objectMapper.MapColumn(ref _resetmode, Columns.RESETMODE);
				objectMapper.MapColumn(ref _resetonpage, Columns.RESETONPAGE);
				objectMapper.MapColumn(ref _resetonpatch, Columns.RESETONPATCH);
				objectMapper.MapColumn(ref _resetvalue, Columns.RESETVALUE);
				objectMapper.MapColumn(ref _fontorientation, Columns.FONTORIENTATION);
				objectMapper.MapColumn(ref _fonttype, Columns.FONTTYPE);
				objectMapper.MapColumn(ref _textoffsetleft, Columns.TEXTOFFSETLEFT);
				objectMapper.MapColumn(ref _textoffsettop, Columns.TEXTOFFSETTOP);
				objectMapper.MapColumn(ref _endorseprefix, Columns.ENDORSEPREFIX);
			});
		}

		/// <summary>
		/// Does nothing: no key is generated for this table, so scanformatnum keeps whatever was
		/// assigned, 0 for a new object. Compare entityappsettings, whose override fills a zero
		/// key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			return;
		}

		/// <summary>
		/// Always false for this type; what false selects is decided by the base class.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Builds the table schema once, from the static _tableDef initializer. It creates one
		/// ColumnDefinition per field, naming the column, its data type and, in Property, the
		/// backing field's name as a string, so renaming a field means changing that string too. No
		/// column is an identity column, and every MaxNumKey is 0.
		/// </summary>
		internal static TableDefinition initTableDef()
		{

			ColumnDefinition scanformatnum = new ColumnDefinition("scanformatnum", DataType.Long);
			scanformatnum.Property = "_scanformatnum";
			// scanformatnum is the only column with IsPrimary set, and the unique index below is
			// built on it as well.
			scanformatnum.IsPrimary = true;
			scanformatnum.IsIdentity = false;
			scanformatnum.MaxNumKey = 0;

			ColumnDefinition autoendorse = new ColumnDefinition("autoendorse", DataType.Long);
			autoendorse.Property = "_autoendorse";
			autoendorse.IsPrimary = false;
			autoendorse.IsIdentity = false;
			autoendorse.MaxNumKey = 0;

			ColumnDefinition autoannotate = new ColumnDefinition("autoannotate", DataType.Long);
			autoannotate.Property = "_autoannotate";
			autoannotate.IsPrimary = false;
			autoannotate.IsIdentity = false;
			autoannotate.MaxNumKey = 0;

			ColumnDefinition manualendorse = new ColumnDefinition("manualendorse", DataType.Long);
			manualendorse.Property = "_manualendorse";
			manualendorse.IsPrimary = false;
			manualendorse.IsIdentity = false;
			manualendorse.MaxNumKey = 0;

			ColumnDefinition startnumber = new ColumnDefinition("startnumber", DataType.Long);
			startnumber.Property = "_startnumber";
			startnumber.IsPrimary = false;
			startnumber.IsIdentity = false;
			startnumber.MaxNumKey = 0;

			ColumnDefinition startnumdigit = new ColumnDefinition("startnumdigit", DataType.Long);
			startnumdigit.Property = "_startnumdigit";
			startnumdigit.IsPrimary = false;
			startnumdigit.IsIdentity = false;
			startnumdigit.MaxNumKey = 0;

			ColumnDefinition incmode = new ColumnDefinition("incmode", DataType.Long);
			incmode.Property = "_incmode";
			incmode.IsPrimary = false;
			incmode.IsIdentity = false;
			incmode.MaxNumKey = 0;

			ColumnDefinition inconpage = new ColumnDefinition("inconpage", DataType.Long);
			inconpage.Property = "_inconpage";
			inconpage.IsPrimary = false;
			inconpage.IsIdentity = false;
			inconpage.MaxNumKey = 0;

			ColumnDefinition inconpatch = new ColumnDefinition("inconpatch", DataType.Long);
			inconpatch.Property = "_inconpatch";
			inconpatch.IsPrimary = false;
			inconpatch.IsIdentity = false;
			inconpatch.MaxNumKey = 0;

			ColumnDefinition incvalue = new ColumnDefinition("incvalue", DataType.Long);
			incvalue.Property = "_incvalue";
			incvalue.IsPrimary = false;
			incvalue.IsIdentity = false;
			incvalue.MaxNumKey = 0;

			ColumnDefinition skipfirstpatch = new ColumnDefinition("skipfirstpatch", DataType.Long);
			skipfirstpatch.Property = "_skipfirstpatch";
			skipfirstpatch.IsPrimary = false;
			skipfirstpatch.IsIdentity = false;
			skipfirstpatch.MaxNumKey = 0;

			ColumnDefinition resetmode = new ColumnDefinition("resetmode", DataType.Long);
			resetmode.Property = "_resetmode";
			resetmode.IsPrimary = false;
			resetmode.IsIdentity = false;
			resetmode.MaxNumKey = 0;

			ColumnDefinition resetonpage = new ColumnDefinition("resetonpage", DataType.Long);
			resetonpage.Property = "_resetonpage";
			resetonpage.IsPrimary = false;
			resetonpage.IsIdentity = false;
			resetonpage.MaxNumKey = 0;

			ColumnDefinition resetonpatch = new ColumnDefinition("resetonpatch", DataType.Long);
			resetonpatch.Property = "_resetonpatch";
			resetonpatch.IsPrimary = false;
			resetonpatch.IsIdentity = false;
			resetonpatch.MaxNumKey = 0;

			ColumnDefinition resetvalue = new ColumnDefinition("resetvalue", DataType.Long);
			resetvalue.Property = "_resetvalue";
			resetvalue.IsPrimary = false;
			resetvalue.IsIdentity = false;
			resetvalue.MaxNumKey = 0;

			// The one Char column, with a length of 75; the other nineteen use DataType.Long with
			// no length argument.
			ColumnDefinition endorseprefix = new ColumnDefinition("endorseprefix", DataType.Char, 75);
			endorseprefix.Property = "_endorseprefix";
			endorseprefix.IsPrimary = false;
			endorseprefix.IsIdentity = false;
			endorseprefix.MaxNumKey = 0;

			ColumnDefinition fontorientation = new ColumnDefinition("fontorientation", DataType.Long);
			fontorientation.Property = "_fontorientation";
			fontorientation.IsPrimary = false;
			fontorientation.IsIdentity = false;
			fontorientation.MaxNumKey = 0;

			ColumnDefinition fonttype = new ColumnDefinition("fonttype", DataType.Long);
			fonttype.Property = "_fonttype";
			fonttype.IsPrimary = false;
			fonttype.IsIdentity = false;
			fonttype.MaxNumKey = 0;

			ColumnDefinition textoffsetleft = new ColumnDefinition("textoffsetleft", DataType.Long);
			textoffsetleft.Property = "_textoffsetleft";
			textoffsetleft.IsPrimary = false;
			textoffsetleft.IsIdentity = false;
			textoffsetleft.MaxNumKey = 0;

			ColumnDefinition textoffsettop = new ColumnDefinition("textoffsettop", DataType.Long);
			textoffsettop.Property = "_textoffsettop";
			textoffsettop.IsPrimary = false;
			textoffsettop.IsIdentity = false;
			textoffsettop.MaxNumKey = 0;


			// Column order for the definition, with endorseprefix moved to the end; Columns.All
			// and the map action use this same order.
			ColumnDefinition[] columns = new ColumnDefinition[] {
			  scanformatnum,
			  autoendorse,
			  autoannotate,
			  manualendorse,
			  startnumber,
			  startnumdigit,
			  incmode,
			  inconpage,
			  inconpatch,
			  incvalue,
			  skipfirstpatch,
			  resetmode,
			  resetonpage,
			  resetonpatch,
			  resetvalue,
			  fontorientation,
			  fonttype,
			  textoffsetleft,
			  textoffsettop,
			  endorseprefix
			 };

			// A single unique index, endorsersettings1, over scanformatnum, placed in
			// DbSpace.Table like the table itself.
			IndexDefinition[] indexes = new IndexDefinition[] {
				new IndexDefinition("endorsersettings1", new ColumnDefinition[] { scanformatnum }, DbSpace.Table) { IsUnique = true },
			};

			// Table name, columns, indexes, storage space and the mapped type all go into one
			// TableDefinition; the name matches what TableName returns.
			return new TableDefinition("endorsersettings", columns, indexes, DbSpace.Table, typeof(endorsersettings), "dranerel");
		}

		/// <summary>
		/// Built once by initTableDef when the type is initialized and shared by all instances;
		/// both GetTableDefinition and the Columns initializers read it.
		/// </summary>
		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Nothing to do: the longs already default to 0 and endorseprefix has its initializer
		/// value.
		/// </summary>
		public endorsersettings()
		{
		}
	}
}
