/*
 * Maps rows of the lbimslbsearchlog table onto a serializable DataObject with five columns: four
 * Int64 values and one string. A static TableDefinition from initTableDef drives both the Columns
 * handles and the field binding that InitializeColumns registers for each instance. Setters pass
 * writes, with the column name, to setFieldIfDifferent. No column is marked primary, so the
 * definition describes rows to the data layer only through two indexes, and key handling stays on
 * the standard path.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// for the lbimslbsearchlog table
	/// </summary>
	[Serializable()]
	public sealed class lbimslbsearchlog : DataObject 
	{
		/// <summary>
		/// The nested Columns class reads this field during its own initialization, which triggers
		/// this initializer first.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Every numeric field is Int64, matching the Integer type declared for its column.
		/// </summary>
		private Int64 _lbimslognumfk;
		private Int64 _constrainttype;
		private Int64 _constraintnum;
		/// <summary>
		/// Starts at the shared default string rather than null. initTableDef declares this column
		/// 255 characters wide.
		/// </summary>
		private String _constraintvalue = Common.Default.ONBASE_DEFAULT_STRING;
		private Int64 _constraintoperator;

		#region Constructors
		public lbimslbsearchlog(): base()
		{}
		#endregion  // Constructors

		protected internal override TableDefinition GetTableDefinition()
		{ return _tableDef; }

        #region Properties
        /// <summary>
        /// Property for the lbimslbsearchlog.lbimslognumfk column.
        /// </summary>
        public Int64 lbimslognumfk
        {
            get { return _lbimslognumfk; }
            set { this.setFieldIfDifferent(ref this._lbimslognumfk, value, "lbimslognumfk"); }
        }

        /// <summary>
        /// Property for the lbimslbsearchlog.constrainttype column.
        /// </summary>
        public Int64 constrainttype
        {
            get { return _constrainttype; }
            set { this.setFieldIfDifferent(ref this._constrainttype, value, "constrainttype"); }
        }

        /// <summary>
        /// Property for the lbimslbsearchlog.constraintnum column.
        /// </summary>
        public Int64 constraintnum
        {
            get { return _constraintnum; }
            set { this.setFieldIfDifferent(ref this._constraintnum, value, "constraintnum"); }
        }

        /// <summary>
        /// Property for the lbimslbsearchlog.constraintvalue column.
        /// </summary>
        public String constraintvalue
        {
            get { return _constraintvalue; }
            set { this.setFieldIfDifferent(ref this._constraintvalue, value, "constraintvalue"); }
        }

        /// <summary>
        /// Property for the lbimslbsearchlog.constraintoperator column.
        /// </summary>
        public Int64 constraintoperator
        {
            get { return _constraintoperator; }
            set { this.setFieldIfDifferent(ref this._constraintoperator, value, "constraintoperator"); }
        }
        #endregion // Properties

        #region Table and Column Names
        public static class Columns
        {
            /// <summary>
            /// Each handle names a column declared in _tableDef, which the handle is created
            /// against.
            /// </summary>
            public static readonly IntegerColumn LBIMSLOGNUMFK = DatabaseColumn.Create<IntegerColumn>("lbimslognumfk", _tableDef);
            public static readonly IntegerColumn CONSTRAINTTYPE = DatabaseColumn.Create<IntegerColumn>("constrainttype", _tableDef);
            public static readonly IntegerColumn CONSTRAINTNUM = DatabaseColumn.Create<IntegerColumn>("constraintnum", _tableDef);
            public static readonly CharColumn CONSTRAINTVALUE = DatabaseColumn.Create<CharColumn>("constraintvalue", _tableDef);
            public static readonly IntegerColumn CONSTRAINTOPERATOR = DatabaseColumn.Create<IntegerColumn>("constraintoperator", _tableDef);

            /// <summary>
            /// All lists the five handles in the same order as initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(LBIMSLOGNUMFK, CONSTRAINTTYPE, CONSTRAINTNUM,
                CONSTRAINTVALUE, CONSTRAINTOPERATOR);
        }

        public static class ColumnNames
        {
			public const string LBIMSLOGNUMFK = "lbimslognumfk";
			public const string CONSTRAINTTYPE = "constrainttype";
			public const string CONSTRAINTNUM = "constraintnum";
			public const string CONSTRAINTVALUE = "constraintvalue";
			public const string CONSTRAINTOPERATOR = "constraintoperator";
        }

		private static string _tableName;

		public static string TableName
		{
			get
			{
                // Cached on first read as the class name, which equals the table name given in
                // initTableDef.
                if ( _tableName == null )
                    _tableName = typeof( lbimslbsearchlog ).Name;
                return _tableName;
			}
		}
		#endregion // Table and Column Names
		

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The delegate captures this object and binds each field by reference, in the order
			// the columns are declared.
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper ) 
				{
					objectMapper.MapColumn(ref _lbimslognumfk, Columns.LBIMSLOGNUMFK);
					objectMapper.MapColumn(ref _constrainttype, Columns.CONSTRAINTTYPE);
					objectMapper.MapColumn(ref _constraintnum, Columns.CONSTRAINTNUM);
					objectMapper.MapColumn(ref _constraintvalue, Columns.CONSTRAINTVALUE);
					objectMapper.MapColumn(ref _constraintoperator, Columns.CONSTRAINTOPERATOR);
				} );
		}
		/// <summary>
		/// Left empty, since no column is an identity column or has a nonzero MaxNumKey.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#region initTableDef
		/// <summary>
		/// Every column has IsPrimary false, so this definition declares no key.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDef = new ColumnDefinition[] { 
				new ColumnDefinition("lbimslognumfk", Meldanix.Data.DataType.Integer) {  Property= "_lbimslognumfk", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("constrainttype", Meldanix.Data.DataType.Integer) {  Property= "_constrainttype", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("constraintnum", Meldanix.Data.DataType.Integer) {  Property= "_constraintnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
				new ColumnDefinition("constraintvalue", Meldanix.Data.DataType.Char, 255) {  Property= "_constraintvalue", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
				new ColumnDefinition("constraintoperator", Meldanix.Data.DataType.Integer) {  Property= "_constraintoperator", IsPrimary=false, IsIdentity=false, MaxNumKey=0 },
			};

			// lbimslbsearchlog1 picks its columns by position in columnDef as 2, 1, 3, which gives
			// constraintnum, constrainttype, constraintvalue rather than declaration order.
			// lbimslbsearchlog2 covers lbimslognumfk alone. Both indexes use Reserved1, as the
			// table does.
			IndexDefinition[] indexDef = new IndexDefinition[] { 
				new IndexDefinition("lbimslbsearchlog1", new ColumnDefinition[]{ columnDef[2], columnDef[1], columnDef[3]}, Meldanix.Data.DbSpace.Reserved1),new IndexDefinition("lbimslbsearchlog2", new ColumnDefinition[]{ columnDef[0]}, Meldanix.Data.DbSpace.Reserved1)
				};

			return new TableDefinition("lbimslbsearchlog", columnDef, indexDef, Meldanix.Data.DbSpace.Reserved1, typeof(lbimslbsearchlog), "dranerel");
		}
		#endregion  // initTableDef

	}	// end of class lbimslbsearchlog

}	// end of namespace for lbimslbsearchlog
