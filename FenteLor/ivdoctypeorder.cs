/*
 * Defines the data object for the ivdoctypeorder table, whose rows tie a folder type, an item type
 * and a user to a seqnum value. initTableDef builds the static table definition once, when the
 * class is initialized. The nested Columns class then creates its column descriptors against that
 * definition. InitializeColumns binds each private field by reference to one of those descriptors,
 * so the mapper can move values between a row and the object. SetMaxnumKey is empty, so callers
 * must fill in all three key fields themselves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Data;
namespace FenteLor {
    [Serializable()]
    public sealed class ivdoctypeorder : DataObject {
        
        /// <summary>
        /// With _itemtypenum and _usernum this makes up the three-part primary key declared in
        /// initTableDef, so the three together identify a row.
        /// </summary>
        private long _foldertypenum;
        
        private long _itemtypenum;
        
        private long _usernum;
        
        private long _seqnum;
        
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long foldertypenum {
            get {
                return this._foldertypenum;
            }
            set {
                    this.setFieldIfDifferent<long>(ref this._foldertypenum, value, "foldertypenum");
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
        
        public long usernum {
            get {
                return this._usernum;
            }
            set {
                    this.setFieldIfDifferent<long>(ref this._usernum, value, "usernum");
            }
        }
        
        public long seqnum {
            get {
                return this._seqnum;
            }
            set {
                    this.setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum");
            }
        }
        
        /// <summary>
        /// Lazily caches the class name, which matches the table name literal in initTableDef only
        /// because the two are spelled the same; renaming the class would change this value but not
        /// the table definition.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(ivdoctypeorder).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// The delegate captures this object and passes each backing field by ref, so the mapper
        /// can both read it for writes and fill it on loads; the four calls follow the column order
        /// of initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
                    {
                        objectMapper.MapColumn(ref this._foldertypenum, Columns.FOLDERTYPENUM);
                        objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                        objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                        objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                    });
        }
        
        /// <summary>
        /// Empty, because no column has a non-zero MaxNumKey and every key field comes from the
        /// caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Each long field is declared as a DataType.Integer column, and each Property string names
        /// the private backing field, not the public property.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] collist = new ColumnDefinition[4];
            collist[0] = new ColumnDefinition("foldertypenum", DataType.Integer);// 0
            {
                collist[0].Property = "_foldertypenum";
                collist[0].IsPrimary = true;
                collist[0].IsIdentity = false;
                collist[0].MaxNumKey = 0;
            }
            collist[1] = new ColumnDefinition("itemtypenum", DataType.Integer);// 1
            {
                collist[1].Property = "_itemtypenum";
                collist[1].IsPrimary = true;
                collist[1].IsIdentity = false;
                collist[1].MaxNumKey = 0;
            }
            collist[2] = new ColumnDefinition("usernum", DataType.Integer);// 2
            {
                collist[2].Property = "_usernum";
                collist[2].IsPrimary = true;
                collist[2].IsIdentity = false;
                collist[2].MaxNumKey = 0;
            }
            collist[3] = new ColumnDefinition("seqnum", DataType.Integer);// 3
            {
                collist[3].Property = "_seqnum";
                // seqnum is the one non-key column, so it can change without changing which row
                // the object stands for, and no two rows may share the same folder type, item type
                // and user.
                collist[3].IsPrimary = false;
                collist[3].IsIdentity = false;
                collist[3].MaxNumKey = 0;
            }
            IndexDefinition[] indlist = new IndexDefinition[1];
            // The secondary index lists usernum first and foldertypenum second, the reverse of
            // their order in the key.
            indlist[0] = new IndexDefinition("ivdoctypeorder1", new ColumnDefinition[] { collist[2], collist[0] }, DbSpace.DefaultSpace1);
            return new TableDefinition("ivdoctypeorder", collist, indlist, DbSpace.DefaultSpace1, typeof(ivdoctypeorder), "dranerel");
        }
        /// <summary>
        /// Column descriptors for building queries, each created from its literal name and the
        /// table definition; the name literals also appear in initTableDef and ColumnNames, so a
        /// rename has to touch every copy.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
            
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
                    FOLDERTYPENUM,
                    ITEMTYPENUM,
                    USERNUM,
                    SEQNUM});
        }
        /// <summary>
        /// Plain string constants for code that needs a column name at compile time rather than a
        /// descriptor object.
        /// </summary>
        public static class ColumnNames {
            
            public const string FOLDERTYPENUM = "foldertypenum";
            
            public const string ITEMTYPENUM = "itemtypenum";
            
            public const string USERNUM = "usernum";
            
            public const string SEQNUM = "seqnum";
        }
    }
}
