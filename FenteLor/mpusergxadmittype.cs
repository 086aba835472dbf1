/*
 * Maps rows of table mpusergxadmittype in schema dranerel and the Medical space: an admittypenum,
 * a usergroupnum and a flags value. No column is primary and SetMaxnumKey does nothing, so every
 * value comes from the caller and no generated key is involved. initTableDef builds one static
 * TableDefinition that GetTableDefinition returns and every Columns entry is bound to.
 * InitializeColumns binds the three fields by reference for the mapper. Public setters pass
 * changes to setFieldIfDifferent.
 */
using System;
using System.Collections.Generic;

using D = global::Meldanix.Data;


namespace FenteLor { 
    [Serializable]
    public sealed class mpusergxadmittype : global::Meldanix.Data.DataObject {
        #region Private Attributes
        /// <summary>
        /// Built first by the static initializer; the Columns entries depend on it being set, so
        /// initTableDef must not reference Columns.
        /// </summary>
        [NonSerialized()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// The mapper writes these fields directly through the ref bindings in InitializeColumns.
        /// </summary>
        private long _admittypenum;
        private long _usergroupnum;
        private long _flags;
        #endregion
        #region Table Definition
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        public long admittypenum {
            get { return _admittypenum; }
            // The string argument is the column name and must match initTableDef and ColumnNames.
            set { setFieldIfDifferent(ref _admittypenum, value,"admittypenum");}
        }
        public long usergroupnum {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value,"usergroupnum");}
        }
        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value,"flags");}
        }
        #endregion Fields
        #region TableName
        ///<summary>
        ///Returns the table name</summary>
        private static string _tableName;
        public static string TableName {
            get {
                // The first read caches the class name, which equals the table name passed in
                // initTableDef.
                if (_tableName == null)
                    _tableName = typeof(mpusergxadmittype).Name;
                return _tableName;
            }
        }
        #endregion
        #region ColumnDefinition Helper
        public static class Columns {
            public static readonly D.IntegerColumn ADMITTYPENUM = D.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("admittypenum",_tableDef);
            public static readonly D.IntegerColumn USERGROUPNUM = D.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("usergroupnum",_tableDef);
            public static readonly D.IntegerColumn FLAGS = D.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags",_tableDef);
            /// <summary>
            /// All lists admittypenum, usergroupnum and flags, the order of the column definitions.
            /// </summary>
            public static readonly D.AllColumns All = D.DatabaseColumn.Create((IEnumerable<D.DatabaseColumn>)new D.DatabaseColumn[] { ADMITTYPENUM, USERGROUPNUM, FLAGS });
        }
        #endregion
        public static class ColumnNames {
            public const string ADMITTYPENUM = "admittypenum";
            public const string USERGROUPNUM = "usergroupnum";
            public const string FLAGS = "flags";
        }
        #region Column Initialization
        protected override void InitializeColumns(D.DatabaseColumnBuilder builder ) {
            //Note: Most classes will use the simple Map by property.
            //However, legacy classes might require a higher level of control over the mapping.
            builder.SetMapAction((objectMapper) => {
                // One ref binding per column, in definition order; a new column needs a line here
                // as well.
                objectMapper.MapColumn(ref _admittypenum,Columns.ADMITTYPENUM);
                objectMapper.MapColumn(ref _usergroupnum,Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _flags,Columns.FLAGS);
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
        /// The SetMaxnumKey override above has an empty body, so no key is generated and an insert
        /// writes the fields exactly as set.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }
        #endregion
        #region TableDefinition
        internal static D.TableDefinition initTableDef() {
            // The index below picks columns by array position, so reordering this array changes
            // which columns are indexed.
            D.ColumnDefinition[] columns =  new D.ColumnDefinition[] {
                new D.ColumnDefinition("admittypenum", D.DataType.Integer) { Property = "_admittypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new D.ColumnDefinition("usergroupnum", D.DataType.Integer) { Property = "_usergroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new D.ColumnDefinition("flags", D.DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };
            // mpusergxadmittype1 is usergroupnum then admittypenum (positions 1 and 0), so user
            // group leads the index; flags is not indexed.
            var indexes = new D.IndexDefinition[] {
                new D.IndexDefinition("mpusergxadmittype1", new D.ColumnDefinition[] { columns[1], columns[0], }, D.DbSpace.Medical ),
            };
            return new D.TableDefinition("mpusergxadmittype", columns, indexes, Meldanix.Data.DbSpace.Medical, typeof(mpusergxadmittype),schemaName: "dranerel" );
        }
        #endregion
    }
}
