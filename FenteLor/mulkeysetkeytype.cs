/*
 * Maps one row of the mulkeysetkeytype table through the DataObject base class. initTableDef
 * builds a static TableDefinition that GetTableDefinition returns, and the nested Columns handles
 * are created against it. InitializeColumns binds each of the nine backing fields by reference to
 * its handle. The row is keyed by the pair keysettablenum and keytypenum, both marked primary.
 * SetMaxnumKey does nothing, so neither part of the key is generated here; both keep whatever the
 * caller sets, and 0 if the caller sets nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor.Common;
 
namespace FenteLor
{
    [Serializable]
    public sealed class mulkeysetkeytype: DataObject
    {
        /// <summary>
        /// Returns the single static definition shared by all instances.
        /// </summary>
        override protected internal TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// First half of the composite key; it stays 0 until assigned, since SetMaxnumKey never
        /// fills it.
        /// </summary>
        private long _keysettablenum;
        public long keysettablenum
        {
            get
            {
                return _keysettablenum;
            }
            set
            {
                // Column name passed as text, matching ColumnNames.KEYSETTABLENUM; every setter in
                // this class follows the same pattern.
                setFieldIfDifferent(ref _keysettablenum, value, "keysettablenum");
            }
            
        }
        /// <summary>
        /// Second half of the composite key. A row is identified only by the pair, so (5, 2) and
        /// (5, 3) are two rows that share keysettablenum 5.
        /// </summary>
        private long _keytypenum;
        public long keytypenum
        {
            get
            {
                return _keytypenum;
            }
            set
            {
                setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
            }
            
        }
        private long _seqnum;
        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent(ref _seqnum, value, "seqnum");
            }
            
        }
        private long _vbscriptnum;
        public long vbscriptnum
        {
            get
            {
                return _vbscriptnum;
            }
            set
            {
                setFieldIfDifferent(ref _vbscriptnum, value, "vbscriptnum");
            }
            
        }
        /// <summary>
        /// Starts at the shared default string from Default; initTableDef declares this column as
        /// DataType.String with length 64000, and Columns maps it as a VarcharColumn.
        /// </summary>
        private string _selectstring = Default.ONBASE_DEFAULT_STRING;
        public string selectstring
        {
            get
            {
                return _selectstring;
            }
            set
            {
                setFieldIfDifferent(ref _selectstring, value, "selectstring");
            }
            
        }
        /// <summary>
        /// Declared as a CHAR column of length 512, so Columns maps it as a CharColumn, unlike the
        /// VarcharColumn used for selectstring.
        /// </summary>
        private string _connectstring = Default.ONBASE_DEFAULT_STRING;
        public string connectstring
        {
            get
            {
                return _connectstring;
            }
            set
            {
                setFieldIfDifferent(ref _connectstring, value, "connectstring");
            }
            
        }
        private long _flags;
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
            
        }
        private long _keywordsettype;
        public long keywordsettype
        {
            get
            {
                return _keywordsettype;
            }
            set
            {
                setFieldIfDifferent(ref _keywordsettype, value, "keywordsettype");
            }
            
        }
        private long _unityopernum;
        public long unityopernum
        {
            get
            {
                return _unityopernum;
            }
            set
            {
                setFieldIfDifferent(ref _unityopernum, value, "unityopernum");
            }
            
        }
        
        /// <summary>
        /// Cache for TableName, filled on the first read.
        /// </summary>
        private static String _tableName;
        /// <summary>
        /// Built from the class name, which here matches the literal "mulkeysetkeytype" given to
        /// TableDefinition; renaming the class would change this value but not that literal.
        /// </summary>
        public static String TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(mulkeysetkeytype).Name;
                    
                return _tableName;
            }
        }
        
        /// <summary>
        /// The captured this lets the mapper read and write this instance's fields by reference,
        /// without going through the setters. Each field's type must fit its handle, for example
        /// the string _connectstring with the CharColumn CONNECTSTRING.
        /// </summary>
        override protected void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
                {
                    objectMapper.MapColumn(ref this._keysettablenum, Columns.KEYSETTABLENUM);
                    objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
                    objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                    objectMapper.MapColumn(ref this._vbscriptnum, Columns.VBSCRIPTNUM);
                    objectMapper.MapColumn(ref this._selectstring, Columns.SELECTSTRING);
                    objectMapper.MapColumn(ref this._connectstring, Columns.CONNECTSTRING);
                    objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref this._keywordsettype, Columns.KEYWORDSETTYPE);
                    objectMapper.MapColumn(ref this._unityopernum, Columns.UNITYOPERNUM);             
                });
        }

        /// <summary>
        /// Left empty, and every MaxNumKey in initTableDef is 0. No key is generated for this row,
        /// so an inserted row carries whatever key pair the caller set, or (0, 0) if none was set.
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
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
#pragma warning restore 0169
        
   
        /// <summary>
        /// Reading _tableDef from here forces the outer type to initialize first, so the handles
        /// never see a null definition.
        /// </summary>
        public static class Columns
        {
            public readonly static IntegerColumn KEYSETTABLENUM = DatabaseColumn.Create<IntegerColumn>("keysettablenum", _tableDef);
            public readonly static IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public readonly static IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public readonly static IntegerColumn VBSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>("vbscriptnum", _tableDef);
            public readonly static VarcharColumn SELECTSTRING = DatabaseColumn.Create<VarcharColumn>("selectstring", _tableDef);
            public readonly static CharColumn CONNECTSTRING = DatabaseColumn.Create<CharColumn>("connectstring", _tableDef);
            public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public readonly static IntegerColumn KEYWORDSETTYPE = DatabaseColumn.Create<IntegerColumn>("keywordsettype", _tableDef);
            public readonly static IntegerColumn UNITYOPERNUM = DatabaseColumn.Create<IntegerColumn>("unityopernum", _tableDef);           
            
            /// <summary>
            /// Same order as the cols array in initTableDef, with the two key columns first.
            /// </summary>
            public readonly static AllColumns All = Meldanix.Data.DatabaseColumn.Create(new List<Meldanix.Data.DatabaseColumn>{KEYSETTABLENUM, KEYTYPENUM, SEQNUM, VBSCRIPTNUM, SELECTSTRING, CONNECTSTRING, FLAGS, KEYWORDSETTYPE, UNITYOPERNUM});
        }
        
        /// <summary>
        /// Constants with the same text as the names in Columns and initTableDef; nothing links
        /// them, so a rename has to change all three.
        /// </summary>
        public static class ColumnNames
        {
            public const string KEYSETTABLENUM = "keysettablenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string SEQNUM = "seqnum";
            public const string VBSCRIPTNUM = "vbscriptnum";
            public const string SELECTSTRING = "selectstring";
            public const string CONNECTSTRING = "connectstring";
            public const string FLAGS = "flags";
            public const string KEYWORDSETTYPE = "keywordsettype";
            public const string UNITYOPERNUM = "unityopernum";           
        }

        /// <summary>
        /// Two definitions carry IsPrimary true and together form the composite key; every other
        /// column is a plain data column with MaxNumKey 0.
        /// </summary>
        internal static TableDefinition initTableDef()       
        {
            ColumnDefinition[] cols = new ColumnDefinition [] {
                new ColumnDefinition("keysettablenum", DataType.SIGNED_INT)
                {
                    Property = "_keysettablenum",
	                IsPrimary = true,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                ,
                new ColumnDefinition("keytypenum", DataType.SIGNED_INT)
                {
                    Property = "_keytypenum",
	                IsPrimary = true,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                ,
                new ColumnDefinition("seqnum", DataType.SIGNED_INT)
                {
                    Property = "_seqnum",
	                IsPrimary = false,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                ,
                new ColumnDefinition("vbscriptnum", DataType.SIGNED_INT)
                {
                    Property = "_vbscriptnum",
	                IsPrimary = false,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                ,
                new ColumnDefinition("selectstring", DataType.String, columnLength: 64000)
                {
                    Property = "_selectstring",
	                IsPrimary = false,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                ,
                new ColumnDefinition("connectstring", DataType.CHAR, columnLength: 512)
                {
                    Property = "_connectstring",
	                IsPrimary = false,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                ,
                new ColumnDefinition("flags", DataType.SIGNED_INT)
                {
                    Property = "_flags",
	                IsPrimary = false,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                ,
                new ColumnDefinition("keywordsettype", DataType.SIGNED_INT)
                {
                    Property = "_keywordsettype",
	                IsPrimary = false,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                ,
                new ColumnDefinition("unityopernum", DataType.SIGNED_INT)
                {
                    Property = "_unityopernum",
	                IsPrimary = false,
	                IsIdentity = false,
	                MaxNumKey = 0
                    }
                
            };

                
            // The index names the two key columns by position, cols[0] and cols[1], so reordering
            // the array would change the columns it covers. IsUnique is not set here, so the index
            // takes IndexDefinition's own default for it.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition(
                    "mulkeysetkeytype1",
                    new ColumnDefinition[]{ cols[0], cols[1] },
                    DbSpace.DatabaseUserTable
                )
            };                     
                
            // User table space under the dranerel schema.
            return new TableDefinition(
                 "mulkeysetkeytype",
                 cols, 
                 indexes, 
                 DbSpace.DatabaseUserTable,
                 typeof(mulkeysetkeytype),
                 "dranerel"
                );
        }
    }
}
