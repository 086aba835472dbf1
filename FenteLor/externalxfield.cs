/*
 * Maps one row of the externalxfield table onto an object holding four long values:
 * externalclientnum, entityfieldnum, fieldrequired and flags. A static initializer builds the
 * table definition once, and the nested Columns class creates its typed column handles from that
 * definition. Each column name therefore appears in the definition, in Columns, in ColumnNames and
 * in the property setters, and all of these copies must stay identical. Setters pass changes to
 * the DataObject base class. InitializeColumns registers a delegate that binds each backing field
 * to its column.
 */
namespace FenteLor {
    using Meldanix.Data;
    using System;
    
    [Serializable()]
    public sealed class externalxfield : DataObject {
        
        /// <summary>
        /// Each handle here reads _tableDef, so the first access to Columns runs externalxfield's
        /// static initializer first, and the handles never see a null definition.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn EXTERNALCLIENTNUM = DatabaseColumn.Create<IntegerColumn>("externalclientnum", _tableDef);
            
            public static readonly IntegerColumn ENTITYFIELDNUM = DatabaseColumn.Create<IntegerColumn>("entityfieldnum", _tableDef);
            
            public static readonly IntegerColumn FIELDREQUIRED = DatabaseColumn.Create<IntegerColumn>("fieldrequired", _tableDef);
            
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
            /// <summary>
            /// All lists the four columns in the same order as the cols array built in
            /// initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                        EXTERNALCLIENTNUM,
                        ENTITYFIELDNUM,
                        FIELDREQUIRED,
                        FLAGS});
        }
        
        public static class ColumnNames {
            
            public const string EXTERNALCLIENTNUM = "externalclientnum";
            
            public const string ENTITYFIELDNUM = "entityfieldnum";
            
            public const string FIELDREQUIRED = "fieldrequired";
            
            public const string FLAGS = "flags";
        }
        
        private long _externalclientnum;

        private long _entityfieldnum;

        private long _fieldrequired;

        private long _flags;
        
        /// <summary>
        /// Shared by every instance and built by initTableDef when the type is first used, so the
        /// definition exists before any row is mapped.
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
                // The backing field goes to the base class by reference along with the column
                // name, and the base class decides how to store and record the value; the name
                // must match the column name exactly.
                base.setFieldIfDifferent<long>(ref this._externalclientnum, value, "externalclientnum");
            }
        }
        
        public long entityfieldnum {
            get {
                return this._entityfieldnum;
            }
            set {
                base.setFieldIfDifferent<long>(ref this._entityfieldnum, value, "entityfieldnum");
            }
        }
        
        public long fieldrequired {
            get {
                return this._fieldrequired;
            }
            set {
                base.setFieldIfDifferent<long>(ref this._fieldrequired, value, "fieldrequired");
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
        /// The value is cached on the first read and always equals the class name, which is also
        /// the table name passed to TableDefinition in initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(externalxfield).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The delegate captures this instance, so each object binds its own fields; the four
            // calls follow the column order of initTableDef.
            builder.SetMapAction(new Action<IDataObjectMapper>(delegate (IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref this._externalclientnum, Columns.EXTERNALCLIENTNUM);
                        objectMapper.MapColumn(ref this._entityfieldnum, Columns.ENTITYFIELDNUM);
                        objectMapper.MapColumn(ref this._fieldrequired, Columns.FIELDREQUIRED);
                        objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                    }));
        }
        
        /// <summary>
        /// No column definition sets a MaxNumKey above 0, and this override does nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Every Property string names the private backing field, so renaming a field means editing
        /// the matching string here as well; no column is primary or identity.
        /// </summary>
        internal static TableDefinition initTableDef() {
                ColumnDefinition[] cols = new ColumnDefinition[4];
                
                cols[0] = new ColumnDefinition("externalclientnum", DataType.INTEGER);
                cols[0].Property = "_externalclientnum";
                cols[0].IsPrimary = false;
                cols[0].IsIdentity = false;
                cols[0].MaxNumKey = 0;

                cols[1] = new ColumnDefinition("entityfieldnum", DataType.INTEGER);
                cols[1].Property = "_entityfieldnum";
                cols[1].IsPrimary = false;
                cols[1].IsIdentity = false;
                cols[1].MaxNumKey = 0;

                cols[2] = new ColumnDefinition("fieldrequired", DataType.INTEGER);
                cols[2].Property = "_fieldrequired";
                cols[2].IsPrimary = false;
                cols[2].IsIdentity = false;
                cols[2].MaxNumKey = 0;

                cols[3] = new ColumnDefinition("flags", DataType.INTEGER);
                cols[3].Property = "_flags";
                cols[3].IsPrimary = false;
                cols[3].IsIdentity = false;
                cols[3].MaxNumKey = 0;

                // The only index covers externalclientnum alone and reuses cols[0], so it refers
                // to the same definition object as the table.
                IndexDefinition[] ixs = new IndexDefinition[1];
                
                ixs[0] = new IndexDefinition("externalxfield1", new ColumnDefinition[] {
                                cols[0]}, DbSpace.TABLE);

                return new TableDefinition(
                    "externalxfield", cols, ixs, DbSpace.TABLE, typeof(externalxfield), "dranerel");
        }
    }
}
