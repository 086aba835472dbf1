/*
 * Maps one row of the two-column multikeysetmaxnum table, which pairs a keysettablenum with a
 * maxnum value, through the DataObject base class. initTableDef builds the static definition that
 * GetTableDefinition returns and that Columns binds against, and InitializeColumns maps both
 * backing fields by reference. No column is marked primary, no index is declared and SetMaxnumKey
 * does nothing, so nothing in this type assigns or enforces a key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor.Common;
 
namespace FenteLor
{
    [Serializable]
    public sealed class multikeysetmaxnum: DataObject
    {
        override protected internal TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        private long _keysettablenum;
        public long keysettablenum
        {
            get
            {
                return _keysettablenum;
            }
            set
            {
                setFieldIfDifferent(ref _keysettablenum, value, "keysettablenum");
            }
            
        }
        /// <summary>
        /// Stored in a SIGNED_INT column; this class only carries the value and applies no
        /// increment or bound to it.
        /// </summary>
        private long _maxnum;
        public long maxnum
        {
            get
            {
                return _maxnum;
            }
            set
            {
                setFieldIfDifferent(ref _maxnum, value, "maxnum");
            }
            
        }
        
        private static String _tableName;
        /// <summary>
        /// Derived from the class name on first read and cached; it matches the literal
        /// "multikeysetmaxnum" given to TableDefinition.
        /// </summary>
        public static String TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(multikeysetmaxnum).Name;
                    
                return _tableName;
            }
        }
        
        override protected void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
                {
                    objectMapper.MapColumn(ref this._keysettablenum, Columns.KEYSETTABLENUM);
                    objectMapper.MapColumn(ref this._maxnum, Columns.MAXNUM);             
                });
        }

        /// <summary>
        /// Empty: with no primary column, there is no key for it to fill.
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
        
#pragma warning disable 0169
        /// <summary>
        /// Set during type initialization and read by Columns, so initTableDef must not touch
        /// Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
#pragma warning restore 0169
        
   
        public static class Columns
        {
            public readonly static IntegerColumn KEYSETTABLENUM = DatabaseColumn.Create<IntegerColumn>("keysettablenum", _tableDef);
            public readonly static IntegerColumn MAXNUM = DatabaseColumn.Create<IntegerColumn>("maxnum", _tableDef);           
            
            /// <summary>
            /// Same order as the cols array in initTableDef.
            /// </summary>
            public readonly static AllColumns All = Meldanix.Data.DatabaseColumn.Create(new List<Meldanix.Data.DatabaseColumn>{KEYSETTABLENUM, MAXNUM});
        }
        
        public static class ColumnNames
        {
            public const string KEYSETTABLENUM = "keysettablenum";
            public const string MAXNUM = "maxnum";           
        }

        /// <summary>
        /// Neither definition is marked primary, and both have MaxNumKey 0.
        /// </summary>
        internal static TableDefinition initTableDef()       
        {
            ColumnDefinition[] cols = new ColumnDefinition [] {
                new ColumnDefinition("keysettablenum", DataType.SIGNED_INT)
                {
                    Property = "_keysettablenum",
	                IsPrimary = false,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                ,
                new ColumnDefinition("maxnum", DataType.SIGNED_INT)
                {
                    Property = "_maxnum",
	                IsPrimary = false,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                
            };

                
            // An empty array rather than null, so the table is defined with no index. With no
            // primary column either, this definition does nothing to stop two rows from sharing
            // the same keysettablenum.
            IndexDefinition[] indexes = new IndexDefinition[] {};     
                
            // Unlike the other two tables this one lives in the system table space, still under
            // the dranerel schema.
            return new TableDefinition(
                 "multikeysetmaxnum",
                 cols, 
                 indexes, 
                 DbSpace.SystemTable,
                 typeof(multikeysetmaxnum),
                 "dranerel"
                );
        }
    }
}
