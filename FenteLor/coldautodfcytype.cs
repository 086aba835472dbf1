namespace FenteLor
{
	using System;
	using Meldanix.Data;
	/// <summary>
	/// Data object used for managing internal program state and information in the imaging database.
	/// </summary>
    /// <remarks>
    /// Contains code for working with the
    /// coldautodfcytype table.
    /// </remarks>
	[Serializable]
	public sealed class coldautodfcytype : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// The name strings must equal the ColumnNames constants and the names in initTableDef.
			/// </summary>
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn PAGENUM = DatabaseColumn.Create<IntegerColumn>("pagenum", _tableDef);
			public static readonly IntegerColumn XPOS = DatabaseColumn.Create<IntegerColumn>("xpos", _tableDef);
			public static readonly IntegerColumn YPOS = DatabaseColumn.Create<IntegerColumn>("ypos", _tableDef);
			public static readonly IntegerColumn CREATEBASIS = DatabaseColumn.Create<IntegerColumn>("createbasis", _tableDef);
			/// <summary>
			/// Listed in the same order as cda in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ ITEMTYPENUM, PAGENUM, XPOS, YPOS, CREATEBASIS });
		}

		/// <summary>
		/// The setters pass these constants to setFieldIfDifferent to mark which column changed.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMTYPENUM = "itemtypenum";
			public const string PAGENUM = "pagenum";
			public const string XPOS = "xpos";
			public const string YPOS = "ypos";
			public const string CREATEBASIS = "createbasis";
		}

		/// <summary>
		/// Gets the table definition used for the current object.
		/// </summary>
		/// <returns>The <see cref="TableDefinition"/> for the <see cref="DataObject"/>.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _itemtypenum;
		private long _pagenum;
		private long _xpos;
		private long _ypos;
		private long _createbasis;
		/// <summary>
		/// Set on the first read of TableName and reused after that.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Gets or sets the itemtypenum value in an instance of this class.
		/// </summary>
		/// <value>The itemtypenum value in the <see cref="coldautodfcytype"/>.</value>
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				// Only a changed value goes through setFieldIfDifferent. The column name passed
				// here must match the field being set.
				setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM);
			}
		}
		
		/// <summary>
		/// Gets or sets the pagenum value in an instance of this class.
		/// </summary>
		/// <value>The pagenum value in the <see cref="coldautodfcytype"/>.</value>
		public long pagenum
		{
			get
			{
				return _pagenum;
			}
			set
			{
				setFieldIfDifferent(ref _pagenum, value, ColumnNames.PAGENUM);
			}
		}
		
		/// <summary>
		/// Gets or sets the xpos value in an instance of this class.
		/// </summary>
		/// <value>The xpos value in the <see cref="coldautodfcytype"/>.</value>
		public long xpos
		{
			get
			{
				return _xpos;
			}
			set
			{
				setFieldIfDifferent(ref _xpos, value, ColumnNames.XPOS);
			}
		}
		
		/// <summary>
		/// Gets or sets the ypos value in an instance of this class.
		/// </summary>
		/// <value>The ypos value in the <see cref="coldautodfcytype"/>.</value>
		public long ypos
		{
			get
			{
				return _ypos;
			}
			set
			{
				setFieldIfDifferent(ref _ypos, value, ColumnNames.YPOS);
			}
		}
		
		/// <summary>
		/// Gets or sets the createbasis value in an instance of this class.
		/// </summary>
		/// <value>The createbasis value in the <see cref="coldautodfcytype"/>.</value>
		public long createbasis
		{
			get
			{
				return _createbasis;
			}
			set
			{
				setFieldIfDifferent(ref _createbasis, value, ColumnNames.CREATEBASIS);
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
					// The class name doubles as the table name, so renaming the class changes the
					// table this object targets.
					_tableName = typeof(coldautodfcytype).Name;
				}
				return _tableName;
			}
		}
		
		/// <inheritdoc />
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The order and fields here must track cda. A field left out of the map is never read
			// from or written to the table.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);
				objectMapper.MapColumn(ref _xpos, Columns.XPOS);
				objectMapper.MapColumn(ref _ypos, Columns.YPOS);
				objectMapper.MapColumn(ref _createbasis, Columns.CREATEBASIS);
			});
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <inheritdoc />
		public override void SetMaxnumKey(string dataSourceName)
		{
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
			cda[0] = new ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer);
			// Must equal the private field name exactly, or the definition will not match the
			// mapped field.
			cda[0].Property = "_itemtypenum";
			cda[0].IsPrimary = false;
			cda[0].IsIdentity = false;
			cda[0].MaxNumKey = 0;
			cda[1] = new ColumnDefinition("pagenum", Meldanix.Data.DataType.Integer);
			cda[1].Property = "_pagenum";
			cda[1].IsPrimary = false;
			cda[1].IsIdentity = false;
			cda[1].MaxNumKey = 0;
			cda[2] = new ColumnDefinition("xpos", Meldanix.Data.DataType.Integer);
			cda[2].Property = "_xpos";
			cda[2].IsPrimary = false;
			cda[2].IsIdentity = false;
			cda[2].MaxNumKey = 0;
			cda[3] = new ColumnDefinition("ypos", Meldanix.Data.DataType.Integer);
			cda[3].Property = "_ypos";
			cda[3].IsPrimary = false;
			cda[3].IsIdentity = false;
			cda[3].MaxNumKey = 0;
			cda[4] = new ColumnDefinition("createbasis", Meldanix.Data.DataType.Integer);
			cda[4].Property = "_createbasis";
			cda[4].IsPrimary = false;
			cda[4].IsIdentity = false;
			cda[4].MaxNumKey = 0;
            // Defined with an empty index array and no primary column, so the table definition
            // itself does not stop duplicate rows for the same item type and page.
		    return new TableDefinition("coldautodfcytype", cda, new IndexDefinition[]{}, DbSpace.Default, typeof(coldautodfcytype), "dranerel");
		}
		// Empty constructor.
		public coldautodfcytype() { }	}
}
