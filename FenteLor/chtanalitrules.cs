/*
 * Maps one row of the chtanalitrules table, six long columns keyed by itemtyperulenum, onto a
 * serializable data object. The static initTableDef builds the column and index schema once,
 * during static initialization, and both GetTableDefinition and the nested Columns class read that
 * shared _tableDef. Each property setter passes its write to setFieldIfDifferent along with the
 * column's name, and InitializeColumns binds each backing field by reference to its Columns entry.
 * SetMaxnumKey fills the primary key from KeyGenerator only while it is still 0.
 */
#region using statements

using System;


using Meldanix.Data;

#endregion using statements

namespace FenteLor
{
	// Summary description for chtanalitrules.
	[Serializable]
	public sealed class chtanalitrules : Meldanix.Data.DataObject
	{

		/// <summary>
		/// Built once by initTableDef during static initialization, so every instance and every
		/// Columns field share this one definition.
		/// </summary>
		[NonSerialized] // Because this is static, we do not want it serialized. 
		private static TableDefinition _tableDef = initTableDef();

		#region class constructor 

		/// <summary>
		/// Returns the shared static definition instead of building a new one, so every instance
		/// reports the same columns and indexes.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
		    return _tableDef;
		}

		#endregion


		#region field declarations 

		/// <summary>
		/// Starts at 0, which SetMaxnumKey treats as meaning no key has been assigned yet.
		/// </summary>
		private long _itemtyperulenum;
		private long _facilitynum;
		private long _itemtypenum;
		private long _flags;
		private long _rmprocesstype;
		private long _admittypenum;
		/// <summary>
		/// Holds the cached result of TableName and stays null until the getter first runs.
		/// </summary>
		private static string _tableName;

		#endregion


		#region properties 

		// Primary Key PROPERTY
		public long itemtyperulenum 
		{ 
			get { return _itemtyperulenum; }
			// This name string matches the column name used in initTableDef, Columns and
			// ColumnNames, and each is a separate literal, so renaming a column means changing
			// every one of them.
			set { setFieldIfDifferent(ref _itemtyperulenum, value, "itemtyperulenum"); }
		}

		// Not Null PROPERTY
		public long facilitynum 
		{ 
			get { return _facilitynum; }
			set { setFieldIfDifferent(ref _facilitynum, value, "facilitynum"); }
		}

		// Not Null PROPERTY
		public long itemtypenum 
		{ 
			get { return _itemtypenum; }
			set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}

		// Not Null PROPERTY
		public long flags 
		{ 
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		// Not Null PROPERTY
		public long rmprocesstype 
		{ 
			get { return _rmprocesstype; }
			set { setFieldIfDifferent(ref _rmprocesstype, value, "rmprocesstype"); }
		}

		// Not Null PROPERTY
		public long admittypenum 
		{ 
			get { return _admittypenum; }
			set { setFieldIfDifferent(ref _admittypenum, value, "admittypenum"); }
		}
		// property for TableName constant on chtanalitrules.

		/// <summary>
		/// Maps to the SQL table named 'chtanalitrules'
		/// </summary>
		public static string TableName
		{
			get
			{
				// On the first call this stores typeof(chtanalitrules).Name, which equals the
				// "chtanalitrules" passed to initTableDef, so renaming the class changes what
				// TableName returns. Concurrent first calls may each assign, but they all write
				// the same string.
				if (_tableName == null)
				{
					// This table name has no special characters that would need to be escaped.
					_tableName = typeof(chtanalitrules).Name;
				}
				return _tableName;
			}
		}

		#endregion properties


		#region enterAndLeaveMethods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The action captures this instance, so each MapColumn binds a field by reference to
			// its column. The calls follow columnDefinitions order, and a column added elsewhere
			// but not listed here is not bound to any field.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _itemtyperulenum, Columns.ITEMTYPERULENUM);
				objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _rmprocesstype, Columns.RMPROCESSTYPE);
				objectMapper.MapColumn(ref _admittypenum, Columns.ADMITTYPENUM);
			});
		}


		#region NotNullColumns

		#endregion NotNullColumns
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only a zero key is replaced. A new object with itemtyperulenum 0 gets a value from
			// KeyGenerator, while one already set to 42 keeps 42, and a second call does not
			// generate another key.
			if (itemtyperulenum == 0)
			{
                itemtyperulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ItemTypeRuleNum);
			}

		}


		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// This is fixed at false for every instance of this class.
				return false;
			}
		}

		#endregion enterAndLeaveMethods
		
		#region initTableDef

		internal static TableDefinition initTableDef()
		{
			// Only the primary key column has IsPrimary true and a nonzero MaxNumKey, and none of
			// the columns is an identity column.
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[]
			{
				new ColumnDefinition("itemtyperulenum", DataType.Long) { Property = "_itemtyperulenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 200},
				new ColumnDefinition("facilitynum", DataType.Long) { Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("itemtypenum", DataType.Long) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("flags", DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("rmprocesstype", DataType.Long) { Property = "_rmprocesstype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("admittypenum", DataType.Long) { Property = "_admittypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			};

			// index definitions
			IndexDefinition[] indexDefinitions = new IndexDefinition[]
			{
				new IndexDefinition("chtanalitrules1", new[] { columnDefinitions[0] }, DbSpace.SchemaData), // itemtyperulenum
				new IndexDefinition("chtanalitrules2", new[] { columnDefinitions[1],columnDefinitions[4]}, DbSpace.SchemaData) // facilitynum,rmprocesstype
			};

			// The indexes pick columns by array position: [0] is itemtyperulenum, and [1] with [4]
			// is facilitynum with rmprocesstype. Reordering columnDefinitions therefore changes
			// which columns they cover. Neither index sets IsUnique.
			return new TableDefinition("chtanalitrules", columnDefinitions, indexDefinitions,
				DbSpace.SchemaData, typeof (chtanalitrules), "dranerel");
		}

		#endregion

		#region Columns Class
		/// <summary>
		/// These fields read _tableDef, and reading a static field of the outer class runs its
		/// static initialization first, so the definition already exists when these fields are set.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ITEMTYPERULENUM = DatabaseColumn.Create<IntegerColumn>("itemtyperulenum", _tableDef);
			public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn RMPROCESSTYPE = DatabaseColumn.Create<IntegerColumn>("rmprocesstype", _tableDef);
			public static readonly IntegerColumn ADMITTYPENUM = DatabaseColumn.Create<IntegerColumn>("admittypenum", _tableDef);
			/// <summary>
			/// All lists the six columns in the same order as columnDefinitions.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPERULENUM, FACILITYNUM, ITEMTYPENUM, FLAGS, RMPROCESSTYPE, ADMITTYPENUM });
		}
		#endregion ColumnsClass

		#region ColumnNames Class
		public static class ColumnNames
		{
			/// <summary>
			/// These are const strings, which are copied into calling code at compile time, so a
			/// change here only reaches code that is recompiled.
			/// </summary>
			public const string ITEMTYPERULENUM = "itemtyperulenum";
			public const string FACILITYNUM = "facilitynum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string FLAGS = "flags";
			public const string RMPROCESSTYPE = "rmprocesstype";
			public const string ADMITTYPENUM = "admittypenum";
		}
		#endregion ColumnNamesClass
	}
}
