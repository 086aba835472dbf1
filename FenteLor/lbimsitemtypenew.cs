/*
 * Maps one row of a database table to an object with seven fields, each exposed through a property
 * whose setter calls setFieldIfDifferent with the column name. initTableDef builds the table
 * definition once, in a static initializer, and every instance shares it. That definition declares
 * the column types, a three-column primary key and one index. The Columns class builds its typed
 * column objects from the same definition, and InitializeColumns binds each backing field by
 * reference to its column object. Adding or renaming a column means changing the field, property,
 * Columns, ColumnNames, the map action and initTableDef together.
 */
using System;
using System.IO;

using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    [System.Serializable]
    public sealed class lbimsitemtypenew : DataObject
    {
        public lbimsitemtypenew()
        { }

   #region  Table Definition

        /// <summary>
        /// Returns the one static definition, so every instance describes the same table and no
        /// instance builds its own.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// A static initializer fills this field, so initTableDef runs once, when the type is first
        /// initialized. Columns reads this field from a nested class. Reaching a static field of
        /// this class first runs this class's initializer, so the definition exists before any
        /// column object is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition  _tableDef = initTableDef();
    #endregion

   #region Named Properties
        private long _datafileversion;
        private long _lockboxnum;
        private long _itemtypenum;
        private long _imsdocgroupid;
        private long _imsdoctype;
        private long _imsdoctypeid;
        /// <summary>
        /// Starts at the shared default string rather than null, so a new object already holds a
        /// string for the 30-character docname column before any row is loaded.
        /// </summary>
        private string _docname = Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Each setter passes the backing field by reference, together with the column name, to
        /// setFieldIfDifferent instead of assigning directly. The base class therefore sees each
        /// change under the same name used in the column definitions.
        /// </summary>
        public long datafileversion
        { 
           get {
               return this._datafileversion; 
           }
           set {
               this.setFieldIfDifferent(ref this._datafileversion, value, "datafileversion");
           } 
        }
        
        public long lockboxnum
        { 
           get {
               return this._lockboxnum; 
           }
           set {
               this.setFieldIfDifferent(ref this._lockboxnum, value, "lockboxnum");
           } 
        }
        
        public long itemtypenum
        { 
           get {
               return this._itemtypenum; 
           }
           set {
               this.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
           } 
        }
        
        public long imsdocgroupid
        { 
           get {
               return this._imsdocgroupid; 
           }
           set {
               this.setFieldIfDifferent(ref this._imsdocgroupid, value, "imsdocgroupid");
           } 
        }
        
        public long imsdoctype
        { 
           get {
               return this._imsdoctype; 
           }
           set {
               this.setFieldIfDifferent(ref this._imsdoctype, value, "imsdoctype");
           } 
        }
        
        public long imsdoctypeid
        { 
           get {
               return this._imsdoctypeid; 
           }
           set {
               this.setFieldIfDifferent(ref this._imsdoctypeid, value, "imsdoctypeid");
           } 
        }
        
        public string docname
        { 
           get {
               return this._docname; 
           }
           set {
               this.setFieldIfDifferent(ref this._docname, value, "docname");
           } 
        }
        
   #endregion

   #region Member Variables
        private static string _tableName;

        /// <summary>
        /// Computed on first read from the class name and then cached. It gives the same text as
        /// the table name written into initTableDef only while the class keeps its current name.
        /// </summary>
        public static string TableName 
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof(lbimsitemtypenew).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Typed column objects for building queries, each created by name from the shared
        /// definition. Each name must match a name in initTableDef. All lists the seven in
        /// definition order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn DATAFILEVERSION = DatabaseColumn.Create<IntegerColumn>("datafileversion", _tableDef);
            public static readonly IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("lockboxnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn IMSDOCGROUPID = DatabaseColumn.Create<IntegerColumn>("imsdocgroupid", _tableDef);
            public static readonly IntegerColumn IMSDOCTYPE = DatabaseColumn.Create<IntegerColumn>("imsdoctype", _tableDef);
            public static readonly IntegerColumn IMSDOCTYPEID = DatabaseColumn.Create<IntegerColumn>("imsdoctypeid", _tableDef);
            public static readonly CharColumn DOCNAME = DatabaseColumn.Create<CharColumn>("docname", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                DATAFILEVERSION,
                LOCKBOXNUM,
                ITEMTYPENUM,
                IMSDOCGROUPID,
                IMSDOCTYPE,
                IMSDOCTYPEID,
                DOCNAME
            });
        }

        /// <summary>
        /// String constants equal to the column names, for code that needs a name rather than a
        /// column object.
        /// </summary>
        public static class ColumnNames
        {
            public const string DATAFILEVERSION = "datafileversion";
            public const string LOCKBOXNUM = "lockboxnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string IMSDOCGROUPID = "imsdocgroupid";
            public const string IMSDOCTYPE = "imsdoctype";
            public const string IMSDOCTYPEID = "imsdoctypeid";
            public const string DOCNAME = "docname";
        }
   #endregion

    #region Initialize Columns

        /// <summary>
        /// Registers a map action rather than copying any values now. Each MapColumn pairs a
        /// backing field, passed by reference, with its column object, so the action works on this
        /// instance's fields each time the base class runs it.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._datafileversion, Columns.DATAFILEVERSION);
                objectMapper.MapColumn(ref this._lockboxnum, Columns.LOCKBOXNUM);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._imsdocgroupid, Columns.IMSDOCGROUPID);
                objectMapper.MapColumn(ref this._imsdoctype, Columns.IMSDOCTYPE);
                objectMapper.MapColumn(ref this._imsdoctypeid, Columns.IMSDOCTYPEID);
                objectMapper.MapColumn(ref this._docname, Columns.DOCNAME);
            });
        }

        /// <summary>
        /// Does nothing. UseNonStandardKeyGeneration returns false, no column is an identity and
        /// every MaxNumKey is 0, so nothing in this class produces key values. The key fields hold
        /// whatever was set on the object.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {

        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the seven column definitions in the same order as Columns.All and the map action.
        /// Property names the private backing field as a string literal, so renaming a field means
        /// editing that string by hand.
        /// </summary>
        internal static TableDefinition initTableDef()
		{
             ColumnDefinition[] columns = new ColumnDefinition[7];
             columns[0]  = new ColumnDefinition("datafileversion", DataType.Integer);
             columns[0].Property = "_datafileversion";
             // Columns 0 to 2 set IsPrimary, which gives a composite key of datafileversion,
             // lockboxnum and itemtypenum. Two rows may share lockboxnum 4 and itemtypenum 9 if
             // one has datafileversion 1 and the other 2.
             columns[0].IsPrimary = true;
             columns[0].IsIdentity = false;
             columns[0].MaxNumKey = 0;
             columns[1]  = new ColumnDefinition("lockboxnum", DataType.Integer);
             columns[1].Property = "_lockboxnum";
             columns[1].IsPrimary = true;
             columns[1].IsIdentity = false;
             columns[1].MaxNumKey = 0;
             columns[2]  = new ColumnDefinition("itemtypenum", DataType.Integer);
             columns[2].Property = "_itemtypenum";
             columns[2].IsPrimary = true;
             columns[2].IsIdentity = false;
             columns[2].MaxNumKey = 0;
             columns[3]  = new ColumnDefinition("imsdocgroupid", DataType.Integer);
             columns[3].Property = "_imsdocgroupid";
             columns[3].IsPrimary = false;
             columns[3].IsIdentity = false;
             columns[3].MaxNumKey = 0;
             columns[4]  = new ColumnDefinition("imsdoctype", DataType.Integer);
             columns[4].Property = "_imsdoctype";
             columns[4].IsPrimary = false;
             columns[4].IsIdentity = false;
             columns[4].MaxNumKey = 0;
             columns[5]  = new ColumnDefinition("imsdoctypeid", DataType.Integer);
             columns[5].Property = "_imsdoctypeid";
             columns[5].IsPrimary = false;
             columns[5].IsIdentity = false;
             columns[5].MaxNumKey = 0;
             // Declared as Char with length 30, which sets the width of the docname column.
             columns[6]  = new ColumnDefinition("docname", DataType.Char, 30);
             columns[6].Property = "_docname";
             columns[6].IsPrimary = false;
             columns[6].IsIdentity = false;
             columns[6].MaxNumKey = 0;
             // One index, lbimsitemtypenew1, on lockboxnum alone. It is separate from the
             // three-column primary key.
             IndexDefinition[] indexes = new IndexDefinition[1];
                indexes[0] = new IndexDefinition("lbimsitemtypenew1", new ColumnDefinition[] {
                columns[1],}, DbSpace.Data);
         
             return new TableDefinition("lbimsitemtypenew", columns, indexes, DbSpace.Data, typeof(lbimsitemtypenew), "dranerel");
		}

    #endregion 
    }
}
