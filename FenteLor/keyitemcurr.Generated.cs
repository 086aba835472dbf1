/*
 * Maps the keyitemcurr table onto a serializable DataObject. Each row holds an item number, a
 * decimal key value and a keyset number. initTableDef builds one static TableDefinition when the
 * type initializes, and the nested Columns class creates its typed columns against that same
 * definition. GetTableDefinition hands the definition to the base class. InitializeColumns binds
 * each private field to its column, and the properties send every write through
 * setFieldIfDifferent.
 */
using System;
using Meldanix.Data;




namespace FenteLor
{
	/// <summary>
	///     Table containing corporate keyword data data.
    ///     Table schema as of June 20, 2018.
    /// 
    ///     This class is generated and should not be modified.
    /// </summary>
	[DoNotCreateTable( "This table is a record" )]
	[Serializable]
	public sealed class keyitemcurr : DataObject
	{

        #region Schema

        /// <summary>
        /// Built once when the type initializes and shared by every instance, so Columns and
        /// GetTableDefinition always see the same object.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #region Column names and definitions

		/// <summary>
		/// Each field here reads _tableDef, so the outer type's static initializer has run before
		/// any of these columns are created.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( "itemnum", _tableDef );
			public static readonly DecimalColumn KEYVALUECURR = DatabaseColumn.Create<DecimalColumn>( "keyvaluecurr", _tableDef );
			public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>( "keysetnum", _tableDef );

			/// <summary> All the columns. </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( 
                ITEMNUM, KEYVALUECURR, KEYSETNUM );
		}

        // The following are for solutions that can't use the strongly typed columns
        public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string KEYVALUECURR = "keyvaluecurr";
			public const string KEYSETNUM = "keysetnum";
		}
        #endregion

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
        internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("itemnum", DataType.num)
				{
					// Each Property string matches a backing field name further down, so keep the
					// two in step when renaming. itemnum is the only column marked primary.
					Property = "_itemnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("keyvaluecurr", DataType.Decimal)
				{
					Property = "_keyvaluecurr",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("keysetnum", DataType.num)
				{
					Property = "_keysetnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
			};
			// columns[1] is keyvaluecurr, set to 20 digits with 2 after the point, so the largest
			// value is 18 integer digits plus two decimals. Reordering the array would put this
			// setting on another column.
			columns[1].SetPrecisionAndScale(20, 2);
			// One index leads with itemnum and the other with keyvaluecurr, so either column can
			// be the leading key.
			IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition("keyitemcurr1", new ColumnDefinition[] { columns[0], columns[1], }, DbSpace.Small),
                new IndexDefinition("keyitemcurr2", new ColumnDefinition[] { columns[1], columns[0], }, DbSpace.Small),
			};
			return new TableDefinition("keyitemcurr", columns, indexes, DbSpace.Large, typeof(keyitemcurr), "dranerel");
		}
        #endregion

        #region Data object setup

        private static string _tableName;
        /// <summary>
        /// The first call caches the class name "keyitemcurr", which is the same name passed to
        /// TableDefinition. Later calls return the cached string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof (keyitemcurr).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder )
        {
            // The lambda is registered here, not run here. It captures this instance, so the
            // mapper writes each field by reference into this object.
            builder.SetMapAction( objectMapper =>
                                  {
                                      objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
                                      objectMapper.MapColumn( ref _keyvaluecurr, Columns.KEYVALUECURR );
                                      objectMapper.MapColumn( ref _keysetnum, Columns.KEYSETNUM );
                                  }
            );
        }

        // SetMaxnumKey is needed for the v6.5 dm api to work.
        public override void SetMaxnumKey(string dataSourceName)
        {}

		public override bool UseNonStandardKeyGeneration => false;

        #endregion

        #region Table columns

		private long _itemnum;

		public long itemnum
		{
            get { return _itemnum; }
            // Passes the column name string, which equals ColumnNames.ITEMNUM and the name in
            // initTableDef.
            set { setFieldIfDifferent( ref _itemnum, value, "itemnum" ); }
		}
		private Decimal _keyvaluecurr;

		public Decimal keyvaluecurr
		{
            get { return _keyvaluecurr; }
            set { setFieldIfDifferent( ref _keyvaluecurr, value, "keyvaluecurr" ); }
		}
		private long _keysetnum;

		public long keysetnum
		{
            get { return _keysetnum; }
            set { setFieldIfDifferent( ref _keysetnum, value, "keysetnum" ); }
		}
        #endregion
    }
}
