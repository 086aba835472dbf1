/*
 * Maps rows of the eismsgitemxpath table. Each row has its own key, eismsgitemxpthnum, and carries
 * an eismsgitemtypenum on which no uniqueness is declared, so many rows can share one type number;
 * it also holds a name, the eisxpath text, an expressionblobnum and flags. The fields, column
 * handles, name constants, map action and static definition follow the same layout as
 * eismsgitemtype, and the column strings in each place must agree. SetMaxnumKey assigns
 * eismsgitemxpthnum from KeyGenerator only while it is zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor{
    [Serializable]
    public sealed class eismsgitemxpath : DataObject{
        protected internal override TableDefinition GetTableDefinition(){
            return _tableDef;
        }

        public static class Columns{
            public static readonly IntegerColumn EISMSGITEMXPTHNUM = DatabaseColumn.Create<IntegerColumn>("eismsgitemxpthnum", _tableDef);
            public static readonly IntegerColumn EISMSGITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("eismsgitemtypenum", _tableDef);
            public static readonly CharColumn XPATHNAME = DatabaseColumn.Create<CharColumn>("xpathname", _tableDef);
            /// <summary>
            /// This is the only VarcharColumn in the type, matching the Varchar definition of
            /// length 64000 in initTableDef. xpathname, by contrast, is a Char column of length
            /// 250.
            /// </summary>
            public static readonly VarcharColumn EISXPATH = DatabaseColumn.Create<VarcharColumn>("eisxpath", _tableDef);
            public static readonly IntegerColumn EXPRESSIONBLOBNUM = DatabaseColumn.Create<IntegerColumn>("expressionblobnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EISMSGITEMXPTHNUM, EISMSGITEMTYPENUM, XPATHNAME, EISXPATH, EXPRESSIONBLOBNUM, FLAGS });
        }

        public static class ColumnNames{
            public const string EISMSGITEMXPTHNUM = "eismsgitemxpthnum";
            public const string EISMSGITEMTYPENUM = "eismsgitemtypenum";
            public const string XPATHNAME = "xpathname";
            public const string EISXPATH = "eisxpath";
            public const string EXPRESSIONBLOBNUM = "expressionblobnum";
            public const string FLAGS = "flags";
        }
        
        private long _eismsgitemxpthnum;
        public long eismsgitemxpthnum {
            get{ return _eismsgitemxpthnum; }
            set{ setFieldIfDifferent(ref _eismsgitemxpthnum, value, "eismsgitemxpthnum"); }
        }
        
        private long _eismsgitemtypenum;
        public long eismsgitemtypenum {
            get{ return _eismsgitemtypenum; }
            set{ setFieldIfDifferent(ref _eismsgitemtypenum, value, "eismsgitemtypenum"); }
        }
        
        /// <summary>
        /// Both string fields start at the shared default string constant rather than null.
        /// </summary>
        private string _xpathname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string xpathname {
            get{ return _xpathname; }
            set{ setFieldIfDifferent(ref _xpathname, value, "xpathname"); }
        }
        
        private string _eisxpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string eisxpath {
            get{ return _eisxpath; }
            set{ setFieldIfDifferent(ref _eisxpath, value, "eisxpath"); }
        }
        
        private long _expressionblobnum;
        public long expressionblobnum {
            get{ return _expressionblobnum; }
            set{ setFieldIfDifferent(ref _expressionblobnum, value, "expressionblobnum"); }
        }
        
        private long _flags;
        public long flags {
            get{ return _flags; }
            set{ setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        
        public eismsgitemxpath() {}
        
        private static string _tableName;
        public static string TableName{
            get{
                if (_tableName == null){
                    _tableName = typeof(eismsgitemxpath).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds the six backing fields by reference, so values loaded through this action skip
        /// setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _eismsgitemxpthnum, Columns.EISMSGITEMXPTHNUM);
                objectMapper.MapColumn(ref _eismsgitemtypenum, Columns.EISMSGITEMTYPENUM);
                objectMapper.MapColumn(ref _xpathname, Columns.XPATHNAME);
                objectMapper.MapColumn(ref _eisxpath, Columns.EISXPATH);
                objectMapper.MapColumn(ref _expressionblobnum, Columns.EXPRESSIONBLOBNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        [NonSerialized] private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// A key of 0 is replaced by GenerateLegacyKey's value for dataSourceName and the
        /// EISMessageItemXPathNum legacy key. For example, an object from the default constructor
        /// holds 0 and receives a generated key, while one whose key was set to 8 before the call
        /// keeps 8.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if(eismsgitemxpthnum == 0)
            {
                eismsgitemxpthnum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.EISMessageItemXPathNum);
            }
            
            return;
        }

        /// <summary>
        /// Returns false in every case.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef(){
            ColumnDefinition[] columns = new ColumnDefinition[] { 
				new ColumnDefinition( "eismsgitemxpthnum", Meldanix.Data.DataType.Int) {
					// This is the only primary column and the only nonzero MaxNumKey in this
					// table. The Property string must keep naming _eismsgitemxpthnum exactly.
					Property = "_eismsgitemxpthnum", 
					IsPrimary = true, 
					IsIdentity = false, 
					MaxNumKey = 1247
				},
				new ColumnDefinition( "eismsgitemtypenum", Meldanix.Data.DataType.Int) {
					Property = "_eismsgitemtypenum", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "xpathname", Meldanix.Data.DataType.Char, 250) {
					Property = "_xpathname", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "eisxpath", Meldanix.Data.DataType.Varchar, 64000) {
					Property = "_eisxpath", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "expressionblobnum", Meldanix.Data.DataType.Int) {
					Property = "_expressionblobnum", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition( "flags", Meldanix.Data.DataType.Int) {
					Property = "_flags", 
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				}
			};
			// The unique index covers columns[0] alone, so eismsgitemxpthnum must stay first in
			// the array for the index to cover the key.
			IndexDefinition[] indexDefinitions = new IndexDefinition[] {
				new IndexDefinition( 
				"eismsgitemxpath1", 
				new ColumnDefinition[] { 
					columns[0]
				}, 
				Meldanix.Data.DbSpace.Default) {
					IsUnique = true
				},
			};
			// The tableName must equal the class name for the TableName property, which reads
			// typeof(eismsgitemxpath).Name, to agree with it.
			return new TableDefinition(
                    tableName : "eismsgitemxpath" , 
                    columns : columns, 
                    indexes : indexDefinitions, 
                    dbspace : Meldanix.Data.DbSpace.Default, 
                    dataObjectType : typeof(eismsgitemxpath),
                    schemaName : "dranerel");
        }
    }
}
