using System;
using Meldanix.ADCU.Common;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Types;

namespace FenteLor
{
	/// <summary>
	/// C# class for the ONBASE.AMMOTIONRSLTTYPE table
	/// </summary>
	[Serializable()]
	public sealed class ammotionrslttype : DataObject
	{
		#region Member Variables

		/// <summary>
		/// Zero means no key yet. SetMaxnumKey only generates a key while this is 0, so a record
		/// can never keep 0 as its key.
		/// </summary>
		private long _ammtnrslttypenum;
		private string _ammtnrsltdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _ammotionstatus;
		/// <summary>
		/// Cached by TableName on first read. Until then it stays null.
		/// </summary>
		private static string _tableName;

		#endregion

		#region Member Functions

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long ammtnrslttypenum
		{
			get { return _ammtnrslttypenum; }
			set { setFieldIfDifferent<long>(ref _ammtnrslttypenum, value, "ammtnrslttypenum"); }
		}

		public string ammtnrsltdescription
		{
			get { return _ammtnrsltdescription; }
			set { setFieldIfDifferent<string>(ref _ammtnrsltdescription, value, "ammtnrsltdescription"); }
		}

		public long ammotionstatus
		{
			get { return _ammotionstatus; }
			set { setFieldIfDifferent<long>(ref _ammotionstatus, value, "ammotionstatus"); }
		}

        /// <summary>
        /// Gets the table name for this DataObject type.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The lazy check means no value is stored until first use. Every later read
                // returns the same cached string.
                if (_tableName == null)
                    _tableName = typeof(ammotionrslttype).Name;
                return _tableName;
            }
        }


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn call binds a field by ref to its column object. Those column objects
            // must come from this class's Columns so that they carry this table's definition.
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
            {
                // map column names to object properties
                objectMapper.MapColumn(ref _ammtnrslttypenum, Columns.AMMTNRSLTTYPENUM);
                objectMapper.MapColumn(ref _ammtnrsltdescription, Columns.AMMTNRSLTDESCRIPTION);
                objectMapper.MapColumn(ref _ammotionstatus, Columns.AMMOTIONSTATUS);
            });
        }

        /// <summary>
        /// Generate a unique key if one doesn't already exist.
        /// </summary>
        /// <param name="dataSourceName">The datasource to use for calculating the key</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // if no value assigned to property then request a max number and assign it
            if (ammtnrslttypenum == 0)
            {
                // The key is only requested when the current key is 0, so an explicitly set key is
                // kept as is.
                ammtnrslttypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMMtnRsltTypeNum);
            }
        }

        /// <summary>
        /// The property that is used to determine whether to call SetMaxNumKey when the object is inserted.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Returns false, so standard insert key handling applies here rather than a custom
            // scheme.
            get { return false; }
        }
		#endregion

		#region Static "Self" Member Functions used to create the TableDefinition object on demand

		/// <summary>
		/// Static "Self" function used to create the TableDefinition on demand (called by constructor)
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The array size must equal the number of columns defined below. A slot left unfilled
			// stays null inside the table definition.
			ColumnDefinition[] colDef = new ColumnDefinition[3];
			
			// Create the _ammtnrslttypenum columndef
			colDef[0] = new ColumnDefinition( "ammtnrslttypenum", Meldanix.Data.DataType.INTEGER );
			// Property holds the backing field name, not the public property name. It must match
			// the private field declared above.
			colDef[0].Property = "_ammtnrslttypenum";
			colDef[0].IsPrimary = true;
			colDef[0].IsIdentity = false;
			// Only the primary key column gets a MaxNumKey; every other column uses 0.
			colDef[0].MaxNumKey = 830;

			// Create the _ammtnrsltdescription columndef
			colDef[1] = new ColumnDefinition( "ammtnrsltdescription", Meldanix.Data.DataType.CHAR, ((long)50));
			colDef[1].Property = "_ammtnrsltdescription";
			colDef[1].IsPrimary = false;
			colDef[1].IsIdentity = false;
			colDef[1].MaxNumKey = 0;

			// Create the _ammotionstatus columndef
			colDef[2] = new ColumnDefinition( "ammotionstatus", Meldanix.Data.DataType.INTEGER );
			colDef[2].Property = "_ammotionstatus";
			colDef[2].IsPrimary = false;
			colDef[2].IsIdentity = false;
			colDef[2].MaxNumKey = 0;

			// There is one unique index, on the key column alone, so no two rows can share a key
			// value.
			IndexDefinition[] indexDefinitions = {
			new IndexDefinition("ammotionrslttype1", new ColumnDefinition[] {colDef[0]}, DbSpace.Data)
			{
			IsUnique = true,
			}
			};
			return new TableDefinition("ammotionrslttype", colDef, indexDefinitions, DbSpace.Data, typeof(ammotionrslttype), "dranerel");
		}

        // Define static TableDefinition object
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Provides references to Column objects
		/// </summary>
		public static class Columns
		{
			//Create the public static read-only references to the Column objects
			public static readonly Meldanix.Data.IntegerColumn AMMTNRSLTTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ammtnrslttypenum", _tableDef);
			public static readonly Meldanix.Data.CharColumn AMMTNRSLTDESCRIPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ammtnrsltdescription", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn AMMOTIONSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ammotionstatus", _tableDef);
            /// <summary>
            /// All lists every column in table order. It must be updated whenever a column is
            /// added.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AMMTNRSLTTYPENUM, AMMTNRSLTDESCRIPTION, AMMOTIONSTATUS });
        }

        /// <summary>
        /// Provides string names of columns
        /// </summary>
        public static class ColumnNames
        {
			/// <summary>
			/// These names must match the strings passed to ColumnDefinition and
			/// DatabaseColumn.Create, otherwise lookups by name miss.
			/// </summary>
			public const string AMMTNRSLTTYPENUM = "ammtnrslttypenum";
			public const string AMMTNRSLTDESCRIPTION = "ammtnrsltdescription";
			public const string AMMOTIONSTATUS = "ammotionstatus";
        }
		#endregion
	}
}
