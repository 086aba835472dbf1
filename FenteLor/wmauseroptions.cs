namespace FenteLor
{
	using Meldanix.Data;

	/// <summary>
	/// Represents the wmauseroptions table, used for linking into databases
	/// </summary>
	[System.Serializable]
	public sealed class wmauseroptions : Meldanix.Data.DataObject 
	{ 

		#region Static Properties
		/// <summary>
		/// Gets the name of the table in the database
		/// </summary>
		public static string TableName
		{
			// The name comes from the class name, so renaming this class changes the table name it
			// reports. Concurrent first calls all compute the same string, so an unsynchronized
			// race only repeats the work.
			get 
			{ 
				if(_tableName == null)
				{
					_tableName = typeof(wmauseroptions).Name;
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
		/// <summary>
		/// These fields start at zero until a row is mapped in. The Property strings in
		/// initTableDef name them by text, so renaming a field means editing those strings too.
		/// </summary>
		private long _usernum;
		private long _optiontype;
		private long _datatype;
		/// <summary>
		/// Strings and dates start from shared defaults rather than null, so an unloaded object
		/// still holds a usable value.
		/// </summary>
		private string _optiondata = Common.Default.ONBASE_DEFAULT_STRING;
		#endregion

		#region Properties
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
			// The string passed in is the attribute name used for change tracking. It must stay
			// equal to the column name.
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}

		/// <summary>
		/// Gets or sets the value of the optiontype attribute
		/// </summary>
		public long optiontype
		{
			get 
			{ 
				// Return the value
				return _optiontype; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _optiontype, value, "optiontype");
			}
		}

		/// <summary>
		/// Gets or sets the value of the datatype attribute
		/// </summary>
		public long datatype
		{
			get 
			{ 
				// Return the value
				return _datatype; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _datatype, value, "datatype");
			}
		}

		/// <summary>
		/// Gets or sets the value of the optiondata attribute
		/// </summary>
		public string optiondata
		{
			get 
			{ 
				// Return the value
				return _optiondata; 
			}
			set 
			{ 
				// Set the value
				setFieldIfDifferent(ref _optiondata, value, "optiondata");
			}
		}
		#endregion

        // Retrieves the Table Definition
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance returns the same static definition, built once when the type
			// initializes.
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
				// Each field is bound to its column through a ref. The order follows the column
				// list in initTableDef.
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _optiontype, Columns.OPTIONTYPE);
				objectMapper.MapColumn(ref _datatype, Columns.DATATYPE);
				objectMapper.MapColumn(ref _optiondata, Columns.OPTIONDATA);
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
			// False, like the empty SetMaxnumKey above: no key in this table is generated.
			get { return false; }
		}

		// Creates the Table Definition
		internal static TableDefinition initTableDef()
		{
			// Build column list
			ColumnDefinition[] colList = new ColumnDefinition[]
			{
				new ColumnDefinition("usernum", DataType.Integer)
				{
					// Both usernum and optiontype are primary, so the key is the pair and one user
					// can hold many option types. The wmauseroptions1 index below covers the same
					// two columns.
					Property = "_usernum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("optiontype", DataType.Integer)
				{
					Property = "_optiontype",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("datatype", DataType.Integer)
				{
					Property = "_datatype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("optiondata", DataType.Character, 255L)
				{
					Property = "_optiondata",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};

			// Build index list
			IndexDefinition[] indexList = new IndexDefinition[]
			{
				new IndexDefinition("wmauseroptions1", new ColumnDefinition[]
				{
					colList[0],
					colList[1]
				}, DbSpace.Data)
			};
			// Return definition
			return new TableDefinition("wmauseroptions", colList, indexList, DbSpace.Data, typeof(wmauseroptions), "dranerel");
		}
        /// <summary>
        /// These columns are created from _tableDef, so they rely on the outer static initializer
        /// having run. Touching any of them triggers that initializer first.
        /// </summary>
        public static class Columns
        {
		    /// <summary>
		    /// Represents the usernum column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
		    /// <summary>
		    /// Represents the optiontype column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn OPTIONTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("optiontype", _tableDef);
		    /// <summary>
		    /// Represents the datatype column
		    /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DATATYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("datatype", _tableDef);
		    /// <summary>
		    /// Represents the optiondata column
		    /// </summary>
            public static readonly Meldanix.Data.CharColumn OPTIONDATA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("optiondata", _tableDef);
		    /// <summary>
		    /// References all of the Columns of the associated Data Object
		    /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {USERNUM, OPTIONTYPE, DATATYPE, OPTIONDATA});
        }

        /// <summary>
        /// These are compile-time copies of the column names. They must match the strings given to
        /// the ColumnDefinition constructors.
        /// </summary>
        public static class ColumnNames
        {
		    /// <summary>
		    /// Represents the usernum column
		    /// </summary>
            public const string USERNUM = "usernum";
		    /// <summary>
		    /// Represents the optiontype column
		    /// </summary>
            public const string OPTIONTYPE = "optiontype";
		    /// <summary>
		    /// Represents the datatype column
		    /// </summary>
            public const string DATATYPE = "datatype";
		    /// <summary>
		    /// Represents the optiondata column
		    /// </summary>
            public const string OPTIONDATA = "optiondata";
        }
		#endregion
	} 
}
