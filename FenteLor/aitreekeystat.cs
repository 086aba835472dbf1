/*
 * Maps one row of the aitreekeystat table, which holds an aitreenum, a keytypenum and a
 * keystaterror, all integers. The static _tableDef from initTableDef feeds the Columns objects,
 * and InitializeColumns binds each private field to its column for the mapper. No column is
 * primary and no key is generated, so a row is tied to its aitree only by the aitreenum the caller
 * sets, and several rows can carry the same tree number.
 */
namespace FenteLor {
    using System;
    using System.ComponentModel;
    using Meldanix.Data;
    using FenteLor;

    [Serializable()]
    public sealed class aitreekeystat : DataObject {

	    /// <summary>
	    /// Copied from the owning aitree row; it is the only column this table indexes.
	    /// </summary>
	    private long _aitreenum;
        private long _keytypenum;
        private long _keystaterror;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long aitreenum {
            get {
                return _aitreenum;
            }
            set {
                setFieldIfDifferent(ref this._aitreenum, value, "aitreenum");
            }
            
        }

        public long keytypenum {
            get {
                return _keytypenum;
            }
            set {
                setFieldIfDifferent(ref this._keytypenum, value, "keytypenum");
            }
            
        }

        public long keystaterror {
            get {
                return _keystaterror;
            }
            set {
                setFieldIfDifferent(ref this._keystaterror, value, "keystaterror");
            }
            
        }

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        public static class Columns
        {
            /// <summary>
            /// _tableDef must be initialized before these columns, so its declaration stays above
            /// this class.
            /// </summary>
            public static readonly IntegerColumn AITREENUM = DatabaseColumn.Create<IntegerColumn>("aitreenum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn KEYSTATERROR = DatabaseColumn.Create<IntegerColumn>("keystaterror", _tableDef);

            // Include all columns within this class
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                aitreekeystat.Columns.AITREENUM,
                aitreekeystat.Columns.KEYTYPENUM,
                aitreekeystat.Columns.KEYSTATERROR
                });
        }

        public static class ColumnNames
        {
            public const string AITREENUM = "aitreenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string KEYSTATERROR = "keystaterror";
                
        }

        public static string TableName {
            get {
                // The cached name comes from the class name and equals the "aitreekeystat" string
                // given to TableDefinition, so the two must be renamed together.
                if ((_tableName == null)) {
                    _tableName = typeof(aitreekeystat).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The mapper works on the private fields by reference, not through the properties, so
            // values it moves do not pass through setFieldIfDifferent.
            builder.SetMapAction((objectMapper => {
                // Keep the map order matching the column order in initTableDef.
                objectMapper.MapColumn(ref _aitreenum, Columns.AITREENUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _keystaterror, Columns.KEYSTATERROR);

            }));

        }
        
        /// <summary>
        /// Empty because no column is primary; aitreenum must be copied from the parent aitree row
        /// before saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
		{
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
    
        internal static TableDefinition initTableDef() {            
            // All three columns are INTEGER with IsPrimary false and MaxNumKey 0, which matches
            // the empty SetMaxnumKey; their order matches the Columns and mapping order.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {                                        
                new ColumnDefinition("aitreenum", DataType.INTEGER ){ Property= "_aitreenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("keytypenum", DataType.INTEGER ){ Property= "_keytypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("keystaterror", DataType.INTEGER ){ Property= "_keystaterror", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            };                        
            
            // The index takes columns[0] by position, so aitreenum must stay first in the array;
            // unlike aitree1, this index does not set IsUnique.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("aitreekeystat1",
                    new ColumnDefinition[] {columns[0]}, DbSpace.AITBLS),
            };

            // Uses the same DbSpace.AITBLS space and trailing string as the aitree definition,
            // with this class as the mapped type.
            return new TableDefinition("aitreekeystat", columns, indexes, DbSpace.AITBLS, typeof(aitreekeystat), "dranerel");
        }
        
        public aitreekeystat() {
        }

    }
}
