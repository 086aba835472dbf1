using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using System;

namespace FenteLor
{
    /// <summary>
    /// Contains the mapping of the WFLOCKTABLE table columns to the corresponding object properties.
    /// </summary>
    [Serializable]
    public sealed class wflocktable : DataObject
    {
        /// <summary>
        /// This single column is the table's only field; there is no key or index.
        /// </summary>
        private long _slock;
        /// <summary>
        /// Kept out of serialization because the static definition is shared by every instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Provides the column names for the WFLOCKTABLE table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Holds the WFLOCKTABLE.SLOCK column.
            /// </summary>
            public static readonly IntegerColumn SLOCK = DatabaseColumn.Create<IntegerColumn>("slock", _tableDef);

            /// <summary>
            /// Holds all columns used by the table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SLOCK });
        }

        /// <summary>
        /// Provides the string names of the columns in the WFLOCKTABLE table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the WFLOCKTABLE.SLOCK column.
            /// </summary>
            public const string SLOCK = "slock";
        }

        /// <summary>
        /// Gets or sets the value of the WFLOCKTABLE table's slock column.
        /// </summary>
		public long slock
		{
			get 
			{
				return _slock;
			}
			set 
			{
                // A write is recorded only when slock differs from the current value.
                setFieldIfDifferent(ref _slock, value, ColumnNames.SLOCK);
            }
		}
		
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(wflocktable).Name;
				}
				return _tableName;
			}
		}

		private static string _tableName;	
		
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
		    builder.SetMapAction(objectMapper =>
		    {
				objectMapper.MapColumn(ref _slock, Columns.SLOCK);
            });
		}

        /// <summary>
        /// Empty because the lone column is neither primary nor a generated key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }		

        /// <summary>
        /// Defines properties, types and the index information in memory for table WFLOCKTABLE.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDef = new ColumnDefinition[1];
            colDef[0] = new ColumnDefinition("slock", DataType.NumberInt32);
            colDef[0].Property = "_slock";
            colDef[0].IsPrimary = false;
            colDef[0].IsIdentity = false;
            colDef[0].MaxNumKey = 0;
            // Here an empty array, rather than null, tells TableDefinition that the table has no
            // indexes.
            var indDef = new IndexDefinition[0];
            return new TableDefinition("wflocktable", colDef, indDef, DbSpace.WhiteSpace, typeof(wflocktable), "dranerel");
        }
    } // Schema.wflocktable
} // FenteLor
