/*
 * Maps one row of the ammotionseries table to an object with ten fields. Each field is exposed by
 * a property whose setter passes the field by reference, the new value and the column name to
 * setFieldIfDifferent from the DataObject base. A static initializer builds one shared
 * TableDefinition through initTableDef, and the nested Columns class wraps that same definition in
 * typed column objects, which InitializeColumns then binds to the private fields. Column order is
 * the same in colDef, the map action, Columns.All and ColumnNames. SetMaxnumKey fills the primary
 * key from the legacy key generator, but only while that key is still zero.
 */
using System;
using Meldanix.ADCU.Common;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Types;

namespace FenteLor
{
	/// <summary>
	/// C# class for the ONBASE.AMMOTIONSERIES table
	/// </summary>
	[Serializable()]
	public sealed class ammotionseries : DataObject
	{
		#region Member Variables

		/// <summary>
		/// Primary key. It stays 0 until a caller sets it or SetMaxnumKey assigns a generated
		/// value.
		/// </summary>
		private long _ammotionseriesnum;
		private long _ammeetingnum;
		private long _motiontypenum;
		/// <summary>
		/// The string and date fields start from the shared default constants rather than the
		/// language defaults, while the long fields start at 0.
		/// </summary>
		private string _defaulttext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _amvotetype;
		private long _ammovedby;
		private long _amsecondedby;
		private long _ammtnrslttypenum;
		private System.DateTime _ameventtime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _flags;
		/// <summary>
		/// Null until TableName is first read, after which it holds the cached type name.
		/// </summary>
		private static string _tableName;

		#endregion

		#region Member Functions

		/// <summary>
		/// Returns the single static definition shared by every instance instead of building one
		/// per object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long ammotionseriesnum
		{
			get { return _ammotionseriesnum; }
			// Each setter passes its backing field by reference together with a column name string
			// equal to the matching ColumnNames constant, so renaming a column means changing
			// both.
			set { setFieldIfDifferent<long>(ref _ammotionseriesnum, value, "ammotionseriesnum"); }
		}

		public long ammeetingnum
		{
			get { return _ammeetingnum; }
			set { setFieldIfDifferent<long>(ref _ammeetingnum, value, "ammeetingnum"); }
		}

		public long motiontypenum
		{
			get { return _motiontypenum; }
			set { setFieldIfDifferent<long>(ref _motiontypenum, value, "motiontypenum"); }
		}

		public string defaulttext
		{
			get { return _defaulttext; }
			set { setFieldIfDifferent<string>(ref _defaulttext, value, "defaulttext"); }
		}

		public long amvotetype
		{
			get { return _amvotetype; }
			set { setFieldIfDifferent<long>(ref _amvotetype, value, "amvotetype"); }
		}

		public long ammovedby
		{
			get { return _ammovedby; }
			set { setFieldIfDifferent<long>(ref _ammovedby, value, "ammovedby"); }
		}

		public long amsecondedby
		{
			get { return _amsecondedby; }
			set { setFieldIfDifferent<long>(ref _amsecondedby, value, "amsecondedby"); }
		}

		public long ammtnrslttypenum
		{
			get { return _ammtnrslttypenum; }
			set { setFieldIfDifferent<long>(ref _ammtnrslttypenum, value, "ammtnrslttypenum"); }
		}

