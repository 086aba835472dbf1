/*
 * Describes a four-column integer table named analysisrulexdg and binds its rows to instances of
 * this class for the Meldanix data layer. initTableDef builds one static TableDefinition that
 * holds the column and index layout. The nested Columns class creates typed column handles from
 * that same definition, and InitializeColumns registers a delegate that pairs each private field
 * with its handle by reference. Property setters send every change through
 * base.setFieldIfDifferent along with the column name. No column is marked primary and
 * SetMaxnumKey is empty, so no key is generated here.
 */
using System; 
using Meldanix.Data; 

namespace FenteLor 
{ 
    [System.SerializableAttribute] 
    public sealed partial class analysisrulexdg : global::Meldanix.Data.DataObject
    { 
		#region Fields
		#region Field Declaration 
		/// <summary>
		/// Each backing field defaults to 0, and the map delegate in InitializeColumns reaches it
		/// by ref. Its name is also repeated as a string in the Property of its ColumnDefinition in
		/// initTableDef.
		/// </summary>
		private long _analysisrulenum; 
		private long _diskgroupnum; 
		private long _logicalplatternumstart; 
		private long _logicalplatternumend;
		#endregion Field Declaration
		
        #region Table Definition 
        /// <summary>
        /// Every instance returns the same shared definition; none is built per object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() 
		{ 
            return _tableDef;
        } 
        /// <summary>
        /// The type's static initializer builds this field. Columns reads it, and that read forces
        /// the initializer to run before any column handle is created.
        /// </summary>
        [System.NonSerialized] 
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef(); 
		#endregion Table Definition 
		
		#region Default Value Definitions 

		#endregion Default Value Definitions 
		#endregion Fields

		#region Properties 
        #region analysisrulenum Property
        public long analysisrulenum 
        { 
            get 
            { 
                return _analysisrulenum; 
            }
            set 
            { 
                // Every setter here passes the field by ref and the column name to
                // base.setFieldIfDifferent instead of assigning directly, so whatever the base
                // does on a change applies to all four columns alike.
                base.setFieldIfDifferent<long>(ref _analysisrulenum, value, "analysisrulenum"); 
            } 
        }
        #endregion analysisrulenum Property


        #region diskgroupnum Property
        public long diskgroupnum 
        { 
            get 
            { 
                return _diskgroupnum; 
            }
            set 
            { 
                base.setFieldIfDifferent<long>(ref _diskgroupnum, value, "diskgroupnum"); 
            } 
        }
        #endregion diskgroupnum Property


        #region logicalplatternumstart Property
        public long logicalplatternumstart 
        { 
            get 
            { 
                return _logicalplatternumstart; 
            }
            set 
            { 
                // Nothing in this class checks that logicalplatternumstart stays at or below
                // logicalplatternumend. Either one can be set on its own to any long.
                base.setFieldIfDifferent<long>(ref _logicalplatternumstart, value, "logicalplatternumstart"); 
            } 
        }
        #endregion logicalplatternumstart Property


        #region logicalplatternumend Property
        public long logicalplatternumend 
        { 
            get 
            { 
                return _logicalplatternumend; 
            }
            set 
            { 
                base.setFieldIfDifferent<long>(ref _logicalplatternumend, value, "logicalplatternumend"); 
            } 
        }
        #endregion logicalplatternumend Property


		/// <summary>
		/// Lazily cached from the type name, giving "analysisrulexdg", the same text passed as the
		/// table name in initTableDef. Two threads racing here would only store the same string
		/// twice.
		/// </summary>
		public static string TableName
		{ 
			get 
			{ 
				if (_tableName == null) 
				{ 
					_tableName = typeof(analysisrulexdg).Name;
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
		/// Registers a delegate instead of mapping at once, so the builder decides when it runs.
		/// The delegate captures this instance, so each MapColumn call ties one of this object's
		/// fields to the handle of the same name.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{ 
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) 
			{ 
				objectMapper.MapColumn(ref _analysisrulenum, analysisrulexdg.Columns.ANALYSISRULENUM); 
				objectMapper.MapColumn(ref _diskgroupnum, analysisrulexdg.Columns.DISKGROUPNUM); 
				objectMapper.MapColumn(ref _logicalplatternumstart, analysisrulexdg.Columns.LOGICALPLATTERNUMSTART); 
				objectMapper.MapColumn(ref _logicalplatternumend, analysisrulexdg.Columns.LOGICALPLATTERNUMEND); 
            }); 
		}

