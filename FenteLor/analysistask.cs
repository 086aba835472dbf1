/*
 * Describes the three-column integer table analysistask and binds its rows to instances of this
 * class for the Meldanix data layer. initTableDef builds one static TableDefinition with a single
 * index on schedtasknum. Columns derives typed handles from that definition, and InitializeColumns
 * registers a delegate pairing each private field with its handle by reference. Setters send
 * changes through base.setFieldIfDifferent with the column name. No column is primary and
 * SetMaxnumKey assigns nothing.
 */
using System; 
using Meldanix.Data; 

namespace FenteLor 
{ 
    [System.SerializableAttribute] 
    public sealed partial class analysistask : global::Meldanix.Data.DataObject
    { 
		#region Fields
		#region Field Declaration 
		/// <summary>
		/// All three fields default to 0. flags is a plain long, and this class defines no meaning
		/// for its bits.
		/// </summary>
		private long _schedtasknum; 
		private long _parallelism; 
		private long _flags;
		#endregion Field Declaration
		
        #region Table Definition 
        /// <summary>
        /// Every instance shares this one static definition.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() 
		{ 
            return _tableDef;
        } 
        /// <summary>
        /// Created during type initialization. Columns reads this field, so the definition exists
        /// before any handle is built from it.
        /// </summary>
        [System.NonSerialized] 
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef(); 
		#endregion Table Definition 
		
		#region Default Value Definitions 

		#endregion Default Value Definitions 
		#endregion Fields

		#region Properties 
        #region schedtasknum Property
        public long schedtasknum 
        { 
            get 
            { 
                return _schedtasknum; 
            }
            set 
            { 
                // Setters pass the field by ref and the column name to base.setFieldIfDifferent
                // rather than assigning directly.
                base.setFieldIfDifferent<long>(ref _schedtasknum, value, "schedtasknum"); 
            } 
        }
        #endregion schedtasknum Property


        #region parallelism Property
        public long parallelism 
        { 
            get 
            { 
                return _parallelism; 
            }
            set 
            { 
                // parallelism accepts any long. No range check is made here, so 0 and negative
                // values pass through unchanged.
                base.setFieldIfDifferent<long>(ref _parallelism, value, "parallelism"); 
            } 
        }
        #endregion parallelism Property


        #region flags Property
        public long flags 
        { 
            get 
            { 
                return _flags; 
            }
            set 
            { 
                base.setFieldIfDifferent<long>(ref _flags, value, "flags"); 
            } 
        }
        #endregion flags Property


		/// <summary>
		/// Cached from typeof(analysistask).Name, which equals the table name literal used in
		/// initTableDef.
		/// </summary>
		public static string TableName
		{ 
			get 
			{ 
				if (_tableName == null) 
				{ 
					_tableName = typeof(analysistask).Name;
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
		/// The delegate captures this object. Each MapColumn call binds one field to its handle, in
		/// the same order as Columns.All.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{ 
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) 
			{ 
				objectMapper.MapColumn(ref _schedtasknum, analysistask.Columns.SCHEDTASKNUM); 
				objectMapper.MapColumn(ref _parallelism, analysistask.Columns.PARALLELISM); 
				objectMapper.MapColumn(ref _flags, analysistask.Columns.FLAGS); 
            }); 
		}

		/// <summary>
		/// Empty: no key value is generated for this table, whose columns all have IsPrimary false
		/// and MaxNumKey 0.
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
			// The index below refers to this array by position, so colDefs[0] must stay
			// schedtasknum or the index moves to another column.
			global::Meldanix.Data.ColumnDefinition[] colDefs = new Meldanix.Data.ColumnDefinition[]{ 
				new global::Meldanix.Data.ColumnDefinition("schedtasknum", Meldanix.Data.DataType.Integer) 
				{ 
 					Property = "_schedtasknum", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0,
				}, 

				new global::Meldanix.Data.ColumnDefinition("parallelism", Meldanix.Data.DataType.Integer) 
				{ 
 					Property = "_parallelism", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0,
				}, 

				new global::Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) 
				{ 
 					Property = "_flags", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0,
				}, 

			};
			// The single index, analysistask1, covers schedtasknum and does not set IsUnique.
			global::Meldanix.Data.IndexDefinition[] idxDefs = new Meldanix.Data.IndexDefinition[]{
				new global::Meldanix.Data.IndexDefinition("analysistask1", 
					new global::Meldanix.Data.ColumnDefinition[]{ 
						colDefs[0], 
					}, 
					Meldanix.Data.DbSpace.Medium 
				), 

			};

			return new global::Meldanix.Data.TableDefinition("analysistask",
				colDefs, 
				idxDefs, 
				Meldanix.Data.DbSpace.Medium, 
				typeof(analysistask), 
				"dranerel");
		}
		#endregion Methods

        /// <summary>
        /// Handles are built from ColumnNames and the shared _tableDef. All lists them in colDefs
        /// order.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>(analysistask.ColumnNames.SCHEDTASKNUM, analysistask._tableDef); 
            public static readonly Meldanix.Data.IntegerColumn PARALLELISM = DatabaseColumn.Create<IntegerColumn>(analysistask.ColumnNames.PARALLELISM, analysistask._tableDef); 
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(analysistask.ColumnNames.FLAGS, analysistask._tableDef); 
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{SCHEDTASKNUM,PARALLELISM,FLAGS}); 
        }

        /// <summary>
        /// These constants duplicate the column literals in initTableDef and must be kept in step
        /// with them by hand.
        /// </summary>
        public static class ColumnNames
		{
			public const String SCHEDTASKNUM = "schedtasknum"; 
			public const String PARALLELISM = "parallelism"; 
			public const String FLAGS = "flags"; 
		}
	} 
}
