/*
 * Maps one row of the docbreak table to an object with five fields, and holds the table's schema
 * for the data layer. The static initTableDef runs once, during type initialization. Every
 * instance gets its TableDefinition through GetTableDefinition, and the nested Columns objects
 * resolve against the same definition. Property setters send each edit to setFieldIfDifferent
 * along with the column name. InitializeColumns binds the same backing fields by reference, so the
 * mapper can read and fill them. The column list appears in the fields, Columns, ColumnNames,
 * InitializeColumns and initTableDef, and all five places have to name the same columns.
 */
using System;
using System.Data.SqlTypes;

using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>Document Types Break in OCR Pages Table for document sound bite feature</summary> 
    [Serializable]
    public sealed class docbreak : DataObject
    {        
        /// <summary>
        /// The only primary key column, and the only column in the unique index docbreak1, so each
        /// value identifies one row.
        /// </summary>
        private long _itemtypenum;
        /// <summary>
        /// Starts at the Default string constant rather than null; initTableDef declares this
        /// column as Char with length 11.
        /// </summary>
        private string _fieldname = Default.ONBASE_DEFAULT_STRING;
        private long _breaktype;
        private long _breakoffset;
        private long _breakcondition;
        private static string _tableName = null;
        
    
        // PROPERTIES
        
        protected internal override TableDefinition GetTableDefinition() {
            // Returns the one static definition, so every instance reports the same schema object.
            return _tableDef;
        }

        /// <summary>Item Type Num</summary>
        public long itemtypenum
        {
            get { return _itemtypenum; } 
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }

        /// <summary>Field Name in the Document Type</summary>
        public string fieldname
        {
            get { return _fieldname; } 
            // The string passed with the value equals ColumnNames.FIELDNAME and the name given in
            // initTableDef.
            set { setFieldIfDifferent(ref _fieldname, value, "fieldname"); }
        }

        /// <summary>Field type - to be interpreted by the client</summary>
        public long breaktype
        {
            get { return _breaktype; } 
            set { setFieldIfDifferent(ref _breaktype, value, "breaktype"); }
        }

        /// <summary>Starting Position of Field in the text image</summary>
        public long breakoffset
        {
            get { return _breakoffset; } 
            set { setFieldIfDifferent(ref _breakoffset, value, "breakoffset"); }
        }

        /// <summary>Condition to be met</summary>
        public long breakcondition
        {
            get { return _breakcondition; } 
            set { setFieldIfDifferent(ref _breakcondition, value, "breakcondition"); }
        }




        #region Database Table Information

        /// <summary>Database table name.</summary>
        public static string TableName
        {
            get
            {
                // On the first read this fills the cache from the class name, "docbreak", which
                // matches the table name given to TableDefinition; later reads return the cached
                // string.
                if (_tableName == null)
                    _tableName = typeof(docbreak).Name;

                return _tableName;
            }
        }




        /// <summary>Database column information.</summary>
        public static class Columns
        {            
            /// <summary>
            /// Each column is looked up in _tableDef by name. Reading any member here forces
            /// docbreak's static initializer to run first, so initTableDef has already built the
            /// definition.
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly CharColumn FIELDNAME = DatabaseColumn.Create<CharColumn>("fieldname", _tableDef);
            public static readonly IntegerColumn BREAKTYPE = DatabaseColumn.Create<IntegerColumn>("breaktype", _tableDef);
            public static readonly IntegerColumn BREAKOFFSET = DatabaseColumn.Create<IntegerColumn>("breakoffset", _tableDef);
            public static readonly IntegerColumn BREAKCONDITION = DatabaseColumn.Create<IntegerColumn>("breakcondition", _tableDef);
        
            /// <summary>
            /// Lists the five columns in the same order as the ColumnDefinition array in
            /// initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, FIELDNAME, BREAKTYPE, BREAKOFFSET, BREAKCONDITION });
        }

        /// <summary>
        /// Compile-time copies of the column names. They can be used where a constant is required,
        /// such as switch cases or attribute arguments, and each must equal the name string in
        /// initTableDef.
        /// </summary>
        public static class ColumnNames
        {            
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FIELDNAME = "fieldname";
            public const string BREAKTYPE = "breaktype";
            public const string BREAKOFFSET = "breakoffset";
            public const string BREAKCONDITION = "breakcondition";
        }


        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance and passes each backing field by ref. Values the
            // mapper writes therefore land directly in the fields and do not go through the
            // property setters.
            builder.SetMapAction(objectMapper =>
            {            
                objectMapper.MapColumn(ref _itemtypenum, docbreak.Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _fieldname, docbreak.Columns.FIELDNAME);
                objectMapper.MapColumn(ref _breaktype, docbreak.Columns.BREAKTYPE);
                objectMapper.MapColumn(ref _breakoffset, docbreak.Columns.BREAKOFFSET);
                objectMapper.MapColumn(ref _breakcondition, docbreak.Columns.BREAKCONDITION);
            });
        }

        #endregion
        
        /// <summary>
        /// Empty, so nothing generates a key: itemtypenum keeps whatever the caller assigned, or 0
        /// if it was never set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {}
        
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        
        





		/// <summary>Table Structure Initialization</summary> 
		[NonSerialized] 
		static private TableDefinition _tableDef = initTableDef();
        internal static TableDefinition initTableDef() 
		{ 
			 // fieldname is the only non-integer column. No column is an identity, and every
			 // MaxNumKey is 0, which matches the empty SetMaxnumKey.
			 ColumnDefinition[] c = new ColumnDefinition[] {             
             new ColumnDefinition("itemtypenum", DataType.Integer){Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("fieldname", DataType.Char, 11L){Property = "_fieldname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("breaktype", DataType.Integer){Property = "_breaktype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("breakoffset", DataType.Integer){Property = "_breakoffset", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
             new ColumnDefinition("breakcondition", DataType.Integer){Property = "_breakcondition", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}			 
			 };
			     		 
			 // A unique index on itemtypenum alone, stored in the same DbSpace as the table.
			 IndexDefinition[] i = new IndexDefinition[] {             
             new IndexDefinition("docbreak1", new ColumnDefinition[] {c[0]}, DbSpace.DocTypeSystemTables){IsUnique = true}			 
			 };
			 
			 // The index and the table both go in DbSpace.DocTypeSystemTables. "dranerel" is passed
			 // through as it stands.
			 return new TableDefinition("docbreak", c, i, DbSpace.DocTypeSystemTables, typeof(docbreak), "dranerel");
		} 
       #region Constructor

    


        public docbreak()
        {            
        }
        #endregion       
    }
}
