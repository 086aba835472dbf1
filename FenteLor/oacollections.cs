/*
 * Maps one row of the oacollections table to an object with a generated numeric key, a name, a
 * separator string and two integer fields. A static TableDefinition, built once by initTableDef,
 * holds the schema. The nested Columns class derives its column objects from it, and
 * InitializeColumns binds the private fields to those columns for the base class's mapper.
 * Property setters hand changes to setFieldIfDifferent, and SetMaxnumKey supplies the key from
 * KeyGenerator only when none is set.
 */
using Meldanix.Data;

using System;
using System.Collections.Generic;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Data object for the 'oacollections' table.
    /// </summary>
    [Serializable]    
    public sealed class oacollections : DataObject
    {
        /// <summary>
        /// The two string fields get shared defaults; the three long fields start at 0, so
        /// oacollectionnum reads as unset until SetMaxnumKey or a caller fills it.
        /// </summary>
        public oacollections() : base()
        {       
        
            // Set Default Values.         
            this._oacollectionname = Default.ONBASE_DEFAULT_STRING;            
            this._oacollvaluesep = Default.ONBASE_DEFAULT_STRING;            
                    
        }

        /// <summary>
        /// TableDefinition for the 'oacollections' table.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Every instance returns the same static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
    
        /// <summary>
        /// initTableDef names these fields in its Property strings, so a rename here must be
        /// matched there by hand.
        /// </summary>
        private long _oacollectionnum;        
        private string _oacollectionname;        
        private string _oacollvaluesep;        
        private long _oacollflags;        
        private long _oacollattributes;        

        public long oacollectionnum 
        {
            get 
            {
                return _oacollectionnum;
            }
            set 
            {
                // The setters pass the field by reference, the value and the column name; that
                // name must match the ColumnNames constant for the same column.
                this.setFieldIfDifferent<long>(ref _oacollectionnum, value, "oacollectionnum");                  
            }
        }

        public string oacollectionname 
        {
            get 
            {
                return _oacollectionname;
            }
            set 
            {
                this.setFieldIfDifferent<string>(ref _oacollectionname, value, "oacollectionname");                  
            }
        }

        public string oacollvaluesep 
        {
            get 
            {
                return _oacollvaluesep;
            }
            set 
            {
                this.setFieldIfDifferent<string>(ref _oacollvaluesep, value, "oacollvaluesep");                  
            }
        }

        public long oacollflags 
        {
            get 
            {
                return _oacollflags;
            }
            set 
            {
                this.setFieldIfDifferent<long>(ref _oacollflags, value, "oacollflags");                  
            }
        }

        public long oacollattributes 
        {
            get 
            {
                return _oacollattributes;
            }
            set 
            {
                this.setFieldIfDifferent<long>(ref _oacollattributes, value, "oacollattributes");                  
            }
        }
    
        private static string _tableName;
        /// <summary>
        /// Caches the class name on first read; it equals the table name only while the class keeps
        /// its current name.
        /// </summary>
        public static string TableName 
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof(oacollections).Name;
                }
                return _tableName;
            }
        }   

        /// <summary>
        /// Building these columns reads the outer _tableDef, which triggers the outer class's
        /// static setup first.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn OACOLLECTIONNUM = DatabaseColumn.Create<IntegerColumn>("oacollectionnum", _tableDef);
            public static readonly CharColumn OACOLLECTIONNAME = DatabaseColumn.Create<CharColumn>("oacollectionname", _tableDef);
            public static readonly CharColumn OACOLLVALUESEP = DatabaseColumn.Create<CharColumn>("oacollvaluesep", _tableDef);
            public static readonly IntegerColumn OACOLLFLAGS = DatabaseColumn.Create<IntegerColumn>("oacollflags", _tableDef);
            public static readonly IntegerColumn OACOLLATTRIBUTES = DatabaseColumn.Create<IntegerColumn>("oacollattributes", _tableDef);
            /// <summary>
            /// All lists the five columns in schema order and must stay below them, because static
            /// fields initialize top to bottom.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { OACOLLECTIONNUM, OACOLLECTIONNAME, OACOLLVALUESEP, OACOLLFLAGS, OACOLLATTRIBUTES });
        }

        /// <summary>
        /// Text forms of the column names, kept identical to the strings in Columns and
        /// initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string OACOLLECTIONNUM = "oacollectionnum";
            public const string OACOLLECTIONNAME = "oacollectionname";
            public const string OACOLLVALUESEP = "oacollvaluesep";
            public const string OACOLLFLAGS = "oacollflags";
            public const string OACOLLATTRIBUTES = "oacollattributes";
        }
        /// <summary>
        /// Binding by reference means loaded values bypass the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _oacollectionnum, Columns.OACOLLECTIONNUM);
                objectMapper.MapColumn(ref _oacollectionname, Columns.OACOLLECTIONNAME);
                objectMapper.MapColumn(ref _oacollvaluesep, Columns.OACOLLVALUESEP);
                objectMapper.MapColumn(ref _oacollflags, Columns.OACOLLFLAGS);
                objectMapper.MapColumn(ref _oacollattributes, Columns.OACOLLATTRIBUTES);
            });
        }
        /// <summary>
        /// Generates a key only while oacollectionnum is 0, so a preset key survives and repeated
        /// calls do not consume more keys.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {            
            if (this.oacollectionnum == 0)
            {
                this.oacollectionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OACollectionNum);
            }        
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds five columns with oacollectionnum as the sole primary key. oacollectionname is a
        /// Char column of length 128, and oacollvaluesep has length 1, so it holds a single
        /// character.
        /// </summary>
        internal static TableDefinition initTableDef()
        {

            ColumnDefinition[] columns = {
                new ColumnDefinition("oacollectionnum", DataType.Integer) {Property = "_oacollectionnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 89}
                , new ColumnDefinition("oacollectionname", DataType.Char, 128) {Property = "_oacollectionname", IsPrimary = false, IsIdentity = false}
                , new ColumnDefinition("oacollvaluesep", DataType.Char, 1) {Property = "_oacollvaluesep", IsPrimary = false, IsIdentity = false}
                , new ColumnDefinition("oacollflags", DataType.Integer) {Property = "_oacollflags", IsPrimary = false, IsIdentity = false}
                , new ColumnDefinition("oacollattributes", DataType.Integer) {Property = "_oacollattributes", IsPrimary = false, IsIdentity = false}            
            };

            // The one unique index covers columns[0], the key column; there is no index on the
            // name.
            IndexDefinition[] indexes = 
            {
                 new IndexDefinition("oacollections1", new ColumnDefinition[] { columns[0] }, DbSpace.DRANEREL) {IsUnique = true}
            };
            
            return new TableDefinition("oacollections", columns, indexes, DbSpace.DRANEREL, typeof(oacollections), "dranerel");
        }
    }
}
