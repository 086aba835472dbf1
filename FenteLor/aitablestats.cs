/*
 * Maps one row of a table of thirteen columns onto an object: eight integer columns held as long,
 * four fixed-length character columns and one long variable-length text column. The properties
 * read the private fields and send changes through setFieldIfDifferent along with the column name.
 * initTableDef builds the schema once into the static _tableDef, which GetTableDefinition returns
 * and the nested Columns class reads to create typed handles. InitializeColumns binds each field
 * by reference to its handle in the same order as the schema. No column is marked primary, and
 * SetMaxnumKey generates nothing. Row identity therefore rests on the unique index over
 * itemtypenum and ailayoutnum.
 */
using System;
using Meldanix.Data;
using FenteLor;
using Meldanix.Types;

namespace FenteLor {
	/// <summary>
	/// aitablestats table for aitablestats
	/// </summary>
	[Serializable]
	public sealed class aitablestats: DataObject {
		#region Protected Interface

		/// <summary>
		/// All instances share this single static schema object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		#endregion

		#region Public Properties

		/// <summary>
		/// Stays null until TableName first caches the type name.
		/// </summary>
		private static string _tableName;

		// itemtypenum column
		private long _itemtypenum;
		// lineitemexpression column
		private string _lineitemexpression = Common.Default.ONBASE_DEFAULT_STRING;
		// linecolumnstats column
		private string _linecolumnstats = Common.Default.ONBASE_DEFAULT_STRING;
		// linetableheader column
		private string _linetableheader = Common.Default.ONBASE_DEFAULT_STRING;
		// linetablefooter column
		private string _linetablefooter = Common.Default.ONBASE_DEFAULT_STRING;
		// keytypenum column
		private long _keytypenum;
		// groupnum column
		private long _groupnum;
		// sequencenum column
		private long _sequencenum;
		// aigroupnum column
		private long _aigroupnum;
		// ailayoutnum column
		private long _ailayoutnum;
		// languagetype column
		private long _languagetype;
		// learnedtagdata column
		private string _learnedtagdata = Common.Default.ONBASE_DEFAULT_STRING;
		// aggregateguid column
		private string _aggregateguid = Common.Default.ONBASE_DEFAULT_STRING;
				
