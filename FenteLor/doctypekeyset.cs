namespace FenteLor
{
	using System;
	using System.Linq;
	using Meldanix.Data;
	/// <summary>
	/// Defines Document Type data from Document Type Indexing Fields.
	/// </summary>
	[Serializable]
	public sealed class doctypekeyset : DataObject
	{
		/// <summary><para>Gets the table definition object that describes the doctypekeyset table.</para></summary>
		/// <returns>The TableDefinition object that contains the definition of the doctypekeyset table.</returns>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// Returns the single static definition shared by every doctypekeyset instance.
			return doctypekeyset._tableDef;
		}
		/// <summary>
		/// First part of a three-column primary key. A given itemtypenum can appear in several
		/// rows.
		/// </summary>
		private long _itemtypenum;
		/// <summary>
		/// Gets or sets the itemtypenum property for the doctypekeyset type.
		/// The itemtypenum property type is long.
		/// </summary>
		public long itemtypenum
		{
			get
			{
				return this._itemtypenum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._itemtypenum, value, "itemtypenum");
			}
		}
		/// <summary>
		/// Second key column. It is a long in code but SmallInt in the database.
		/// </summary>
		private long _iskeytypegroup;
		/// <summary>
		/// Gets or sets the iskeytypegroup property for the doctypekeyset type.
		/// The iskeytypegroup property type is long.
		/// </summary>
		public long iskeytypegroup
		{
			get
			{
				return this._iskeytypegroup;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._iskeytypegroup, value, "iskeytypegroup");
			}
		}
		/// <summary>
		/// Third key column. A row is identified only by the full triple of itemtypenum,
		/// iskeytypegroup and keysettablenum.
		/// </summary>
		private long _keysettablenum;
		/// <summary>
		/// Gets or sets the keysettablenum property for the doctypekeyset type.
		/// The keysettablenum property type is long.
		/// </summary>
		public long keysettablenum
		{
			get
			{
				return this._keysettablenum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._keysettablenum, value, "keysettablenum");
			}
		}
		private static string _tableName;
		/// <summary>
		/// Gets the name of the database table that stores doctypekeyset records.
		/// </summary>
		public static string TableName
		{
			get
			{
				// Lazy initialization. Racing first reads store the same string.
				if (doctypekeyset._tableName == null)
				{
					// Taken from the class name, which must stay equal to the "doctypekeyset"
					// literal in initTableDef.
					doctypekeyset._tableName = typeof(FenteLor.doctypekeyset).Name;
				}
				return doctypekeyset._tableName;
			}
		}
		/// <summary>
		/// Column definitions for this data object.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// All three key fields must be mapped, or rows cannot be matched on load and save.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _iskeytypegroup, Columns.ISKEYTYPEGROUP);
				objectMapper.MapColumn(ref _keysettablenum, Columns.KEYSETTABLENUM);
			});
		}
		/// <summary>
		/// Performs the processing required to find the first unused key in a MaxnumKey column.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source that this object will be saved in. Passed to calls to MaxnumKeys.GetUnreservedKey.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		/// <summary>
		/// Performs the processing required to use a nonstandard method to generate new primary keys for a record.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Standard key generation is used. All three key values come from the caller, since no
			// MaxNumKey is set.
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Initializes the table definition used for the doctypekeyset table.
		/// </summary>
		/// <returns>The TableDefinition object for doctypekeyset.</returns>
		internal static TableDefinition initTableDef()
		{
			// All three columns are marked IsPrimary, forming a composite key.
			ColumnDefinition[] columns =
			{
				new ColumnDefinition("itemtypenum", DataType.SmallInt)
				{
					Property = "_itemtypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("iskeytypegroup", DataType.SmallInt)
				{
					Property = "_iskeytypegroup",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("keysettablenum", DataType.SmallInt)
				{
					Property = "_keysettablenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// The index covers only columns[0], which is itemtypenum. It is not unique, because
			// many rows share a document type; it speeds lookups by type.
			IndexDefinition[] indexes =
			{
				new IndexDefinition("doctypekeyset1", new ColumnDefinition[] { columns[0] }, DbSpace.Main)
			};
			// Placed in DbSpace.Main and bound to doctypekeyset.
			return new TableDefinition("doctypekeyset", columns, indexes, DbSpace.Main, typeof(FenteLor.doctypekeyset), "dranerel");
		}
		/// <summary>
		/// Initializes a new instance of the doctypekeyset class with default values.
		/// </summary>
		public doctypekeyset()
		{
		}

		/// <summary>
		/// Static reference to the table definition of this data object.
		/// </summary>
		[NonSerialized]
		static TableDefinition _tableDef = doctypekeyset.initTableDef();

		/// <summary>
		/// Static references to all columns.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Reference to itemtypenum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
			/// <summary>
			/// Reference to iskeytypegroup column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ISKEYTYPEGROUP = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("iskeytypegroup", _tableDef);
			/// <summary>
			/// Reference to keysettablenum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn KEYSETTABLENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysettablenum", _tableDef);
			/// <summary>
			/// Reference to all columns in this data object.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, ISKEYTYPEGROUP, KEYSETTABLENUM });
		}
		/// <summary>
		/// Static reference to all column names.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Reference to the itemtypenum column name.
			/// </summary>
			public const string ITEMTYPENUM = "itemtypenum";
			/// <summary>
			/// Reference to the iskeytypegroup column name.
			/// </summary>
			public const string ISKEYTYPEGROUP = "iskeytypegroup";
			/// <summary>
			/// Reference to the keysettablenum column name.
			/// </summary>
			public const string KEYSETTABLENUM = "keysettablenum";
		}
	}
}
