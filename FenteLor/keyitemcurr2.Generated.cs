/*
 * Maps the keyitemcurr2 table onto a serializable DataObject. It has the same three columns as
 * keyitemcurr plus a fourth, currencyformatnum. initTableDef builds one static TableDefinition
 * during type initialization, and the nested Columns class builds its four typed columns against
 * it. InitializeColumns registers a lambda that binds all four private fields by reference, and
 * the properties pass each write to setFieldIfDifferent with its column name.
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
	public sealed class keyitemcurr2 : DataObject
	{

        #region Schema

        /// <summary>
        /// Created once per type and returned by every instance's GetTableDefinition. The Columns
        /// fields below also depend on it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #region Column names and definitions

		/// <summary>
		/// Each field reads _tableDef, which makes the outer static initializer run first, so the
		/// definition already exists when these columns are made.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( "itemnum", _tableDef );
			public static readonly DecimalColumn KEYVALUECURR = DatabaseColumn.Create<DecimalColumn>( "keyvaluecurr", _tableDef );
			public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>( "keysetnum", _tableDef );
			/// <summary>
			/// CURRENCYFORMATNUM is the fourth entry, matching columns[3] in initTableDef and the
			/// fourth MapColumn call.
			/// </summary>
			public static readonly IntegerColumn CURRENCYFORMATNUM = DatabaseColumn.Create<IntegerColumn>( "currencyformatnum", _tableDef );

			/// <summary> All the columns. </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( 
                ITEMNUM, KEYVALUECURR, KEYSETNUM, CURRENCYFORMATNUM );
		}

        // The following are for solutions that can't use the strongly typed columns
        public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string KEYVALUECURR = "keyvaluecurr";
			public const string KEYSETNUM = "keysetnum";
			public const string CURRENCYFORMATNUM = "currencyformatnum";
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
					// Property strings must line up with the private field names below. Only
					// itemnum is primary, and no column is an identity.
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
				new ColumnDefinition("currencyformatnum", DataType.num)
				{
					Property = "_currencyformatnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
			};
			// keyitemcurr22 covers keyvaluecurr, currencyformatnum, then itemnum. It picks these
			// by array position (1, 3, 0), so inserting a column above would shift which columns
			// it indexes.
			IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition("keyitemcurr21", new ColumnDefinition[] { columns[0], columns[1], }, DbSpace.Small),
                new IndexDefinition("keyitemcurr22", new ColumnDefinition[] { columns[1], columns[3], columns[0], }, DbSpace.Small),
			};
			return new TableDefinition("keyitemcurr2", columns, indexes, DbSpace.Large, typeof(keyitemcurr2), "dranerel");
		}
        #endregion

        #region Data object setup

        private static string _tableName;
        /// <summary>
        /// Lazily stores typeof(keyitemcurr2).Name, giving "keyitemcurr2", the same string as the
        /// TableDefinition name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof (keyitemcurr2).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder )
        {
            // The stored lambda captures this instance and maps each field by reference, in the
            // same order as the Columns fields.
            builder.SetMapAction( objectMapper =>
                                  {
                                      objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
                                      objectMapper.MapColumn( ref _keyvaluecurr, Columns.KEYVALUECURR );
                                      objectMapper.MapColumn( ref _keysetnum, Columns.KEYSETNUM );
                                      objectMapper.MapColumn( ref _currencyformatnum, Columns.CURRENCYFORMATNUM );
                                  }
            );
        }

        // SetMaxnumKey is needed for the v6.5 dm api to work.
        public override void SetMaxnumKey(string dataSourceName)
        {}

		/// <summary>
		/// Constant false. This is consistent with itemnum being declared with IsIdentity false and
		/// MaxNumKey 0.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

        #endregion

        #region Table columns

		private long _itemnum;

		public long itemnum
		{
            get { return _itemnum; }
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
		private long _currencyformatnum;

		public long currencyformatnum
		{
            get { return _currencyformatnum; }
            // The name argument matches ColumnNames.CURRENCYFORMATNUM. A mismatch would tie the
            // write to a different column name.
            set { setFieldIfDifferent( ref _currencyformatnum, value, "currencyformatnum" ); }
		}
        #endregion
    }
}
