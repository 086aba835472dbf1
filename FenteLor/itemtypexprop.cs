/*
 * Maps a row of the itemtypexprop table, which links an itemtypenum and a keytypenum to a property
 * name, property set id, property id and flags, onto a serializable object. Unlike the two other
 * mapped types here, its definition flags no column as primary, and its single index, on
 * itemtypenum, is not marked unique. As in those types, one static TableDefinition from
 * initTableDef is shared by every instance and by the Columns class. Property setters go through
 * setFieldIfDifferent with the column name, and InitializeColumns binds the fields by reference.
 */
#pragma warning disable   168, 169, 219, 414
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using System;


namespace FenteLor
{

	/// <summary>
	/// Object representing a row from the itemtypexprop database table.
	/// </summary>
    [Serializable]
    public sealed class itemtypexprop : DataObject
    {

        /// <summary>
        /// Column objects bound to _tableDef; reading that field runs the outer static initializer,
        /// so initTableDef completes first.
        /// </summary>
        public static class Columns
		{
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", itemtypexprop._tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", itemtypexprop._tableDef);
			/// <summary>
			/// Character column with a length of 64 in initTableDef.
			/// </summary>
			public static readonly CharColumn PROPERTYNAME = DatabaseColumn.Create<CharColumn>("propertyname", itemtypexprop._tableDef);
			public static readonly IntegerColumn PROPERTYSETID = DatabaseColumn.Create<IntegerColumn>("propertysetid", itemtypexprop._tableDef);
			public static readonly IntegerColumn PROPERTYID = DatabaseColumn.Create<IntegerColumn>("propertyid", itemtypexprop._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", itemtypexprop._tableDef);
            
            /// <summary>
            /// Holds all six columns in colDefs order; keep it in step with colDefs and the map
            /// action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM,KEYTYPENUM,PROPERTYNAME,PROPERTYSETID,PROPERTYID,FLAGS });
		}

		public static class ColumnNames
		{
			public const string ITEMTYPENUM = "itemtypenum";
			public const string KEYTYPENUM = "keytypenum";
			public const string PROPERTYNAME = "propertyname";
			public const string PROPERTYSETID = "propertysetid";
			public const string PROPERTYID = "propertyid";
			public const string FLAGS = "flags";
		}
        #region Private Fields

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private long	_itemtypenum = default(long);
		private long	_keytypenum = default(long);
		/// <summary>
		/// Starts from the shared default string constant rather than the language default for
		/// string.
		/// </summary>
		private string	_propertyname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long	_propertysetid = default(long);
		private long	_propertyid = default(long);
		private long	_flags = default(long);

        private static string _tableName;

        #endregion
        #region Public Properties

		/// <summary>
        /// Serializable. Table "itemtypexprop"
        /// </summary>
		public long itemtypenum
		{
			get { return _itemtypenum; }
			// There is no Primary Key marker here, which matches initTableDef, where itemtypenum
			// is not primary.
			set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexprop"
        /// </summary>
		public long keytypenum
		{
			get { return _keytypenum; }
			set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexprop"
        /// </summary>
		public string propertyname
		{
			get { return _propertyname; }
			set { setFieldIfDifferent(ref _propertyname, value, "propertyname"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexprop"
        /// </summary>
		public long propertysetid
		{
			get { return _propertysetid; }
			set { setFieldIfDifferent(ref _propertysetid, value, "propertysetid"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexprop"
        /// </summary>
		public long propertyid
		{
			get { return _propertyid; }
			set { setFieldIfDifferent(ref _propertyid, value, "propertyid"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexprop"
        /// </summary>
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

        /// <summary>
        /// The name of the database table the object is mapped to.
        /// </summary>
        public new static string TableName
        {
            get
            {
                // On the first read the name comes from the class name, which matches the table
                // name passed to TableDefinition; later reads return the cached value.
                if (_tableName == null)
                {
                    _tableName = typeof(itemtypexprop).Name;
                }
                return _tableName;
            }
        }
		#endregion
        #region Public Methods


        protected internal override TableDefinition GetTableDefinition()
        {
            return itemtypexprop._tableDef;
        }

        #endregion
        #region Protected Methods

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each of the six fields of this instance by reference; propertyname is the only
            // string field and maps to a CharColumn.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                    objectMapper.MapColumn(ref _propertyname, Columns.PROPERTYNAME);
                    objectMapper.MapColumn(ref _propertysetid, Columns.PROPERTYSETID);
                    objectMapper.MapColumn(ref _propertyid, Columns.PROPERTYID);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }

        /// <summary>
        /// Empty: with no primary or identity column in the definition, there is no key for it to
        /// produce.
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
            // Positions matter because the index below picks colDefs[0], which is itemtypenum.
            ColumnDefinition[] colDefs = new ColumnDefinition[6];
			// Every entry has IsPrimary false, so no key column is declared for this table.
			colDefs[0] = new ColumnDefinition( "itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[1] = new ColumnDefinition( "keytypenum", DataType.Integer) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[2] = new ColumnDefinition( "propertyname", DataType.Char, 64L) { Property = "_propertyname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[3] = new ColumnDefinition( "propertysetid", DataType.Integer) { Property = "_propertysetid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[4] = new ColumnDefinition( "propertyid", DataType.Integer) { Property = "_propertyid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[5] = new ColumnDefinition( "flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            
            IndexDefinition[] indexList = new IndexDefinition[1];
            // Single-column index on itemtypenum; IsUnique is not set here, unlike the unique
            // first indexes of the other two definitions.
            indexList[0] = new IndexDefinition( "itemtypexprop1", new ColumnDefinition[] { colDefs[0] }, DbSpace.LobData );

            // Uses the same table space and trailing argument as the other definitions; the table
            // name string matches the class name returned by TableName.
            return new TableDefinition( "itemtypexprop", colDefs, indexList, DbSpace.LobData, typeof(itemtypexprop), "dranerel");
        }
        #endregion
    }
}
