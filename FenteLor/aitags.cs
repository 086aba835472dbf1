/*
 * Maps one row of a table of eleven columns onto an object: nine integer columns held as long and
 * two fixed-length character columns. Properties read the private fields and send changes through
 * setFieldIfDifferent along with the column name. initTableDef builds the schema once into the
 * static _tableDef, which GetTableDefinition returns and the nested Columns class reads to create
 * typed handles. InitializeColumns binds the fields to those handles in schema order. No column is
 * primary, SetMaxnumKey does nothing, and the one index over languagetype and capturetypenum is
 * not marked unique, so duplicate rows are not excluded by this schema.
 */
using System;
using Meldanix.Data;
using FenteLor;
using Meldanix.Types;

namespace FenteLor {
	/// <summary>
	/// aitags table for aitags
	/// </summary>
	[Serializable]
	public sealed class aitags: DataObject {
		#region Protected Interface

		/// <summary>
		/// Every instance returns the same static schema object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		#endregion

		#region Public Properties

		/// <summary>
		/// Null until the first TableName read caches the type name.
		/// </summary>
		private static string _tableName;

		// itemtypenum column
		private long _itemtypenum;
		// keytypenum column
		private long _keytypenum;
		// texttag column
		private string _texttag = Common.Default.ONBASE_DEFAULT_STRING;
		// lineitem column
		private long _lineitem;
		// priority column
		private long _priority;
		// tagconfidence column
		private long _tagconfidence;
		// keyworddatatype column
		private long _keyworddatatype;
		// languagetype column
		private long _languagetype;
		// ignoretag column
		private long _ignoretag;
		// aggregateguid column
		private string _aggregateguid = Common.Default.ONBASE_DEFAULT_STRING;
		// capturetypenum column
		private long _capturetypenum;
				
