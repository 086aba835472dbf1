namespace FenteLor
{
	using System;
	using System.IO;
	using System.Linq;
	using Meldanix.Data;
	using Meldanix.ADCU;

	/// <summary>
	/// Generated File (2023-06-17 09:01:58Z)
	/// Class: userxsearchspace
	/// DO NOT MODIFY - CHANGES WILL BE OVER-WRITTEN DURING DEVELOPMENT 
	/// EXISTING PROJECTS WILL BENEFIT FROM INHERITING add-ons to this Class
	/// </summary>
	[Serializable()]
	public sealed class userxsearchspace : DataObject 
	{

		/// <summary> Gets the given table's definition. </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
		    // Returns the one shared definition built once per type by initTableDef.
		    return _tableDef;
		}
		
		
		private long _searchspacenum;
		private long _usernum;
		[NonSerialized]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();		
		private static string _tableName;
		
		
		/// <summary> Property: searchspacenum, 
		///	DataType: integer,
		///	Max: 0.0,
		///	PropertyType: System.Int64 </summary>
		public long searchspacenum
		{
			get
			{
				return _searchspacenum;
			}
			set
			{
				this.setFieldIfDifferent(ref _searchspacenum, value, "searchspacenum");
			}
		}
		/// <summary> Property: usernum, 
		///	DataType: integer,
		///	Max: 0.0,
		///	PropertyType: System.Int64 </summary>
		public long usernum
		{
			get
			{
				return _usernum;
			}
			set
			{
				this.setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}
        
        
        public static class ColumnNames
        {
			public const string SEARCHSPACENUM = "searchspacenum";
			public const string USERNUM = "usernum";
        
		}
        /// <summary>
		/// Provides typed-columns for all columns on the userxsearchspace table.
		/// </summary>
		public static class Columns
        {
            public static readonly global::Meldanix.Data.IntegerColumn SEARCHSPACENUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("searchspacenum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn USERNUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            

			
			/// <summary>
			/// Lists every column in table order. Keep it in step with colDefinitions.
			/// </summary>
			public static readonly global::Meldanix.Data.AllColumns All = DatabaseColumn.Create(SEARCHSPACENUM, USERNUM);
		}
		
		////////////////////////////////////////////////////////
		// This section provides static access to the table name
		public static string TableName 
		{
			get 
			{
				// Lazy, unlocked fill. Concurrent callers all store the same nameof value.
				if (null == _tableName)
				{
					_tableName = nameof(userxsearchspace);
				}
				return _tableName; 
			}
		}
		////////////////////////////////////////////////////////
		/////////////////////////////////////////////////////////////
		// Constructor
		
		
		/////////////////////////////////////////////////////////////
		// Schema Setup for dynamic properties and methods
		#region Schema Setup
		
		/// <summary> Initializes the SchemaData object of this DataObject to describe its database table. </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _searchspacenum, Columns.SEARCHSPACENUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
			});
        }

		/// <summary>	This method takes a string dataSourceName parameter and
		///				searches the Table Definitions looking for the max key
		///				specified on the field, then requests new max keys from 
		///				the KeyGenerator.  </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		/// <summary> True if this table has columns that use non-standard key generation. </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		#endregion
		
		
		// Initialize the table
		/// <summary> This method helps describe the characteristics of the table being used. </summary>
		internal static TableDefinition initTableDef()
		{
		    // The index ordinals refer to positions in this array, so its order is fixed.
		    var colDefinitions = new ColumnDefinition[]{
				new ColumnDefinition("searchspacenum", DataType.Integer){Property = "_searchspacenum", IsPrimary = true, MaxNumKey = 0},
				new ColumnDefinition("usernum", DataType.Integer){Property = "_usernum", IsPrimary = true, MaxNumKey = 0}};

			return new TableDefinition("userxsearchspace", colDefinitions,
				new IndexDefinition[]{
					new IndexDefinition("userxsearchspace1", (new int[]{1}).Select(idx => colDefinitions[idx]).ToArray(), DbSpace.TableSpace)}, DbSpace.TableSpace, typeof(userxsearchspace), "dranerel") ;
		}
		#region Designer Add-on
		#endregion
    }
}
