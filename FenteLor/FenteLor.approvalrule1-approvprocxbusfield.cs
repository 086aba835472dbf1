namespace FenteLor
{
	#region approvalrule1.cs
	/// <summary>
	/// A strongly-typed class that holds the properties corresponding to the approvalrule1 table.
	/// </summary>
	[global::System.Serializable]
	public sealed class approvalrule1 : global::Meldanix.Data.DataObject
	{
		/// <summary>
		/// The table as the query builder's From and Join take it.
		/// </summary>
		public static approvalrule1 TABLE_NAME => new approvalrule1();

		#region Constant members
		#endregion // Constant members

		#region Member variables
		/// <summary>
		/// This static field is set by its initializer before the nested Columns class reads it,
		/// because touching approvalrule1._tableDef from Columns forces this type's static
		/// initialization first.
		/// </summary>
		[global::System.NonSerialized]
		private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
		#endregion // Member variables		

		#region Methods
		/// <summary>
		/// Gets the table definition.
		/// </summary>
		/// <returns>The table definition for this object.</returns>
		protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion // Methods		

		#region Instance properties
		private long _approvalrulenum;
		/// <summary>
		/// Gets or sets a 64-bit integer value that represents a unique rule ID.
		/// </summary>
		public long approvalrulenum
		{
			get { return _approvalrulenum; }
			set
			{
                                // Every setter goes through setFieldIfDifferent with the column
                                // name as a string; that string must match the column name used in
                                // initTableDef.
                                base.setFieldIfDifferent<long>(ref _approvalrulenum, value, "approvalrulenum");
			}
		}

		/// <summary>
		/// Strings start from the shared default rather than null, so a new row has a value in
		/// every text column before anything is assigned.
		/// </summary>
		private string _approvalrulename = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Gets or sets the name of the Rule.
		/// </summary>
		public string approvalrulename
		{
			get { return _approvalrulename; }
			set
			{
                                base.setFieldIfDifferent<string>(ref _approvalrulename, value, "approvalrulename");
			}
		}

		private string _approvalruledesc = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Gets or sets the description of the approval rule.
		/// </summary>
		public string approvalruledesc
		{
			get { return _approvalruledesc; }
			set
			{
                                base.setFieldIfDifferent<string>(ref _approvalruledesc, value, "approvalruledesc");
			}
		}

		private long _approvalprocnum;
		/// <summary>
		/// Gets or sets based on the value of the approvalruletype field, it stores the procnum of the associated Process or a Report ID.
		/// </summary>
		public long approvalprocnum
		{
			get { return _approvalprocnum; }
			set
			{
                                base.setFieldIfDifferent<long>(ref _approvalprocnum, value, "approvalprocnum");
			}
		}

		private long _flags;
		/// <summary>
		/// Gets or sets flag Specifies if the advanced rule is enabled or disabled.Default is 1 (enabled).
		/// </summary>
		public long flags
		{
			get { return _flags; }
			set
			{
                                base.setFieldIfDifferent<long>(ref _flags, value, "flags");
			}
		}

		private long _approvalruletype;
		/// <summary>
		/// Gets or sets specifies if the rule is a workflow (1) or a report (2 or 3).
		/// </summary>
		public long approvalruletype
		{
			get { return _approvalruletype; }
			set
			{
                                base.setFieldIfDifferent<long>(ref _approvalruletype, value, "approvalruletype");
			}
		}

		#endregion // Instance properties		

		#region Static properties
		private static string _tableName;
		/// <summary>
		/// Gets the underlying table name.
		/// </summary>
		public static string TableName
		{
			get 
			{
				// Filled on first read without locking; concurrent first reads can both assign,
				// but they store the same string.
				if (_tableName == null)
				{
					// The name comes from the class name, which matches the literal table name in
					// initTableDef only while the two are kept identical; renaming the class
					// changes TableName but not the table definition.
					_tableName = typeof(approvalrule1).Name;
				}
				return _tableName; 
			}
		}
		#endregion // Static properties

		#region Columns
		/// <summary>
		/// Specifies the type-safe columns of this DataObject, to be used when constructing a WhereClause.
		/// </summary>
		public static class Columns
		{

			/// <summary>
			/// Gets a type-safe column that represents the approvalrulenum field of the approvalrule1 table.
			/// </summary>
			public static readonly global::Meldanix.Data.IntegerColumn APPROVALRULENUM = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("approvalrulenum", approvalrule1._tableDef);
			/// <summary>
			/// Gets a type-safe column that represents the approvalrulename field of the approvalrule1 table.
			/// </summary>
			public static readonly global::Meldanix.Data.CharColumn APPROVALRULENAME = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("approvalrulename", approvalrule1._tableDef);
			/// <summary>
			/// Gets a type-safe column that represents the approvalruledesc field of the approvalrule1 table.
			/// </summary>
			public static readonly global::Meldanix.Data.CharColumn APPROVALRULEDESC = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("approvalruledesc", approvalrule1._tableDef);
			/// <summary>
			/// Gets a type-safe column that represents the approvalprocnum field of the approvalrule1 table.
			/// </summary>
			public static readonly global::Meldanix.Data.IntegerColumn APPROVALPROCNUM = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("approvalprocnum", approvalrule1._tableDef);
			/// <summary>
			/// Gets a type-safe column that represents the flags field of the approvalrule1 table.
			/// </summary>
			public static readonly global::Meldanix.Data.IntegerColumn FLAGS = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", approvalrule1._tableDef);
			/// <summary>
			/// Gets a type-safe column that represents the approvalruletype field of the approvalrule1 table.
			/// </summary>
			public static readonly global::Meldanix.Data.IntegerColumn APPROVALRULETYPE = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("approvalruletype", approvalrule1._tableDef);

			/// <summary>
			/// Gets an AllColumns object which represents all the columns in this DataObject.
			/// </summary>
			public static readonly global::Meldanix.Data.AllColumns All = 
                    global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[]
                    {
                        APPROVALRULENUM,
                        APPROVALRULENAME,
                        APPROVALRULEDESC,
                        APPROVALPROCNUM,
                        FLAGS,
                        APPROVALRULETYPE
                    });
		}
		#endregion // Columns

		#region Column Names
		/// <summary>
		/// Specifies the string representation of each column name of the table.
		/// </summary>
		public static class ColumnNames
		{
			public const string APPROVALRULENUM = "approvalrulenum";
			public const string APPROVALRULENAME = "approvalrulename";
			public const string APPROVALRULEDESC = "approvalruledesc";
			public const string APPROVALPROCNUM = "approvalprocnum";
			public const string FLAGS = "flags";
			public const string APPROVALRULETYPE = "approvalruletype";
		}
		#endregion // Column Names

		#region Mapping
		/// <summary>
		/// Initializes the columns and relationship properties from database column definition objects.
		/// </summary>
		/// <param name="builder">The DatabaseColumnBuilder to use to create DatabaseColum objects.</param>
		protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Each MapColumn call binds a private field by reference to its typed column; a
			// property added without a line here is never read from or written to the database.
			builder.SetMapAction(delegate(global::Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _approvalrulenum, Columns.APPROVALRULENUM);
				objectMapper.MapColumn(ref _approvalrulename, Columns.APPROVALRULENAME);
				objectMapper.MapColumn(ref _approvalruledesc, Columns.APPROVALRULEDESC);
				objectMapper.MapColumn(ref _approvalprocnum, Columns.APPROVALPROCNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _approvalruletype, Columns.APPROVALRULETYPE);
			});
		}

		#endregion // Mapping
        #region MaxnumKey
        /// <summary>
        /// Sets the primary key value for this data row based on the next available legacy user key
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to retrieve legacy key data from</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is taken to mean "no key yet", so a key set beforehand is kept and calling this
            // twice draws only one key from the shared counter. A row can never keep 0 as its key
            // through this path.
            if (this.approvalrulenum == 0)
            {
				// The approval rule counter is shared, so every new rule key has to come from here
				// rather than from a local maximum; two rows given the same number would both hit
				// the unique index approvalrule12.
				this.approvalrulenum = global::FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, global::FenteLor.LegacyKeys.ApprovalRuleNum);
            }
        }
        #endregion // MaxnumKey
        #region UseNonStandardKeyGeneration
        /// <summary>
        /// Returning false keeps this type on standard key generation; approvalrulenum keys are
        /// still drawn through SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get 
            {
                return false;
            }
        }
        #endregion // UseNonStandardKeyGeneration

        #region Table and KeyDefinition
        /// <summary>
        /// Builds the schema once per type through the static field initializer. Every column name
        /// here must match the strings in Columns and ColumnNames, and each Property string must
        /// equal the private field name it backs, so renaming a field or a column means changing
        /// all of them together.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
		{
			// The array length must equal the number of columns filled in below; a larger size
			// leaves a null entry and a smaller one throws IndexOutOfRangeException.
			global::Meldanix.Data.ColumnDefinition[] colDefs =
				new global::Meldanix.Data.ColumnDefinition[6];
			colDefs[0] = new global::Meldanix.Data.ColumnDefinition("approvalrulenum", global::Meldanix.Data.DataType.Integer);
			colDefs[0].Property="_approvalrulenum";
			colDefs[0].IsPrimary=true;
			colDefs[0].IsIdentity=false;
			// Only the primary key column carries a non-zero MaxNumKey; every other column leaves
			// it at 0.
			colDefs[0].MaxNumKey=810;
			// Names longer than 255 characters do not fit this column, and the same limit applies
			// to approvalruledesc.
			colDefs[1] = new global::Meldanix.Data.ColumnDefinition("approvalrulename", global::Meldanix.Data.DataType.Char, 255);
			colDefs[1].Property="_approvalrulename";
			colDefs[1].IsPrimary=false;
			colDefs[1].IsIdentity=false;
			colDefs[1].MaxNumKey=0;
			colDefs[2] = new global::Meldanix.Data.ColumnDefinition("approvalruledesc", global::Meldanix.Data.DataType.Char, 255);
			colDefs[2].Property="_approvalruledesc";
			colDefs[2].IsPrimary=false;
			colDefs[2].IsIdentity=false;
			colDefs[2].MaxNumKey=0;
			colDefs[3] = new global::Meldanix.Data.ColumnDefinition("approvalprocnum", global::Meldanix.Data.DataType.Integer);
			colDefs[3].Property="_approvalprocnum";
			colDefs[3].IsPrimary=false;
			colDefs[3].IsIdentity=false;
			colDefs[3].MaxNumKey=0;
			colDefs[4] = new global::Meldanix.Data.ColumnDefinition("flags", global::Meldanix.Data.DataType.Integer);
			colDefs[4].Property="_flags";
			colDefs[4].IsPrimary=false;
			colDefs[4].IsIdentity=false;
			colDefs[4].MaxNumKey=0;
			colDefs[5] = new global::Meldanix.Data.ColumnDefinition("approvalruletype", global::Meldanix.Data.DataType.Integer);
			colDefs[5].Property="_approvalruletype";
			colDefs[5].IsPrimary=false;
			colDefs[5].IsIdentity=false;
			colDefs[5].MaxNumKey=0;

			global::Meldanix.Data.IndexDefinition[] idxDefs = new global::Meldanix.Data.IndexDefinition[1];
			// The single index covers only the primary key and is the only place here where
			// uniqueness of approvalrulenum is declared.
			idxDefs[0] = new global::Meldanix.Data.IndexDefinition("approvalrule12", new global::Meldanix.Data.ColumnDefinition[]{colDefs[0]}, global::Meldanix.Data.DbSpace.Index);
			idxDefs[0].IsUnique = true;

			// The type passed here ties the definition to this class; copying the method to
			// another class without changing it would describe the wrong type.
			return new global::Meldanix.Data.TableDefinition("approvalrule1", colDefs, idxDefs, global::Meldanix.Data.DbSpace.Data, typeof(approvalrule1), "dranerel");
		}
        #endregion // Table and KeyDefinition

        #region Default constructor
		/// <summary>
		/// Constructor present as a convenience to the developer when new objects are declared
        /// in client code. This constructor initializes the object members to their default values.
		/// </summary>
		public approvalrule1()
		{
		}
