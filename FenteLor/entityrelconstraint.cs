using System;
using Meldanix.Data;

///<summary>
///This is the FenteLor.entityrelconstraint class. It was generated
///to accompany the dbsprite tool.
///</summary>
namespace FenteLor
{
	/// <summary>
	/// One row of the entityrelconstraint table. It ties a relationship, through etrelationshipnum,
	/// to the field pair and operator that join it.
	/// </summary>
	[Serializable()]
	public sealed class entityrelconstraint : DataObject
	{
		//
		// Data members with accessors
		//
		#region Accessors
		private long _entityrelcstnum;
		/// <summary>
		/// Holds an etrelationshipnum value from entityrelationship. Nothing in this class checks
		/// that the referenced row exists.
		/// </summary>
		private long _etrelationshipnum;
		/// <summary>
		/// Both field address strings start from the shared default string, not null. The columns
		/// are char(255), and no length check is made here.
		/// </summary>
		private string _etfieldaddress = Common.Default.ONBASE_DEFAULT_STRING;
		private long _etoperator;
		private long _seqnum;
		private string _etrelfieldaddress = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;

		/// <summary>
		/// entityrelcstnum - integer
		/// 
		/// Data type: integer
		/// 
		/// Max length = 4
		/// 
		/// In-Memory (2 byte aligned): 4
		/// 
		///</summary>		
		public long entityrelcstnum
		{
			get
			{
				return _entityrelcstnum;
			}
			set
			{
				// The change is recorded only when the value differs, so reassigning the same key
				// does not mark the row changed.
				setFieldIfDifferent<long>(ref _entityrelcstnum, value, "entityrelcstnum");
			}
			
		}

		/// <summary>
		/// etrelationshipnum - integer
		/// 
		/// Data type: integer
		/// 
		/// Max length = 4
		/// 
		/// In-Memory (2 byte aligned): 4
		/// 
		///</summary>		
		public long etrelationshipnum
		{
			get
			{
				return _etrelationshipnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _etrelationshipnum, value, "etrelationshipnum");
			}
			
		}

		/// <summary>
		/// etfieldaddress - char(255)
		/// 
		/// Data type: character
		/// 
		/// Max length = 255
		/// 
		/// In-Memory (2 byte aligned): 255
		/// 
		///</summary>		
		public string etfieldaddress
		{
			get
			{
				return _etfieldaddress;
			}
			set
			{
				setFieldIfDifferent<string>(ref _etfieldaddress, value, "etfieldaddress");
			}
			
		}

		/// <summary>
		/// etoperator - integer
		/// 
		/// Data type: integer
		/// 
		/// Max length = 4
		/// 
		/// In-Memory (2 byte aligned): 4
		/// 
		///</summary>		
		public long etoperator
		{
			get
			{
				return _etoperator;
			}
			set
			{
				setFieldIfDifferent<long>(ref _etoperator, value, "etoperator");
			}
			
		}

