/*
 * Defines the data object for the mftemplate table: a template number key followed by eight
 * integer columns holding an item type, an item, a form type, a flag value and four further item
 * type numbers. initTableDef builds one static table definition when the class is initialized,
 * Columns creates descriptors against it, and InitializeColumns binds the nine backing fields by
 * reference for the mapper. Unlike the other table classes here, this one fills in its own key:
 * SetMaxnumKey asks KeyGenerator for a legacy key when mftemplatenum is still 0, so that call has
 * to happen before an insert for a new template to get a number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Data;
namespace FenteLor {
    [Serializable]
    public sealed class mftemplate : DataObject {
        
        /// <summary>
        /// Sole primary key; 0 marks a template that has not yet been given a number by
        /// SetMaxnumKey.
        /// </summary>
        private long _mftemplatenum;
        
        private long _itemtypenum;
        
        private long _itemnum;
        
        private long _mfformtypenum;
        
        private long _mfflag;
        
        /// <summary>
        /// This field and the three after it are separate item type numbers with no link between
        /// them in this class; each starts at 0 until set or loaded.
        /// </summary>
        private long _formitemtypenum;
        
        private long _tiffitemtypenum;
        
        private long _pdfitemtypenum;
        
        private long _xmlitemtypenum;
        
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Filled on the first read of TableName, not at class initialization.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Returns the shared static definition, so every instance reports the same table.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long mftemplatenum {
            get {
                return this._mftemplatenum;
            }
            set {
                    this.setFieldIfDifferent<long>(ref this._mftemplatenum, value, "mftemplatenum");
            }
        }
        
        public long itemtypenum {
            get {
                return this._itemtypenum;
            }
            set {
                    this.setFieldIfDifferent<long>(ref this._itemtypenum, value, "itemtypenum");
            }
        }
        
        public long itemnum {
            get {
                return this._itemnum;
            }
            set {
                    this.setFieldIfDifferent<long>(ref this._itemnum, value, "itemnum");
            }
        }
        
        public long mfformtypenum {
            get {
                return this._mfformtypenum;
            }
            set {
                    this.setFieldIfDifferent<long>(ref this._mfformtypenum, value, "mfformtypenum");
            }
        }
        
        public long mfflag {
            get {
                return this._mfflag;
            }
            set {
                    this.setFieldIfDifferent<long>(ref this._mfflag, value, "mfflag");
            }
        }
        
        public long formitemtypenum {
            get {
                return this._formitemtypenum;
            }
            set {
                    this.setFieldIfDifferent<long>(ref this._formitemtypenum, value, "formitemtypenum");
            }
        }
        
        public long tiffitemtypenum {
            get {
                return this._tiffitemtypenum;
            }
            set {
                    this.setFieldIfDifferent<long>(ref this._tiffitemtypenum, value, "tiffitemtypenum");
            }
        }
        
        public long pdfitemtypenum {
            get {
                return this._pdfitemtypenum;
            }
            set {
                    this.setFieldIfDifferent<long>(ref this._pdfitemtypenum, value, "pdfitemtypenum");
            }
        }
        
        public long xmlitemtypenum {
            get {
                return this._xmlitemtypenum;
            }
            set {
                    this.setFieldIfDifferent<long>(ref this._xmlitemtypenum, value, "xmlitemtypenum");
            }
        }
        
        /// <summary>
        /// Caches the class name, spelled the same as the table name literal in initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(mftemplate).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Nine MapColumn calls in the same order as the nine entries of initTableDef; each field
        /// goes by ref so the mapper can read it when saving and set it when loading.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
                    {
                        objectMapper.MapColumn(ref this._mftemplatenum, Columns.MFTEMPLATENUM);
                        objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                        objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                        objectMapper.MapColumn(ref this._mfformtypenum, Columns.MFFORMTYPENUM);
                        objectMapper.MapColumn(ref this._mfflag, Columns.MFFLAG);
                        objectMapper.MapColumn(ref this._formitemtypenum, Columns.FORMITEMTYPENUM);
                        objectMapper.MapColumn(ref this._tiffitemtypenum, Columns.TIFFITEMTYPENUM);
                        objectMapper.MapColumn(ref this._pdfitemtypenum, Columns.PDFITEMTYPENUM);
                        objectMapper.MapColumn(ref this._xmlitemtypenum, Columns.XMLITEMTYPENUM);
                    });
        }
        
        /// <summary>
        /// Only assigns a key when none is present. A new object with mftemplatenum 0 gets a number
        /// from GenerateLegacyKey for the given data source, while one already holding 42 keeps it.
        /// The assignment goes through the property setter, so it passes through
        /// setFieldIfDifferent like a caller's own assignment.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if ((this.mftemplatenum == 0)) {
                this.mftemplatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MFTemplateNum);
            }
        }
        
        /// <summary>
        /// Returns false here as in the other table classes, leaving key assignment to
        /// SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Builds nine integer columns, each Property string naming the private backing field; only
        /// column 0 is part of the primary key.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] collist = new ColumnDefinition[9];
            collist[0] = new ColumnDefinition("mftemplatenum", DataType.Integer);// 0
            {
                collist[0].Property = "_mftemplatenum";
                collist[0].IsPrimary = true;
                collist[0].IsIdentity = false;
                // The only non-zero MaxNumKey among these table classes, set on the one column
                // that SetMaxnumKey fills.
                collist[0].MaxNumKey = 317;
            }
            collist[1] = new ColumnDefinition("itemtypenum", DataType.Integer);// 1
            {
                collist[1].Property = "_itemtypenum";
                // This and the remaining columns are plain non-key values, so templates may repeat
                // any of them.
                collist[1].IsPrimary = false;
                collist[1].IsIdentity = false;
                collist[1].MaxNumKey = 0;
            }
            collist[2] = new ColumnDefinition("itemnum", DataType.Integer);// 2
            {
                collist[2].Property = "_itemnum";
                collist[2].IsPrimary = false;
                collist[2].IsIdentity = false;
                collist[2].MaxNumKey = 0;
            }
            collist[3] = new ColumnDefinition("mfformtypenum", DataType.Integer);// 3
            {
                collist[3].Property = "_mfformtypenum";
                collist[3].IsPrimary = false;
                collist[3].IsIdentity = false;
                collist[3].MaxNumKey = 0;
            }
            collist[4] = new ColumnDefinition("mfflag", DataType.Integer);// 4
            {
                collist[4].Property = "_mfflag";
                collist[4].IsPrimary = false;
                collist[4].IsIdentity = false;
                collist[4].MaxNumKey = 0;
            }
            collist[5] = new ColumnDefinition("formitemtypenum", DataType.Integer);// 5
            {
                collist[5].Property = "_formitemtypenum";
                collist[5].IsPrimary = false;
                collist[5].IsIdentity = false;
                collist[5].MaxNumKey = 0;
            }
            collist[6] = new ColumnDefinition("tiffitemtypenum", DataType.Integer);// 6
            {
                collist[6].Property = "_tiffitemtypenum";
                collist[6].IsPrimary = false;
                collist[6].IsIdentity = false;
                collist[6].MaxNumKey = 0;
            }
            collist[7] = new ColumnDefinition("pdfitemtypenum", DataType.Integer);// 7
            {
                collist[7].Property = "_pdfitemtypenum";
                collist[7].IsPrimary = false;
                collist[7].IsIdentity = false;
                collist[7].MaxNumKey = 0;
            }
            collist[8] = new ColumnDefinition("xmlitemtypenum", DataType.Integer);// 8
            {
                collist[8].Property = "_xmlitemtypenum";
                collist[8].IsPrimary = false;
                collist[8].IsIdentity = false;
                collist[8].MaxNumKey = 0;
            }
            IndexDefinition[] indlist = new IndexDefinition[1];
            // The only index covers the key column, and it shares DefaultSpace1 with the table.
            indlist[0] = new IndexDefinition("mftemplate1", new ColumnDefinition[] { collist[0] }, DbSpace.DefaultSpace1);
            return new TableDefinition("mftemplate", collist, indlist, DbSpace.DefaultSpace1, typeof(mftemplate), "dranerel");
        }
        /// <summary>
        /// Descriptors created by name against the table definition; the names must match the
        /// literals in initTableDef and ColumnNames.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn MFTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("mftemplatenum", _tableDef);
            
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            
            public static readonly IntegerColumn MFFORMTYPENUM = DatabaseColumn.Create<IntegerColumn>("mfformtypenum", _tableDef);
            
            public static readonly IntegerColumn MFFLAG = DatabaseColumn.Create<IntegerColumn>("mfflag", _tableDef);
            
            public static readonly IntegerColumn FORMITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("formitemtypenum", _tableDef);
            
            public static readonly IntegerColumn TIFFITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("tiffitemtypenum", _tableDef);
            
            public static readonly IntegerColumn PDFITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("pdfitemtypenum", _tableDef);
            
            public static readonly IntegerColumn XMLITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("xmlitemtypenum", _tableDef);
            
            /// <summary>
            /// Collects all nine descriptors in the same order as the table definition and the map
            /// delegate.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
                    MFTEMPLATENUM,
                    ITEMTYPENUM,
                    ITEMNUM,
                    MFFORMTYPENUM,
                    MFFLAG,
                    FORMITEMTYPENUM,
                    TIFFITEMTYPENUM,
                    PDFITEMTYPENUM,
                    XMLITEMTYPENUM});
        }
        /// <summary>
        /// Compile-time name constants that repeat the column literals, so renaming a column means
        /// editing each of the three lists.
        /// </summary>
        public static class ColumnNames {
            
            public const string MFTEMPLATENUM = "mftemplatenum";
            
            public const string ITEMTYPENUM = "itemtypenum";
            
            public const string ITEMNUM = "itemnum";
            
            public const string MFFORMTYPENUM = "mfformtypenum";
            
            public const string MFFLAG = "mfflag";
            
            public const string FORMITEMTYPENUM = "formitemtypenum";
            
            public const string TIFFITEMTYPENUM = "tiffitemtypenum";
            
            public const string PDFITEMTYPENUM = "pdfitemtypenum";
            
            public const string XMLITEMTYPENUM = "xmlitemtypenum";
        }
    }
}