#endregion	// Default constructor
    }
    #endregion	// approvalrule1
    #region approvaluserrule.cs
    /// <summary>
    /// A strongly-typed class that holds the properties corresponding to the approvaluserrule table.
    /// </summary>
    [global::System.Serializable]
    public sealed class approvaluserrule : global::Meldanix.Data.DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static approvaluserrule TABLE_NAME => new approvaluserrule();

        #region Constant members
        #endregion // Constant members

        #region Member variables
        [global::System.NonSerialized]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
        #endregion // Member variables		

        #region Methods
        /// <summary>
        /// Gets the table definition.
        /// </summary>
        /// <returns>The table definition for this object.</returns>
        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion // Methods		

        #region Instance properties
        private long _approvuserrulenum;
        /// <summary>
        /// Gets or sets the value of the primary key.
        /// </summary>
        public long approvuserrulenum
        {
            get { return _approvuserrulenum; }
            set
            {
                base.setFieldIfDifferent<long>(ref _approvuserrulenum, value, "approvuserrulenum");
            }
        }

        private long _approvallevelnum;
        /// <summary>
        /// Gets or sets ID of an approval level, used as a foreign key.
        /// </summary>
        public long approvallevelnum
        {
            get { return _approvallevelnum; }
            set
            {
                base.setFieldIfDifferent<long>(ref _approvallevelnum, value, "approvallevelnum");
            }
        }

        private long _approvalrulenum;
        /// <summary>
        /// Gets or sets ID of an approval rule, used as a foreign key.
        /// </summary>
        public long approvalrulenum
        {
            get { return _approvalrulenum; }
            set
            {
                base.setFieldIfDifferent<long>(ref _approvalrulenum, value, "approvalrulenum");
            }
        }

        private long _flags;
        /// <summary>
        /// Gets or sets flag Specifies if the approval rule is enabled or disabled. Default is 1 (enabled).
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set
            {
                base.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }

        #endregion // Instance properties		

        #region Static properties
        private static string _tableName;
        /// <summary>
        /// Gets the underlying table name.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    // Same lazy, lock-free pattern as approvalrule1; the value equals the class
                    // name and must stay equal to the table name given in initTableDef.
                    _tableName = typeof(approvaluserrule).Name;
                }
                return _tableName; 
            }
        }
        #endregion // Static properties

        #region Columns
        /// <summary>
        /// Specifies the type-safe columns of this DataObject, to be used when constructing a WhereClause.
        /// </summary>
        public static class Columns
        {

            /// <summary>
            /// Gets a type-safe column that represents the approvuserrulenum field of the approvaluserrule table.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn APPROVUSERRULENUM = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("approvuserrulenum", approvaluserrule._tableDef);
            /// <summary>
            /// Gets a type-safe column that represents the approvallevelnum field of the approvaluserrule table.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn APPROVALLEVELNUM = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("approvallevelnum", approvaluserrule._tableDef);
            /// <summary>
            /// Gets a type-safe column that represents the approvalrulenum field of the approvaluserrule table.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn APPROVALRULENUM = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("approvalrulenum", approvaluserrule._tableDef);
            /// <summary>
            /// Gets a type-safe column that represents the flags field of the approvaluserrule table.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn FLAGS = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", approvaluserrule._tableDef);

            /// <summary>
            /// Gets an AllColumns object which represents all the columns in this DataObject.
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = 
                    global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[]
                    {
                        APPROVUSERRULENUM,
                        APPROVALLEVELNUM,
                        APPROVALRULENUM,
                        FLAGS
                    });
        }
        #endregion // Columns

        #region Column Names
        /// <summary>
        /// Specifies the string representation of each column name of the table.
        /// </summary>
        public static class ColumnNames
        {
            public const string APPROVUSERRULENUM = "approvuserrulenum";
            public const string APPROVALLEVELNUM = "approvallevelnum";
            public const string APPROVALRULENUM = "approvalrulenum";
            public const string FLAGS = "flags";
        }
        #endregion // Column Names

        #region Mapping
        /// <summary>
        /// Initializes the columns and relationship properties from database column definition objects.
        /// </summary>
        /// <param name="builder">The DatabaseColumnBuilder to use to create DatabaseColum objects.</param>
        protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(global::Meldanix.Data.IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _approvuserrulenum, Columns.APPROVUSERRULENUM);
                objectMapper.MapColumn(ref _approvallevelnum, Columns.APPROVALLEVELNUM);
                objectMapper.MapColumn(ref _approvalrulenum, Columns.APPROVALRULENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        #endregion // Mapping
        #region MaxnumKey
        /// <summary>
        /// Sets the primary key value for this data row based on the next available legacy user key
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to retrieve legacy key data from</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // As in approvalrule1, only an unset key of 0 is replaced, so a key assigned by the
            // caller survives and repeat calls draw no further keys.
            if (this.approvuserrulenum == 0)
            {
				// Draws from the ApprovalUserRuleNum counter, not the ApprovalRuleNum one; mixing
				// them up would hand out numbers that collide in the unique index
				// approvaluserrule1.
				this.approvuserrulenum = global::FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, global::FenteLor.LegacyKeys.ApprovalUserRuleNum);
            }
        }
        #endregion // MaxnumKey
        #region UseNonStandardKeyGeneration
        public override bool UseNonStandardKeyGeneration
        {
            get 
            {
                return false;
            }
        }
        #endregion // UseNonStandardKeyGeneration

        #region Table and KeyDefinition
        /// <summary>
        /// Same layout rules as approvalrule1: four entries, names matching Columns and
        /// ColumnNames, Property strings matching the private field names.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            global::Meldanix.Data.ColumnDefinition[] colDefs =
                new global::Meldanix.Data.ColumnDefinition[4];
            colDefs[0] = new global::Meldanix.Data.ColumnDefinition("approvuserrulenum", global::Meldanix.Data.DataType.Integer);
            colDefs[0].Property="_approvuserrulenum";
            colDefs[0].IsPrimary=true;
            colDefs[0].IsIdentity=false;
            // As in approvalrule1, only the primary key column is given a non-zero MaxNumKey.
            colDefs[0].MaxNumKey=1105;
            colDefs[1] = new global::Meldanix.Data.ColumnDefinition("approvallevelnum", global::Meldanix.Data.DataType.Integer);
            colDefs[1].Property="_approvallevelnum";
            colDefs[1].IsPrimary=false;
            colDefs[1].IsIdentity=false;
            colDefs[1].MaxNumKey=0;
            colDefs[2] = new global::Meldanix.Data.ColumnDefinition("approvalrulenum", global::Meldanix.Data.DataType.Integer);
            colDefs[2].Property="_approvalrulenum";
            colDefs[2].IsPrimary=false;
            colDefs[2].IsIdentity=false;
            colDefs[2].MaxNumKey=0;
            colDefs[3] = new global::Meldanix.Data.ColumnDefinition("flags", global::Meldanix.Data.DataType.Integer);
            colDefs[3].Property="_flags";
            colDefs[3].IsPrimary=false;
            colDefs[3].IsIdentity=false;
            colDefs[3].MaxNumKey=0;

            global::Meldanix.Data.IndexDefinition[] idxDefs = new global::Meldanix.Data.IndexDefinition[1];
            // Unique on the primary key alone; approvallevelnum and approvalrulenum carry no index
            // here, so lookups by them are not covered by this definition.
            idxDefs[0] = new global::Meldanix.Data.IndexDefinition("approvaluserrule1", new global::Meldanix.Data.ColumnDefinition[]{colDefs[0]}, global::Meldanix.Data.DbSpace.Index);
            idxDefs[0].IsUnique = true;

            return new global::Meldanix.Data.TableDefinition("approvaluserrule", colDefs, idxDefs, global::Meldanix.Data.DbSpace.Data, typeof(approvaluserrule), "dranerel");
        }
        #endregion // Table and KeyDefinition

        #region Default constructor
        /// <summary>
        /// Constructor present as a convenience to the developer when new objects are declared
        /// in client code. This constructor initializes the object members to their default values.
        /// </summary>
        public approvaluserrule()
        {
        }
