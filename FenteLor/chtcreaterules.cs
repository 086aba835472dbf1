/*
 * Maps one row of the chtcreaterules table, six long columns keyed by chtcreaterulenum, onto a
 * serializable data object. initTableDef builds the schema once into the shared static _tableDef,
 * which GetTableDefinition returns and the nested Columns class uses to create its column objects.
 * InitializeColumns binds each backing field by reference to those columns, and setters pass
 * writes to setFieldIfDifferent with the column name. SetMaxnumKey takes a key from KeyGenerator
 * only while chtcreaterulenum is 0.
 */
#region using statements

using System;


using Meldanix.Data;

#endregion using statements

namespace FenteLor
{
	// Summary description for chtcreaterules.
	[Serializable]
	public sealed class chtcreaterules : Meldanix.Data.DataObject
	{

		/// <summary>
		/// Built once during static initialization and shared by every instance and by every
		/// Columns field.
		/// </summary>
		[NonSerialized] // Because this is static, we do not want it serialized. 
		private static TableDefinition _tableDef = initTableDef();

		#region class constructor 

		protected internal override TableDefinition GetTableDefinition()
		{
		    return _tableDef;
		}

		#endregion


		#region field declarations 

		/// <summary>
		/// A value of 0 means no key has been assigned yet, and SetMaxnumKey relies on that.
		/// </summary>
		private long _chtcreaterulenum;
		private long _facilitynum;
		private long _dptnum;
		private long _unitnum;
		private long _admittypenum;
		/// <summary>
		/// Stored as a long like the other columns, and nothing in this class checks its range.
		/// </summary>
		private long _dischargedays;
		private static string _tableName;

		#endregion


		#region properties 

		// Primary Key PROPERTY
		public long chtcreaterulenum 
		{ 
			get { return _chtcreaterulenum; }
			// This name string matches the column name in initTableDef, Columns and ColumnNames,
			// so a rename has to change each of them.
			set { setFieldIfDifferent(ref _chtcreaterulenum, value, "chtcreaterulenum"); }
		}

		// Not Null PROPERTY
		public long facilitynum 
		{ 
			get { return _facilitynum; }
			set { setFieldIfDifferent(ref _facilitynum, value, "facilitynum"); }
		}

		// Not Null PROPERTY
		public long dptnum 
		{ 
			get { return _dptnum; }
			set { setFieldIfDifferent(ref _dptnum, value, "dptnum"); }
		}

		// Not Null PROPERTY
		public long unitnum 
		{ 
			get { return _unitnum; }
			set { setFieldIfDifferent(ref _unitnum, value, "unitnum"); }
		}

		// Not Null PROPERTY
		public long admittypenum 
		{ 
			get { return _admittypenum; }
			set { setFieldIfDifferent(ref _admittypenum, value, "admittypenum"); }
		}

		// Not Null PROPERTY
		public long dischargedays 
		{ 
			get { return _dischargedays; }
			set { setFieldIfDifferent(ref _dischargedays, value, "dischargedays"); }
		}
		// property for TableName constant on chtcreaterules.

		/// <summary>
		/// Maps to the SQL table named 'chtcreaterules'
		/// </summary>
		public static string TableName
		{
			get
			{
				// On the first call this stores typeof(chtcreaterules).Name, which equals the
				// "chtcreaterules" passed to initTableDef. Concurrent first calls write the same
				// string.
				if (_tableName == null)
				{
					// This table name has no special characters that would need to be escaped.
					_tableName = typeof(chtcreaterules).Name;
				}
				return _tableName;
			}
		}

		#endregion properties


		#region enterAndLeaveMethods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// There are six MapColumn calls in columnDefinitions order, and any field not listed
			// here stays unbound to its column.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _chtcreaterulenum, Columns.CHTCREATERULENUM);
				objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
				objectMapper.MapColumn(ref _dptnum, Columns.DPTNUM);
				objectMapper.MapColumn(ref _unitnum, Columns.UNITNUM);
				objectMapper.MapColumn(ref _admittypenum, Columns.ADMITTYPENUM);
				objectMapper.MapColumn(ref _dischargedays, Columns.DISCHARGEDAYS);
			});
		}


		#region NotNullColumns

		#endregion NotNullColumns
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// For example, a new rule with key 0 receives a generated value, while a rule already
			// set to 7 keeps 7.
			if (chtcreaterulenum == 0)
			{
                chtcreaterulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ChtCreateRuleNum);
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
			// Only the primary key column has IsPrimary true and a nonzero MaxNumKey, and every
			// column is DataType.Long.
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[]
			{
				new ColumnDefinition("chtcreaterulenum", DataType.Long) { Property = "_chtcreaterulenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 183},
				new ColumnDefinition("facilitynum", DataType.Long) { Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("dptnum", DataType.Long) { Property = "_dptnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("unitnum", DataType.Long) { Property = "_unitnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("admittypenum", DataType.Long) { Property = "_admittypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("dischargedays", DataType.Long) { Property = "_dischargedays", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			};

			// index definitions
			IndexDefinition[] indexDefinitions = new IndexDefinition[]
			{
			};

			// The index array is empty, so this definition declares no index at all, not even on
			// the primary key. The table is placed in DbSpace.SchemaData.
			return new TableDefinition("chtcreaterules", columnDefinitions, indexDefinitions,
				DbSpace.SchemaData, typeof (chtcreaterules), "dranerel");
		}

		#endregion

		#region Columns Class
		/// <summary>
		/// These fields read _tableDef, and reading a static field of the outer class runs its
		/// static initialization first, so the definition already exists here.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn CHTCREATERULENUM = DatabaseColumn.Create<IntegerColumn>("chtcreaterulenum", _tableDef);
			public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
			public static readonly IntegerColumn DPTNUM = DatabaseColumn.Create<IntegerColumn>("dptnum", _tableDef);
			public static readonly IntegerColumn UNITNUM = DatabaseColumn.Create<IntegerColumn>("unitnum", _tableDef);
			public static readonly IntegerColumn ADMITTYPENUM = DatabaseColumn.Create<IntegerColumn>("admittypenum", _tableDef);
			public static readonly IntegerColumn DISCHARGEDAYS = DatabaseColumn.Create<IntegerColumn>("dischargedays", _tableDef);
			/// <summary>
			/// All lists the six columns in columnDefinitions order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CHTCREATERULENUM, FACILITYNUM, DPTNUM, UNITNUM, ADMITTYPENUM, DISCHARGEDAYS });
		}
		#endregion ColumnsClass

		#region ColumnNames Class
		public static class ColumnNames
		{
			/// <summary>
			/// These are const strings, which are copied into calling code at compile time, so a
			/// change here only reaches code that is recompiled.
			/// </summary>
			public const string CHTCREATERULENUM = "chtcreaterulenum";
			public const string FACILITYNUM = "facilitynum";
			public const string DPTNUM = "dptnum";
			public const string UNITNUM = "unitnum";
			public const string ADMITTYPENUM = "admittypenum";
			public const string DISCHARGEDAYS = "dischargedays";
		}
		#endregion ColumnNamesClass
	}
}
