namespace FenteLor
{
	using System;
	using Meldanix.Data;
	/// <summary>
	/// Data object used for managing internal program state and information in the imaging database.
	/// </summary>
    /// <remarks>
    /// Contains code for working with the
    /// compcorrectionitrules table.
    /// </remarks>
	[Serializable]
	public sealed class compcorrectionitrules : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Each name must equal the matching ColumnNames constant and the name in initTableDef.
			/// </summary>
			public static readonly IntegerColumn ITEMTYPERULENUM = DatabaseColumn.Create<IntegerColumn>("itemtyperulenum", _tableDef);
			public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Listed in the same order as cda, with the key column first.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ ITEMTYPERULENUM, FACILITYNUM, ITEMTYPENUM, FLAGS });
		}

		public static class ColumnNames
		{
			public const string ITEMTYPERULENUM = "itemtyperulenum";
			public const string FACILITYNUM = "facilitynum";
			public const string ITEMTYPENUM = "itemtypenum";
			/// <summary>
			/// The setters pass these constants so that changes are recorded against the right
			/// column.
			/// </summary>
			public const string FLAGS = "flags";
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
		private long _itemtypenum;
		private long _flags;
		private static string _tableName;

		/// <summary>
		/// Gets or sets the itemtyperulenum value in an instance of this class.
		/// </summary>
		/// <value>The itemtyperulenum value in the <see cref="compcorrectionitrules"/>.</value>
		public long itemtyperulenum
		{
			get
			{
				return _itemtyperulenum;
			}
			set
			{
				// SetMaxnumKey writes the generated key through this setter, so it is tracked as a
				// change.
				setFieldIfDifferent(ref _itemtyperulenum, value, ColumnNames.ITEMTYPERULENUM);
			}
		}
		
		/// <summary>
		/// Gets or sets the facilitynum value in an instance of this class.
		/// </summary>
		/// <value>The facilitynum value in the <see cref="compcorrectionitrules"/>.</value>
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
		/// Gets or sets the itemtypenum value in an instance of this class.
		/// </summary>
		/// <value>The itemtypenum value in the <see cref="compcorrectionitrules"/>.</value>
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
		/// Gets or sets the flags value in an instance of this class.
		/// </summary>
		/// <value>The flags value in the <see cref="compcorrectionitrules"/>.</value>
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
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
					// The table name comes from the class name, so renaming the class moves the
					// target table.
					_tableName = typeof(compcorrectionitrules).Name;
				}
				return _tableName;
			}
		}
		
		/// <inheritdoc />
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// A field left out of this map is never loaded or saved.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _itemtyperulenum, Columns.ITEMTYPERULENUM);
				objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <inheritdoc />
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means unassigned. A nonzero key is left as it is, so repeated calls do not draw
			// new keys.
			if(itemtyperulenum == 0)
			{
				// This is the same ItemTypeRuleNum counter that compchtitrules uses, so keys in
				// the two tables come from one shared sequence.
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
			ColumnDefinition[] cda = new ColumnDefinition[4];
			cda[0] = new ColumnDefinition("itemtyperulenum", Meldanix.Data.DataType.Integer);
			cda[0].Property = "_itemtyperulenum";
			// Marked primary together with the MaxNumKey setting below. No other column is.
			cda[0].IsPrimary = true;
			cda[0].IsIdentity = false;
			cda[0].MaxNumKey = 200;
			cda[1] = new ColumnDefinition("facilitynum", Meldanix.Data.DataType.Integer);
			cda[1].Property = "_facilitynum";
			cda[1].IsPrimary = false;
			cda[1].IsIdentity = false;
			cda[1].MaxNumKey = 0;
			cda[2] = new ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer);
			cda[2].Property = "_itemtypenum";
			cda[2].IsPrimary = false;
			cda[2].IsIdentity = false;
			cda[2].MaxNumKey = 0;
			cda[3] = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
			cda[3].Property = "_flags";
			cda[3].IsPrimary = false;
			cda[3].IsIdentity = false;
			// The flags column is a plain number here. Nothing in this class gives meaning to its
			// bits.
			cda[3].MaxNumKey = 0;
            IndexDefinition[] indexDefinitions = new IndexDefinition[]
            {
                new IndexDefinition("compcorrectionitrules1", new ColumnDefinition[]{cda[0]}, DbSpace.Default) { IsUnique = true },
            };

            // Placed in DbSpace.Default, unlike compchtitrules, which uses DatasetInformation.
		    return new TableDefinition("compcorrectionitrules", cda, indexDefinitions, DbSpace.Default, typeof(compcorrectionitrules), "dranerel");
		}
		// Empty constructor.
		public compcorrectionitrules() { }	}
}
