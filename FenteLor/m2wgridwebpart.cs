/*
 * Maps one row of the m2wgridwebpart table onto a Meldanix.Data.DataObject: the grid's scroll
 * width and height, a context string, a page size, a frozen column count and a flags value. Each
 * public property writes its private backing field through setFieldIfDifferent. InitializeColumns
 * binds those same fields by reference to the column objects in Columns. Every column object is
 * built against the one static TableDefinition from initTableDef, which GetTableDefinition returns
 * for every instance. No key is generated here, so webpartnum holds whatever value a caller
 * assigns.
 */
using Meldanix.Data;

namespace FenteLor
{
	#pragma warning disable IDE1006
	#pragma warning disable CA2243
	#pragma warning disable CA1034
	#pragma warning disable CA1056
	#pragma warning disable CA2227
	#pragma warning disable CA2237
	#pragma warning disable CA1810
	#pragma warning disable CA1707
	#pragma warning restore IDE1006 // Naming Styles
	#pragma warning restore CA2243 // Attribute string literals should parse correctly
	#pragma warning restore CA1034 // Nested types should not be visible
	#pragma warning restore CA1056 // URI-like properties should not be strings
	#pragma warning restore CA2227 // Collection properties should be read only
	#pragma warning restore CA2237 // Mark ISerializable types with serializable.
	#pragma warning restore CA1810 // Initialize reference type static fields inline
	#pragma warning restore CA1707 // Identifiers should not contain underscores
	[System.Serializable()]
	public sealed partial class m2wgridwebpart : Meldanix.Data.DataObject
	{
		/// <summary>
		/// The row key. SetMaxnumKey is empty, so on a new object this stays 0 until a caller sets
		/// it.
		/// </summary>
		private long _webpartnum;
		/// <summary>
		/// The string fields start at the shared ONBASE_DEFAULT_STRING instead of null, and the
		/// long fields start at 0, so a fresh object already has a value for all seven columns.
		/// </summary>
		private string _scrollwidth = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _scrollheight = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _contextvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _mwpagesize;
		private long _frozencolumncount;
		private long _flags;

		#region Data Members

		/// <summary>
		///pk
		/// </summary>
		public long webpartnum
		{
			get { return _webpartnum; }
			// Each setter passes a literal equal to the matching ColumnNames constant. Renaming a
			// column means changing this literal, the constant and the name in initTableDef
			// together.
			set { setFieldIfDifferent(ref _webpartnum, value, "webpartnum"); }
		}

		/// <summary>
		///max width of the grid
		/// </summary>
		public string scrollwidth
		{
			get { return _scrollwidth; }
			// Width and height are kept as strings, not numbers, and initTableDef declares each of
			// their columns 10 characters wide.
			set { setFieldIfDifferent(ref _scrollwidth, value, "scrollwidth"); }
		}

		/// <summary>
		///max height of the grid
		/// </summary>
		public string scrollheight
		{
			get { return _scrollheight; }
			set { setFieldIfDifferent(ref _scrollheight, value, "scrollheight"); }
		}

		/// <summary>
		///context for the grid
		/// </summary>
		public string contextvalue
		{
			// initTableDef declares this column 255 characters wide, the widest string column of
			// this table.
			get { return _contextvalue; }
			set { setFieldIfDifferent(ref _contextvalue, value, "contextvalue"); }
		}

		/// <summary>
		///max number of rows to display on a page
		/// </summary>
		public long mwpagesize
		{
			get { return _mwpagesize; }
			set { setFieldIfDifferent(ref _mwpagesize, value, "mwpagesize"); }
		}

		/// <summary>
		///number of columns that are currently frozen
		/// </summary>
		public long frozencolumncount
		{
			get { return _frozencolumncount; }
			set { setFieldIfDifferent(ref _frozencolumncount, value, "frozencolumncount"); }
		}

		/// <summary>
		///flag value controls the webpart display/behavior
		/// </summary>
		public long flags
		{
			// All bits are stored together in one integer column. No bit is read or tested in this
			// class.
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}


		#endregion
		#region Constructors

		public m2wgridwebpart():base()
		{
		}

		#endregion

		#region Table Information

