/*
 * Maps one row of the oaitemdatapages table, keyed by four integer columns (item, file type,
 * document revision and item page number) and carrying a 32-character guid string. SetMaxnumKey is
 * empty, so every key part has to be set through the properties. A static TableDefinition supplies
 * the schema to the nested Columns class, and InitializeColumns binds the fields for the base
 * class's mapper.
 */
using Meldanix.Data;

using System;
using System.Collections.Generic;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Data object for the 'oaitemdatapages' table.
    /// </summary>
    [Serializable]    
    public sealed class oaitemdatapages : DataObject
    {
        /// <summary>
        /// Only guid needs a default; the four long key fields start at 0.
        /// </summary>
        public oaitemdatapages() : base()
        {       
        
            // Set Default Values.         
            this._guid = Default.ONBASE_DEFAULT_STRING;            
                    
        }

        /// <summary>
        /// TableDefinition for the 'oaitemdatapages' table.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
    
        /// <summary>
        /// initTableDef refers to these fields by name in its Property strings, so a rename must be
        /// applied there too.
        /// </summary>
        private long _itemnum;        
        private long _filetypenum;        
        private long _docrevnum;        
        private long _itempagenum;        
        private string _guid;        

        public long itemnum 
        {
            get 
            {
                return _itemnum;
            }
            set 
            {
                // Each setter passes the field by reference, the value and the column name string,
                // which must match ColumnNames.
                this.setFieldIfDifferent<long>(ref _itemnum, value, "itemnum");                  
            }
        }

        public long filetypenum 
        {
            get 
            {
                return _filetypenum;
            }
            set 
            {
                this.setFieldIfDifferent<long>(ref _filetypenum, value, "filetypenum");                  
            }
        }

        public long docrevnum 
        {
            get 
            {
                return _docrevnum;
            }
            set 
            {
                this.setFieldIfDifferent<long>(ref _docrevnum, value, "docrevnum");                  
            }
        }

        public long itempagenum 
        {
            get 
            {
                return _itempagenum;
            }
            set 
            {
                this.setFieldIfDifferent<long>(ref _itempagenum, value, "itempagenum");                  
            }
        }

        public string guid 
        {
            get 
            {
                return _guid;
            }
            set 
            {
                this.setFieldIfDifferent<string>(ref _guid, value, "guid");                  
            }
        }
    
        private static string _tableName;
        /// <summary>
        /// Caches the class name, which matches the table name passed to TableDefinition.
        /// </summary>
        public static string TableName 
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof(oaitemdatapages).Name;
                }
                return _tableName;
            }
        }   

        /// <summary>
        /// These columns are built from the outer _tableDef, so touching any of them first
        /// initializes the outer class.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
            public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
            public static readonly IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef);
            public static readonly CharColumn GUID = DatabaseColumn.Create<CharColumn>("guid", _tableDef);
            /// <summary>
            /// All stays last, because static fields initialize in order and earlier placement
            /// would store nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { ITEMNUM, FILETYPENUM, DOCREVNUM, ITEMPAGENUM, GUID });
        }

        public static class ColumnNames
        {
            public const string ITEMNUM = "itemnum";
            public const string FILETYPENUM = "filetypenum";
            public const string DOCREVNUM = "docrevnum";
            public const string ITEMPAGENUM = "itempagenum";
            public const string GUID = "guid";
        }
        /// <summary>
        /// Loaded values go straight into the fields by reference, bypassing the setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
                objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
                objectMapper.MapColumn(ref _guid, Columns.GUID);
            });
        }
        /// <summary>
        /// Intentionally empty: the key spans four columns, so no single generated number applies.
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
        /// All four numeric columns are marked IsPrimary, and guid is a Char column of length 32.
        /// </summary>
        internal static TableDefinition initTableDef()
        {

            ColumnDefinition[] columns = {
                new ColumnDefinition("itemnum", DataType.Integer) {Property = "_itemnum", IsPrimary = true, IsIdentity = false}
                , new ColumnDefinition("filetypenum", DataType.Integer) {Property = "_filetypenum", IsPrimary = true, IsIdentity = false}
                , new ColumnDefinition("docrevnum", DataType.Integer) {Property = "_docrevnum", IsPrimary = true, IsIdentity = false}
                , new ColumnDefinition("itempagenum", DataType.Integer) {Property = "_itempagenum", IsPrimary = true, IsIdentity = false}
                , new ColumnDefinition("guid", DataType.Char, 32) {Property = "_guid", IsPrimary = false, IsIdentity = false}            
            };

            // oaitemdatapages1 covers columns[0] and columns[3], that is itemnum and itempagenum,
            // and skips the middle key parts. oaitemdatapages2 covers guid. Neither index is
            // unique.
            IndexDefinition[] indexes = 
            {
                 new IndexDefinition("oaitemdatapages1", new ColumnDefinition[] { columns[0], columns[3] }, DbSpace.TEMP)
                , new IndexDefinition("oaitemdatapages2", new ColumnDefinition[] { columns[4] }, DbSpace.TEMP)
            };
            
            // This table and both of its indexes live in DbSpace.TEMP rather than DbSpace.DRANEREL.
            return new TableDefinition("oaitemdatapages", columns, indexes, DbSpace.TEMP, typeof(oaitemdatapages), "dranerel");
        }
    }
}
