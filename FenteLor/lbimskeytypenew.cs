/*
 * Maps rows of the lbimskeytypenew table onto a serializable DataObject that has one Int64 or
 * String field per column. initTableDef builds a static TableDefinition once, and it supplies the
 * column types, key flags and index. The nested Columns class builds its typed column handles from
 * that same definition. Property setters pass each write, with its column name, to the base
 * class's setFieldIfDifferent. InitializeColumns registers a delegate that binds every private
 * field by reference to its column. Key handling stays on the standard path: SetMaxnumKey does
 * nothing and UseNonStandardKeyGeneration returns false.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// for the lbimskeytypenew table
	/// </summary>
	[Serializable()]
	public sealed class lbimskeytypenew : DataObject 
	{
		/// <summary>
		/// Every instance and the nested Columns class share this one definition. It is static, so
		/// instance serialization would not write it in any case.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// lockboxnum, itemtypenum and keytypenum are the three columns that initTableDef marks
		/// IsPrimary. The remaining fields are ordinary data columns.
		/// </summary>
		private Int64 _lockboxnum;
		private Int64 _itemtypenum;
		private Int64 _keytypenum;
		private Int64 _fieldseqnum;
		private Int64 _fieldindex;
		/// <summary>
		/// String fields start at the shared default string rather than null. A new object that is
		/// never loaded therefore holds that default in imsfieldname, imsfieldtype and fieldmask.
		/// </summary>
		private String _imsfieldname = Common.Default.ONBASE_DEFAULT_STRING;
		private Int64 _minlength;
		private Int64 _maxlength;
		private String _imsfieldtype = Common.Default.ONBASE_DEFAULT_STRING;
		private String _fieldmask = Common.Default.ONBASE_DEFAULT_STRING;
		private Int64 _issearchkey;
		private Int64 _searchorder;
		private Int64 _isresultskey;
		private Int64 _resultsorder;
		private Int64 _datatype;

		#region Constructors
		/// <summary>
		/// Only the base constructor runs. Each field keeps its initializer, or the numeric default
		/// of zero, until a setter or the mapper assigns it.
		/// </summary>
		public lbimskeytypenew(): base()
		{}
		#endregion  // Constructors

		/// <summary>
		/// Returns the single static definition, so every instance describes the same table.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{ return _tableDef; }

        #region Properties
        /// <summary>
        /// Property for the lbimskeytypenew.lockboxnum column.
        /// </summary>
        public Int64 lockboxnum
        {
            get { return _lockboxnum; }
            // The write goes through setFieldIfDifferent with the column name instead of a direct
            // assignment, and every setter below follows this pattern. The name passed matches the
            // ColumnNames entry and the ColumnDefinition.
            set { this.setFieldIfDifferent(ref this._lockboxnum, value, "lockboxnum"); }
        }

        /// <summary>
        /// Property for the lbimskeytypenew.itemtypenum column.
        /// </summary>
        public Int64 itemtypenum
        {
            get { return _itemtypenum; }
            set { this.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum"); }
        }

        /// <summary>
        /// Property for the lbimskeytypenew.keytypenum column.
        /// </summary>
        public Int64 keytypenum
        {
            get { return _keytypenum; }
            set { this.setFieldIfDifferent(ref this._keytypenum, value, "keytypenum"); }
        }

        /// <summary>
        /// Property for the lbimskeytypenew.fieldseqnum column.
        /// </summary>
        public Int64 fieldseqnum
        {
            get { return _fieldseqnum; }
            set { this.setFieldIfDifferent(ref this._fieldseqnum, value, "fieldseqnum"); }
        }

        /// <summary>
        /// Property for the lbimskeytypenew.fieldindex column.
        /// </summary>
        public Int64 fieldindex
        {
            get { return _fieldindex; }
            set { this.setFieldIfDifferent(ref this._fieldindex, value, "fieldindex"); }
        }

        /// <summary>
        /// Property for the lbimskeytypenew.imsfieldname column.
        /// </summary>
        public String imsfieldname
        {
            get { return _imsfieldname; }
            // The value is stored as given. initTableDef declares this column 30 characters wide,
            // and nothing here trims it or checks its length.
            set { this.setFieldIfDifferent(ref this._imsfieldname, value, "imsfieldname"); }
        }

        /// <summary>
        /// Property for the lbimskeytypenew.minlength column.
        /// </summary>
        public Int64 minlength
        {
            get { return _minlength; }
            set { this.setFieldIfDifferent(ref this._minlength, value, "minlength"); }
        }

        /// <summary>
        /// Property for the lbimskeytypenew.maxlength column.
        /// </summary>
        public Int64 maxlength
        {
            get { return _maxlength; }
            set { this.setFieldIfDifferent(ref this._maxlength, value, "maxlength"); }
        }

        /// <summary>
        /// Property for the lbimskeytypenew.imsfieldtype column.
        /// </summary>
        public String imsfieldtype
        {
            get { return _imsfieldtype; }
            // initTableDef declares this column one character wide, and this setter does not check
            // the length.
            set { this.setFieldIfDifferent(ref this._imsfieldtype, value, "imsfieldtype"); }
        }

        /// <summary>
        /// Property for the lbimskeytypenew.fieldmask column.
        /// </summary>
        public String fieldmask
        {
            get { return _fieldmask; }
            // Declared 40 characters wide in initTableDef, with no length check here.
            set { this.setFieldIfDifferent(ref this._fieldmask, value, "fieldmask"); }
        }

        /// <summary>
        /// Property for the lbimskeytypenew.issearchkey column.
        /// </summary>
        public Int64 issearchkey
        {
            get { return _issearchkey; }
            // Held as Int64 rather than bool, to match the Integer type declared for the column.
            set { this.setFieldIfDifferent(ref this._issearchkey, value, "issearchkey"); }
        }

        /// <summary>
        /// Property for the lbimskeytypenew.searchorder column.
        /// </summary>
        public Int64 searchorder
        {
            get { return _searchorder; }
            set { this.setFieldIfDifferent(ref this._searchorder, value, "searchorder"); }
        }

        /// <summary>
        /// Property for the lbimskeytypenew.isresultskey column.
        /// </summary>
        public Int64 isresultskey
        {
            get { return _isresultskey; }
            set { this.setFieldIfDifferent(ref this._isresultskey, value, "isresultskey"); }
        }

        /// <summary>
        /// Property for the lbimskeytypenew.resultsorder column.
        /// </summary>
        public Int64 resultsorder
        {
            get { return _resultsorder; }
            set { this.setFieldIfDifferent(ref this._resultsorder, value, "resultsorder"); }
        }

        /// <summary>
        /// Property for the lbimskeytypenew.datatype column.
        /// </summary>
        public Int64 datatype
        {
            get { return _datatype; }
            set { this.setFieldIfDifferent(ref this._datatype, value, "datatype"); }
        }
        #endregion // Properties

        #region Table and Column Names
        /// <summary>
        /// Typed column handles built against _tableDef. Reading that private static field from
        /// these initializers makes the outer class's static initialization run first, so the
        /// definition exists before any handle is created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("lockboxnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn FIELDSEQNUM = DatabaseColumn.Create<IntegerColumn>("fieldseqnum", _tableDef);
            public static readonly IntegerColumn FIELDINDEX = DatabaseColumn.Create<IntegerColumn>("fieldindex", _tableDef);
            public static readonly CharColumn IMSFIELDNAME = DatabaseColumn.Create<CharColumn>("imsfieldname", _tableDef);
            public static readonly IntegerColumn MINLENGTH = DatabaseColumn.Create<IntegerColumn>("minlength", _tableDef);
            public static readonly IntegerColumn MAXLENGTH = DatabaseColumn.Create<IntegerColumn>("maxlength", _tableDef);
            public static readonly CharColumn IMSFIELDTYPE = DatabaseColumn.Create<CharColumn>("imsfieldtype", _tableDef);
            public static readonly CharColumn FIELDMASK = DatabaseColumn.Create<CharColumn>("fieldmask", _tableDef);
            public static readonly IntegerColumn ISSEARCHKEY = DatabaseColumn.Create<IntegerColumn>("issearchkey", _tableDef);
            public static readonly IntegerColumn SEARCHORDER = DatabaseColumn.Create<IntegerColumn>("searchorder", _tableDef);
            public static readonly IntegerColumn ISRESULTSKEY = DatabaseColumn.Create<IntegerColumn>("isresultskey", _tableDef);
            public static readonly IntegerColumn RESULTSORDER = DatabaseColumn.Create<IntegerColumn>("resultsorder", _tableDef);
            public static readonly IntegerColumn DATATYPE = DatabaseColumn.Create<IntegerColumn>("datatype", _tableDef);

            /// <summary>
            /// All holds the fifteen handles in the same order as the column definitions in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(LOCKBOXNUM, ITEMTYPENUM, KEYTYPENUM, FIELDSEQNUM, FIELDINDEX, IMSFIELDNAME,
                MINLENGTH, MAXLENGTH, IMSFIELDTYPE, FIELDMASK, ISSEARCHKEY, SEARCHORDER, ISRESULTSKEY, RESULTSORDER, DATATYPE);
        }

        /// <summary>
        /// The same names as compile-time string constants, for places that need a constant rather
        /// than a column object, such as attributes or switch cases.
        /// </summary>
        public static class ColumnNames
        {
			public const string LOCKBOXNUM = "lockboxnum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string KEYTYPENUM = "keytypenum";
			public const string FIELDSEQNUM = "fieldseqnum";
			public const string FIELDINDEX = "fieldindex";
			public const string IMSFIELDNAME = "imsfieldname";
			public const string MINLENGTH = "minlength";
			public const string MAXLENGTH = "maxlength";
			public const string IMSFIELDTYPE = "imsfieldtype";
			public const string FIELDMASK = "fieldmask";
			public const string ISSEARCHKEY = "issearchkey";
			public const string SEARCHORDER = "searchorder";
			public const string ISRESULTSKEY = "isresultskey";
			public const string RESULTSORDER = "resultsorder";
			public const string DATATYPE = "datatype";
        }

		/// <summary>
		/// Stays null until TableName is first read.
		/// </summary>
		private static string _tableName;

		public static string TableName
		{
			get
			{
                // typeof(...).Name gives the class name, lbimskeytypenew, which is the same string
                // initTableDef passes as the table name.
                if ( _tableName == null )
                    _tableName = typeof( lbimskeytypenew ).Name;
                return _tableName;
			}
		}
		#endregion // Table and Column Names
		

		/// <summary>
		/// Registers the mapping rather than running it. The delegate uses instance fields, so it
		/// captures this object, and each MapColumn passes a field by reference so the mapper can
		/// read and assign it. A new column needs a field, a property, a Columns handle, a
		/// ColumnNames entry, a ColumnDefinition and a line here.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper ) 
				{
					objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
					objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
					objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
					objectMapper.MapColumn(ref _fieldseqnum, Columns.FIELDSEQNUM);
					objectMapper.MapColumn(ref _fieldindex, Columns.FIELDINDEX);
					objectMapper.MapColumn(ref _imsfieldname, Columns.IMSFIELDNAME);
					objectMapper.MapColumn(ref _minlength, Columns.MINLENGTH);
					objectMapper.MapColumn(ref _maxlength, Columns.MAXLENGTH);
					objectMapper.MapColumn(ref _imsfieldtype, Columns.IMSFIELDTYPE);
					objectMapper.MapColumn(ref _fieldmask, Columns.FIELDMASK);
					objectMapper.MapColumn(ref _issearchkey, Columns.ISSEARCHKEY);
					objectMapper.MapColumn(ref _searchorder, Columns.SEARCHORDER);
					objectMapper.MapColumn(ref _isresultskey, Columns.ISRESULTSKEY);
					objectMapper.MapColumn(ref _resultsorder, Columns.RESULTSORDER);
					objectMapper.MapColumn(ref _datatype, Columns.DATATYPE);
				} );
		}
		/// <summary>
		/// Left empty. Every column in initTableDef has MaxNumKey 0 and IsIdentity false, so
		/// nothing here assigns a key value.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		/// <summary>
		/// Returning false keeps key handling on the base class's standard path.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#region initTableDef
		/// <summary>
		/// Runs once, from the static initializer of _tableDef. Each Property string names the
		/// private field bound to that column, so renaming a field means changing its string as
		/// well.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDef = new ColumnDefinition[] { 
				new ColumnDefinition("lockboxnum", Meldanix.Data.DataType.Integer) {  Property= "_lockboxnum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer) {  Property= "_itemtypenum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("keytypenum", Meldanix.Data.DataType.Integer) {  Property= "_keytypenum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("fieldseqnum", Meldanix.Data.DataType.Integer) {  Property= "_fieldseqnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("fieldindex", Meldanix.Data.DataType.Integer) {  Property= "_fieldindex", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("imsfieldname", Meldanix.Data.DataType.Char, 30) {  Property= "_imsfieldname", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new ColumnDefinition("minlength", Meldanix.Data.DataType.Integer) {  Property= "_minlength", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("maxlength", Meldanix.Data.DataType.Integer) {  Property= "_maxlength", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("imsfieldtype", Meldanix.Data.DataType.Char, 1) {  Property= "_imsfieldtype", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new ColumnDefinition("fieldmask", Meldanix.Data.DataType.Char, 40) {  Property= "_fieldmask", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new ColumnDefinition("issearchkey", Meldanix.Data.DataType.Integer) {  Property= "_issearchkey", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("searchorder", Meldanix.Data.DataType.Integer) {  Property= "_searchorder", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("isresultskey", Meldanix.Data.DataType.Integer) {  Property= "_isresultskey", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("resultsorder", Meldanix.Data.DataType.Integer) {  Property= "_resultsorder", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("datatype", Meldanix.Data.DataType.Integer) {  Property= "_datatype", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
			};

			// The only index covers lockboxnum and itemtypenum, which are columnDef[0] and
			// columnDef[1]. keytypenum is also marked IsPrimary but is not part of this index.
			IndexDefinition[] indexDef = new IndexDefinition[] { 
				new IndexDefinition("lbimskeytypenew1", new ColumnDefinition[]{ columnDef[0], columnDef[1]}, Meldanix.Data.DbSpace.Reserved8)
				};

			// The table and its index are both placed in the same storage area, Reserved8, and the
			// table is under the "dranerel" schema owner.
			return new TableDefinition("lbimskeytypenew", columnDef, indexDef, Meldanix.Data.DbSpace.Reserved8, typeof(lbimskeytypenew), "dranerel");
		}
		#endregion  // initTableDef

	}	// end of class lbimskeytypenew

}	// end of namespace for lbimskeytypenew
