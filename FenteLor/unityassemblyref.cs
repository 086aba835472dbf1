using System;
using Meldanix.Data;
using Meldanix.Diagnostics;

namespace FenteLor
{
    /// <summary>
    /// Provides the database implementation of the unityassemblyref table.
    /// </summary>
    [Serializable]
    public sealed class unityassemblyref : DataObject
    {
        /// <summary>
        /// The static table definition for the unityassemblyref table.
        /// [NonSerialized] to preserve serialization/deserialization across client/server as well as test persisters
        /// </summary>
        [NonSerialized]private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the table definition for unityassemblyref.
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
        
        private long _asmreferencenum;
        /// <summary>
        /// Property definition for the asmreferencenum column.
        /// </summary>
        public long asmreferencenum
        {
            get
            {
                return _asmreferencenum;
            }
    
            set
            {
                setFieldIfDifferent(ref _asmreferencenum, value, "asmreferencenum");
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
                    _tableName = typeof(unityassemblyref).Name;
                }
                
                return _tableName;
            }
        }

        /// <summary>
        /// Maps the columns in the data row into the unityassemblyref members. Persistence columns are set into the converted Property value 
        /// specified in the table definition.
        /// </summary>
        /// <param name="builder">The column builder</param>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _unityassemblynum, Columns.UNITYASSEMBLYNUM);
                objectMapper.MapColumn(ref _asmreferencenum, Columns.ASMREFERENCENUM);
            });
        }

        /// <summary>
        /// No key is drawn here: both columns hold numbers taken from existing modules, so the
        /// caller sets them before saving.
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
            var columns = new ColumnDefinition[2];

			// Neither column is marked primary, so the table has no primary key and the same pair
			// of numbers can be stored more than once.
			columns[0] = new ColumnDefinition("unityassemblynum", DataType.INTEGER);
			columns[0].Property = "_unityassemblynum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;

			columns[1] = new ColumnDefinition("asmreferencenum", DataType.INTEGER);
			columns[1].Property = "_asmreferencenum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[1];
			// The index covers only unityassemblynum and is not unique, so looking up every
			// reference of one module is indexed, while searches by asmreferencenum are not.
			indexes[0] = new IndexDefinition("unityassemblyref1", new ColumnDefinition[] {columns[0],}, DbSpace.INDEXES);

			// Like the chunk table, this table is placed in the INDEXES space.
			return new TableDefinition("unityassemblyref", columns, indexes, DbSpace.INDEXES, typeof(unityassemblyref), "dranerel");
        }
        
        /// <summary>
        /// Publically creatable constructor.
        /// </summary>
        public unityassemblyref()
        {
            
        }
    
        /// <summary>
        /// Column names for the unityassemblyref table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// unityassemblynum column in unityassemblyref. 
            /// </summary>
            public static readonly IntegerColumn UNITYASSEMBLYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITYASSEMBLYNUM, _tableDef);
    
            /// <summary>
            /// asmreferencenum column in unityassemblyref. 
            /// </summary>
            public static readonly IntegerColumn ASMREFERENCENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ASMREFERENCENUM, _tableDef);
    
            /// <summary>
            /// All column definitions for unityassemblyref.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            {
                UNITYASSEMBLYNUM,
                ASMREFERENCENUM,
            }
            );
        }

        /// <summary>
        /// This class provides a strongly-typed database ColumnNames constants class that provides a list of all of the table columns.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The database name for the unityassemblynum column. 
            /// </summary>
            public const string UNITYASSEMBLYNUM = "unityassemblynum";
    
            /// <summary>
            /// The database name for the asmreferencenum column. 
            /// </summary>
            public const string ASMREFERENCENUM = "asmreferencenum";

        }
    }
}
