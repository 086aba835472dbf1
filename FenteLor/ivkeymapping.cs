/*
 * Maps the ivkeymapping table, which holds one keytypexpath string per keytypenum, in the same way
 * as the other table classes: initTableDef builds a static definition once, Columns creates
 * descriptors against it, and an InitializeColumns delegate binds the two fields by reference. No
 * key is generated, so keytypenum must be set by the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Data;
namespace FenteLor {
    [Serializable()]
    public sealed class ivkeymapping : DataObject {
        
        private long _keytypenum;
        
        /// <summary>
        /// Starts at the shared default string constant instead of null, so a new object saved
        /// without setting this field stores that default.
        /// </summary>
        private string _keytypexpath = Common.Default.ONBASE_DEFAULT_STRING;
        
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long keytypenum {
            get {
                return this._keytypenum;
            }
            set {
                    this.setFieldIfDifferent<long>(ref this._keytypenum, value, "keytypenum");
            }
        }
        
        public string keytypexpath {
            get {
                return this._keytypexpath;
            }
            set {
                    this.setFieldIfDifferent<string>(ref this._keytypexpath, value, "keytypexpath");
            }
        }
        
        /// <summary>
        /// Cached on first read from the class name, which is spelled the same as the table name in
        /// initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(ivkeymapping).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Binds both fields by ref in column order, so loading a row overwrites the default given
        /// to _keytypexpath.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
                    {
                        objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
                        objectMapper.MapColumn(ref this._keytypexpath, Columns.KEYTYPEXPATH);
                    });
        }
        
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] collist = new ColumnDefinition[2];
            collist[0] = new ColumnDefinition("keytypenum", DataType.Integer);// 0
            {
                collist[0].Property = "_keytypenum";
                // keytypenum is the only key column, so each key type can have at most one mapping
                // row.
                collist[0].IsPrimary = true;
                collist[0].IsIdentity = false;
                collist[0].MaxNumKey = 0;
            }
            // Declared as a Char column of length 255, unlike the integer columns elsewhere.
            collist[1] = new ColumnDefinition("keytypexpath", DataType.Char, 255);// 1
            {
                collist[1].Property = "_keytypexpath";
                collist[1].IsPrimary = false;
                collist[1].IsIdentity = false;
                collist[1].MaxNumKey = 0;
            }
            IndexDefinition[] indlist = new IndexDefinition[1];
            // Both this index and the table use DefaultSpace2_NoBlob, while the other tables here
            // use DefaultSpace1.
            indlist[0] = new IndexDefinition("ivkeymapping1", new ColumnDefinition[] { collist[0] }, DbSpace.DefaultSpace2_NoBlob);
            return new TableDefinition("ivkeymapping", collist, indlist, DbSpace.DefaultSpace2_NoBlob, typeof(ivkeymapping), "dranerel");
        }
        /// <summary>
        /// KEYTYPEXPATH is a CharColumn to match the Char type declared in initTableDef.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            
            public static readonly CharColumn KEYTYPEXPATH = DatabaseColumn.Create<CharColumn>("keytypexpath", _tableDef);
            
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
                    KEYTYPENUM,
                    KEYTYPEXPATH});
        }
        /// <summary>
        /// Name constants that repeat the literals used in initTableDef and Columns; each copy must
        /// be kept in step.
        /// </summary>
        public static class ColumnNames {
            
            public const string KEYTYPENUM = "keytypenum";
            
            public const string KEYTYPEXPATH = "keytypexpath";
        }
    }
}
