/*
 * Maps one row of the externalxusers table onto an object holding three long values:
 * externalclientnum, usernum and flags. A static initializer builds the table definition once, and
 * the nested Columns class creates typed handles from it. Setters pass each change to the
 * DataObject base class. InitializeColumns registers a delegate that ties each backing field to
 * its column. Each column name is spelled in several places, and those copies must stay identical.
 */
namespace FenteLor {
    using Meldanix.Data;
    using System;
    
    [Serializable()]
    public sealed class externalxusers : DataObject {
        
        /// <summary>
        /// Each handle reads _tableDef, so touching Columns first runs externalxusers's static
        /// initializer and the definition is ready.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn EXTERNALCLIENTNUM = DatabaseColumn.Create<IntegerColumn>("externalclientnum", _tableDef);
            
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
            /// <summary>
            /// All lists the three columns in the order used by initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        EXTERNALCLIENTNUM,
                        USERNUM,
                        FLAGS});
        }
        
        public static class ColumnNames {
            
            public const string EXTERNALCLIENTNUM = "externalclientnum";
            
            public const string USERNUM = "usernum";
            
            public const string FLAGS = "flags";
        }
        
        private long _externalclientnum;

        private long _usernum;

        private long _flags;
        
        /// <summary>
        /// Shared by all instances and built once by initTableDef when the type is first used.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long externalclientnum {
            get {
                return this._externalclientnum;
            }
            set {
                // The field is handed by reference with its column name to the base class, which
                // controls how the value is stored; the string must equal the column name.
                base.setFieldIfDifferent<long>(ref this._externalclientnum, value, "externalclientnum");
            }
        }
        
        public long usernum {
            get {
                return this._usernum;
            }
            set {
                base.setFieldIfDifferent<long>(ref this._usernum, value, "usernum");
            }
        }
        
        public long flags {
            get {
                return this._flags;
            }
            set {
                base.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }
        
        /// <summary>
        /// The value is cached on the first read and is always the class name, which equals the
        /// table name passed in initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(externalxusers).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The delegate closes over this instance, and its three calls follow the column order
            // of the definition.
            builder.SetMapAction(new Action<IDataObjectMapper>(delegate (IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref this._externalclientnum, Columns.EXTERNALCLIENTNUM);
                        objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                        objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                    }));
        }
        
        /// <summary>
        /// No column here has a MaxNumKey above 0, and this override does nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Each Property string names a private backing field exactly, so renaming a field means
        /// updating it here; no column is primary or identity.
        /// </summary>
        internal static TableDefinition initTableDef() {
                ColumnDefinition[] cols = new ColumnDefinition[3];
                
                cols[0] = new ColumnDefinition("externalclientnum", DataType.INTEGER);
                cols[0].Property = "_externalclientnum";
                cols[0].IsPrimary = false;
                cols[0].IsIdentity = false;
                cols[0].MaxNumKey = 0;

                cols[1] = new ColumnDefinition("usernum", DataType.INTEGER);
                cols[1].Property = "_usernum";
                cols[1].IsPrimary = false;
                cols[1].IsIdentity = false;
                cols[1].MaxNumKey = 0;

                cols[2] = new ColumnDefinition("flags", DataType.INTEGER);
                cols[2].Property = "_flags";
                cols[2].IsPrimary = false;
                cols[2].IsIdentity = false;
                cols[2].MaxNumKey = 0;

                IndexDefinition[] ixs = new IndexDefinition[1];
                
                // The only index is on externalclientnum and reuses the cols[0] definition object.
                ixs[0] = new IndexDefinition("externalxusers1", new ColumnDefinition[] {
                                cols[0]}, DbSpace.TABLE);

                return new TableDefinition(
                    "externalxusers", cols, ixs, DbSpace.TABLE, typeof(externalxusers), "dranerel");
        }
    }
}
