/*
 * Maps the apikeytype table onto instances of this class: an integer primary key plus a Char
 * column of length 32 named guid. initTableDef builds the single static TableDefinition and its
 * one index. Columns creates typed handles from that definition, and InitializeColumns registers a
 * delegate that binds both private fields to them by reference. Changes go through
 * base.setFieldIfDifferent. SetMaxnumKey does nothing, so the key is never generated here.
 */
using System; 
using Meldanix.Data; 

namespace FenteLor 
{ 
    [System.SerializableAttribute] 
    public sealed partial class apikeytype : global::Meldanix.Data.DataObject
    { 
		#region Fields
		#region Field Declaration 
		/// <summary>
		/// _apikeytypenum defaults to 0. _guid takes the shared default string from
		/// FenteLor.Common.Default.
		/// </summary>
		private long _apikeytypenum; 
		private string _guid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		#endregion Field Declaration
		
        #region Table Definition 
        /// <summary>
        /// All instances return the same static definition.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() 
		{ 
            return _tableDef;
        } 
        /// <summary>
        /// Set up during type initialization. The Columns handles read it, so it is in place before
        /// they are created.
        /// </summary>
        [System.NonSerialized] 
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef(); 
		#endregion Table Definition 
		#endregion Fields

		#region Properties 
        #region apikeytypenum Property
        public long apikeytypenum 
        { 
            get 
            { 
                return _apikeytypenum; 
            }
            set 
            { 
                // The key passes through the same base helper as every other column. Changing it
                // on an existing object is not blocked here.
                base.setFieldIfDifferent<long>(ref _apikeytypenum, value, "apikeytypenum"); 
            } 
        }
        #endregion apikeytypenum Property


        #region guid Property
        public string guid 
        { 
            get 
            { 
                return _guid; 
            }
            set 
            { 
                // No length check against the declared width of 32 is made before the value goes
                // to the base helper.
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
					// Gives "apikeytype", the same text as the table name in initTableDef.
					_tableName = typeof(apikeytype).Name;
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
		/// Each MapColumn call pairs one of this object's fields, captured by the delegate, with
		/// its handle.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{ 
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) 
			{ 
				objectMapper.MapColumn(ref _apikeytypenum, apikeytype.Columns.APIKEYTYPENUM); 
				objectMapper.MapColumn(ref _guid, apikeytype.Columns.GUID); 
            }); 
		}

		/// <summary>
		/// Left empty: the primary key column has MaxNumKey 0 and no key generator is called.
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
			// Positions in this array are what the index refers to, so the key must stay at
			// colDefs[0].
			global::Meldanix.Data.ColumnDefinition[] colDefs = new Meldanix.Data.ColumnDefinition[]{ 
				new global::Meldanix.Data.ColumnDefinition("apikeytypenum", Meldanix.Data.DataType.Integer) 
				{ 
 					Property = "_apikeytypenum", 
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
			// apikeytype1 is a single-column index on the key and does not set IsUnique.
			global::Meldanix.Data.IndexDefinition[] idxDefs = new Meldanix.Data.IndexDefinition[]{
				new global::Meldanix.Data.IndexDefinition("apikeytype1", 
					new global::Meldanix.Data.ColumnDefinition[]{ 
						colDefs[0], 
					}, 
					Meldanix.Data.DbSpace.Medium 
				), 

			};

			return new global::Meldanix.Data.TableDefinition("apikeytype",
				colDefs, 
				idxDefs, 
				Meldanix.Data.DbSpace.Medium, 
				typeof(apikeytype), 
				"dranerel");
		}
		#endregion Methods

        /// <summary>
        /// Handles come from ColumnNames plus the shared _tableDef. GUID uses CharColumn for its
        /// Char column.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn APIKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(apikeytype.ColumnNames.APIKEYTYPENUM, apikeytype._tableDef); 
            public static readonly Meldanix.Data.CharColumn GUID = DatabaseColumn.Create<CharColumn>(apikeytype.ColumnNames.GUID, apikeytype._tableDef); 
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{APIKEYTYPENUM,GUID}); 
        }

        public static class ColumnNames
		{
			public const String APIKEYTYPENUM = "apikeytypenum"; 
			public const String GUID = "guid"; 
		}
	} 
}
