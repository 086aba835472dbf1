/*
 * Maps one row of the rcmsplitruleset table to an object with eight properties. Its primary key is
 * splitrulesetnum, the same column name that rcmsplitrule uses in its own index. As in the other
 * two classes, initTableDef builds the static schema once per process. Columns creates its column
 * objects against that schema, and InitializeColumns binds each backing field by ref in the
 * schema's order. SetMaxnumKey generates splitrulesetnum only while it is zero.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// rcmsplitruleset
    /// </summary>
    [Serializable]
    public sealed class rcmsplitruleset : DataObject
    {
        #region // DataObject implementation

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region // Object fields

        /// <summary>
        /// Primary key: it is column 0 in initTableDef, marked IsPrimary, and covered by the unique
        /// index rcmsplitruleset1. Zero means no key has been assigned yet.
        /// </summary>
        public long splitrulesetnum
        {
            get => _splitrulesetnum; 
            set {setFieldIfDifferent(ref _splitrulesetnum, value, nameof(splitrulesetnum)); }
        }

        /// <summary>
        /// The schema declares this as VarChar with length 50, and the setter does not check that
        /// length.
        /// </summary>
        public string splitrulesetname
        {
            get => _splitrulesetname; 
            set {setFieldIfDifferent(ref _splitrulesetname, value, nameof(splitrulesetname)); }
        }

        /// <summary>
        /// Stored as a plain long with no index of its own in initTableDef.
        /// </summary>
        public long rcmsplitnum
        {
            get => _rcmsplitnum; 
            set {setFieldIfDifferent(ref _rcmsplitnum, value, nameof(rcmsplitnum)); }
        }

        /// <summary>
        /// outputdirectory and outputfilemask are each VarChar with length 255. They are kept as
        /// plain strings, with no path or pattern check in this class.
        /// </summary>
        public string outputdirectory
        {
            get => _outputdirectory; 
            set {setFieldIfDifferent(ref _outputdirectory, value, nameof(outputdirectory)); }
        }

        public string outputfilemask
        {
            get => _outputfilemask; 
            set {setFieldIfDifferent(ref _outputfilemask, value, nameof(outputfilemask)); }
        }

        /// <summary>
        /// rulesetpriority, maxclaimcount and splitoncheck are kept as longs in Integer columns,
        /// and this class applies no range check to any of them.
        /// </summary>
        public long rulesetpriority
        {
            get => _rulesetpriority; 
            set {setFieldIfDifferent(ref _rulesetpriority, value, nameof(rulesetpriority)); }
        }

        public long maxclaimcount
        {
            get => _maxclaimcount; 
            set {setFieldIfDifferent(ref _maxclaimcount, value, nameof(maxclaimcount)); }
        }

        public long splitoncheck
        {
            get => _splitoncheck; 
            set {setFieldIfDifferent(ref _splitoncheck, value, nameof(splitoncheck)); }
        }

        #endregion

        #region // Private fields

        /// <summary>
        /// The three string fields start at FenteLor.Common.Default.ONBASE_DEFAULT_STRING. The long
        /// fields start at 0, which for _splitrulesetnum marks an unassigned key.
        /// </summary>
        private long _splitrulesetnum;
        private string _splitrulesetname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _rcmsplitnum;
        private string _outputdirectory = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _outputfilemask = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _rulesetpriority;
        private long _maxclaimcount;
        private long _splitoncheck;
        #endregion

        #region // Public static properties

        /// <summary>
        /// The name of the table this DataObject maps to.
        /// </summary>
        public static string TableName
        {
            // On first read, caches nameof(rcmsplitruleset), which is "rcmsplitruleset", the same
            // text given to TableDefinition in initTableDef. A race between threads stores the
            // same string either way.
            get
            {
                if (_tableName == null)
                {
                    _tableName = nameof(rcmsplitruleset);
                }
                return _tableName;
            }
        }
        private static string _tableName = null;

        #endregion

        #region // Schema description
        /// <summary>
        /// Database columns that this object maps to
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Created against _tableDef. Reading Columns first runs rcmsplitruleset's static
            /// initializer, so the schema already exists as long as initTableDef does not read
            /// Columns.
            /// </summary>
            public static readonly IntegerColumn SPLITRULESETNUM = DatabaseColumn.Create<IntegerColumn>("splitrulesetnum", _tableDef);
            
            public static readonly CharColumn SPLITRULESETNAME = DatabaseColumn.Create<CharColumn>("splitrulesetname", _tableDef);
            
            public static readonly IntegerColumn RCMSPLITNUM = DatabaseColumn.Create<IntegerColumn>("rcmsplitnum", _tableDef);
            
            public static readonly CharColumn OUTPUTDIRECTORY = DatabaseColumn.Create<CharColumn>("outputdirectory", _tableDef);
            
            public static readonly CharColumn OUTPUTFILEMASK = DatabaseColumn.Create<CharColumn>("outputfilemask", _tableDef);
            
            public static readonly IntegerColumn RULESETPRIORITY = DatabaseColumn.Create<IntegerColumn>("rulesetpriority", _tableDef);
            
            public static readonly IntegerColumn MAXCLAIMCOUNT = DatabaseColumn.Create<IntegerColumn>("maxclaimcount", _tableDef);
            
            public static readonly IntegerColumn SPLITONCHECK = DatabaseColumn.Create<IntegerColumn>("splitoncheck", _tableDef);

            /// <summary>
            /// Keeps the eight columns in the same order as the schema array and the map action; a
            /// new column has to be added here too.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn>
            {
                SPLITRULESETNUM,
                SPLITRULESETNAME,
                RCMSPLITNUM,
                OUTPUTDIRECTORY,
                OUTPUTFILEMASK,
                RULESETPRIORITY,
                MAXCLAIMCOUNT,
                SPLITONCHECK,
            });
        }

        /// <summary>
        /// Column names that this object maps to
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Compile-time copies of the column names. A rename has to change these, the Columns
            /// entries and the initTableDef literals together.
            /// </summary>
            public const string SPLITRULESETNUM = "splitrulesetnum";
            
            public const string SPLITRULESETNAME = "splitrulesetname";
            
            public const string RCMSPLITNUM = "rcmsplitnum";
            
            public const string OUTPUTDIRECTORY = "outputdirectory";
            
            public const string OUTPUTFILEMASK = "outputfilemask";
            
            public const string RULESETPRIORITY = "rulesetpriority";
            
            public const string MAXCLAIMCOUNT = "maxclaimcount";
            
            public const string SPLITONCHECK = "splitoncheck";
        }

        /// <summary>
        /// Static fields are never written by runtime serialization, so a deserialized instance
        /// takes its schema from this process's _tableDef.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Passes each of the eight backing fields by ref with its column, so mapping reads and
        /// writes this object's fields without going through setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _splitrulesetnum, rcmsplitruleset.Columns.SPLITRULESETNUM);
                objectMapper.MapColumn(ref _splitrulesetname, rcmsplitruleset.Columns.SPLITRULESETNAME);
                objectMapper.MapColumn(ref _rcmsplitnum, rcmsplitruleset.Columns.RCMSPLITNUM);
                objectMapper.MapColumn(ref _outputdirectory, rcmsplitruleset.Columns.OUTPUTDIRECTORY);
                objectMapper.MapColumn(ref _outputfilemask, rcmsplitruleset.Columns.OUTPUTFILEMASK);
                objectMapper.MapColumn(ref _rulesetpriority, rcmsplitruleset.Columns.RULESETPRIORITY);
                objectMapper.MapColumn(ref _maxclaimcount, rcmsplitruleset.Columns.MAXCLAIMCOUNT);
                objectMapper.MapColumn(ref _splitoncheck, rcmsplitruleset.Columns.SPLITONCHECK);
            });
        }

        /// <summary>
        /// Key generation 
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A nonzero key is left alone. Calling this twice therefore assigns a key only once.
            if(this.splitrulesetnum == 0)
            {
                // The key comes from KeyGenerator for the named data source under
                // LegacyKeys.RevenueCycleManagementSplitRulesetNum, and is assigned through the
                // property setter.
                this.splitrulesetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementSplitRulesetNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Builds eight column definitions and one index. The array length of 8 must equal the
        /// number of slots filled below, or type initialization fails or leaves null entries.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Schema Definition
            ColumnDefinition[] columns = new ColumnDefinition[8];
            columns[0] = new ColumnDefinition("splitrulesetnum", DataType.Integer);
            columns[0].Property = "_splitrulesetnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // This primary column is the only one in the table with a nonzero MaxNumKey; the other
            // seven use 0.
            columns[0].MaxNumKey = 1193;
            columns[1] = new ColumnDefinition("splitrulesetname", DataType.VarChar, 50);
            columns[1].Property = "_splitrulesetname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("rcmsplitnum", DataType.Integer);
            columns[2].Property = "_rcmsplitnum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("outputdirectory", DataType.VarChar, 255);
            columns[3].Property = "_outputdirectory";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("outputfilemask", DataType.VarChar, 255);
            columns[4].Property = "_outputfilemask";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("rulesetpriority", DataType.Integer);
            columns[5].Property = "_rulesetpriority";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("maxclaimcount", DataType.Integer);
            columns[6].Property = "_maxclaimcount";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("splitoncheck", DataType.Integer);
            columns[7].Property = "_splitoncheck";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;

            // A single index, on the key, marked unique. rcmsplitnum and the other columns have no
            // index here.
            IndexDefinition[] indexDefs = new IndexDefinition[1];
            indexDefs[0] = new IndexDefinition("rcmsplitruleset1",new ColumnDefinition[] {columns[0]},DbSpace.Index);
            indexDefs[0].IsUnique = true;
            // The table goes in DbSpace.Data and its index in DbSpace.Index, under the name
            // TableName returns.
            return new TableDefinition("rcmsplitruleset", columns, indexDefs, DbSpace.Data, typeof(rcmsplitruleset), "dranerel");
        }
        #endregion
    }
}
