namespace FenteLor
{
	using System;
	using System.IO;
	using System.Linq;
	using Meldanix.Data;
	using Meldanix.ADCU;

	/// <summary>
	/// Generated File (2023-06-17 09:01:58Z)
	/// Class: userxemailfolder
	/// DO NOT MODIFY - CHANGES WILL BE OVER-WRITTEN DURING DEVELOPMENT 
	/// EXISTING PROJECTS WILL BENEFIT FROM INHERITING add-ons to this Class
	/// </summary>
	[Serializable()]
	public sealed class userxemailfolder : DataObject 
	{

		/// <summary> Gets the given table's definition. </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
		    // Returns the one shared definition built once per type by initTableDef, so every
		    // instance reports the same table.
		    return _tableDef;
		}
		
		
		private long _usernum;
		private long _emailfoldernum;
		private long _ownerusernum;
		private long _privs;
		[NonSerialized]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();		
		private static string _tableName;
		
		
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
		/// <summary> Property: emailfoldernum, 
		///	DataType: integer,
		///	Max: 0.0,
		///	PropertyType: System.Int64 </summary>
		public long emailfoldernum
		{
			get
			{
				return _emailfoldernum;
			}
			set
			{
				this.setFieldIfDifferent(ref _emailfoldernum, value, "emailfoldernum");
			}
		}
		/// <summary> Property: ownerusernum, 
		///	DataType: integer,
		///	Max: 0.0,
		///	PropertyType: System.Int64 </summary>
		public long ownerusernum
		{
			get
			{
				return _ownerusernum;
			}
			set
			{
				this.setFieldIfDifferent(ref _ownerusernum, value, "ownerusernum");
			}
		}
		/// <summary> Property: privs, 
		///	DataType: integer,
		///	Max: 0.0,
		///	PropertyType: System.Int64 </summary>
		public long privs
		{
			get
			{
				return _privs;
			}
			set
			{
				this.setFieldIfDifferent(ref _privs, value, "privs");
			}
		}
        
        
        public static class ColumnNames
        {
			public const string USERNUM = "usernum";
			public const string EMAILFOLDERNUM = "emailfoldernum";
			public const string OWNERUSERNUM = "ownerusernum";
			public const string PRIVS = "privs";
        
		}
        /// <summary>
		/// Provides typed-columns for all columns on the userxemailfolder table.
		/// </summary>
		public static class Columns
        {
            public static readonly global::Meldanix.Data.IntegerColumn USERNUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn EMAILFOLDERNUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("emailfoldernum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn OWNERUSERNUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("ownerusernum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn PRIVS = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("privs", _tableDef);
            

			
			/// <summary>
			/// Lists every column in table order. Update it together with colDefinitions when a
			/// column is added.
			/// </summary>
			public static readonly global::Meldanix.Data.AllColumns All = DatabaseColumn.Create(USERNUM, EMAILFOLDERNUM, OWNERUSERNUM, PRIVS);
		}
		
		////////////////////////////////////////////////////////
		// This section provides static access to the table name
		public static string TableName 
		{
			get 
			{
				// Lazy, unlocked fill. A race is harmless because every thread writes the same
				// nameof value.
				if (null == _tableName)
				{
					_tableName = nameof(userxemailfolder);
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
			// Binds each field to its column by reference. A field missing here is neither read
			// nor written by the mapper.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _emailfoldernum, Columns.EMAILFOLDERNUM);
                objectMapper.MapColumn(ref _ownerusernum, Columns.OWNERUSERNUM);
                objectMapper.MapColumn(ref _privs, Columns.PRIVS);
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
		    // Index ordinals below point into this array by position. Reordering the entries
		    // silently changes which columns the index covers.
		    var colDefinitions = new ColumnDefinition[]{
				new ColumnDefinition("usernum", DataType.Integer){Property = "_usernum", IsPrimary = true, MaxNumKey = 0},
				new ColumnDefinition("emailfoldernum", DataType.Integer){Property = "_emailfoldernum", IsPrimary = true, MaxNumKey = 0},
				new ColumnDefinition("ownerusernum", DataType.Integer){Property = "_ownerusernum", MaxNumKey = 0},
				new ColumnDefinition("privs", DataType.Integer){Property = "_privs", MaxNumKey = 0}};

			return new TableDefinition("userxemailfolder", colDefinitions,
				new IndexDefinition[]{
					new IndexDefinition("userxemailfolder1", (new int[]{0, 1}).Select(idx => colDefinitions[idx]).ToArray(), DbSpace.TableSpace)}, DbSpace.TableSpace, typeof(userxemailfolder), "dranerel") ;
		}
		#region Designer Add-on
		#endregion
    }
}
