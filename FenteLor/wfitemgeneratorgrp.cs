using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using System;

namespace FenteLor
{
    /// <summary>
    /// Contains the mapping of the WFITEMGENERATORGRP table columns to the corresponding object properties.
    /// </summary>
    [Serializable]
    public sealed class wfitemgeneratorgrp : DataObject
    {
        /// <summary>
        /// Zero means no key has been assigned yet; SetMaxnumKey only draws a legacy key while this
        /// field is still zero.
        /// </summary>
        private long _wfitemgengrpnum;
        /// <summary>
        /// Starts at the shared default string rather than null, so a new row maps a non-null value
        /// into the 255-character name column.
        /// </summary>
        private string _generatorgrpname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _batchnum;
        private long _flags;
        /// <summary>
        /// The table definition is shared by every instance and rebuilt when the type loads, so it
        /// is kept out of serialized state.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Provides the column names for the WFITEMGENERATORGRP table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Holds the WFITEMGENERATORGRP.WFITEMGENGRPNUM column.
            /// </summary>
            public static readonly IntegerColumn WFITEMGENGRPNUM = DatabaseColumn.Create<IntegerColumn>("wfitemgengrpnum", _tableDef);
            /// <summary>
            /// Holds the WFITEMGENERATORGRP.GENERATORGRPNAME column.
            /// </summary>
            public static readonly CharColumn GENERATORGRPNAME = DatabaseColumn.Create<CharColumn>("generatorgrpname", _tableDef);
            /// <summary>
            /// Holds the WFITEMGENERATORGRP.BATCHNUM column.
            /// </summary>
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
            /// <summary>
            /// Holds the WFITEMGENERATORGRP.FLAGS column.
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Holds all columns used by the table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { WFITEMGENGRPNUM, GENERATORGRPNAME, BATCHNUM, FLAGS });
        }

        /// <summary>
        /// Provides the string names of the columns in the WFITEMGENERATORGRP table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the WFITEMGENERATORGRP.WFITEMGENGRPNUM column.
            /// </summary>
            public const string WFITEMGENGRPNUM = "wfitemgengrpnum";
            /// <summary>
            /// The name of the WFITEMGENERATORGRP.GENERATORGRPNAME column.
            /// </summary>
            public const string GENERATORGRPNAME = "generatorgrpname";
            /// <summary>
            /// The name of the WFITEMGENERATORGRP.BATCHNUM column.
            /// </summary>
            public const string BATCHNUM = "batchnum";
            /// <summary>
            /// The name of the WFITEMGENERATORGRP.FLAGS column.
            /// </summary>
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Gets or sets the value of the WFITEMGENERATORGRP table's wfitemgengrpnum column.
        /// </summary>
		public long wfitemgengrpnum
		{
			get 
			{
				return _wfitemgengrpnum;
			}
			set 
			{
                // setFieldIfDifferent records a change only when the value differs, so assigning
                // the current value leaves the row unchanged for updates.
                setFieldIfDifferent(ref _wfitemgengrpnum, value, ColumnNames.WFITEMGENGRPNUM);
            }
		}

        /// <summary>
        /// Gets or sets the value of the WFITEMGENERATORGRP table's generatorgrpname column.
        /// </summary>
		public string generatorgrpname
		{
			get 
			{
				return _generatorgrpname;
			}
			set 
			{
                setFieldIfDifferent(ref _generatorgrpname, value, ColumnNames.GENERATORGRPNAME);
            }
		}

        /// <summary>
        /// Gets or sets the value of the WFITEMGENERATORGRP table's batchnum column.
        /// </summary>
		public long batchnum
		{
			get 
			{
				return _batchnum;
			}
			set 
			{
                setFieldIfDifferent(ref _batchnum, value, ColumnNames.BATCHNUM);
            }
		}

        /// <summary>
        /// Gets or sets the value of the WFITEMGENERATORGRP table's flags column.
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
				// The name is built lazily from the type name, which has to match the table name
				// passed to TableDefinition for lookups to agree.
				if (_tableName == null)
				{
					_tableName = typeof(wfitemgeneratorgrp).Name;
				}
				return _tableName;
			}
		}

		private static string _tableName;	
		
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
		    // Each MapColumn pairs a backing field with its column by reference, so renaming a
		    // field means updating this list and the Property string in initTableDef.
		    builder.SetMapAction(objectMapper =>
		    {
				objectMapper.MapColumn(ref _wfitemgengrpnum, Columns.WFITEMGENGRPNUM);
                objectMapper.MapColumn(ref _generatorgrpname, Columns.GENERATORGRPNAME);
                objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
		}

        /// <summary>
        /// Generates a legacy key and assigns it to the object's key value when none is set.
        /// </summary>
        /// <param name="dataSourceName">The data source in which to sent the query.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // An existing key, whether loaded from the database or set by a caller, is never
            // overwritten; only a zero key triggers generation.
            if (wfitemgengrpnum == 0)
            {
			    // The setter records the new key as a change, so the following save writes it
			    // along with the other fields.
			    wfitemgengrpnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WFItemGenGrpNum);
            }
        }

        /// <summary>
        /// Returning false keeps this table on the standard path that calls SetMaxnumKey before an
        /// insert.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }		

        /// <summary>
        /// Defines properties, types and the index information in memory for table WFITEMGENERATORGRP.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDef = new ColumnDefinition[4];
            colDef[0] = new ColumnDefinition("wfitemgengrpnum", DataType.NumberInt32);
            colDef[0].Property = "_wfitemgengrpnum";
            colDef[0].IsPrimary = true;
            colDef[0].IsIdentity = false;
            // A non-zero MaxNumKey marks the column that receives generated legacy keys; every
            // other column here uses zero.
            colDef[0].MaxNumKey = 789;
            colDef[1] = new ColumnDefinition("generatorgrpname", DataType.CharString, 255);
            colDef[1].Property = "_generatorgrpname";
            colDef[1].IsPrimary = false;
            colDef[1].IsIdentity = false;
            colDef[1].MaxNumKey = 0;
            colDef[2] = new ColumnDefinition("batchnum", DataType.NumberInt32);
            colDef[2].Property = "_batchnum";
            colDef[2].IsPrimary = false;
            colDef[2].IsIdentity = false;
            colDef[2].MaxNumKey = 0;
            colDef[3] = new ColumnDefinition("flags", DataType.NumberInt32);
            colDef[3].Property = "_flags";
            colDef[3].IsPrimary = false;
            colDef[3].IsIdentity = false;
            colDef[3].MaxNumKey = 0;
            var indDef = new IndexDefinition[2];
            // This index is unique on the primary key, so two groups with the same number cannot
            // both be stored.
            indDef[0] = new IndexDefinition("wfitemgeneratorgrp1", new ColumnDefinition[] { colDef[0] }, DbSpace.WhiteSpace);
            indDef[0].IsUnique = true;
            // The index on the group name is not marked unique, so duplicate names are allowed.
            indDef[1] = new IndexDefinition("wfitemgeneratorgrp2", new ColumnDefinition[] { colDef[1] }, DbSpace.WhiteSpace);
            return new TableDefinition("wfitemgeneratorgrp", colDef, indDef, DbSpace.WhiteSpace, typeof(wfitemgeneratorgrp), "dranerel");
        }
    } // Schema.wfitemgeneratorgrp
} // FenteLor
