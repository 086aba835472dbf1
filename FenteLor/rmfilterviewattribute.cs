namespace FenteLor
{
	using System;
	using Meldanix.Data;
	using Meldanix.Data.SqlServer;

	/// <summary>
	/// A persistent representation of a row in the rmfilterviewattribute table.
	/// </summary>
	/// <remarks>
	/// Table Definition:
	/// 
	/// [rmfilterviewattribute]
	///  [filterviewattributeid][int](0)
	///  [dataaddress][char](255)
	///  [filterviewdataformat][char](50)
	///  [displayformat][int](0)
	///  [filterid][int](0)
	///  [headingname][char](255)
	///  [sequenceid][int](0)
	///  [width][int](0)
	///  [flags][int](0)
	///  
	/// Indexes
	///	 [rmfilterviewattribute1] (unique: True, name: dranerel) on (filterviewattributeid)
	/// 
	/// </remarks>
	[Serializable]
	public sealed class rmfilterviewattribute : DataObject
	{
		/// <summary>
		/// filterviewattributeid is the primary column, and the index built in initTableDef keeps
		/// it unique.
		/// </summary>
		private long _filterviewattributeid;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// String fields start at the shared default string rather than null, so a new object never
		/// maps a null into these char columns.
		/// </summary>
		private string _dataaddress = Common.Default.ONBASE_DEFAULT_STRING;
		private string _filterviewdataformat = Common.Default.ONBASE_DEFAULT_STRING;
		private long _displayformat;
		private long _filterid;
		private string _headingname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _sequenceid;
		private long _width;
		private long _flags;
		private static string _tableName;

		/// <summary>
		/// Provides access to the definition of the database table this class represents.
		/// </summary>
		/// <returns>Returns the table definition.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Table column name constants for Object Schema Query usage.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// The lookups use the names from initTableDef. A misspelled name here does not match
			/// any column defined there.
			/// </summary>
			public static readonly IntegerColumn FILTERVIEWATTRIBUTEID = DatabaseColumn.Create<IntegerColumn>("filterviewattributeid", _tableDef);
			public static readonly CharColumn DATAADDRESS = DatabaseColumn.Create<CharColumn>("dataaddress", _tableDef);
			public static readonly CharColumn FILTERVIEWDATAFORMAT = DatabaseColumn.Create<CharColumn>("filterviewdataformat", _tableDef);
			public static readonly IntegerColumn DISPLAYFORMAT = DatabaseColumn.Create<IntegerColumn>("displayformat", _tableDef);
			public static readonly IntegerColumn FILTERID = DatabaseColumn.Create<IntegerColumn>("filterid", _tableDef);
			public static readonly CharColumn HEADINGNAME = DatabaseColumn.Create<CharColumn>("headingname", _tableDef);
			public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
			public static readonly IntegerColumn WIDTH = DatabaseColumn.Create<IntegerColumn>("width", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Keep this list in the same order as the column array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { 
				FILTERVIEWATTRIBUTEID, 
				DATAADDRESS, 
				FILTERVIEWDATAFORMAT, 
				DISPLAYFORMAT, 
				FILTERID, 
				HEADINGNAME, 
				SEQUENCEID, 
				WIDTH, 
				FLAGS 
			} );
		}
		/// <summary>
		/// These are compile-time constants for code that needs a plain column name.
		/// </summary>
		public static class ColumnNames
		{
			public const string FILTERVIEWATTRIBUTEID = "filterviewattributeid";
			public const string DATAADDRESS = "dataaddress";
			public const string FILTERVIEWDATAFORMAT = "filterviewdataformat";
			public const string DISPLAYFORMAT = "displayformat";
			public const string FILTERID = "filterid";
			public const string HEADINGNAME = "headingname";
			public const string SEQUENCEID = "sequenceid";
			public const string WIDTH = "width";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// Gets or sets the value for the filterviewattributeid column.
		/// 
		/// Column [filterviewattributeid] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 filterviewattributeid
		{
			get
			{
				return this._filterviewattributeid;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _filterviewattributeid, value, "filterviewattributeid");
			}
		}
		/// <summary>
		/// Gets or sets the value for the dataaddress column.
		/// </summary>
		public String dataaddress
		{
			get
			{
				return this._dataaddress;
			}
			set
			{
				// The value is stored only when it changes. It is meant to fit the 255-character
				// column declared for dataaddress.
				this.setFieldIfDifferent<String>(ref _dataaddress, value, "dataaddress");
			}
		}
		/// <summary>
		/// Gets or sets the value for the filterviewdataformat column.
		/// </summary>
		public String filterviewdataformat
		{
			get
			{
				return this._filterviewdataformat;
			}
			set
			{
				// filterviewdataformat is declared with only 50 characters, far narrower than the
				// other text columns.
				this.setFieldIfDifferent<String>(ref _filterviewdataformat, value, "filterviewdataformat");
			}
		}
		/// <summary>
		/// Gets or sets the value for the displayformat column.
		/// 
		/// Column [displayformat] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 displayformat
		{
			get
			{
				return this._displayformat;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _displayformat, value, "displayformat");
			}
		}
		/// <summary>
		/// Gets or sets the value for the filterid column.
		/// 
		/// Column [filterid] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 filterid
		{
			get
			{
				return this._filterid;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _filterid, value, "filterid");
			}
		}
		/// <summary>
		/// Gets or sets the value for the headingname column.
		/// </summary>
		public String headingname
		{
			get
			{
				return this._headingname;
			}
			set
			{
				// headingname is declared as 255 characters.
				this.setFieldIfDifferent<String>(ref _headingname, value, "headingname");
			}
		}
		/// <summary>
		/// Gets or sets the value for the sequenceid column.
		/// 
		/// Column [sequenceid] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 sequenceid
		{
			get
			{
				return this._sequenceid;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _sequenceid, value, "sequenceid");
			}
		}
		/// <summary>
		/// Gets or sets the value for the width column.
		/// 
		/// Column [width] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 width
		{
			get
			{
				return this._width;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _width, value, "width");
			}
		}
		/// <summary>
		/// Gets or sets the value for the flags column.
		/// 
		/// Column [flags] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 flags
		{
			get
			{
				return this._flags;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _flags, value, "flags");
			}
		}

		/// <summary>
		/// This class's backing table name.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The value is computed once from the class name and reused after that. Renaming
				// the class renames the table seen through this property.
				if (_tableName == null)
				{
					_tableName = typeof(rmfilterviewattribute).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Internal support method for use by the object framework.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Every field, including the three strings, must be listed here to be carried to and
			// from the row.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _filterviewattributeid, Columns.FILTERVIEWATTRIBUTEID);
				objectMapper.MapColumn(ref _dataaddress, Columns.DATAADDRESS);
				objectMapper.MapColumn(ref _filterviewdataformat, Columns.FILTERVIEWDATAFORMAT);
				objectMapper.MapColumn(ref _displayformat, Columns.DISPLAYFORMAT);
				objectMapper.MapColumn(ref _filterid, Columns.FILTERID);
				objectMapper.MapColumn(ref _headingname, Columns.HEADINGNAME);
				objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
				objectMapper.MapColumn(ref _width, Columns.WIDTH);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// No maxnum key is assigned here, so filterviewattributeid must be set before insert.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// True keeps this type out of the standard key generation path.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return true;
			}
		}
		// <summary>
		// Static method to initialize the Table Definition information.
		// </summary>
		internal static TableDefinition initTableDef()
		{
			// ca[0] must stay filterviewattributeid, because the unique index below picks it by
			// position.
			ColumnDefinition[] ca = new ColumnDefinition[9];
			ca[0] = new ColumnDefinition("filterviewattributeid", DataType.Integer);
			ca[0].Property = "_filterviewattributeid";
			ca[0].IsPrimary = true;
			ca[0].IsIdentity = false;
			ca[0].MaxNumKey = 0;
			// The third argument is the column width in characters, 255 for this column.
			ca[1] = new ColumnDefinition("dataaddress", DataType.Char, 255);
			ca[1].Property = "_dataaddress";
			ca[1].IsPrimary = false;
			ca[1].IsIdentity = false;
			ca[1].MaxNumKey = 0;
			// This column has a width of 50 characters.
			ca[2] = new ColumnDefinition("filterviewdataformat", DataType.Char, 50);
			ca[2].Property = "_filterviewdataformat";
			ca[2].IsPrimary = false;
			ca[2].IsIdentity = false;
			ca[2].MaxNumKey = 0;
			ca[3] = new ColumnDefinition("displayformat", DataType.Integer);
			ca[3].Property = "_displayformat";
			ca[3].IsPrimary = false;
			ca[3].IsIdentity = false;
			ca[3].MaxNumKey = 0;
			ca[4] = new ColumnDefinition("filterid", DataType.Integer);
			ca[4].Property = "_filterid";
			ca[4].IsPrimary = false;
			ca[4].IsIdentity = false;
			ca[4].MaxNumKey = 0;
			ca[5] = new ColumnDefinition("headingname", DataType.Char, 255);
			ca[5].Property = "_headingname";
			ca[5].IsPrimary = false;
			ca[5].IsIdentity = false;
			ca[5].MaxNumKey = 0;
			ca[6] = new ColumnDefinition("sequenceid", DataType.Integer);
			ca[6].Property = "_sequenceid";
			ca[6].IsPrimary = false;
			ca[6].IsIdentity = false;
			ca[6].MaxNumKey = 0;
			ca[7] = new ColumnDefinition("width", DataType.Integer);
			ca[7].Property = "_width";
			ca[7].IsPrimary = false;
			ca[7].IsIdentity = false;
			ca[7].MaxNumKey = 0;
			ca[8] = new ColumnDefinition("flags", DataType.Integer);
			ca[8].Property = "_flags";
			ca[8].IsPrimary = false;
			ca[8].IsIdentity = false;
			ca[8].MaxNumKey = 0;
			IndexDefinition[] ia = new IndexDefinition[1];
			// The single-column index sits on the primary column, ca[0].
			ia[0] = new IndexDefinition("rmfilterviewattribute1", new ColumnDefinition[] { ca[0] }, DbSpace.dranerel);
			// Unique, so a second row with an existing filterviewattributeid is refused by this
			// index.
			ia[0].IsUnique = true;
			// The literal table name must stay equal to the class name for TableName to agree with
			// it.
			return new TableDefinition("rmfilterviewattribute", ca, ia, DbSpace.dranerel,
			typeof(rmfilterviewattribute), "dranerel");
		}
		public rmfilterviewattribute()
		{
		}
	}
}
