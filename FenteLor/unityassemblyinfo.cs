using System;
using Meldanix.Data;
using Meldanix.Diagnostics;

namespace FenteLor
{
    /// <summary>
    /// Provides the database implementation of the unityassemblyinfo table.
    /// </summary>
    [Serializable]
    public sealed class unityassemblyinfo : DataObject
    {
        /// <summary>
        /// The static table definition for the unityassemblyinfo table.
        /// [NonSerialized] to preserve serialization/deserialization across client/server as well as test persisters
        /// </summary>
        [NonSerialized]private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the table definition for unityassemblyinfo.
        /// </summary>
        /// <returns>The table definition</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        private long _unityassemblynum;
        /// <summary>
        /// Property definition for the unityassemblynum column.
        /// </summary>
        public long unityassemblynum
        {
            get
            {
                return _unityassemblynum;
            }
    
            set
            {
                setFieldIfDifferent(ref _unityassemblynum, value, "unityassemblynum");
            }
        }
        
        private string _assemblyfullname = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Property definition for the assemblyfullname column.
        /// </summary>
        public string assemblyfullname
        {
            get
            {
                return _assemblyfullname;
            }
    
            set
            {
                setFieldIfDifferent(ref _assemblyfullname, value, "assemblyfullname");
            }
        }
        
        private string _assemblydispname = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Property definition for the assemblydispname column.
        /// </summary>
        public string assemblydispname
        {
            get
            {
                return _assemblydispname;
            }
    
            set
            {
                setFieldIfDifferent(ref _assemblydispname, value, "assemblydispname");
            }
        }
        
        private string _assemblyfilename = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Property definition for the assemblyfilename column.
        /// </summary>
        public string assemblyfilename
        {
            get
            {
                return _assemblyfilename;
            }
    
            set
            {
                setFieldIfDifferent(ref _assemblyfilename, value, "assemblyfilename");
            }
        }
        
        private string _assemblydesc = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Property definition for the assemblydesc column.
        /// </summary>
        public string assemblydesc
        {
            get
            {
                return _assemblydesc;
            }
    
            set
            {
                setFieldIfDifferent(ref _assemblydesc, value, "assemblydesc");
            }
        }
        
        private long _assemblytype;
        /// <summary>
        /// Property definition for the assemblytype column.
        /// </summary>
        public long assemblytype
        {
            get
            {
                return _assemblytype;
            }
    
            set
            {
                setFieldIfDifferent(ref _assemblytype, value, "assemblytype");
            }
        }
        
        private string _hashcode = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Property definition for the hashcode column.
        /// </summary>
        public string hashcode
        {
            get
            {
                return _hashcode;
            }
    
            set
            {
                setFieldIfDifferent(ref _hashcode, value, "hashcode");
            }
        }
        
        private DateTime _lastmodified = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Property definition for the lastmodified column.
        /// </summary>
        public DateTime lastmodified
        {
            get
            {
                return _lastmodified;
            }
    
            set
            {
                setFieldIfDifferent(ref _lastmodified, value, "lastmodified");
            }
        }
        
        private string _runtimeversion = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Property definition for the runtimeversion column.
        /// </summary>
        public string runtimeversion
        {
            get
            {
                return _runtimeversion;
            }
    
            set
            {
                setFieldIfDifferent(ref _runtimeversion, value, "runtimeversion");
            }
        }
        
        private long _assemblystatus;
        /// <summary>
        /// Property definition for the assemblystatus column.
        /// </summary>
        public long assemblystatus
        {
            get
            {
                return _assemblystatus;
            }
    
            set
            {
                setFieldIfDifferent(ref _assemblystatus, value, "assemblystatus");
            }
        }

        private static string _tableName;

        /// <summary>
        /// Gets the name of the corresponding table for this DataObject.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(unityassemblyinfo).Name;
                }
                
