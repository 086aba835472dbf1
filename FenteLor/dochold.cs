namespace FenteLor
{
	using Meldanix.Data;

	/// <summary>
	/// Represents the dochold table, used for linking into databases
	/// </summary>
	[System.Serializable]
	public sealed class dochold : Meldanix.Data.DataObject 
	{ 

		#region Static Properties
		/// <summary>
		/// Gets the name of the table in the database
		/// </summary>
		public static string TableName
		{
			get 
			{ 
				if(_tableName == null)
				{
					// The table name follows the class name, so a rename changes the reported
					// table.
					_tableName = typeof(dochold).Name;
				}
				return _tableName; 
			}
		}
		#endregion

		#region Fields
		// Store in a static field for quick lookup
		[System.NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;
		private long _itemnum;
		private long _foldernum;
		private long _usernum;
		private long _holdreasonnum;
		/// <summary>
		/// holdtime starts at the shared default date, not DateTime.MinValue, until it is loaded or
		/// set.
		/// </summary>
		private System.DateTime _holdtime = Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _additionaldesc = Common.Default.ONBASE_DEFAULT_STRING;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the value of the itemnum attribute
		/// </summary>
		public long itemnum
		{
			get 
			{ 
				// Return the value
				return _itemnum; 
			}
			// The name passed to setFieldIfDifferent must equal the column name, or change
			// tracking reports the wrong attribute.
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _itemnum, value, "itemnum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the foldernum attribute
		/// </summary>
		public long foldernum
		{
			get 
			{ 
				// Return the value
				return _foldernum; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _foldernum, value, "foldernum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the usernum attribute
		/// </summary>
		public long usernum
		{
			get 
			{ 
				// Return the value
				return _usernum; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the holdreasonnum attribute
		/// </summary>
		public long holdreasonnum
		{
			get 
			{ 
				// Return the value
				return _holdreasonnum; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _holdreasonnum, value, "holdreasonnum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the holdtime attribute
		/// </summary>
		public System.DateTime holdtime
		{
			get 
			{ 
				// Return the value
				return _holdtime; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _holdtime, value, "holdtime");
			}
		}

		/// <summary>
		/// Gets or sets the value of the additionaldesc attribute
		/// </summary>
		public string additionaldesc
		{
			get 
			{ 
				// Return the value
				return _additionaldesc; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _additionaldesc, value, "additionaldesc");
			}
		}
		#endregion

        // Retrieves the Table Definition
		protected internal override TableDefinition GetTableDefinition()
		{
			// One shared definition, built by initTableDef during static initialization.
			return _tableDef;
		}

		/// <summary>
		/// Initializes all DatabaseColumn fields, so they are usable in Linq expressions.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			//// Set up the mapping from columns to object fields
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				// The ref bindings let the mapper read and write fields directly. Keep one line
				// per column in initTableDef.
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _holdreasonnum, Columns.HOLDREASONNUM);
				objectMapper.MapColumn(ref _holdtime, Columns.HOLDTIME);
				objectMapper.MapColumn(ref _additionaldesc, Columns.ADDITIONALDESC);
			});
		}
		#region DataObjectCore Members

		/// <summary>
		/// Sets the MaxNumKey for this object
		/// </summary>
		/// <remarks>This method has no effect on tables which set the MaxNumKey to zero.</remarks>
		/// <param name="dataSourceName">The data source in which to look up the MaxNumKey</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		/// <summary>
		/// Gets a value indicating whether this dataobject uses non-standard key generation
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// No key is generated for dochold: SetMaxnumKey is empty and every MaxNumKey is 0.
			get { return false; }
		}

		// Creates the Table Definition
		internal static TableDefinition initTableDef()
		{
			// Build column list
			ColumnDefinition[] colList = new ColumnDefinition[]
			{
				new ColumnDefinition("itemnum", DataType.Integer)
				{
					// No column here is primary, so nothing on this definition makes a row unique.
					// The same item can carry several holds. The dochold1 index uses itemnum
					// alone.
					Property = "_itemnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("foldernum", DataType.Integer)
				{
					Property = "_foldernum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("usernum", DataType.Integer)
				{
					Property = "_usernum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("holdreasonnum", DataType.Integer)
				{
					Property = "_holdreasonnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("holdtime", DataType.DateTime)
				{
					Property = "_holdtime",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("additionaldesc", DataType.Character, 255L)
				{
					Property = "_additionaldesc",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};

			// Build index list
			IndexDefinition[] indexList = new IndexDefinition[]
			{
				new IndexDefinition("dochold1", new ColumnDefinition[]
				{
					colList[0]
				}, DbSpace.Data)
			};
			// Return definition
			return new TableDefinition("dochold", colList, indexList, DbSpace.Data, typeof(dochold), "dranerel");
		}
        /// <summary>
        /// These columns are built from _tableDef, so using them forces the outer static
        /// initialization first.
        /// </summary>
        public static class Columns
        {
		    /// <summary>
		    /// Represents the itemnum column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
		    /// <summary>
		    /// Represents the foldernum column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FOLDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldernum", _tableDef);
		    /// <summary>
		    /// Represents the usernum column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
		    /// <summary>
		    /// Represents the holdreasonnum column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn HOLDREASONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("holdreasonnum", _tableDef);
		    /// <summary>
		    /// Represents the holdtime column
		    /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn HOLDTIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("holdtime", _tableDef);
		    /// <summary>
		    /// Represents the additionaldesc column
		    /// </summary>
            public static readonly Meldanix.Data.CharColumn ADDITIONALDESC = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("additionaldesc", _tableDef);
		    /// <summary>
		    /// References all of the Columns of the associated Data Object
		    /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {ITEMNUM, FOLDERNUM, USERNUM, HOLDREASONNUM, HOLDTIME, ADDITIONALDESC});
        }

        /// <summary>
        /// These string constants must match the names in initTableDef, since queries may use
        /// either form.
        /// </summary>
        public static class ColumnNames
        {
		    /// <summary>
		    /// Represents the itemnum column
		    /// </summary>
            public const string ITEMNUM = "itemnum";
		    /// <summary>
		    /// Represents the foldernum column
		    /// </summary>
            public const string FOLDERNUM = "foldernum";
		    /// <summary>
		    /// Represents the usernum column
		    /// </summary>
            public const string USERNUM = "usernum";
		    /// <summary>
		    /// Represents the holdreasonnum column
		    /// </summary>
            public const string HOLDREASONNUM = "holdreasonnum";
		    /// <summary>
		    /// Represents the holdtime column
		    /// </summary>
            public const string HOLDTIME = "holdtime";
		    /// <summary>
		    /// Represents the additionaldesc column
		    /// </summary>
            public const string ADDITIONALDESC = "additionaldesc";
        }
		#endregion
	} 
}
