/*
 * Maps one row of a fifteen-column table to an object, with each backing field exposed through a
 * property whose setter calls setFieldIfDifferent with the column name. initTableDef builds the
 * table definition once, in a static initializer, and every instance shares it. The Columns class
 * creates its typed column objects from that definition, and InitializeColumns binds the fields to
 * those objects by reference for reading and writing rows. The primary key spans lockboxnum,
 * itemtypenum and keytypenum, and an index covers the first two. A column change has to be made in
 * the field, property, Columns, ColumnNames, the map action and initTableDef together.
 */
using System;
using System.IO;

using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
    [System.Serializable]
    public sealed class lbimskeytype : DataObject
    {
        public lbimskeytype()
        { }

   #region  Table Definition

        /// <summary>
        /// Hands back the single static definition, so all instances agree on columns, key and
        /// index without building anything per object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// initTableDef runs once, through this static initializer, when the type is first
        /// initialized. The nested Columns class reads this field, and reaching it runs this
        /// class's initializer first, so the definition is in place before any column object is
        /// built from it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition  _tableDef = initTableDef();
    #endregion

   #region Named Properties
        /// <summary>
        /// The first three fields form the primary key. When two rows share lockboxnum and
        /// itemtypenum, only keytypenum tells them apart.
        /// </summary>
        private long _lockboxnum;
        private long _itemtypenum;
        private long _keytypenum;
        private long _fieldseqnum;
        private long _fieldindex;
        /// <summary>
        /// Starts at the shared default string rather than null, as do imsfieldtype and fieldmask.
        /// Their columns are declared 30, 1 and 40 characters wide.
        /// </summary>
        private string _imsfieldname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _minlength;
        private long _maxlength;
        private string _imsfieldtype = Common.Default.ONBASE_DEFAULT_STRING;
        private string _fieldmask = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// issearchkey and isresultskey are long rather than bool, and they map to Integer columns.
        /// Nothing in this class limits them to two values.
        /// </summary>
        private long _issearchkey;
        private long _searchorder;
        private long _isresultskey;
        private long _resultsorder;
        private long _datatype;
        
        /// <summary>
        /// Each setter passes the backing field by reference and the column name to
        /// setFieldIfDifferent instead of assigning directly. The name string must match the one
        /// used in Columns and initTableDef.
        /// </summary>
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
        
        public long keytypenum
        { 
           get {
               return this._keytypenum; 
           }
           set {
               this.setFieldIfDifferent(ref this._keytypenum, value, "keytypenum");
           } 
        }
        
        public long fieldseqnum
        { 
           get {
               return this._fieldseqnum; 
           }
           set {
               this.setFieldIfDifferent(ref this._fieldseqnum, value, "fieldseqnum");
           } 
        }
        
        public long fieldindex
        { 
           get {
               return this._fieldindex; 
           }
           set {
               this.setFieldIfDifferent(ref this._fieldindex, value, "fieldindex");
           } 
        }
        
        public string imsfieldname
        { 
           get {
               return this._imsfieldname; 
           }
           set {
               this.setFieldIfDifferent(ref this._imsfieldname, value, "imsfieldname");
           } 
        }
        
        /// <summary>
        /// minlength and maxlength are stored separately. No code in this class compares them with
        /// each other or with the declared width of any column.
        /// </summary>
        public long minlength
        { 
           get {
               return this._minlength; 
           }
           set {
               this.setFieldIfDifferent(ref this._minlength, value, "minlength");
           } 
        }
        
        public long maxlength
        { 
           get {
               return this._maxlength; 
           }
           set {
               this.setFieldIfDifferent(ref this._maxlength, value, "maxlength");
           } 
        }
        
        /// <summary>
        /// The imsfieldtype column is declared Char with length 1, while the property itself
        /// accepts any string.
        /// </summary>
        public string imsfieldtype
        { 
           get {
               return this._imsfieldtype; 
           }
           set {
               this.setFieldIfDifferent(ref this._imsfieldtype, value, "imsfieldtype");
           } 
        }
        
        public string fieldmask
        { 
           get {
               return this._fieldmask; 
           }
           set {
               this.setFieldIfDifferent(ref this._fieldmask, value, "fieldmask");
           } 
        }
        
        public long issearchkey
        { 
           get {
               return this._issearchkey; 
           }
           set {
               this.setFieldIfDifferent(ref this._issearchkey, value, "issearchkey");
           } 
        }
        
        /// <summary>
        /// searchorder and resultsorder are plain integers. This class does not check them for
        /// uniqueness or range across rows.
        /// </summary>
        public long searchorder
        { 
           get {
               return this._searchorder; 
           }
           set {
               this.setFieldIfDifferent(ref this._searchorder, value, "searchorder");
           } 
        }
        
        public long isresultskey
        { 
           get {
               return this._isresultskey; 
           }
           set {
               this.setFieldIfDifferent(ref this._isresultskey, value, "isresultskey");
           } 
        }
        
        public long resultsorder
        { 
           get {
               return this._resultsorder; 
           }
           set {
               this.setFieldIfDifferent(ref this._resultsorder, value, "resultsorder");
           } 
        }
        
        public long datatype
        { 
           get {
               return this._datatype; 
           }
           set {
               this.setFieldIfDifferent(ref this._datatype, value, "datatype");
           } 
        }
        
   #endregion

   #region Member Variables
        private static string _tableName;

        /// <summary>
        /// Computed on first read from the class name and cached after that. It matches the literal
        /// table name in initTableDef only while the class name and that literal stay equal.
        /// </summary>
        public static string TableName 
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof(lbimskeytype).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Fifteen typed column objects, each created by name from the shared definition, for use
        /// in queries. Integer fields get IntegerColumn and string fields get CharColumn, following
        /// the DataType in initTableDef. All gathers them in definition order.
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

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                LOCKBOXNUM,
                ITEMTYPENUM,
                KEYTYPENUM,
                FIELDSEQNUM,
                FIELDINDEX,
                IMSFIELDNAME,
                MINLENGTH,
                MAXLENGTH,
                IMSFIELDTYPE,
                FIELDMASK,
                ISSEARCHKEY,
                SEARCHORDER,
                ISRESULTSKEY,
                RESULTSORDER,
                DATATYPE
            });
        }

        /// <summary>
        /// String constants equal to the column names, for callers that need a name rather than a
        /// column object.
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
   #endregion

    #region Initialize Columns

        /// <summary>
        /// Registers a map action instead of copying values immediately. Each MapColumn pairs one
        /// backing field, by reference, with its column object, so the base class reads and writes
        /// this instance's fields whenever it runs the action. Only the fields listed here are
        /// bound.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._lockboxnum, Columns.LOCKBOXNUM);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref this._fieldseqnum, Columns.FIELDSEQNUM);
                objectMapper.MapColumn(ref this._fieldindex, Columns.FIELDINDEX);
                objectMapper.MapColumn(ref this._imsfieldname, Columns.IMSFIELDNAME);
                objectMapper.MapColumn(ref this._minlength, Columns.MINLENGTH);
                objectMapper.MapColumn(ref this._maxlength, Columns.MAXLENGTH);
                objectMapper.MapColumn(ref this._imsfieldtype, Columns.IMSFIELDTYPE);
                objectMapper.MapColumn(ref this._fieldmask, Columns.FIELDMASK);
                objectMapper.MapColumn(ref this._issearchkey, Columns.ISSEARCHKEY);
                objectMapper.MapColumn(ref this._searchorder, Columns.SEARCHORDER);
                objectMapper.MapColumn(ref this._isresultskey, Columns.ISRESULTSKEY);
                objectMapper.MapColumn(ref this._resultsorder, Columns.RESULTSORDER);
                objectMapper.MapColumn(ref this._datatype, Columns.DATATYPE);
            });
        }

        /// <summary>
        /// Does nothing. UseNonStandardKeyGeneration returns false, no column is an identity and
        /// every MaxNumKey is 0, so this class generates no key values. Callers set lockboxnum,
        /// itemtypenum and keytypenum themselves.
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
        /// The array is sized for fifteen entries, and each slot must be filled. A slot left
        /// unassigned stays null in the array passed to TableDefinition. Each Property names a
        /// private backing field as a string literal, so renaming a field means editing it here
        /// too.
        /// </summary>
        internal static TableDefinition initTableDef()
		{
             ColumnDefinition[] columns = new ColumnDefinition[15];
             columns[0]  = new ColumnDefinition("lockboxnum", DataType.Integer);
             columns[0].Property = "_lockboxnum";
             // Columns 0 to 2 are primary, giving the key lockboxnum, itemtypenum, keytypenum.
             // With lockboxnum 5 and itemtypenum 2, rows with keytypenum 1 and 2 can both exist,
             // but a second row with keytypenum 1 cannot.
             columns[0].IsPrimary = true;
             columns[0].IsIdentity = false;
             columns[0].MaxNumKey = 0;
             columns[1]  = new ColumnDefinition("itemtypenum", DataType.Integer);
             columns[1].Property = "_itemtypenum";
             columns[1].IsPrimary = true;
             columns[1].IsIdentity = false;
             columns[1].MaxNumKey = 0;
             columns[2]  = new ColumnDefinition("keytypenum", DataType.Integer);
             columns[2].Property = "_keytypenum";
             columns[2].IsPrimary = true;
             columns[2].IsIdentity = false;
             columns[2].MaxNumKey = 0;
             columns[3]  = new ColumnDefinition("fieldseqnum", DataType.Integer);
             columns[3].Property = "_fieldseqnum";
             columns[3].IsPrimary = false;
             columns[3].IsIdentity = false;
             columns[3].MaxNumKey = 0;
             columns[4]  = new ColumnDefinition("fieldindex", DataType.Integer);
             columns[4].Property = "_fieldindex";
             columns[4].IsPrimary = false;
             columns[4].IsIdentity = false;
             columns[4].MaxNumKey = 0;
             // Declared as Char, 30 characters wide, the same width as docname in the item type
             // table.
             columns[5]  = new ColumnDefinition("imsfieldname", DataType.Char, 30);
             columns[5].Property = "_imsfieldname";
             columns[5].IsPrimary = false;
             columns[5].IsIdentity = false;
             columns[5].MaxNumKey = 0;
             columns[6]  = new ColumnDefinition("minlength", DataType.Integer);
             columns[6].Property = "_minlength";
             columns[6].IsPrimary = false;
             columns[6].IsIdentity = false;
             columns[6].MaxNumKey = 0;
             columns[7]  = new ColumnDefinition("maxlength", DataType.Integer);
             columns[7].Property = "_maxlength";
             columns[7].IsPrimary = false;
             columns[7].IsIdentity = false;
             columns[7].MaxNumKey = 0;
             // Declared one character wide, the narrowest of the three Char columns here.
             columns[8]  = new ColumnDefinition("imsfieldtype", DataType.Char, 1);
             columns[8].Property = "_imsfieldtype";
             columns[8].IsPrimary = false;
             columns[8].IsIdentity = false;
             columns[8].MaxNumKey = 0;
             // Declared as Char, 40 characters wide, the widest Char column in this table.
             columns[9]  = new ColumnDefinition("fieldmask", DataType.Char, 40);
             columns[9].Property = "_fieldmask";
             columns[9].IsPrimary = false;
             columns[9].IsIdentity = false;
             columns[9].MaxNumKey = 0;
             columns[10]  = new ColumnDefinition("issearchkey", DataType.Integer);
             columns[10].Property = "_issearchkey";
             columns[10].IsPrimary = false;
             columns[10].IsIdentity = false;
             columns[10].MaxNumKey = 0;
             columns[11]  = new ColumnDefinition("searchorder", DataType.Integer);
             columns[11].Property = "_searchorder";
             columns[11].IsPrimary = false;
             columns[11].IsIdentity = false;
             columns[11].MaxNumKey = 0;
             columns[12]  = new ColumnDefinition("isresultskey", DataType.Integer);
             columns[12].Property = "_isresultskey";
             columns[12].IsPrimary = false;
             columns[12].IsIdentity = false;
             columns[12].MaxNumKey = 0;
             columns[13]  = new ColumnDefinition("resultsorder", DataType.Integer);
             columns[13].Property = "_resultsorder";
             columns[13].IsPrimary = false;
             columns[13].IsIdentity = false;
             columns[13].MaxNumKey = 0;
             columns[14]  = new ColumnDefinition("datatype", DataType.Integer);
             columns[14].Property = "_datatype";
             columns[14].IsPrimary = false;
             columns[14].IsIdentity = false;
             columns[14].MaxNumKey = 0;
             // One index, lbimskeytype1, on lockboxnum and itemtypenum, the two leading primary
             // key columns. For example, all rows for lockbox 5 and item type 2, whatever their
             // keytypenum, share the same index values.
             IndexDefinition[] indexes = new IndexDefinition[1];
                indexes[0] = new IndexDefinition("lbimskeytype1", new ColumnDefinition[] {
                columns[0],columns[1],}, DbSpace.Data);
         
             // The table name here is a literal and does not come from TableName, so the two are
             // kept equal by hand.
             return new TableDefinition("lbimskeytype", columns, indexes, DbSpace.Data, typeof(lbimskeytype), "dranerel");
		}

    #endregion 
    }
}
