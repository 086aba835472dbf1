/*
 * Maps the classifydoctypechanges table, six integer columns, onto a Meldanix.Data.DataObject so
 * rows can be read into and written from the private fields below. initTableDef builds the table
 * definition once when the type is initialized; the Columns fields are created against that
 * definition, InitializeColumns binds each column to its backing field by reference, and the
 * property setters route changes through setFieldIfDifferent with the column name. Column names
 * appear as the same literal text in Columns, ColumnNames, the property setters and initTableDef,
 * so a rename has to be made in all of these.
 */
#pragma warning disable 219, 162

namespace FenteLor{
	using Meldanix.Data;
	using System;
    
    /// <summary>
    /// Object for table: CLASSIFYDOCTYPECHANGES
    /// </summary>
    [Serializable()]
    public sealed class classifydoctypechanges : Meldanix.Data.DataObject {
        // initialize the table definition
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Column definitions
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Each column is created against _tableDef, so it relies on the outer type's static
            /// initializer having already run initTableDef; reading _tableDef here triggers that
            /// initialization first.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CLORIGINALDOCTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("cloriginaldoctypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CLNEWDOCTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("clnewdoctypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CLSYSTEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("clsystemnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// Returns all the columns
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        ITEMNUM, 
                        CLORIGINALDOCTYPENUM, 
                        CLNEWDOCTYPENUM, 
                        CLSYSTEMNUM, 
                        BATCHNUM, 
                        USERNUM});
        }
        
        /// <summary>
        /// Column names
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// These constants must stay identical to the names passed to Create in Columns and to
            /// ColumnDefinition in initTableDef.
            /// </summary>
            public const string ITEMNUM = "itemnum";
            public const string CLORIGINALDOCTYPENUM = "cloriginaldoctypenum";
            public const string CLNEWDOCTYPENUM = "clnewdoctypenum";
            public const string CLSYSTEMNUM = "clsystemnum";
            public const string BATCHNUM = "batchnum";
            public const string USERNUM = "usernum";
        }
        
        /// <summary>
        /// Backing fields start at 0 in a new instance until the mapper fills them from a row or a
        /// setter assigns them.
        /// </summary>
        private long _itemnum;
        
        private long _cloriginaldoctypenum;
        
        private long _clnewdoctypenum;
        
        private long _clsystemnum;
        
        private long _batchnum;
        
        private long _usernum;
        
        /// <summary>
        /// Cached on first read of TableName.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Get the sql table definition
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Each setter passes the column name that matches the ColumnNames constant, so a
        /// mismatched string would tie the change to the wrong column name.
        /// </summary>
        public long itemnum {
            get {
                return this._itemnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._itemnum, value, "itemnum");
            }
        }
        
        public long cloriginaldoctypenum {
            get {
                return this._cloriginaldoctypenum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._cloriginaldoctypenum, value, "cloriginaldoctypenum");
            }
        }
        
        public long clnewdoctypenum {
            get {
                return this._clnewdoctypenum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._clnewdoctypenum, value, "clnewdoctypenum");
            }
        }
        
        public long clsystemnum {
            get {
                return this._clsystemnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._clsystemnum, value, "clsystemnum");
            }
        }
        
        public long batchnum {
            get {
                return this._batchnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._batchnum, value, "batchnum");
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
        
        /// <summary>
        /// Gets the name of this DPO type on the database
        /// </summary>
        public static string TableName {
            get {
                // Fills the cache from the class name, which gives "classifydoctypechanges", the
                // same text used as the table name in initTableDef; renaming the class would
                // change this result.
                if ((_tableName == null)) {
                    _tableName = typeof(classifydoctypechanges).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Initializes the expected columns
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The lambda captures this and maps each field by ref, so the mapper reads and writes
            // this instance's fields directly; every entry in Columns.All has a matching MapColumn
            // call here.
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref this._cloriginaldoctypenum, Columns.CLORIGINALDOCTYPENUM);
                objectMapper.MapColumn(ref this._clnewdoctypenum, Columns.CLNEWDOCTYPENUM);
                objectMapper.MapColumn(ref this._clsystemnum, Columns.CLSYSTEMNUM);
                objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);});
        }

        /// <summary>
        /// This method will be called when inserting a new row. Set the max number key for primary key columns with the max number key prefix.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// True if non-standard key generation, i.e. non-standard num key generation or custom guid key generation.
        /// </summary>        
        public override bool UseNonStandardKeyGeneration {
            // Always false, so this type declares standard key generation even though SetMaxnumKey
            // above assigns no key.
            get {
                return false;
            }
        }

        /// <summary>
        /// Create an instance of TableDefinition for the classifydoctypechanges
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            // Six slots, one per column, in the same order as Columns.All; the index definition
            // below refers to cs[0], so reordering this array changes which column it covers.
            Meldanix.Data.ColumnDefinition[] cs = new Meldanix.Data.ColumnDefinition[6];
            cs[0] = new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer);
            // Property names the private backing field, so renaming _itemnum means updating this
            // string as well.
            cs[0].Property = "_itemnum";
            cs[0].IsPrimary = false;
            cs[0].IsIdentity = false;
            // MaxNumKey is 0 and IsPrimary false for every column here, which fits SetMaxnumKey
            // having nothing to generate: itemnum keeps whatever the caller set, or 0 if never
            // set.
            cs[0].MaxNumKey = 0;
            cs[1] = new Meldanix.Data.ColumnDefinition("cloriginaldoctypenum", Meldanix.Data.DataType.Integer);
            cs[1].Property = "_cloriginaldoctypenum";
            cs[1].IsPrimary = false;
            cs[1].IsIdentity = false;
            cs[1].MaxNumKey = 0;
            cs[2] = new Meldanix.Data.ColumnDefinition("clnewdoctypenum", Meldanix.Data.DataType.Integer);
            cs[2].Property = "_clnewdoctypenum";
            cs[2].IsPrimary = false;
            cs[2].IsIdentity = false;
            cs[2].MaxNumKey = 0;
            cs[3] = new Meldanix.Data.ColumnDefinition("clsystemnum", Meldanix.Data.DataType.Integer);
            cs[3].Property = "_clsystemnum";
            cs[3].IsPrimary = false;
            cs[3].IsIdentity = false;
            cs[3].MaxNumKey = 0;
            cs[4] = new Meldanix.Data.ColumnDefinition("batchnum", Meldanix.Data.DataType.Integer);
            cs[4].Property = "_batchnum";
            cs[4].IsPrimary = false;
            cs[4].IsIdentity = false;
            cs[4].MaxNumKey = 0;
            cs[5] = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer);
            cs[5].Property = "_usernum";
            cs[5].IsPrimary = false;
            cs[5].IsIdentity = false;
            cs[5].MaxNumKey = 0;
            // A single index, classifydoctypechanges1, built over itemnum alone.
            Meldanix.Data.IndexDefinition[] isDefs = new Meldanix.Data.IndexDefinition[1];
            isDefs[0] = new Meldanix.Data.IndexDefinition("classifydoctypechanges1", new Meldanix.Data.ColumnDefinition[] { cs[0] }, Meldanix.Data.DbSpace.Default);
            // Marked unique, so the table allows at most one row per itemnum value; for example, a
            // second row with itemnum 42 would conflict with the first rather than add another
            // change record for that item.
            isDefs[0].IsUnique = true;
            // Created in the default space under the "dranerel" owner.
            return new Meldanix.Data.TableDefinition("classifydoctypechanges", cs, isDefs, Meldanix.Data.DbSpace.Default, typeof(classifydoctypechanges), "dranerel");
        }
    }
}
