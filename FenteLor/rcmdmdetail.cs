/// <summary>
/// Schema definition (and instance to use by programs) for table rcmdmdetail.
/// </summary>

namespace FenteLor
{
    using System;
    using System.Linq;
    using Meldanix.Data;
    using FenteLor.Common;
    using System.Data.SqlTypes;

    /// <summary>
    /// This class implements DataObject for table rcmdmdetail.
    /// </summary>
    [Serializable]
    public sealed class rcmdmdetail : Meldanix.Data.DataObject
    {
		#region variables

		/// <summary>
		/// Each field below backs one column. InitializeColumns maps these fields directly by ref,
		/// so values loaded from a row skip the property setters.
		/// </summary>
		private long _rcmdmdetailnum;
		private long _rcmdmdenialnum;
		private long _rcmdetailnum;
		private long _rcmdmctgmstnum;
		private long _rcmrmkrefnum;
		private long _flags;
		private long _rcmdmrmkrtoexpnum;
		/// <summary>
		/// This is built once, when the type is first used. The Columns class below reads it while
		/// creating its column objects, so it must be assigned before any of those are touched.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		#endregion // variables

        /// <summary> GetTableDefinition implements the abstract definition in the base class referenced later. </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same shared definition, so nothing here should change it
            // per instance.
            return rcmdmdetail._tableDef;
        }

		#region properties

        /// <summary> rcmdmdetailnum maps to column rcmdmdetailnum. </summary>
        public long rcmdmdetailnum
        {
			get { return _rcmdmdetailnum; }
			// Setters go through setFieldIfDifferent with the property name. A renamed property
			// keeps working because nameof tracks the rename.
			set { base.setFieldIfDifferent( ref _rcmdmdetailnum, value, nameof( rcmdmdetailnum ) ); }
        }

        /// <summary> rcmdmdenialnum maps to column rcmdmdenialnum. </summary>
        public long rcmdmdenialnum
        {
			get { return _rcmdmdenialnum; }
			set { base.setFieldIfDifferent( ref _rcmdmdenialnum, value, nameof( rcmdmdenialnum ) ); }
        }

        /// <summary> rcmdetailnum maps to column rcmdetailnum. </summary>
        public long rcmdetailnum
        {
			get { return _rcmdetailnum; }
			set { base.setFieldIfDifferent( ref _rcmdetailnum, value, nameof( rcmdetailnum ) ); }
        }

        /// <summary> rcmdmctgmstnum maps to column rcmdmctgmstnum. </summary>
        public long rcmdmctgmstnum
        {
			get { return _rcmdmctgmstnum; }
			set { base.setFieldIfDifferent( ref _rcmdmctgmstnum, value, nameof( rcmdmctgmstnum ) ); }
        }

        /// <summary> rcmrmkrefnum maps to column rcmrmkrefnum. </summary>
        public long rcmrmkrefnum
        {
			get { return _rcmrmkrefnum; }
			set { base.setFieldIfDifferent( ref _rcmrmkrefnum, value, nameof( rcmrmkrefnum ) ); }
        }

        /// <summary> flags maps to column flags. </summary>
        public long flags
        {
			get { return _flags; }
			set { base.setFieldIfDifferent( ref _flags, value, nameof( flags ) ); }
        }

        /// <summary> rcmdmrmkrtoexpnum maps to column rcmdmrmkrtoexpnum. </summary>
        public long rcmdmrmkrtoexpnum
        {
			get { return _rcmdmrmkrtoexpnum; }
			set { base.setFieldIfDifferent( ref _rcmdmrmkrtoexpnum, value, nameof( rcmdmrmkrtoexpnum ) ); }
        }

		#endregion // properties

		/// <summary>
		/// The name is cached after the first read. It comes from the class name, so it only
		/// matches the table while the class is still named exactly like the table.
		/// </summary>
		private static string _tableName;
		/// <summary> The static version of this property exists to allow this value to be used in compile-time locations in code that cannot be modified. </summary>
		public static string TableName
		{
			// Two threads racing here both store the same string, so the cache stays consistent.
			get { return _tableName ?? ( _tableName = typeof( rcmdmdetail ).Name ); }
		}

		#region DataObject Implementation