#endregion	// Default constructor
    }
    #endregion	// approvaluserrule
    #region approvlevelxapprovuser.cs
    /// <summary>
    /// A strongly-typed class that holds the properties corresponding to the approvlevelxapprovuser table.
    /// </summary>
    [global::System.Serializable]
    public sealed class approvlevelxapprovuser : global::Meldanix.Data.DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static approvlevelxapprovuser TABLE_NAME => new approvlevelxapprovuser();

        #region Constant members
        #endregion // Constant members

        #region Member variables
        [global::System.NonSerialized]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
        #endregion // Member variables		

        #region Methods
        /// <summary>
        /// Gets the table definition.
        /// </summary>
        /// <returns>The table definition for this object.</returns>
        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion // Methods		

        #region Instance properties
        private long _approvallevelnum;
        /// <summary>
        /// Gets or sets a 64-bit integer value that represents a unique approval level ID, used as a foreign key.
        /// </summary>
        public long approvallevelnum
        {
            get { return _approvallevelnum; }
            set
            {
                base.setFieldIfDifferent<long>(ref _approvallevelnum, value, "approvallevelnum");
            }
        }

        private long _approvalusertype;
        /// <summary>
        /// Gets or sets the approval user type. Valid values are 0 for single User, 1 for User Group, and 2 for Distribution Group.
        /// </summary>
        public long approvalusertype
        {
            get { return _approvalusertype; }
            set
            {
                base.setFieldIfDifferent<long>(ref _approvalusertype, value, "approvalusertype");
            }
        }

        private long _approvalusernum;
        /// <summary>
        /// Gets or sets a 64-bit integer value that represents the unique ID that identifies the approval user. The approvalusertype determines how to correctly interpret this value. For instance, if the user type is 0 (One User), the approvalusernum represents a hsiuser.usernum value; if the user type is 1 (User Group), the approvalusernum represents a hsiusergroup.groupnum value; and if the user type is 2 (Distrubution List), the approvalusernum represents an approvalDlist.approvDlistnum value.
        /// </summary>
        public long approvalusernum
        {
            get { return _approvalusernum; }
            set
            {
                base.setFieldIfDifferent<long>(ref _approvalusernum, value, "approvalusernum");
            }
        }

        private long _flags;
        /// <summary>
        /// Gets or sets flags specifies if the approval assignment is enabled or disabled. Default is 1 (Enabled).
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set
            {
                base.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }

        #endregion // Instance properties		

        #region Static properties
        private static string _tableName;
        /// <summary>
        /// Gets the underlying table name.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    // Same lazy, lock-free pattern; the value equals the class name and must stay
                    // equal to the table name given in initTableDef.
                    _tableName = typeof(approvlevelxapprovuser).Name;
                }
                return _tableName; 
            }
        }
        #endregion // Static properties

        #region Columns
        /// <summary>
        /// Specifies the type-safe columns of this DataObject, to be used when constructing a WhereClause.
        /// </summary>
        public static class Columns
        {

            /// <summary>
            /// Gets a type-safe column that represents the approvallevelnum field of the approvlevelxapprovuser table.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn APPROVALLEVELNUM = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("approvallevelnum", approvlevelxapprovuser._tableDef);
            /// <summary>
            /// Gets a type-safe column that represents the approvalusertype field of the approvlevelxapprovuser table.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn APPROVALUSERTYPE = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("approvalusertype", approvlevelxapprovuser._tableDef);
            /// <summary>
            /// Gets a type-safe column that represents the approvalusernum field of the approvlevelxapprovuser table.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn APPROVALUSERNUM = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("approvalusernum", approvlevelxapprovuser._tableDef);
            /// <summary>
            /// Gets a type-safe column that represents the flags field of the approvlevelxapprovuser table.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn FLAGS = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", approvlevelxapprovuser._tableDef);

            /// <summary>
            /// Gets an AllColumns object which represents all the columns in this DataObject.
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = 
                    global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[]
                    {
                        APPROVALLEVELNUM,
                        APPROVALUSERTYPE,
                        APPROVALUSERNUM,
                        FLAGS
                    });
        }
        #endregion // Columns

        #region Column Names
        /// <summary>
        /// Specifies the string representation of each column name of the table.
        /// </summary>
        public static class ColumnNames
        {
            public const string APPROVALLEVELNUM = "approvallevelnum";
            public const string APPROVALUSERTYPE = "approvalusertype";
            public const string APPROVALUSERNUM = "approvalusernum";
            public const string FLAGS = "flags";
        }
        #endregion // Column Names

        #region Mapping
        /// <summary>
        /// Initializes the columns and relationship properties from database column definition objects.
        /// </summary>
        /// <param name="builder">The DatabaseColumnBuilder to use to create DatabaseColum objects.</param>
        protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Binds all three key columns along with flags; leaving one out would load rows whose
            // key reads as 0.
            builder.SetMapAction(delegate(global::Meldanix.Data.IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _approvallevelnum, Columns.APPROVALLEVELNUM);
                objectMapper.MapColumn(ref _approvalusertype, Columns.APPROVALUSERTYPE);
                objectMapper.MapColumn(ref _approvalusernum, Columns.APPROVALUSERNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        #endregion // Mapping
        #region MaxnumKey
        /// <summary>
        /// Sets the primary key value for this data row based on the next available legacy user key
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to retrieve legacy key data from</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion // MaxnumKey
        #region UseNonStandardKeyGeneration
        public override bool UseNonStandardKeyGeneration
        {
            get 
            {
                return false;
            }
        }
        #endregion // UseNonStandardKeyGeneration

        #region Table and KeyDefinition
        /// <summary>
        /// The primary key is composite: approvallevelnum, approvalusertype and approvalusernum
        /// together, which lets the same user number appear under different user types or levels.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            global::Meldanix.Data.ColumnDefinition[] colDefs =
                new global::Meldanix.Data.ColumnDefinition[4];
            colDefs[0] = new global::Meldanix.Data.ColumnDefinition("approvallevelnum", global::Meldanix.Data.DataType.Integer);
            colDefs[0].Property="_approvallevelnum";
            colDefs[0].IsPrimary=true;
            colDefs[0].IsIdentity=false;
            colDefs[0].MaxNumKey=0;
            colDefs[1] = new global::Meldanix.Data.ColumnDefinition("approvalusertype", global::Meldanix.Data.DataType.Integer);
            colDefs[1].Property="_approvalusertype";
            colDefs[1].IsPrimary=true;
            colDefs[1].IsIdentity=false;
            colDefs[1].MaxNumKey=0;
            colDefs[2] = new global::Meldanix.Data.ColumnDefinition("approvalusernum", global::Meldanix.Data.DataType.Integer);
            colDefs[2].Property="_approvalusernum";
            colDefs[2].IsPrimary=true;
            colDefs[2].IsIdentity=false;
            colDefs[2].MaxNumKey=0;
            colDefs[3] = new global::Meldanix.Data.ColumnDefinition("flags", global::Meldanix.Data.DataType.Integer);
            colDefs[3].Property="_flags";
            colDefs[3].IsPrimary=false;
            colDefs[3].IsIdentity=false;
            colDefs[3].MaxNumKey=0;

            // Neither index is marked unique; uniqueness rests on the three-column primary key
            // alone.
            global::Meldanix.Data.IndexDefinition[] idxDefs = new global::Meldanix.Data.IndexDefinition[2];
            idxDefs[0] = new global::Meldanix.Data.IndexDefinition("approvlevelxapprovuser3", new global::Meldanix.Data.ColumnDefinition[]{colDefs[0]}, global::Meldanix.Data.DbSpace.Index);
            // Column order here is approvalusernum before approvalusertype, so this index serves
            // lookups by user number, with or without the type, across all levels.
            idxDefs[1] = new global::Meldanix.Data.IndexDefinition("approvlevelxapprovuser4", new global::Meldanix.Data.ColumnDefinition[]{colDefs[2], colDefs[1]}, global::Meldanix.Data.DbSpace.Index);

            return new global::Meldanix.Data.TableDefinition("approvlevelxapprovuser", colDefs, idxDefs, global::Meldanix.Data.DbSpace.Data, typeof(approvlevelxapprovuser), "dranerel");
        }
        #endregion // Table and KeyDefinition

        #region Default constructor
        /// <summary>
        /// Constructor present as a convenience to the developer when new objects are declared
        /// in client code. This constructor initializes the object members to their default values.
        /// </summary>
        public approvlevelxapprovuser()
        {
        }
#endregion	// Default constructor
    }
    #endregion	// approvlevelxapprovuser
    #region approvprocxapprovuser.cs
    /// <summary>
    /// A strongly-typed class that holds the properties corresponding to the approvprocxapprovuser table.
    /// </summary>
    [global::System.Serializable]
    public sealed class approvprocxapprovuser : global::Meldanix.Data.DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static approvprocxapprovuser TABLE_NAME => new approvprocxapprovuser();

        #region Constant members
        #endregion // Constant members

        #region Member variables
        [global::System.NonSerialized]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
        #endregion // Member variables		

        #region Methods
        /// <summary>
        /// Gets the table definition.
        /// </summary>
        /// <returns>The table definition for this object.</returns>
        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion // Methods		

        #region Instance properties
        private long _approvalprocnum;
        /// <summary>
        /// Gets or sets approvalprocnum is used as a foreign key that references an Advanced Rule.
        /// </summary>
        public long approvalprocnum
        {
            get { return _approvalprocnum; }
            set
            {
                base.setFieldIfDifferent<long>(ref _approvalprocnum, value, "approvalprocnum");
            }
        }

        private long _approvalusertype;
        /// <summary>
        /// Gets or sets the approval user type. Valid values are 0 for single User, 1 for User Group, and 2 for Distribution Group.
        /// </summary>
        public long approvalusertype
        {
            get { return _approvalusertype; }
            set
            {
                base.setFieldIfDifferent<long>(ref _approvalusertype, value, "approvalusertype");
            }
        }

        private long _approvalusernum;
        /// <summary>
        /// Gets or sets a 64-bit integer value that represents the unique ID that identifies the approval user. The approvalusertype determines how to correctly interpret this value. For instance, if the user type is 0 (One User), the approvalusernum represents a hsiuser.usernum value; if the user type is 1 (User Group), the approvalusernum represents a hsiusergroup.groupnum value; and if the user type is 2 (Distrubution List), the approvalusernum represents an approvalDlist.approvDlistnum value.
        /// </summary>
        public long approvalusernum
        {
            get { return _approvalusernum; }
            set
            {
                base.setFieldIfDifferent<long>(ref _approvalusernum, value, "approvalusernum");
            }
        }

        private long _flags;
        /// <summary>
        /// Gets or sets flags specifies if the approval assignment is enabled or disabled. Default is 1 (Enabled).
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set
            {
                base.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }

        #endregion // Instance properties		

        #region Static properties
        private static string _tableName;
        /// <summary>
        /// Gets the underlying table name.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    // Same lazy, lock-free pattern; the value equals the class name and must stay
                    // equal to the table name given in initTableDef.
                    _tableName = typeof(approvprocxapprovuser).Name;
                }
                return _tableName; 
            }
        }
        #endregion // Static properties

        #region Columns
        /// <summary>
        /// Specifies the type-safe columns of this DataObject, to be used when constructing a WhereClause.
        /// </summary>
        public static class Columns
        {

            /// <summary>
            /// Gets a type-safe column that represents the approvalprocnum field of the approvprocxapprovuser table.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn APPROVALPROCNUM = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("approvalprocnum", approvprocxapprovuser._tableDef);
            /// <summary>
            /// Gets a type-safe column that represents the approvalusertype field of the approvprocxapprovuser table.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn APPROVALUSERTYPE = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("approvalusertype", approvprocxapprovuser._tableDef);
            /// <summary>
            /// Gets a type-safe column that represents the approvalusernum field of the approvprocxapprovuser table.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn APPROVALUSERNUM = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("approvalusernum", approvprocxapprovuser._tableDef);
            /// <summary>
            /// Gets a type-safe column that represents the flags field of the approvprocxapprovuser table.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn FLAGS = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", approvprocxapprovuser._tableDef);

            /// <summary>
            /// Gets an AllColumns object which represents all the columns in this DataObject.
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = 
                    global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[]
                    {
                        APPROVALPROCNUM,
                        APPROVALUSERTYPE,
                        APPROVALUSERNUM,
                        FLAGS
                    });
        }
        #endregion // Columns

        #region Column Names
        /// <summary>
        /// Specifies the string representation of each column name of the table.
        /// </summary>
        public static class ColumnNames
        {
            public const string APPROVALPROCNUM = "approvalprocnum";
            public const string APPROVALUSERTYPE = "approvalusertype";
            public const string APPROVALUSERNUM = "approvalusernum";
            public const string FLAGS = "flags";
        }
        #endregion // Column Names

        #region Mapping
        /// <summary>
        /// Initializes the columns and relationship properties from database column definition objects.
        /// </summary>
        /// <param name="builder">The DatabaseColumnBuilder to use to create DatabaseColum objects.</param>
        protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Binds all three key columns along with flags; leaving one out would load rows whose
            // key reads as 0.
            builder.SetMapAction(delegate(global::Meldanix.Data.IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _approvalprocnum, Columns.APPROVALPROCNUM);
                objectMapper.MapColumn(ref _approvalusertype, Columns.APPROVALUSERTYPE);
                objectMapper.MapColumn(ref _approvalusernum, Columns.APPROVALUSERNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        #endregion // Mapping
        #region MaxnumKey
        /// <summary>
        /// Sets the primary key value for this data row based on the next available legacy user key
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to retrieve legacy key data from</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion // MaxnumKey
        #region UseNonStandardKeyGeneration
        public override bool UseNonStandardKeyGeneration
        {
            get 
            {
                return false;
            }
        }
        #endregion // UseNonStandardKeyGeneration

        #region Table and KeyDefinition
        /// <summary>
        /// Same composite-key layout as approvlevelxapprovuser, with approvalprocnum in place of
        /// approvallevelnum.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            global::Meldanix.Data.ColumnDefinition[] colDefs =
                new global::Meldanix.Data.ColumnDefinition[4];
            colDefs[0] = new global::Meldanix.Data.ColumnDefinition("approvalprocnum", global::Meldanix.Data.DataType.Integer);
            colDefs[0].Property="_approvalprocnum";
            colDefs[0].IsPrimary=true;
            colDefs[0].IsIdentity=false;
            colDefs[0].MaxNumKey=0;
            colDefs[1] = new global::Meldanix.Data.ColumnDefinition("approvalusertype", global::Meldanix.Data.DataType.Integer);
            colDefs[1].Property="_approvalusertype";
            colDefs[1].IsPrimary=true;
            colDefs[1].IsIdentity=false;
            colDefs[1].MaxNumKey=0;
            colDefs[2] = new global::Meldanix.Data.ColumnDefinition("approvalusernum", global::Meldanix.Data.DataType.Integer);
            colDefs[2].Property="_approvalusernum";
            colDefs[2].IsPrimary=true;
            colDefs[2].IsIdentity=false;
            colDefs[2].MaxNumKey=0;
            colDefs[3] = new global::Meldanix.Data.ColumnDefinition("flags", global::Meldanix.Data.DataType.Integer);
            colDefs[3].Property="_flags";
            colDefs[3].IsPrimary=false;
            colDefs[3].IsIdentity=false;
            colDefs[3].MaxNumKey=0;

            global::Meldanix.Data.IndexDefinition[] idxDefs = new global::Meldanix.Data.IndexDefinition[2];
            idxDefs[0] = new global::Meldanix.Data.IndexDefinition("approvprocxapprovuser3", new global::Meldanix.Data.ColumnDefinition[]{colDefs[0]}, global::Meldanix.Data.DbSpace.Index);
            // Puts approvalusernum first so rows for one user can be found across all processes.
            idxDefs[1] = new global::Meldanix.Data.IndexDefinition("approvprocxapprovuser4", new global::Meldanix.Data.ColumnDefinition[]{colDefs[2], colDefs[1]}, global::Meldanix.Data.DbSpace.Index);

            return new global::Meldanix.Data.TableDefinition("approvprocxapprovuser", colDefs, idxDefs, global::Meldanix.Data.DbSpace.Data, typeof(approvprocxapprovuser), "dranerel");
        }
        #endregion // Table and KeyDefinition

        #region Default constructor
        /// <summary>
        /// Constructor present as a convenience to the developer when new objects are declared
        /// in client code. This constructor initializes the object members to their default values.
        /// </summary>
        public approvprocxapprovuser()
        {
        }
#endregion	// Default constructor
    }
    #endregion	// approvprocxapprovuser
    #region approvprocxbusfield.cs
    /// <summary>
    /// A strongly-typed class that holds the properties corresponding to the approvprocxbusfield table.
    /// </summary>
    [global::System.Serializable]
    public sealed class approvprocxbusfield : global::Meldanix.Data.DataObject
    {
        /// <summary>
        /// The table as the query builder's From and Join take it.
        /// </summary>
        public static approvprocxbusfield TABLE_NAME => new approvprocxbusfield();

        #region Constant members
        #endregion // Constant members

        #region Member variables
        [global::System.NonSerialized]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();
        #endregion // Member variables		

        #region Methods
        /// <summary>
        /// Gets the table definition.
        /// </summary>
        /// <returns>The table definition for this object.</returns>
        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion // Methods		

        #region Instance properties
        private long _approvalprocnum;
        /// <summary>
        /// Gets or sets approvalprocnum is used as a foreign key that references an Advanced Rule.
        /// </summary>
        public long approvalprocnum
        {
            get { return _approvalprocnum; }
            set
            {
                base.setFieldIfDifferent<long>(ref _approvalprocnum, value, "approvalprocnum");
            }
        }

        private long _businessfieldnum;
        /// <summary>
        /// Gets or sets the ID number of the business process element specifed as a field to use in finding SQL query elements.
        /// </summary>
        public long businessfieldnum
        {
            get { return _businessfieldnum; }
            set
            {
                base.setFieldIfDifferent<long>(ref _businessfieldnum, value, "businessfieldnum");
            }
        }

        private long _businessfieldtype;
        /// <summary>
        /// Gets or sets the business process element type. Valid values are 0 for form, 1 for column, or 2 for table.
        /// </summary>
        public long businessfieldtype
        {
            get { return _businessfieldtype; }
            set
            {
                base.setFieldIfDifferent<long>(ref _businessfieldtype, value, "businessfieldtype");
            }
        }

        /// <summary>
        /// Starts from the shared default so the text column is never null on a new row.
        /// </summary>
        private string _businessfieldname = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Gets or sets the name of a business process element, such as Form, Table, or Query Column.
        /// </summary>
        public string businessfieldname
        {
            get { return _businessfieldname; }
            set
            {
                base.setFieldIfDifferent<string>(ref _businessfieldname, value, "businessfieldname");
            }
        }

        private long _flags;
        /// <summary>
        /// Gets or sets flags specifies if the approval assignment is enabled or disabled. Default is 1 (Enabled).
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set
            {
                base.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }

        #endregion // Instance properties		

        #region Static properties
        private static string _tableName;
        /// <summary>
        /// Gets the underlying table name.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    // Same lazy, lock-free pattern; the value equals the class name and must stay
                    // equal to the table name given in initTableDef.
                    _tableName = typeof(approvprocxbusfield).Name;
                }
                return _tableName; 
            }
        }
        #endregion // Static properties

        #region Columns
        /// <summary>
        /// Specifies the type-safe columns of this DataObject, to be used when constructing a WhereClause.
        /// </summary>
        public static class Columns
        {

            /// <summary>
            /// Gets a type-safe column that represents the approvalprocnum field of the approvprocxbusfield table.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn APPROVALPROCNUM = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("approvalprocnum", approvprocxbusfield._tableDef);
            /// <summary>
            /// Gets a type-safe column that represents the businessfieldnum field of the approvprocxbusfield table.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn BUSINESSFIELDNUM = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("businessfieldnum", approvprocxbusfield._tableDef);
            /// <summary>
            /// Gets a type-safe column that represents the businessfieldtype field of the approvprocxbusfield table.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn BUSINESSFIELDTYPE = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("businessfieldtype", approvprocxbusfield._tableDef);
            /// <summary>
            /// Gets a type-safe column that represents the businessfieldname field of the approvprocxbusfield table.
            /// </summary>
            public static readonly global::Meldanix.Data.CharColumn BUSINESSFIELDNAME = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("businessfieldname", approvprocxbusfield._tableDef);
            /// <summary>
            /// Gets a type-safe column that represents the flags field of the approvprocxbusfield table.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn FLAGS = 
                    global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", approvprocxbusfield._tableDef);

            /// <summary>
            /// Gets an AllColumns object which represents all the columns in this DataObject.
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = 
                    global::Meldanix.Data.DatabaseColumn.Create(new global::Meldanix.Data.DatabaseColumn[]
                    {
                        APPROVALPROCNUM,
                        BUSINESSFIELDNUM,
                        BUSINESSFIELDTYPE,
                        BUSINESSFIELDNAME,
                        FLAGS
                    });
        }
        #endregion // Columns

        #region Column Names
        /// <summary>
        /// Specifies the string representation of each column name of the table.
        /// </summary>
        public static class ColumnNames
        {
            public const string APPROVALPROCNUM = "approvalprocnum";
            public const string BUSINESSFIELDNUM = "businessfieldnum";
            public const string BUSINESSFIELDTYPE = "businessfieldtype";
            public const string BUSINESSFIELDNAME = "businessfieldname";
            public const string FLAGS = "flags";
        }
        #endregion // Column Names

        #region Mapping
        /// <summary>
        /// Initializes the columns and relationship properties from database column definition objects.
        /// </summary>
        /// <param name="builder">The DatabaseColumnBuilder to use to create DatabaseColum objects.</param>
        protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Binds all five columns, including the three key columns; leaving one out would load
            // rows whose key reads as 0.
            builder.SetMapAction(delegate(global::Meldanix.Data.IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _approvalprocnum, Columns.APPROVALPROCNUM);
                objectMapper.MapColumn(ref _businessfieldnum, Columns.BUSINESSFIELDNUM);
                objectMapper.MapColumn(ref _businessfieldtype, Columns.BUSINESSFIELDTYPE);
                objectMapper.MapColumn(ref _businessfieldname, Columns.BUSINESSFIELDNAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        #endregion // Mapping
        #region MaxnumKey
        /// <summary>
        /// Sets the primary key value for this data row based on the next available legacy user key
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to retrieve legacy key data from</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion // MaxnumKey
        #region UseNonStandardKeyGeneration
        public override bool UseNonStandardKeyGeneration
        {
            get 
            {
                return false;
            }
        }
        #endregion // UseNonStandardKeyGeneration

        #region Table and KeyDefinition
        /// <summary>
        /// The primary key is approvalprocnum, businessfieldnum and businessfieldtype, so the same
        /// field number may be listed once per element type for one process; businessfieldname is
        /// not part of the key.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            global::Meldanix.Data.ColumnDefinition[] colDefs =
                new global::Meldanix.Data.ColumnDefinition[5];
            colDefs[0] = new global::Meldanix.Data.ColumnDefinition("approvalprocnum", global::Meldanix.Data.DataType.Integer);
            colDefs[0].Property="_approvalprocnum";
            colDefs[0].IsPrimary=true;
            colDefs[0].IsIdentity=false;
            colDefs[0].MaxNumKey=0;
            colDefs[1] = new global::Meldanix.Data.ColumnDefinition("businessfieldnum", global::Meldanix.Data.DataType.Integer);
            colDefs[1].Property="_businessfieldnum";
            colDefs[1].IsPrimary=true;
            colDefs[1].IsIdentity=false;
            colDefs[1].MaxNumKey=0;
            colDefs[2] = new global::Meldanix.Data.ColumnDefinition("businessfieldtype", global::Meldanix.Data.DataType.Integer);
            colDefs[2].Property="_businessfieldtype";
            colDefs[2].IsPrimary=true;
            colDefs[2].IsIdentity=false;
            colDefs[2].MaxNumKey=0;
            // Business field names are limited to 80 characters, shorter than the 255 used for
            // rule names and descriptions.
            colDefs[3] = new global::Meldanix.Data.ColumnDefinition("businessfieldname", global::Meldanix.Data.DataType.Char, 80);
            colDefs[3].Property="_businessfieldname";
            colDefs[3].IsPrimary=false;
            colDefs[3].IsIdentity=false;
            colDefs[3].MaxNumKey=0;
            colDefs[4] = new global::Meldanix.Data.ColumnDefinition("flags", global::Meldanix.Data.DataType.Integer);
            colDefs[4].Property="_flags";
            colDefs[4].IsPrimary=false;
            colDefs[4].IsIdentity=false;
            colDefs[4].MaxNumKey=0;

            global::Meldanix.Data.IndexDefinition[] idxDefs = new global::Meldanix.Data.IndexDefinition[2];
            idxDefs[0] = new global::Meldanix.Data.IndexDefinition("approvprocxbusfield3", new global::Meldanix.Data.ColumnDefinition[]{colDefs[0]}, global::Meldanix.Data.DbSpace.Index);
            // Indexes businessfieldnum then businessfieldtype, for finding which processes use a
            // given field.
            idxDefs[1] = new global::Meldanix.Data.IndexDefinition("approvprocxbusfield4", new global::Meldanix.Data.ColumnDefinition[]{colDefs[1], colDefs[2]}, global::Meldanix.Data.DbSpace.Index);

            return new global::Meldanix.Data.TableDefinition("approvprocxbusfield", colDefs, idxDefs, global::Meldanix.Data.DbSpace.Data, typeof(approvprocxbusfield), "dranerel");
        }
        #endregion // Table and KeyDefinition

        #region Default constructor
        /// <summary>
        /// Constructor present as a convenience to the developer when new objects are declared
        /// in client code. This constructor initializes the object members to their default values.
        /// </summary>
        public approvprocxbusfield()
        {
        }
#endregion	// Default constructor
    }
    #endregion	// approvprocxbusfield
}
