/*
 * Maps one row of the dganalysisjob table onto a DataObject subclass with eleven long fields. Each
 * public property reads its private field and writes through setFieldIfDifferent with the column
 * name. InitializeColumns binds the same fields by ref to the Columns entries, and initTableDef
 * builds the schema that those entries are created against. Static setup runs in a fixed order:
 * _tableDef is built when the type initializes, and the nested Columns class reads it when it is
 * first touched. Only dganalysisjobnum is primary, and SetMaxnumKey fills it from KeyGenerator
 * while it is still zero.
 */
namespace FenteLor {
    using Meldanix.Data;
    using System;
    
    
    /// <summary>
    /// The class is sealed, so the column set and mapping here are final for this table. Adding a
    /// column means changing the field, its property, Columns, ColumnNames, the map action and
    /// initTableDef together, in matching order.
    /// </summary>
    [global::System.SerializableAttribute()]
    public sealed class dganalysisjob : global::Meldanix.Data.DataObject {
        
        /// <summary>
        /// Primary key value. It starts at the long default of 0, which SetMaxnumKey treats as no
        /// key assigned yet.
        /// </summary>
        private long _dganalysisjobnum;
        
        /// <summary>
        /// Each remaining field holds one plain integer column. Its name must equal the Property
        /// string given for that column in initTableDef, so renaming a field means changing that
        /// string too.
        /// </summary>
        private long _diskgroupnum;
        
        private long _logicalplatternum;
        
        private long _physicalplatternum;
        
        private long _compphysplatnum;
        
        private long _usernum;
        
        private long _reportitemnum;
        
        private long _status;
        
        private long _priority;
        
        private long _dgresult;
        
        private long _flags;
        
        /// <summary>
        /// Returns the single static definition, so every instance reports the same schema object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Every setter passes the column name as a string literal. That literal must stay
        /// identical to the matching ColumnNames constant and to the column name in initTableDef.
        /// </summary>
        public long dganalysisjobnum {
            get {
                return this._dganalysisjobnum;
            }
            set {
                setFieldIfDifferent<long>(ref _dganalysisjobnum, value, "dganalysisjobnum");
            }
        }
        
        public long diskgroupnum {
            get {
                return this._diskgroupnum;
            }
            set {
                setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum");
            }
        }
        
        public long logicalplatternum {
            get {
                return this._logicalplatternum;
            }
            set {
                setFieldIfDifferent<long>(ref _logicalplatternum, value, "logicalplatternum");
            }
        }
        
        public long physicalplatternum {
            get {
                return this._physicalplatternum;
            }
            set {
                setFieldIfDifferent<long>(ref _physicalplatternum, value, "physicalplatternum");
            }
        }
        
        public long compphysplatnum {
            get {
                return this._compphysplatnum;
            }
            set {
                setFieldIfDifferent<long>(ref _compphysplatnum, value, "compphysplatnum");
            }
        }
        
        public long usernum {
            get {
                return this._usernum;
            }
            set {
                setFieldIfDifferent<long>(ref _usernum, value, "usernum");
            }
        }
        
        public long reportitemnum {
            get {
                return this._reportitemnum;
            }
            set {
                setFieldIfDifferent<long>(ref _reportitemnum, value, "reportitemnum");
            }
        }
        
        public long status {
            get {
                return this._status;
            }
            set {
                setFieldIfDifferent<long>(ref _status, value, "status");
            }
        }
        
        public long priority {
            get {
                return this._priority;
            }
            set {
                setFieldIfDifferent<long>(ref _priority, value, "priority");
            }
        }
        
        public long dgresult {
            get {
                return this._dgresult;
            }
            set {
                setFieldIfDifferent<long>(ref _dgresult, value, "dgresult");
            }
        }
        
