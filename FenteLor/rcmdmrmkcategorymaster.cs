/// <summary>
/// Schema definition (and instance to use by programs) for table rcmdmrmkcategorymaster.
/// </summary>

namespace FenteLor
{
    using System;
    using System.Linq;
    using Meldanix.Data;
    using FenteLor.Common;
    using System.Data.SqlTypes;

    /// <summary>
    /// This class implements DataObject for table rcmdmrmkcategorymaster.
    /// </summary>
    [Serializable]
    public sealed class rcmdmrmkcategorymaster : Meldanix.Data.DataObject
    {
		#region variables

		/// <summary>
		/// These are column backing fields, filled directly by the mapper in InitializeColumns.
		/// </summary>
		private long _rcmdmrmkctgmstnum;
		private long _rcmdmtypemstnum;
		/// <summary>
		/// The name starts at the shared default string, so an unloaded instance does not hold
		/// null.
		/// </summary>
		private string _rcmdmctgname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		/// <summary>
		/// This is built at type initialization and must exist before the Columns class creates its
		/// column objects from it.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		#endregion // variables

        /// <summary> GetTableDefinition implements the abstract definition in the base class referenced later. </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // The same definition instance is shared by every row of this type.
            return rcmdmrmkcategorymaster._tableDef;
        }

		#region properties

        /// <summary> rcmdmrmkctgmstnum maps to column rcmdmrmkctgmstnum. </summary>
        public long rcmdmrmkctgmstnum
        {
			get { return _rcmdmrmkctgmstnum; }
			// The setter records changes through setFieldIfDifferent, using the property name as
			// the key.
			set { base.setFieldIfDifferent( ref _rcmdmrmkctgmstnum, value, nameof( rcmdmrmkctgmstnum ) ); }
        }

        /// <summary> rcmdmtypemstnum maps to column rcmdmtypemstnum. </summary>
        public long rcmdmtypemstnum
        {
			get { return _rcmdmtypemstnum; }
			set { base.setFieldIfDifferent( ref _rcmdmtypemstnum, value, nameof( rcmdmtypemstnum ) ); }
        }

        /// <summary> rcmdmctgname maps to column rcmdmctgname. </summary>
        public string rcmdmctgname
        {
			get { return _rcmdmctgname; }
			set { base.setFieldIfDifferent( ref _rcmdmctgname, value, nameof( rcmdmctgname ) ); }
        }

        /// <summary> flags maps to column flags. </summary>
        public long flags
        {
			get { return _flags; }
			set { base.setFieldIfDifferent( ref _flags, value, nameof( flags ) ); }
        }

		#endregion // properties

		/// <summary>
		/// This caches the class name, which doubles as the table name, so renaming the class
		/// changes this value.
		/// </summary>
		private static string _tableName;
		/// <summary> The static version of this property exists to allow this value to be used in compile-time locations in code that cannot be modified. </summary>
		public static string TableName
		{
			get { return _tableName ?? ( _tableName = typeof( rcmdmrmkcategorymaster ).Name ); }
		}

		#region DataObject Implementation

		/// <summary>
		/// Sets the column mappings for the standard DataObject CRUD mappings.
		/// </summary>
		/// <param name="builder">The column builder to mutate.</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Every field is mapped to its own column, in the same order as the column
			// definitions.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref this._rcmdmrmkctgmstnum, Columns.RCMDMRMKCTGMSTNUM);
				objectMapper.MapColumn(ref this._rcmdmtypemstnum, Columns.RCMDMTYPEMSTNUM);
				objectMapper.MapColumn(ref this._rcmdmctgname, Columns.RCMDMCTGNAME);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// SetMaxnumKey sets the primary key from the MaxNum table if the key value is zero.
		/// </summary>
		/// <param name="dataSourceName">The name to pass to GetMaxNum for en entry in DataSrc.cfg's DataSource section identifying the database source for this slate.</param>
		/// <remarks>
		/// This method is called by the DataObject class method Insert.
		/// </remarks>
		public override void SetMaxnumKey( string dataSourceName )
		{
			// Only an unset key (zero) triggers generation, and values assigned by the caller are
			// left alone.
			if ( this.rcmdmrmkctgmstnum == 0L )
			{
				// Keys come from this table's own legacy key name.
				this.rcmdmrmkctgmstnum = KeyGenerator.GenerateLegacyKey(dataSourceName,LegacyKeys.RevenueCycleManagementDenialManagementRemarkCategoryMasterNum);
			}
		}