		/// <summary>
		/// Empty, so no key is assigned here. This matches initTableDef, which marks no column
		/// primary and gives every column MaxNumKey 0.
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
			// Array order matters because the index definitions below select columns by position:
			// colDefs[0] is analysisrulenum and colDefs[1] is diskgroupnum. Inserting a column
			// ahead of them would silently change what the indexes cover.
			global::Meldanix.Data.ColumnDefinition[] colDefs = new Meldanix.Data.ColumnDefinition[]{ 
				new global::Meldanix.Data.ColumnDefinition("analysisrulenum", Meldanix.Data.DataType.Integer) 
				{ 
 					Property = "_analysisrulenum", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0,
				}, 

				new global::Meldanix.Data.ColumnDefinition("diskgroupnum", Meldanix.Data.DataType.Integer) 
				{ 
 					Property = "_diskgroupnum", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0,
				}, 

				new global::Meldanix.Data.ColumnDefinition("logicalplatternumstart", Meldanix.Data.DataType.Integer) 
				{ 
 					Property = "_logicalplatternumstart", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0,
				}, 

				new global::Meldanix.Data.ColumnDefinition("logicalplatternumend", Meldanix.Data.DataType.Integer) 
				{ 
 					Property = "_logicalplatternumend", 
					IsPrimary = false, 
					IsIdentity = false,
					MaxNumKey = 0,
				}, 

			};
			// analysisrulexdg1 declares the pair (analysisrulenum, diskgroupnum) unique. For
			// example, rows (5, 2) and (5, 3) can coexist, but a second (5, 2) violates it.
			// analysisrulexdg2 covers diskgroupnum alone and does not set IsUnique.
			global::Meldanix.Data.IndexDefinition[] idxDefs = new Meldanix.Data.IndexDefinition[]{
				new global::Meldanix.Data.IndexDefinition("analysisrulexdg1", 
					new global::Meldanix.Data.ColumnDefinition[]{ 
						colDefs[0], 
						colDefs[1], 
					}, 
					Meldanix.Data.DbSpace.Medium 
				) 
				{ 
					IsUnique = true, 
				}, 

				new global::Meldanix.Data.IndexDefinition("analysisrulexdg2", 
					new global::Meldanix.Data.ColumnDefinition[]{ 
						colDefs[1], 
					}, 
					Meldanix.Data.DbSpace.Medium 
				), 

			};

			// The table name literal and the column literals above are repeated separately in
			// TableName's result and in ColumnNames. Nothing links these copies at compile time.
			return new global::Meldanix.Data.TableDefinition("analysisrulexdg",
				colDefs, 
				idxDefs, 
				Meldanix.Data.DbSpace.Medium, 
				typeof(analysisrulexdg), 
				"dranerel");
		}
		#endregion Methods

        /// <summary>
        /// Each handle is built from its ColumnNames constant and the shared _tableDef. All groups
        /// the four handles in colDefs order.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn ANALYSISRULENUM = DatabaseColumn.Create<IntegerColumn>(analysisrulexdg.ColumnNames.ANALYSISRULENUM, analysisrulexdg._tableDef); 
            public static readonly Meldanix.Data.IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>(analysisrulexdg.ColumnNames.DISKGROUPNUM, analysisrulexdg._tableDef); 
            public static readonly Meldanix.Data.IntegerColumn LOGICALPLATTERNUMSTART = DatabaseColumn.Create<IntegerColumn>(analysisrulexdg.ColumnNames.LOGICALPLATTERNUMSTART, analysisrulexdg._tableDef); 
            public static readonly Meldanix.Data.IntegerColumn LOGICALPLATTERNUMEND = DatabaseColumn.Create<IntegerColumn>(analysisrulexdg.ColumnNames.LOGICALPLATTERNUMEND, analysisrulexdg._tableDef); 
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ANALYSISRULENUM,DISKGROUPNUM,LOGICALPLATTERNUMSTART,LOGICALPLATTERNUMEND}); 
        }

        /// <summary>
        /// These constants let Columns and callers spell each column name once, but they duplicate
        /// the literals in initTableDef.
        /// </summary>
        public static class ColumnNames
		{
			public const String ANALYSISRULENUM = "analysisrulenum"; 
			public const String DISKGROUPNUM = "diskgroupnum"; 
			public const String LOGICALPLATTERNUMSTART = "logicalplatternumstart"; 
			public const String LOGICALPLATTERNUMEND = "logicalplatternumend"; 
		}
	} 
}
