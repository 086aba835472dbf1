using System;
using Meldanix.ADCU.Common;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Types;

namespace FenteLor
{
	/// <summary>
	/// C# class for the ONBASE.AMMOTIONVOTE table
	/// </summary>
	[Serializable()]
	public sealed class ammotionvote : DataObject
	{
		#region Member Variables

		/// <summary>
		/// This table has no primary key column. Rows are identified only by their values, and no
		/// key is ever generated for them.
		/// </summary>
		private long _ammotionnum;
		private long _amaieventordernum;
		/// <summary>
		/// Starts at the shared default DateTime, so an unset time reads as that default.
		/// </summary>
		private System.DateTime _ameventtime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private static string _tableName;

		#endregion

		#region Member Functions

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long ammotionnum
		{
			get { return _ammotionnum; }
			set { setFieldIfDifferent<long>(ref _ammotionnum, value, "ammotionnum"); }
		}

		public long amaieventordernum
		{
			get { return _amaieventordernum; }
			set { setFieldIfDifferent<long>(ref _amaieventordernum, value, "amaieventordernum"); }
		}

		public System.DateTime ameventtime
		{
			get { return _ameventtime; }
			set { setFieldIfDifferent<System.DateTime>(ref _ameventtime, value, "ameventtime"); }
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
                    _tableName = typeof(ammotionvote).Name;
                return _tableName;
            }
        }


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // All three fields are bound here. There is no key field, so every mapped column is
            // plain data.
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
            {
                // map column names to object properties
                objectMapper.MapColumn(ref _ammotionnum, Columns.AMMOTIONNUM);
                objectMapper.MapColumn(ref _amaieventordernum, Columns.AMAIEVENTORDERNUM);
                objectMapper.MapColumn(ref _ameventtime, Columns.AMEVENTTIME);
            });
        }

        /// <summary>
        /// Generate a unique key if one doesn't already exist.
        /// </summary>
        /// <param name="dataSourceName">The datasource to use for calculating the key</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // VBMAXNUMNONE
        }

        /// <summary>
        /// The property that is used to determine whether to call SetMaxNumKey when the object is inserted.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Returns false. SetMaxnumKey does nothing here anyway, so inserts keep whatever
            // values were set.
            get { return false; }
        }
		#endregion

		#region Static "Self" Member Functions used to create the TableDefinition object on demand

		/// <summary>
		/// Static "Self" function used to create the TableDefinition on demand (called by constructor)
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The array size must equal the number of columns defined below. With 3 slots, indexes
			// 0 to 2 must all be filled.
			ColumnDefinition[] colDef = new ColumnDefinition[3];
			
			// Create the _ammotionnum columndef
			colDef[0] = new ColumnDefinition( "ammotionnum", Meldanix.Data.DataType.INTEGER );
			colDef[0].Property = "_ammotionnum";
			// No column here is primary and every MaxNumKey is 0. This matches the empty
			// SetMaxnumKey.
			colDef[0].IsPrimary = false;
			colDef[0].IsIdentity = false;
			colDef[0].MaxNumKey = 0;

			// Create the _amaieventordernum columndef
			colDef[1] = new ColumnDefinition( "amaieventordernum", Meldanix.Data.DataType.INTEGER );
			colDef[1].Property = "_amaieventordernum";
			colDef[1].IsPrimary = false;
			colDef[1].IsIdentity = false;
			colDef[1].MaxNumKey = 0;

			// Create the _ameventtime columndef
			colDef[2] = new ColumnDefinition( "ameventtime", Meldanix.Data.DataType.DATETIME );
			colDef[2].Property = "_ameventtime";
			colDef[2].IsPrimary = false;
			colDef[2].IsIdentity = false;
			colDef[2].MaxNumKey = 0;

			// Both indexes are non-unique, so the same motion number or order number may appear on
			// many rows, and fully duplicate rows are allowed.
			IndexDefinition[] indexDefinitions = {
			new IndexDefinition("ammotionvote1", new ColumnDefinition[] {colDef[0]}, DbSpace.Query),
			new IndexDefinition("ammotionvote2", new ColumnDefinition[] {colDef[1]}, DbSpace.Query),
			};
			return new TableDefinition("ammotionvote", colDef, indexDefinitions, DbSpace.Query, typeof(ammotionvote), "dranerel");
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
			public static readonly Meldanix.Data.IntegerColumn AMMOTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ammotionnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn AMAIEVENTORDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("amaieventordernum", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn AMEVENTTIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("ameventtime", _tableDef);
            /// <summary>
            /// All lists every column in table order. It must be updated whenever a column is
            /// added.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AMMOTIONNUM, AMAIEVENTORDERNUM, AMEVENTTIME });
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
			public const string AMMOTIONNUM = "ammotionnum";
			public const string AMAIEVENTORDERNUM = "amaieventordernum";
			public const string AMEVENTTIME = "ameventtime";
        }
		#endregion
	}
}