		/// <summary>
		/// This is built once per type by initTableDef during static initialization, and
		/// GetTableDefinition hands this same object to every instance.
		/// </summary>
		[System.NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public static class ColumnNames
		{
			public const string WEBPARTNUM = "webpartnum";
			public const string SCROLLWIDTH = "scrollwidth";
			public const string SCROLLHEIGHT = "scrollheight";
			public const string CONTEXTVALUE = "contextvalue";
			public const string MWPAGESIZE = "mwpagesize";
			public const string FROZENCOLUMNCOUNT = "frozencolumncount";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// This lazily caches the class name, which is the same text as the table name passed to
		/// TableDefinition. If two threads do the first read at once, both assign, but both write
		/// the same string.
		/// </summary>
		private static string _tableName;

		public static string TableName
		{
			get
			{
				if( _tableName == null )
				{
					_tableName = typeof( m2wgridwebpart ).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Columns is a nested type whose fields are created on its first use. Reading _tableDef
		/// there runs the outer class's static initializer first if it has not yet run, so each
		/// column is built against a finished definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn WEBPARTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WEBPARTNUM, _tableDef);
			public static readonly CharColumn SCROLLWIDTH = DatabaseColumn.Create<CharColumn>(ColumnNames.SCROLLWIDTH, _tableDef);
			public static readonly CharColumn SCROLLHEIGHT = DatabaseColumn.Create<CharColumn>(ColumnNames.SCROLLHEIGHT, _tableDef);
			public static readonly CharColumn CONTEXTVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.CONTEXTVALUE, _tableDef);
			public static readonly IntegerColumn MWPAGESIZE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MWPAGESIZE, _tableDef);
			public static readonly IntegerColumn FROZENCOLUMNCOUNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FROZENCOLUMNCOUNT, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			/// <summary>
			/// All lists the seven columns in the same order as the columns array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(WEBPARTNUM,
				SCROLLWIDTH,
				SCROLLHEIGHT,
				CONTEXTVALUE,
				MWPAGESIZE,
				FROZENCOLUMNCOUNT,
				FLAGS);
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The map action hands each backing field to the mapper by reference, so the mapper
			// works on the fields themselves rather than through the property setters. A field
			// added here also needs a ColumnDefinition whose Property names it.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _webpartnum, Columns.WEBPARTNUM);
				objectMapper.MapColumn(ref _scrollwidth, Columns.SCROLLWIDTH);
				objectMapper.MapColumn(ref _scrollheight, Columns.SCROLLHEIGHT);
				objectMapper.MapColumn(ref _contextvalue, Columns.CONTEXTVALUE);
				objectMapper.MapColumn(ref _mwpagesize, Columns.MWPAGESIZE);
				objectMapper.MapColumn(ref _frozencolumncount, Columns.FROZENCOLUMNCOUNT);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});

		}

		/// <summary>
		/// Allocates no key, so webpartnum keeps the value it already has when this is called.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			// Order in this array matters: the index below picks its column by position, so
			// reordering entries would move the index onto another column.
			ColumnDefinition[] columns = new ColumnDefinition[7];
			// Property holds the private field name, not the public property name, so renaming
			// _webpartnum also means changing this string.
			columns[0] = new ColumnDefinition("webpartnum", DataType.Integer)
			{
				Property = "_webpartnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			columns[1] = new ColumnDefinition("scrollwidth", DataType.Char, 10)
			{
				Property = "_scrollwidth",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			columns[2] = new ColumnDefinition("scrollheight", DataType.Char, 10)
			{
				Property = "_scrollheight",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			columns[3] = new ColumnDefinition("contextvalue", DataType.Char, 255)
			{
				Property = "_contextvalue",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			columns[4] = new ColumnDefinition("mwpagesize", DataType.Integer)
			{
				Property = "_mwpagesize",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			columns[5] = new ColumnDefinition("frozencolumncount", DataType.Integer)
			{
				Property = "_frozencolumncount",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			columns[6] = new ColumnDefinition("flags", DataType.Integer)
			{
				Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			IndexDefinition[] indices = new IndexDefinition[1];
			// This is a single-column index on webpartnum with IsUnique left unset, unlike the key
			// index of m2wparameterconfig.
			indices[0] = new IndexDefinition("m2wgridwebpart1", new ColumnDefinition[]{ columns[0],}, Meldanix.Data.DbSpace.DataCurrent);
			return new TableDefinition("m2wgridwebpart", columns, indices, Meldanix.Data.DbSpace.DataCurrent, typeof(m2wgridwebpart), "dranerel");
		}
		#endregion
	}
}
