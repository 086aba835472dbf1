/*
 * Maps one row of table mpusergfacunit, in schema dranerel and the Medical space, tying a
 * facility, a unit and a user group to flags under the primary key mpusergfacunitnum. initTableDef
 * builds one static definition that GetTableDefinition returns and every Columns entry is bound
 * to. InitializeColumns binds the private fields by reference for loading and saving. Public
 * setters route changes through setFieldIfDifferent. A zero key is replaced by a generated legacy
 * key when SetMaxnumKey runs before an insert.
 */
using System;
using System.Collections.Generic;

using D = global::Meldanix.Data;


namespace FenteLor { 
    [Serializable]
    public sealed class mpusergfacunit : global::Meldanix.Data.DataObject {
        #region Private Attributes
        /// <summary>
        /// Built by the static initializer before any Columns field can be created; initTableDef
        /// must not reference Columns, or those columns would be bound to a null definition.
        /// </summary>
        [NonSerialized()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Written directly by the mapper through the ref bindings in InitializeColumns, never
        /// through the properties.
        /// </summary>
        private long _facilitynum;
        private long _unitnum;
        private long _usergroupnum;
        private long _flags;
        private long _mpusergfacunitnum;
        #endregion
        #region Table Definition
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        public long facilitynum {
            get { return _facilitynum; }
            // The string passed to setFieldIfDifferent is the column name and must match
            // initTableDef and ColumnNames.
            set { setFieldIfDifferent(ref _facilitynum, value,"facilitynum");}
        }
        public long unitnum {
            get { return _unitnum; }
            set { setFieldIfDifferent(ref _unitnum, value,"unitnum");}
        }
        public long usergroupnum {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value,"usergroupnum");}
        }
        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value,"flags");}
        }
        public long mpusergfacunitnum {
            get { return _mpusergfacunitnum; }
            set { setFieldIfDifferent(ref _mpusergfacunitnum, value,"mpusergfacunitnum");}
        }
        #endregion Fields
        #region TableName
        ///<summary>
        ///Returns the table name</summary>
        private static string _tableName;
        public static string TableName {
            get {
                // Lazily caches typeof(mpusergfacunit).Name, which matches the table name string
                // passed in initTableDef.
                if (_tableName == null)
                    _tableName = typeof(mpusergfacunit).Name;
                return _tableName;
            }
        }
        #endregion
        #region ColumnDefinition Helper
        /// <summary>
        /// Column objects for building queries; each takes its name from the same strings used in
        /// initTableDef.
        /// </summary>
        public static class Columns {
            public static readonly D.IntegerColumn FACILITYNUM = D.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("facilitynum",_tableDef);
            public static readonly D.IntegerColumn UNITNUM = D.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("unitnum",_tableDef);
            public static readonly D.IntegerColumn USERGROUPNUM = D.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("usergroupnum",_tableDef);
            public static readonly D.IntegerColumn FLAGS = D.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags",_tableDef);
            public static readonly D.IntegerColumn MPUSERGFACUNITNUM = D.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("mpusergfacunitnum",_tableDef);
            /// <summary>
            /// All keeps the declared column order, with the key last.
            /// </summary>
            public static readonly D.AllColumns All = D.DatabaseColumn.Create((IEnumerable<D.DatabaseColumn>)new D.DatabaseColumn[] { FACILITYNUM, UNITNUM, USERGROUPNUM, FLAGS, MPUSERGFACUNITNUM });
        }
        #endregion
        public static class ColumnNames {
            public const string FACILITYNUM = "facilitynum";
            public const string UNITNUM = "unitnum";
            public const string USERGROUPNUM = "usergroupnum";
            public const string FLAGS = "flags";
            public const string MPUSERGFACUNITNUM = "mpusergfacunitnum";
        }
        #region Column Initialization
        /// <summary>
        /// Field-level mapping pairs each backing field with its Columns entry; the five pairings
        /// match the five column definitions.
        /// </summary>
        protected override void InitializeColumns(D.DatabaseColumnBuilder builder ) {
            //Note: Most classes will use the simple Map by property.
            //However, legacy classes might require a higher level of control over the mapping.
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref _facilitynum,Columns.FACILITYNUM);
                objectMapper.MapColumn(ref _unitnum,Columns.UNITNUM);
                objectMapper.MapColumn(ref _usergroupnum,Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _flags,Columns.FLAGS);
                objectMapper.MapColumn(ref _mpusergfacunitnum,Columns.MPUSERGFACUNITNUM);
            });
        }
        #endregion
        #region Methods
        /// <summary>
        /// Ensure that auto-incremented primary key is initialized before insert so no duplicate key violations can occur
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName) {
            // The key counts as unset only when it is exactly 0; any other value, even one never
            // stored, is left for the insert to use.
            if( mpusergfacunitnum == 0 ) {
                // Uses a different legacy key than mpusergfacility, so the two tables draw their
                // keys separately; the local name shadows the property, hence the this qualifier.
                long mpusergfacunitnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.MedicalPopUserFacilityUnitNum ); this.mpusergfacunitnum = mpusergfacunitnum;
            }
        }
        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }
        #endregion
        #region TableDefinition
        internal static D.TableDefinition initTableDef() {
            // Array positions matter: the indexes below refer to columns[0] to columns[2] and
            // columns[4]; only mpusergfacunitnum is primary, with a nonzero MaxNumKey.
            D.ColumnDefinition[] columns =  new D.ColumnDefinition[] {
                new D.ColumnDefinition("facilitynum", D.DataType.Integer) { Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new D.ColumnDefinition("unitnum", D.DataType.Integer) { Property = "_unitnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new D.ColumnDefinition("usergroupnum", D.DataType.Integer) { Property = "_usergroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new D.ColumnDefinition("flags", D.DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new D.ColumnDefinition("mpusergfacunitnum", D.DataType.Integer) { Property = "_mpusergfacunitnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 906 },
            };
            // mpusergfacunit1 spans facilitynum, unitnum, usergroupnum in declared order, and
            // facility leads; mpusergfacunit3 holds only the key.
            var indexes = new D.IndexDefinition[] {
                new D.IndexDefinition("mpusergfacunit1", new D.ColumnDefinition[] { columns[0], columns[1], columns[2], }, D.DbSpace.Medical ),
                new D.IndexDefinition("mpusergfacunit3", new D.ColumnDefinition[] { columns[4], }, D.DbSpace.Medical ),
            };
            return new D.TableDefinition("mpusergfacunit", columns, indexes, Meldanix.Data.DbSpace.Medical, typeof(mpusergfacunit),schemaName: "dranerel" );
        }
        #endregion
    }
}
