using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of mrcasexitemdata, a link between a case and an item. No column is marked
    /// primary, so the same case and item pair is not prevented from being stored twice.
    /// </summary>
    [Serializable]
	public sealed class mrcasexitemdata : Meldanix.Data.DataObject
	{
    
		private long _casenum;
        /// <summary>
        /// The casenum column's get and set accessor methods.
        /// </summary>
        public long casenum
		{
			get { return _casenum; }
			set
			{
				// The base class records a change only when the value differs, so setting the same
				// number again does not mark the row as changed.
				base.setFieldIfDifferent(ref _casenum, value, "casenum");
			}
		}

		private long _itemnum;
        /// <summary>
        /// The itemnum column's get and set accessor methods.
        /// </summary>
        public long itemnum
		{
			get { return _itemnum; }
			set
			{
				base.setFieldIfDifferent(ref _itemnum, value, "itemnum");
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
		/// The definition is built once per type by the static initializer. Columns below passes
		/// _tableDef, so it must be assigned before those column fields are created.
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
				// If two threads race here, both write the same type name, so the result does not
				// depend on who wins.
				if (_tableName == null)
				{
					_tableName = typeof(mrcasexitemdata).Name;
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
			public const string CASENUM = "casenum";
			public const string ITEMNUM = "itemnum";
			public const string FLAGS = "flags";
        }
		/// <summary>
        /// Table Columns.
        /// </summary>
		public static class Columns
		{ 
			/// <summary>
			/// casenum.
			/// </summary>
			public static readonly IntegerColumn CASENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("casenum", _tableDef);
			/// <summary>
			/// itemnum.
			/// </summary>
			public static readonly IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			/// <summary>
			/// flags.
			/// </summary>
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All Columns.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { CASENUM, ITEMNUM, FLAGS }); 
        }
        /// <summary>
        /// Initializes all columns with the builder.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action binds fields by reference. Each column must be mapped to the field of
            // the same name, or a read puts values in the wrong property.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) 
            {
				objectMapper.MapColumn(ref _casenum, mrcasexitemdata.Columns.CASENUM);
				objectMapper.MapColumn(ref _itemnum, mrcasexitemdata.Columns.ITEMNUM);
				objectMapper.MapColumn(ref _flags, mrcasexitemdata.Columns.FLAGS);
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
			// False means keys follow the standard path. This table has no counter-backed key, so
			// SetMaxnumKey is empty.
			get { return false; }
		}

		/// <summary>
		/// Initializes table Definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			string schemaName = "dranerel";
			// Every MaxNumKey is 0 because no column here draws from the key counter.
			var columnDefinitions = new ColumnDefinition[]{
				new ColumnDefinition("casenum", Meldanix.Data.DataType.INTEGER) {
					Property = "_casenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("itemnum", Meldanix.Data.DataType.INTEGER) {
					Property = "_itemnum",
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
			// Index 1 covers casenum then itemnum, so lookups by case or by case and item use it.
			// Index 2 covers itemnum alone for lookups by item. The array positions must match the
			// order of columnDefinitions.
			var indexDefinitions = new IndexDefinition[]{
				new IndexDefinition("mrcasexitemdata1", new ColumnDefinition[] { columnDefinitions[0], columnDefinitions[1]}, DbSpace.DB1) {
				},
				new IndexDefinition("mrcasexitemdata2", new ColumnDefinition[] { columnDefinitions[1]}, DbSpace.DB1) {
				},
			};

			return new TableDefinition("mrcasexitemdata", columnDefinitions, indexDefinitions, DbSpace.DB1, typeof(mrcasexitemdata), schemaName){
				};
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public mrcasexitemdata() : base()
		{
		}
	}
}
