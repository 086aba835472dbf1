using System;
using Meldanix.Data;

///<summary>
///This is the FenteLor.entityrelationship class. It was generated
///to accompany the dbsprite tool.
///</summary>
namespace FenteLor
{
	/// <summary>
	/// One row of the entityrelationship table. It follows the same pattern as the other schema
	/// objects: change-tracked properties, a static table definition and legacy key generation.
	/// </summary>
	[Serializable()]
	public sealed class entityrelationship : DataObject
	{
		//
		// Data members with accessors
		//
		#region Accessors
		private long _etrelationshipnum;
		/// <summary>
		/// The three name columns start from the shared default string, not null. They are declared
		/// as char(100), char(60) and char(60), and no setter here enforces those lengths.
		/// </summary>
		private string _etdisplayname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _ettypename = Common.Default.ONBASE_DEFAULT_STRING;
		private string _etrelatedtypename = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Declared as a long, but the column is a 4-byte integer. The join codes listed on the
		/// property fit easily.
		/// </summary>
		private long _etjointype;
		private long _etvisibility;
		private long _flags;
		private long _etminschemaver;
		private long _etmaxschemaver;
		private long _etpatchverdelta;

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
				// The change is recorded only when the value actually differs. Writing the same
				// key again leaves the row's change state as it was.
				setFieldIfDifferent<long>(ref _etrelationshipnum, value, "etrelationshipnum");
			}
			
		}

		/// <summary>
		/// etdisplayname - char(100)
		/// 
		/// Data type: character
		/// 
		/// Max length = 100
		/// 
		/// In-Memory (2 byte aligned): 100
		/// 
		///</summary>		
		///<remarks>
		///The display name (human readable) used to show this relationship
		/// (e.g. in dialogs when doing an advanced search)
		///</remarks>		
		public string etdisplayname
		{
			get
			{
				return _etdisplayname;
			}
			set
			{
				setFieldIfDifferent<string>(ref _etdisplayname, value, "etdisplayname");
			}
			
		}

		/// <summary>
		/// ettypename - char(60)
		/// 
		/// Data type: character
		/// 
		/// Max length = 60
		/// 
		/// In-Memory (2 byte aligned): 60
		/// 
		///</summary>		
		///<remarks>
		///The Type name that the enterelationship is a member of.
		///</remarks>		
		public string ettypename
		{
			get
			{
				return _ettypename;
			}
			set
			{
				setFieldIfDifferent<string>(ref _ettypename, value, "ettypename");
			}
			
		}

		/// <summary>
		/// etrelatedtypename - char(60)
		/// 
		/// Data type: character
		/// 
		/// Max length = 60
		/// 
		/// In-Memory (2 byte aligned): 60
		/// 
		///</summary>		
		///<remarks>
		///The Type Name that this relationship will join to (e.g. the
		///entityrelationship might be a member of the subscriber type,
		///but join to the regions type.
		///</remarks>		
		public string etrelatedtypename
		{
			get
			{
				return _etrelatedtypename;
			}
			set
			{
				setFieldIfDifferent<string>(ref _etrelatedtypename, value, "etrelatedtypename");
			}
			
		}

		/// <summary>
		/// etjointype - integer
		/// 
		/// Data type: integer
		/// 
		/// Max length = 4
		/// 
		/// In-Memory (2 byte aligned): 4
		/// 
		///</summary>		
		///<remarks>
		///1001 - Inner Join
		///2001 - Left Outer Join
		///3001 - Right Outer Join
		///</remarks>		
		public long etjointype
		{
			get
			{
				return _etjointype;
			}
			set
			{
				// The setter accepts any long. Nothing here restricts it to the join codes listed
				// above.
				setFieldIfDifferent<long>(ref _etjointype, value, "etjointype");
			}
			
		}

		/// <summary>
		/// etvisibility - integer
		/// 
		/// Data type: integer
		/// 
		/// Max length = 4
		/// 
		/// In-Memory (2 byte aligned): 4
		/// 
		///</summary>		
		///<remarks>
		///Whether or not the relationship is visible in the client (1011)
		///</remarks>		
		public long etvisibility
		{
			get
			{
				return _etvisibility;
			}
			set
			{
				setFieldIfDifferent<long>(ref _etvisibility, value, "etvisibility");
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
				// The name is built lazily from the class name. The TableDefinition below uses its
				// own literal, so both must change together if the class is renamed. Threads
				// racing here compute the same string.
				if (_tableName == null)
				{
					_tableName = typeof(entityrelationship).Name;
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
			// Fields are mapped by reference, so data loaded through the mapper skips the
			// change-tracked setters. The mapping order mirrors the column definitions.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
				{
					objectMapper.MapColumn(ref _etrelationshipnum, Columns.ETRELATIONSHIPNUM);
					objectMapper.MapColumn(ref _etdisplayname, Columns.ETDISPLAYNAME);
					objectMapper.MapColumn(ref _ettypename, Columns.ETTYPENAME);
					objectMapper.MapColumn(ref _etrelatedtypename, Columns.ETRELATEDTYPENAME);
					objectMapper.MapColumn(ref _etjointype, Columns.ETJOINTYPE);
					objectMapper.MapColumn(ref _etvisibility, Columns.ETVISIBILITY);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
					objectMapper.MapColumn(ref _etminschemaver, Columns.ETMINSCHEMAVER);
					objectMapper.MapColumn(ref _etmaxschemaver, Columns.ETMAXSCHEMAVER);
					objectMapper.MapColumn(ref _etpatchverdelta, Columns.ETPATCHVERDELTA);
				});
		}

		#endregion //End Sprite Methods

		/// <summary>
		/// This is assigned during type initialisation. Columns below reads it, so it must stay an
		/// eagerly assigned static.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		#region Initialize Table
		internal static TableDefinition initTableDef()
		{
			// The primary key must stay first, because the unique index takes columnDefs[0]. Each
			// Property string must match its private field's name exactly.
			ColumnDefinition[] columnDefs = new ColumnDefinition[] {
				new ColumnDefinition("etrelationshipnum", DataType.INTEGER)
				{
					// etrelationshipnum is the only column with a non-zero MaxNumKey. Rows in
					// entityrelconstraint refer to it through their own etrelationshipnum column.
					Property = "_etrelationshipnum",
					IsPrimary = true, 
					IsIdentity = false, 
					MaxNumKey = 687
				},
				new ColumnDefinition("etdisplayname", DataType.CHARACTER, 100)
				{
					Property = "_etdisplayname",
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition("ettypename", DataType.CHARACTER, 60)
				{
					Property = "_ettypename",
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition("etrelatedtypename", DataType.CHARACTER, 60)
				{
					Property = "_etrelatedtypename",
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition("etjointype", DataType.INTEGER)
				{
					Property = "_etjointype",
					IsPrimary = false, 
					IsIdentity = false, 
					MaxNumKey = 0
				},
				new ColumnDefinition("etvisibility", DataType.INTEGER)
				{
					Property = "_etvisibility",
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

			// A unique index on etrelationshipnum alone. Two rows can't share a relationship
			// number.
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition("entityrelationship1",
					new ColumnDefinition[] {columnDefs[0]}, DbSpace.INDEX)
				{
					IsUnique = true
				},
			};

			return new TableDefinition("entityrelationship",
				columnDefs, indexDefs, DbSpace.DATA, typeof(entityrelationship), "dranerel");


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
			// Zero marks an unassigned key. Rows that are already numbered are left untouched, so
			// repeated calls are harmless.
			if (etrelationshipnum == 0)
			{
				// This draws the next value from the ETRelationshipNum legacy key sequence for
				// this data source. The column is not an identity column.
				// Assigned through the property so that the generated key counts as a tracked
				// change.
				this.etrelationshipnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ETRelationshipNum);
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
		public entityrelationship()
		{
		}


		/// <summary>A static instance of the QualifiedColumn class, that should be used
		/// when referencing column in an SqlParameter to avoid excess instances.</summary>
		public static class Columns
		{
			/// <summary>
			/// These columns are bound to _tableDef, which the outer type initialiser has already
			/// set by the time this class is first touched.
			/// </summary>
			public static readonly IntegerColumn ETRELATIONSHIPNUM = DatabaseColumn.Create<IntegerColumn>("etrelationshipnum", _tableDef);
			public static readonly CharColumn ETDISPLAYNAME = DatabaseColumn.Create<CharColumn>("etdisplayname", _tableDef);
			public static readonly CharColumn ETTYPENAME = DatabaseColumn.Create<CharColumn>("ettypename", _tableDef);
			public static readonly CharColumn ETRELATEDTYPENAME = DatabaseColumn.Create<CharColumn>("etrelatedtypename", _tableDef);
			public static readonly IntegerColumn ETJOINTYPE = DatabaseColumn.Create<IntegerColumn>("etjointype", _tableDef);
			public static readonly IntegerColumn ETVISIBILITY = DatabaseColumn.Create<IntegerColumn>("etvisibility", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn ETMINSCHEMAVER = DatabaseColumn.Create<IntegerColumn>("etminschemaver", _tableDef);
			public static readonly IntegerColumn ETMAXSCHEMAVER = DatabaseColumn.Create<IntegerColumn>("etmaxschemaver", _tableDef);
			public static readonly IntegerColumn ETPATCHVERDELTA = DatabaseColumn.Create<IntegerColumn>("etpatchverdelta", _tableDef);
			/// <summary>
			/// The All list keeps the column definition order. A column added in one place must
			/// also be added to the map action and to initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ETRELATIONSHIPNUM, ETDISPLAYNAME, ETTYPENAME, ETRELATEDTYPENAME, ETJOINTYPE, ETVISIBILITY, FLAGS, ETMINSCHEMAVER, ETMAXSCHEMAVER, ETPATCHVERDELTA });
		}
		///<summary>A class that holds all the Constants for the Columns.</summary>
		public static class ColumnNames
		{
			public const string ETRELATIONSHIPNUM = "etrelationshipnum";
			public const string ETDISPLAYNAME = "etdisplayname";
			public const string ETTYPENAME = "ettypename";
			public const string ETRELATEDTYPENAME = "etrelatedtypename";
			public const string ETJOINTYPE = "etjointype";
			public const string ETVISIBILITY = "etvisibility";
			public const string FLAGS = "flags";
			public const string ETMINSCHEMAVER = "etminschemaver";
			public const string ETMAXSCHEMAVER = "etmaxschemaver";
			public const string ETPATCHVERDELTA = "etpatchverdelta";

		}



		static string _tableName;
	} // End class entityrelationship

}
