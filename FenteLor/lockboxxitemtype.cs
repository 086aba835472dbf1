/*
 * Maps rows of the lockboxxitemtype table, whose primary key is the pair lockboxnum and
 * itemtypenum, onto instances of a DataObject. The static initTableDef builds the table definition
 * once, when the type is first used, and the nested Columns class builds typed column handles from
 * that same definition. InitializeColumns then binds each private field to its handle. For each
 * column, the setter string, the ColumnDefinition, the Columns entry and the ColumnNames constant
 * all use the same name.
 */
namespace FenteLor
{
    using System;
    using Meldanix.ADCU;
    using Meldanix.Data;
    
    [Serializable()]
    public sealed class lockboxxitemtype : DataObject
    {
        
        #region Fields and Constructors
        
        /// <summary>
        /// Shared by every instance and read by Columns; reading it from Columns first runs this
        /// type's static initializer, so Columns never sees it unset.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        private long _lockboxnum;
        
        private long _itemtypenum;
        
        private static string _tableName;
        #endregion

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #region Properties
        /// <summary>
        /// Landlord: lockbox.lockboxnum

        /// </summary>			
        public long lockboxnum
        {
            get
            {
                return _lockboxnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _lockboxnum, value, "lockboxnum");
            }
        }
        
        /// <summary>
        /// Landlord: itemtype.itemtypenum

        /// </summary>			
        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                base.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
            }
        }
        #endregion
    
        #region Public Methods/Functions/Procedures
        /// <summary>
        /// Cached after the first read; typeof(lockboxxitemtype).Name gives "lockboxxitemtype", the
        /// same string initTableDef passes as the table name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ( _tableName == null )
                {
                    _tableName = typeof (lockboxxitemtype) .Name;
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
                objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
            });
        }

        /// <summary>
        /// Left empty: both columns in initTableDef have MaxNumKey 0.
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
            var columns = new ColumnDefinition[]{ new ColumnDefinition("lockboxnum", DataType.INTEGER) { Property="_lockboxnum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 }, 
                 new ColumnDefinition("itemtypenum", DataType.INTEGER) { Property="_itemtypenum", IsPrimary=true, IsIdentity=false, MaxNumKey=0 }};
            				   
            // The index refers to columns by position, so columns[0] is lockboxnum and reordering
            // the array above changes which column is indexed. It covers only lockboxnum and is
            // not unique, since the primary key is the pair and one lockboxnum may appear with
            // several itemtypenum values.
            var indexes = new IndexDefinition[]{ new IndexDefinition("lockboxxitemtype1", new ColumnDefinition[]{columns[0]} , DbSpace.HSIINDEX)};
            return new TableDefinition("lockboxxitemtype", columns, indexes, DbSpace.HSIDATA, typeof(lockboxxitemtype), "dranerel");
        }

        public static class Columns
        {
            public readonly static IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("lockboxnum", _tableDef);
            public readonly static IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            /// <summary>
            /// Static initializers run top to bottom, so All must stay below the two fields it
            /// combines or it would receive nulls.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(LOCKBOXNUM, ITEMTYPENUM);
        }
        
        public static class ColumnNames
        {
            public const string LOCKBOXNUM = "lockboxnum";
            public const string ITEMTYPENUM = "itemtypenum";
        }
    }
}