		/// <summary>
		/// Sets the column mappings for the standard DataObject CRUD mappings.
		/// </summary>
		/// <param name="builder">The column builder to mutate.</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is paired with the column object of the same name. When a column is
			// added, it needs a field, a property, a line here, a ColumnDefinition, a Columns
			// entry and a ColumnNames constant.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref this._rcmdmdetailnum, Columns.RCMDMDETAILNUM);
				objectMapper.MapColumn(ref this._rcmdmdenialnum, Columns.RCMDMDENIALNUM);
				objectMapper.MapColumn(ref this._rcmdetailnum, Columns.RCMDETAILNUM);
				objectMapper.MapColumn(ref this._rcmdmctgmstnum, Columns.RCMDMCTGMSTNUM);
				objectMapper.MapColumn(ref this._rcmrmkrefnum, Columns.RCMRMKREFNUM);
				objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
				objectMapper.MapColumn(ref this._rcmdmrmkrtoexpnum, Columns.RCMDMRMKRTOEXPNUM);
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
			// Zero means the key has not been assigned. A nonzero key set by the caller is kept as
			// given, and a second call after a key was generated does nothing.
			if ( this.rcmdmdetailnum == 0L )
			{
				// The key comes from the legacy key generator for this table's key name, not from
				// a database identity column; the definition below marks IsIdentity false.
				this.rcmdmdetailnum = KeyGenerator.GenerateLegacyKey(dataSourceName,LegacyKeys.RevenueCycleManagementDenialManagementDetailNum);
			}
		}

		/// <summary>
		/// UseNonStandardKeyGeneration is short-circuits to a columnnum key generator.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

		#endregion // DataObject Implementation

		#region schema

        /// <summary>
        /// Column order matters. The indexes below pick their columns by array position, so
        /// inserting or reordering entries silently moves an index onto another column.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Property must match the private field name exactly. Only the primary key column
            // carries a nonzero MaxNumKey.
            ColumnDefinition[] cols = new ColumnDefinition[] {
				new ColumnDefinition( "rcmdmdetailnum", DataType.Integer ) { Property="_rcmdmdetailnum", IsPrimary=true, IsIdentity=false, MaxNumKey=1235 }, 
				new ColumnDefinition( "rcmdmdenialnum", DataType.Integer ) { Property="_rcmdmdenialnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
				new ColumnDefinition( "rcmdetailnum", DataType.Integer ) { Property="_rcmdetailnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
				new ColumnDefinition( "rcmdmctgmstnum", DataType.Integer ) { Property="_rcmdmctgmstnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
				new ColumnDefinition( "rcmrmkrefnum", DataType.Integer ) { Property="_rcmrmkrefnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
				new ColumnDefinition( "flags", DataType.Integer ) { Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
				new ColumnDefinition( "rcmdmrmkrtoexpnum", DataType.Integer ) { Property="_rcmdmrmkrtoexpnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            };


            // Index 1 is unique on the primary key. Indexes 2 and 3 are non-unique lookups on
            // cols[1] and cols[2]. All of them live in the Index storage space.
            IndexDefinition[] idxs = { 
				new IndexDefinition( "rcmdmdetail1", cols[0], DbSpace.Index ) { IsUnique = true }, 
				new IndexDefinition( "rcmdmdetail2", cols[1], DbSpace.Index ), 
				new IndexDefinition( "rcmdmdetail3", cols[2], DbSpace.Index ), 
			};

            // The table name string and typeof must agree with TableName and the class. This
            // table, unlike the other two, is placed in DbSpace.Index.
            return new TableDefinition( "rcmdmdetail", cols, idxs, DbSpace.Index, typeof( rcmdmdetail ));
        }
        #endregion // schema

		/// <summary> Container class for columns defined on rcmdmdetail (which maps to database table rcmdmdetail).</summary>
		public static class Columns
		{
			/// <summary>
			/// rcmdmdetailnum describes the rcmdmdetailnum column. Col metadata: "number","NUMBER UNIQUE NOT NULL BTREE"
			/// </summary>
			public static readonly IntegerColumn RCMDMDETAILNUM = DatabaseColumn.Create<IntegerColumn>("rcmdmdetailnum", _tableDef);
			/// <summary>
			/// rcmdmdenialnum describes the rcmdmdenialnum column. Col metadata: "number","NUMBER BTREE NULLS"
			/// </summary>
			public static readonly IntegerColumn RCMDMDENIALNUM = DatabaseColumn.Create<IntegerColumn>("rcmdmdenialnum", _tableDef);
			/// <summary>
			/// rcmdetailnum describes the rcmdetailnum column. Col metadata: "number","NUMBER BTREE NULLS"
			/// </summary>
			public static readonly IntegerColumn RCMDETAILNUM = DatabaseColumn.Create<IntegerColumn>("rcmdetailnum", _tableDef);
			/// <summary>
			/// rcmdmctgmstnum describes the rcmdmctgmstnum column. Col metadata: "number","NUMBER BTREE NULLS"
			/// </summary>
			public static readonly IntegerColumn RCMDMCTGMSTNUM = DatabaseColumn.Create<IntegerColumn>("rcmdmctgmstnum", _tableDef);
			/// <summary>
			/// rcmrmkrefnum describes the rcmrmkrefnum column. Col metadata: "number","NUMBER NULLS"
			/// </summary>
			public static readonly IntegerColumn RCMRMKREFNUM = DatabaseColumn.Create<IntegerColumn>("rcmrmkrefnum", _tableDef);
			/// <summary>
			/// flags describes the flags column. Col metadata: "number","NUMBER NULLS"
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// rcmdmrmkrtoexpnum describes the rcmdmrmkrtoexpnum column. Col metadata: "number","NUMBER NULLS"
			/// </summary>
			public static readonly IntegerColumn RCMDMRMKRTOEXPNUM = DatabaseColumn.Create<IntegerColumn>("rcmdmrmkrtoexpnum", _tableDef);

			/// <summary> All describes the entire rcmdmdetail to token All. This can be used in the SQLHelper's GetDataReader and GetDataRow methods.</summary>
			public static readonly AllColumns All = DatabaseColumn.Create(RCMDMDETAILNUM,RCMDMDENIALNUM,RCMDETAILNUM,RCMDMCTGMSTNUM,RCMRMKREFNUM,FLAGS,RCMDMRMKRTOEXPNUM);
		}

		/// <summary>
		/// Container class for columns defined on rcmdmdetail (which maps to database table rcmdmdetail).
		/// </summary>
		/// <remarks>In cases where one wants only names (no schema references), such as when using FridgeCriteria, a coding convenience is to use the strings returned by this container.</remarks>
		public static class ColumnNames
		{
			/// <summary> Constant for RCMDMDETAILNUM describes the rcmdmdetailnum column. Col metadata: "number","NUMBER UNIQUE NOT NULL BTREE" </summary>
			public const string RCMDMDETAILNUM = "rcmdmdetailnum";
			/// <summary> Constant for RCMDMDENIALNUM describes the rcmdmdenialnum column. Col metadata: "number","NUMBER BTREE NULLS" </summary>
			public const string RCMDMDENIALNUM = "rcmdmdenialnum";
			/// <summary> Constant for RCMDETAILNUM describes the rcmdetailnum column. Col metadata: "number","NUMBER BTREE NULLS" </summary>
			public const string RCMDETAILNUM = "rcmdetailnum";
			/// <summary> Constant for RCMDMCTGMSTNUM describes the rcmdmctgmstnum column. Col metadata: "number","NUMBER BTREE NULLS" </summary>
			public const string RCMDMCTGMSTNUM = "rcmdmctgmstnum";
			/// <summary> Constant for RCMRMKREFNUM describes the rcmrmkrefnum column. Col metadata: "number","NUMBER NULLS" </summary>
			public const string RCMRMKREFNUM = "rcmrmkrefnum";
			/// <summary> Constant for FLAGS describes the flags column. Col metadata: "number","NUMBER NULLS" </summary>
			public const string FLAGS = "flags";
			/// <summary> Constant for RCMDMRMKRTOEXPNUM describes the rcmdmrmkrtoexpnum column. Col metadata: "number","NUMBER NULLS" </summary>
			public const string RCMDMRMKRTOEXPNUM = "rcmdmrmkrtoexpnum";
		}
	}
}
