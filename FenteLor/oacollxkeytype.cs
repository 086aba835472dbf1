/*
 * Maps one row of the oacollxkeytype table, which pairs a collection number with a key type number
 * and carries a sequence number. Those first two columns form a composite primary key, and
 * SetMaxnumKey is empty, so both key values come only from whoever sets the properties. As in the
 * other data objects, a static TableDefinition feeds the nested Columns class, and
 * InitializeColumns binds the fields for the base class's mapper.
 */
using Meldanix.Data;

using System;
using System.Collections.Generic;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Data object for the 'oacollxkeytype' table.
    /// </summary>
    [Serializable]    
    public sealed class oacollxkeytype : DataObject
    {
        /// <summary>
        /// No defaults are set, because all three fields are longs and start at 0.
        /// </summary>
        public oacollxkeytype() : base()
        {       
        }

        /// <summary>
        /// TableDefinition for the 'oacollxkeytype' table.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
    
        /// <summary>
        /// The Property strings in initTableDef repeat these field names and must follow any
        /// rename.
        /// </summary>
        private long _oacollectionnum;        
        private long _keytypenum;        
        private long _seqnum;        

        public long oacollectionnum 
        {
            get 
            {
                return _oacollectionnum;
            }
            set 
            {
                // Each setter gives the base class the field by reference, the value and the
                // column name, which matches ColumnNames.
                this.setFieldIfDifferent<long>(ref _oacollectionnum, value, "oacollectionnum");                  
            }
        }

        public long keytypenum 
        {
            get 
            {
                return _keytypenum;
            }
            set 
            {
                this.setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum");                  
            }
        }

        public long seqnum 
        {
            get 
            {
                return _seqnum;
            }
            set 
            {
                this.setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");                  
            }
        }
    
        private static string _tableName;
        /// <summary>
        /// Returns the cached class name, which matches the table name string in initTableDef.
        /// </summary>
        public static string TableName 
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof(oacollxkeytype).Name;
                }
                return _tableName;
            }
        }   

        public static class Columns
        {
            public static readonly IntegerColumn OACOLLECTIONNUM = DatabaseColumn.Create<IntegerColumn>("oacollectionnum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// All must stay after the three columns it lists, or static initialization order would
            /// leave nulls in it.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { OACOLLECTIONNUM, KEYTYPENUM, SEQNUM });
        }

        public static class ColumnNames
        {
            public const string OACOLLECTIONNUM = "oacollectionnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string SEQNUM = "seqnum";
        }
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The fields are filled by reference, so mapping skips the property setters.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _oacollectionnum, Columns.OACOLLECTIONNUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }
        /// <summary>
        /// Intentionally empty: with a two-column key there is no single generated number, so both
        /// key properties must be assigned before the row is usable.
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

        /// <summary>
        /// Both oacollectionnum and keytypenum are marked IsPrimary, while seqnum is an ordinary
        /// integer column.
        /// </summary>
        internal static TableDefinition initTableDef()
        {

            ColumnDefinition[] columns = {
                new ColumnDefinition("oacollectionnum", DataType.Integer) {Property = "_oacollectionnum", IsPrimary = true, IsIdentity = false}
                , new ColumnDefinition("keytypenum", DataType.Integer) {Property = "_keytypenum", IsPrimary = true, IsIdentity = false}
                , new ColumnDefinition("seqnum", DataType.Integer) {Property = "_seqnum", IsPrimary = false, IsIdentity = false}            
            };

            // The only index orders its columns as columns[0], columns[2], columns[1], that is
            // oacollectionnum, seqnum, keytypenum, so rows of one collection are kept in sequence
            // order. It is not unique.
            IndexDefinition[] indexes = 
            {
                 new IndexDefinition("oacollxkeytype2", new ColumnDefinition[] { columns[0], columns[2], columns[1] }, DbSpace.OBTEMP)
            };
            
            // The table and its index are placed in DbSpace.OBTEMP, while the last argument is
            // still "dranerel".
            return new TableDefinition("oacollxkeytype", columns, indexes, DbSpace.OBTEMP, typeof(oacollxkeytype), "dranerel");
        }
    }
}