		/// <summary>
		/// seqnum - integer
		/// 
		/// Data type: integer
		/// 
		/// Max length = 4
		/// 
		/// In-Memory (2 byte aligned): 4
		/// 
		///</summary>		
		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
			}
			
		}

		/// <summary>
		/// etrelfieldaddress - char(255)
		/// 
		/// Data type: character
		/// 
		/// Max length = 255
		/// 
		/// In-Memory (2 byte aligned): 255
		/// 
		///</summary>		
		public string etrelfieldaddress
		{
			get
			{
				return _etrelfieldaddress;
			}
			set
			{
				setFieldIfDifferent<string>(ref _etrelfieldaddress, value, "etrelfieldaddress");
			}
			
		}

		/// <summary>
		/// flags - integer
		/// 
		/// Data type: integer
		/// 
		/// Max length = 4
		/// 
		/// In-Memory (2 byte aligned): 4
		/// 
		///</summary>		
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent<long>(ref _flags, value, "flags");
			}
			
		}
		#endregion //End Accessors

		#region Sprite Methods

		/// <summary>
		/// Gets the table definition for this data object.
		/// </summary>
		/// <returns>TableDefinition for this data object.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The name is built lazily from the class name, while the TableDefinition uses
					// its own literal, so keep both in step. A race here only recomputes the same
					// string.
					_tableName = typeof(entityrelconstraint).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		///  This routine is responsible for assigning each
		///  DatabaseColumn's C# variable the actual column name
		///  in the database.  The AllColumns will return a string
		///  that can be used to set the attribute of a DataObject
		///  with all the columns.
		///</summary>
		/// <returns>void</returns>
		///<remarks>
		///</remarks>		
		///
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are bound by reference, so values set through the mapper bypass the
			// change-tracked setters. The order follows columnDefs.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
				{
					objectMapper.MapColumn(ref _entityrelcstnum, Columns.ENTITYRELCSTNUM);
					objectMapper.MapColumn(ref _etrelationshipnum, Columns.ETRELATIONSHIPNUM);
					objectMapper.MapColumn(ref _etfieldaddress, Columns.ETFIELDADDRESS);
					objectMapper.MapColumn(ref _etoperator, Columns.ETOPERATOR);
					objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
					objectMapper.MapColumn(ref _etrelfieldaddress, Columns.ETRELFIELDADDRESS);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				});
		}

		#endregion //End Sprite Methods

		/// <summary>
		/// Assigned once during type initialisation and read by Columns. It must be set before any
		/// column object is created.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		#region Initialize Table
		internal static TableDefinition initTableDef()
		{
			// The primary key must stay first, because the index selects columnDefs[0]. The
			// Property strings must equal the private field names.
			ColumnDefinition[] columnDefs = new ColumnDefinition[] {
				new ColumnDefinition("entityrelcstnum", DataType.INTEGER)
				{
					// Only the primary key has a non-zero MaxNumKey.
					Property = "_entityrelcstnum",
					IsPrimary = true, 
					IsIdentity = false, 
					MaxNumKey = 688
				},
				new ColumnDefinition("etrelationshipnum", DataType.INTEGER)
				{
					Property = "_etrelationshipnum",
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition("etfieldaddress", DataType.CHARACTER, 255)
				{
					Property = "_etfieldaddress",
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition("etoperator", DataType.INTEGER)
				{
					Property = "_etoperator",
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition("seqnum", DataType.INTEGER)
				{
					Property = "_seqnum",
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition("etrelfieldaddress", DataType.CHARACTER, 255)
				{
					Property = "_etrelfieldaddress",
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.INTEGER)
				{
					Property = "_flags",
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
			};

			// The only index is unique on entityrelcstnum. No index covers etrelationshipnum, so
			// lookups by relationship are not indexed here.
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition("entityrelconstraint1",
					new ColumnDefinition[] {columnDefs[0]}, DbSpace.INDEX)
				{
					IsUnique = true
				},
			};

			return new TableDefinition("entityrelconstraint",
				columnDefs, indexDefs, DbSpace.DATA, typeof(entityrelconstraint), "dranerel");


		}
		#endregion //End Initialize Table

		#region Override Methods
		/// <summary>
		/// Method used to set the Maxnum key (specifically non-Maxnum keyed objects)
		/// since Type-2 plugins always are using Maxnum;
		/// </summary>
		///<exclusions>
		///Not applicable to objects with multiple Maxnum keys. 
		///Objects that define their structures (via structure.xml) to include a Maxnum key have this method overridden by the framework.
		///</exclusions>
		/// <param name="dataSourceName">DataSourceName to generate key for</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key of 0 means not yet assigned. A row that already has a key keeps it.
			if (entityrelcstnum == 0)
			{
				// The key comes from the EntityRelCstNum legacy sequence for this data source.
				// Assigned through the property so that the new key is change-tracked.
				this.entityrelcstnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EntityRelCstNum);
			}
		}

        /// <summary>
        /// Indicates whether or not the  key value was kept from when the item was demoted.
        /// </summary>
        /// <returns>Returns true if the key values needs to be set via the KeyGenerator.</returns>
        public override bool UseNonStandardKeyGeneration => false;

		#endregion
		/// <summary>
		///  Constructor for the table definition.
		///     They are any default definitions
		///     in this function.
		///</summary>
		/// <returns>None.</returns>
		///<remarks>
		///</remarks>		
		///
		public entityrelconstraint()
		{
		}


		/// <summary>A static instance of the QualifiedColumn class, that should be used
		/// when referencing column in an SqlParameter to avoid excess instances.</summary>
		public static class Columns
		{
			public static readonly IntegerColumn ENTITYRELCSTNUM = DatabaseColumn.Create<IntegerColumn>("entityrelcstnum", _tableDef);
			public static readonly IntegerColumn ETRELATIONSHIPNUM = DatabaseColumn.Create<IntegerColumn>("etrelationshipnum", _tableDef);
			public static readonly CharColumn ETFIELDADDRESS = DatabaseColumn.Create<CharColumn>("etfieldaddress", _tableDef);
			public static readonly IntegerColumn ETOPERATOR = DatabaseColumn.Create<IntegerColumn>("etoperator", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly CharColumn ETRELFIELDADDRESS = DatabaseColumn.Create<CharColumn>("etrelfieldaddress", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// The All list mirrors the column order. Keep it aligned with the map action and
			/// initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ENTITYRELCSTNUM, ETRELATIONSHIPNUM, ETFIELDADDRESS, ETOPERATOR, SEQNUM, ETRELFIELDADDRESS, FLAGS });
		}
		///<summary>A class that holds all the Constants for the Columns.</summary>
		public static class ColumnNames
		{
			public const string ENTITYRELCSTNUM = "entityrelcstnum";
			public const string ETRELATIONSHIPNUM = "etrelationshipnum";
			public const string ETFIELDADDRESS = "etfieldaddress";
			public const string ETOPERATOR = "etoperator";
			public const string SEQNUM = "seqnum";
			public const string ETRELFIELDADDRESS = "etrelfieldaddress";
			public const string FLAGS = "flags";

		}



		static string _tableName;
	} // End class entityrelconstraint

}
