/*
 * Describes one database table row as a DataObject with five integer columns, usergobjectid being
 * the sole primary key. A shared TableDefinition is built once by initTableDef when the type is
 * first touched. That definition feeds GetTableDefinition, the typed Columns handles and the map
 * action registered in InitializeColumns. Property setters route every change through the base
 * class helper with the column's name. Key generation is handled outside the standard path:
 * UseNonStandardKeyGeneration returns true and SetMaxnumKey does nothing.
 */
using System;
using System.ComponentModel;
using Meldanix.Types;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
    [Serializable]
    public sealed class rmusergobject : DataObject
    {
        /// <summary>
        /// Each backing field holds one column value, and its name must equal the Property string
        /// given for that column in initTableDef.
        /// </summary>
        private long _usergobjectid;
        private long _rights;
        private long _rmobjectkey;
        private long _rmobjecttype;
        private long _usergroupnum;
        
        /// <summary>
        /// Built once during type initialization. Columns reads this field, and because reading a
        /// static field forces this class to initialize first, the definition already exists when
        /// the column handles are created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        /// <summary>
        /// Returns the single shared definition, so every instance of this class reports the same
        /// table layout.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        
        public long usergobjectid {
            get {
                return _usergobjectid;
            }
            // Hands the backing field by reference, the new value and the column name to the base
            // helper; the name string must stay identical to the one in ColumnNames and
            // initTableDef.
            set {
                setFieldIfDifferent(ref this._usergobjectid, value, "usergobjectid");
            }
        }
        
        public long rights {
            get {
                return _rights;
            }
            set {
                setFieldIfDifferent(ref this._rights, value, "rights");
            }
        }
        
        public long rmobjectkey {
            get {
                return _rmobjectkey;
            }
            set {
                setFieldIfDifferent(ref this._rmobjectkey, value, "rmobjectkey");
            }
        }
        
        public long rmobjecttype {
            get {
                return _rmobjecttype;
            }
            set {
                setFieldIfDifferent(ref this._rmobjecttype, value, "rmobjecttype");
            }
        }
        
        public long usergroupnum {
            get {
                return _usergroupnum;
            }
            set {
                setFieldIfDifferent(ref this._usergroupnum, value, "usergroupnum");
            }
        }
        
        /// <summary>
        /// Caches the class name on first read, giving "rmusergobject", which happens to equal the
        /// table name passed to TableDefinition. Renaming the class would change this value but not
        /// that string. Two threads racing on the first read both store the same text.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(rmusergobject).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// These constants repeat the literals used in Columns and initTableDef rather than being
        /// referenced by them, so a column rename has to edit every copy.
        /// </summary>
        public static class ColumnNames
        {
            public const string USERGOBJECTID = "usergobjectid";
            public const string RIGHTS = "rights";
            public const string RMOBJECTKEY = "rmobjectkey";
            public const string RMOBJECTTYPE = "rmobjecttype";
            public const string USERGROUPNUM = "usergroupnum";
        }

        /// <summary>
        /// Each handle is resolved by name against _tableDef, and All groups the five handles in
        /// declaration order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn USERGOBJECTID = DatabaseColumn.Create<IntegerColumn>("usergobjectid", _tableDef);
            
            public static readonly IntegerColumn RIGHTS = DatabaseColumn.Create<IntegerColumn>("rights", _tableDef);
            
            public static readonly IntegerColumn RMOBJECTKEY = DatabaseColumn.Create<IntegerColumn>("rmobjectkey", _tableDef);
            
            public static readonly IntegerColumn RMOBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("rmobjecttype", _tableDef);
            
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            
            public static readonly AllColumns All = DatabaseColumn.Create(USERGOBJECTID, RIGHTS, RMOBJECTKEY, RMOBJECTTYPE, USERGROUPNUM);
        }

        /// <summary>
        /// The map action passes each backing field by reference, so mapped values are read and
        /// written directly on the fields without going through the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
                {
                    objectMapper.MapColumn(ref _usergobjectid, Columns.USERGOBJECTID);
                    objectMapper.MapColumn(ref _rights, Columns.RIGHTS);
                    objectMapper.MapColumn(ref _rmobjectkey, Columns.RMOBJECTKEY);
                    objectMapper.MapColumn(ref _rmobjecttype, Columns.RMOBJECTTYPE);
                    objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                }
            );
        }

        /// <summary>
        /// Intentionally empty; every column in initTableDef also has MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Always true for this table, pairing with the empty SetMaxnumKey above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return true;
            }
        }

        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns =  {
                    new ColumnDefinition("usergobjectid", DataType.Integer) {
                    Property = "_usergobjectid",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("rights", DataType.Integer) {
                    Property = "_rights",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("rmobjectkey", DataType.Integer) {
                    Property = "_rmobjectkey",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("rmobjecttype", DataType.Integer) {
                    Property = "_rmobjecttype",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("usergroupnum", DataType.Integer) {
                    Property = "_usergroupnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }};

            // Indexes pick columns by array position: columns[0] is usergobjectid (unique) and
            // columns[2] is rmobjectkey (IsUnique left unset). Reordering the columns array would
            // silently move these indexes onto other columns.
            IndexDefinition[] indexes =  {
                    new IndexDefinition("rmusergobject1", new ColumnDefinition[] { columns[0] }, DbSpace.Data)
                {
                    IsUnique = true
                },
                    new IndexDefinition("rmusergobject2", new ColumnDefinition[] { columns[2] }, DbSpace.Data)
            };

            // The table and both indexes are placed in DbSpace.Data; the final string argument is
            // passed through unchanged.
            return new TableDefinition("rmusergobject", columns, indexes, DbSpace.Data, typeof(rmusergobject), "dranerel");
        }

        public rmusergobject() : 
                base() {
        }
    }
}
