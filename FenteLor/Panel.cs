#pragma warning disable 1591

namespace FenteLor
{
using System;
using Meldanix.Data;

	/// <summary>
	/// Represents a row of data in the panel table.
	/// </summary>	
	[Serializable]	
	public sealed class panel : DataObject
	{
	    /// <summary>
        /// Contains metadata for the columns on this table.
        /// </summary>
        public static class Columns 
        {
	        public static readonly IntegerColumn PANELNUM = DatabaseColumn.Create<IntegerColumn>("panelnum", _tableDef);
	        public static readonly CharColumn PANELNAME = DatabaseColumn.Create<CharColumn>("panelname", _tableDef);
	        public static readonly CharColumn PANELDESC = DatabaseColumn.Create<CharColumn>("paneldesc", _tableDef);
	        public static readonly CharColumn PANELHELP = DatabaseColumn.Create<CharColumn>("panelhelp", _tableDef);
	        public static readonly IntegerColumn XLOC = DatabaseColumn.Create<IntegerColumn>("xloc", _tableDef);
	        public static readonly IntegerColumn XSIZE = DatabaseColumn.Create<IntegerColumn>("xsize", _tableDef);
	        public static readonly IntegerColumn YLOC = DatabaseColumn.Create<IntegerColumn>("yloc", _tableDef);
	        public static readonly IntegerColumn YSIZE = DatabaseColumn.Create<IntegerColumn>("ysize", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(PANELNUM, PANELNAME, PANELDESC, PANELHELP, XLOC, XSIZE, YLOC, YSIZE);
        }

        /// <summary>
        /// Contains the name of all the columns on the table.
        /// </summary>
        public static class ColumnNames 
        {
	        public const string PANELNUM = "panelnum";
	        public const string PANELNAME = "panelname";
	        public const string PANELDESC = "paneldesc";
	        public const string PANELHELP = "panelhelp";
	        public const string XLOC = "xloc";
	        public const string XSIZE = "xsize";
	        public const string YLOC = "yloc";
	        public const string YSIZE = "ysize";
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


		private string _panelname = Common.Default.ONBASE_DEFAULT_STRING;
		///<summary>
		///The panelname column on this table.
		///</summary>
		public string panelname
		{
			get { return _panelname; }
			set { this.setFieldIfDifferent(ref this._panelname, value, "panelname"); }
		}


		private string _paneldesc = Common.Default.ONBASE_DEFAULT_STRING;
		///<summary>
		///The paneldesc column on this table.
		///</summary>
		public string paneldesc
		{
			get { return _paneldesc; }
			set { this.setFieldIfDifferent(ref this._paneldesc, value, "paneldesc"); }
		}


		private string _panelhelp = Common.Default.ONBASE_DEFAULT_STRING;
		///<summary>
		///The panelhelp column on this table.
		///</summary>
		public string panelhelp
		{
			get { return _panelhelp; }
			set { this.setFieldIfDifferent(ref this._panelhelp, value, "panelhelp"); }
		}


		private long _xloc;
		///<summary>
		///The xloc column on this table.
		///</summary>
		public long xloc
		{
			get { return _xloc; }
			set { this.setFieldIfDifferent(ref this._xloc, value, "xloc"); }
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


		private long _yloc;
		///<summary>
		///The yloc column on this table.
		///</summary>
		public long yloc
		{
			get { return _yloc; }
			set { this.setFieldIfDifferent(ref this._yloc, value, "yloc"); }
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
                    _tableName = typeof(panel).Name;
                }
                return _tableName;
            }
        }

		///<summary>
		///Initializes the property fields for each column to the data type specified in the ODBC database table.
		///</summary>
		///<param name="builder">The Panel DatabaseColumnBuilder</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref this._panelnum, Columns.PANELNUM);
				objectMapper.MapColumn(ref this._panelname, Columns.PANELNAME);
				objectMapper.MapColumn(ref this._paneldesc, Columns.PANELDESC);
				objectMapper.MapColumn(ref this._panelhelp, Columns.PANELHELP);
				objectMapper.MapColumn(ref this._xloc, Columns.XLOC);
				objectMapper.MapColumn(ref this._xsize, Columns.XSIZE);
				objectMapper.MapColumn(ref this._yloc, Columns.YLOC);
				objectMapper.MapColumn(ref this._ysize, Columns.YSIZE);
				
			});
		}
		/// <summary>
        /// Sets the panelnum property of this instance to the next valid key for this table.
        /// </summary>
        /// <remarks>
        /// Will not set the property if it already has a valid value.
        /// </remarks>
        /// <param name="dataSourceName">The name of the data source to generate the next key from.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.panelnum == 0)
            {            
                this.panelnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PanelNum);
            }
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
                "panel",
				new ColumnDefinition[]
				{
					new ColumnDefinition("panelnum" , DataType.Integer  ) { Property = "_panelnum"  , IsPrimary = true , IsIdentity = false, MaxNumKey = 36 },
					new ColumnDefinition("panelname" , DataType.VarChar , 50 ) { Property = "_panelname"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } ,
					new ColumnDefinition("paneldesc" , DataType.VarChar , 80 ) { Property = "_paneldesc"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } ,
					new ColumnDefinition("panelhelp" , DataType.VarChar , 250 ) { Property = "_panelhelp"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } ,
					new ColumnDefinition("xloc" , DataType.Integer  ) { Property = "_xloc"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } ,
					new ColumnDefinition("xsize" , DataType.Integer  ) { Property = "_xsize"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } ,
					new ColumnDefinition("yloc" , DataType.Integer  ) { Property = "_yloc"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } ,
					new ColumnDefinition("ysize" , DataType.Integer  ) { Property = "_ysize"  , IsPrimary = false, IsIdentity = false, MaxNumKey =  0 } 
				}
, new IndexDefinition[] 
{}
, DbSpace._8KBDATASPACE, typeof(panel), "dranerel");
			return result;
		}
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
	}
}