                return _tableName;
            }
        }

        /// <summary>
        /// Maps the columns in the data row into the unityassemblyinfo members. Persistence columns are set into the converted Property value 
        /// specified in the table definition.
        /// </summary>
        /// <param name="builder">The column builder</param>
        /// Table Description
        /// This is a table to store information about unity assemblies.
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _unityassemblynum, Columns.UNITYASSEMBLYNUM);
                objectMapper.MapColumn(ref _assemblyfullname, Columns.ASSEMBLYFULLNAME);
                objectMapper.MapColumn(ref _assemblydispname, Columns.ASSEMBLYDISPNAME);
                objectMapper.MapColumn(ref _assemblyfilename, Columns.ASSEMBLYFILENAME);
                objectMapper.MapColumn(ref _assemblydesc, Columns.ASSEMBLYDESC);
                objectMapper.MapColumn(ref _assemblytype, Columns.ASSEMBLYTYPE);
                objectMapper.MapColumn(ref _hashcode, Columns.HASHCODE);
                objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
                objectMapper.MapColumn(ref _runtimeversion, Columns.RUNTIMEVERSION);
                objectMapper.MapColumn(ref _assemblystatus, Columns.ASSEMBLYSTATUS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            if (unityassemblynum == 0)
            {
                unityassemblynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UnityAssemblyNum);
            }
            
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[10];

			columns[0] = new ColumnDefinition("unityassemblynum", DataType.INTEGER);
			columns[0].Property = "_unityassemblynum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 396;

			columns[1] = new ColumnDefinition("assemblyfullname", DataType.CHAR, 255);
			columns[1].Property = "_assemblyfullname";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			columns[2] = new ColumnDefinition("assemblydispname", DataType.CHAR, 255);
			columns[2].Property = "_assemblydispname";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;

			columns[3] = new ColumnDefinition("assemblyfilename", DataType.CHAR, 255);
			columns[3].Property = "_assemblyfilename";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;

			columns[4] = new ColumnDefinition("assemblydesc", DataType.CHAR, 255);
			columns[4].Property = "_assemblydesc";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;

			columns[5] = new ColumnDefinition("assemblytype", DataType.INTEGER);
			columns[5].Property = "_assemblytype";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;

			columns[6] = new ColumnDefinition("hashcode", DataType.CHAR, 100);
			columns[6].Property = "_hashcode";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;

			columns[7] = new ColumnDefinition("lastmodified", DataType.DATETIME);
			columns[7].Property = "_lastmodified";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;

			columns[8] = new ColumnDefinition("runtimeversion", DataType.CHAR, 15);
			columns[8].Property = "_runtimeversion";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;

			columns[9] = new ColumnDefinition("assemblystatus", DataType.INTEGER);
			columns[9].Property = "_assemblystatus";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[2];
			indexes[0] = new IndexDefinition("unityassemblyinfo1", new ColumnDefinition[] {columns[0],}, DbSpace.INDEXES);
			indexes[0].IsUnique = true;
			indexes[1] = new IndexDefinition("unityassemblyinfo2", new ColumnDefinition[] {columns[6],}, DbSpace.INDEXES);

			return new TableDefinition("unityassemblyinfo", columns, indexes, DbSpace.INDEXES, typeof(unityassemblyinfo), "dranerel");
        }
        
        /// <summary>
        /// Publically creatable constructor.
        /// </summary>
        public unityassemblyinfo()
        {
            
        }
    
        /// <summary>
        /// Column names for the unityassemblyinfo table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// unityassemblynum column in unityassemblyinfo. Other table columns may depend on this column.
            /// </summary>
            public static readonly IntegerColumn UNITYASSEMBLYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITYASSEMBLYNUM, _tableDef);
    
            /// <summary>
            /// assemblyfullname column in unityassemblyinfo. 
            /// </summary>
            public static readonly CharColumn ASSEMBLYFULLNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.ASSEMBLYFULLNAME, _tableDef);
    
            /// <summary>
            /// assemblydispname column in unityassemblyinfo. 
            /// </summary>
            public static readonly CharColumn ASSEMBLYDISPNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.ASSEMBLYDISPNAME, _tableDef);
    
            /// <summary>
            /// assemblyfilename column in unityassemblyinfo. 
            /// </summary>
            public static readonly CharColumn ASSEMBLYFILENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.ASSEMBLYFILENAME, _tableDef);
    
            /// <summary>
            /// assemblydesc column in unityassemblyinfo. 
            /// </summary>
            public static readonly CharColumn ASSEMBLYDESC = DatabaseColumn.Create<CharColumn>(ColumnNames.ASSEMBLYDESC, _tableDef);
    
            /// <summary>
            /// assemblytype column in unityassemblyinfo. 
            /// </summary>
            public static readonly IntegerColumn ASSEMBLYTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ASSEMBLYTYPE, _tableDef);
    
            /// <summary>
            /// hashcode column in unityassemblyinfo. 
            /// </summary>
            public static readonly CharColumn HASHCODE = DatabaseColumn.Create<CharColumn>(ColumnNames.HASHCODE, _tableDef);
    
            /// <summary>
            /// lastmodified column in unityassemblyinfo. 
            /// </summary>
            public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTMODIFIED, _tableDef);
    
            /// <summary>
            /// runtimeversion column in unityassemblyinfo. 
            /// </summary>
            public static readonly CharColumn RUNTIMEVERSION = DatabaseColumn.Create<CharColumn>(ColumnNames.RUNTIMEVERSION, _tableDef);
    
            /// <summary>
            /// assemblystatus column in unityassemblyinfo. 
            /// </summary>
            public static readonly IntegerColumn ASSEMBLYSTATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ASSEMBLYSTATUS, _tableDef);
    
            /// <summary>
            /// All column definitions for unityassemblyinfo.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            {
                UNITYASSEMBLYNUM,
                ASSEMBLYFULLNAME,
                ASSEMBLYDISPNAME,
                ASSEMBLYFILENAME,
                ASSEMBLYDESC,
                ASSEMBLYTYPE,
                HASHCODE,
                LASTMODIFIED,
                RUNTIMEVERSION,
                ASSEMBLYSTATUS,
            }
            );
        }

        /// <summary>
        /// This class provides a strongly-typed database ColumnNames constants class that provides a list of all of the table columns.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The database name for the unityassemblynum column. Other table columns may depend on this column.
            /// </summary>
            public const string UNITYASSEMBLYNUM = "unityassemblynum";
    
            /// <summary>
            /// The database name for the assemblyfullname column. 
            /// </summary>
            public const string ASSEMBLYFULLNAME = "assemblyfullname";
    
            /// <summary>
            /// The database name for the assemblydispname column. 
            /// </summary>
            public const string ASSEMBLYDISPNAME = "assemblydispname";
    
            /// <summary>
            /// The database name for the assemblyfilename column. 
            /// </summary>
            public const string ASSEMBLYFILENAME = "assemblyfilename";
    
            /// <summary>
            /// The database name for the assemblydesc column. 
            /// </summary>
            public const string ASSEMBLYDESC = "assemblydesc";
    
            /// <summary>
            /// The database name for the assemblytype column. 
            /// </summary>
            public const string ASSEMBLYTYPE = "assemblytype";
    
            /// <summary>
            /// The database name for the hashcode column. 
            /// </summary>
            public const string HASHCODE = "hashcode";
    
            /// <summary>
            /// The database name for the lastmodified column. 
            /// </summary>
            public const string LASTMODIFIED = "lastmodified";
    
            /// <summary>
            /// The database name for the runtimeversion column. 
            /// </summary>
            public const string RUNTIMEVERSION = "runtimeversion";
    
            /// <summary>
            /// The database name for the assemblystatus column. 
            /// </summary>
            public const string ASSEMBLYSTATUS = "assemblystatus";

        }
    }
}
