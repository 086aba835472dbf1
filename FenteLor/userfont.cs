/*
 * Maps one font setting per (usernum, fontnum) pair onto a DataObject subclass with sixteen Int64
 * fields and one String field. initTableDef builds the table definition once, when the type is
 * initialized. GetTableDefinition and the nested Columns handles both use that shared definition.
 * InitializeColumns gives the builder a lambda that passes each backing field by ref to its
 * column, so the mapper gets the field itself rather than the property. Property writes go through
 * setFieldIfDifferent with the column name. Each column name is written out in the setters,
 * Columns, ColumnNames and initTableDef, and all four must agree.
 */
using System;
using Meldanix.Data;
using System.Linq.Expressions;
using FenteLor;
namespace FenteLor
{
/// <summary>
/// One instance holds one row. The two key fields start at 0, and nothing in this class assigns
/// them, so their values come only from callers or through the mapper.
/// </summary>
[Serializable]
	public sealed class userfont: DataObject
	{
		/// <summary>
		/// Returns the static definition, so every instance reports the same object built once by
		/// initTableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// usernum and fontnum together form the primary key, since both are IsPrimary in
		/// initTableDef.
		/// </summary>
		private Int64 _usernum;
		public Int64 usernum
		{
			get { return this._usernum; }
			set
			{
				// Passes the backing field by ref, the new value, and the column name. The string
				// is the same text used for this column in Columns, ColumnNames and initTableDef,
				// so a rename must touch all four.
				this.setFieldIfDifferent(ref this._usernum, value, "usernum");
			}
		}
		private Int64 _fontnum;
		public Int64 fontnum
		{
			get { return this._fontnum; }
			set
			{
				this.setFieldIfDifferent(ref this._fontnum, value, "fontnum");
			}
		}
		/// <summary>
		/// Starts from a shared default string constant rather than null, while every Int64 field
		/// starts at 0. The column is declared as Char of length 32 in initTableDef.
		/// </summary>
		private String _fontfacename = Common.Default.ONBASE_DEFAULT_STRING;
		public String fontfacename
		{
			get { return this._fontfacename; }
			set
			{
				this.setFieldIfDifferent(ref this._fontfacename, value, "fontfacename");
			}
		}
		private Int64 _fontheight;
		public Int64 fontheight
		{
			get { return this._fontheight; }
			set
			{
				this.setFieldIfDifferent(ref this._fontheight, value, "fontheight");
			}
		}
		private Int64 _fontwidth;
		public Int64 fontwidth
		{
			get { return this._fontwidth; }
			set
			{
				this.setFieldIfDifferent(ref this._fontwidth, value, "fontwidth");
			}
		}
		private Int64 _fontescapement;
		public Int64 fontescapement
		{
			get { return this._fontescapement; }
			set
			{
				this.setFieldIfDifferent(ref this._fontescapement, value, "fontescapement");
			}
		}
		private Int64 _fontorientation;
		public Int64 fontorientation
		{
			get { return this._fontorientation; }
			set
			{
				this.setFieldIfDifferent(ref this._fontorientation, value, "fontorientation");
			}
		}
		private Int64 _fontweight;
		public Int64 fontweight
		{
			get { return this._fontweight; }
			set
			{
				this.setFieldIfDifferent(ref this._fontweight, value, "fontweight");
			}
		}
		private Int64 _fontitalic;
		public Int64 fontitalic
		{
			get { return this._fontitalic; }
			set
			{
				this.setFieldIfDifferent(ref this._fontitalic, value, "fontitalic");
			}
		}
		private Int64 _fontunderline;
		public Int64 fontunderline
		{
			get { return this._fontunderline; }
			set
			{
				this.setFieldIfDifferent(ref this._fontunderline, value, "fontunderline");
			}
		}
		private Int64 _fontstrikeout;
		public Int64 fontstrikeout
		{
			get { return this._fontstrikeout; }
			set
			{
				this.setFieldIfDifferent(ref this._fontstrikeout, value, "fontstrikeout");
			}
		}
		private Int64 _fontcharset;
		public Int64 fontcharset
		{
			get { return this._fontcharset; }
			set
			{
				this.setFieldIfDifferent(ref this._fontcharset, value, "fontcharset");
			}
		}
		private Int64 _fontoutprecision;
		public Int64 fontoutprecision
		{
			get { return this._fontoutprecision; }
			set
			{
				this.setFieldIfDifferent(ref this._fontoutprecision, value, "fontoutprecision");
			}
		}
		private Int64 _fontclipprecision;
		public Int64 fontclipprecision
		{
			get { return this._fontclipprecision; }
			set
			{
				this.setFieldIfDifferent(ref this._fontclipprecision, value, "fontclipprecision");
			}
		}
		private Int64 _fontquality;
		public Int64 fontquality
		{
			get { return this._fontquality; }
			set
			{
				this.setFieldIfDifferent(ref this._fontquality, value, "fontquality");
			}
		}
		private Int64 _fontpitchandfamily;
		public Int64 fontpitchandfamily
		{
			get { return this._fontpitchandfamily; }
			set
			{
				this.setFieldIfDifferent(ref this._fontpitchandfamily, value, "fontpitchandfamily");
			}
		}
		private Int64 _fontcolor;
		public Int64 fontcolor
		{
			get { return this._fontcolor; }
			set
			{
				this.setFieldIfDifferent(ref this._fontcolor, value, "fontcolor");
			}
		}
		/// <summary>
		/// The first read computes the class name and caches it, and later reads return the cached
		/// string. With the class named userfont this gives "userfont", which is the same text as
		/// the literal table name in initTableDef. Renaming the class changes this value but not
		/// that literal.
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(userfont).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// SetMapAction receives a lambda rather than values. Each MapColumn call in it pairs
			// one backing field, passed by ref, with its Columns handle. The seventeen calls
			// follow the arrCol order 0 to 16.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref this._fontnum, Columns.FONTNUM);
				objectMapper.MapColumn(ref this._fontfacename, Columns.FONTFACENAME);
				objectMapper.MapColumn(ref this._fontheight, Columns.FONTHEIGHT);
				objectMapper.MapColumn(ref this._fontwidth, Columns.FONTWIDTH);
				objectMapper.MapColumn(ref this._fontescapement, Columns.FONTESCAPEMENT);
				objectMapper.MapColumn(ref this._fontorientation, Columns.FONTORIENTATION);
				objectMapper.MapColumn(ref this._fontweight, Columns.FONTWEIGHT);
				objectMapper.MapColumn(ref this._fontitalic, Columns.FONTITALIC);
				objectMapper.MapColumn(ref this._fontunderline, Columns.FONTUNDERLINE);
				objectMapper.MapColumn(ref this._fontstrikeout, Columns.FONTSTRIKEOUT);
				objectMapper.MapColumn(ref this._fontcharset, Columns.FONTCHARSET);
				objectMapper.MapColumn(ref this._fontoutprecision, Columns.FONTOUTPRECISION);
				objectMapper.MapColumn(ref this._fontclipprecision, Columns.FONTCLIPPRECISION);
				objectMapper.MapColumn(ref this._fontquality, Columns.FONTQUALITY);
				objectMapper.MapColumn(ref this._fontpitchandfamily, Columns.FONTPITCHANDFAMILY);
				objectMapper.MapColumn(ref this._fontcolor, Columns.FONTCOLOR);
			});
		}		

		/// <summary>
		/// Each handle is bound to _tableDef. Reading that static field first runs userfont's
		/// static initializer, so these handles see the built definition. For the same reason
		/// initTableDef must not read Columns, or it would run while _tableDef is still null.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn FONTNUM = DatabaseColumn.Create<IntegerColumn>("fontnum", _tableDef);
			/// <summary>
			/// fontfacename is the only CharColumn and every other handle is an IntegerColumn,
			/// matching DataType.Char against DataType.Int in initTableDef.
			/// </summary>
			public static readonly CharColumn FONTFACENAME = DatabaseColumn.Create<CharColumn>("fontfacename", _tableDef);
			public static readonly IntegerColumn FONTHEIGHT = DatabaseColumn.Create<IntegerColumn>("fontheight", _tableDef);
			public static readonly IntegerColumn FONTWIDTH = DatabaseColumn.Create<IntegerColumn>("fontwidth", _tableDef);
			public static readonly IntegerColumn FONTESCAPEMENT = DatabaseColumn.Create<IntegerColumn>("fontescapement", _tableDef);
			public static readonly IntegerColumn FONTORIENTATION = DatabaseColumn.Create<IntegerColumn>("fontorientation", _tableDef);
			public static readonly IntegerColumn FONTWEIGHT = DatabaseColumn.Create<IntegerColumn>("fontweight", _tableDef);
			public static readonly IntegerColumn FONTITALIC = DatabaseColumn.Create<IntegerColumn>("fontitalic", _tableDef);
			public static readonly IntegerColumn FONTUNDERLINE = DatabaseColumn.Create<IntegerColumn>("fontunderline", _tableDef);
			public static readonly IntegerColumn FONTSTRIKEOUT = DatabaseColumn.Create<IntegerColumn>("fontstrikeout", _tableDef);
			public static readonly IntegerColumn FONTCHARSET = DatabaseColumn.Create<IntegerColumn>("fontcharset", _tableDef);
			public static readonly IntegerColumn FONTOUTPRECISION = DatabaseColumn.Create<IntegerColumn>("fontoutprecision", _tableDef);
			public static readonly IntegerColumn FONTCLIPPRECISION = DatabaseColumn.Create<IntegerColumn>("fontclipprecision", _tableDef);
			public static readonly IntegerColumn FONTQUALITY = DatabaseColumn.Create<IntegerColumn>("fontquality", _tableDef);
			public static readonly IntegerColumn FONTPITCHANDFAMILY = DatabaseColumn.Create<IntegerColumn>("fontpitchandfamily", _tableDef);
			public static readonly IntegerColumn FONTCOLOR = DatabaseColumn.Create<IntegerColumn>("fontcolor", _tableDef);
			/// <summary>
			/// All lists the seventeen handles in the same order as arrCol and the map action, so a
			/// new column has to be added to all three.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(USERNUM,  FONTNUM,  FONTFACENAME,  FONTHEIGHT,  FONTWIDTH,  FONTESCAPEMENT,  FONTORIENTATION,  FONTWEIGHT,  FONTITALIC,  FONTUNDERLINE,  FONTSTRIKEOUT,  FONTCHARSET,  FONTOUTPRECISION,  FONTCLIPPRECISION,  FONTQUALITY,  FONTPITCHANDFAMILY,  FONTCOLOR);
		}

		/// <summary>
		/// Compile-time constants with the same text as the Columns names. They can be used where
		/// C# requires a constant, such as attribute arguments or switch case labels.
		/// </summary>
		public static class ColumnNames
		{
			public const string USERNUM = "usernum";
			public const string FONTNUM = "fontnum";
			public const string FONTFACENAME = "fontfacename";
			public const string FONTHEIGHT = "fontheight";
			public const string FONTWIDTH = "fontwidth";
			public const string FONTESCAPEMENT = "fontescapement";
			public const string FONTORIENTATION = "fontorientation";
			public const string FONTWEIGHT = "fontweight";
			public const string FONTITALIC = "fontitalic";
			public const string FONTUNDERLINE = "fontunderline";
			public const string FONTSTRIKEOUT = "fontstrikeout";
			public const string FONTCHARSET = "fontcharset";
			public const string FONTOUTPRECISION = "fontoutprecision";
			public const string FONTCLIPPRECISION = "fontclipprecision";
			public const string FONTQUALITY = "fontquality";
			public const string FONTPITCHANDFAMILY = "fontpitchandfamily";
			public const string FONTCOLOR = "fontcolor";
		}
		/// <summary>
		/// Static initializers run in text order, and _tableName has none. That makes initTableDef
		/// the only work done when the type is initialized, and its result is shared by all
		/// instances.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
 		/// <summary>
 		/// Empty override, so no key value is produced here. This matches MaxNumKey 0 and
 		/// IsIdentity false on both key columns: usernum and fontnum keep whatever was assigned.
 		/// </summary>
 		public override void SetMaxnumKey(string dataSourceName)
		{				}

		/// <summary>
		/// Returns a constant false, with no per-instance or per-data-source variation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{	
				return false;
			}
		}

		/// <summary>
		/// Builds the table schema: 17 columns whose array positions match the order of the
		/// mapping, a composite key on (usernum, fontnum), and one index. The table is created
		/// under the dranerel owner.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			TableDefinition tblDef;
			ColumnDefinition[] arrCol;
			IndexDefinition[] arrIndex;
			
			// Positions must line up with the map action and Columns.All: 0 usernum, 1 fontnum, 2
			// fontfacename, and so on through 16 fontcolor.
			arrCol = new ColumnDefinition[17];            
			arrCol[0] = new ColumnDefinition("usernum", DataType.Int);            
			// Property holds the exact name of the private backing field, not the public property,
			// so keep it in step when renaming _usernum.
			arrCol[0].Property = "_usernum";            
			arrCol[0].IsPrimary = true;            
			arrCol[0].IsIdentity = false;            
			arrCol[0].MaxNumKey = 0;            
			arrCol[1] = new ColumnDefinition("fontnum", DataType.Int);            
			arrCol[1].Property = "_fontnum";            
			arrCol[1].IsPrimary = true;            
			arrCol[1].IsIdentity = false;            
			arrCol[1].MaxNumKey = 0;            
			// This is the only column given a length, Char of 32. A face name of 40 characters,
			// for example, is longer than the column allows.
			arrCol[2] = new ColumnDefinition("fontfacename", DataType.Char, 32);            
			arrCol[2].Property = "_fontfacename";            
			arrCol[2].IsPrimary = false;            
			arrCol[2].IsIdentity = false;            
			arrCol[2].MaxNumKey = 0;            
			arrCol[3] = new ColumnDefinition("fontheight", DataType.Int);            
			arrCol[3].Property = "_fontheight";            
			arrCol[3].IsPrimary = false;            
			arrCol[3].IsIdentity = false;            
			arrCol[3].MaxNumKey = 0;            
			arrCol[4] = new ColumnDefinition("fontwidth", DataType.Int);            
			arrCol[4].Property = "_fontwidth";            
			arrCol[4].IsPrimary = false;            
			arrCol[4].IsIdentity = false;            
			arrCol[4].MaxNumKey = 0;            
			arrCol[5] = new ColumnDefinition("fontescapement", DataType.Int);            
			arrCol[5].Property = "_fontescapement";            
			arrCol[5].IsPrimary = false;            
			arrCol[5].IsIdentity = false;            
			arrCol[5].MaxNumKey = 0;            
			arrCol[6] = new ColumnDefinition("fontorientation", DataType.Int);            
			arrCol[6].Property = "_fontorientation";            
			arrCol[6].IsPrimary = false;            
			arrCol[6].IsIdentity = false;            
			arrCol[6].MaxNumKey = 0;            
			arrCol[7] = new ColumnDefinition("fontweight", DataType.Int);            
			arrCol[7].Property = "_fontweight";            
			arrCol[7].IsPrimary = false;            
			arrCol[7].IsIdentity = false;            
			arrCol[7].MaxNumKey = 0;            
			arrCol[8] = new ColumnDefinition("fontitalic", DataType.Int);            
			arrCol[8].Property = "_fontitalic";            
			arrCol[8].IsPrimary = false;            
			arrCol[8].IsIdentity = false;            
			arrCol[8].MaxNumKey = 0;            
			arrCol[9] = new ColumnDefinition("fontunderline", DataType.Int);            
			arrCol[9].Property = "_fontunderline";            
			arrCol[9].IsPrimary = false;            
			arrCol[9].IsIdentity = false;            
			arrCol[9].MaxNumKey = 0;            
			arrCol[10] = new ColumnDefinition("fontstrikeout", DataType.Int);            
			arrCol[10].Property = "_fontstrikeout";            
			arrCol[10].IsPrimary = false;            
			arrCol[10].IsIdentity = false;            
			arrCol[10].MaxNumKey = 0;            
			arrCol[11] = new ColumnDefinition("fontcharset", DataType.Int);            
			arrCol[11].Property = "_fontcharset";            
			arrCol[11].IsPrimary = false;            
			arrCol[11].IsIdentity = false;            
			arrCol[11].MaxNumKey = 0;            
			arrCol[12] = new ColumnDefinition("fontoutprecision", DataType.Int);            
			arrCol[12].Property = "_fontoutprecision";            
			arrCol[12].IsPrimary = false;            
			arrCol[12].IsIdentity = false;            
			arrCol[12].MaxNumKey = 0;            
			arrCol[13] = new ColumnDefinition("fontclipprecision", DataType.Int);            
			arrCol[13].Property = "_fontclipprecision";            
			arrCol[13].IsPrimary = false;            
			arrCol[13].IsIdentity = false;            
			arrCol[13].MaxNumKey = 0;            
			arrCol[14] = new ColumnDefinition("fontquality", DataType.Int);            
			arrCol[14].Property = "_fontquality";            
			arrCol[14].IsPrimary = false;            
			arrCol[14].IsIdentity = false;            
			arrCol[14].MaxNumKey = 0;            
			arrCol[15] = new ColumnDefinition("fontpitchandfamily", DataType.Int);            
			arrCol[15].Property = "_fontpitchandfamily";            
			arrCol[15].IsPrimary = false;            
			arrCol[15].IsIdentity = false;            
			arrCol[15].MaxNumKey = 0;            
			arrCol[16] = new ColumnDefinition("fontcolor", DataType.Int);            
			arrCol[16].Property = "_fontcolor";            
			arrCol[16].IsPrimary = false;            
			arrCol[16].IsIdentity = false;            
			arrCol[16].MaxNumKey = 0;            
			arrIndex = new IndexDefinition[1]; 
			// Indexes usernum alone. Because the key is the pair, one usernum can appear on
			// several rows (for example fontnum 1 and 2), and IsUnique is left unset here.
			arrIndex[0] = new IndexDefinition("userfont1", new ColumnDefinition[] { arrCol[0] }, DbSpace.DEFAULT );			
			// The table name "userfont" and the dranerel schema are literals here, separate from
			// TableName. typeof(userfont) ties the definition back to this class.
			tblDef = new TableDefinition("userfont", arrCol, arrIndex, DbSpace.DEFAULT, typeof(userfont),  schemaName: "dranerel" );
			return tblDef;
		}

	}
	}
