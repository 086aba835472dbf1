/*
 * Represents one row of the aitree table as a DataObject, with a key, a tree type, a form number,
 * a name and an output feature number. Each property setter passes its backing field and column
 * name to setFieldIfDifferent. The schema comes from initTableDef, which runs once at type
 * initialization, and the nested Columns class builds its typed columns from that schema.
 * InitializeColumns ties the backing fields to those columns for the mapper. SetMaxnumKey assigns
 * a generated key only to a record whose key is still 0.
 */
namespace FenteLor {
    using System;
    using System.ComponentModel;
    using Meldanix.Data;
    using FenteLor;
    using FenteLor.Common;

    [Serializable()]
    public sealed class aitree : DataObject {

	    /// <summary>
	    /// Primary key. It starts at 0, which SetMaxnumKey reads as meaning no key has been
	    /// assigned yet.
	    /// </summary>
	    private long _aitreenum;
        private long _treetype;
        private long _aiformnum;
        /// <summary>
        /// Starts at the library default string. initTableDef declares the column as CHAR with
        /// length 50.
        /// </summary>
        private string _treename = Default.ONBASE_DEFAULT_STRING;
        private long _outputfeaturenum;
        /// <summary>
        /// Null until TableName is first read. After that it holds the cached class name.
        /// </summary>
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        ///  
        ///</summary>        
        /// <value>A unique identifier for the AI Tree record</value>   
        public long aitreenum {
            get {
                return _aitreenum;
            }
            set {
                // Keep the name string passed here equal to the column name in ColumnNames and
                // initTableDef.
                setFieldIfDifferent(ref this._aitreenum, value, "aitreenum");
            }
            
        }

        /// <summary>
        ///  
        ///</summary>        
        /// <value>Identifer of the tree type associated with this record</value>   
        public long treetype {
            get {
                return _treetype;
            }
            set {
                setFieldIfDifferent(ref this._treetype, value, "treetype");
            }
            
        }

        /// <summary>
        ///  
        ///</summary>        
        /// <value>The identifier of the data set associated with this record</value>   
        public long aiformnum {
            get {
                return _aiformnum;
            }
            set {
                setFieldIfDifferent(ref this._aiformnum, value, "aiformnum");
            }
            
        }

        /// <summary>
        ///  
        ///</summary>        
        /// <value>A user friendly string to identify the AI tree</value>   
        public string treename {
            get {
                return _treename;
            }
            set {
                setFieldIfDifferent(ref this._treename, value, "treename");
            }
            
        }

        /// <summary>
        ///  
        ///</summary>        
        /// <value>The identifier of the column that is used as the output classification</value>   
        public long outputfeaturenum {
            get {
                return _outputfeaturenum;
            }
            set {
                setFieldIfDifferent(ref this._outputfeaturenum, value, "outputfeaturenum");
            }
            
        }

        /// <summary>
        /// Shared schema returned by GetTableDefinition and read by every Columns member during its
        /// static initialization. initTableDef must not touch Columns, or those members would read
        /// this field while it is still null.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        public static class Columns
        {
            public static readonly IntegerColumn AITREENUM = DatabaseColumn.Create<IntegerColumn>("aitreenum", _tableDef);
            public static readonly IntegerColumn TREETYPE = DatabaseColumn.Create<IntegerColumn>("treetype", _tableDef);
            public static readonly IntegerColumn AIFORMNUM = DatabaseColumn.Create<IntegerColumn>("aiformnum", _tableDef);
            public static readonly CharColumn TREENAME = DatabaseColumn.Create<CharColumn>("treename", _tableDef);
            public static readonly IntegerColumn OUTPUTFEATURENUM = DatabaseColumn.Create<IntegerColumn>("outputfeaturenum", _tableDef);

            // Include all columns within this class
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                aitree.Columns.AITREENUM,
                aitree.Columns.TREETYPE,
                aitree.Columns.AIFORMNUM,
                aitree.Columns.TREENAME,
                aitree.Columns.OUTPUTFEATURENUM
                });
        }

        public static class ColumnNames
        {
            public const string AITREENUM = "aitreenum";
            public const string TREETYPE = "treetype";
            public const string AIFORMNUM = "aiformnum";
            public const string TREENAME = "treename";
            public const string OUTPUTFEATURENUM = "outputfeaturenum";
                
        }

        /// <summary>
        /// Evaluates typeof(aitree).Name on first use and caches it, giving "aitree", which matches
        /// the table name in initTableDef. Two early readers would both store the same text.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(aitree).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Only registers the action. Each MapColumn takes the field by reference, so reads and
        /// writes by the mapper reach the field directly and bypass setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((objectMapper => {
                objectMapper.MapColumn(ref _aitreenum, Columns.AITREENUM);
                objectMapper.MapColumn(ref _treetype, Columns.TREETYPE);
                objectMapper.MapColumn(ref _aiformnum, Columns.AIFORMNUM);
                objectMapper.MapColumn(ref _treename, Columns.TREENAME);
                objectMapper.MapColumn(ref _outputfeaturenum, Columns.OUTPUTFEATURENUM);

            }));

        }
        
        public override void SetMaxnumKey(string dataSourceName)
		{
            // Example: a fresh aitree holds 0 and receives a key from KeyGenerator for the given
            // data source. Once the key is nonzero, whether it was generated or set by the caller,
            // further calls leave it unchanged.
            if ( aitreenum == 0 ) {
                aitreenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AITreeNum);
            }
		}

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
    
        internal static TableDefinition initTableDef() {            
            // The index below takes columns[0] as its key, so aitreenum must stay first in this
            // array.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {                                        
                new ColumnDefinition("aitreenum", DataType.INTEGER ){ Property= "_aitreenum", IsPrimary=true, IsIdentity=false, MaxNumKey=581},
                new ColumnDefinition("treetype", DataType.INTEGER ){ Property= "_treetype", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("aiformnum", DataType.INTEGER ){ Property= "_aiformnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("treename", DataType.CHAR, 50){ Property= "_treename", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("outputfeaturenum", DataType.INTEGER ){ Property= "_outputfeaturenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            };                        
            
            // A unique index on aitreenum alone, in the AITBLS space shared with the table.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("aitree1",
                    new ColumnDefinition[] {columns[0]}, DbSpace.AITBLS) { IsUnique=true,},
            };

            return new TableDefinition("aitree", columns, indexes, DbSpace.AITBLS, typeof(aitree), "dranerel");
        }
        
        /// <summary>
        /// Fields keep their initializers, so the three integer fields and the key start at 0 and
        /// treename starts at the default string.
        /// </summary>
        public aitree() {
        }

    }
}
