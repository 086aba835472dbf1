using System;
using Meldanix.ADCU.Common;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Types;

namespace FenteLor
{
	/// <summary>
	/// C# class for the ONBASE.AMMOTIONTYPE table
	/// </summary>
	[Serializable()]
	public sealed class ammotiontype : DataObject
	{
		#region Member Variables

		/// <summary>
		/// Zero means no key yet. SetMaxnumKey only generates a key while this is 0.
		/// </summary>
		private long _motiontypenum;
		private string _motiontypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private string _amdefaulttext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// This is stored as a plain integer. The table defines no uniqueness and no index on it.
		/// </summary>
		private long _seqnum;
		private static string _tableName;

		#endregion

		#region Member Functions

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long motiontypenum
		{
			get { return _motiontypenum; }
			set { setFieldIfDifferent<long>(ref _motiontypenum, value, "motiontypenum"); }
		}

		public string motiontypename
		{
			get { return _motiontypename; }
			set { setFieldIfDifferent<string>(ref _motiontypename, value, "motiontypename"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}

		public string amdefaulttext
		{
			get { return _amdefaulttext; }
			set { setFieldIfDifferent<string>(ref _amdefaulttext, value, "amdefaulttext"); }
		}

		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); }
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
                    _tableName = typeof(ammotiontype).Name;
                return _tableName;
            }
        }


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each MapColumn call binds a field by ref to its column object. Those column objects
            // must come from this class's Columns.
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
            {
                // map column names to object properties
                objectMapper.MapColumn(ref _motiontypenum, Columns.MOTIONTYPENUM);
                objectMapper.MapColumn(ref _motiontypename, Columns.MOTIONTYPENAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _amdefaulttext, Columns.AMDEFAULTTEXT);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }

        /// <summary>
        /// Generate a unique key if one doesn't already exist.
        /// </summary>
        /// <param name="dataSourceName">The datasource to use for calculating the key</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // if no value assigned to property then request a max number and assign it
            if (motiontypenum == 0)
            {
                // The key is only requested when the current key is 0, so an explicitly set key is
                // kept as is.
                motiontypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MotionTypeNum);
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
			// The array size must equal the number of columns defined below. With 5 slots, indexes
			// 0 to 4 must all be filled.
			ColumnDefinition[] colDef = new ColumnDefinition[5];
			
			// Create the _motiontypenum columndef
			colDef[0] = new ColumnDefinition( "motiontypenum", Meldanix.Data.DataType.INTEGER );
			colDef[0].Property = "_motiontypenum";
			colDef[0].IsPrimary = true;
			colDef[0].IsIdentity = false;
			// Only the primary key column gets a MaxNumKey; every other column uses 0.
			colDef[0].MaxNumKey = 718;

			// Create the _motiontypename columndef
			colDef[1] = new ColumnDefinition( "motiontypename", Meldanix.Data.DataType.CHAR, ((long)100));
			colDef[1].Property = "_motiontypename";
			colDef[1].IsPrimary = false;
			colDef[1].IsIdentity = false;
			colDef[1].MaxNumKey = 0;

			// Create the _flags columndef
			colDef[2] = new ColumnDefinition( "flags", Meldanix.Data.DataType.INTEGER );
			colDef[2].Property = "_flags";
			colDef[2].IsPrimary = false;
			colDef[2].IsIdentity = false;
			colDef[2].MaxNumKey = 0;

			// Create the _amdefaulttext columndef
			colDef[3] = new ColumnDefinition( "amdefaulttext", Meldanix.Data.DataType.VARCHARMAX, ((long)64000));
			colDef[3].Property = "_amdefaulttext";
			colDef[3].IsPrimary = false;
			colDef[3].IsIdentity = false;
			colDef[3].MaxNumKey = 0;

			// Create the _seqnum columndef
			colDef[4] = new ColumnDefinition( "seqnum", Meldanix.Data.DataType.INTEGER );
			colDef[4].Property = "_seqnum";
			colDef[4].IsPrimary = false;
			colDef[4].IsIdentity = false;
			colDef[4].MaxNumKey = 0;

			// There is one unique index, on the key column alone, so no two rows can share a key
			// value.
			IndexDefinition[] indexDefinitions = {
			new IndexDefinition("ammotiontype1", new ColumnDefinition[] {colDef[0]}, DbSpace.Data)
			{
			IsUnique = true,
			}
			};
			return new TableDefinition("ammotiontype", colDef, indexDefinitions, DbSpace.Data, typeof(ammotiontype), "dranerel");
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
			public static readonly Meldanix.Data.IntegerColumn MOTIONTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("motiontypenum", _tableDef);
			public static readonly Meldanix.Data.CharColumn MOTIONTYPENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("motiontypename", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.VarcharColumn AMDEFAULTTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("amdefaulttext", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            /// <summary>
            /// All lists every column in table order. It must be updated whenever a column is
            /// added.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { MOTIONTYPENUM, MOTIONTYPENAME, FLAGS, AMDEFAULTTEXT, SEQNUM });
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
			public const string MOTIONTYPENUM = "motiontypenum";
			public const string MOTIONTYPENAME = "motiontypename";
			public const string FLAGS = "flags";
			public const string AMDEFAULTTEXT = "amdefaulttext";
			public const string SEQNUM = "seqnum";
        }
		#endregion
	}
}
