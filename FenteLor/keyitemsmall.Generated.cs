/*
 * Maps the keyitemsmall table onto a serializable DataObject. Each row holds three integer
 * columns: an item number, a small key value and a keyset number, each kept as a long.
 * initTableDef builds a single static TableDefinition at type initialization, and the nested
 * Columns class builds its typed columns on it. InitializeColumns registers a by-reference mapping
 * for each private field, and property setters pass changes to setFieldIfDifferent.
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
	public sealed class keyitemsmall : DataObject
	{

        #region Schema

        /// <summary>
        /// Created once per type and returned unchanged to every instance and to the Columns
        /// fields.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #region Column names and definitions

		/// <summary>
		/// Reading _tableDef here makes the outer type initialize first, so no column sees an
		/// unbuilt definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( "itemnum", _tableDef );
			/// <summary>
			/// An IntegerColumn over a DataType.num definition, held in a long field like the other
			/// two columns.
			/// </summary>
			public static readonly IntegerColumn KEYVALUESMALL = DatabaseColumn.Create<IntegerColumn>( "keyvaluesmall", _tableDef );
			public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>( "keysetnum", _tableDef );

			/// <summary> All the columns. </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( 
                ITEMNUM, KEYVALUESMALL, KEYSETNUM );
		}

        // The following are for solutions that can't use the strongly typed columns
        public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string KEYVALUESMALL = "keyvaluesmall";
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
					// Property strings match the backing field names below, and itemnum is the
					// only primary column.
					Property = "_itemnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("keyvaluesmall", DataType.num)
				{
					Property = "_keyvaluesmall",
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
			// keyitemsmall1 orders by itemnum then keyvaluesmall, and keyitemsmall2 orders by the
			// reverse, so either column can lead a lookup.
			IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition("keyitemsmall1", new ColumnDefinition[] { columns[0], columns[1], }, DbSpace.Small),
                new IndexDefinition("keyitemsmall2", new ColumnDefinition[] { columns[1], columns[0], }, DbSpace.Small),
			};
			return new TableDefinition("keyitemsmall", columns, indexes, DbSpace.Large, typeof(keyitemsmall), "dranerel");
		}
        #endregion

        #region Data object setup

        private static string _tableName;
        /// <summary>
        /// The first call stores the class name "keyitemsmall", the same as the TableDefinition
        /// name. Later calls reuse it.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof (keyitemsmall).Name;
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder )
        {
            // The lambda is stored and captures this instance, so the mapper writes each field
            // directly by reference.
            builder.SetMapAction( objectMapper =>
                                  {
                                      objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
                                      objectMapper.MapColumn( ref _keyvaluesmall, Columns.KEYVALUESMALL );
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
            set { setFieldIfDifferent( ref _itemnum, value, "itemnum" ); }
		}
		private long _keyvaluesmall;

		public long keyvaluesmall
		{
            get { return _keyvaluesmall; }
            // The column name passed here equals ColumnNames.KEYVALUESMALL and the name in
            // initTableDef.
            set { setFieldIfDifferent( ref _keyvaluesmall, value, "keyvaluesmall" ); }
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