        public long flags {
            get {
                return this._flags;
            }
            set {
                setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// Each column object is created against _tableDef, so this class relies on the outer
        /// type's static initializer having finished first. If initTableDef ever referred to
        /// Columns, these entries would be built while _tableDef was still null.
        /// </summary>
        public static class Columns {

            public static readonly IntegerColumn DGANALYSISJOBNUM = DatabaseColumn.Create<IntegerColumn>("dganalysisjobnum", _tableDef);
            
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            
            public static readonly IntegerColumn LOGICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("logicalplatternum", _tableDef);
            
            public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);
            
            public static readonly IntegerColumn COMPPHYSPLATNUM = DatabaseColumn.Create<IntegerColumn>("compphysplatnum", _tableDef);
            
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            
            public static readonly IntegerColumn REPORTITEMNUM = DatabaseColumn.Create<IntegerColumn>("reportitemnum", _tableDef);
            
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            
            public static readonly IntegerColumn PRIORITY = DatabaseColumn.Create<IntegerColumn>("priority", _tableDef);
            
            public static readonly IntegerColumn DGRESULT = DatabaseColumn.Create<IntegerColumn>("dgresult", _tableDef);
            
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
            /// <summary>
            /// All lists the columns in the same order as the fields, the map action and
            /// initTableDef, with the primary key first.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(DGANALYSISJOBNUM, DISKGROUPNUM, LOGICALPLATTERNUM, PHYSICALPLATTERNUM, COMPPHYSPLATNUM, USERNUM, REPORTITEMNUM, STATUS, PRIORITY, DGRESULT, FLAGS);
        }

        /// <summary>
        /// Compile-time copies of the column names. They can be used in attributes and switch
        /// cases, where the static column objects cannot. They repeat the strings in initTableDef
        /// and must be changed with them.
        /// </summary>
        public static class ColumnNames {
            
            public const string DGANALYSISJOBNUM = "dganalysisjobnum";
            
            public const string DISKGROUPNUM = "diskgroupnum";
            
            public const string LOGICALPLATTERNUM = "logicalplatternum";
            
            public const string PHYSICALPLATTERNUM = "physicalplatternum";
            
            public const string COMPPHYSPLATNUM = "compphysplatnum";
            
            public const string USERNUM = "usernum";
            
            public const string REPORTITEMNUM = "reportitemnum";
            
            public const string STATUS = "status";
            
            public const string PRIORITY = "priority";
            
            public const string DGRESULT = "dgresult";
            
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Cache for TableName. It stays null until the getter first runs.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Built lazily from the CLR type name, which gives "dganalysisjob". There is no lock, but
        /// two racing threads both store the same string, so callers see the same value. It is
        /// independent of the literal passed to the TableDefinition constructor, so renaming the
        /// class changes this value but not the schema name.
        /// </summary>
        public static string TableName {
            get {
                if ((object.ReferenceEquals(_tableName, null))) {
                    _tableName = typeof(dganalysisjob).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a map action instead of mapping at once. The mapper receives each field by
        /// ref, so values flow straight to and from the backing fields and the property setters are
        /// not called for them.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _dganalysisjobnum, dganalysisjob.Columns.DGANALYSISJOBNUM);
                objectMapper.MapColumn(ref _diskgroupnum, dganalysisjob.Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _logicalplatternum, dganalysisjob.Columns.LOGICALPLATTERNUM);
                objectMapper.MapColumn(ref _physicalplatternum, dganalysisjob.Columns.PHYSICALPLATTERNUM);
                objectMapper.MapColumn(ref _compphysplatnum, dganalysisjob.Columns.COMPPHYSPLATNUM);
                objectMapper.MapColumn(ref _usernum, dganalysisjob.Columns.USERNUM);
                objectMapper.MapColumn(ref _reportitemnum, dganalysisjob.Columns.REPORTITEMNUM);
                objectMapper.MapColumn(ref _status, dganalysisjob.Columns.STATUS);
                objectMapper.MapColumn(ref _priority, dganalysisjob.Columns.PRIORITY);
                objectMapper.MapColumn(ref _dgresult, dganalysisjob.Columns.DGRESULT);
                objectMapper.MapColumn(ref _flags, dganalysisjob.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Assigns a primary key only when dganalysisjobnum is 0. A new object with the default key
        /// gets one from KeyGenerator for the named data source. An object whose key is already
        /// set, for example 57, keeps it, so a second call does not replace the first key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.dganalysisjobnum == 0)
            {
                // The write goes through the property setter, like any caller-made change to the
                // key.
                this.dganalysisjobnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DGAnalysisJobNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Built once during type initialization. GetTableDefinition and every Columns entry share
        /// this instance.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Describes the eleven integer columns in declaration order, each pointing at its private
        /// field by name and none marked as identity. Only the first column is primary, and it
        /// alone carries a nonzero MaxNumKey.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef() {
            global::Meldanix.Data.ColumnDefinition tmp0_tmp1 = new global::Meldanix.Data.ColumnDefinition("dganalysisjobnum", Meldanix.Data.DataType.INTEGER);
            tmp0_tmp1.Property = "_dganalysisjobnum";
            tmp0_tmp1.IsPrimary = true;
            tmp0_tmp1.IsIdentity = false;
            tmp0_tmp1.MaxNumKey = 444;
            global::Meldanix.Data.ColumnDefinition tmp0_tmp2 = new global::Meldanix.Data.ColumnDefinition("diskgroupnum", Meldanix.Data.DataType.INTEGER);
            tmp0_tmp2.Property = "_diskgroupnum";
            tmp0_tmp2.IsPrimary = false;
            tmp0_tmp2.IsIdentity = false;
            tmp0_tmp2.MaxNumKey = 0;
            global::Meldanix.Data.ColumnDefinition tmp0_tmp3 = new global::Meldanix.Data.ColumnDefinition("logicalplatternum", Meldanix.Data.DataType.INTEGER);
            tmp0_tmp3.Property = "_logicalplatternum";
            tmp0_tmp3.IsPrimary = false;
            tmp0_tmp3.IsIdentity = false;
            tmp0_tmp3.MaxNumKey = 0;
            global::Meldanix.Data.ColumnDefinition tmp0_tmp4 = new global::Meldanix.Data.ColumnDefinition("physicalplatternum", Meldanix.Data.DataType.INTEGER);
            tmp0_tmp4.Property = "_physicalplatternum";
            tmp0_tmp4.IsPrimary = false;
            tmp0_tmp4.IsIdentity = false;
            tmp0_tmp4.MaxNumKey = 0;
            global::Meldanix.Data.ColumnDefinition tmp0_tmp5 = new global::Meldanix.Data.ColumnDefinition("compphysplatnum", Meldanix.Data.DataType.INTEGER);
            tmp0_tmp5.Property = "_compphysplatnum";
            tmp0_tmp5.IsPrimary = false;
            tmp0_tmp5.IsIdentity = false;
            tmp0_tmp5.MaxNumKey = 0;
            global::Meldanix.Data.ColumnDefinition tmp0_tmp6 = new global::Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.INTEGER);
            tmp0_tmp6.Property = "_usernum";
            tmp0_tmp6.IsPrimary = false;
            tmp0_tmp6.IsIdentity = false;
            tmp0_tmp6.MaxNumKey = 0;
            global::Meldanix.Data.ColumnDefinition tmp0_tmp7 = new global::Meldanix.Data.ColumnDefinition("reportitemnum", Meldanix.Data.DataType.INTEGER);
            tmp0_tmp7.Property = "_reportitemnum";
            tmp0_tmp7.IsPrimary = false;
            tmp0_tmp7.IsIdentity = false;
            tmp0_tmp7.MaxNumKey = 0;
            global::Meldanix.Data.ColumnDefinition tmp0_tmp8 = new global::Meldanix.Data.ColumnDefinition("status", Meldanix.Data.DataType.INTEGER);
            tmp0_tmp8.Property = "_status";
            tmp0_tmp8.IsPrimary = false;
            tmp0_tmp8.IsIdentity = false;
            tmp0_tmp8.MaxNumKey = 0;
            global::Meldanix.Data.ColumnDefinition tmp0_tmp9 = new global::Meldanix.Data.ColumnDefinition("priority", Meldanix.Data.DataType.INTEGER);
            tmp0_tmp9.Property = "_priority";
            tmp0_tmp9.IsPrimary = false;
            tmp0_tmp9.IsIdentity = false;
            tmp0_tmp9.MaxNumKey = 0;
            global::Meldanix.Data.ColumnDefinition tmp0_tmp10 = new global::Meldanix.Data.ColumnDefinition("dgresult", Meldanix.Data.DataType.INTEGER);
            tmp0_tmp10.Property = "_dgresult";
            tmp0_tmp10.IsPrimary = false;
            tmp0_tmp10.IsIdentity = false;
            tmp0_tmp10.MaxNumKey = 0;
            global::Meldanix.Data.ColumnDefinition tmp0_tmp11 = new global::Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER);
            tmp0_tmp11.Property = "_flags";
            tmp0_tmp11.IsPrimary = false;
            tmp0_tmp11.IsIdentity = false;
            tmp0_tmp11.MaxNumKey = 0;
            // The array order here becomes the column order of the definition and matches
            // Columns.All.
            global::Meldanix.Data.ColumnDefinition[] cols_4 = new global::Meldanix.Data.ColumnDefinition[] {
                    tmp0_tmp1,
                    tmp0_tmp2,
                    tmp0_tmp3,
                    tmp0_tmp4,
                    tmp0_tmp5,
                    tmp0_tmp6,
                    tmp0_tmp7,
                    tmp0_tmp8,
                    tmp0_tmp9,
                    tmp0_tmp10,
                    tmp0_tmp11};
            // Single-column index on the primary key, marked unique and placed in DataSpace3 like
            // the table itself.
            global::Meldanix.Data.IndexDefinition tmp0_tmp12 = new global::Meldanix.Data.IndexDefinition("dganalysisjob1", new global::Meldanix.Data.ColumnDefinition[] { tmp0_tmp1 }, DbSpace.DataSpace3);
            tmp0_tmp12.IsUnique = true;
            global::Meldanix.Data.IndexDefinition[] tmp0 = new global::Meldanix.Data.IndexDefinition[] {
                    tmp0_tmp12};
            // The table name is a literal rather than TableName, so the two must be kept in step
            // by hand when either changes.
            return new global::Meldanix.Data.TableDefinition("dganalysisjob", cols_4, tmp0, DbSpace.DataSpace3, typeof(dganalysisjob), "dranerel");
        }
    }
}
