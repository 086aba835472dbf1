/*
 * Maps one row of the externalxtabs table onto an object holding two long values,
 * externalclientnum and portaltabnum. A static initializer builds the table definition, and the
 * Columns handles read that definition. Setters pass changes to the DataObject base class.
 * InitializeColumns registers a delegate that binds both backing fields to their columns. The
 * column names are written out separately in each of these places, so they must be kept identical.
 */
namespace FenteLor {
    using Meldanix.Data;
    using System;
    
    [Serializable()]
    public sealed class externalxtabs : DataObject {
        
        /// <summary>
        /// Reading _tableDef from here triggers externalxtabs's static initializer first, so the
        /// handles are always created against a built definition.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn EXTERNALCLIENTNUM = DatabaseColumn.Create<IntegerColumn>("externalclientnum", _tableDef);
            
            public static readonly IntegerColumn PORTALTABNUM = DatabaseColumn.Create<IntegerColumn>("portaltabnum", _tableDef);
            
            /// <summary>
            /// All holds both columns in definition order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        EXTERNALCLIENTNUM,
                        PORTALTABNUM});
        }
        
        public static class ColumnNames {
            
            public const string EXTERNALCLIENTNUM = "externalclientnum";
            
            public const string PORTALTABNUM = "portaltabnum";
        }
        
        private long _externalclientnum;

        private long _portaltabnum;
        
        /// <summary>
        /// Created once per type by initTableDef and returned to the base class by
        /// GetTableDefinition for every instance.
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
                // The base class receives the field by reference and the column name; the name
                // string must match the column name.
                base.setFieldIfDifferent<long>(ref this._externalclientnum, value, "externalclientnum");
            }
        }
        
        public long portaltabnum {
            get {
                return this._portaltabnum;
            }
            set {
                base.setFieldIfDifferent<long>(ref this._portaltabnum, value, "portaltabnum");
            }
        }
        
        /// <summary>
        /// The cached value is always the class name, which matches the table name given to
        /// TableDefinition.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(externalxtabs).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The captured instance means each object binds its own two fields.
            builder.SetMapAction(new Action<IDataObjectMapper>(delegate (IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref this._externalclientnum, Columns.EXTERNALCLIENTNUM);
                        objectMapper.MapColumn(ref this._portaltabnum, Columns.PORTALTABNUM);
                    }));
        }
        
        /// <summary>
        /// Both column definitions keep MaxNumKey at 0, and this override does nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Property holds the exact private field name for each column, so a field rename needs
        /// this string changed too.
        /// </summary>
        internal static TableDefinition initTableDef() {
                ColumnDefinition[] cols = new ColumnDefinition[2];
                
                cols[0] = new ColumnDefinition("externalclientnum", DataType.INTEGER);
                cols[0].Property = "_externalclientnum";
                cols[0].IsPrimary = false;
                cols[0].IsIdentity = false;
                cols[0].MaxNumKey = 0;

                cols[1] = new ColumnDefinition("portaltabnum", DataType.INTEGER);
                cols[1].Property = "_portaltabnum";
                cols[1].IsPrimary = false;
                cols[1].IsIdentity = false;
                cols[1].MaxNumKey = 0;

                IndexDefinition[] ixs = new IndexDefinition[1];
                
                // The single index is on externalclientnum only; neither column is marked primary
                // or identity.
                ixs[0] = new IndexDefinition("externalxtabs1", new ColumnDefinition[] {
                                cols[0]}, DbSpace.TABLE);

                return new TableDefinition(
                    "externalxtabs", cols, ixs, DbSpace.TABLE, typeof(externalxtabs), "dranerel");
        }
    }
}
