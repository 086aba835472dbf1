/*
 * Maps one row of table mpusergfacility, in schema dranerel and the Medical space, onto an object
 * with five long fields, and mpugfacilitynum is the only primary key. initTableDef builds a single
 * static TableDefinition when the type is first used. GetTableDefinition returns it, and every
 * column in Columns is created against it, so both share one definition. InitializeColumns binds
 * each private field to its column by reference. Before an insert, SetMaxnumKey gives a zero key a
 * generated value.
 */
using System;
using System.Collections.Generic;

using D = global::Meldanix.Data;


namespace FenteLor { 
    [Serializable]
    public sealed class mpusergfacility : global::Meldanix.Data.DataObject {
        #region Private Attributes
        /// <summary>
        /// Set once by the static initializer. initTableDef must never read Columns: the Columns
        /// initializers read this field and would see it still null during that first call.
        /// </summary>
        [NonSerialized()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// The mapper writes these backing fields by reference, so loaded values skip the property
        /// setters.
        /// </summary>
        private long _facilitynum;
        private long _usergroupnum;
        private long _userprivilege;
        private long _flags;
        private long _mpugfacilitynum;
        #endregion
        #region Table Definition
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        public long facilitynum {
            get { return _facilitynum; }
            // Every setter passes the field, the new value and the column name to
            // setFieldIfDifferent, and that name must match the one in initTableDef.
            set { setFieldIfDifferent(ref _facilitynum, value,"facilitynum");}
        }
        public long usergroupnum {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value,"usergroupnum");}
        }
        public long userprivilege {
            get { return _userprivilege; }
            set { setFieldIfDifferent(ref _userprivilege, value,"userprivilege");}
        }
        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value,"flags");}
        }
        public long mpugfacilitynum {
            get { return _mpugfacilitynum; }
            set { setFieldIfDifferent(ref _mpugfacilitynum, value,"mpugfacilitynum");}
        }
        #endregion Fields
        #region TableName
        ///<summary>
        ///Returns the table name</summary>
        private static string _tableName;
        public static string TableName {
            get {
                // Computed on first read from the class name, which equals the table name given in
                // initTableDef; renaming the class would change this value but not the table.
                if (_tableName == null)
                    _tableName = typeof(mpusergfacility).Name;
                return _tableName;
            }
        }
        #endregion
        #region ColumnDefinition Helper
        public static class Columns {
            /// <summary>
            /// Reading any field here first runs the outer type's static initializer, so _tableDef
            /// is already built when each column is created against it.
            /// </summary>
            public static readonly D.IntegerColumn FACILITYNUM = D.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("facilitynum",_tableDef);
            public static readonly D.IntegerColumn USERGROUPNUM = D.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("usergroupnum",_tableDef);
            public static readonly D.IntegerColumn USERPRIVILEGE = D.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("userprivilege",_tableDef);
            public static readonly D.IntegerColumn FLAGS = D.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags",_tableDef);
            public static readonly D.IntegerColumn MPUGFACILITYNUM = D.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("mpugfacilitynum",_tableDef);
            public static readonly D.AllColumns All = D.DatabaseColumn.Create((IEnumerable<D.DatabaseColumn>)new D.DatabaseColumn[] { FACILITYNUM, USERGROUPNUM, USERPRIVILEGE, FLAGS, MPUGFACILITYNUM });
        }
        #endregion
        /// <summary>
        /// Compile-time copies of the names used in Columns and initTableDef, which must stay in
        /// step with them.
        /// </summary>
        public static class ColumnNames {
            public const string FACILITYNUM = "facilitynum";
            public const string USERGROUPNUM = "usergroupnum";
            public const string USERPRIVILEGE = "userprivilege";
            public const string FLAGS = "flags";
            public const string MPUGFACILITYNUM = "mpugfacilitynum";
        }
        #region Column Initialization
        protected override void InitializeColumns(D.DatabaseColumnBuilder builder ) {
            //Note: Most classes will use the simple Map by property.
            //However, legacy classes might require a higher level of control over the mapping.
            builder.SetMapAction((objectMapper) => {
                // Each stored field needs its own MapColumn pairing here, and a column added to
                // initTableDef needs a matching line.
                objectMapper.MapColumn(ref _facilitynum,Columns.FACILITYNUM);
                objectMapper.MapColumn(ref _usergroupnum,Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _userprivilege,Columns.USERPRIVILEGE);
                objectMapper.MapColumn(ref _flags,Columns.FLAGS);
                objectMapper.MapColumn(ref _mpugfacilitynum,Columns.MPUGFACILITYNUM);
            });
        }
        #endregion
        #region Methods
        /// <summary>
        /// Ensure that auto-incremented primary key is initialized before insert so no duplicate key violations can occur
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName) {
            // Zero marks an unassigned key: a new row with mpugfacilitynum 0 gets a generated
            // value, while a key the caller already set, such as 42, is kept.
            if( mpugfacilitynum == 0 ) {
                // The local variable shadows the property, so the this-qualified assignment is the
                // step that stores the key through the setter.
                long mpugfacilitynum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.MedicalPopFacilityNum ); this.mpugfacilitynum = mpugfacilitynum;
            }
        }
        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }
        #endregion
        #region TableDefinition
        internal static D.TableDefinition initTableDef() {
            // The index definitions below pick columns by array position, so the key column must
            // stay at position 4; only that column is primary and has a nonzero MaxNumKey.
            D.ColumnDefinition[] columns =  new D.ColumnDefinition[] {
                new D.ColumnDefinition("facilitynum", D.DataType.Integer) { Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new D.ColumnDefinition("usergroupnum", D.DataType.Integer) { Property = "_usergroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new D.ColumnDefinition("userprivilege", D.DataType.Integer) { Property = "_userprivilege", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new D.ColumnDefinition("flags", D.DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new D.ColumnDefinition("mpugfacilitynum", D.DataType.Integer) { Property = "_mpugfacilitynum", IsPrimary = true, IsIdentity = false, MaxNumKey = 905 },
            };
            // mpusergfacility1 is usergroupnum then facilitynum (positions 1 and 0), so user group
            // leads the index; mpusergfacility3 covers the key column alone.
            var indexes = new D.IndexDefinition[] {
                new D.IndexDefinition("mpusergfacility1", new D.ColumnDefinition[] { columns[1], columns[0], }, D.DbSpace.Medical ),
                new D.IndexDefinition("mpusergfacility3", new D.ColumnDefinition[] { columns[4], }, D.DbSpace.Medical ),
            };
            return new D.TableDefinition("mpusergfacility", columns, indexes, Meldanix.Data.DbSpace.Medical, typeof(mpusergfacility),schemaName: "dranerel" );
        }
        #endregion
    }
}
