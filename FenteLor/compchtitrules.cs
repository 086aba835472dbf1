namespace FenteLor
{
	using System;
	using Meldanix.Data;
	/// <summary>
	/// Data object used for managing internal program state and information in the imaging database.
	/// </summary>
    /// <remarks>
    /// Contains code for working with the
    /// compchtitrules table.
    /// </remarks>
	[Serializable]
	public sealed class compchtitrules : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// The name strings must equal ColumnNames and the names in initTableDef.
			/// </summary>
			public static readonly IntegerColumn ITEMTYPERULENUM = DatabaseColumn.Create<IntegerColumn>("itemtyperulenum", _tableDef);
			public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
			public static readonly IntegerColumn ADMITTYPENUM = DatabaseColumn.Create<IntegerColumn>("admittypenum", _tableDef);
			public static readonly IntegerColumn DPTNUM = DatabaseColumn.Create<IntegerColumn>("dptnum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			/// <summary>
			/// Listed in the same order as cda. ITEMTYPERULENUM comes first because cda[0] is the
			/// key.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ ITEMTYPERULENUM, FACILITYNUM, ADMITTYPENUM, DPTNUM, ITEMTYPENUM });
		}

		/// <summary>
		/// The setters pass these constants so changes are recorded against the right column.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMTYPERULENUM = "itemtyperulenum";
			public const string FACILITYNUM = "facilitynum";
			public const string ADMITTYPENUM = "admittypenum";
			public const string DPTNUM = "dptnum";
			public const string ITEMTYPENUM = "itemtypenum";
		}

		/// <summary>
		/// Gets the table definition used for the current object.
		/// </summary>
		/// <returns>The <see cref="TableDefinition"/> for the <see cref="DataObject"/>.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _itemtyperulenum;
		private long _facilitynum;
		private long _admittypenum;
		private long _dptnum;
		private long _itemtypenum;
		private static string _tableName;

		/// <summary>
		/// Gets or sets the itemtyperulenum value in an instance of this class.
		/// </summary>
		/// <value>The itemtyperulenum value in the <see cref="compchtitrules"/>.</value>
		public long itemtyperulenum
		{
			get
			{
				return _itemtyperulenum;
			}
			set
			{
				// SetMaxnumKey assigns through this setter, so a generated key is recorded as a
				// change like any other.
				setFieldIfDifferent(ref _itemtyperulenum, value, ColumnNames.ITEMTYPERULENUM);
			}
		}
		
		/// <summary>
		/// Gets or sets the facilitynum value in an instance of this class.
		/// </summary>
		/// <value>The facilitynum value in the <see cref="compchtitrules"/>.</value>
		public long facilitynum
		{
			get
			{
				return _facilitynum;
			}
			set
			{
				setFieldIfDifferent(ref _facilitynum, value, ColumnNames.FACILITYNUM);
			}
		}
		
		/// <summary>
		/// Gets or sets the admittypenum value in an instance of this class.
		/// </summary>
		/// <value>The admittypenum value in the <see cref="compchtitrules"/>.</value>
		public long admittypenum
		{
			get
			{
				return _admittypenum;
			}
			set
			{
				setFieldIfDifferent(ref _admittypenum, value, ColumnNames.ADMITTYPENUM);
			}
		}
		
		/// <summary>
		/// Gets or sets the dptnum value in an instance of this class.
		/// </summary>
		/// <value>The dptnum value in the <see cref="compchtitrules"/>.</value>
		public long dptnum
		{
			get
			{
				return _dptnum;
			}
			set
			{
				setFieldIfDifferent(ref _dptnum, value, ColumnNames.DPTNUM);
			}
		}
		
		/// <summary>
		/// Gets or sets the itemtypenum value in an instance of this class.
		/// </summary>
		/// <value>The itemtypenum value in the <see cref="compchtitrules"/>.</value>
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM);
			}
		}
		
		/// <summary>
		/// Property that returns the name of the table to target for the DataObject. Pass this
		/// value in the second argument to DataObject's Attach(DbX, long, bool) method.
		/// </summary>
		/// <value>A string that is the name of the object's table.</value>
		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					// The class name is also the table name used in initTableDef.
					_tableName = typeof(compchtitrules).Name;
				}
				return _tableName;
			}
		}
		
		/// <inheritdoc />
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Every field needs a MapColumn line here. The key field must stay mapped or generated
			// keys will not be stored.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _itemtyperulenum, Columns.ITEMTYPERULENUM);
				objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
				objectMapper.MapColumn(ref _admittypenum, Columns.ADMITTYPENUM);
				objectMapper.MapColumn(ref _dptnum, Columns.DPTNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
			});
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <inheritdoc />
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key yet. A key that is already set, whether loaded or assigned by the
			// caller, is kept, and calling this again does nothing.
			if(itemtyperulenum == 0)
			{
				// Draws from the ItemTypeRuleNum legacy counter. compcorrectionitrules uses the
				// same counter, so keys are drawn from one shared sequence across both tables.
				itemtyperulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ItemTypeRuleNum);
			}
		}

		/// <inheritdoc />
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cda = new ColumnDefinition[5];
			cda[0] = new ColumnDefinition("itemtyperulenum", Meldanix.Data.DataType.Integer);
			cda[0].Property = "_itemtyperulenum";
			// The only primary column. MaxNumKey is nonzero only here, and it goes with the key
			// that SetMaxnumKey generates.
			cda[0].IsPrimary = true;
			cda[0].IsIdentity = false;
			// Left as given. The other columns carry 0.
			cda[0].MaxNumKey = 200;
			cda[1] = new ColumnDefinition("facilitynum", Meldanix.Data.DataType.Integer);
			cda[1].Property = "_facilitynum";
			cda[1].IsPrimary = false;
			cda[1].IsIdentity = false;
			cda[1].MaxNumKey = 0;
			cda[2] = new ColumnDefinition("admittypenum", Meldanix.Data.DataType.Integer);
			cda[2].Property = "_admittypenum";
			cda[2].IsPrimary = false;
			cda[2].IsIdentity = false;
			cda[2].MaxNumKey = 0;
			cda[3] = new ColumnDefinition("dptnum", Meldanix.Data.DataType.Integer);
			cda[3].Property = "_dptnum";
			cda[3].IsPrimary = false;
			cda[3].IsIdentity = false;
			cda[3].MaxNumKey = 0;
			cda[4] = new ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer);
			cda[4].Property = "_itemtypenum";
			cda[4].IsPrimary = false;
			cda[4].IsIdentity = false;
			cda[4].MaxNumKey = 0;
            IndexDefinition[] indexDefinitions = new IndexDefinition[]
            {
                new IndexDefinition("compchtitrules1", new ColumnDefinition[]{cda[0]}, DbSpace.DatasetInformation) { IsUnique = true },
            };

            // The table and its index both sit in DbSpace.DatasetInformation, not Default as in
            // the other tables shown.
		    return new TableDefinition("compchtitrules", cda, indexDefinitions, DbSpace.DatasetInformation, typeof(compchtitrules), "dranerel");
		}
		// Empty constructor.
		public compchtitrules() { }	}
}
