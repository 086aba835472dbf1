using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Maps which document types a collection covers. The key is the pair of collection number and
    /// item type number.
    /// </summary>
    [Serializable]
	public sealed class mrcollectionxdoctype : Meldanix.Data.DataObject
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

		private long _itemtypenum;
        /// <summary>
        /// The itemtypenum column's get and set accessor methods.
        /// </summary>
        public long itemtypenum
		{
			get { return _itemtypenum; }
			set
			{
				base.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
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
					_tableName = typeof(mrcollectionxdoctype).Name;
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
			public const string ITEMTYPENUM = "itemtypenum";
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
			/// itemtypenum.
			/// </summary>
			public static readonly IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			/// <summary>
			/// All Columns.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { MRCOLLECTIONNUM, ITEMTYPENUM }); 
        }
        /// <summary>
        /// Initializes all columns with the builder.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) 
            {
				objectMapper.MapColumn(ref _mrcollectionnum, mrcollectionxdoctype.Columns.MRCOLLECTIONNUM);
				objectMapper.MapColumn(ref _itemtypenum, mrcollectionxdoctype.Columns.ITEMTYPENUM);
            });
        }
        /// <summary>
        /// Sets the key from mrmaxnums.
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
		/// <summary>
        /// indicates if the key uses custom generation, like oservobjectnum
        /// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Both key parts come from other tables, so SetMaxnumKey is empty and no counter is
			// used.
			get { return false; }
		}

		/// <summary>
		/// Initializes table Definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			string schemaName = "dranerel";
			// Both columns are primary, which makes a composite key. A collection may list a type
			// only once.
			var columnDefinitions = new ColumnDefinition[]{
				new ColumnDefinition("mrcollectionnum", Meldanix.Data.DataType.INTEGER) {
					Property = "_mrcollectionnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("itemtypenum", Meldanix.Data.DataType.INTEGER) {
					Property = "_itemtypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				}
			};
			// Index 1 is unique on the pair and backs the key. Index 2 on itemtypenum alone serves
			// lookups from a type to its collections.
			var indexDefinitions = new IndexDefinition[]{
				new IndexDefinition("mrcollectionxdoctype1", new ColumnDefinition[] { columnDefinitions[0], columnDefinitions[1]}, DbSpace.DB8) {
					IsUnique = true,
				},
				new IndexDefinition("mrcollectionxdoctype2", new ColumnDefinition[] { columnDefinitions[1]}, DbSpace.DB8) {
				},
			};

			return new TableDefinition("mrcollectionxdoctype", columnDefinitions, indexDefinitions, DbSpace.DB8, typeof(mrcollectionxdoctype), schemaName){
				};
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public mrcollectionxdoctype() : base()
		{
		}
	}
}
