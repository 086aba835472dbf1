namespace FenteLor
{
	using Meldanix.Data;

	/// <summary>
	/// Represents the folderevent table, used for linking into databases
	/// </summary>
	[System.Serializable]
	public sealed class folderevent : Meldanix.Data.DataObject 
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
					// The name comes from the class name, so a rename changes the table name.
					_tableName = typeof(folderevent).Name;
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
		private long _foldernum;
		private long _usernum;
		/// <summary>
		/// Both dates start from the shared default so an unsaved event never holds a null-like
		/// value.
		/// </summary>
		private System.DateTime _eventdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _rimeventnum;
		private System.DateTime _eventeffectdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _newfolderstatus;
		/// <summary>
		/// foldereventnum is the primary key. A value of 0 means not yet assigned, and SetMaxnumKey
		/// then fills it in.
		/// </summary>
		private long _foldereventnum;
		#endregion

		#region Properties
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
		/// Gets or sets the value of the eventdate attribute
		/// </summary>
		public System.DateTime eventdate
		{
			get 
			{ 
				// Return the value
				return _eventdate; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _eventdate, value, "eventdate");
			}
		}

		/// <summary>
		/// Gets or sets the value of the rimeventnum attribute
		/// </summary>
		public long rimeventnum
		{
			get 
			{ 
				// Return the value
				return _rimeventnum; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _rimeventnum, value, "rimeventnum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the eventeffectdate attribute
		/// </summary>
		public System.DateTime eventeffectdate
		{
			get 
			{ 
				// Return the value
				return _eventeffectdate; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _eventeffectdate, value, "eventeffectdate");
			}
		}

		/// <summary>
		/// Gets or sets the value of the newfolderstatus attribute
		/// </summary>
		public long newfolderstatus
		{
			get 
			{ 
				// Return the value
				return _newfolderstatus; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _newfolderstatus, value, "newfolderstatus");
			}
		}

		/// <summary>
		/// Gets or sets the value of the foldereventnum attribute
		/// </summary>
		public long foldereventnum
		{
			get 
			{ 
				// Return the value
				return _foldereventnum; 
			}
			// Assigning here from SetMaxnumKey also goes through change tracking, so a generated
			// key is recorded as a change.
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _foldereventnum, value, "foldereventnum");
			}
		}
		#endregion

        // Retrieves the Table Definition
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the static definition, placed in DbSpace.Dynamic.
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
				// Each ref binding ties one field to its column. The order follows colList.
				objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _eventdate, Columns.EVENTDATE);
				objectMapper.MapColumn(ref _rimeventnum, Columns.RIMEVENTNUM);
				objectMapper.MapColumn(ref _eventeffectdate, Columns.EVENTEFFECTDATE);
				objectMapper.MapColumn(ref _newfolderstatus, Columns.NEWFOLDERSTATUS);
				objectMapper.MapColumn(ref _foldereventnum, Columns.FOLDEREVENTNUM);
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
			// A key is generated only while foldereventnum is 0, so a key set earlier is never
			// replaced. Calling this twice allocates at most once. A caller-chosen key other than
			// 0 bypasses the generator entirely.
			if((this.foldereventnum == 0))
			{
				// The new key comes from the legacy generator for the given data source, not from
				// a database identity; IsIdentity is false below.
				this.foldereventnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.FolderEventNum);
			}
		}
		/// <summary>
		/// Gets a value indicating whether this dataobject uses non-standard key generation
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// False even though a key is generated. Generation here goes through SetMaxnumKey and
			// the MaxNumKey value on the column.
			get { return false; }
		}

		// Creates the Table Definition
		internal static TableDefinition initTableDef()
		{
			// Build column list
			ColumnDefinition[] colList = new ColumnDefinition[]
			{
				new ColumnDefinition("foldernum", DataType.Integer)
				{
					// The column positions in this array matter: the index below picks
					// eventeffectdate as colList[4], so inserting or reordering columns silently
					// changes which column is indexed.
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
				new ColumnDefinition("eventdate", DataType.DateTime)
				{
					Property = "_eventdate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("rimeventnum", DataType.Integer)
				{
					Property = "_rimeventnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("eventeffectdate", DataType.DateTime)
				{
					Property = "_eventeffectdate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("newfolderstatus", DataType.Integer)
				{
					Property = "_newfolderstatus",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("foldereventnum", DataType.Integer)
				{
					Property = "_foldereventnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 217
				}
			};

			// Build index list
			IndexDefinition[] indexList = new IndexDefinition[]
			{
				new IndexDefinition("folderevent1", new ColumnDefinition[]
				{
					colList[4]
				}, DbSpace.Dynamic)
			};
			// Return definition
			return new TableDefinition("folderevent", colList, indexList, DbSpace.Dynamic, typeof(folderevent), "dranerel");
		}
        /// <summary>
        /// These columns are created from _tableDef, so the outer static initialization runs first.
        /// </summary>
        public static class Columns
        {
		    /// <summary>
		    /// Represents the foldernum column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FOLDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldernum", _tableDef);
		    /// <summary>
		    /// Represents the usernum column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
		    /// <summary>
		    /// Represents the eventdate column
		    /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn EVENTDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("eventdate", _tableDef);
		    /// <summary>
		    /// Represents the rimeventnum column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RIMEVENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rimeventnum", _tableDef);
		    /// <summary>
		    /// Represents the eventeffectdate column
		    /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn EVENTEFFECTDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("eventeffectdate", _tableDef);
		    /// <summary>
		    /// Represents the newfolderstatus column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn NEWFOLDERSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("newfolderstatus", _tableDef);
		    /// <summary>
		    /// Represents the foldereventnum column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FOLDEREVENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldereventnum", _tableDef);
		    /// <summary>
		    /// References all of the Columns of the associated Data Object
		    /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {FOLDERNUM, USERNUM, EVENTDATE, RIMEVENTNUM, EVENTEFFECTDATE, NEWFOLDERSTATUS, FOLDEREVENTNUM});
        }

        /// <summary>
        /// These string constants must stay equal to the names passed to the ColumnDefinition
        /// constructors.
        /// </summary>
        public static class ColumnNames
        {
		    /// <summary>
		    /// Represents the foldernum column
		    /// </summary>
            public const string FOLDERNUM = "foldernum";
		    /// <summary>
		    /// Represents the usernum column
		    /// </summary>
            public const string USERNUM = "usernum";
		    /// <summary>
		    /// Represents the eventdate column
		    /// </summary>
            public const string EVENTDATE = "eventdate";
		    /// <summary>
		    /// Represents the rimeventnum column
		    /// </summary>
            public const string RIMEVENTNUM = "rimeventnum";
		    /// <summary>
		    /// Represents the eventeffectdate column
		    /// </summary>
            public const string EVENTEFFECTDATE = "eventeffectdate";
		    /// <summary>
		    /// Represents the newfolderstatus column
		    /// </summary>
            public const string NEWFOLDERSTATUS = "newfolderstatus";
		    /// <summary>
		    /// Represents the foldereventnum column
		    /// </summary>
            public const string FOLDEREVENTNUM = "foldereventnum";
        }
		#endregion
	} 
}
