/*
 * Maps one row of the extractcoldef table to a serializable data object with thirty-one columns.
 * Twenty-seven are INTEGER columns held as long, and four are CHAR(51) columns held as string;
 * coldefnum is the primary key. initTableDef builds the schema once into the shared static
 * _tableDef during type initialization, and the nested Columns class creates its column objects by
 * name against that same definition. Property setters route each change through the base class's
 * setFieldIfDifferent. InitializeColumns gives the framework a map action that binds each backing
 * field by reference to its Columns entry, and SetMaxnumKey fills coldefnum from the key generator
 * when it is still 0.
 */
namespace FenteLor
{
	using System;
	using System.Collections.Generic;
	using Meldanix.Data;

	/// <summary>
	/// The class is sealed, and its per-row state is only the thirty-one backing fields. The schema
	/// objects are static and shared by every instance, so no two instances can carry different
	/// table definitions.
	/// </summary>
	[Serializable]
	public sealed class  extractcoldef : Meldanix.Data.DataObject
	{
		// Constructor
		public extractcoldef() { }
		// Column: extractnum (DataType.INTEGER, not null)
		private long _extractnum;
		/// <summary>
		/// Returns the static definition rather than building one, so every instance hands back the
		/// same object. It is never null here, because C# runs the static initializer for _tableDef
		/// before the first instance is created.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Each column property follows one pattern. The getter returns the backing field, and the
		/// setter passes that field by reference, with the column name, to setFieldIfDifferent
		/// instead of assigning it directly. The name string matches the column name declared in
		/// initTableDef.
		/// </summary>
		public long extractnum
		{
			get { return this._extractnum; }
			set { base.setFieldIfDifferent(ref this._extractnum, value, "extractnum"); }
		}