		public System.DateTime ameventtime
		{
			get { return _ameventtime; }
			set { setFieldIfDifferent<System.DateTime>(ref _ameventtime, value, "ameventtime"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}

        /// <summary>
        /// Gets the table name for this DataObject type.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The first read stores the type name, which is the same text as the table name
                // given to TableDefinition; later reads return the stored string.
                if (_tableName == null)
                    _tableName = typeof(ammotionseries).Name;
                return _tableName;
            }
        }


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The anonymous delegate captures this instance, so each MapColumn call binds the
            // mapper to this object's own fields by reference, pairing each field with its typed
            // column from Columns.
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
            {
                // map column names to object properties
                objectMapper.MapColumn(ref _ammotionseriesnum, Columns.AMMOTIONSERIESNUM);
                objectMapper.MapColumn(ref _ammeetingnum, Columns.AMMEETINGNUM);
                objectMapper.MapColumn(ref _motiontypenum, Columns.MOTIONTYPENUM);
                objectMapper.MapColumn(ref _defaulttext, Columns.DEFAULTTEXT);
                objectMapper.MapColumn(ref _amvotetype, Columns.AMVOTETYPE);
                objectMapper.MapColumn(ref _ammovedby, Columns.AMMOVEDBY);
                objectMapper.MapColumn(ref _amsecondedby, Columns.AMSECONDEDBY);
                objectMapper.MapColumn(ref _ammtnrslttypenum, Columns.AMMTNRSLTTYPENUM);
                objectMapper.MapColumn(ref _ameventtime, Columns.AMEVENTTIME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Generate a unique key if one doesn't already exist.
        /// </summary>
        /// <param name="dataSourceName">The datasource to use for calculating the key</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // if no value assigned to property then request a max number and assign it
            if (ammotionseriesnum == 0)
            {
                // Runs only for an unset key: a new object whose key is 0 gets a generated number,
                // while one already holding, say, 57 keeps it. A key of 0 is therefore always
                // replaced by this method.
                ammotionseriesnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AgendaMinutesMotionSeriesNum);
            }
        }

        /// <summary>
        /// The property that is used to determine whether to call SetMaxNumKey when the object is inserted.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
		#endregion

		#region Static "Self" Member Functions used to create the TableDefinition object on demand

		/// <summary>
		/// Static "Self" function used to create the TableDefinition on demand (called by constructor)
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// The array size must equal the ten columns filled below, and index i here matches
			// position i in Columns.All and in the map action.
			ColumnDefinition[] colDef = new ColumnDefinition[10];
			
			// Create the _ammotionseriesnum columndef
			colDef[0] = new ColumnDefinition( "ammotionseriesnum", Meldanix.Data.DataType.INTEGER );
			colDef[0].Property = "_ammotionseriesnum";
			// Only the key column is primary and carries a nonzero MaxNumKey; every other column
			// sets false and 0.
			colDef[0].IsPrimary = true;
			colDef[0].IsIdentity = false;
			colDef[0].MaxNumKey = 1273;

			// Create the _ammeetingnum columndef
			colDef[1] = new ColumnDefinition( "ammeetingnum", Meldanix.Data.DataType.INTEGER );
			colDef[1].Property = "_ammeetingnum";
			colDef[1].IsPrimary = false;
			colDef[1].IsIdentity = false;
			colDef[1].MaxNumKey = 0;

			// Create the _motiontypenum columndef
			colDef[2] = new ColumnDefinition( "motiontypenum", Meldanix.Data.DataType.INTEGER );
			colDef[2].Property = "_motiontypenum";
			colDef[2].IsPrimary = false;
			colDef[2].IsIdentity = false;
			colDef[2].MaxNumKey = 0;

			// Create the _defaulttext columndef
			colDef[3] = new ColumnDefinition( "defaulttext", Meldanix.Data.DataType.VARCHARMAX, ((long)64000));
			// defaulttext is the only VARCHARMAX column, declared with a length of 64000; the rest
			// are INTEGER except ameventtime, which is DATETIME.
			colDef[3].Property = "_defaulttext";
			colDef[3].IsPrimary = false;
			colDef[3].IsIdentity = false;
			colDef[3].MaxNumKey = 0;

			// Create the _amvotetype columndef
			colDef[4] = new ColumnDefinition( "amvotetype", Meldanix.Data.DataType.INTEGER );
			colDef[4].Property = "_amvotetype";
			colDef[4].IsPrimary = false;
			colDef[4].IsIdentity = false;
			colDef[4].MaxNumKey = 0;

			// Create the _ammovedby columndef
			colDef[5] = new ColumnDefinition( "ammovedby", Meldanix.Data.DataType.INTEGER );
			colDef[5].Property = "_ammovedby";
			colDef[5].IsPrimary = false;
			colDef[5].IsIdentity = false;
			colDef[5].MaxNumKey = 0;

			// Create the _amsecondedby columndef
			colDef[6] = new ColumnDefinition( "amsecondedby", Meldanix.Data.DataType.INTEGER );
			colDef[6].Property = "_amsecondedby";
			colDef[6].IsPrimary = false;
			colDef[6].IsIdentity = false;
			colDef[6].MaxNumKey = 0;

