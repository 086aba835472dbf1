/*
 * Maps one row of the statedoctype table in the Statements space to a serializable object with 27
 * fields, keyed by the pair itemtypenum and statementnum. The static initTableDef builds the table
 * definition once and stores it in _tableDef. The Columns class then creates typed column handles
 * from that definition, and InitializeColumns binds each private field by reference to its handle.
 * Property setters go through setFieldIfDifferent with the column name rather than assigning
 * fields directly. Each column name is written out in several places (Columns, All, ColumnNames,
 * setters, MapColumn calls, ColumnDefinition), and all of them must agree.
 */
using Meldanix.Data;
using Meldanix.ADCU;
using System;
using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// Sealed row object that produces no key values of its own. Every column has IsIdentity false
	/// and MaxNumKey 0, and SetMaxnumKey is empty, so itemtypenum and statementnum hold only what
	/// code sets through the properties.
	/// </summary>
	[Serializable()]
	public sealed class statedoctype : DataObject
	{

		/// <summary>
		/// Typed column handles used by the field mapping. Each is created from _tableDef, and
		/// reading that outer static field first runs the outer class's static initializer, so
		/// initTableDef has finished and the definition exists before any handle is built.
		/// </summary>
		public static class Columns
		{
			 public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			 public static readonly IntegerColumn STATEMENTNUM = DatabaseColumn.Create<IntegerColumn>("statementnum", _tableDef);
			 public static readonly IntegerColumn CONTINUEFLAGS = DatabaseColumn.Create<IntegerColumn>("continueflags", _tableDef);
			 public static readonly IntegerColumn DATERANGE = DatabaseColumn.Create<IntegerColumn>("daterange", _tableDef);
			 /// <summary>
			 /// DTTITLE is the only CharColumn and matches the only DataType.Char column, which is
			 /// 60 wide. Every other handle is an IntegerColumn over a DataType.Int column backed
			 /// by a long field.
			 /// </summary>
			 public static readonly CharColumn DTTITLE = DatabaseColumn.Create<CharColumn>("dttitle", _tableDef);
			 public static readonly IntegerColumn FIRSTPAGEONLY = DatabaseColumn.Create<IntegerColumn>("firstpageonly", _tableDef);
			 public static readonly IntegerColumn FONTNUM = DatabaseColumn.Create<IntegerColumn>("fontnum", _tableDef);
			 public static readonly IntegerColumn NUMOFDAYS = DatabaseColumn.Create<IntegerColumn>("numofdays", _tableDef);
			 public static readonly IntegerColumn PRIMARYDOCFLAG = DatabaseColumn.Create<IntegerColumn>("primarydocflag", _tableDef);
			 public static readonly IntegerColumn PRIMEKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("primekeytypenum", _tableDef);
			 public static readonly IntegerColumn PRINTFORMATNUM = DatabaseColumn.Create<IntegerColumn>("printformatnum", _tableDef);
			 public static readonly IntegerColumn DELETEAFTERPRINT = DatabaseColumn.Create<IntegerColumn>("deleteafterprint", _tableDef);
			 public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			 public static readonly IntegerColumn SORTKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("sortkeytypenum", _tableDef);
			 public static readonly IntegerColumn SORTKEYTYPENUM2 = DatabaseColumn.Create<IntegerColumn>("sortkeytypenum2", _tableDef);
			 public static readonly IntegerColumn FROMKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("fromkeytypenum", _tableDef);
			 public static readonly IntegerColumn TOKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("tokeytypenum", _tableDef);
			 public static readonly IntegerColumn DATEFLAGS = DatabaseColumn.Create<IntegerColumn>("dateflags", _tableDef);
			 public static readonly IntegerColumn ITEMTYPEFLAGS = DatabaseColumn.Create<IntegerColumn>("itemtypeflags", _tableDef);
			 public static readonly IntegerColumn MINSECONDARY = DatabaseColumn.Create<IntegerColumn>("minsecondary", _tableDef);
			 public static readonly IntegerColumn MAXSECONDARY = DatabaseColumn.Create<IntegerColumn>("maxsecondary", _tableDef);
			 public static readonly IntegerColumn OVERLAYITEMNUM = DatabaseColumn.Create<IntegerColumn>("overlayitemnum", _tableDef);
			 public static readonly IntegerColumn DISLEFTMARGIN = DatabaseColumn.Create<IntegerColumn>("disleftmargin", _tableDef);
			 public static readonly IntegerColumn DISRIGHTMARGIN = DatabaseColumn.Create<IntegerColumn>("disrightmargin", _tableDef);
			 public static readonly IntegerColumn DISTOPMARGIN = DatabaseColumn.Create<IntegerColumn>("distopmargin", _tableDef);
			 public static readonly IntegerColumn DISBOTTOMMARGIN = DatabaseColumn.Create<IntegerColumn>("disbottommargin", _tableDef);
			 public static readonly IntegerColumn DISFONTNUM = DatabaseColumn.Create<IntegerColumn>("disfontnum", _tableDef);
			 
			 /// <summary>
			 /// All lists the 27 handles in the same order as the cols array in initTableDef and
			 /// the MapColumn calls. A new column has to be added to each of these lists and to
			 /// ColumnNames.
			 /// </summary>
			 public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
				{
					ITEMTYPENUM,
					STATEMENTNUM,
					CONTINUEFLAGS,
					DATERANGE,
					DTTITLE,
					FIRSTPAGEONLY,
					FONTNUM,
					NUMOFDAYS,
					PRIMARYDOCFLAG,
					PRIMEKEYTYPENUM,
					PRINTFORMATNUM,
					DELETEAFTERPRINT,
					SEQNUM,
					SORTKEYTYPENUM,
					SORTKEYTYPENUM2,
					FROMKEYTYPENUM,
					TOKEYTYPENUM,
					DATEFLAGS,
					ITEMTYPEFLAGS,
					MINSECONDARY,
					MAXSECONDARY,
					OVERLAYITEMNUM,
					DISLEFTMARGIN,
					DISRIGHTMARGIN,
					DISTOPMARGIN,
					DISBOTTOMMARGIN,
					DISFONTNUM
				});
		}
		
		/// <summary>
		/// String constants for the same 27 names, usable where C# needs a compile-time constant,
		/// such as switch labels or attribute arguments. They are not linked to the handles above,
		/// so a renamed column has to be changed here by hand.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMTYPENUM = "itemtypenum";
			public const string STATEMENTNUM = "statementnum";
			public const string CONTINUEFLAGS = "continueflags";
			public const string DATERANGE = "daterange";
			public const string DTTITLE = "dttitle";
			public const string FIRSTPAGEONLY = "firstpageonly";
			public const string FONTNUM = "fontnum";
			public const string NUMOFDAYS = "numofdays";
			public const string PRIMARYDOCFLAG = "primarydocflag";
			public const string PRIMEKEYTYPENUM = "primekeytypenum";
			public const string PRINTFORMATNUM = "printformatnum";
			public const string DELETEAFTERPRINT = "deleteafterprint";
			public const string SEQNUM = "seqnum";
			public const string SORTKEYTYPENUM = "sortkeytypenum";
			public const string SORTKEYTYPENUM2 = "sortkeytypenum2";
			public const string FROMKEYTYPENUM = "fromkeytypenum";
			public const string TOKEYTYPENUM = "tokeytypenum";
			public const string DATEFLAGS = "dateflags";
			public const string ITEMTYPEFLAGS = "itemtypeflags";
			public const string MINSECONDARY = "minsecondary";
			public const string MAXSECONDARY = "maxsecondary";
			public const string OVERLAYITEMNUM = "overlayitemnum";
			public const string DISLEFTMARGIN = "disleftmargin";
			public const string DISRIGHTMARGIN = "disrightmargin";
			public const string DISTOPMARGIN = "distopmargin";
			public const string DISBOTTOMMARGIN = "disbottommargin";
			public const string DISFONTNUM = "disfontnum";
		}

		/// <summary>
		/// Returns the shared static definition, so every instance reports the same table, columns
		/// and index.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

	 /// <summary>
	 /// First half of the two-column primary key. It is stored as long although its column is
	 /// DataType.Int.
	 /// </summary>
	 private long _itemtypenum  ;
		/// <summary>
		/// Every property below has this shape: the getter returns the backing field, and the
		/// setter passes that field by reference, the new value and the column's name string to
		/// setFieldIfDifferent instead of writing the field itself.
		/// </summary>
		public long itemtypenum
		{
			 get
			 {
				return _itemtypenum;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
			 }
		}
	 /// <summary>
	 /// Second half of the primary key. The unique index built in initTableDef lists this column
	 /// first.
	 /// </summary>
	 private long _statementnum  ;
		public long statementnum
		{
			 get
			 {
				return _statementnum;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _statementnum, value, "statementnum");
			 }
		}
	 private long _continueflags  ;
		public long continueflags
		{
			 get
			 {
				return _continueflags;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _continueflags, value, "continueflags");
			 }
		}
	 private long _daterange  ;
		public long daterange
		{
			 get
			 {
				return _daterange;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _daterange, value, "daterange");
			 }
		}
	 /// <summary>
	 /// Only field with an initializer: a new object starts with the shared default string constant
	 /// instead of null, while every long field starts at 0.
	 /// </summary>
	 private string _dttitle  = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string dttitle
		{
			 get
			 {
				return _dttitle;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _dttitle, value, "dttitle");
			 }
		}
	 /// <summary>
	 /// Like the other flag and number fields, this is a plain long with no check in its setter;
	 /// any value, including negatives, is accepted here.
	 /// </summary>
	 private long _firstpageonly  ;
		public long firstpageonly
		{
			 get
			 {
				return _firstpageonly;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _firstpageonly, value, "firstpageonly");
			 }
		}
	 private long _fontnum  ;
		public long fontnum
		{
			 get
			 {
				return _fontnum;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _fontnum, value, "fontnum");
			 }
		}
	 private long _numofdays  ;
		public long numofdays
		{
			 get
			 {
				return _numofdays;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _numofdays, value, "numofdays");
			 }
		}
	 private long _primarydocflag  ;
		public long primarydocflag
		{
			 get
			 {
				return _primarydocflag;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _primarydocflag, value, "primarydocflag");
			 }
		}
	 private long _primekeytypenum  ;
		public long primekeytypenum
		{
			 get
			 {
				return _primekeytypenum;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _primekeytypenum, value, "primekeytypenum");
			 }
		}
	 private long _printformatnum  ;
		public long printformatnum
		{
			 get
			 {
				return _printformatnum;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _printformatnum, value, "printformatnum");
			 }
		}
	 private long _deleteafterprint  ;
		public long deleteafterprint
		{
			 get
			 {
				return _deleteafterprint;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _deleteafterprint, value, "deleteafterprint");
			 }
		}
	 private long _seqnum  ;
		public long seqnum
		{
			 get
			 {
				return _seqnum;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
			 }
		}
	 private long _sortkeytypenum  ;
		public long sortkeytypenum
		{
			 get
			 {
				return _sortkeytypenum;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _sortkeytypenum, value, "sortkeytypenum");
			 }
		}
	 private long _sortkeytypenum2  ;
		public long sortkeytypenum2
		{
			 get
			 {
				return _sortkeytypenum2;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _sortkeytypenum2, value, "sortkeytypenum2");
			 }
		}
	 private long _fromkeytypenum  ;
		public long fromkeytypenum
		{
			 get
			 {
				return _fromkeytypenum;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _fromkeytypenum, value, "fromkeytypenum");
			 }
		}
	 private long _tokeytypenum  ;
		public long tokeytypenum
		{
			 get
			 {
				return _tokeytypenum;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _tokeytypenum, value, "tokeytypenum");
			 }
		}
	 private long _dateflags  ;
		public long dateflags
		{
			 get
			 {
				return _dateflags;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _dateflags, value, "dateflags");
			 }
		}
	 private long _itemtypeflags  ;
		public long itemtypeflags
		{
			 get
			 {
				return _itemtypeflags;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _itemtypeflags, value, "itemtypeflags");
			 }
		}
	 /// <summary>
	 /// minsecondary and maxsecondary are stored independently, and nothing in this class checks
	 /// that the minimum does not exceed the maximum.
	 /// </summary>
	 private long _minsecondary  ;
		public long minsecondary
		{
			 get
			 {
				return _minsecondary;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _minsecondary, value, "minsecondary");
			 }
		}
	 private long _maxsecondary  ;
		public long maxsecondary
		{
			 get
			 {
				return _maxsecondary;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _maxsecondary, value, "maxsecondary");
			 }
		}
	 private long _overlayitemnum  ;
		public long overlayitemnum
		{
			 get
			 {
				return _overlayitemnum;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _overlayitemnum, value, "overlayitemnum");
			 }
		}
	 /// <summary>
	 /// The four margin fields and disfontnum are ordinary Int columns; their setters accept any
	 /// long value with no range or ordering check between left and right or top and bottom.
	 /// </summary>
	 private long _disleftmargin  ;
		public long disleftmargin
		{
			 get
			 {
				return _disleftmargin;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _disleftmargin, value, "disleftmargin");
			 }
		}
	 private long _disrightmargin  ;
		public long disrightmargin
		{
			 get
			 {
				return _disrightmargin;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _disrightmargin, value, "disrightmargin");
			 }
		}
	 private long _distopmargin  ;
		public long distopmargin
		{
			 get
			 {
				return _distopmargin;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _distopmargin, value, "distopmargin");
			 }
		}
	 private long _disbottommargin  ;
		public long disbottommargin
		{
			 get
			 {
				return _disbottommargin;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _disbottommargin, value, "disbottommargin");
			 }
		}
	 private long _disfontnum  ;
		public long disfontnum
		{
			 get
			 {
				return _disfontnum;
			 }
			 set  
			 {
				setFieldIfDifferent(ref _disfontnum, value, "disfontnum");
			 }
		}

		/// <summary>
		/// Built once by initTableDef during type initialization and shared by all instances; the
		/// Columns handles and GetTableDefinition both read this field.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Lazily caches the type's own name, "statedoctype", which is also the table name passed
		/// to TableDefinition. If two threads read it first at the same moment, both simply store
		/// that same string.
		/// </summary>
		private static string _tableName = null;
		public static string TableName
		{
			 get
			 {
				if (_tableName == null)
				{
					_tableName = typeof(statedoctype).Name;
				}
				return _tableName;
			 }
		}


		/// <summary>
		/// Registers a delegate rather than mapping at once. When the mapper invokes it, each
		/// MapColumn call gets a field by reference, which lets the mapper read the field or
		/// overwrite it in place with a loaded value.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The MapColumn calls follow the order of Columns.All and of cols in initTableDef,
			// pairing each private field with the handle of the same name.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _statementnum, Columns.STATEMENTNUM);
				objectMapper.MapColumn(ref _continueflags, Columns.CONTINUEFLAGS);
				objectMapper.MapColumn(ref _daterange, Columns.DATERANGE);
				objectMapper.MapColumn(ref _dttitle, Columns.DTTITLE);
				objectMapper.MapColumn(ref _firstpageonly, Columns.FIRSTPAGEONLY);
				objectMapper.MapColumn(ref _fontnum, Columns.FONTNUM);
				objectMapper.MapColumn(ref _numofdays, Columns.NUMOFDAYS);
				objectMapper.MapColumn(ref _primarydocflag, Columns.PRIMARYDOCFLAG);
				objectMapper.MapColumn(ref _primekeytypenum, Columns.PRIMEKEYTYPENUM);
				objectMapper.MapColumn(ref _printformatnum, Columns.PRINTFORMATNUM);
				objectMapper.MapColumn(ref _deleteafterprint, Columns.DELETEAFTERPRINT);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _sortkeytypenum, Columns.SORTKEYTYPENUM);
				objectMapper.MapColumn(ref _sortkeytypenum2, Columns.SORTKEYTYPENUM2);
				objectMapper.MapColumn(ref _fromkeytypenum, Columns.FROMKEYTYPENUM);
				objectMapper.MapColumn(ref _tokeytypenum, Columns.TOKEYTYPENUM);
				objectMapper.MapColumn(ref _dateflags, Columns.DATEFLAGS);
				objectMapper.MapColumn(ref _itemtypeflags, Columns.ITEMTYPEFLAGS);
				objectMapper.MapColumn(ref _minsecondary, Columns.MINSECONDARY);
				objectMapper.MapColumn(ref _maxsecondary, Columns.MAXSECONDARY);
				objectMapper.MapColumn(ref _overlayitemnum, Columns.OVERLAYITEMNUM);
				objectMapper.MapColumn(ref _disleftmargin, Columns.DISLEFTMARGIN);
				objectMapper.MapColumn(ref _disrightmargin, Columns.DISRIGHTMARGIN);
				objectMapper.MapColumn(ref _distopmargin, Columns.DISTOPMARGIN);
				objectMapper.MapColumn(ref _disbottommargin, Columns.DISBOTTOMMARGIN);
				objectMapper.MapColumn(ref _disfontnum, Columns.DISFONTNUM);
			});
		}

		/// <summary>
		/// Empty override: no counter-based key is drawn for this table, consistent with MaxNumKey
		/// 0 on every column.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Leaves every long at 0 and dttitle at its default string, so a row built this way has
		/// key (itemtypenum 0, statementnum 0) until both key properties are set.
		/// </summary>
		public statedoctype()
		{
		}

		/// <summary>
		/// Reports false for this type; nothing in this class generates keys, which matches the
		/// empty SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Builds the schema: 27 columns in a fixed order, of which only itemtypenum and
		/// statementnum have IsPrimary true, plus one unique index, all placed in
		/// DbSpace.Statements. Only the _tableDef initializer calls it in this class.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The declared size must equal the 27 initializers or the compiler rejects the array.
			// The index below relies on this order: cols[0] is itemtypenum and cols[1] is
			// statementnum.
			ColumnDefinition[] cols = new ColumnDefinition[27]
			{
				new ColumnDefinition("itemtypenum", DataType.Int){
					// Property holds the private field's name, underscore included, for example
					// "_itemtypenum" for the column itemtypenum. Each entry follows this pattern,
					// so renaming a field means updating its string too.
					Property = "_itemtypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("statementnum", DataType.Int){
					Property = "_statementnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("continueflags", DataType.Int){
					Property = "_continueflags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("daterange", DataType.Int){
					Property = "_daterange",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("dttitle", DataType.Char, 60){
					Property = "_dttitle",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("firstpageonly", DataType.Int){
					Property = "_firstpageonly",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("fontnum", DataType.Int){
					Property = "_fontnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("numofdays", DataType.Int){
					Property = "_numofdays",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("primarydocflag", DataType.Int){
					Property = "_primarydocflag",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("primekeytypenum", DataType.Int){
					Property = "_primekeytypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("printformatnum", DataType.Int){
					Property = "_printformatnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("deleteafterprint", DataType.Int){
					Property = "_deleteafterprint",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("seqnum", DataType.Int){
					Property = "_seqnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("sortkeytypenum", DataType.Int){
					Property = "_sortkeytypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("sortkeytypenum2", DataType.Int){
					Property = "_sortkeytypenum2",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("fromkeytypenum", DataType.Int){
					Property = "_fromkeytypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("tokeytypenum", DataType.Int){
					Property = "_tokeytypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("dateflags", DataType.Int){
					Property = "_dateflags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("itemtypeflags", DataType.Int){
					Property = "_itemtypeflags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("minsecondary", DataType.Int){
					Property = "_minsecondary",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("maxsecondary", DataType.Int){
					Property = "_maxsecondary",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("overlayitemnum", DataType.Int){
					Property = "_overlayitemnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("disleftmargin", DataType.Int){
					Property = "_disleftmargin",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("disrightmargin", DataType.Int){
					Property = "_disrightmargin",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("distopmargin", DataType.Int){
					Property = "_distopmargin",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("disbottommargin", DataType.Int){
					Property = "_disbottommargin",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("disfontnum", DataType.Int){
					Property = "_disfontnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};

			// Unique index statedoctype1 covers (statementnum, itemtypenum), the reverse of the
			// column order, so statementnum is its leading column. For example, rows (itemtypenum
			// 5, statementnum 12) and (7, 12) can both exist, but a second (5, 12) breaks
			// uniqueness.
			IndexDefinition[] indxs = new IndexDefinition[1]{
				new IndexDefinition("statedoctype1", new ColumnDefinition[2]{cols[1], cols[0]}, DbSpace.Statements) { IsUnique = true }
			};

			// Wraps the columns and index into one definition under the table name "statedoctype",
			// with typeof(statedoctype) linking it back to this class.
			return new TableDefinition("statedoctype", cols, indxs, DbSpace.Statements, typeof(statedoctype),"dranerel");
		}
	}
}
