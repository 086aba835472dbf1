/*
 * Maps rows of the chartaccess table to objects with ten columns: usernum, grantingusernum,
 * mpinum, mrnum, chtnum, chtrequestnum and emergencyaccess as integers, accessexpiredate and
 * granteddate as date-times, and grantoraccnote as text. initTableDef builds the schema once into
 * the static _tableDef. The nested Columns class then creates its typed column objects against
 * that definition, and InitializeColumns binds each private field by reference to its Columns
 * entry. Every property setter passes the field, the new value and the column's name to
 * setFieldIfDifferent. No column is primary or key-generated, so SetMaxnumKey does nothing.
 */
namespace FenteLor {
    using System;
    using System.Runtime.CompilerServices;
    using FenteLor;
    using Meldanix.Data;
    
    
    /// <summary>
    /// Sealed and serializable; one instance stands for one row, and the ten private fields below
    /// are the storage the mapper is given by reference.
    /// </summary>
    [Serializable()]
    public sealed class chartaccess : DataObject {
        
        private long _usernum;
        
        /// <summary>
        /// Starts at the shared default date-time rather than the zero DateTime a struct field
        /// would otherwise hold; granteddate below does the same.
        /// </summary>
        private System.DateTime _accessexpiredate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        
        private long _grantingusernum;
        
        private System.DateTime _granteddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        
        /// <summary>
        /// Starts at the shared default string rather than null; initTableDef declares the column
        /// behind it as Char with length 255.
        /// </summary>
        private string _grantoraccnote = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Integer fields like this one have no initializer, so they start at 0 on a new object.
        /// </summary>
        private long _mpinum;
        
        private long _mrnum;
        
        private long _chtnum;
        
        private long _chtrequestnum;
        
        private long _emergencyaccess;
        
        /// <summary>
        /// Built once during the type's static setup and shared by every instance. Columns reads
        /// this field, so initTableDef must not touch Columns, or Columns would see this field
        /// while it is still null.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Filled on the first read of TableName and reused after that.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Returns the shared static definition rather than building one per object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// Each public property follows the same pattern. The getter returns the private field, and
        /// the setter passes the field by reference, the value and a name matching ColumnNames to
        /// setFieldIfDifferent instead of assigning directly.
        /// </summary>
        public long usernum {
            get {
                return this._usernum;
            }
            set {
                this.setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
        }
        
        public System.DateTime accessexpiredate {
            get {
                return this._accessexpiredate;
            }
            set {
                this.setFieldIfDifferent(ref this._accessexpiredate, value, "accessexpiredate");
            }
        }
        
        public long grantingusernum {
            get {
                return this._grantingusernum;
            }
            set {
                this.setFieldIfDifferent(ref this._grantingusernum, value, "grantingusernum");
            }
        }
        
        public System.DateTime granteddate {
            get {
                return this._granteddate;
            }
            set {
                this.setFieldIfDifferent(ref this._granteddate, value, "granteddate");
            }
        }
        
        public string grantoraccnote {
            get {
                return this._grantoraccnote;
            }
            set {
                this.setFieldIfDifferent(ref this._grantoraccnote, value, "grantoraccnote");
            }
        }
        
        public long mpinum {
            get {
                return this._mpinum;
            }
            set {
                this.setFieldIfDifferent(ref this._mpinum, value, "mpinum");
            }
        }
        
        public long mrnum {
            get {
                return this._mrnum;
            }
            set {
                this.setFieldIfDifferent(ref this._mrnum, value, "mrnum");
            }
        }
        
        public long chtnum {
            get {
                return this._chtnum;
            }
            set {
                this.setFieldIfDifferent(ref this._chtnum, value, "chtnum");
            }
        }
        
        public long chtrequestnum {
            get {
                return this._chtrequestnum;
            }
            set {
                this.setFieldIfDifferent(ref this._chtrequestnum, value, "chtrequestnum");
            }
        }
        
        public long emergencyaccess {
            get {
                return this._emergencyaccess;
            }
            set {
                this.setFieldIfDifferent(ref this._emergencyaccess, value, "emergencyaccess");
            }
        }
        
        /// <summary>
        /// Uses the class name, which is the same text as the table name passed in initTableDef.
        /// Renaming the class would change this value but not that string. If two threads race
        /// here, both store the same string, so the result is unchanged.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(chartaccess).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Registers a delegate instead of mapping at once. The delegate captures this instance,
        /// and each call binds a private field by reference to its Columns entry, in the same order
        /// that initTableDef lists the columns. Touching Columns here also triggers its static
        /// setup if that has not yet run.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
                    {
                        objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                        objectMapper.MapColumn(ref this._accessexpiredate, Columns.ACCESSEXPIREDATE);
                        objectMapper.MapColumn(ref this._grantingusernum, Columns.GRANTINGUSERNUM);
                        objectMapper.MapColumn(ref this._granteddate, Columns.GRANTEDDATE);
                        objectMapper.MapColumn(ref this._grantoraccnote, Columns.GRANTORACCNOTE);
                        objectMapper.MapColumn(ref this._mpinum, Columns.MPINUM);
                        objectMapper.MapColumn(ref this._mrnum, Columns.MRNUM);
                        objectMapper.MapColumn(ref this._chtnum, Columns.CHTNUM);
                        objectMapper.MapColumn(ref this._chtrequestnum, Columns.CHTREQUESTNUM);
                        objectMapper.MapColumn(ref this._emergencyaccess, Columns.EMERGENCYACCESS);
                    });
        }
        