			// Create the _ammtnrslttypenum columndef
			colDef[7] = new ColumnDefinition( "ammtnrslttypenum", Meldanix.Data.DataType.INTEGER );
			// Uses the same column name as the primary key of the ammotionrslttype table, but no
			// foreign key is declared here.
			colDef[7].Property = "_ammtnrslttypenum";
			colDef[7].IsPrimary = false;
			colDef[7].IsIdentity = false;
			colDef[7].MaxNumKey = 0;

			// Create the _ameventtime columndef
			colDef[8] = new ColumnDefinition( "ameventtime", Meldanix.Data.DataType.DATETIME );
			colDef[8].Property = "_ameventtime";
			colDef[8].IsPrimary = false;
			colDef[8].IsIdentity = false;
			colDef[8].MaxNumKey = 0;

			// Create the _flags columndef
			colDef[9] = new ColumnDefinition( "flags", Meldanix.Data.DataType.INTEGER );
			colDef[9].Property = "_flags";
			colDef[9].IsPrimary = false;
			colDef[9].IsIdentity = false;
			colDef[9].MaxNumKey = 0;

			// Two indexes: ammotionseries1 is unique on the primary key, and ammotionseries2 is
			// non-unique on ammeetingnum to speed lookups by that column. Both sit in
			// DbSpace.Query, like the table itself.
			IndexDefinition[] indexDefinitions = {
			new IndexDefinition("ammotionseries1", new ColumnDefinition[] {colDef[0]}, DbSpace.Query)
			{
			IsUnique = true,
			},
			new IndexDefinition("ammotionseries2", new ColumnDefinition[] {colDef[1]}, DbSpace.Query),
			};
			// The table name string here matches TableName, and the lowercase column names match
			// ColumnNames.
			return new TableDefinition("ammotionseries", colDef, indexDefinitions, DbSpace.Query, typeof(ammotionseries), "dranerel");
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
			public static readonly Meldanix.Data.IntegerColumn AMMOTIONSERIESNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ammotionseriesnum", _tableDef);
			/// <summary>
			/// Every column is created from _tableDef, so this nested class depends on the outer
			/// static field. Reading that field runs the outer type's static initializer first,
			/// which builds the definition.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn AMMEETINGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ammeetingnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn MOTIONTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("motiontypenum", _tableDef);
			/// <summary>
			/// Typed as VarcharColumn to match the VARCHARMAX definition; the other nine use the
			/// Integer or DateTime column type matching their DataType.
			/// </summary>
			public static readonly Meldanix.Data.VarcharColumn DEFAULTTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("defaulttext", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn AMVOTETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("amvotetype", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn AMMOVEDBY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ammovedby", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn AMSECONDEDBY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("amsecondedby", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn AMMTNRSLTTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ammtnrslttypenum", _tableDef);
			public static readonly Meldanix.Data.DateTimeColumn AMEVENTTIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("ameventtime", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the ten columns in definition order. A new column must be added here as
            /// well as to colDef, the map action and ColumnNames.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AMMOTIONSERIESNUM, AMMEETINGNUM, MOTIONTYPENUM, DEFAULTTEXT, AMVOTETYPE, AMMOVEDBY, AMSECONDEDBY, AMMTNRSLTTYPENUM, AMEVENTTIME, FLAGS });
        }

        /// <summary>
        /// Provides string names of columns
        /// </summary>
        public static class ColumnNames
        {
			/// <summary>
			/// These compile-time constants repeat the names used above, so they can appear where
			/// C# requires a constant, such as attribute arguments or switch cases.
			/// </summary>
			public const string AMMOTIONSERIESNUM = "ammotionseriesnum";
			public const string AMMEETINGNUM = "ammeetingnum";
			public const string MOTIONTYPENUM = "motiontypenum";
			public const string DEFAULTTEXT = "defaulttext";
			public const string AMVOTETYPE = "amvotetype";
			public const string AMMOVEDBY = "ammovedby";
			public const string AMSECONDEDBY = "amsecondedby";
			public const string AMMTNRSLTTYPENUM = "ammtnrslttypenum";
			public const string AMEVENTTIME = "ameventtime";
			public const string FLAGS = "flags";
        }
		#endregion
	}
}
