using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Maps one named collection, keyed by mrcollectionnum from the legacy counter.
    /// </summary>
    [Serializable]
	public sealed class mrcollection : Meldanix.Data.DataObject
	{
    
		private long _mrcollectionnum;
        /// <summary>
        /// The mrcollectionnum column's get and set accessor methods.
        /// </summary>
        public long mrcollectionnum
		{
			get { return _mrcollectionnum; }
			set
			{
				base.setFieldIfDifferent(ref _mrcollectionnum, value, "mrcollectionnum");
			}
		}

		/// <summary>
		/// The name starts at the library default string, not null. The unique index on the name
		/// means two collections cannot share a name.
		/// </summary>
		private string _mrcollectionname = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The mrcollectionname column's get and set accessor methods.
        /// </summary>
        public string mrcollectionname
		{
			get { return _mrcollectionname; }
			set
			{
				base.setFieldIfDifferent(ref _mrcollectionname, value, "mrcollectionname");
			}
		}

		private long _flags;
        /// <summary>
        /// The flags column's get and set accessor methods.
        /// </summary>
        public long flags
		{
			get { return _flags; }
			set
			{
				base.setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		/// <summary>
		/// Built once per type. Columns below reads _tableDef, so this field must be initialized
		/// first.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;
        /// <summary>
        /// The table name in which this object instance is contained.
        /// </summary>
        public static string TableName
        {
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(mrcollection).Name;
				}
				return _tableName;
			}
        }

        /// <summary>
        /// Gets the table definition of this data object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
			return _tableDef;
        }

        /// <summary>
        /// Table Column Names.
        /// </summary>
        public static class ColumnNames
        {
			public const string MRCOLLECTIONNUM = "mrcollectionnum";
			public const string MRCOLLECTIONNAME = "mrcollectionname";
			public const string FLAGS = "flags";
        }
		/// <summary>
        /// Table Columns.
        /// </summary>
		public static class Columns
		{ 
			/// <summary>
			/// mrcollectionnum.
			/// </summary>
			public static readonly IntegerColumn MRCOLLECTIONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("mrcollectionnum", _tableDef);
			/// <summary>
			/// mrcollectionname.
			/// </summary>
			public static readonly CharColumn MRCOLLECTIONNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("mrcollectionname", _tableDef);
			/// <summary>
			/// flags.
			/// </summary>
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All Columns.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { MRCOLLECTIONNUM, MRCOLLECTIONNAME, FLAGS }); 
        }
        /// <summary>
        /// Initializes all columns with the builder.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field must pair with its own column, or values land in the wrong property on
            // load.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) 
            {
				objectMapper.MapColumn(ref _mrcollectionnum, mrcollection.Columns.MRCOLLECTIONNUM);
				objectMapper.MapColumn(ref _mrcollectionname, mrcollection.Columns.MRCOLLECTIONNAME);
				objectMapper.MapColumn(ref _flags, mrcollection.Columns.FLAGS);
            });
        }
        /// <summary>
        /// Sets the key from mrmaxnums.
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
			// A key is drawn only while mrcollectionnum is 0, so a key that was already assigned
			// is never replaced.
			if(mrcollectionnum == 0) {
				this.mrcollectionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MRCollectionNum);
			}
        }
        
		/// <summary>
        /// indicates if the key uses custom generation, like oservobjectnum
        /// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// Initializes table Definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			string schemaName = "dranerel";
			var columnDefinitions = new ColumnDefinition[]{
				new ColumnDefinition("mrcollectionnum", Meldanix.Data.DataType.INTEGER) {
					// Primary key filled from the counter named by MaxNumKey and not from an
					// identity column, so SetMaxnumKey must run before insert.
					Property = "_mrcollectionnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 1391, // mrCollectionNum
				},
				new ColumnDefinition("mrcollectionname", Meldanix.Data.DataType.CHAR, 255) {
					Property = "_mrcollectionname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("flags", Meldanix.Data.DataType.INTEGER) {
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				}
			};
			// Both indexes are unique: one on the key and one on the name. Inserting a duplicate
			// name fails in the database, not in this class.
			var indexDefinitions = new IndexDefinition[]{
				new IndexDefinition("mrcollection1", new ColumnDefinition[] { columnDefinitions[0]}, DbSpace.DB8) {
					IsUnique = true,
				},
				new IndexDefinition("mrcollection2", new ColumnDefinition[] { columnDefinitions[1]}, DbSpace.DB8) {
					IsUnique = true,
				},
			};

			return new TableDefinition("mrcollection", columnDefinitions, indexDefinitions, DbSpace.DB8, typeof(mrcollection), schemaName){
				};
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public mrcollection() : base()
		{
		}
	}
}
