/*
 * Maps rows of the dgcopyxlocation table onto a DataObject with three long fields: a disk group
 * number, a physical platter number and a pmlocationnum. Its layout matches dgcopyxcloudserver,
 * with pmlocationnum as the third column, but its table definition declares no index. No column is
 * primary and SetMaxnumKey is empty, so every value comes from the caller or from loading through
 * the map action.
 */
namespace FenteLor {
    using Meldanix.Data;
    using System;
    
    
    [global::System.SerializableAttribute()]
    public sealed class dgcopyxlocation : global::Meldanix.Data.DataObject {
        
        /// <summary>
        /// All three fields default to 0 until set or loaded. No code here generates them.
        /// </summary>
        private long _diskgroupnum;
        
        private long _physicalplatternum;
        
        private long _pmlocationnum;
        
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
        
        public long pmlocationnum {
            get {
                return this._pmlocationnum;
            }
            set {
                setFieldIfDifferent<long>(ref _pmlocationnum, value, "pmlocationnum");
            }
        }

        /// <summary>
        /// Built against _tableDef, so the outer type's static initializer must finish first, and
        /// initTableDef must not touch this class.
        /// </summary>
        public static class Columns {

            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            
            public static readonly IntegerColumn PHYSICALPLATTERNUM = DatabaseColumn.Create<IntegerColumn>("physicalplatternum", _tableDef);
            
            public static readonly IntegerColumn PMLOCATIONNUM = DatabaseColumn.Create<IntegerColumn>("pmlocationnum", _tableDef);
            
            public static readonly AllColumns All = DatabaseColumn.Create(DISKGROUPNUM, PHYSICALPLATTERNUM, PMLOCATIONNUM);
        }

        public static class ColumnNames {
            
            public const string DISKGROUPNUM = "diskgroupnum";
            
            public const string PHYSICALPLATTERNUM = "physicalplatternum";
            
            public const string PMLOCATIONNUM = "pmlocationnum";
        }

        private static string _tableName;
        
        /// <summary>
        /// Lazily set from the type name and not locked. Concurrent first calls store the same
        /// string. It is separate from the literal table name used in initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((object.ReferenceEquals(_tableName, null))) {
                    _tableName = typeof(dgcopyxlocation).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Maps fields by ref in column order. Loading bypasses the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _diskgroupnum, dgcopyxlocation.Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _physicalplatternum, dgcopyxlocation.Columns.PHYSICALPLATTERNUM);
                objectMapper.MapColumn(ref _pmlocationnum, dgcopyxlocation.Columns.PMLOCATIONNUM);
            });
        }

        /// <summary>
        /// Intentionally does nothing, since no column is primary and none has a MaxNumKey.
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
            global::Meldanix.Data.ColumnDefinition tmp0_tmp3 = new global::Meldanix.Data.ColumnDefinition("pmlocationnum", Meldanix.Data.DataType.INTEGER);
            tmp0_tmp3.Property = "_pmlocationnum";
            tmp0_tmp3.IsPrimary = false;
            tmp0_tmp3.IsIdentity = false;
            tmp0_tmp3.MaxNumKey = 0;
            global::Meldanix.Data.ColumnDefinition[] cols_1 = new global::Meldanix.Data.ColumnDefinition[] {
                    tmp0_tmp1,
                    tmp0_tmp2,
                    tmp0_tmp3};
            // Passes an empty index array, so unlike the other two tables this definition declares
            // no index, not even on diskgroupnum and physicalplatternum.
            return new global::Meldanix.Data.TableDefinition("dgcopyxlocation", cols_1, new global::Meldanix.Data.IndexDefinition[0], DbSpace.DataSpace1, typeof(dgcopyxlocation), "dranerel");
        }
    }
}
