/*
 * Describes one row of the prfpacketxug table, with three integer columns. A definition is built
 * once at type initialization by initTableDef, Columns descriptors are created against it, a map
 * action binds each field by reference, and the setters pass every change to the base class under
 * the column's name. No column is primary and every MaxNumKey is 0, so SetMaxnumKey does nothing.
 */
namespace FenteLor {
    [global::System.Serializable()]
    public sealed class prfpacketxug : Meldanix.Data.DataObject {
        [global::System.NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private long _usergroupnum;
        private long _prfpacketnum;
        private long _flags;
        private static string _tableName;
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// The name strings here, in ColumnNames, in the setters and in initTableDef must all
        /// agree. All keeps the definition order: usergroupnum, prfpacketnum, flags.
        /// </summary>
        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usergroupnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PRFPACKETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("prfpacketnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        USERGROUPNUM,
                        PRFPACKETNUM,
                        FLAGS});
        }
        
        public static class ColumnNames {
            public const string USERGROUPNUM = "usergroupnum";
            public const string PRFPACKETNUM = "prfpacketnum";
            public const string FLAGS = "flags";
        }

        public long usergroupnum {
            get {
                return _usergroupnum;
            }
            set {
                base.setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
            }
        }
        
        public long prfpacketnum {
            get {
                return _prfpacketnum;
            }
            set {
                base.setFieldIfDifferent(ref _prfpacketnum, value, "prfpacketnum");
            }
        }
        
        public long flags {
            get {
                return _flags;
            }
            set {
                base.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }
        
        /// <summary>
        /// Taken lazily from the class name, which matches the "prfpacketxug" table name given in
        /// initTableDef only while the two stay identical.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(prfpacketxug).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// One MapColumn call per column binds the private field by reference. Adding a column
        /// means adding a field, property, descriptor, constant, definition and a line here.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper)=> {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _prfpacketnum, Columns.PRFPACKETNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// Empty: this table has no primary or key-generated column to fill.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Builds three INTEGER columns tied to their backing fields by the Property string; none
        /// is primary or identity, and all have MaxNumKey 0.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[3];
            columns[0] = new Meldanix.Data.ColumnDefinition("usergroupnum", Meldanix.Data.DataType.INTEGER);
            columns[0].Property = "_usergroupnum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new Meldanix.Data.ColumnDefinition("prfpacketnum", Meldanix.Data.DataType.INTEGER);
            columns[1].Property = "_prfpacketnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            columns[2].Property = "_flags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            // The one index, prfpacketxug1, covers usergroupnum (columns[0]) alone, not
            // prfpacketnum, and has no IsUnique setting.
            indexes[0] = new Meldanix.Data.IndexDefinition("prfpacketxug1", new Meldanix.Data.ColumnDefinition[] {
                        columns[0]}, Meldanix.Data.DbSpace.System);
            // Stored in the System space with owner "dranerel", like its index.
            return new Meldanix.Data.TableDefinition("prfpacketxug", columns, indexes, Meldanix.Data.DbSpace.System, typeof(prfpacketxug), "dranerel");
        }
    }
}