		// Column: itemtypenum (DataType.INTEGER, not null)
		private long _itemtypenum;
		public long itemtypenum
		{
			get { return this._itemtypenum; }
			set { base.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum"); }
		}

		// Column: flags (DataType.INTEGER, not null)
		private long _flags;
		public long flags
		{
			get { return this._flags; }
			set { base.setFieldIfDifferent(ref this._flags, value, "flags"); }
		}

		// Column: rangex (DataType.INTEGER, not null)
		private long _rangex;
		public long rangex
		{
			get { return this._rangex; }
			set { base.setFieldIfDifferent(ref this._rangex, value, "rangex"); }
		}

		// Column: rangey (DataType.INTEGER, not null)
		private long _rangey;
		public long rangey
		{
			get { return this._rangey; }
			set { base.setFieldIfDifferent(ref this._rangey, value, "rangey"); }
		}

		// Column: rangedx (DataType.INTEGER, not null)
		private long _rangedx;
		public long rangedx
		{
			get { return this._rangedx; }
			set { base.setFieldIfDifferent(ref this._rangedx, value, "rangedx"); }
		}

		// Column: rangedy (DataType.INTEGER, not null)
		private long _rangedy;
		public long rangedy
		{
			get { return this._rangedy; }
			set { base.setFieldIfDifferent(ref this._rangedy, value, "rangedy"); }
		}

		// Column: begareastring (DataType.CHAR(51), not null)
		private string _begareastring = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The backing field starts at FenteLor.Common.Default.ONBASE_DEFAULT_STRING rather than
		/// null, matching the not-null column. The same holds for endareastring, begrecordstring
		/// and endrecordstring, all declared as CHAR with width 51 in initTableDef.
		/// </summary>
		public string begareastring
		{
			get { return this._begareastring; }
			set { base.setFieldIfDifferent(ref this._begareastring, value, "begareastring"); }
		}

		// Column: begareax (DataType.INTEGER, not null)
		private long _begareax;
		public long begareax
		{
			get { return this._begareax; }
			set { base.setFieldIfDifferent(ref this._begareax, value, "begareax"); }
		}

		// Column: begareay (DataType.INTEGER, not null)
		private long _begareay;
		public long begareay
		{
			get { return this._begareay; }
			set { base.setFieldIfDifferent(ref this._begareay, value, "begareay"); }
		}

		// Column: begareadx (DataType.INTEGER, not null)
		private long _begareadx;
		public long begareadx
		{
			get { return this._begareadx; }
			set { base.setFieldIfDifferent(ref this._begareadx, value, "begareadx"); }
		}

		// Column: begaready (DataType.INTEGER, not null)
		private long _begaready;
		public long begaready
		{
			get { return this._begaready; }
			set { base.setFieldIfDifferent(ref this._begaready, value, "begaready"); }
		}

		// Column: endareastring (DataType.CHAR(51), not null)
		private string _endareastring = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string endareastring
		{
			get { return this._endareastring; }
			set { base.setFieldIfDifferent(ref this._endareastring, value, "endareastring"); }
		}

		// Column: endareax (DataType.INTEGER, not null)
		private long _endareax;
		public long endareax
		{
			get { return this._endareax; }
			set { base.setFieldIfDifferent(ref this._endareax, value, "endareax"); }
		}

		// Column: endareay (DataType.INTEGER, not null)
		private long _endareay;
		public long endareay
		{
			get { return this._endareay; }
			set { base.setFieldIfDifferent(ref this._endareay, value, "endareay"); }
		}

		// Column: endareadx (DataType.INTEGER, not null)
		private long _endareadx;
		public long endareadx
		{
			get { return this._endareadx; }
			set { base.setFieldIfDifferent(ref this._endareadx, value, "endareadx"); }
		}

		// Column: endaready (DataType.INTEGER, not null)
		private long _endaready;
		public long endaready
		{
			get { return this._endaready; }
			set { base.setFieldIfDifferent(ref this._endaready, value, "endaready"); }
		}

		// Column: recordlines (DataType.INTEGER, not null)
		private long _recordlines;
		public long recordlines
		{
			get { return this._recordlines; }
			set { base.setFieldIfDifferent(ref this._recordlines, value, "recordlines"); }
		}

		// Column: begrecordstring (DataType.CHAR(51), not null)
		private string _begrecordstring = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string begrecordstring
		{
			get { return this._begrecordstring; }
			set { base.setFieldIfDifferent(ref this._begrecordstring, value, "begrecordstring"); }
		}

		// Column: begrecordx (DataType.INTEGER, not null)
		private long _begrecordx;
		public long begrecordx
		{
			get { return this._begrecordx; }
			set { base.setFieldIfDifferent(ref this._begrecordx, value, "begrecordx"); }
		}

		// Column: begrecordy (DataType.INTEGER, not null)
		private long _begrecordy;
		public long begrecordy
		{
			get { return this._begrecordy; }
			set { base.setFieldIfDifferent(ref this._begrecordy, value, "begrecordy"); }
		}

		// Column: begrecorddx (DataType.INTEGER, not null)
		private long _begrecorddx;
		public long begrecorddx
		{
			get { return this._begrecorddx; }
			set { base.setFieldIfDifferent(ref this._begrecorddx, value, "begrecorddx"); }
		}

		// Column: begrecorddy (DataType.INTEGER, not null)
		private long _begrecorddy;
		public long begrecorddy
		{
			get { return this._begrecorddy; }
			set { base.setFieldIfDifferent(ref this._begrecorddy, value, "begrecorddy"); }
		}

		// Column: endrecordstring (DataType.CHAR(51), not null)
		private string _endrecordstring = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string endrecordstring
		{
			get { return this._endrecordstring; }
			set { base.setFieldIfDifferent(ref this._endrecordstring, value, "endrecordstring"); }
		}

		// Column: endrecordx (DataType.INTEGER, not null)
		private long _endrecordx;
		public long endrecordx
		{
			get { return this._endrecordx; }
			set { base.setFieldIfDifferent(ref this._endrecordx, value, "endrecordx"); }
		}

		// Column: endrecordy (DataType.INTEGER, not null)
		private long _endrecordy;
		public long endrecordy
		{
			get { return this._endrecordy; }
			set { base.setFieldIfDifferent(ref this._endrecordy, value, "endrecordy"); }
		}

		// Column: endrecorddx (DataType.INTEGER, not null)
		private long _endrecorddx;
		public long endrecorddx
		{
			get { return this._endrecorddx; }
			set { base.setFieldIfDifferent(ref this._endrecorddx, value, "endrecorddx"); }
		}

		// Column: endrecorddy (DataType.INTEGER, not null)
		private long _endrecorddy;
		public long endrecorddy
		{
			get { return this._endrecorddy; }
			set { base.setFieldIfDifferent(ref this._endrecorddy, value, "endrecorddy"); }
		}

		// Column: beginpage (DataType.INTEGER, not null)
		private long _beginpage;
		public long beginpage
		{
			get { return this._beginpage; }
			set { base.setFieldIfDifferent(ref this._beginpage, value, "beginpage"); }
		}

		// Column: endpage (DataType.INTEGER, not null)
		private long _endpage;
		public long endpage
		{
			get { return this._endpage; }
			set { base.setFieldIfDifferent(ref this._endpage, value, "endpage"); }
		}
				// Column: coldefnum (DataType.INTEGER, isPrimary)
		private long _coldefnum;
		/// <summary>This unique ID identifies a particular text interpretation. This field is the table's primary key.</summary>
		public long coldefnum
		{
			get { return this._coldefnum; }
			// SetMaxnumKey also assigns a generated key through this setter, so a generated key
			// takes the same base-class path as a value a caller sets.
			set { base.setFieldIfDifferent(ref this._coldefnum, value, "coldefnum"); }
		}
		
		/// <summary>
		/// Cache for TableName; it stays null until the first read.
		/// </summary>
		static string _tableName;
		public static string TableName
		{
			get
			{
				// On the first read this stores typeof(extractcoldef).Name, the string
				// "extractcoldef", which is the same spelling passed as the table name to the
				// TableDefinition constructor. If two threads read at once, both may compute it,
				// but both write the same value.
				if (_tableName == null)
				{
					_tableName = typeof(extractcoldef).Name;
				}
				return _tableName;
			}
		}
		
		/// <summary>
		/// Maps nothing itself; it only passes a lambda to SetMapAction, and that lambda does the
		/// mapping whenever it is invoked with an IDataObjectMapper.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				// Each call pairs a backing field with its Columns object. The field is passed by
				// ref, so the mapper can read or write it without going through the property
				// setter. There is one call per column, in initTableDef order, so a new column
				// needs a line here as well as a field, a property, a Columns entry, a ColumnNames
				// constant and a definition.
				objectMapper.MapColumn(ref _extractnum,  extractcoldef.Columns.EXTRACTNUM);
				objectMapper.MapColumn(ref _itemtypenum,  extractcoldef.Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _flags,  extractcoldef.Columns.FLAGS);
				objectMapper.MapColumn(ref _rangex,  extractcoldef.Columns.RANGEX);
				objectMapper.MapColumn(ref _rangey,  extractcoldef.Columns.RANGEY);
				objectMapper.MapColumn(ref _rangedx,  extractcoldef.Columns.RANGEDX);
				objectMapper.MapColumn(ref _rangedy,  extractcoldef.Columns.RANGEDY);
				objectMapper.MapColumn(ref _begareastring,  extractcoldef.Columns.BEGAREASTRING);
				objectMapper.MapColumn(ref _begareax,  extractcoldef.Columns.BEGAREAX);
				objectMapper.MapColumn(ref _begareay,  extractcoldef.Columns.BEGAREAY);
				objectMapper.MapColumn(ref _begareadx,  extractcoldef.Columns.BEGAREADX);
				objectMapper.MapColumn(ref _begaready,  extractcoldef.Columns.BEGAREADY);
				objectMapper.MapColumn(ref _endareastring,  extractcoldef.Columns.ENDAREASTRING);
				objectMapper.MapColumn(ref _endareax,  extractcoldef.Columns.ENDAREAX);
				objectMapper.MapColumn(ref _endareay,  extractcoldef.Columns.ENDAREAY);
				objectMapper.MapColumn(ref _endareadx,  extractcoldef.Columns.ENDAREADX);
				objectMapper.MapColumn(ref _endaready,  extractcoldef.Columns.ENDAREADY);
				objectMapper.MapColumn(ref _recordlines,  extractcoldef.Columns.RECORDLINES);
				objectMapper.MapColumn(ref _begrecordstring,  extractcoldef.Columns.BEGRECORDSTRING);
				objectMapper.MapColumn(ref _begrecordx,  extractcoldef.Columns.BEGRECORDX);
				objectMapper.MapColumn(ref _begrecordy,  extractcoldef.Columns.BEGRECORDY);
				objectMapper.MapColumn(ref _begrecorddx,  extractcoldef.Columns.BEGRECORDDX);
				objectMapper.MapColumn(ref _begrecorddy,  extractcoldef.Columns.BEGRECORDDY);
				objectMapper.MapColumn(ref _endrecordstring,  extractcoldef.Columns.ENDRECORDSTRING);
				objectMapper.MapColumn(ref _endrecordx,  extractcoldef.Columns.ENDRECORDX);
				objectMapper.MapColumn(ref _endrecordy,  extractcoldef.Columns.ENDRECORDY);
				objectMapper.MapColumn(ref _endrecorddx,  extractcoldef.Columns.ENDRECORDDX);
				objectMapper.MapColumn(ref _endrecorddy,  extractcoldef.Columns.ENDRECORDDY);
				objectMapper.MapColumn(ref _beginpage,  extractcoldef.Columns.BEGINPAGE);
				objectMapper.MapColumn(ref _endpage,  extractcoldef.Columns.ENDPAGE);
				// coldefnum is mapped last, matching its place as the final entry of the columns
				// array. The first use of extractcoldef.Columns inside this lambda runs that
				// nested class's static initialization if it has not already run.
				objectMapper.MapColumn(ref _coldefnum,  extractcoldef.Columns.COLDEFNUM);
			});
		}
		
		/// <summary>Defines the table's frequently referenced columns as fields so that they are not created repeatedly.</summary>
		public static class Columns
		{
			/// <summary>
			/// Each entry is created from the property name via nameof, which the compiler turns
			/// into the same lowercase string used in initTableDef. Reading _tableDef here forces
			/// the outer class's static initializer to run first, so the definition passed in is
			/// already built.
			/// </summary>
			public static readonly IntegerColumn EXTRACTNUM = DatabaseColumn.Create<IntegerColumn>(nameof(extractnum), _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(nameof(itemtypenum), _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(nameof(flags), _tableDef);
			public static readonly IntegerColumn RANGEX = DatabaseColumn.Create<IntegerColumn>(nameof(rangex), _tableDef);
			public static readonly IntegerColumn RANGEY = DatabaseColumn.Create<IntegerColumn>(nameof(rangey), _tableDef);
			public static readonly IntegerColumn RANGEDX = DatabaseColumn.Create<IntegerColumn>(nameof(rangedx), _tableDef);
			public static readonly IntegerColumn RANGEDY = DatabaseColumn.Create<IntegerColumn>(nameof(rangedy), _tableDef);
			/// <summary>
			/// CharColumn is used for the four CHAR(51) columns and IntegerColumn for the rest,
			/// matching the DataType each one gets in initTableDef.
			/// </summary>
			public static readonly CharColumn BEGAREASTRING = DatabaseColumn.Create<CharColumn>(nameof(begareastring), _tableDef);
			public static readonly IntegerColumn BEGAREAX = DatabaseColumn.Create<IntegerColumn>(nameof(begareax), _tableDef);
			public static readonly IntegerColumn BEGAREAY = DatabaseColumn.Create<IntegerColumn>(nameof(begareay), _tableDef);
			public static readonly IntegerColumn BEGAREADX = DatabaseColumn.Create<IntegerColumn>(nameof(begareadx), _tableDef);
			public static readonly IntegerColumn BEGAREADY = DatabaseColumn.Create<IntegerColumn>(nameof(begaready), _tableDef);
			public static readonly CharColumn ENDAREASTRING = DatabaseColumn.Create<CharColumn>(nameof(endareastring), _tableDef);
			public static readonly IntegerColumn ENDAREAX = DatabaseColumn.Create<IntegerColumn>(nameof(endareax), _tableDef);
			public static readonly IntegerColumn ENDAREAY = DatabaseColumn.Create<IntegerColumn>(nameof(endareay), _tableDef);
			public static readonly IntegerColumn ENDAREADX = DatabaseColumn.Create<IntegerColumn>(nameof(endareadx), _tableDef);
			public static readonly IntegerColumn ENDAREADY = DatabaseColumn.Create<IntegerColumn>(nameof(endaready), _tableDef);
			public static readonly IntegerColumn RECORDLINES = DatabaseColumn.Create<IntegerColumn>(nameof(recordlines), _tableDef);
			public static readonly CharColumn BEGRECORDSTRING = DatabaseColumn.Create<CharColumn>(nameof(begrecordstring), _tableDef);
			public static readonly IntegerColumn BEGRECORDX = DatabaseColumn.Create<IntegerColumn>(nameof(begrecordx), _tableDef);
			public static readonly IntegerColumn BEGRECORDY = DatabaseColumn.Create<IntegerColumn>(nameof(begrecordy), _tableDef);
			public static readonly IntegerColumn BEGRECORDDX = DatabaseColumn.Create<IntegerColumn>(nameof(begrecorddx), _tableDef);
			public static readonly IntegerColumn BEGRECORDDY = DatabaseColumn.Create<IntegerColumn>(nameof(begrecorddy), _tableDef);
			public static readonly CharColumn ENDRECORDSTRING = DatabaseColumn.Create<CharColumn>(nameof(endrecordstring), _tableDef);
			public static readonly IntegerColumn ENDRECORDX = DatabaseColumn.Create<IntegerColumn>(nameof(endrecordx), _tableDef);
			public static readonly IntegerColumn ENDRECORDY = DatabaseColumn.Create<IntegerColumn>(nameof(endrecordy), _tableDef);
			public static readonly IntegerColumn ENDRECORDDX = DatabaseColumn.Create<IntegerColumn>(nameof(endrecorddx), _tableDef);
			public static readonly IntegerColumn ENDRECORDDY = DatabaseColumn.Create<IntegerColumn>(nameof(endrecorddy), _tableDef);
			public static readonly IntegerColumn BEGINPAGE = DatabaseColumn.Create<IntegerColumn>(nameof(beginpage), _tableDef);
			public static readonly IntegerColumn ENDPAGE = DatabaseColumn.Create<IntegerColumn>(nameof(endpage), _tableDef);
			public static readonly IntegerColumn COLDEFNUM = DatabaseColumn.Create<IntegerColumn>(nameof(coldefnum), _tableDef);
			/// <summary>
			/// All lists the thirty-one columns in the same order as the columns array. Static
			/// field initializers run in textual order, so every entry above is already assigned
			/// when this array is built.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { EXTRACTNUM, ITEMTYPENUM, FLAGS, RANGEX, RANGEY, RANGEDX, RANGEDY, BEGAREASTRING, BEGAREAX, BEGAREAY, BEGAREADX, BEGAREADY, ENDAREASTRING, ENDAREAX, ENDAREAY, ENDAREADX, ENDAREADY, RECORDLINES, BEGRECORDSTRING, BEGRECORDX, BEGRECORDY, BEGRECORDDX, BEGRECORDDY, ENDRECORDSTRING, ENDRECORDX, ENDRECORDY, ENDRECORDDX, ENDRECORDDY, BEGINPAGE, ENDPAGE, COLDEFNUM });
		}
		
		
		/// <summary>
		/// Built once, when the type is initialized. GetTableDefinition and every Columns entry
		/// read this single instance.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>Internal method that builds the schema information for this table.</summary>
		internal static TableDefinition initTableDef()
		{
			// Local helper that sets the framework flags on a ColumnDefinition and returns the
			// same object, so it can be used inline in the array. IsIdentity is set to false for
			// every column; isPrimary and maxNumKey stay false and 0 unless passed.
			ColumnDefinition define(ColumnDefinition column, string property, bool isPrimary = false, int maxNumKey = 0)
			{
				// Property records the backing field's name as a plain string. The compiler does
				// not check it against the field, so a renamed field such as _extractnum has to be
				// renamed here by hand.
				column.Property = property;
				column.IsPrimary = isPrimary;
				column.IsIdentity = false;
				column.MaxNumKey = maxNumKey;
				return column;
			}

			// Order matters, because the index definitions below pick columns by position:
			// columns[0] is extractnum, columns[1] is itemtypenum and columns[30] is coldefnum.
			// Inserting a column earlier in the list would shift those positions. Only coldefnum
			// is primary, and only it passes a maxNumKey, 519.
			ColumnDefinition[] columns = new ColumnDefinition[] {
				define(new ColumnDefinition("extractnum", DataType.INTEGER), "_extractnum"),
				define(new ColumnDefinition("itemtypenum", DataType.INTEGER), "_itemtypenum"),
				define(new ColumnDefinition("flags", DataType.INTEGER), "_flags"),
				define(new ColumnDefinition("rangex", DataType.INTEGER), "_rangex"),
				define(new ColumnDefinition("rangey", DataType.INTEGER), "_rangey"),
				define(new ColumnDefinition("rangedx", DataType.INTEGER), "_rangedx"),
				define(new ColumnDefinition("rangedy", DataType.INTEGER), "_rangedy"),
				define(new ColumnDefinition("begareastring", DataType.CHAR, 51L), "_begareastring"),
				define(new ColumnDefinition("begareax", DataType.INTEGER), "_begareax"),
				define(new ColumnDefinition("begareay", DataType.INTEGER), "_begareay"),
				define(new ColumnDefinition("begareadx", DataType.INTEGER), "_begareadx"),
				define(new ColumnDefinition("begaready", DataType.INTEGER), "_begaready"),
				define(new ColumnDefinition("endareastring", DataType.CHAR, 51L), "_endareastring"),
				define(new ColumnDefinition("endareax", DataType.INTEGER), "_endareax"),
				define(new ColumnDefinition("endareay", DataType.INTEGER), "_endareay"),
				define(new ColumnDefinition("endareadx", DataType.INTEGER), "_endareadx"),
				define(new ColumnDefinition("endaready", DataType.INTEGER), "_endaready"),
				define(new ColumnDefinition("recordlines", DataType.INTEGER), "_recordlines"),
				define(new ColumnDefinition("begrecordstring", DataType.CHAR, 51L), "_begrecordstring"),
				define(new ColumnDefinition("begrecordx", DataType.INTEGER), "_begrecordx"),
				define(new ColumnDefinition("begrecordy", DataType.INTEGER), "_begrecordy"),
				define(new ColumnDefinition("begrecorddx", DataType.INTEGER), "_begrecorddx"),
				define(new ColumnDefinition("begrecorddy", DataType.INTEGER), "_begrecorddy"),
				define(new ColumnDefinition("endrecordstring", DataType.CHAR, 51L), "_endrecordstring"),
				define(new ColumnDefinition("endrecordx", DataType.INTEGER), "_endrecordx"),
				define(new ColumnDefinition("endrecordy", DataType.INTEGER), "_endrecordy"),
				define(new ColumnDefinition("endrecorddx", DataType.INTEGER), "_endrecorddx"),
				define(new ColumnDefinition("endrecorddy", DataType.INTEGER), "_endrecorddy"),
				define(new ColumnDefinition("beginpage", DataType.INTEGER), "_beginpage"),
				define(new ColumnDefinition("endpage", DataType.INTEGER), "_endpage"),
				define(new ColumnDefinition("coldefnum", DataType.INTEGER), "_coldefnum", true, 519) };
			// extractcoldef1 covers extractnum followed by itemtypenum, and extractcoldef2 covers
			// coldefnum alone; both are placed in DbSpace.DEFAULT.
			IndexDefinition[] indexes = new IndexDefinition[] { new IndexDefinition("extractcoldef1", new ColumnDefinition[]{ columns[0], columns[1] } , DbSpace.DEFAULT), new IndexDefinition("extractcoldef2", new ColumnDefinition[]{ columns[30] } , DbSpace.DEFAULT)};
			// Only the second index is marked unique. As a result, no two rows may share a
			// coldefnum, while many rows may share the same extractnum and itemtypenum pair.
			indexes[1].IsUnique = true;
			// The typeof(extractcoldef) argument ties the definition back to this class, and the
			// table name string and DbSpace.DEFAULT are fixed here as well.
			return new TableDefinition("extractcoldef", columns, indexes, DbSpace.DEFAULT, typeof(extractcoldef), "dranerel");
		}

		/// <summary>
		/// String constants for places that need a column name at compile time, such as attribute
		/// arguments or switch cases, where the Columns objects cannot be used.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Values are plain literals, not derived by nameof, so renaming a property leaves them
			/// unchanged. Each one repeats the name given in initTableDef.
			/// </summary>
			public const string EXTRACTNUM = "extractnum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string FLAGS = "flags";
			public const string RANGEX = "rangex";
			public const string RANGEY = "rangey";
			public const string RANGEDX = "rangedx";
			public const string RANGEDY = "rangedy";
			public const string BEGAREASTRING = "begareastring";
			public const string BEGAREAX = "begareax";
			public const string BEGAREAY = "begareay";
			public const string BEGAREADX = "begareadx";
			public const string BEGAREADY = "begaready";
			public const string ENDAREASTRING = "endareastring";
			public const string ENDAREAX = "endareax";
			public const string ENDAREAY = "endareay";
			public const string ENDAREADX = "endareadx";
			public const string ENDAREADY = "endaready";
			public const string RECORDLINES = "recordlines";
			public const string BEGRECORDSTRING = "begrecordstring";
			public const string BEGRECORDX = "begrecordx";
			public const string BEGRECORDY = "begrecordy";
			public const string BEGRECORDDX = "begrecorddx";
			public const string BEGRECORDDY = "begrecorddy";
			public const string ENDRECORDSTRING = "endrecordstring";
			public const string ENDRECORDX = "endrecordx";
			public const string ENDRECORDY = "endrecordy";
			public const string ENDRECORDDX = "endrecorddx";
			public const string ENDRECORDDY = "endrecorddy";
			public const string BEGINPAGE = "beginpage";
			public const string ENDPAGE = "endpage";
			public const string COLDEFNUM = "coldefnum";
		}


		/// <summary>Sets Max Key value for blank member(s) of the primary key.</summary>
		public  override void SetMaxnumKey(string dataSourceName)
		{
			// An unset long field holds 0, so 0 is treated as "no key yet". Any nonzero value is
			// kept unchanged and is not checked here against other rows.
			if (coldefnum == 0) //coldefnum is a primary key.
			 {
				// The key is drawn from KeyGenerator for the given data source under
				// LegacyKeys.COLDEFNum. It is written through the property, so it passes through
				// setFieldIfDifferent like any other assignment. A later call does nothing once
				// the value is nonzero.
				coldefnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.COLDEFNum);
			}
		}

		/// <summary>Indicator for whether or not an object has its own non-standard key generation method</summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Always false for this type, so the class declares no non-standard key generation of
			// its own.
			get { return false; }
		}
	}
}