		public long itemtypenum
		{
			get { return _itemtypenum; }
			// The column name string must match the one used in initTableDef, Columns and
			// ColumnNames; a mismatch would tie the change to a different name than the mapped
			// column.
			set { this.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");}
		}

		public long keytypenum
		{
			get { return _keytypenum; }
			set { this.setFieldIfDifferent(ref _keytypenum, value, "keytypenum");}
		}

		/// <summary>
		/// Starts from the library's default string constant rather than null.
		/// </summary>
		public string texttag
		{
			get { return _texttag; }
			// Changed through setFieldIfDifferent like the other columns; its column is declared
			// as Char of length 255.
			set { this.setFieldIfDifferent(ref _texttag, value, "texttag");}
		}

		public long lineitem
		{
			get { return _lineitem; }
			set { this.setFieldIfDifferent(ref _lineitem, value, "lineitem");}
		}

		public long priority
		{
			get { return _priority; }
			set { this.setFieldIfDifferent(ref _priority, value, "priority");}
		}

		public long tagconfidence
		{
			get { return _tagconfidence; }
			set { this.setFieldIfDifferent(ref _tagconfidence, value, "tagconfidence");}
		}

		public long keyworddatatype
		{
			get { return _keyworddatatype; }
			set { this.setFieldIfDifferent(ref _keyworddatatype, value, "keyworddatatype");}
		}

		public long languagetype
		{
			get { return _languagetype; }
			set { this.setFieldIfDifferent(ref _languagetype, value, "languagetype");}
		}

		public long ignoretag
		{
			get { return _ignoretag; }
			set { this.setFieldIfDifferent(ref _ignoretag, value, "ignoretag");}
		}

		public string aggregateguid
		{
			get { return _aggregateguid; }
			set { this.setFieldIfDifferent(ref _aggregateguid, value, "aggregateguid");}
		}

		/// <summary>
		/// The last column in the schema and the second column of the aitags2 index.
		/// </summary>
		public long capturetypenum
		{
			get { return _capturetypenum; }
			set { this.setFieldIfDifferent(ref _capturetypenum, value, "capturetypenum");}
		}

		public static string TableName
		{
			get
			{
				if(null == _tableName) {
					// Caches "aitags", the same name passed to TableDefinition.
					_tableName = typeof(aitags).Name;
				}
				return _tableName;
			}
		}

		#endregion

		/// <summary>
		/// Internal method to create the table schema.
		/// </summary>
		/// <returns>TableDefinition for the aitags table</returns>

		internal static TableDefinition initTableDef()
		{
			
			// All eleven columns set IsPrimary false and MaxNumKey 0, so this schema defines no
			// key column.
			ColumnDefinition col_itemtypenum = new ColumnDefinition("itemtypenum", DataType.Integer);
			col_itemtypenum.Property  = "_itemtypenum";
			col_itemtypenum.IsPrimary = false;
			col_itemtypenum.IsIdentity = false;
			col_itemtypenum.MaxNumKey = 0;

			ColumnDefinition col_keytypenum = new ColumnDefinition("keytypenum", DataType.Integer);
			col_keytypenum.Property  = "_keytypenum";
			col_keytypenum.IsPrimary = false;
			col_keytypenum.IsIdentity = false;
			col_keytypenum.MaxNumKey = 0;

			// The only fixed-length text column of length 255; aggregateguid is the other text
			// column, with length 50.
			ColumnDefinition col_texttag = new ColumnDefinition("texttag", DataType.Char, 255);
			col_texttag.Property  = "_texttag";
			col_texttag.IsPrimary = false;
			col_texttag.IsIdentity = false;
			col_texttag.MaxNumKey = 0;

			ColumnDefinition col_lineitem = new ColumnDefinition("lineitem", DataType.Integer);
			col_lineitem.Property  = "_lineitem";
			col_lineitem.IsPrimary = false;
			col_lineitem.IsIdentity = false;
			col_lineitem.MaxNumKey = 0;

			ColumnDefinition col_priority = new ColumnDefinition("priority", DataType.Integer);
			col_priority.Property  = "_priority";
			col_priority.IsPrimary = false;
			col_priority.IsIdentity = false;
			col_priority.MaxNumKey = 0;

			ColumnDefinition col_tagconfidence = new ColumnDefinition("tagconfidence", DataType.Integer);
			col_tagconfidence.Property  = "_tagconfidence";
			col_tagconfidence.IsPrimary = false;
			col_tagconfidence.IsIdentity = false;
			col_tagconfidence.MaxNumKey = 0;

			ColumnDefinition col_keyworddatatype = new ColumnDefinition("keyworddatatype", DataType.Integer);
			col_keyworddatatype.Property  = "_keyworddatatype";
			col_keyworddatatype.IsPrimary = false;
			col_keyworddatatype.IsIdentity = false;
			col_keyworddatatype.MaxNumKey = 0;

			// First column of the aitags2 index, so lookups filtering on languagetype alone can
			// use it.
			ColumnDefinition col_languagetype = new ColumnDefinition("languagetype", DataType.Integer);
			col_languagetype.Property  = "_languagetype";
			col_languagetype.IsPrimary = false;
			col_languagetype.IsIdentity = false;
			col_languagetype.MaxNumKey = 0;

			ColumnDefinition col_ignoretag = new ColumnDefinition("ignoretag", DataType.Integer);
			col_ignoretag.Property  = "_ignoretag";
			col_ignoretag.IsPrimary = false;
			col_ignoretag.IsIdentity = false;
			col_ignoretag.MaxNumKey = 0;

			ColumnDefinition col_aggregateguid = new ColumnDefinition("aggregateguid", DataType.Char, 50);
			col_aggregateguid.Property  = "_aggregateguid";
			col_aggregateguid.IsPrimary = false;
			col_aggregateguid.IsIdentity = false;
			col_aggregateguid.MaxNumKey = 0;

			ColumnDefinition col_capturetypenum = new ColumnDefinition("capturetypenum", DataType.Integer);
			col_capturetypenum.Property  = "_capturetypenum";
			col_capturetypenum.IsPrimary = false;
			col_capturetypenum.IsIdentity = false;
			col_capturetypenum.MaxNumKey = 0;

			IndexDefinition[] idx = new IndexDefinition[1];
			// IsUnique is not set on this index, unlike the indexes of aitableconfig and
			// aitablestats. Two rows with languagetype 1 and capturetypenum 3 can therefore both
			// exist. The index sits in the system space together with the table.
			idx[0] = new IndexDefinition("aitags2", new ColumnDefinition[] { col_languagetype, col_capturetypenum }, DbSpace.System);

			// The column order here matches Columns.All and the MapColumn sequence in
			// InitializeColumns.
			return new TableDefinition("aitags", new ColumnDefinition[] { col_itemtypenum, col_keytypenum, col_texttag, col_lineitem, col_priority, col_tagconfidence, col_keyworddatatype, col_languagetype, col_ignoretag, col_aggregateguid, col_capturetypenum }, idx, DbSpace.System, typeof(aitags), "dranerel");
		}	

		/// <summary>
		/// Built on the first use of the type. Columns reads this field, so C# type initialization
		/// guarantees the schema exists before the handles.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public aitags() : base()
		{
		}

		/// <summary>
		/// Typed handles created against _tableDef, with IntegerColumn for Integer columns and
		/// CharColumn for the two Char columns.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
			public static readonly CharColumn TEXTTAG = DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("texttag", _tableDef);
			public static readonly IntegerColumn LINEITEM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("lineitem", _tableDef);
			public static readonly IntegerColumn PRIORITY = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("priority", _tableDef);
			public static readonly IntegerColumn TAGCONFIDENCE = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("tagconfidence", _tableDef);
			public static readonly IntegerColumn KEYWORDDATATYPE = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("keyworddatatype", _tableDef);
			public static readonly IntegerColumn LANGUAGETYPE = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("languagetype", _tableDef);
			public static readonly IntegerColumn IGNORETAG = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("ignoretag", _tableDef);
			public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("aggregateguid", _tableDef);
			public static readonly IntegerColumn CAPTURETYPENUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("capturetypenum", _tableDef);

			/// <summary>
			/// Groups all eleven handles in schema order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				ITEMTYPENUM,
				KEYTYPENUM,
				TEXTTAG,
				LINEITEM,
				PRIORITY,
				TAGCONFIDENCE,
				KEYWORDDATATYPE,
				LANGUAGETYPE,
				IGNORETAG,
				AGGREGATEGUID,
				CAPTURETYPENUM
			});
		}

		/// <summary>
		/// Name constants for code that needs strings; they must stay equal to the names in
		/// initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMTYPENUM = "itemtypenum";
			public const string KEYTYPENUM = "keytypenum";
			public const string TEXTTAG = "texttag";
			public const string LINEITEM = "lineitem";
			public const string PRIORITY = "priority";
			public const string TAGCONFIDENCE = "tagconfidence";
			public const string KEYWORDDATATYPE = "keyworddatatype";
			public const string LANGUAGETYPE = "languagetype";
			public const string IGNORETAG = "ignoretag";
			public const string AGGREGATEGUID = "aggregateguid";
			public const string CAPTURETYPENUM = "capturetypenum";
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are passed by reference, so the mapper works on the private fields directly
			// without calling the property setters.
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _texttag, Columns.TEXTTAG);
				objectMapper.MapColumn(ref _lineitem, Columns.LINEITEM);
				objectMapper.MapColumn(ref _priority, Columns.PRIORITY);
				objectMapper.MapColumn(ref _tagconfidence, Columns.TAGCONFIDENCE);
				objectMapper.MapColumn(ref _keyworddatatype, Columns.KEYWORDDATATYPE);
				objectMapper.MapColumn(ref _languagetype, Columns.LANGUAGETYPE);
				objectMapper.MapColumn(ref _ignoretag, Columns.IGNORETAG);
				objectMapper.MapColumn(ref _aggregateguid, Columns.AGGREGATEGUID);
				objectMapper.MapColumn(ref _capturetypenum, Columns.CAPTURETYPENUM);
			} );
		}

		#region Public Interface

		/// <summary>
		/// Empty, because this table has no generated key column; calling it changes nothing.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		} //SetMaxnumKey

		/// <summary>
		/// Reports standard key generation, although this table has no key column for it to fill.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }
        #endregion
        #region Private Implementation
        #endregion
	} //class

} //namespace
