/*
 * Describes one row of the prfpacketxufform table as a serializable DataObject with seven integer
 * columns. initTableDef builds the table definition once, when the type is first initialized, and
 * the nested Columns descriptors are then created against that same definition. InitializeColumns
 * registers a map action that binds each private field by reference to its column descriptor. Each
 * property setter sends changes through the base class under the column's name. No column is
 * marked primary and every MaxNumKey is 0, so SetMaxnumKey has no key to generate and does
 * nothing.
 */
namespace FenteLor {
    [global::System.Serializable()]
    public sealed class prfpacketxufform : Meldanix.Data.DataObject {
        [global::System.NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private long _prfpacketnum;
        private long _ufformnum;
        private long _isrequired;
        private long _seqnum;
        private long _expirationdays;
        private long _dualsignature;
        private long _flags;
        private static string _tableName;
        /// <summary>
        /// Returns the shared static definition, so every instance reports the same table, columns
        /// and index.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Each descriptor is created against _tableDef under the same name string given to its
        /// ColumnDefinition in initTableDef and to its constant in ColumnNames. A column renamed in
        /// one place must be renamed in all three.
        /// </summary>
        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn PRFPACKETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("prfpacketnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn UFFORMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ufformnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ISREQUIRED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("isrequired", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn EXPIRATIONDAYS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("expirationdays", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DUALSIGNATURE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dualsignature", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Lists the seven descriptors in the same order as the definition array and the map
            /// action.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        PRFPACKETNUM,
                        UFFORMNUM,
                        ISREQUIRED,
                        SEQNUM,
                        EXPIRATIONDAYS,
                        DUALSIGNATURE,
                        FLAGS});
        }
        
        public static class ColumnNames {
            public const string PRFPACKETNUM = "prfpacketnum";
            public const string UFFORMNUM = "ufformnum";
            public const string ISREQUIRED = "isrequired";
            public const string SEQNUM = "seqnum";
            public const string EXPIRATIONDAYS = "expirationdays";
            public const string DUALSIGNATURE = "dualsignature";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Each setter passes the backing field by reference to setFieldIfDifferent together with
        /// the column name, so that name string has to match the one in ColumnNames.
        /// </summary>
        public long prfpacketnum {
            get {
                return _prfpacketnum;
            }
            set {
                base.setFieldIfDifferent(ref _prfpacketnum, value, "prfpacketnum");
            }
        }
        
        public long ufformnum {
            get {
                return _ufformnum;
            }
            set {
                base.setFieldIfDifferent(ref _ufformnum, value, "ufformnum");
            }
        }
        
        public long isrequired {
            get {
                return _isrequired;
            }
            set {
                base.setFieldIfDifferent(ref _isrequired, value, "isrequired");
            }
        }
        
        public long seqnum {
            get {
                return _seqnum;
            }
            set {
                base.setFieldIfDifferent(ref _seqnum, value, "seqnum");
            }
        }
        
        public long expirationdays {
            get {
                return _expirationdays;
            }
            set {
                base.setFieldIfDifferent(ref _expirationdays, value, "expirationdays");
            }
        }
        
        public long dualsignature {
            get {
                return _dualsignature;
            }
            set {
                base.setFieldIfDifferent(ref _dualsignature, value, "dualsignature");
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
        /// Cached on first read from the class name, which here equals the "prfpacketxufform"
        /// passed to TableDefinition. Renaming the class would change this value but not the
        /// defined table name.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(prfpacketxufform).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The map action binds each private field by reference to its column descriptor, one call
        /// per column. A column added to initTableDef also needs a line here, plus a field, a
        /// property and a Columns entry.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper)=> {
                objectMapper.MapColumn(ref _prfpacketnum, Columns.PRFPACKETNUM);
                objectMapper.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
                objectMapper.MapColumn(ref _isrequired, Columns.ISREQUIRED);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _expirationdays, Columns.EXPIRATIONDAYS);
                objectMapper.MapColumn(ref _dualsignature, Columns.DUALSIGNATURE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// Left empty because no column in this table is primary or carries a non-zero MaxNumKey.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Builds seven INTEGER column definitions, each tied to its backing field by the Property
        /// string, and none of them primary, identity or key-generated.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            // Array slots 0 to 6 follow the same column order as Columns.All and the map action.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[7];
            columns[0] = new Meldanix.Data.ColumnDefinition("prfpacketnum", Meldanix.Data.DataType.INTEGER);
            columns[0].Property = "_prfpacketnum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new Meldanix.Data.ColumnDefinition("ufformnum", Meldanix.Data.DataType.INTEGER);
            columns[1].Property = "_ufformnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new Meldanix.Data.ColumnDefinition("isrequired", Meldanix.Data.DataType.INTEGER);
            columns[2].Property = "_isrequired";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.INTEGER);
            columns[3].Property = "_seqnum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new Meldanix.Data.ColumnDefinition("expirationdays", Meldanix.Data.DataType.INTEGER);
            columns[4].Property = "_expirationdays";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new Meldanix.Data.ColumnDefinition("dualsignature", Meldanix.Data.DataType.INTEGER);
            columns[5].Property = "_dualsignature";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            columns[6].Property = "_flags";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            // The single index, prfpacketxufform1, covers only prfpacketnum (columns[0]) and is
            // created in the System space; IsUnique is never set on it.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            indexes[0] = new Meldanix.Data.IndexDefinition("prfpacketxufform1", new Meldanix.Data.ColumnDefinition[] {
                        columns[0]}, Meldanix.Data.DbSpace.System);
            // The table lives in the System space with owner "dranerel", the same as its single index;
            // the owner string is passed on as given.
            return new Meldanix.Data.TableDefinition("prfpacketxufform", columns, indexes, Meldanix.Data.DbSpace.System, typeof(prfpacketxufform), "dranerel");
        }
    }
}
