using System;
using Meldanix.Data;

///<summary>
///This is the FenteLor.entityquerysort class. It was generated
///to accompany the dbsprite tool.
///</summary>
namespace FenteLor
{
	/// <summary>
	/// One row of the entityquerysort table. Properties record changes through setFieldIfDifferent,
	/// and the static members describe the table's shape to the data layer.
	/// </summary>
	[Serializable()]
	public sealed class entityquerysort : DataObject
	{
		//
		// Data members with accessors
		//
		#region Accessors
		private long _entityquerysrtnum;
		private long _entityquerynum;
		/// <summary>
		/// String columns start from the shared default string rather than null, so a new row
		/// already holds a value before any setter runs.
		/// </summary>
		private string _etfieldaddress = Common.Default.ONBASE_DEFAULT_STRING;
		private long _etascending;
		private long _seqnum;
		private long _flags;
		private long _etminschemaver;
		private long _etmaxschemaver;
		/// <summary>
		/// Every integer column is held as a long, but the table declares a 4-byte integer. Values
		/// written here must still fit that width.
		/// </summary>
		private long _etpatchverdelta;

		/// <summary>
		/// entityquerysrtnum - integer
		/// 
		/// Data type: integer
		/// 
		/// Max length = 4
		/// 
		/// In-Memory (2 byte aligned): 4
		/// 
		///</summary>		
		public long entityquerysrtnum
		{
			get
			{
				return _entityquerysrtnum;
			}
			set
			{
				// The change is recorded only when the new value differs from the stored one.
				// Assigning the same key or value again leaves the row's change state alone.
				setFieldIfDifferent<long>(ref _entityquerysrtnum, value, "entityquerysrtnum");
			}
			
		}

		/// <summary>
		/// entityquerynum - integer
		/// 
		/// Data type: integer
		/// 
		/// Max length = 4
		/// 
		/// In-Memory (2 byte aligned): 4
		/// 
		///</summary>		
		public long entityquerynum
		{
			get
			{
				return _entityquerynum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _entityquerynum, value, "entityquerynum");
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
				// This column is declared as char(255). Nothing in this setter checks the length.
				setFieldIfDifferent<string>(ref _etfieldaddress, value, "etfieldaddress");
			}
			
		}

