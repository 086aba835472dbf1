using System;
using Meldanix.Data;
using Meldanix.Diagnostics;

namespace FenteLor
{
    /// <summary>
    /// Provides the database implementation of the unityassemblydata table.
    /// </summary>
    [Serializable]
    public sealed class unityassemblydata : DataObject
    {
        /// <summary>
        /// The static table definition for the unityassemblydata table.
        /// [NonSerialized] to preserve serialization/deserialization across client/server as well as test persisters
        /// </summary>
        [NonSerialized]private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the table definition for unityassemblydata.
        /// </summary>
        /// <returns>The table definition</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The definition is shared by every instance through the static initializer.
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
        
        private long _seqnum;
        /// <summary>
        /// Property definition for the seqnum column.
        /// </summary>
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
        
        private long _datatype;
        /// <summary>
        /// Property definition for the datatype column.
        /// </summary>
        public long datatype
        {
            get
            {
                return _datatype;
            }
    
            set
            {
                setFieldIfDifferent(ref _datatype, value, "datatype");
            }
        }
        
        private long _datalength;
        /// <summary>
        /// Property definition for the datalength column.
        /// </summary>
        public long datalength
        {
            get
            {
                return _datalength;
            }
    
            set
            {
                setFieldIfDifferent(ref _datalength, value, "datalength");
            }
        }
        
        private string _assemblydata = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Property definition for the assemblydata column.
        /// </summary>
        public string assemblydata
        {
            get
            {
                return _assemblydata;
            }
    
            set
            {
                setFieldIfDifferent(ref _assemblydata, value, "assemblydata");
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
                    _tableName = typeof(unityassemblydata).Name;
                }
                
                return _tableName;
            }
        }

        /// <summary>
        /// Maps the columns in the data row into the unityassemblydata members. Persistence columns are set into the converted Property value 
        /// specified in the table definition.
        /// </summary>
        /// <param name="builder">The column builder</param>
        /// Table Description
        /// This is a table to store the chunks of data that make up the assembly. Since the assembly can be arbitrarely long, the assembly is broken in chunks
        /// and stored as rows in this table, so that when it is downloaded it is written to a byte array in its proper order.
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _unityassemblynum, Columns.UNITYASSEMBLYNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _datatype, Columns.DATATYPE);
                objectMapper.MapColumn(ref _datalength, Columns.DATALENGTH);
                objectMapper.MapColumn(ref _assemblydata, Columns.ASSEMBLYDATA);
            });
        }

        /// <summary>
        /// No key is drawn here: a chunk row takes its unityassemblynum from the module it belongs
        /// to, and seqnum and datatype are set by the caller, so all three must be filled before
        /// saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[5];

			// unityassemblynum, seqnum and datatype together form the primary key, so one module
			// can hold many chunks, each identified by its sequence number and data type.
			columns[0] = new ColumnDefinition("unityassemblynum", DataType.INTEGER);
			columns[0].Property = "_unityassemblynum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// MaxNumKey is zero on every column, so nothing in this table is numbered by the key
			// generator.
			columns[0].MaxNumKey = 0;

			columns[1] = new ColumnDefinition("seqnum", DataType.INTEGER);
			columns[1].Property = "_seqnum";
			columns[1].IsPrimary = true;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			columns[2] = new ColumnDefinition("datatype", DataType.INTEGER);
			columns[2].Property = "_datatype";
			columns[2].IsPrimary = true;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;

			// datalength is stored beside each chunk and is not part of the key.
			columns[3] = new ColumnDefinition("datalength", DataType.INTEGER);
			columns[3].Property = "_datalength";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;

			// Each chunk holds at most 64000 characters of text; a module larger than that is
			// split over several rows with rising seqnum. For example, 150000 characters need
			// three rows: 64000, 64000 and 22000.
			columns[4] = new ColumnDefinition("assemblydata", DataType.VARCHAR, 64000);
			columns[4].Property = "_assemblydata";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[1];
			// The index lists unityassemblynum, then datatype, then seqnum, so the chunks of one
			// module and data type sit together in sequence order, which is the order in which
			// they are put back together.
			indexes[0] = new IndexDefinition("unityassemblydata1", new ColumnDefinition[] {columns[0], columns[2], columns[1],}, DbSpace.INDEXES);

			// This table and its index are placed in the INDEXES space.
			return new TableDefinition("unityassemblydata", columns, indexes, DbSpace.INDEXES, typeof(unityassemblydata), "dranerel");
        }
        
        /// <summary>
        /// Publically creatable constructor.
        /// </summary>
        public unityassemblydata()
        {
            
        }
    
        /// <summary>
        /// Column names for the unityassemblydata table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// unityassemblynum column in unityassemblydata. Other table columns may depend on this column.
            /// </summary>
            public static readonly IntegerColumn UNITYASSEMBLYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITYASSEMBLYNUM, _tableDef);
    
            /// <summary>
            /// seqnum column in unityassemblydata. 
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
    
            /// <summary>
            /// datatype column in unityassemblydata. 
            /// </summary>
            public static readonly IntegerColumn DATATYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DATATYPE, _tableDef);
    
            /// <summary>
            /// datalength column in unityassemblydata. 
            /// </summary>
            public static readonly IntegerColumn DATALENGTH = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DATALENGTH, _tableDef);
    
            /// <summary>
            /// assemblydata column in unityassemblydata. 
            /// </summary>
            public static readonly VarcharColumn ASSEMBLYDATA = DatabaseColumn.Create<VarcharColumn>(ColumnNames.ASSEMBLYDATA, _tableDef);
    
            /// <summary>
            /// All column definitions for unityassemblydata.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            {
                UNITYASSEMBLYNUM,
                SEQNUM,
                DATATYPE,
                DATALENGTH,
                ASSEMBLYDATA,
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
            /// The database name for the seqnum column. 
            /// </summary>
            public const string SEQNUM = "seqnum";
    
            /// <summary>
            /// The database name for the datatype column. 
            /// </summary>
            public const string DATATYPE = "datatype";
    
            /// <summary>
            /// The database name for the datalength column. 
            /// </summary>
            public const string DATALENGTH = "datalength";
    
            /// <summary>
            /// The database name for the assemblydata column. This is a text value that specifies a chunk of the assembly. The values will be written in the right order to an array of bytes and 
            /// then they will form the complete assembly.
            /// </summary>
            public const string ASSEMBLYDATA = "assemblydata";

        }
    }
}
