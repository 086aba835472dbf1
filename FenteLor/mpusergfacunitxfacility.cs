/*
 * Maps rows of table mpusergfacunitxfacility in schema dranerel and the Medical space. Each row
 * pairs a mpusergfacunitnum, the same column name as the key of mpusergfacunit, with a
 * facilitynum. No column is marked primary and nothing generates a key, so callers set both values
 * before an insert. The shared static TableDefinition backs GetTableDefinition and Columns, and
 * InitializeColumns binds both fields by reference.
 */
using System;
using System.Collections.Generic;

using D = global::Meldanix.Data;


namespace FenteLor { 
    [Serializable]
    public sealed class mpusergfacunitxfacility : global::Meldanix.Data.DataObject {
        #region Private Attributes
        /// <summary>
        /// Created by the static initializer; Columns reads it, so initTableDef must not touch
        /// Columns.
        /// </summary>
        [NonSerialized()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
        private long _mpusergfacunitnum;
        private long _facilitynum;
        #endregion
        #region Table Definition
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        public long mpusergfacunitnum {
            get { return _mpusergfacunitnum; }
            // Changes go through setFieldIfDifferent with the column name, which must match
            // initTableDef.
            set { setFieldIfDifferent(ref _mpusergfacunitnum, value,"mpusergfacunitnum");}
        }
        public long facilitynum {
            get { return _facilitynum; }
            set { setFieldIfDifferent(ref _facilitynum, value,"facilitynum");}
        }
        #endregion Fields
        #region TableName
        ///<summary>
        ///Returns the table name</summary>
        private static string _tableName;
        public static string TableName {
            get {
                // The first read stores the class name, which matches the table name given in
                // initTableDef.
                if (_tableName == null)
                    _tableName = typeof(mpusergfacunitxfacility).Name;
                return _tableName;
            }
        }
        #endregion
        #region ColumnDefinition Helper
        public static class Columns {
            public static readonly D.IntegerColumn MPUSERGFACUNITNUM = D.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("mpusergfacunitnum",_tableDef);
            public static readonly D.IntegerColumn FACILITYNUM = D.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("facilitynum",_tableDef);
            /// <summary>
            /// All holds both columns in declared order.
            /// </summary>
            public static readonly D.AllColumns All = D.DatabaseColumn.Create((IEnumerable<D.DatabaseColumn>)new D.DatabaseColumn[] { MPUSERGFACUNITNUM, FACILITYNUM });
        }
        #endregion
        public static class ColumnNames {
            public const string MPUSERGFACUNITNUM = "mpusergfacunitnum";
            public const string FACILITYNUM = "facilitynum";
        }
        #region Column Initialization
        protected override void InitializeColumns(D.DatabaseColumnBuilder builder ) {
            //Note: Most classes will use the simple Map by property.
            //However, legacy classes might require a higher level of control over the mapping.
            builder.SetMapAction((objectMapper) => {
                // Binds the two backing fields by reference; adding a column needs a pairing here
                // too.
                objectMapper.MapColumn(ref _mpusergfacunitnum,Columns.MPUSERGFACUNITNUM);
                objectMapper.MapColumn(ref _facilitynum,Columns.FACILITYNUM);
            });
        }
        #endregion
        #region Methods
        /// <summary>
        /// Table does not contain an AutoIncrement field
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName) {
        }
        /// <summary>
        /// The SetMaxnumKey override above has an empty body, so no key is assigned for this table
        /// and both columns stay as the caller set them, zero included.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }
        #endregion
        #region TableDefinition
        internal static D.TableDefinition initTableDef() {
            // Both columns are non-primary with MaxNumKey 0, so this table has no generated key.
            D.ColumnDefinition[] columns =  new D.ColumnDefinition[] {
                new D.ColumnDefinition("mpusergfacunitnum", D.DataType.Integer) { Property = "_mpusergfacunitnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new D.ColumnDefinition("facilitynum", D.DataType.Integer) { Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };
            // The only index, mpusergfacunitxfacility1, is on mpusergfacunitnum (position 0), and
            // facilitynum is not indexed.
            var indexes = new D.IndexDefinition[] {
                new D.IndexDefinition("mpusergfacunitxfacility1", new D.ColumnDefinition[] { columns[0], }, D.DbSpace.Medical ),
            };
            return new D.TableDefinition("mpusergfacunitxfacility", columns, indexes, Meldanix.Data.DbSpace.Medical, typeof(mpusergfacunitxfacility),schemaName: "dranerel" );
        }
        #endregion
    }
}