		/// <summary>
		/// UseNonStandardKeyGeneration is short-circuits to a columnnum key generator.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

		#endregion // DataObject Implementation

		#region schema

        /// <summary>
        /// Entries are positional, and the index below depends on cols[0] being the primary key.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Only the primary key column has a nonzero MaxNumKey and IsPrimary set. The name
            // column is limited to 255 characters.
            ColumnDefinition[] cols = new ColumnDefinition[] {
				new ColumnDefinition( "rcmdmrmkctgmstnum", DataType.Integer ) { Property="_rcmdmrmkctgmstnum", IsPrimary=true, IsIdentity=false, MaxNumKey=1233 }, 
				new ColumnDefinition( "rcmdmtypemstnum", DataType.Integer ) { Property="_rcmdmtypemstnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
				new ColumnDefinition( "rcmdmctgname", DataType.Char, 255 ) { Property="_rcmdmctgname", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
				new ColumnDefinition( "flags", DataType.Integer ) { Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            };


            // There is one unique index on the primary key, in CfgIndex, so no other column is
            // indexed.
            IndexDefinition[] idxs = { 
				new IndexDefinition( "rcmdmrmkcategorymaster1", cols[0], DbSpace.CfgIndex ) { IsUnique = true }, 
			};

            // The table string must stay equal to the class name that TableName reports.
            return new TableDefinition( "rcmdmrmkcategorymaster", cols, idxs, DbSpace.CfgIndex, typeof( rcmdmrmkcategorymaster ));
        }
        #endregion // schema

		/// <summary> Container class for columns defined on rcmdmrmkcategorymaster (which maps to database table rcmdmrmkcategorymaster).</summary>
		public static class Columns
		{
			/// <summary>
			/// rcmdmrmkctgmstnum describes the rcmdmrmkctgmstnum column. Col metadata: "number","NUMBER UNIQUE NOT NULL BTREE"
			/// </summary>
			public static readonly IntegerColumn RCMDMRMKCTGMSTNUM = DatabaseColumn.Create<IntegerColumn>("rcmdmrmkctgmstnum", _tableDef);
			/// <summary>
			/// rcmdmtypemstnum describes the rcmdmtypemstnum column. Col metadata: "number","NUMBER NULLS"
			/// </summary>
			public static readonly IntegerColumn RCMDMTYPEMSTNUM = DatabaseColumn.Create<IntegerColumn>("rcmdmtypemstnum", _tableDef);
			/// <summary>
			/// rcmdmctgname describes the rcmdmctgname column. Col metadata: "string","CHAR(255) NULLS"
			/// </summary>
			public static readonly CharColumn RCMDMCTGNAME = DatabaseColumn.Create<CharColumn>("rcmdmctgname", _tableDef);
			/// <summary>
			/// flags describes the flags column. Col metadata: "number","NUMBER NULLS"
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary> All describes the entire rcmdmrmkcategorymaster to token All. This can be used in the SQLHelper's GetDataReader and GetDataRow methods.</summary>
			public static readonly AllColumns All = DatabaseColumn.Create(RCMDMRMKCTGMSTNUM,RCMDMTYPEMSTNUM,RCMDMCTGNAME,FLAGS);
		}

		/// <summary>
		/// Container class for columns defined on rcmdmrmkcategorymaster (which maps to database table rcmdmrmkcategorymaster).
		/// </summary>
		/// <remarks>In cases where one wants only names (no schema references), such as when using FridgeCriteria, a coding convenience is to use the strings returned by this container.</remarks>
		public static class ColumnNames
		{
			/// <summary> Constant for RCMDMRMKCTGMSTNUM describes the rcmdmrmkctgmstnum column. Col metadata: "number","NUMBER UNIQUE NOT NULL BTREE" </summary>
			public const string RCMDMRMKCTGMSTNUM = "rcmdmrmkctgmstnum";
			/// <summary> Constant for RCMDMTYPEMSTNUM describes the rcmdmtypemstnum column. Col metadata: "number","NUMBER NULLS" </summary>
			public const string RCMDMTYPEMSTNUM = "rcmdmtypemstnum";
			/// <summary> Constant for RCMDMCTGNAME describes the rcmdmctgname column. Col metadata: "string","CHAR(255) NULLS" </summary>
			public const string RCMDMCTGNAME = "rcmdmctgname";
			/// <summary> Constant for FLAGS describes the flags column. Col metadata: "number","NUMBER NULLS" </summary>
			public const string FLAGS = "flags";
		}
	}
}
