#pragma warning disable 1591

namespace FenteLor
{
using System;
using Meldanix.Data;

	/// <summary>
	/// Represents a row of data in the panelfield table.
	/// </summary>	
	[Serializable]	
	public sealed class panelfield : DataObject
	{
	    /// <summary>
        /// Contains metadata for the columns on this table.
        /// </summary>
        public static class Columns 
        {
	        public static readonly IntegerColumn PANELNUM = DatabaseColumn.Create<IntegerColumn>("panelnum", _tableDef);
	        public static readonly IntegerColumn PANELFIELDNUM = DatabaseColumn.Create<IntegerColumn>("panelfieldnum", _tableDef);
	        public static readonly IntegerColumn EDITXLOC = DatabaseColumn.Create<IntegerColumn>("editxloc", _tableDef);
	        public static readonly IntegerColumn EDITYLOC = DatabaseColumn.Create<IntegerColumn>("edityloc", _tableDef);
	        public static readonly CharColumn FIELDTEXT = DatabaseColumn.Create<CharColumn>("fieldtext", _tableDef);
	        public static readonly IntegerColumn FIELDTYPE = DatabaseColumn.Create<IntegerColumn>("fieldtype", _tableDef);
	        public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>("keysetnum", _tableDef);
	        public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
	        public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>("keyvaluechar", _tableDef);
	        public static readonly IntegerColumn KEYWORDNUM = DatabaseColumn.Create<IntegerColumn>("keywordnum", _tableDef);
	        public static readonly IntegerColumn STATICXLOC = DatabaseColumn.Create<IntegerColumn>("staticxloc", _tableDef);
	        public static readonly IntegerColumn STATICYLOC = DatabaseColumn.Create<IntegerColumn>("staticyloc", _tableDef);
	        public static readonly IntegerColumn XSIZE = DatabaseColumn.Create<IntegerColumn>("xsize", _tableDef);
	        public static readonly IntegerColumn YSIZE = DatabaseColumn.Create<IntegerColumn>("ysize", _tableDef);
	        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(PANELNUM, PANELFIELDNUM, EDITXLOC, EDITYLOC, FIELDTEXT, FIELDTYPE, KEYSETNUM, KEYTYPENUM, KEYVALUECHAR, KEYWORDNUM, STATICXLOC, STATICYLOC, XSIZE, YSIZE, FLAGS);
        }

        /// <summary>
        /// Contains the name of all the columns on the table.
        /// </summary>
        public static class ColumnNames 
        {
	        public const string PANELNUM = "panelnum";
	        public const string PANELFIELDNUM = "panelfieldnum";
	        public const string EDITXLOC = "editxloc";
	        public const string EDITYLOC = "edityloc";
	        public const string FIELDTEXT = "fieldtext";
	        public const string FIELDTYPE = "fieldtype";
	        public const string KEYSETNUM = "keysetnum";
	        public const string KEYTYPENUM = "keytypenum";
	        public const string KEYVALUECHAR = "keyvaluechar";
	        public const string KEYWORDNUM = "keywordnum";
	        public const string STATICXLOC = "staticxloc";
	        public const string STATICYLOC = "staticyloc";
	        public const string XSIZE = "xsize";
	        public const string YSIZE = "ysize";
	        public const string FLAGS = "flags";
        }

		///<summary>
		///Returns the table definition.
		///</summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}


		private long _panelnum;
		///<summary>
		///The panelnum column on this table.
		///</summary>
		public long panelnum
		{
			get { return _panelnum; }
			set { this.setFieldIfDifferent(ref this._panelnum, value, "panelnum"); }
		}


		private long _panelfieldnum;
		///<summary>
		///The panelfieldnum column on this table.
		///</summary>
		public long panelfieldnum
		{
			get { return _panelfieldnum; }
			set { this.setFieldIfDifferent(ref this._panelfieldnum, value, "panelfieldnum"); }
		}


		private long _editxloc;
		///<summary>
		///The editxloc column on this table.
		///</summary>
		public long editxloc
		{
			get { return _editxloc; }
			set { this.setFieldIfDifferent(ref this._editxloc, value, "editxloc"); }
		}


		private long _edityloc;
		///<summary>
		///The edityloc column on this table.
		///</summary>
		public long edityloc
		{
			get { return _edityloc; }
			set { this.setFieldIfDifferent(ref this._edityloc, value, "edityloc"); }
		}


		private string _fieldtext = Common.Default.ONBASE_DEFAULT_STRING;
		///<summary>
		///The fieldtext column on this table.
		///</summary>
		public string fieldtext
		{
			get { return _fieldtext; }
			set { this.setFieldIfDifferent(ref this._fieldtext, value, "fieldtext"); }
		}


		private long _fieldtype;
		///<summary>
		///The fieldtype column on this table.
		///</summary>
		public long fieldtype
		{
			get { return _fieldtype; }
			set { this.setFieldIfDifferent(ref this._fieldtype, value, "fieldtype"); }
		}


		private long _keysetnum;
		///<summary>
		///The keysetnum column on this table.
		///</summary>
		public long keysetnum
		{
			get { return _keysetnum; }
			set { this.setFieldIfDifferent(ref this._keysetnum, value, "keysetnum"); }
		}


		private long _keytypenum;
		///<summary>
		///The keytypenum column on this table.
		///</summary>
		public long keytypenum
		{
			get { return _keytypenum; }
			set { this.setFieldIfDifferent(ref this._keytypenum, value, "keytypenum"); }
		}


		private string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;
		///<summary>
		///The keyvaluechar column on this table.
		///</summary>
		public string keyvaluechar
		{
			get { return _keyvaluechar; }
			set { this.setFieldIfDifferent(ref this._keyvaluechar, value, "keyvaluechar"); }
		}


