/*
 * Maps one row of the wfgfxstyle table to an object with 22 values: a style number, scope
 * identifiers and version, header and body fill settings, stroke, font, opacity and flags.
 * initTableDef runs once during static initialization and builds the shared column and index
 * definition. Columns creates typed column handles against that same definition. InitializeColumns
 * registers a mapping that ties each backing field to its handle. Each property setter passes its
 * value and column name to setFieldIfDifferent. SetMaxnumKey gives stylenum a generated key, but
 * only while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor 
{
	/// <remarks>
	/// 
	/// <para>Table:<br /><code>wfgfxstyle</code></para>
	/// <para>Data Source:<br />
	/// <code>WFGFXSTYLE</code>
	/// </para>
	/// </remarks>
	[Serializable]
	public  sealed  class  wfgfxstyle  : Meldanix.Data.DataObject 
	{

		/// <summary>
		/// Built once by initTableDef while the type's static fields are initialized. Every
		/// instance, through GetTableDefinition, and every handle in Columns uses this same object.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		
		
		/// <summary>
		/// The long fields start at zero on a new instance. For _stylenum, zero is the value
		/// SetMaxnumKey treats as having no key yet.
		/// </summary>
		private long _stylenum;
		private long _scopetype;
		private long _scope;
		private long _hdrfilltype;
		private long _hdrfillcolor1;
		private long _hdrfillcolor2;
		private long _hdrfillcolor3;
		private long _hdrfillangle;
		private long _filltype;
		private long _fillcolor1;
		private long _fillcolor2;
		private long _fillcolor3;
		private long _fillangle;
		private long _stroketype;
		private long _strokethickness;
		private long _strokecolor;
		private long _fontsize;
		/// <summary>
		/// Starts at the shared default string constant instead of null, so an unsaved object
		/// already holds a string value.
		/// </summary>
		private string _fontface = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _fontcolor;
		private long _opacity;
		private long _flags;
		private long _scopever;

		
		/// <summary>
		/// The TableDefinition for the wfgfxstyle table.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() 
		{
			// Returns the static definition, so every wfgfxstyle instance reports the same object.
			return _tableDef;
		}

		
		/// <summary>
		/// Backs the primary-key column. Setting it back to 0 lets a later SetMaxnumKey call
		/// replace it with a generated key.
		/// </summary>
		public long stylenum 
		{
			get 
			{
				return _stylenum;
			}
			set 
			{
				// Each setter passes the literal column name. These strings match ColumnNames and
				// the names in initTableDef, so a rename has to change all of them together.
				setFieldIfDifferent(ref _stylenum, value, "stylenum");
			}
		}
		
		public long scopetype 
		{
			get 
			{
				return _scopetype;
			}
			set 
			{
				setFieldIfDifferent(ref _scopetype, value, "scopetype");
			}
		}
		
		public long scope 
		{
			get 
			{
				return _scope;
			}
			set 
			{
				setFieldIfDifferent(ref _scope, value, "scope");
			}
		}
		
		public long hdrfilltype 
		{
			get 
			{
				return _hdrfilltype;
			}
			set 
			{
				setFieldIfDifferent(ref _hdrfilltype, value, "hdrfilltype");
			}
		}
		
		public long hdrfillcolor1 
		{
			get 
			{
				return _hdrfillcolor1;
			}
			set 
			{
				setFieldIfDifferent(ref _hdrfillcolor1, value, "hdrfillcolor1");
			}
		}
		
		public long hdrfillcolor2 
		{
			get 
			{
				return _hdrfillcolor2;
			}
			set 
			{
				setFieldIfDifferent(ref _hdrfillcolor2, value, "hdrfillcolor2");
			}
		}
		
		public long hdrfillcolor3 
		{
			get 
			{
				return _hdrfillcolor3;
			}
			set 
			{
				setFieldIfDifferent(ref _hdrfillcolor3, value, "hdrfillcolor3");
			}
		}
		
		public long hdrfillangle 
		{
			get 
			{
				return _hdrfillangle;
			}
			set 
			{
				setFieldIfDifferent(ref _hdrfillangle, value, "hdrfillangle");
			}
		}
		
		public long filltype 
		{
			get 
			{
				return _filltype;
			}
			set 
			{
				setFieldIfDifferent(ref _filltype, value, "filltype");
			}
		}
		
		public long fillcolor1 
		{
			get 
			{
				return _fillcolor1;
			}
			set 
			{
				setFieldIfDifferent(ref _fillcolor1, value, "fillcolor1");
			}
		}
		
		public long fillcolor2 
		{
			get 
			{
				return _fillcolor2;
			}
			set 
			{
				setFieldIfDifferent(ref _fillcolor2, value, "fillcolor2");
			}
		}
		
		public long fillcolor3 
		{
			get 
			{
				return _fillcolor3;
			}
			set 
			{
				setFieldIfDifferent(ref _fillcolor3, value, "fillcolor3");
			}
		}
		
		public long fillangle 
		{
			get 
			{
				return _fillangle;
			}
			set 
			{
				setFieldIfDifferent(ref _fillangle, value, "fillangle");
			}
		}
		
		public long stroketype 
		{
			get 
			{
				return _stroketype;
			}
			set 
			{
				setFieldIfDifferent(ref _stroketype, value, "stroketype");
			}
		}
		
		public long strokethickness 
		{
			get 
			{
				return _strokethickness;
			}
			set 
			{
				setFieldIfDifferent(ref _strokethickness, value, "strokethickness");
			}
		}
		
		public long strokecolor 
		{
			get 
			{
				return _strokecolor;
			}
			set 
			{
				setFieldIfDifferent(ref _strokecolor, value, "strokecolor");
			}
		}
		
		public long fontsize 
		{
			get 
			{
				return _fontsize;
			}
			set 
			{
				setFieldIfDifferent(ref _fontsize, value, "fontsize");
			}
		}
		/// <summary>
		/// Maximum Allowed Length: 64
		/// </summary>
		public string fontface 
		{
			get 
			{
				return _fontface;
			}
			set 
			{
				// The setter does no length check. The 64-character limit exists only as the
				// length given to the Char column in initTableDef.
				setFieldIfDifferent(ref _fontface, value, "fontface");
			}
		}
		
		public long fontcolor 
		{
			get 
			{
				return _fontcolor;
			}
			set 
			{
				setFieldIfDifferent(ref _fontcolor, value, "fontcolor");
			}
		}
		
		public long opacity 
		{
			get 
			{
				return _opacity;
			}
			set 
			{
				setFieldIfDifferent(ref _opacity, value, "opacity");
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
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		
		public long scopever 
		{
			get 
			{
				return _scopever;
			}
			set 
			{
				setFieldIfDifferent(ref _scopever, value, "scopever");
			}
		}

		/// <summary>
		/// The name of the table that this schema object represents.
		/// </summary>
		public static string TableName 
		{
			get 
			{
				// Lazily filled with the type's own name, "wfgfxstyle", which is the same text
				// passed as the table name in initTableDef. If two threads read this at first use,
				// both assign the same string.
				if (_tableName == null) 
				{
					_tableName = typeof(wfgfxstyle).Name;
				}
				return _tableName;
			}
		}


		
		/// <summary>
		/// A new instance keeps its field defaults, so stylenum stays 0 until it is set or
		/// SetMaxnumKey runs.
		/// </summary>
		public wfgfxstyle() {}


		/// <summary>
		/// The null initializer equals the default value, so placing this field after TableName
		/// does not change what the getter sees.
		/// </summary>
		private static string _tableName = null;

		/// <summary>
		/// Initializes the columns in the database.
		/// </summary>
		/// <param name="builder">The builder that will initialize the columns.</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate captures this instance. Because each field is passed by ref, the mapper
			// can read or write the field directly, without going through the property setters.
			// The mapping order follows the order of the columns in initTableDef.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._stylenum, Columns.STYLENUM);
				objectMapper.MapColumn(ref this._scopetype, Columns.SCOPETYPE);
				objectMapper.MapColumn(ref this._scope, Columns.SCOPE);
				objectMapper.MapColumn(ref this._hdrfilltype, Columns.HDRFILLTYPE);
				objectMapper.MapColumn(ref this._hdrfillcolor1, Columns.HDRFILLCOLOR1);
				objectMapper.MapColumn(ref this._hdrfillcolor2, Columns.HDRFILLCOLOR2);
				objectMapper.MapColumn(ref this._hdrfillcolor3, Columns.HDRFILLCOLOR3);
				objectMapper.MapColumn(ref this._hdrfillangle, Columns.HDRFILLANGLE);
				objectMapper.MapColumn(ref this._filltype, Columns.FILLTYPE);
				objectMapper.MapColumn(ref this._fillcolor1, Columns.FILLCOLOR1);
				objectMapper.MapColumn(ref this._fillcolor2, Columns.FILLCOLOR2);
				objectMapper.MapColumn(ref this._fillcolor3, Columns.FILLCOLOR3);
				objectMapper.MapColumn(ref this._fillangle, Columns.FILLANGLE);
				objectMapper.MapColumn(ref this._stroketype, Columns.STROKETYPE);
				objectMapper.MapColumn(ref this._strokethickness, Columns.STROKETHICKNESS);
				objectMapper.MapColumn(ref this._strokecolor, Columns.STROKECOLOR);
				objectMapper.MapColumn(ref this._fontsize, Columns.FONTSIZE);
				// fontface is the only string field, and it is paired with a CharColumn; every
				// other field here is paired with an IntegerColumn.
				objectMapper.MapColumn(ref this._fontface, Columns.FONTFACE);
				objectMapper.MapColumn(ref this._fontcolor, Columns.FONTCOLOR);
				objectMapper.MapColumn(ref this._opacity, Columns.OPACITY);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
				objectMapper.MapColumn(ref this._scopever, Columns.SCOPEVER);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Example: a fresh object has stylenum 0, so it receives a key from GenerateLegacyKey
			// for the given data source. An object whose stylenum is already 42 keeps 42. The
			// assignment goes through the property setter, not the field.
			if(this.stylenum == 0)
				this.stylenum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.StyleNum);
		}

		/// <summary>
		/// Each handle is created from wfgfxstyle._tableDef. Reading that static field forces the
		/// outer type's static initialization to run, so the definition already exists when these
		/// handles are built.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn STYLENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("stylenum", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn SCOPETYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("scopetype", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn SCOPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("scope", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn HDRFILLTYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("hdrfilltype", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn HDRFILLCOLOR1 = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("hdrfillcolor1", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn HDRFILLCOLOR2 = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("hdrfillcolor2", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn HDRFILLCOLOR3 = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("hdrfillcolor3", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn HDRFILLANGLE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("hdrfillangle", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn FILLTYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("filltype", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn FILLCOLOR1 = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fillcolor1", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn FILLCOLOR2 = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fillcolor2", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn FILLCOLOR3 = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fillcolor3", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn FILLANGLE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fillangle", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn STROKETYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("stroketype", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn STROKETHICKNESS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("strokethickness", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn STROKECOLOR = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("strokecolor", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn FONTSIZE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fontsize", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.CharColumn FONTFACE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("fontface", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn FONTCOLOR = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fontcolor", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn OPACITY = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("opacity", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", wfgfxstyle._tableDef);
			public static readonly Meldanix.Data.IntegerColumn SCOPEVER = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("scopever", wfgfxstyle._tableDef);
			/// <summary>
			/// All lists the 22 handles in the same order as the columns in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {STYLENUM, SCOPETYPE, SCOPE, HDRFILLTYPE, HDRFILLCOLOR1, HDRFILLCOLOR2, HDRFILLCOLOR3, HDRFILLANGLE, FILLTYPE, FILLCOLOR1, FILLCOLOR2, FILLCOLOR3, FILLANGLE, STROKETYPE, STROKETHICKNESS, STROKECOLOR, FONTSIZE, FONTFACE, FONTCOLOR, OPACITY, FLAGS, SCOPEVER});
		}

		/// <summary>
		/// Plain string constants with the same names used by Columns and the setters. Because they
		/// are const, callers compile the text in directly.
		/// </summary>
		public static class ColumnNames
		{
			public const string STYLENUM = "stylenum";
			public const string SCOPETYPE = "scopetype";
			public const string SCOPE = "scope";
			public const string HDRFILLTYPE = "hdrfilltype";
			public const string HDRFILLCOLOR1 = "hdrfillcolor1";
			public const string HDRFILLCOLOR2 = "hdrfillcolor2";
			public const string HDRFILLCOLOR3 = "hdrfillcolor3";
			public const string HDRFILLANGLE = "hdrfillangle";
			public const string FILLTYPE = "filltype";
			public const string FILLCOLOR1 = "fillcolor1";
			public const string FILLCOLOR2 = "fillcolor2";
			public const string FILLCOLOR3 = "fillcolor3";
			public const string FILLANGLE = "fillangle";
			public const string STROKETYPE = "stroketype";
			public const string STROKETHICKNESS = "strokethickness";
			public const string STROKECOLOR = "strokecolor";
			public const string FONTSIZE = "fontsize";
			public const string FONTFACE = "fontface";
			public const string FONTCOLOR = "fontcolor";
			public const string OPACITY = "opacity";
			public const string FLAGS = "flags";
			public const string SCOPEVER = "scopever";
		}
		/// <summary>
		/// This method gets called internally during Save.
		/// Users should not call this method.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Always false for this type, whatever the instance's state.
				return false;
			}
		}
		
		/// <summary>
		/// Used internally to initialize the table definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The array size must equal the number of columns filled in below. The index
			// definitions further down refer to columns by their position in this array.
			ColumnDefinition[] cols = new ColumnDefinition[22];
			cols[0] = new ColumnDefinition("stylenum", DataType.Integer);
			// Property holds the backing field's name as text, so the compiler will not flag a
			// mismatch if the field is renamed.
			cols[0].Property = "_stylenum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			// stylenum is the only column in this table with a non-zero MaxNumKey; every other
			// column sets it to 0.
			cols[0].MaxNumKey = 560;
			cols[1] = new ColumnDefinition("scopetype", DataType.Integer);
			cols[1].Property = "_scopetype";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition("scope", DataType.Integer);
			cols[2].Property = "_scope";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new ColumnDefinition("hdrfilltype", DataType.Integer);
			cols[3].Property = "_hdrfilltype";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new ColumnDefinition("hdrfillcolor1", DataType.Integer);
			cols[4].Property = "_hdrfillcolor1";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			cols[5] = new ColumnDefinition("hdrfillcolor2", DataType.Integer);
			cols[5].Property = "_hdrfillcolor2";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			cols[6] = new ColumnDefinition("hdrfillcolor3", DataType.Integer);
			cols[6].Property = "_hdrfillcolor3";
			cols[6].IsPrimary = false;
			cols[6].IsIdentity = false;
			cols[6].MaxNumKey = 0;
			cols[7] = new ColumnDefinition("hdrfillangle", DataType.Integer);
			cols[7].Property = "_hdrfillangle";
			cols[7].IsPrimary = false;
			cols[7].IsIdentity = false;
			cols[7].MaxNumKey = 0;
			cols[8] = new ColumnDefinition("filltype", DataType.Integer);
			cols[8].Property = "_filltype";
			cols[8].IsPrimary = false;
			cols[8].IsIdentity = false;
			cols[8].MaxNumKey = 0;
			cols[9] = new ColumnDefinition("fillcolor1", DataType.Integer);
			cols[9].Property = "_fillcolor1";
			cols[9].IsPrimary = false;
			cols[9].IsIdentity = false;
			cols[9].MaxNumKey = 0;
			cols[10] = new ColumnDefinition("fillcolor2", DataType.Integer);
			cols[10].Property = "_fillcolor2";
			cols[10].IsPrimary = false;
			cols[10].IsIdentity = false;
			cols[10].MaxNumKey = 0;
			cols[11] = new ColumnDefinition("fillcolor3", DataType.Integer);
			cols[11].Property = "_fillcolor3";
			cols[11].IsPrimary = false;
			cols[11].IsIdentity = false;
			cols[11].MaxNumKey = 0;
			cols[12] = new ColumnDefinition("fillangle", DataType.Integer);
			cols[12].Property = "_fillangle";
			cols[12].IsPrimary = false;
			cols[12].IsIdentity = false;
			cols[12].MaxNumKey = 0;
			cols[13] = new ColumnDefinition("stroketype", DataType.Integer);
			cols[13].Property = "_stroketype";
			cols[13].IsPrimary = false;
			cols[13].IsIdentity = false;
			cols[13].MaxNumKey = 0;
			cols[14] = new ColumnDefinition("strokethickness", DataType.Integer);
			cols[14].Property = "_strokethickness";
			cols[14].IsPrimary = false;
			cols[14].IsIdentity = false;
			cols[14].MaxNumKey = 0;
			cols[15] = new ColumnDefinition("strokecolor", DataType.Integer);
			cols[15].Property = "_strokecolor";
			cols[15].IsPrimary = false;
			cols[15].IsIdentity = false;
			cols[15].MaxNumKey = 0;
			cols[16] = new ColumnDefinition("fontsize", DataType.Integer);
			cols[16].Property = "_fontsize";
			cols[16].IsPrimary = false;
			cols[16].IsIdentity = false;
			cols[16].MaxNumKey = 0;
			// The third argument sets the Char column's length to 64.
			cols[17] = new ColumnDefinition("fontface", DataType.Char, 64);
			cols[17].Property = "_fontface";
			cols[17].IsPrimary = false;
			cols[17].IsIdentity = false;
			cols[17].MaxNumKey = 0;
			cols[18] = new ColumnDefinition("fontcolor", DataType.Integer);
			cols[18].Property = "_fontcolor";
			cols[18].IsPrimary = false;
			cols[18].IsIdentity = false;
			cols[18].MaxNumKey = 0;
			cols[19] = new ColumnDefinition("opacity", DataType.Integer);
			cols[19].Property = "_opacity";
			cols[19].IsPrimary = false;
			cols[19].IsIdentity = false;
			cols[19].MaxNumKey = 0;
			cols[20] = new ColumnDefinition("flags", DataType.Integer);
			cols[20].Property = "_flags";
			cols[20].IsPrimary = false;
			cols[20].IsIdentity = false;
			cols[20].MaxNumKey = 0;
			cols[21] = new ColumnDefinition("scopever", DataType.Integer);
			cols[21].Property = "_scopever";
			cols[21].IsPrimary = false;
			cols[21].IsIdentity = false;
			cols[21].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[2];
			// A unique index on stylenum alone, which matches its IsPrimary flag.
			indexes[0] = new IndexDefinition("wfgfxstyle1", new ColumnDefinition[] {cols[0]}, DbSpace.Primary);
			indexes[0].IsUnique = true;
			// Covers scopetype, scope and scopever, taken by array position. IsUnique is not set
			// for this index here. Reordering cols without updating these positions would change
			// which columns it covers.
			indexes[1] = new IndexDefinition("wfgfxstyle2", new ColumnDefinition[] {cols[1], cols[2], cols[21]}, DbSpace.Primary);

			// Combines the columns, the indexes, the storage space and the owning type into the
			// single definition kept in _tableDef.
			return new TableDefinition("wfgfxstyle", cols, indexes, DbSpace.Primary, typeof(wfgfxstyle), "dranerel");

		}
	}
}