		public long itemtypenum
		{
			get { return _itemtypenum; }
			// Each setter passes the column name as a string, so renaming a column means changing
			// it here, in initTableDef, in Columns and in ColumnNames together.
			set { this.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");}
		}

		/// <summary>
		/// String fields start from the library's default string constant rather than null, so an
		/// unloaded object still returns that default from its getters.
		/// </summary>
		public string lineitemexpression
		{
			get { return _lineitemexpression; }
			set { this.setFieldIfDifferent(ref _lineitemexpression, value, "lineitemexpression");}
		}

		public string linecolumnstats
		{
			get { return _linecolumnstats; }
			set { this.setFieldIfDifferent(ref _linecolumnstats, value, "linecolumnstats");}
		}

		public string linetableheader
		{
			get { return _linetableheader; }
			set { this.setFieldIfDifferent(ref _linetableheader, value, "linetableheader");}
		}

		public string linetablefooter
		{
			get { return _linetablefooter; }
			set { this.setFieldIfDifferent(ref _linetablefooter, value, "linetablefooter");}
		}

		public long keytypenum
		{
			get { return _keytypenum; }
			set { this.setFieldIfDifferent(ref _keytypenum, value, "keytypenum");}
		}

		public long groupnum
		{
			get { return _groupnum; }
			set { this.setFieldIfDifferent(ref _groupnum, value, "groupnum");}
		}

		public long sequencenum
		{
			get { return _sequencenum; }
			set { this.setFieldIfDifferent(ref _sequencenum, value, "sequencenum");}
		}

		/// <summary>
		/// This column has the same name as the key column of aitableconfig, but no link between
		/// the two tables is declared in this schema.
		/// </summary>
		public long aigroupnum
		{
			get { return _aigroupnum; }
			set { this.setFieldIfDifferent(ref _aigroupnum, value, "aigroupnum");}
		}

		/// <summary>
		/// One of the two columns in the unique index, so together with itemtypenum it identifies a
		/// row.
		/// </summary>
		public long ailayoutnum
		{
			get { return _ailayoutnum; }
			set { this.setFieldIfDifferent(ref _ailayoutnum, value, "ailayoutnum");}
		}

		public long languagetype
		{
			get { return _languagetype; }
			set { this.setFieldIfDifferent(ref _languagetype, value, "languagetype");}
		}

		public string learnedtagdata
		{
			get { return _learnedtagdata; }
			// Holds the largest text in the table; its column is declared as Varchar of length
			// 64000, while the other text columns are fixed-length Char.
			set { this.setFieldIfDifferent(ref _learnedtagdata, value, "learnedtagdata");}
		}

		public string aggregateguid
		{
			get { return _aggregateguid; }
			set { this.setFieldIfDifferent(ref _aggregateguid, value, "aggregateguid");}
		}

		public static string TableName
		{
			get
			{
				if(null == _tableName) {
					// Stores "aitablestats" on the first read, matching the name given to
					// TableDefinition; later reads reuse it.
					_tableName = typeof(aitablestats).Name;
				}
				return _tableName;
			}
		}

		#endregion

		/// <summary>
		/// Internal method to create the table schema.
		/// </summary>
		/// <returns>TableDefinition for the aitablestats table</returns>

		internal static TableDefinition initTableDef()
		{
			
			// No column in this table sets IsPrimary or a nonzero MaxNumKey, unlike the key column
			// of aitableconfig.
			ColumnDefinition col_itemtypenum = new ColumnDefinition("itemtypenum", DataType.Integer);
			col_itemtypenum.Property  = "_itemtypenum";
			col_itemtypenum.IsPrimary = false;
			col_itemtypenum.IsIdentity = false;
			col_itemtypenum.MaxNumKey = 0;

			// The four line-related text columns are declared as Char with length 255, so longer
			// values will not fit their column definitions.
			ColumnDefinition col_lineitemexpression = new ColumnDefinition("lineitemexpression", DataType.Char, 255);
			col_lineitemexpression.Property  = "_lineitemexpression";
			col_lineitemexpression.IsPrimary = false;
			col_lineitemexpression.IsIdentity = false;
			col_lineitemexpression.MaxNumKey = 0;

			ColumnDefinition col_linecolumnstats = new ColumnDefinition("linecolumnstats", DataType.Char, 255);
			col_linecolumnstats.Property  = "_linecolumnstats";
			col_linecolumnstats.IsPrimary = false;
			col_linecolumnstats.IsIdentity = false;
			col_linecolumnstats.MaxNumKey = 0;

			ColumnDefinition col_linetableheader = new ColumnDefinition("linetableheader", DataType.Char, 255);
			col_linetableheader.Property  = "_linetableheader";
			col_linetableheader.IsPrimary = false;
			col_linetableheader.IsIdentity = false;
			col_linetableheader.MaxNumKey = 0;

			ColumnDefinition col_linetablefooter = new ColumnDefinition("linetablefooter", DataType.Char, 255);
			col_linetablefooter.Property  = "_linetablefooter";
			col_linetablefooter.IsPrimary = false;
			col_linetablefooter.IsIdentity = false;
			col_linetablefooter.MaxNumKey = 0;

			ColumnDefinition col_keytypenum = new ColumnDefinition("keytypenum", DataType.Integer);
			col_keytypenum.Property  = "_keytypenum";
			col_keytypenum.IsPrimary = false;
			col_keytypenum.IsIdentity = false;
			col_keytypenum.MaxNumKey = 0;

			ColumnDefinition col_groupnum = new ColumnDefinition("groupnum", DataType.Integer);
			col_groupnum.Property  = "_groupnum";
			col_groupnum.IsPrimary = false;
			col_groupnum.IsIdentity = false;
			col_groupnum.MaxNumKey = 0;

			ColumnDefinition col_sequencenum = new ColumnDefinition("sequencenum", DataType.Integer);
			col_sequencenum.Property  = "_sequencenum";
			col_sequencenum.IsPrimary = false;
			col_sequencenum.IsIdentity = false;
			col_sequencenum.MaxNumKey = 0;

			// Plain integer column with no primary or key-generation settings, despite sharing its
			// name with the aitableconfig key.
			ColumnDefinition col_aigroupnum = new ColumnDefinition("aigroupnum", DataType.Integer);
			col_aigroupnum.Property  = "_aigroupnum";
			col_aigroupnum.IsPrimary = false;
			col_aigroupnum.IsIdentity = false;
			col_aigroupnum.MaxNumKey = 0;

			ColumnDefinition col_ailayoutnum = new ColumnDefinition("ailayoutnum", DataType.Integer);
			col_ailayoutnum.Property  = "_ailayoutnum";
			col_ailayoutnum.IsPrimary = false;
			col_ailayoutnum.IsIdentity = false;
			col_ailayoutnum.MaxNumKey = 0;

			ColumnDefinition col_languagetype = new ColumnDefinition("languagetype", DataType.Integer);
			col_languagetype.Property  = "_languagetype";
			col_languagetype.IsPrimary = false;
			col_languagetype.IsIdentity = false;
			col_languagetype.MaxNumKey = 0;

			// The Varchar type here must agree with the VarcharColumn handle created for it in
			// Columns.
			ColumnDefinition col_learnedtagdata = new ColumnDefinition("learnedtagdata", DataType.Varchar, 64000);
			col_learnedtagdata.Property  = "_learnedtagdata";
			col_learnedtagdata.IsPrimary = false;
			col_learnedtagdata.IsIdentity = false;
			col_learnedtagdata.MaxNumKey = 0;

			ColumnDefinition col_aggregateguid = new ColumnDefinition("aggregateguid", DataType.Char, 50);
			col_aggregateguid.Property  = "_aggregateguid";
			col_aggregateguid.IsPrimary = false;
			col_aggregateguid.IsIdentity = false;
			col_aggregateguid.MaxNumKey = 0;

			IndexDefinition[] idx = new IndexDefinition[1];
			// Unique composite index: rows with itemtypenum 5 and ailayoutnum 2 may exist only
			// once, while 5 with 2 and 5 with 3 can coexist. Both the index and the table are
			// placed in the document space, not the system space.
			idx[0] = new IndexDefinition("aitablestats3", new ColumnDefinition[] { col_itemtypenum, col_ailayoutnum }, DbSpace.Document);
			idx[0].IsUnique = true;

			// The order of this column list matches Columns.All and the MapColumn sequence in
			// InitializeColumns.
			return new TableDefinition("aitablestats", new ColumnDefinition[] { col_itemtypenum, col_lineitemexpression, col_linecolumnstats, col_linetableheader, col_linetablefooter, col_keytypenum, col_groupnum, col_sequencenum, col_aigroupnum, col_ailayoutnum, col_languagetype, col_learnedtagdata, col_aggregateguid }, idx, DbSpace.Document, typeof(aitablestats), "dranerel");
		}	

		/// <summary>
		/// Built on the first use of the type, before the Columns handles read it through C#'s
		/// static initialization rules.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public aitablestats() : base()
		{
		}

		/// <summary>
		/// Typed handles created against _tableDef; each handle's type follows its column's data
		/// type, with IntegerColumn for Integer, CharColumn for Char and VarcharColumn for Varchar.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
			public static readonly CharColumn LINEITEMEXPRESSION = DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("lineitemexpression", _tableDef);
			public static readonly CharColumn LINECOLUMNSTATS = DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("linecolumnstats", _tableDef);
			public static readonly CharColumn LINETABLEHEADER = DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("linetableheader", _tableDef);
			public static readonly CharColumn LINETABLEFOOTER = DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("linetablefooter", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
			public static readonly IntegerColumn GROUPNUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("groupnum", _tableDef);
			public static readonly IntegerColumn SEQUENCENUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("sequencenum", _tableDef);
			public static readonly IntegerColumn AIGROUPNUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("aigroupnum", _tableDef);
			public static readonly IntegerColumn AILAYOUTNUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("ailayoutnum", _tableDef);
			public static readonly IntegerColumn LANGUAGETYPE = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("languagetype", _tableDef);
			public static readonly VarcharColumn LEARNEDTAGDATA = DatabaseColumn.Create<global::Meldanix.Data.VarcharColumn>("learnedtagdata", _tableDef);
			public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("aggregateguid", _tableDef);

			/// <summary>
			/// Groups all thirteen handles in schema order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				ITEMTYPENUM,
				LINEITEMEXPRESSION,
				LINECOLUMNSTATS,
				LINETABLEHEADER,
				LINETABLEFOOTER,
				KEYTYPENUM,
				GROUPNUM,
				SEQUENCENUM,
				AIGROUPNUM,
				AILAYOUTNUM,
				LANGUAGETYPE,
				LEARNEDTAGDATA,
				AGGREGATEGUID
			});
		}

