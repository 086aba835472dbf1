namespace FenteLor
{
	using System;
	using System.IO;
	using System.Linq;
	using Meldanix.Data;
	using Meldanix.ADCU;

	/// <summary>
	/// Generated File (2023-06-17 09:01:58Z)
	/// Class: layoutxusergroup
	/// DO NOT MODIFY - CHANGES WILL BE OVER-WRITTEN DURING DEVELOPMENT 
	/// EXISTING PROJECTS WILL BENEFIT FROM INHERITING add-ons to this Class
	/// </summary>
	[Serializable()]
	public sealed class layoutxusergroup : DataObject 
	{

		/// <summary> Gets the given table's definition. </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
		    // Returns the one shared definition built once per type by initTableDef.
		    return _tableDef;
		}
		
		
		private long _layoutnum;
		private long _usergroupnum;
		private long _flags;
		[NonSerialized]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();		
		private static string _tableName;
		
		
		/// <summary> Property: layoutnum, 
		///	DataType: integer,
		///	Max: 0.0,
		///	PropertyType: System.Int64 </summary>
		public long layoutnum
		{
			get
			{
				return _layoutnum;
			}
			set
			{
				this.setFieldIfDifferent(ref _layoutnum, value, "layoutnum");
			}
		}
		/// <summary> Property: usergroupnum, 
		///	DataType: integer,
		///	Max: 0.0,
		///	PropertyType: System.Int64 </summary>
		public long usergroupnum
		{
			get
			{
				return _usergroupnum;
			}
			set
			{
				this.setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
			}
		}
		/// <summary> Property: flags, 
		///	DataType: integer,
		///	Max: 0.0,
		///	PropertyType: System.Int64 </summary>
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				this.setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
        
        
        public static class ColumnNames
        {
			public const string LAYOUTNUM = "layoutnum";
			public const string USERGROUPNUM = "usergroupnum";
			public const string FLAGS = "flags";
        
		}
        /// <summary>
		/// Provides typed-columns for all columns on the layoutxusergroup table.
		/// </summary>
		public static class Columns
        {
            public static readonly global::Meldanix.Data.IntegerColumn LAYOUTNUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("layoutnum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn USERGROUPNUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("usergroupnum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", _tableDef);
            

			
			/// <summary>
			/// Lists every column in table order. Keep it in step with colDefinitions.
			/// </summary>
			public static readonly global::Meldanix.Data.AllColumns All = DatabaseColumn.Create(LAYOUTNUM, USERGROUPNUM, FLAGS);
		}
		
		////////////////////////////////////////////////////////
		// This section provides static access to the table name
		public static string TableName 
		{
			get 
			{
				// Lazy, unlocked fill. Every writer stores the same nameof value.
				if (null == _tableName)
				{
					_tableName = nameof(layoutxusergroup);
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
				objectMapper.MapColumn(ref _layoutnum, Columns.LAYOUTNUM);
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
		    // Index ordinals point into this array by position, so its order is fixed.
		    var colDefinitions = new ColumnDefinition[]{
				new ColumnDefinition("layoutnum", DataType.Integer){Property = "_layoutnum", IsPrimary = true, MaxNumKey = 0},
				new ColumnDefinition("usergroupnum", DataType.Integer){Property = "_usergroupnum", IsPrimary = true, MaxNumKey = 0},
				new ColumnDefinition("flags", DataType.Integer){Property = "_flags", MaxNumKey = 0}};

			return new TableDefinition("layoutxusergroup", colDefinitions,
				new IndexDefinition[]{
					new IndexDefinition("layoutxusergroup1", (new int[]{1, 0}).Select(idx => colDefinitions[idx]).ToArray(), DbSpace.TableSpace)}, DbSpace.TableSpace, typeof(layoutxusergroup), "dranerel") ;
		}
		#region Designer Add-on
		#endregion
    }
}
