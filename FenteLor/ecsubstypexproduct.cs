/*
    This is a machine generated file.

    Editing the file could result in unexpected behavior, and your changes will be lost if the file is regenerated. If you need to change it, consider adding to the existing file. ;

*/

using System;     
using Meldanix.Data;

namespace FenteLor {
    /// <summary>
    /// Each serialized instance carries just the two numbers.
    /// </summary>
    [System.Serializable]
    public sealed class ecsubstypexproduct : DataObject {
		#region Class Variables
        /// <summary>
        /// Neither field is declared primary in initTableDef, and no key is generated for either of
        /// them.
        /// </summary>
        private long _ecsubstypenum;
        private long _ecproductnum;
		[NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
        #endregion

		#region Public Methods

		protected internal override TableDefinition GetTableDefinition() {
		    return _tableDef;
		}

		
		
		#region Properties

        public long ecsubstypenum {
            get {
                return this._ecsubstypenum;
            }
            set {
                // Changes go through setFieldIfDifferent under the column name "ecsubstypenum";
                // the ecproductnum setter does the same with its own name.
                this.setFieldIfDifferent(ref this._ecsubstypenum, value, "ecsubstypenum");
            }
        }
        public long ecproductnum {
            get {
                return this._ecproductnum;
            }
            set {
                this.setFieldIfDifferent(ref this._ecproductnum, value, "ecproductnum");
            }
        }
        #endregion

		#endregion
		
		#region Internal & Private Methods

		/// <summary>
		/// Caches the class name, "ecsubstypexproduct", which equals the table name given in
		/// initTableDef.
		/// </summary>
		public static string TableName => _tableName ?? (_tableName = typeof(ecsubstypexproduct).Name);

		#region Columns

		public static class ColumnNames
		{
			public const string ECSUBSTYPENUM = "ecsubstypenum";
			public const string ECPRODUCTNUM = "ecproductnum";
		}

		public static class Columns
		{
			public static readonly IntegerColumn ECSUBSTYPENUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ECSUBSTYPENUM, _tableDef );
			public static readonly IntegerColumn ECPRODUCTNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.ECPRODUCTNUM, _tableDef );
			/// <summary>
			/// Holds both columns in definition order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( ECSUBSTYPENUM, ECPRODUCTNUM );
		}

		#endregion
		#region InitializeColumns

		/// <summary>
		/// Registers the delegate that hands both fields by ref to the mapper, so loaded values
		/// bypass the setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _ecsubstypenum, Columns.ECSUBSTYPENUM );
                objectMapper.MapColumn(ref _ecproductnum, Columns.ECPRODUCTNUM );
            });
        }

		#endregion
		#region SetMaxnumKey

		/// <summary>
		/// Does nothing. Neither column is primary or has a MaxNumKey, so both numbers come only
		/// from whoever sets the properties or from a loaded row.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}

		#endregion
		#region UseNonStandardKeyGeneration
		public override bool UseNonStandardKeyGeneration { get => false; }

		#endregion

		#region Schema

		/// <summary>
		/// No column is marked primary here, so the table's only index is the composite one below.
		/// </summary>
		internal static TableDefinition initTableDef() 
		{
			ColumnDefinition[] columnDefs = new ColumnDefinition[] { 
				new ColumnDefinition ("ecsubstypenum", DataType.Integer)
				{
					Property = $"_ecsubstypenum", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				},
				new ColumnDefinition ("ecproductnum", DataType.Integer)
				{
					Property = $"_ecproductnum", IsPrimary = false , IsIdentity = false, MaxNumKey = 0
				}};
			// Index ecsubstypexproduct1 spans both columns, ecsubstypenum then ecproductnum, in
			// DbSpace.Keyword. IsUnique is not set, unlike the single-column indexes of ecsubs and
			// ecsubstype, so its uniqueness rests on the IndexDefinition default.
			return new TableDefinition ( "ecsubstypexproduct", columnDefs ,
			new IndexDefinition[] { 
				new IndexDefinition ("ecsubstypexproduct1", new ColumnDefinition[] { 
					columnDefs[0],
					columnDefs[1]
				} , DbSpace.Keyword )} , DbSpace.Keyword , typeof(ecsubstypexproduct), "dranerel");
		}

		#endregion

        /// <summary>
        /// Leaves both numbers at zero until they are set or loaded.
        /// </summary>
        public ecsubstypexproduct() { }
        
        
        #endregion
    }
} // namespace