		/// <summary>
		/// Constant column names for code that needs a name string rather than a typed handle; they
		/// must match the names in initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMTYPENUM = "itemtypenum";
			public const string LINEITEMEXPRESSION = "lineitemexpression";
			public const string LINECOLUMNSTATS = "linecolumnstats";
			public const string LINETABLEHEADER = "linetableheader";
			public const string LINETABLEFOOTER = "linetablefooter";
			public const string KEYTYPENUM = "keytypenum";
			public const string GROUPNUM = "groupnum";
			public const string SEQUENCENUM = "sequencenum";
			public const string AIGROUPNUM = "aigroupnum";
			public const string AILAYOUTNUM = "ailayoutnum";
			public const string LANGUAGETYPE = "languagetype";
			public const string LEARNEDTAGDATA = "learnedtagdata";
			public const string AGGREGATEGUID = "aggregateguid";
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is passed by reference, so loading and saving go straight to the private
			// fields without triggering setFieldIfDifferent.
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _lineitemexpression, Columns.LINEITEMEXPRESSION);
				objectMapper.MapColumn(ref _linecolumnstats, Columns.LINECOLUMNSTATS);
				objectMapper.MapColumn(ref _linetableheader, Columns.LINETABLEHEADER);
				objectMapper.MapColumn(ref _linetablefooter, Columns.LINETABLEFOOTER);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _groupnum, Columns.GROUPNUM);
				objectMapper.MapColumn(ref _sequencenum, Columns.SEQUENCENUM);
				objectMapper.MapColumn(ref _aigroupnum, Columns.AIGROUPNUM);
				objectMapper.MapColumn(ref _ailayoutnum, Columns.AILAYOUTNUM);
				objectMapper.MapColumn(ref _languagetype, Columns.LANGUAGETYPE);
				objectMapper.MapColumn(ref _learnedtagdata, Columns.LEARNEDTAGDATA);
				objectMapper.MapColumn(ref _aggregateguid, Columns.AGGREGATEGUID);
			} );
		}

		#region Public Interface

		/// <summary>
		/// Empty, because this table has no generated key column; callers invoking it leave every
		/// field unchanged.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		} //SetMaxnumKey

		/// <summary>
		/// Reports that this table uses the standard key generation path rather than a custom one.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }
        #endregion
        #region Private Implementation
        #endregion
	} //class

} //namespace
