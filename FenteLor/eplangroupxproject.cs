/*
 * Maps rows of the eplangroupxproject table to objects holding three long values: a group number,
 * a project number and a privileges number. The table definition is built once by initTableDef and
 * handed to the base class through GetTableDefinition. Columns creates typed column handles from
 * that same definition, and InitializeColumns uses them to bind each backing field to its column.
 * Property setters route every write through the base helper with the column name. Key generation
 * is standard, and SetMaxnumKey does nothing.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    
    [SerializableAttribute()]
    public sealed class eplangroupxproject : DataObject {
        
        private long _ecgroupnum;
        
        private long _epprojectnum;
        
        private long _epprivileges;
        
        /// <summary>
        /// Left null until TableName is first read, then holds the CLR type name, which matches the
        /// table name literal in initTableDef.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Assigned during this class's static initialisation. The initialisers in Columns read it,
        /// and that read triggers this class's initialisation first, so they never see null.
        /// </summary>
        [NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long ecgroupnum {
            get {
                return _ecgroupnum;
            }
            set {
                // The field is passed by ref together with its column name, so the base class does
                // the assignment and receives the name of the changed column.
                this.setFieldIfDifferent<long>(ref this._ecgroupnum, value, "ecgroupnum");
            }
        }
        
        public long epprojectnum {
            get {
                return _epprojectnum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._epprojectnum, value, "epprojectnum");
            }
        }
        
        public long epprivileges {
            get {
                return _epprivileges;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._epprivileges, value, "epprivileges");
            }
        }
        
        public static string TableName {
            get {
                // On the first read this computes typeof(eplangroupxproject).Name, which is
                // "eplangroupxproject". Later reads return the cached string.
                if ((_tableName == null)) {
                    _tableName = typeof(eplangroupxproject).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The lambda captures this instance's fields by ref, so the mapper reads and writes
            // them directly. The calls follow the column order set in initTableDef.
            builder.SetMapAction(new Action<IDataObjectMapper>((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _ecgroupnum, Columns.ECGROUPNUM);
                objectMapper.MapColumn(ref _epprojectnum, Columns.EPPROJECTNUM);
                objectMapper.MapColumn(ref _epprivileges, Columns.EPPRIVILEGES);
            }));
        }
        
        /// <summary>
        /// Empty. No column in initTableDef is primary or identity, and every MaxNumKey is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        internal static TableDefinition initTableDef() {
            // Property must name the exact backing field that InitializeColumns maps for this
            // column.
            Meldanix.Data.ColumnDefinition p0 = new Meldanix.Data.ColumnDefinition("ecgroupnum", DataType.Integer);
            p0.Property = "_ecgroupnum";
            p0.IsPrimary = false;
            p0.IsIdentity = false;
            p0.MaxNumKey = 0;
            
            Meldanix.Data.ColumnDefinition p1 = new Meldanix.Data.ColumnDefinition("epprojectnum", DataType.Integer);
            p1.Property = "_epprojectnum";
            p1.IsPrimary = false;
            p1.IsIdentity = false;
            p1.MaxNumKey = 0;
            
            Meldanix.Data.ColumnDefinition p2 = new Meldanix.Data.ColumnDefinition("epprivileges", DataType.Integer);
            p2.Property = "_epprivileges";
            p2.IsPrimary = false;
            p2.IsIdentity = false;
            p2.MaxNumKey = 0;
            
            // The array order fixes the column order: ecgroupnum, epprojectnum, epprivileges.
            Meldanix.Data.ColumnDefinition[] p3 = new Meldanix.Data.ColumnDefinition[3];
            p3[0] = p0;
            p3[1] = p1;
            p3[2] = p2;
            // The only index covers group and project together, in that order. No column is
            // declared primary.
            Meldanix.Data.IndexDefinition s0 = new Meldanix.Data.IndexDefinition("eplangroupxproject1", new Meldanix.Data.ColumnDefinition[] {
                        p0,
                        p1}, Meldanix.Data.DbSpace.Data);
            Meldanix.Data.IndexDefinition[] s1 = new Meldanix.Data.IndexDefinition[1];
            s1[0] = s0;
            return new Meldanix.Data.TableDefinition("eplangroupxproject", p3, s1, Meldanix.Data.DbSpace.Data, typeof(eplangroupxproject), "dranerel");
        }
        
        public static class Columns {
            
            /// <summary>
            /// Each handle is looked up by name in _tableDef, so the string must match a
            /// ColumnDefinition name exactly.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ECGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ecgroupnum", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn EPPROJECTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("epprojectnum", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn EPPRIVILEGES = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("epprivileges", _tableDef);
            
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { ECGROUPNUM, EPPROJECTNUM, EPPRIVILEGES });
        }
        
        /// <summary>
        /// Compile-time constants with the same strings, usable where a const is required, such as
        /// attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames {
            
            public const string ECGROUPNUM = "ecgroupnum";
            
            public const string EPPROJECTNUM = "epprojectnum";
            
            public const string EPPRIVILEGES = "epprivileges";
        }
    }
}
