using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using System;

namespace FenteLor
{
    /// <summary>
    /// Contains the mapping of the WFITEMGENRATORGRPXGEN table columns to the corresponding object properties.
    /// </summary>
    [Serializable]
    public sealed class wfitemgenratorgrpxgen : DataObject
    {
        /// <summary>
        /// This link row has no primary key column, so no field here identifies a single row on its
        /// own.
        /// </summary>
        private long _wfitemgengrpnum;
        private long _wfitemgennum;
        private long _flags;
        /// <summary>
        /// The shared definition is static and is never serialized with an instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Provides the column names for the WFITEMGENRATORGRPXGEN table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Holds the WFITEMGENRATORGRPXGEN.WFITEMGENGRPNUM column.
            /// </summary>
            public static readonly IntegerColumn WFITEMGENGRPNUM = DatabaseColumn.Create<IntegerColumn>("wfitemgengrpnum", _tableDef);
            /// <summary>
            /// Holds the WFITEMGENRATORGRPXGEN.WFITEMGENNUM column.
            /// </summary>
            public static readonly IntegerColumn WFITEMGENNUM = DatabaseColumn.Create<IntegerColumn>("wfitemgennum", _tableDef);
            /// <summary>
            /// Holds the WFITEMGENRATORGRPXGEN.FLAGS column.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Holds all columns used by the table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { WFITEMGENGRPNUM, WFITEMGENNUM, FLAGS });
        }

        /// <summary>
        /// Provides the string names of the columns in the WFITEMGENRATORGRPXGEN table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the WFITEMGENRATORGRPXGEN.WFITEMGENGRPNUM column.
            /// </summary>
            public const string WFITEMGENGRPNUM = "wfitemgengrpnum";
            /// <summary>
            /// The name of the WFITEMGENRATORGRPXGEN.WFITEMGENNUM column.
            /// </summary>
            public const string WFITEMGENNUM = "wfitemgennum";
            /// <summary>
            /// The name of the WFITEMGENRATORGRPXGEN.FLAGS column.
            /// </summary>
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Gets or sets the value of the WFITEMGENRATORGRPXGEN table's wfitemgengrpnum column.
        /// </summary>
		public long wfitemgengrpnum
		{
			get 
			{
				return _wfitemgengrpnum;
			}
			set 
			{
                // A change is tracked only when the group number actually differs from the stored
                // value.
                setFieldIfDifferent(ref _wfitemgengrpnum, value, ColumnNames.WFITEMGENGRPNUM);
            }
		}

        /// <summary>
        /// Gets or sets the value of the WFITEMGENRATORGRPXGEN table's wfitemgennum column.
        /// </summary>
		public long wfitemgennum
		{
			get 
			{
				return _wfitemgennum;
			}
			set 
			{
                setFieldIfDifferent(ref _wfitemgennum, value, ColumnNames.WFITEMGENNUM);
            }
		}

        /// <summary>
        /// Gets or sets the value of the WFITEMGENRATORGRPXGEN table's flags column.
        /// </summary>
		public long flags
		{
			get 
			{
				return _flags;
			}
			set 
			{
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
		}
		
		public static string TableName
		{
			get
			{
				// The name is cached on first use and taken from the class name, which matches the
				// table name in initTableDef.
				if (_tableName == null)
				{
					_tableName = typeof(wfitemgenratorgrpxgen).Name;
				}
				return _tableName;
			}
		}

		private static string _tableName;	
		
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
		    // The order here matches the column array in initTableDef; each ref binds a field
		    // directly to its column.
		    builder.SetMapAction(objectMapper =>
		    {
				objectMapper.MapColumn(ref _wfitemgengrpnum, Columns.WFITEMGENGRPNUM);
                objectMapper.MapColumn(ref _wfitemgennum, Columns.WFITEMGENNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
		}

        /// <summary>
        /// Left empty because no column has a MaxNumKey, so link rows get their values from the
        /// caller rather than a generator.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }		

        /// <summary>
        /// Defines properties, types and the index information in memory for table WFITEMGENRATORGRPXGEN.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDef = new ColumnDefinition[3];
            colDef[0] = new ColumnDefinition("wfitemgengrpnum", DataType.NumberInt32);
            colDef[0].Property = "_wfitemgengrpnum";
            // With IsPrimary false on every column, this table declares no key of its own.
            colDef[0].IsPrimary = false;
            colDef[0].IsIdentity = false;
            colDef[0].MaxNumKey = 0;
            colDef[1] = new ColumnDefinition("wfitemgennum", DataType.NumberInt32);
            colDef[1].Property = "_wfitemgennum";
            colDef[1].IsPrimary = false;
            colDef[1].IsIdentity = false;
            colDef[1].MaxNumKey = 0;
            colDef[2] = new ColumnDefinition("flags", DataType.NumberInt32);
            colDef[2].Property = "_flags";
            colDef[2].IsPrimary = false;
            colDef[2].IsIdentity = false;
            colDef[2].MaxNumKey = 0;
            var indDef = new IndexDefinition[1];
            // This non-unique index covers only the group number, which makes lookups by group
            // cheap and still permits repeated pairs.
            indDef[0] = new IndexDefinition("wfitemgenratorgrpxgen1", new ColumnDefinition[] { colDef[0] }, DbSpace.WhiteSpace);
            return new TableDefinition("wfitemgenratorgrpxgen", colDef, indDef, DbSpace.WhiteSpace, typeof(wfitemgenratorgrpxgen), "dranerel");
        }
    } // Schema.wfitemgenratorgrpxgen
} // FenteLor
