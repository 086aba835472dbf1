/*
 * Maps rows of the dgcopyxcloudserver table onto a DataObject with three long fields: a disk group
 * number, a physical platter number and a cloud server number. The properties, the Columns
 * entries, the map action in InitializeColumns and initTableDef all list these three columns in
 * the same order. No column is primary and SetMaxnumKey does nothing, so the caller supplies every
 * value. The only index covers diskgroupnum and physicalplatternum.
 */
namespace FenteLor {
    using Meldanix.Data;
    using System;
    
    
    [global::System.SerializableAttribute()]
    public sealed class dgcopyxcloudserver : global::Meldanix.Data.DataObject {
        
        /// <summary>
        /// All three fields default to 0 and stay so until a caller sets them or the map action
        /// loads them. Nothing in this class assigns them.
        /// </summary>
        private long _diskgroupnum;
        
        private long _physicalplatternum;
        
        private long _cloudservernum;
        
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long diskgroupnum {
            get {
                return this._diskgroupnum;
            }
            set {
                setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum");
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
        
        public long cloudservernum {
            get {
                return this._cloudservernum;
            }
            set {
                setFieldIfDifferent<long>(ref _cloudservernum, value, "cloudservernum");
            }
        }

        /// <summary>
        /// Created against _tableDef, which the outer type's static initializer must build first.
        /// Keep initTableDef free of any reference to this class, or these columns would see a null
        /// definition.
        /// </summary>
        public static class Columns {

            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            
            public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);
            
            public static readonly IntegerColumn CLOUDSERVERNUM = DatabaseColumn.Create<IntegerColumn>("cloudservernum", _tableDef);
            
            public static readonly AllColumns All = DatabaseColumn.Create(DISKGROUPNUM, PHYSICALPLATTERNUM, CLOUDSERVERNUM);
        }

        public static class ColumnNames {
            
            public const string DISKGROUPNUM = "diskgroupnum";
            
            public const string PHYSICALPLATTERNUM = "physicalplatternum";
            
            public const string CLOUDSERVERNUM = "cloudservernum";
        }

        private static string _tableName;
        
        /// <summary>
        /// Lazy and lock-free. A race just stores the same type name twice. The value is not tied
        /// to the literal table name passed in initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((object.ReferenceEquals(_tableName, null))) {
                    _tableName = typeof(dgcopyxcloudserver).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The mapper gets each field by ref, so loaded values go straight into the fields and the
        /// setters are not called for them.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _diskgroupnum, dgcopyxcloudserver.Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _physicalplatternum, dgcopyxcloudserver.Columns.PHYSICALPLATTERNUM);
                objectMapper.MapColumn(ref _cloudservernum, dgcopyxcloudserver.Columns.CLOUDSERVERNUM);
            });
        }

        /// <summary>
        /// Left empty because no column here is primary or carries a MaxNumKey. Objects keep
        /// whatever values the caller set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        [global::System.NonSerializedAttribute()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

        internal static global::Meldanix.Data.TableDefinition initTableDef() {
            global::Meldanix.Data.ColumnDefinition tmp0_tmp1 = new global::Meldanix.Data.ColumnDefinition("diskgroupnum", Meldanix.Data.DataType.INTEGER);
            tmp0_tmp1.Property = "_diskgroupnum";
            tmp0_tmp1.IsPrimary = false;
            tmp0_tmp1.IsIdentity = false;
            tmp0_tmp1.MaxNumKey = 0;
            global::Meldanix.Data.ColumnDefinition tmp0_tmp2 = new global::Meldanix.Data.ColumnDefinition("physicalplatternum", Meldanix.Data.DataType.INTEGER);
            tmp0_tmp2.Property = "_physicalplatternum";
            tmp0_tmp2.IsPrimary = false;
            tmp0_tmp2.IsIdentity = false;
            tmp0_tmp2.MaxNumKey = 0;
            global::Meldanix.Data.ColumnDefinition tmp0_tmp3 = new global::Meldanix.Data.ColumnDefinition("cloudservernum", Meldanix.Data.DataType.INTEGER);
            tmp0_tmp3.Property = "_cloudservernum";
            tmp0_tmp3.IsPrimary = false;
            tmp0_tmp3.IsIdentity = false;
            tmp0_tmp3.MaxNumKey = 0;
            global::Meldanix.Data.ColumnDefinition[] cols_2 = new global::Meldanix.Data.ColumnDefinition[] {
                    tmp0_tmp1,
                    tmp0_tmp2,
                    tmp0_tmp3};
            // Composite index on diskgroupnum, then physicalplatternum, in DataSpace1. IsUnique is
            // left at its default here, whereas the dganalysisjob index sets it to true.
            global::Meldanix.Data.IndexDefinition tmp0_tmp4 = new global::Meldanix.Data.IndexDefinition("dgcopyxcloudserver1", new global::Meldanix.Data.ColumnDefinition[] { tmp0_tmp1, tmp0_tmp2 }, DbSpace.DataSpace1);
            global::Meldanix.Data.IndexDefinition[] tmp0 = new global::Meldanix.Data.IndexDefinition[] {
                    tmp0_tmp4};
            // The table name is given as a literal and must match TableName by hand if the class
            // is renamed.
            return new global::Meldanix.Data.TableDefinition("dgcopyxcloudserver", cols_2, tmp0, DbSpace.DataSpace1, typeof(dgcopyxcloudserver), "dranerel");
        }
    }
}
