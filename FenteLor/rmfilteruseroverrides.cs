namespace FenteLor
{
	using System;
	using Meldanix.Data;
	using Meldanix.Data.SqlServer;

	/// <summary>
	/// A persistent representation of a row in the rmfilteruseroverrides table.
	/// </summary>
	/// <remarks>
	/// Table Definition:
	/// 
	/// [rmfilteruseroverrides]
	///  [filterid][int](0)
	///  [usernum][int](0)
	///  [context][int](0)
	///  [columnwidth][int](0)
	///  [filterviewattributeid][int](0)
	///  [groupnum][int](0)
	///  [sequenceid][int](0)
	///  [sortnum][int](0)
	///  [visible][int](0)
	///  
	/// Indexes
	///	 [rmfilteruseroverrides1] (unique: False, name: dranerel) on (filterid, usernum, context)
	/// 
	/// </remarks>
	[Serializable]
	public sealed class rmfilteruseroverrides : DataObject
	{
		/// <summary>
		/// All nine fields start at zero, so every column is written as zero until it is set.
		/// </summary>
		private long _filterid;
		private long _usernum;
		private long _context;
		private long _columnwidth;
		private long _filterviewattributeid;
		private long _groupnum;
		private long _sequenceid;
		private long _sortnum;
		private long _visible;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		/// <summary>
		/// Provides access to the definition of the database table this class represents.
		/// </summary>
		/// <returns>Returns the table definition.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			// All instances share one definition, built once per type.
			return _tableDef;
		}

		/// <summary>
		/// Table column name constants for Object Schema Query usage.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each column is looked up by name in _tableDef, so these strings must match the names
			/// given in initTableDef exactly.
			/// </summary>
			public static readonly IntegerColumn FILTERID = DatabaseColumn.Create<IntegerColumn>("filterid", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn CONTEXT = DatabaseColumn.Create<IntegerColumn>("context", _tableDef);
			public static readonly IntegerColumn COLUMNWIDTH = DatabaseColumn.Create<IntegerColumn>("columnwidth", _tableDef);
			public static readonly IntegerColumn FILTERVIEWATTRIBUTEID = DatabaseColumn.Create<IntegerColumn>("filterviewattributeid", _tableDef);
			public static readonly IntegerColumn GROUPNUM = DatabaseColumn.Create<IntegerColumn>("groupnum", _tableDef);
			public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
			public static readonly IntegerColumn SORTNUM = DatabaseColumn.Create<IntegerColumn>("sortnum", _tableDef);
			public static readonly IntegerColumn VISIBLE = DatabaseColumn.Create<IntegerColumn>("visible", _tableDef);
			/// <summary>
			/// The order of All follows the declaration order of the table columns. Keep it the
			/// same as initTableDef when adding a column.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { 
				FILTERID, 
				USERNUM, 
				CONTEXT, 
				COLUMNWIDTH, 
				FILTERVIEWATTRIBUTEID, 
				GROUPNUM, 
				SEQUENCEID, 
				SORTNUM, 
				VISIBLE 
			} );
		}
		/// <summary>
		/// These plain string constants can be used in attributes and switch cases, where the
		/// Columns objects cannot.
		/// </summary>
		public static class ColumnNames
		{
			public const string FILTERID = "filterid";
			public const string USERNUM = "usernum";
			public const string CONTEXT = "context";
			public const string COLUMNWIDTH = "columnwidth";
			public const string FILTERVIEWATTRIBUTEID = "filterviewattributeid";
			public const string GROUPNUM = "groupnum";
			public const string SEQUENCEID = "sequenceid";
			public const string SORTNUM = "sortnum";
			public const string VISIBLE = "visible";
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
				// The value is stored only when it differs from the current one. The name string
				// ties the change to its column, so it must match the column name.
				this.setFieldIfDifferent<Int64>(ref _filterid, value, "filterid");
			}
		}
		/// <summary>
		/// Gets or sets the value for the usernum column.
		/// 
		/// Column [usernum] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 usernum
		{
			get
			{
				return this._usernum;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _usernum, value, "usernum");
			}
		}
		/// <summary>
		/// Gets or sets the value for the context column.
		/// 
		/// Column [context] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 context
		{
			get
			{
				return this._context;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _context, value, "context");
			}
		}
		/// <summary>
		/// Gets or sets the value for the columnwidth column.
		/// 
		/// Column [columnwidth] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 columnwidth
		{
			get
			{
				return this._columnwidth;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _columnwidth, value, "columnwidth");
			}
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
		/// Gets or sets the value for the groupnum column.
		/// 
		/// Column [groupnum] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 groupnum
		{
			get
			{
				return this._groupnum;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _groupnum, value, "groupnum");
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
		/// Gets or sets the value for the sortnum column.
		/// 
		/// Column [sortnum] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 sortnum
		{
			get
			{
				return this._sortnum;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _sortnum, value, "sortnum");
			}
		}
		/// <summary>
		/// Gets or sets the value for the visible column.
		/// 
		/// Column [visible] is of type Int (Long) and is required. 
		/// </summary>
		public Int64 visible
		{
			get
			{
				return this._visible;
			}
			set
			{
				this.setFieldIfDifferent<Int64>(ref _visible, value, "visible");
			}
		}

		/// <summary>
		/// This class's backing table name.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The name is built once and then cached. It comes from the class name, so
				// renaming the class changes the table name this returns.
				if (_tableName == null)
				{
					_tableName = typeof(rmfilteruseroverrides).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Internal support method for use by the object framework.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is bound by reference to its column. A field missing here is never read
			// from or written to the row.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _filterid, Columns.FILTERID);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _context, Columns.CONTEXT);
				objectMapper.MapColumn(ref _columnwidth, Columns.COLUMNWIDTH);
				objectMapper.MapColumn(ref _filterviewattributeid, Columns.FILTERVIEWATTRIBUTEID);
				objectMapper.MapColumn(ref _groupnum, Columns.GROUPNUM);
				objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
				objectMapper.MapColumn(ref _sortnum, Columns.SORTNUM);
				objectMapper.MapColumn(ref _visible, Columns.VISIBLE);
			});
		}

		/// <summary>
		/// Left empty, so no maxnum key is assigned before insert. The caller must set filterid and
		/// the other values itself.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// True marks this table as taking its keys outside the standard key generation, which
		/// matches the empty SetMaxnumKey above.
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
			// Array positions matter. The index below takes ca[0], ca[1] and ca[2] by position, so
			// reordering this array changes which columns are indexed.
			ColumnDefinition[] ca = new ColumnDefinition[9];
			ca[0] = new ColumnDefinition("filterid", DataType.Integer);
			// This holds the backing field's name as text. Renaming the field does not update it.
			ca[0].Property = "_filterid";
			// filterid, usernum, context and filterviewattributeid are flagged primary together,
			// since one filter can have many rows, one for each user, context and view attribute.
			ca[0].IsPrimary = true;
			ca[0].IsIdentity = false;
			ca[0].MaxNumKey = 0;
			ca[1] = new ColumnDefinition("usernum", DataType.Integer);
			ca[1].Property = "_usernum";
			ca[1].IsPrimary = true;
			ca[1].IsIdentity = false;
			ca[1].MaxNumKey = 0;
			ca[2] = new ColumnDefinition("context", DataType.Integer);
			ca[2].Property = "_context";
			ca[2].IsPrimary = true;
			ca[2].IsIdentity = false;
			ca[2].MaxNumKey = 0;
			ca[3] = new ColumnDefinition("columnwidth", DataType.Integer);
			ca[3].Property = "_columnwidth";
			ca[3].IsPrimary = false;
			ca[3].IsIdentity = false;
			ca[3].MaxNumKey = 0;
			ca[4] = new ColumnDefinition("filterviewattributeid", DataType.Integer);
			ca[4].Property = "_filterviewattributeid";
			ca[4].IsPrimary = true;
			ca[4].IsIdentity = false;
			ca[4].MaxNumKey = 0;
			ca[5] = new ColumnDefinition("groupnum", DataType.Integer);
			ca[5].Property = "_groupnum";
			ca[5].IsPrimary = false;
			ca[5].IsIdentity = false;
			ca[5].MaxNumKey = 0;
			ca[6] = new ColumnDefinition("sequenceid", DataType.Integer);
			ca[6].Property = "_sequenceid";
			ca[6].IsPrimary = false;
			ca[6].IsIdentity = false;
			ca[6].MaxNumKey = 0;
			ca[7] = new ColumnDefinition("sortnum", DataType.Integer);
			ca[7].Property = "_sortnum";
			ca[7].IsPrimary = false;
			ca[7].IsIdentity = false;
			ca[7].MaxNumKey = 0;
			ca[8] = new ColumnDefinition("visible", DataType.Integer);
			ca[8].Property = "_visible";
			ca[8].IsPrimary = false;
			ca[8].IsIdentity = false;
			ca[8].MaxNumKey = 0;
			IndexDefinition[] ia = new IndexDefinition[1];
			// This index is not unique. Two rows with the same filterid, usernum and context are
			// not rejected by it.
			ia[0] = new IndexDefinition("rmfilteruseroverrides1", new ColumnDefinition[] { ca[0], ca[1], ca[2] }, DbSpace.dranerel);
			// The table name here is a literal, separate from TableName, which is derived from the
			// class name. The two agree only while the class keeps this name.
			return new TableDefinition("rmfilteruseroverrides", ca, ia, DbSpace.dranerel,
			typeof(rmfilteruseroverrides), "dranerel");
		}
		public rmfilteruseroverrides()
		{
		}
	}
}
