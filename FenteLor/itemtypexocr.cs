/*
 * Maps a row of the two-column itemtypexocr table, which pairs an ocrtypenum with an itemtypenum,
 * onto a serializable object; both columns together form the primary key. The static
 * TableDefinition from initTableDef is shared by all instances and by the Columns class, and
 * InitializeColumns binds each field by reference to its column. Key values come only from the
 * caller, because SetMaxnumKey does nothing.
 */
#pragma warning disable   168, 169, 219, 414
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using System;


namespace FenteLor
{

	/// <summary>
	/// Object representing a row from the itemtypexocr database table.
	/// </summary>
    [Serializable]
    public sealed class itemtypexocr : DataObject
    {

        /// <summary>
        /// Reading itemtypexocr._tableDef here runs the outer static initializer first, so the
        /// definition exists before these columns are created.
        /// </summary>
        public static class Columns
		{
			public static readonly IntegerColumn OCRTYPENUM = DatabaseColumn.Create<IntegerColumn>("ocrtypenum", itemtypexocr._tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", itemtypexocr._tableDef);
            
            /// <summary>
            /// Holds both columns in colDefs order; a new column must be added here as well as to
            /// the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { OCRTYPENUM,ITEMTYPENUM });
		}

		public static class ColumnNames
		{
			public const string OCRTYPENUM = "ocrtypenum";
			public const string ITEMTYPENUM = "itemtypenum";
		}
        #region Private Fields

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private long	_ocrtypenum = default(long);
		private long	_itemtypenum = default(long);

        private static string _tableName;

        #endregion
        #region Public Properties

		/// <summary>
        /// Serializable. Table "itemtypexocr", Primary Key
        /// </summary>
		public long ocrtypenum
		{
			get { return _ocrtypenum; }
			set { setFieldIfDifferent(ref _ocrtypenum, value, "ocrtypenum"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexocr", Primary Key
        /// </summary>
		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}

        /// <summary>
        /// The name of the database table the object is mapped to.
        /// </summary>
        public new static string TableName
        {
            get
            {
                // Cached after the first read; the class name equals the table name passed to
                // TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(itemtypexocr).Name;
                }
                return _tableName;
            }
        }
		#endregion
        #region Public Methods


        protected internal override TableDefinition GetTableDefinition()
        {
            return itemtypexocr._tableDef;
        }

        #endregion
        #region Protected Methods

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the two fields of this instance by reference to their columns.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _ocrtypenum, Columns.OCRTYPENUM);
                    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                });
        }

        /// <summary>
        /// Empty: both columns have IsIdentity false and MaxNumKey 0, so both key values must be
        /// set by the caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
		/// Should the Non-Standard Key Gevent be called in <see cref="SetMaxnumKey"/>.
		/// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion

        #region Static Methods
        /// <summary>
		/// This method initializes the TableDefinition object for this data object.
		/// </summary>
        internal static TableDefinition initTableDef()
        {
            // Both columns are flagged IsPrimary, so a row is identified only by the pair of
            // values.
            ColumnDefinition[] colDefs = new ColumnDefinition[2];
			colDefs[0] = new ColumnDefinition( "ocrtypenum", DataType.Integer) { Property = "_ocrtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
			colDefs[1] = new ColumnDefinition( "itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
            
            IndexDefinition[] indexList = new IndexDefinition[1];
            // Unique index that lists itemtypenum (colDefs[1]) before ocrtypenum (colDefs[0]), the
            // reverse of the column order.
            indexList[0] = new IndexDefinition( "itemtypexocr1", new ColumnDefinition[] { colDefs[1],colDefs[0] }, DbSpace.LobData )
            {
            IsUnique = true
            };

            return new TableDefinition( "itemtypexocr", colDefs, indexList, DbSpace.LobData, typeof(itemtypexocr), "dranerel");
        }
        #endregion
    }
}