		/// <summary>
		/// etascending - integer
		/// 
		/// Data type: integer
		/// 
		/// Max length = 4
		/// 
		/// In-Memory (2 byte aligned): 4
		/// 
		///</summary>		
		public long etascending
		{
			get
			{
				return _etascending;
			}
			set
			{
				setFieldIfDifferent<long>(ref _etascending, value, "etascending");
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

		/// <summary>
		/// etminschemaver - integer
		/// 
		/// Data type: integer
		/// 
		/// Max length = 4
		/// 
		/// In-Memory (2 byte aligned): 4
		/// 
		///</summary>		
		public long etminschemaver
		{
			get
			{
				return _etminschemaver;
			}
			set
			{
				setFieldIfDifferent<long>(ref _etminschemaver, value, "etminschemaver");
			}
			
		}

		/// <summary>
		/// etmaxschemaver - integer
		/// 
		/// Data type: integer
		/// 
		/// Max length = 4
		/// 
		/// In-Memory (2 byte aligned): 4
		/// 
		///</summary>		
		public long etmaxschemaver
		{
			get
			{
				return _etmaxschemaver;
			}
			set
			{
				setFieldIfDifferent<long>(ref _etmaxschemaver, value, "etmaxschemaver");
			}
			
		}

		/// <summary>
		/// etpatchverdelta - integer
		/// 
		/// Data type: integer
		/// 
		/// Max length = 4
		/// 
		/// In-Memory (2 byte aligned): 4
		/// 
		///</summary>		
        public long etpatchverdelta
		{
			get
			{
				return _etpatchverdelta;
			}
			set
			{
				setFieldIfDifferent<long>(ref _etpatchverdelta, value, "etpatchverdelta");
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
				// The name is built lazily from the class name, so it follows this class's name.
				// The name passed to the TableDefinition below is a separate literal, so keep the
				// two in step when renaming. Two threads racing here compute the same string, so
				// the race is harmless.
				if (_tableName == null)
				{
					_tableName = typeof(entityquerysort).Name;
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
			// The mapper receives each backing field by reference, so reads and writes go straight
			// into the fields and skip the change-tracked setters. The order matches the column
			// definitions and the Columns list.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
				{
					objectMapper.MapColumn(ref _entityquerysrtnum, Columns.ENTITYQUERYSRTNUM);
					objectMapper.MapColumn(ref _entityquerynum, Columns.ENTITYQUERYNUM);
					objectMapper.MapColumn(ref _etfieldaddress, Columns.ETFIELDADDRESS);
					objectMapper.MapColumn(ref _etascending, Columns.ETASCENDING);
					objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
					objectMapper.MapColumn(ref _etminschemaver, Columns.ETMINSCHEMAVER);
					objectMapper.MapColumn(ref _etmaxschemaver, Columns.ETMAXSCHEMAVER);
					objectMapper.MapColumn(ref _etpatchverdelta, Columns.ETPATCHVERDELTA);
				});
		}

		#endregion //End Sprite Methods

		/// <summary>
		/// This is built once when the type is first used. The nested Columns class reads it, so it
		/// must be assigned here and must not be made lazy or moved.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		#region Initialize Table
		internal static TableDefinition initTableDef()
		{
			// Keep the primary key at position 0, because the unique index below picks it as
			// columnDefs[0]. Each Property string must equal the name of its private field.
			ColumnDefinition[] columnDefs = new ColumnDefinition[] {
				new ColumnDefinition("entityquerysrtnum", DataType.INTEGER)
				{
					// Only the primary key carries a non-zero MaxNumKey. The other columns use 0.
					Property = "_entityquerysrtnum",
					IsPrimary = true, 
					IsIdentity = false, 
					MaxNumKey = 552
				},
				new ColumnDefinition("entityquerynum", DataType.INTEGER)
				{
					Property = "_entityquerynum",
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
				new ColumnDefinition("etascending", DataType.INTEGER)
				{
					Property = "_etascending",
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
				new ColumnDefinition("flags", DataType.INTEGER)
				{
					Property = "_flags",
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition("etminschemaver", DataType.INTEGER)
				{
					Property = "_etminschemaver",
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition("etmaxschemaver", DataType.INTEGER)
				{
					Property = "_etmaxschemaver",
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition("etpatchverdelta", DataType.INTEGER)
				{
					Property = "_etpatchverdelta",
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
			};

			// A single unique index on the primary key alone. Duplicate entityquerysrtnum values
			// are rejected.
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition("entityquerysort1",
					new ColumnDefinition[] {columnDefs[0]}, DbSpace.INDEX)
				{
					IsUnique = true
				},
			};

			// The last argument is passed through to the table definition as it stands.
			return new TableDefinition("entityquerysort",
				columnDefs, indexDefs, DbSpace.DATA, typeof(entityquerysort), "dranerel");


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
			// Zero means no key has been assigned yet. A row that already has a key keeps it, so
			// calling this again never renumbers an existing row.
			if (entityquerysrtnum == 0)
			{
				// The key comes from the named legacy key sequence for the given data source, not
				// from a database identity column. IsIdentity is false above.
				// This goes through the property so that the new key is change-tracked like any
				// other edit.
				this.entityquerysrtnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EntityQuerySrtNum);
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
		public entityquerysort()
		{
		}


		/// <summary>A static instance of the QualifiedColumn class, that should be used
		/// when referencing column in an SqlParameter to avoid excess instances.</summary>
		public static class Columns
		{
			/// <summary>
			/// Each column object is bound to _tableDef, which the outer type has set by the time
			/// these initialisers run.
			/// </summary>
			public static readonly IntegerColumn ENTITYQUERYSRTNUM = DatabaseColumn.Create<IntegerColumn>("entityquerysrtnum", _tableDef);
			public static readonly IntegerColumn ENTITYQUERYNUM = DatabaseColumn.Create<IntegerColumn>("entityquerynum", _tableDef);
			public static readonly CharColumn ETFIELDADDRESS = DatabaseColumn.Create<CharColumn>("etfieldaddress", _tableDef);
			public static readonly IntegerColumn ETASCENDING = DatabaseColumn.Create<IntegerColumn>("etascending", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn ETMINSCHEMAVER = DatabaseColumn.Create<IntegerColumn>("etminschemaver", _tableDef);
			public static readonly IntegerColumn ETMAXSCHEMAVER = DatabaseColumn.Create<IntegerColumn>("etmaxschemaver", _tableDef);
			public static readonly IntegerColumn ETPATCHVERDELTA = DatabaseColumn.Create<IntegerColumn>("etpatchverdelta", _tableDef);
			/// <summary>
			/// The All list follows the column definition order. Add any new column both here and
			/// in the map action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ENTITYQUERYSRTNUM, ENTITYQUERYNUM, ETFIELDADDRESS, ETASCENDING, SEQNUM, FLAGS, ETMINSCHEMAVER, ETMAXSCHEMAVER, ETPATCHVERDELTA });
		}
		///<summary>A class that holds all the Constants for the Columns.</summary>
		public static class ColumnNames
		{
			public const string ENTITYQUERYSRTNUM = "entityquerysrtnum";
			public const string ENTITYQUERYNUM = "entityquerynum";
			public const string ETFIELDADDRESS = "etfieldaddress";
			public const string ETASCENDING = "etascending";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
			public const string ETMINSCHEMAVER = "etminschemaver";
			public const string ETMAXSCHEMAVER = "etmaxschemaver";
			public const string ETPATCHVERDELTA = "etpatchverdelta";

		}



		static string _tableName;
	} // End class entityquerysort

}
