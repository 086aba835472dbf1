using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Maps which user groups a collection covers. The key is the pair of collection number and
    /// user group number.
    /// </summary>
    [Serializable]
	public sealed class mrcollectionxusergroup : Meldanix.Data.DataObject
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

		private long _usergroupnum;
        /// <summary>
        /// The usergroupnum column's get and set accessor methods.
        /// </summary>
        public long usergroupnum
		{
			get { return _usergroupnum; }
			set
			{
				base.setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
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
					_tableName = typeof(mrcollectionxusergroup).Name;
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
			public const string USERGROUPNUM = "usergroupnum";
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
			/// usergroupnum.
			/// </summary>
			public static readonly IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			/// <summary>
			/// All Columns.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { MRCOLLECTIONNUM, USERGROUPNUM }); 
        }
        /// <summary>
        /// Initializes all columns with the builder.
        /// </summary>
        /// <param name="builder">The builder.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) 
            {
				objectMapper.MapColumn(ref _mrcollectionnum, mrcollectionxusergroup.Columns.MRCOLLECTIONNUM);
				objectMapper.MapColumn(ref _usergroupnum, mrcollectionxusergroup.Columns.USERGROUPNUM);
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
			// No counter key here, because both parts are set by the caller, so SetMaxnumKey does
			// nothing.
			get { return false; }
		}

		/// <summary>
		/// Initializes table Definition.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			string schemaName = "dranerel";
			// Both columns are primary, which makes a composite key. The same group cannot be
			// added to one collection twice.
			var columnDefinitions = new ColumnDefinition[]{
				new ColumnDefinition("mrcollectionnum", Meldanix.Data.DataType.INTEGER) {
					Property = "_mrcollectionnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("usergroupnum", Meldanix.Data.DataType.INTEGER) {
					Property = "_usergroupnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				}
			};
			// Index 1 is unique on the pair. Index 2 on usergroupnum alone finds the collections
			// for a group.
			var indexDefinitions = new IndexDefinition[]{
				new IndexDefinition("mrcollectionxusergroup1", new ColumnDefinition[] { columnDefinitions[0], columnDefinitions[1]}, DbSpace.DB8) {
					IsUnique = true,
				},
				new IndexDefinition("mrcollectionxusergroup2", new ColumnDefinition[] { columnDefinitions[1]}, DbSpace.DB8) {
				},
			};

			return new TableDefinition("mrcollectionxusergroup", columnDefinitions, indexDefinitions, DbSpace.DB8, typeof(mrcollectionxusergroup), schemaName){
				};
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public mrcollectionxusergroup() : base()
		{
		}
	}
}
