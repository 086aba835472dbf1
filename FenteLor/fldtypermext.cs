namespace FenteLor
{
	using Meldanix.Data;

	/// <summary>
	/// Represents the fldtypermext table, used for linking into databases
	/// </summary>
	[System.Serializable]
	public sealed class fldtypermext : Meldanix.Data.DataObject 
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
					// The reported name depends on the class name; keep the two the same.
					_tableName = typeof(fldtypermext).Name;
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
		private long _foldertypenum;
		private long _rimcategoryid;
		/// <summary>
		/// flags is stored as a plain integer. This class gives its bits no meaning.
		/// </summary>
		private long _flags;
		private long _eventsetnum;
		private long _rimretplansetnum;
		private long _holdsetnum;
		private long _institution;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the value of the foldertypenum attribute
		/// </summary>
		public long foldertypenum
		{
			get 
			{ 
				// Return the value
				return _foldertypenum; 
			}
			// The attribute name must equal the column name for change tracking to match.
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the rimcategoryid attribute
		/// </summary>
		public long rimcategoryid
		{
			get 
			{ 
				// Return the value
				return _rimcategoryid; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _rimcategoryid, value, "rimcategoryid");
			}
		}

		/// <summary>
		/// Gets or sets the value of the flags attribute
		/// </summary>
		public long flags
		{
			get 
			{ 
				// Return the value
				return _flags; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		/// <summary>
		/// Gets or sets the value of the eventsetnum attribute
		/// </summary>
		public long eventsetnum
		{
			get 
			{ 
				// Return the value
				return _eventsetnum; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _eventsetnum, value, "eventsetnum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the rimretplansetnum attribute
		/// </summary>
		public long rimretplansetnum
		{
			get 
			{ 
				// Return the value
				return _rimretplansetnum; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _rimretplansetnum, value, "rimretplansetnum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the holdsetnum attribute
		/// </summary>
		public long holdsetnum
		{
			get 
			{ 
				// Return the value
				return _holdsetnum; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _holdsetnum, value, "holdsetnum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the institution attribute
		/// </summary>
		public long institution
		{
			get 
			{ 
				// Return the value
				return _institution; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _institution, value, "institution");
			}
		}
		#endregion

        // Retrieves the Table Definition
		protected internal override TableDefinition GetTableDefinition()
		{
			// Returns the shared static definition, which is placed in DbSpace.Audit unlike the
			// other tables here.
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
				// Map order mirrors colList. colList positions are used by index in initTableDef,
				// so keep them aligned.
				objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
				objectMapper.MapColumn(ref _rimcategoryid, Columns.RIMCATEGORYID);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _eventsetnum, Columns.EVENTSETNUM);
				objectMapper.MapColumn(ref _rimretplansetnum, Columns.RIMRETPLANSETNUM);
				objectMapper.MapColumn(ref _holdsetnum, Columns.HOLDSETNUM);
				objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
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
			// Nothing is generated here: SetMaxnumKey is empty and every MaxNumKey is 0, so
			// foldertypenum must be supplied by the caller.
			get { return false; }
		}

		// Creates the Table Definition
		internal static TableDefinition initTableDef()
		{
			// Build column list
			ColumnDefinition[] colList = new ColumnDefinition[]
			{
				new ColumnDefinition("foldertypenum", DataType.Integer)
				{
					// foldertypenum is the only primary column, so each folder type has at most
					// one extension row.
					Property = "_foldertypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("rimcategoryid", DataType.Integer)
				{
					Property = "_rimcategoryid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.Integer)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("eventsetnum", DataType.Integer)
				{
					Property = "_eventsetnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("rimretplansetnum", DataType.Integer)
				{
					Property = "_rimretplansetnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("holdsetnum", DataType.Integer)
				{
					Property = "_holdsetnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("institution", DataType.Integer)
				{
					Property = "_institution",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};

			// Build index list
			IndexDefinition[] indexList = new IndexDefinition[]
			{
				new IndexDefinition("fldtypermext2", new ColumnDefinition[]
				{
					colList[0],
					colList[6]
				}, DbSpace.Audit)
			};
			// Return definition
			return new TableDefinition("fldtypermext", colList, indexList, DbSpace.Audit, typeof(fldtypermext), "dranerel");
		}
        /// <summary>
        /// These typed columns depend on _tableDef, so their creation runs after initTableDef.
        /// </summary>
        public static class Columns
        {
		    /// <summary>
		    /// Represents the foldertypenum column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FOLDERTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("foldertypenum", _tableDef);
		    /// <summary>
		    /// Represents the rimcategoryid column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RIMCATEGORYID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rimcategoryid", _tableDef);
		    /// <summary>
		    /// Represents the flags column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
		    /// <summary>
		    /// Represents the eventsetnum column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn EVENTSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("eventsetnum", _tableDef);
		    /// <summary>
		    /// Represents the rimretplansetnum column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RIMRETPLANSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rimretplansetnum", _tableDef);
		    /// <summary>
		    /// Represents the holdsetnum column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn HOLDSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("holdsetnum", _tableDef);
		    /// <summary>
		    /// Represents the institution column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn INSTITUTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("institution", _tableDef);
		    /// <summary>
		    /// References all of the Columns of the associated Data Object
		    /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {FOLDERTYPENUM, RIMCATEGORYID, FLAGS, EVENTSETNUM, RIMRETPLANSETNUM, HOLDSETNUM, INSTITUTION});
        }

        /// <summary>
        /// These constant names must stay identical to the ColumnDefinition names.
        /// </summary>
        public static class ColumnNames
        {
		    /// <summary>
		    /// Represents the foldertypenum column
		    /// </summary>
            public const string FOLDERTYPENUM = "foldertypenum";
		    /// <summary>
		    /// Represents the rimcategoryid column
		    /// </summary>
            public const string RIMCATEGORYID = "rimcategoryid";
		    /// <summary>
		    /// Represents the flags column
		    /// </summary>
            public const string FLAGS = "flags";
		    /// <summary>
		    /// Represents the eventsetnum column
		    /// </summary>
            public const string EVENTSETNUM = "eventsetnum";
		    /// <summary>
		    /// Represents the rimretplansetnum column
		    /// </summary>
            public const string RIMRETPLANSETNUM = "rimretplansetnum";
		    /// <summary>
		    /// Represents the holdsetnum column
		    /// </summary>
            public const string HOLDSETNUM = "holdsetnum";
		    /// <summary>
		    /// Represents the institution column
		    /// </summary>
            public const string INSTITUTION = "institution";
        }
		#endregion
	} 
}