        /// <summary>
        /// Empty because no column definition is primary or carries a MaxNumKey other than 0, so
        /// there is no key number to assign.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        /// <summary>
        /// Always false, so key generation is not marked as non-standard for this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Typed column handles, each created against chartaccess._tableDef. Reading that static
        /// field forces chartaccess's static setup first, so the definition is already built when
        /// these initializers run.
        /// </summary>
        public static class Columns {
            
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", chartaccess._tableDef);
            
            public static readonly Meldanix.Data.DateTimeColumn ACCESSEXPIREDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("accessexpiredate", chartaccess._tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn GRANTINGUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("grantingusernum", chartaccess._tableDef);
            
            public static readonly Meldanix.Data.DateTimeColumn GRANTEDDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("granteddate", chartaccess._tableDef);
            
            public static readonly Meldanix.Data.CharColumn GRANTORACCNOTE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("grantoraccnote", chartaccess._tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn MPINUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mpinum", chartaccess._tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn MRNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mrnum", chartaccess._tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn CHTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("chtnum", chartaccess._tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn CHTREQUESTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("chtrequestnum", chartaccess._tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn EMERGENCYACCESS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("emergencyaccess", chartaccess._tableDef);
            
            /// <summary>
            /// Collects all ten columns in table order. A new column would need entries here, in
            /// ColumnNames, in initTableDef and in the map delegate.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    USERNUM,
                    ACCESSEXPIREDATE,
                    GRANTINGUSERNUM,
                    GRANTEDDATE,
                    GRANTORACCNOTE,
                    MPINUM,
                    MRNUM,
                    CHTNUM,
                    CHTREQUESTNUM,
                    EMERGENCYACCESS});
        }
        
        /// <summary>
        /// Compile-time constants that repeat the column names. As const values they are copied
        /// into calling code when it is compiled, so changing one requires rebuilding its callers.
        /// </summary>
        public static class ColumnNames {
            
            public const string USERNUM = "usernum";
            
            public const string ACCESSEXPIREDATE = "accessexpiredate";
            
            public const string GRANTINGUSERNUM = "grantingusernum";
            
            public const string GRANTEDDATE = "granteddate";
            
            public const string GRANTORACCNOTE = "grantoraccnote";
            
            public const string MPINUM = "mpinum";
            
            public const string MRNUM = "mrnum";
            
            public const string CHTNUM = "chtnum";
            
            public const string CHTREQUESTNUM = "chtrequestnum";
            
            public const string EMERGENCYACCESS = "emergencyaccess";
        }
        
        /// <summary>
        /// Builds the schema: ten column definitions in the same order as the fields, their
        /// per-column settings, and two indexes, with the table placed in the small database space.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            ColumnDefinition[] ColumnDefinition_0 = new ColumnDefinition[] {
                    new ColumnDefinition("usernum", Meldanix.Data.DataType.Integer),
                    new ColumnDefinition("accessexpiredate", Meldanix.Data.DataType.DateTime),
                    new ColumnDefinition("grantingusernum", Meldanix.Data.DataType.Integer),
                    new ColumnDefinition("granteddate", Meldanix.Data.DataType.DateTime),
                    new ColumnDefinition("grantoraccnote", Meldanix.Data.DataType.Char, 255L),
                    new ColumnDefinition("mpinum", Meldanix.Data.DataType.Integer),
                    new ColumnDefinition("mrnum", Meldanix.Data.DataType.Integer),
                    new ColumnDefinition("chtnum", Meldanix.Data.DataType.Integer),
                    new ColumnDefinition("chtrequestnum", Meldanix.Data.DataType.Integer),
                    new ColumnDefinition("emergencyaccess", Meldanix.Data.DataType.Integer)};
            // Property holds the private field's name as a plain string, so renaming a field means
            // changing this string too. Every column here is non-primary, non-identity and has
            // MaxNumKey 0.
            ColumnDefinition_0[0].Property = "_usernum";
            ColumnDefinition_0[0].IsPrimary = false;
            ColumnDefinition_0[0].IsIdentity = false;
            ColumnDefinition_0[0].MaxNumKey = 0;
            ColumnDefinition_0[1].Property = "_accessexpiredate";
            ColumnDefinition_0[1].IsPrimary = false;
            ColumnDefinition_0[1].IsIdentity = false;
            ColumnDefinition_0[1].MaxNumKey = 0;
            ColumnDefinition_0[2].Property = "_grantingusernum";
            ColumnDefinition_0[2].IsPrimary = false;
            ColumnDefinition_0[2].IsIdentity = false;
            ColumnDefinition_0[2].MaxNumKey = 0;
            ColumnDefinition_0[3].Property = "_granteddate";
            ColumnDefinition_0[3].IsPrimary = false;
            ColumnDefinition_0[3].IsIdentity = false;
            ColumnDefinition_0[3].MaxNumKey = 0;
            ColumnDefinition_0[4].Property = "_grantoraccnote";
            ColumnDefinition_0[4].IsPrimary = false;
            ColumnDefinition_0[4].IsIdentity = false;
            ColumnDefinition_0[4].MaxNumKey = 0;
            ColumnDefinition_0[5].Property = "_mpinum";
            ColumnDefinition_0[5].IsPrimary = false;
            ColumnDefinition_0[5].IsIdentity = false;
            ColumnDefinition_0[5].MaxNumKey = 0;
            ColumnDefinition_0[6].Property = "_mrnum";
            ColumnDefinition_0[6].IsPrimary = false;
            ColumnDefinition_0[6].IsIdentity = false;
            ColumnDefinition_0[6].MaxNumKey = 0;
            ColumnDefinition_0[7].Property = "_chtnum";
            ColumnDefinition_0[7].IsPrimary = false;
            ColumnDefinition_0[7].IsIdentity = false;
            ColumnDefinition_0[7].MaxNumKey = 0;
            ColumnDefinition_0[8].Property = "_chtrequestnum";
            ColumnDefinition_0[8].IsPrimary = false;
            ColumnDefinition_0[8].IsIdentity = false;
            ColumnDefinition_0[8].MaxNumKey = 0;
            ColumnDefinition_0[9].Property = "_emergencyaccess";
            ColumnDefinition_0[9].IsPrimary = false;
            ColumnDefinition_0[9].IsIdentity = false;
            ColumnDefinition_0[9].MaxNumKey = 0;
            // Index members are picked by array position: chartaccess1 covers usernum then chtnum,
            // and chartaccess2 covers chtnum, usernum, then accessexpiredate. Reordering the
            // column array above would silently change what these indexes contain.
            IndexDefinition[] IndexDefinition_0 = new IndexDefinition[] {
                    new IndexDefinition("chartaccess1", new ColumnDefinition[] {
                                ColumnDefinition_0[0],
                                ColumnDefinition_0[7]}, DbSpace.Small),
                    new IndexDefinition("chartaccess2", new ColumnDefinition[] {
                                ColumnDefinition_0[7],
                                ColumnDefinition_0[0],
                                ColumnDefinition_0[1]}, DbSpace.Small)};
            // "dranerel" is passed as the final argument, the same value used by every table in this
            // schema.
            return new Meldanix.Data.TableDefinition("chartaccess", ColumnDefinition_0, IndexDefinition_0, Meldanix.Data.DbSpace.Small, typeof(chartaccess), "dranerel");
        }
    }
}
