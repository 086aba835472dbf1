/*
 * Maps the apisecurity table, seven columns with an integer primary key and two Char columns of
 * length 40, onto instances of this class. initTableDef builds the one static TableDefinition,
 * Columns derives typed handles from it, and InitializeColumns registers a delegate that binds
 * each private field by reference. Setters route through base.setFieldIfDifferent with the column
 * name. Unlike the other classes shown, SetMaxnumKey fills in the key: while apisecuritynum is 0
 * it asks KeyGenerator for a legacy key from the named data source. A new object keeps key 0 until
 * that call, a setter or the mapping changes it.
 */
using System; 
using Meldanix.Data; 

namespace FenteLor 
{ 
    [System.SerializableAttribute] 
    public sealed partial class apisecurity : global::Meldanix.Data.DataObject
    { 
		#region Fields
		#region Field Declaration 
		/// <summary>
		/// A value of 0 here is what SetMaxnumKey treats as having no key yet.
		/// </summary>
		private long _apisecuritynum; 
		/// <summary>
		/// Both string fields start at the shared default from FenteLor.Common.Default, not at
		/// null.
		/// </summary>
		private string _apiusername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING; 
		private string _apitoken = FenteLor.Common.Default.ONBASE_DEFAULT_STRING; 
		/// <summary>
		/// apitypeflags, mzapisecurity, coreapisecurity and disabled are plain longs. This class
		/// defines no meaning or range for their values.
		/// </summary>
		private long _apitypeflags; 
		private long _mzapisecurity; 
		private long _coreapisecurity; 
		private long _disabled;
		#endregion Field Declaration
		
        #region Table Definition 
        /// <summary>
        /// Every instance returns the same static definition.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() 
		{ 
            return _tableDef;
        } 
        /// <summary>
        /// Built during type initialization. The Columns handles read it, which ensures it exists
        /// before they are created.
        /// </summary>
        [System.NonSerialized] 
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef(); 
		#endregion Table Definition 
		#endregion Fields

		#region Properties 
        #region apisecuritynum Property
        public long apisecuritynum 
        { 
            get 
            { 
                return _apisecuritynum; 
            }
            set 
            { 
                base.setFieldIfDifferent<long>(ref _apisecuritynum, value, "apisecuritynum"); 
            } 
        }
        #endregion apisecuritynum Property


        #region apiusername Property
        public string apiusername 
        { 
            get 
            { 
                return _apiusername; 
            }
            set 
            { 
                // Stored as given. The 40-character width declared in initTableDef is not checked
                // here.
                base.setFieldIfDifferent<string>(ref _apiusername, value, "apiusername"); 
            } 
        }
        #endregion apiusername Property


        #region apitoken Property
        public string apitoken 
        { 
            get 
            { 
                return _apitoken; 
            }
            set 
            { 
                // Like apiusername, the token goes straight to the base helper without any length
                // or format check.
                base.setFieldIfDifferent<string>(ref _apitoken, value, "apitoken"); 
            } 
        }
        #endregion apitoken Property


        #region apitypeflags Property
        public long apitypeflags 
        { 
            get 
            { 
                return _apitypeflags; 
            }
            set 
            { 
                base.setFieldIfDifferent<long>(ref _apitypeflags, value, "apitypeflags"); 
            } 
        }
        #endregion apitypeflags Property


        #region mzapisecurity Property
        public long mzapisecurity 
        { 
            get 
            { 
                return _mzapisecurity; 
            }
            set 
            { 
                base.setFieldIfDifferent<long>(ref _mzapisecurity, value, "mzapisecurity"); 
            } 
        }
        #endregion mzapisecurity Property


        #region coreapisecurity Property
        public long coreapisecurity 
        { 
            get 
            { 
                return _coreapisecurity; 
            }
            set 
            { 
                base.setFieldIfDifferent<long>(ref _coreapisecurity, value, "coreapisecurity"); 
            } 
        }
        #endregion coreapisecurity Property


        #region disabled Property
        public long disabled 
        { 
            get 
            { 
                return _disabled; 
            }
            set 
            { 
                // disabled is a long, so any value can be stored. Nothing here limits it to 0 or
                // 1.
                base.setFieldIfDifferent<long>(ref _disabled, value, "disabled"); 
            } 
        }
        #endregion disabled Property


		public static string TableName
		{ 
			get 
			{ 
				if (_tableName == null) 
				{ 
					// Gives "apisecurity", matching the table name literal in initTableDef.
					_tableName = typeof(apisecurity).Name;
				} 
				
				return _tableName;
			} 
		} 
		private static string _tableName; 
		
		#region Type Names 

		#endregion Type Names 
		#endregion Properties

