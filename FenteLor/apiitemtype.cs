/*
 * Maps the apiitemtype table, made of an integer primary key and a 32-character guid column, onto
 * instances of this class. One static TableDefinition from initTableDef supplies the layout and an
 * index on the key. Columns builds typed handles from it, and InitializeColumns registers a
 * delegate binding both fields by reference. Setters go through base.setFieldIfDifferent.
 * SetMaxnumKey leaves the key untouched, so apiitemtypenum keeps whatever a setter or the mapping
 * puts there.
 */
using System; 
using Meldanix.Data; 

namespace FenteLor 
{ 
    [System.SerializableAttribute] 
    public sealed partial class apiitemtype : global::Meldanix.Data.DataObject
    { 
		#region Fields
		#region Field Declaration 
		/// <summary>
		/// _guid starts at the shared default string from FenteLor.Common.Default, not at the
		/// language default for a string field.
		/// </summary>
		private long _apiitemtypenum; 
		private string _guid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		#endregion Field Declaration
		
        #region Table Definition 
        /// <summary>
        /// Returns the one static definition shared by all instances.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() 
		{ 
            return _tableDef;
        } 
        /// <summary>
        /// Built when the type initializes. Columns reads it, which forces that initialization
        /// before any handle exists.
        /// </summary>
        [System.NonSerialized] 
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef(); 
		#endregion Table Definition 
		#endregion Fields

		#region Properties 
        #region apiitemtypenum Property
        public long apiitemtypenum 
        { 
            get 
            { 
                return _apiitemtypenum; 
            }
            set 
            { 
                base.setFieldIfDifferent<long>(ref _apiitemtypenum, value, "apiitemtypenum"); 
            } 
        }
        #endregion apiitemtypenum Property


        #region guid Property
        public string guid 
        { 
            get 
            { 
                return _guid; 
            }
            set 
            { 
                // The string setter uses the same base helper with type argument string. Nothing
                // here checks the value against the 32-character width declared in initTableDef.
                base.setFieldIfDifferent<string>(ref _guid, value, "guid"); 
            } 
        }
        #endregion guid Property


		public static string TableName
		{ 
			get 
			{ 
				if (_tableName == null) 
				{ 
					// Yields "apiitemtype", matching the table name literal in initTableDef.
					_tableName = typeof(apiitemtype).Name;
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
		/// The delegate captures this instance and binds the key and guid fields to their handles
		/// by ref, in Columns.All order.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{ 
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) 
			{ 
				objectMapper.MapColumn(ref _apiitemtypenum, apiitemtype.Columns.APIITEMTYPENUM); 
				objectMapper.MapColumn(ref _guid, apiitemtype.Columns.GUID); 
            }); 
		}

		/// <summary>
		/// Empty even though apiitemtypenum is primary: its MaxNumKey is 0 and no legacy key is
		/// requested, unlike apisecurity.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}


		internal static Meldanix.Data.TableDefinition initTableDef() 
		{ 
			// colDefs[0] is the primary key column, and the index below selects it by that
			// position.
			global::Meldanix.Data.ColumnDefinition[] colDefs = new Meldanix.Data.ColumnDefinition[]{ 
				new global::Meldanix.Data.ColumnDefinition("apiitemtypenum", Meldanix.Data.DataType.Integer) 
				{ 
 					Property = "_apiitemtypenum", 
					IsPrimary = true, 
					IsIdentity = false,
					MaxNumKey = 0,
				}, 

				new global::Meldanix.Data.ColumnDefinition("guid", Meldanix.Data.DataType.Char, 32L) 
				{ 
 					Property = "_guid", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0,
				}, 

			};
			// apiitemtype1 covers only the primary key column and does not set IsUnique.
			global::Meldanix.Data.IndexDefinition[] idxDefs = new Meldanix.Data.IndexDefinition[]{
				new global::Meldanix.Data.IndexDefinition("apiitemtype1", 
					new global::Meldanix.Data.ColumnDefinition[]{ 
						colDefs[0], 
					}, 
					Meldanix.Data.DbSpace.Medium 
				), 

			};

			return new global::Meldanix.Data.TableDefinition("apiitemtype",
				colDefs, 
				idxDefs, 
				Meldanix.Data.DbSpace.Medium, 
				typeof(apiitemtype), 
				"dranerel");
		}
		#endregion Methods

        /// <summary>
        /// GUID is a CharColumn to match its Char type in colDefs. All lists both handles.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn APIITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(apiitemtype.ColumnNames.APIITEMTYPENUM, apiitemtype._tableDef); 
            public static readonly Meldanix.Data.CharColumn GUID = DatabaseColumn.Create<CharColumn>(apiitemtype.ColumnNames.GUID, apiitemtype._tableDef); 
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{APIITEMTYPENUM,GUID}); 
        }

        public static class ColumnNames
		{
			public const String APIITEMTYPENUM = "apiitemtypenum"; 
			public const String GUID = "guid"; 
		}
	} 
}
