/*
 * Maps the single-column locktable table, which holds one integer slock, onto a DataObject. The
 * definition marks no primary key and declares no indexes, so nothing in this type tells one row
 * from another or stops duplicate slock values. As in the other table classes, initTableDef builds
 * the definition from the static initializer. InitializeColumns then binds _slock by reference to
 * Columns.SLOCK.
 */
namespace FenteLor
{
    using System;
    using Meldanix.ADCU;
    using Meldanix.Data;
    
    [Serializable()]
    public sealed class locktable : DataObject
    {
        
        #region Fields and Constructors
        
        /// <summary>
        /// Shared by all instances; Columns reads it, and that read runs this type's static
        /// initializer first.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        private long _slock;
        
        private static string _tableName;
        #endregion

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Properties
        /// <summary>
        /// For internal use.

        /// </summary>			
        public long slock
        {
            get
            {
                return _slock;
            }
            set
            {
                base.setFieldIfDifferent(ref _slock, value, "slock");
            }
        }
        #endregion
    
        #region Public Methods/Functions/Procedures
        /// <summary>
        /// Cached after the first read; the class name "locktable" matches the table name passed in
        /// initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ( _tableName == null )
                {
                    _tableName = typeof (locktable) .Name;
                }
                return _tableName;
            }
        }
        #endregion
        
        #region Private Methods/Functions/Procedures
        // This sets up the data mapping.

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction( (IDataObjectMapper objectMapper) => {
                objectMapper.MapColumn(ref _slock, Columns.SLOCK);
            });
        }

        /// <summary>
        /// Left empty: the only column has MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        	
        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]{ new ColumnDefinition("slock", DataType.INTEGER) { Property="_slock", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }};
            				   
            var indexes = new IndexDefinition[]{};
            // Stored in the large data space like the other lock tables, under the same "dranerel"
            // owner.
            return new TableDefinition("locktable", columns, indexes, DbSpace.HSIDATALARGE, typeof(locktable), "dranerel");
        }

        public static class Columns
        {
            public readonly static IntegerColumn SLOCK = DatabaseColumn.Create<IntegerColumn>("slock", _tableDef);
            /// <summary>
            /// All holds the single handle and must stay below SLOCK, because static fields
            /// initialize in order and it would otherwise receive null.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(SLOCK);
        }
        
        public static class ColumnNames
        {
            public const string SLOCK = "slock";
        }
    }
}
