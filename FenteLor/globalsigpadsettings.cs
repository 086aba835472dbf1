/*
 * Holds the two integer settings of globalsigpadsettings, siglineweight and flags, as one
 * DataObject row. The static definition declares no primary key and no indexes, so rows have no
 * generated identity and SetMaxnumKey has nothing to fill. The Columns objects are bound to the
 * static definition, and InitializeColumns binds both fields by ref for the mapper.
 */
using System;
using System.Data.Common;
using Microsoft.Extensions.Logging;

using Meldanix.Data;

namespace FenteLor
{
	[System.Serializable]
	public sealed class globalsigpadsettings : DataObject
	{
		// Storage variables

		private long _siglineweight;
		private long _flags;

        // TableDefinition
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Table name
        private static string _tableName;

		public globalsigpadsettings()
		{
		}

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
            public readonly static IntegerColumn SIGLINEWEIGHT = DatabaseColumn.Create<IntegerColumn>("siglineweight", _tableDef);
            public readonly static IntegerColumn FLAGS         = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public readonly static AllColumns    All           = DatabaseColumn.Create(new DatabaseColumn[] { SIGLINEWEIGHT, FLAGS, });
        }

        public static class ColumnNames
        {
            public const string SIGLINEWEIGHT = "siglineweight";
            public const string FLAGS = "flags";
        }

		public long siglineweight
		{
			get { return _siglineweight; }
			set { setFieldIfDifferent(ref _siglineweight, value, "siglineweight"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

        public static string TableName
        {
            get
            {
                // Caches the type name, which equals the literal passed to TableDefinition only
                // while the class keeps its name.
                if (_tableName != null) return _tableName;
                _tableName = typeof(globalsigpadsettings).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref _siglineweight, Columns.SIGLINEWEIGHT);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }


        /// <summary>
        /// Empty because no column is primary or has a MaxNumKey, so there is no key to generate.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static TableDefinition initTableDef()
        {
            // Setup the columns objects
            ColumnDefinition[] columns = new ColumnDefinition[2];
            // Both columns are plain integers. Nothing in this code limits their range or gives
            // individual values or bits a meaning.
            columns[0] = new ColumnDefinition("siglineweight", DataType.Integer);
            	columns[0].Property = "_siglineweight";
            	columns[0].IsPrimary = false;
            	columns[0].IsIdentity = false;
            	columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("flags", DataType.Integer);
            	columns[1].Property = "_flags";
            	columns[1].IsPrimary = false;
            	columns[1].IsIdentity = false;
            	columns[1].MaxNumKey = 0;

            // Setup the index objects
            IndexDefinition[] indexes = new IndexDefinition[0];

            // Create the table definition
            return new TableDefinition("globalsigpadsettings", columns, indexes, DbSpace.TABLE, typeof(globalsigpadsettings), "dranerel");
        }

	}
}
