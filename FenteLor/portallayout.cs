namespace FenteLor
{
	using System;
	using System.IO;
	using System.Linq;
	using Meldanix.Data;
	using Meldanix.ADCU;

	/// <summary>
	/// Generated File (2023-06-17 09:01:58Z)
	/// Class: portallayout
	/// DO NOT MODIFY - CHANGES WILL BE OVER-WRITTEN DURING DEVELOPMENT 
	/// EXISTING PROJECTS WILL BENEFIT FROM INHERITING add-ons to this Class
	/// </summary>
	[Serializable()]
	public sealed class portallayout : DataObject 
	{

		/// <summary> Gets the given table's definition. </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
		    // Returns the one shared definition built once per type by initTableDef.
		    return _tableDef;
		}
		
		
		private long _layoutnum;
		/// <summary>
		/// Both string fields start at the shared default rather than null, so an unset name or
		/// definition still maps to a value.
		/// </summary>
		private string _layoutname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private string _layoutdefinition = Common.Default.ONBASE_DEFAULT_STRING;
		[NonSerialized]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();		
		private static string _tableName;
		
		
		/// <summary> Property: layoutnum, 
		///	DataType: integer,
		///	Max: 228.0,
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
		/// <summary> Property: layoutname, 
		///	DataType: char,
		///	Data Length: 50.0,
		///	PropertyType: string </summary>
		public string layoutname
		{
			get
			{
				return _layoutname;
			}
			set
			{
				this.setFieldIfDifferent(ref _layoutname, value, "layoutname");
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
		/// <summary> Property: layoutdefinition, 
		///	DataType: varchar,
		///	Data Length: 64000.0,
		///	PropertyType: string </summary>
		public string layoutdefinition
		{
			get
			{
				return _layoutdefinition;
			}
			set
			{
				this.setFieldIfDifferent(ref _layoutdefinition, value, "layoutdefinition");
			}
		}
        
        
        public static class ColumnNames
        {
			public const string LAYOUTNUM = "layoutnum";
			public const string LAYOUTNAME = "layoutname";
			public const string FLAGS = "flags";
			public const string LAYOUTDEFINITION = "layoutdefinition";
        
		}
        /// <summary>
		/// Provides typed-columns for all columns on the portallayout table.
		/// </summary>
		public static class Columns
        {
            public static readonly global::Meldanix.Data.IntegerColumn LAYOUTNUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("layoutnum", _tableDef);
            public static readonly global::Meldanix.Data.CharColumn LAYOUTNAME = DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("layoutname", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly global::Meldanix.Data.VarcharColumn LAYOUTDEFINITION = DatabaseColumn.Create<global::Meldanix.Data.VarcharColumn>("layoutdefinition", _tableDef);
            

			
			/// <summary>
			/// Lists every column in table order. Keep it in step with colDefinitions.
			/// </summary>
			public static readonly global::Meldanix.Data.AllColumns All = DatabaseColumn.Create(LAYOUTNUM, LAYOUTNAME, FLAGS, LAYOUTDEFINITION);
		}
		
		////////////////////////////////////////////////////////
		// This section provides static access to the table name
		public static string TableName 
		{
			get 
			{
				// Lazy, unlocked fill. Racing writers store the identical nameof value.
				if (null == _tableName)
				{
					_tableName = nameof(portallayout);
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
                objectMapper.MapColumn(ref _layoutname, Columns.LAYOUTNAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _layoutdefinition, Columns.LAYOUTDEFINITION);
			});
        }

		/// <summary>	This method takes a string dataSourceName parameter and
		///				searches the Table Definitions looking for the max key
		///				specified on the field, then requests new max keys from 
		///				the KeyGenerator.  </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no number assigned yet. A nonzero layoutnum set by the caller is kept as
			// is, and calling this again after a key was assigned does nothing.
			if (layoutnum == default(long))
			{
				// Takes the next number from the legacy LayoutNum counter for this data source, so
				// numbering is scoped per dataSourceName.
				layoutnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LayoutNum);
			}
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
				new ColumnDefinition("layoutnum", DataType.Integer){Property = "_layoutnum", IsPrimary = true, MaxNumKey = 228},
				new ColumnDefinition("layoutname", DataType.Char, 50L){Property = "_layoutname", MaxNumKey = 0},
				new ColumnDefinition("flags", DataType.Integer){Property = "_flags", MaxNumKey = 0},
				new ColumnDefinition("layoutdefinition", DataType.Varchar, 64000L){Property = "_layoutdefinition", MaxNumKey = 0}};

			return new TableDefinition("portallayout", colDefinitions,
				new IndexDefinition[]{
					new IndexDefinition("portallayout1", (new int[]{0}).Select(idx => colDefinitions[idx]).ToArray(), DbSpace.TableSpace){IsUnique = true}}, DbSpace.TableSpace, typeof(portallayout), "dranerel") ;
		}
		#region Designer Add-on
		#endregion
    }
}