		#region Methods 
		/// <summary>
		/// The delegate captures this object and binds all seven fields by ref, in the order
		/// Columns.All lists them.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{ 
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) 
			{ 
				objectMapper.MapColumn(ref _apisecuritynum, apisecurity.Columns.APISECURITYNUM); 
				objectMapper.MapColumn(ref _apiusername, apisecurity.Columns.APIUSERNAME); 
				objectMapper.MapColumn(ref _apitoken, apisecurity.Columns.APITOKEN); 
				objectMapper.MapColumn(ref _apitypeflags, apisecurity.Columns.APITYPEFLAGS); 
				objectMapper.MapColumn(ref _mzapisecurity, apisecurity.Columns.MZAPISECURITY); 
				objectMapper.MapColumn(ref _coreapisecurity, apisecurity.Columns.COREAPISECURITY); 
				objectMapper.MapColumn(ref _disabled, apisecurity.Columns.DISABLED); 
            }); 
		}

		/// <summary>
		/// Running this again is harmless: the first call with key 0 assigns a key, and later calls
		/// see a nonzero value and do nothing. A key already set through the property or by the
		/// mapping is kept.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{ 
			// The guard reads the property. Only exactly 0 triggers generation, so a negative
			// value also counts as already set.
			if(apisecuritynum == 0) 
			{ 
				// Asks KeyGenerator for a legacy key under LegacyKeys.APISecurityNum, in the data
				// source passed in.
				// Assigned through the property, so the new key goes through setFieldIfDifferent
				// like any other change.
				apisecuritynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.@APISecurityNum);
			} 
		}

		/// <summary>
		/// Returns false here too, even though SetMaxnumKey generates keys for this table.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}


		internal static Meldanix.Data.TableDefinition initTableDef() 
		{ 
			// Array positions matter because index apisecurity1 selects colDefs[0] and colDefs[2],
			// which are apisecuritynum and apitoken, not apiusername.
			global::Meldanix.Data.ColumnDefinition[] colDefs = new Meldanix.Data.ColumnDefinition[]{ 
				new global::Meldanix.Data.ColumnDefinition("apisecuritynum", Meldanix.Data.DataType.Integer) 
				{ 
 					// This is the only column among the shown tables with a nonzero MaxNumKey. The
 					// value is handed to the library as is.
 					Property = "_apisecuritynum", 
					IsPrimary = true, 
					IsIdentity = false,
					MaxNumKey = 196,
				}, 

				new global::Meldanix.Data.ColumnDefinition("apiusername", Meldanix.Data.DataType.Char, 40L) 
				{ 
 					// Both string columns are declared as Char with length 40.
 					Property = "_apiusername", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0,
				}, 

				new global::Meldanix.Data.ColumnDefinition("apitoken", Meldanix.Data.DataType.Char, 40L) 
				{ 
 					Property = "_apitoken", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0,
				}, 

				new global::Meldanix.Data.ColumnDefinition("apitypeflags", Meldanix.Data.DataType.Integer) 
				{ 
 					Property = "_apitypeflags", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0,
				}, 

				new global::Meldanix.Data.ColumnDefinition("mzapisecurity", Meldanix.Data.DataType.Integer) 
				{ 
 					Property = "_mzapisecurity", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0,
				}, 

				new global::Meldanix.Data.ColumnDefinition("coreapisecurity", Meldanix.Data.DataType.Integer) 
				{ 
 					Property = "_coreapisecurity", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0,
				}, 

				new global::Meldanix.Data.ColumnDefinition("disabled", Meldanix.Data.DataType.Integer) 
				{ 
 					Property = "_disabled", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0,
				}, 

			};
			// A composite index with the key first and apitoken second. Moving apitoken within
			// colDefs would change which column colDefs[2] names here. IsUnique is not set.
			global::Meldanix.Data.IndexDefinition[] idxDefs = new Meldanix.Data.IndexDefinition[]{
				new global::Meldanix.Data.IndexDefinition("apisecurity1", 
					new global::Meldanix.Data.ColumnDefinition[]{ 
						colDefs[0], 
						colDefs[2], 
					}, 
					Meldanix.Data.DbSpace.Medium 
				), 

			};

			return new global::Meldanix.Data.TableDefinition("apisecurity",
				colDefs, 
				idxDefs, 
				Meldanix.Data.DbSpace.Medium, 
				typeof(apisecurity), 
				"dranerel");
		}
		#endregion Methods

        /// <summary>
        /// Seven handles in colDefs order, two of them CharColumn for the Char columns. All groups
        /// them together.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn APISECURITYNUM = DatabaseColumn.Create<IntegerColumn>(apisecurity.ColumnNames.APISECURITYNUM, apisecurity._tableDef); 
            public static readonly Meldanix.Data.CharColumn APIUSERNAME = DatabaseColumn.Create<CharColumn>(apisecurity.ColumnNames.APIUSERNAME, apisecurity._tableDef); 
            public static readonly Meldanix.Data.CharColumn APITOKEN = DatabaseColumn.Create<CharColumn>(apisecurity.ColumnNames.APITOKEN, apisecurity._tableDef); 
            public static readonly Meldanix.Data.IntegerColumn APITYPEFLAGS = DatabaseColumn.Create<IntegerColumn>(apisecurity.ColumnNames.APITYPEFLAGS, apisecurity._tableDef); 
            public static readonly Meldanix.Data.IntegerColumn MZAPISECURITY = DatabaseColumn.Create<IntegerColumn>(apisecurity.ColumnNames.MZAPISECURITY, apisecurity._tableDef); 
            public static readonly Meldanix.Data.IntegerColumn COREAPISECURITY = DatabaseColumn.Create<IntegerColumn>(apisecurity.ColumnNames.COREAPISECURITY, apisecurity._tableDef); 
            public static readonly Meldanix.Data.IntegerColumn DISABLED = DatabaseColumn.Create<IntegerColumn>(apisecurity.ColumnNames.DISABLED, apisecurity._tableDef); 
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{APISECURITYNUM,APIUSERNAME,APITOKEN,APITYPEFLAGS,MZAPISECURITY,COREAPISECURITY,DISABLED}); 
        }

        /// <summary>
        /// These constants duplicate the literals in initTableDef, so a renamed column must be
        /// changed in both places.
        /// </summary>
        public static class ColumnNames
		{
			public const String APISECURITYNUM = "apisecuritynum"; 
			public const String APIUSERNAME = "apiusername"; 
			public const String APITOKEN = "apitoken"; 
			public const String APITYPEFLAGS = "apitypeflags"; 
			public const String MZAPISECURITY = "mzapisecurity"; 
			public const String COREAPISECURITY = "coreapisecurity"; 
			public const String DISABLED = "disabled"; 
		}
	} 
}