		private long _keywordnum;
		///<summary>
		///The keywordnum column on this table.
		///</summary>
		public long keywordnum
		{
			get { return _keywordnum; }
			set { this.setFieldIfDifferent(ref this._keywordnum, value, "keywordnum"); }
		}


		private long _staticxloc;
		///<summary>
		///The staticxloc column on this table.
		///</summary>
		public long staticxloc
		{
			get { return _staticxloc; }
			set { this.setFieldIfDifferent(ref this._staticxloc, value, "staticxloc"); }
		}


		private long _staticyloc;
		///<summary>
		///The staticyloc column on this table.
		///</summary>
		public long staticyloc
		{
			get { return _staticyloc; }
			set { this.setFieldIfDifferent(ref this._staticyloc, value, "staticyloc"); }
		}


		private long _xsize;
		///<summary>
		///The xsize column on this table.
		///</summary>
		public long xsize
		{
			get { return _xsize; }
			set { this.setFieldIfDifferent(ref this._xsize, value, "xsize"); }
		}


		private long _ysize;
		///<summary>
		///The ysize column on this table.
		///</summary>
		public long ysize
		{
			get { return _ysize; }
			set { this.setFieldIfDifferent(ref this._ysize, value, "ysize"); }
		}


		private long _flags;
		///<summary>
		///The flags column on this table.
		///</summary>
		public long flags
		{
			get { return _flags; }
			set { this.setFieldIfDifferent(ref this._flags, value, "flags"); }
		}


		private static string _tableName;
        ///<summary>
        ///Convenience method to get the name of this table. Table names never change.
        ///</summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(panelfield).Name;
                }
                return _tableName;
            }
        }

		///<summary>
		///Initializes the property fields for each column to the data type specified in the ODBC database table.
		///</summary>
		///<param name="builder">The PanelField DatabaseColumnBuilder</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref this._panelnum, Columns.PANELNUM);
				objectMapper.MapColumn(ref this._panelfieldnum, Columns.PANELFIELDNUM);
				objectMapper.MapColumn(ref this._editxloc, Columns.EDITXLOC);
				objectMapper.MapColumn(ref this._edityloc, Columns.EDITYLOC);
				objectMapper.MapColumn(ref this._fieldtext, Columns.FIELDTEXT);
				objectMapper.MapColumn(ref this._fieldtype, Columns.FIELDTYPE);
				objectMapper.MapColumn(ref this._keysetnum, Columns.KEYSETNUM);
				objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref this._keyvaluechar, Columns.KEYVALUECHAR);
				objectMapper.MapColumn(ref this._keywordnum, Columns.KEYWORDNUM);
				objectMapper.MapColumn(ref this._staticxloc, Columns.STATICXLOC);
				objectMapper.MapColumn(ref this._staticyloc, Columns.STATICYLOC);
				objectMapper.MapColumn(ref this._xsize, Columns.XSIZE);
				objectMapper.MapColumn(ref this._ysize, Columns.YSIZE);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
				
			});
		}
		/// <summary>
        /// Does nothing; this table has no generated key.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source to generate the next key from.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// Always returns false.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        /// <summary>
        /// Initializes the table definition.
        /// </summary>
		internal static TableDefinition initTableDef()
		{
			TableDefinition result = new TableDefinition(
                "panelfield",
				new ColumnDefinition[]
				{
					new ColumnDefinition("panelnum" , DataType.Integer  ) { Property = "_panelnum"  , IsPrimary = true , IsIdentity = false, MaxNumKey =  0 },
					new ColumnDefinition("panelfieldnum" , DataType.Integer  ) { Property = "_panelfieldnum"  , IsPrimary = true , IsIdentity = false, MaxNumKey =  0 },
					new ColumnDefinition("editxloc" , DataType.Integer  ) { Property = "_editxloc"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } ,
					new ColumnDefinition("edityloc" , DataType.Integer  ) { Property = "_edityloc"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } ,
					new ColumnDefinition("fieldtext" , DataType.VarChar , 100 ) { Property = "_fieldtext"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } ,
					new ColumnDefinition("fieldtype" , DataType.Integer  ) { Property = "_fieldtype"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } ,
					new ColumnDefinition("keysetnum" , DataType.Integer  ) { Property = "_keysetnum"  , IsPrimary = true , IsIdentity = false, MaxNumKey =  0 },
					new ColumnDefinition("keytypenum" , DataType.Integer  ) { Property = "_keytypenum"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } ,
					new ColumnDefinition("keyvaluechar" , DataType.VarChar , 250 ) { Property = "_keyvaluechar"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } ,
					new ColumnDefinition("keywordnum" , DataType.Integer  ) { Property = "_keywordnum"  , IsPrimary = true , IsIdentity = false, MaxNumKey =  0 },
					new ColumnDefinition("staticxloc" , DataType.Integer  ) { Property = "_staticxloc"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } ,
					new ColumnDefinition("staticyloc" , DataType.Integer  ) { Property = "_staticyloc"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } ,
					new ColumnDefinition("xsize" , DataType.Integer  ) { Property = "_xsize"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } ,
					new ColumnDefinition("ysize" , DataType.Integer  ) { Property = "_ysize"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } ,
					new ColumnDefinition("flags" , DataType.Integer  ) { Property = "_flags"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } 
				}
, new IndexDefinition[] 
{}
, DbSpace._8KBDATASPACE, typeof(panelfield), "dranerel");
			return result;
		}
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
	}
}
#pragma warning restore 1591
