#pragma warning disable   168, 169, 219, 414
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using System;


namespace FenteLor
{

	/// <summary>
	/// Object representing a row from the itemtypexkeyword database table.
	/// </summary>
    [Serializable]
    public sealed class itemtypexkeyword : DataObject
    {

        /// <summary>
        /// Typed column objects for building queries against this table. Each one is created
        /// against the shared _tableDef, and reading itemtypexkeyword._tableDef runs the outer
        /// class's static initializer first, so initTableDef has finished before any of these
        /// columns is created.
        /// </summary>
        public static class Columns
		{
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", itemtypexkeyword._tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", itemtypexkeyword._tableDef);
			public static readonly IntegerColumn KEYREQ = DatabaseColumn.Create<IntegerColumn>("keyreq", itemtypexkeyword._tableDef);
			public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>("keysetnum", itemtypexkeyword._tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", itemtypexkeyword._tableDef);
			/// <summary>
			/// The only character column here; initTableDef gives it a length of 250, and it maps
			/// onto the string field rather than a long.
			/// </summary>
			public static readonly CharColumn DEFAULTKEYWORDVALUE = DatabaseColumn.Create<CharColumn>("defaultkeywordvalue", itemtypexkeyword._tableDef);
			public static readonly IntegerColumn KEYPOSX = DatabaseColumn.Create<IntegerColumn>("keyposx", itemtypexkeyword._tableDef);
			public static readonly IntegerColumn KEYPOSY = DatabaseColumn.Create<IntegerColumn>("keyposy", itemtypexkeyword._tableDef);
			public static readonly IntegerColumn KEYSIZEX = DatabaseColumn.Create<IntegerColumn>("keysizex", itemtypexkeyword._tableDef);
			public static readonly IntegerColumn KEYSIZEY = DatabaseColumn.Create<IntegerColumn>("keysizey", itemtypexkeyword._tableDef);
			public static readonly IntegerColumn KEYMAGNIFY = DatabaseColumn.Create<IntegerColumn>("keymagnify", itemtypexkeyword._tableDef);
			public static readonly IntegerColumn MAKESDOCUNIQUE = DatabaseColumn.Create<IntegerColumn>("makesdocunique", itemtypexkeyword._tableDef);
			public static readonly IntegerColumn APIKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("apikeytypenum", itemtypexkeyword._tableDef);
			public static readonly IntegerColumn HIDDEN = DatabaseColumn.Create<IntegerColumn>("hidden", itemtypexkeyword._tableDef);
			public static readonly IntegerColumn READONLY = DatabaseColumn.Create<IntegerColumn>("readonly", itemtypexkeyword._tableDef);
			public static readonly IntegerColumn DOUBLEBLIND = DatabaseColumn.Create<IntegerColumn>("doubleblind", itemtypexkeyword._tableDef);
			public static readonly IntegerColumn KEYREQRETRIEVAL = DatabaseColumn.Create<IntegerColumn>("keyreqretrieval", itemtypexkeyword._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", itemtypexkeyword._tableDef);
			public static readonly IntegerColumn IGNOREAUTOINDEX = DatabaseColumn.Create<IntegerColumn>("ignoreautoindex", itemtypexkeyword._tableDef);
            
            /// <summary>
            /// Collects all nineteen columns in the same order as colDefs in initTableDef. A column
            /// added to the table has to be added here, to the list above and to the map action, or
            /// it is missing from All.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { KEYTYPENUM,ITEMTYPENUM,KEYREQ,KEYSETNUM,SEQNUM,DEFAULTKEYWORDVALUE,KEYPOSX,KEYPOSY,KEYSIZEX,KEYSIZEY,KEYMAGNIFY,MAKESDOCUNIQUE,APIKEYTYPENUM,HIDDEN,READONLY,DOUBLEBLIND,KEYREQRETRIEVAL,FLAGS,IGNOREAUTOINDEX });
		}

		/// <summary>
		/// Plain string constants equal to the names passed to DatabaseColumn.Create and
		/// ColumnDefinition, usable where a compile-time constant is required. They are not derived
		/// from those calls, so renaming a column means changing it in all three places.
		/// </summary>
		public static class ColumnNames
		{
			public const string KEYTYPENUM = "keytypenum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string KEYREQ = "keyreq";
			public const string KEYSETNUM = "keysetnum";
			public const string SEQNUM = "seqnum";
			public const string DEFAULTKEYWORDVALUE = "defaultkeywordvalue";
			public const string KEYPOSX = "keyposx";
			public const string KEYPOSY = "keyposy";
			public const string KEYSIZEX = "keysizex";
			public const string KEYSIZEY = "keysizey";
			public const string KEYMAGNIFY = "keymagnify";
			public const string MAKESDOCUNIQUE = "makesdocunique";
			public const string APIKEYTYPENUM = "apikeytypenum";
			public const string HIDDEN = "hidden";
			public const string READONLY = "readonly";
			public const string DOUBLEBLIND = "doubleblind";
			public const string KEYREQRETRIEVAL = "keyreqretrieval";
			public const string FLAGS = "flags";
			public const string IGNOREAUTOINDEX = "ignoreautoindex";
		}
        #region Private Fields

        /// <summary>
        /// Built once when the type is initialized and shared by every instance and by the Columns
        /// class; GetTableDefinition returns this same object.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Backing fields holding the row values. The long fields start at 0 and are written either
        /// by the property setters or, by reference, through the map action registered in
        /// InitializeColumns.
        /// </summary>
        private long	_keytypenum = default(long);
		private long	_itemtypenum = default(long);
		private long	_keyreq = default(long);
		private long	_keysetnum = default(long);
		private long	_seqnum = default(long);
		/// <summary>
		/// Starts from the shared default string constant in FenteLor.Common.Default instead of the
		/// language default for string.
		/// </summary>
		private string	_defaultkeywordvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long	_keyposx = default(long);
		private long	_keyposy = default(long);
		private long	_keysizex = default(long);
		private long	_keysizey = default(long);
		private long	_keymagnify = default(long);
		private long	_makesdocunique = default(long);
		private long	_apikeytypenum = default(long);
		private long	_hidden = default(long);
		private long	_readonly = default(long);
		private long	_doubleblind = default(long);
		private long	_keyreqretrieval = default(long);
		private long	_flags = default(long);
        private long    _ignoreautoindex = default(long);

        /// <summary>
        /// Cache for TableName, filled on the first read.
        /// </summary>
        private static string _tableName;

        #endregion
        #region Public Properties

		/// <summary>
        /// Serializable. Table "itemtypexkeyword", Primary Key
        /// </summary>
		public long keytypenum
		{
			get { return _keytypenum; }
			// First half of the two-column key with itemtypenum; like every setter here it passes
			// the field by reference and its column name to the base helper.
			set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexkeyword", Primary Key
        /// </summary>
		public long itemtypenum
		{
			get { return _itemtypenum; }
			// Second half of the key; initTableDef also makes it the leading column of the unique
			// index itemtypexkeyword1.
			set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexkeyword"
        /// </summary>
		public long keyreq
		{
			get { return _keyreq; }
			set { setFieldIfDifferent(ref _keyreq, value, "keyreq"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexkeyword"
        /// </summary>
		public long keysetnum
		{
			get { return _keysetnum; }
			set { setFieldIfDifferent(ref _keysetnum, value, "keysetnum"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexkeyword"
        /// </summary>
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexkeyword"
        /// </summary>
		public string defaultkeywordvalue
		{
			get { return _defaultkeywordvalue; }
			// Holds the 250-character column; it is the only string-typed property in this class.
			set { setFieldIfDifferent(ref _defaultkeywordvalue, value, "defaultkeywordvalue"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexkeyword"
        /// </summary>
		public long keyposx
		{
			get { return _keyposx; }
			set { setFieldIfDifferent(ref _keyposx, value, "keyposx"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexkeyword"
        /// </summary>
		public long keyposy
		{
			get { return _keyposy; }
			set { setFieldIfDifferent(ref _keyposy, value, "keyposy"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexkeyword"
        /// </summary>
		public long keysizex
		{
			get { return _keysizex; }
			set { setFieldIfDifferent(ref _keysizex, value, "keysizex"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexkeyword"
        /// </summary>
		public long keysizey
		{
			get { return _keysizey; }
			set { setFieldIfDifferent(ref _keysizey, value, "keysizey"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexkeyword"
        /// </summary>
		public long keymagnify
		{
			get { return _keymagnify; }
			set { setFieldIfDifferent(ref _keymagnify, value, "keymagnify"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexkeyword"
        /// </summary>
		public long makesdocunique
		{
			get { return _makesdocunique; }
			set { setFieldIfDifferent(ref _makesdocunique, value, "makesdocunique"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexkeyword"
        /// </summary>
		public long apikeytypenum
		{
			get { return _apikeytypenum; }
			set { setFieldIfDifferent(ref _apikeytypenum, value, "apikeytypenum"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexkeyword"
        /// </summary>
		public long hidden
		{
			get { return _hidden; }
			set { setFieldIfDifferent(ref _hidden, value, "hidden"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexkeyword"
        /// </summary>
		public long @readonly
		{
			// The property is spelled @readonly because readonly is a C# keyword; the column name
			// passed to the setter is the plain readonly.
			get { return _readonly; }
			set { setFieldIfDifferent(ref _readonly, value, "readonly"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexkeyword"
        /// </summary>
		public long doubleblind
		{
			get { return _doubleblind; }
			set { setFieldIfDifferent(ref _doubleblind, value, "doubleblind"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexkeyword"
        /// </summary>
		public long keyreqretrieval
		{
			get { return _keyreqretrieval; }
			set { setFieldIfDifferent(ref _keyreqretrieval, value, "keyreqretrieval"); }
		}

		/// <summary>
        /// Serializable. Table "itemtypexkeyword"
        /// </summary>
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

        /// <summary>
        /// Serializable. Table "itemtypexkeyword"
        /// </summary>
        public long ignoreautoindex
        {
            get { return _ignoreautoindex; }
            set { setFieldIfDifferent(ref _ignoreautoindex, value, "ignoreautoindex"); }
        }

        /// <summary>
        /// The name of the database table the object is mapped to.
        /// </summary>
        public new static string TableName
        {
            get
            {
                // On the first read the name comes from the class name, itemtypexkeyword, which
                // equals the table name given to TableDefinition; later reads return the cached
                // string. Renaming the class would change this value but not the definition.
                if (_tableName == null)
                {
                    _tableName = typeof(itemtypexkeyword).Name;
                }
                return _tableName;
            }
        }
		#endregion
        #region Public Methods


        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition rather than building one per instance.
            return itemtypexkeyword._tableDef;
        }

        #endregion
        #region Protected Methods

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so each MapColumn call binds a field of the
            // object being initialized. Fields are passed by ref so the mapper can both read and
            // assign them.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                    objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref _keyreq, Columns.KEYREQ);
                    objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
                    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                    // The single string field is mapped to the CharColumn; every other field here
                    // is a long mapped to an IntegerColumn.
                    objectMapper.MapColumn(ref _defaultkeywordvalue, Columns.DEFAULTKEYWORDVALUE);
                    objectMapper.MapColumn(ref _keyposx, Columns.KEYPOSX);
                    objectMapper.MapColumn(ref _keyposy, Columns.KEYPOSY);
                    objectMapper.MapColumn(ref _keysizex, Columns.KEYSIZEX);
                    objectMapper.MapColumn(ref _keysizey, Columns.KEYSIZEY);
                    objectMapper.MapColumn(ref _keymagnify, Columns.KEYMAGNIFY);
                    objectMapper.MapColumn(ref _makesdocunique, Columns.MAKESDOCUNIQUE);
                    objectMapper.MapColumn(ref _apikeytypenum, Columns.APIKEYTYPENUM);
                    objectMapper.MapColumn(ref _hidden, Columns.HIDDEN);
                    objectMapper.MapColumn(ref _readonly, Columns.READONLY);
                    objectMapper.MapColumn(ref _doubleblind, Columns.DOUBLEBLIND);
                    objectMapper.MapColumn(ref _keyreqretrieval, Columns.KEYREQRETRIEVAL);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref _ignoreautoindex, Columns.IGNOREAUTOINDEX);
                });
        }

        /// <summary>
        /// Does nothing. Every column definition has IsIdentity false and MaxNumKey 0, so no key
        /// value is produced here, and keytypenum and itemtypenum keep whatever the caller
        /// assigned.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
		/// Should the Non-Standard Key Gevent be called in <see cref="SetMaxnumKey"/>.
		/// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Returns false; together with the empty SetMaxnumKey, this class supplies no key
            // generation of its own.
            get { return false; }
        }

        #endregion

        #region Static Methods
        /// <summary>
		/// This method initializes the TableDefinition object for this data object.
		/// </summary>
        internal static TableDefinition initTableDef()
        {
            // Array positions matter because the index definitions below pick columns by position:
            // colDefs[0] is keytypenum, colDefs[1] is itemtypenum and colDefs[4] is seqnum.
            // Inserting or reordering entries silently changes which columns the indexes cover.
            ColumnDefinition[] colDefs = new ColumnDefinition[19];
			// Property names the backing field as a string that the compiler does not check, so it
			// must be kept equal to the field name. Only the first two entries have IsPrimary
			// true, which gives a two-column key.
			colDefs[0] = new ColumnDefinition( "keytypenum", DataType.Integer) { Property = "_keytypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
			colDefs[1] = new ColumnDefinition( "itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0};
			colDefs[2] = new ColumnDefinition( "keyreq", DataType.Integer) { Property = "_keyreq", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[3] = new ColumnDefinition( "keysetnum", DataType.Integer) { Property = "_keysetnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[4] = new ColumnDefinition( "seqnum", DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			// The extra 250L argument sets the character length for defaultkeywordvalue; every
			// other column here is an Integer with no length.
			colDefs[5] = new ColumnDefinition( "defaultkeywordvalue", DataType.Char, 250L) { Property = "_defaultkeywordvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[6] = new ColumnDefinition( "keyposx", DataType.Integer) { Property = "_keyposx", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[7] = new ColumnDefinition( "keyposy", DataType.Integer) { Property = "_keyposy", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[8] = new ColumnDefinition( "keysizex", DataType.Integer) { Property = "_keysizex", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[9] = new ColumnDefinition( "keysizey", DataType.Integer) { Property = "_keysizey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[10] = new ColumnDefinition( "keymagnify", DataType.Integer) { Property = "_keymagnify", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[11] = new ColumnDefinition( "makesdocunique", DataType.Integer) { Property = "_makesdocunique", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[12] = new ColumnDefinition( "apikeytypenum", DataType.Integer) { Property = "_apikeytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[13] = new ColumnDefinition( "hidden", DataType.Integer) { Property = "_hidden", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[14] = new ColumnDefinition( "readonly", DataType.Integer) { Property = "_readonly", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[15] = new ColumnDefinition( "doubleblind", DataType.Integer) { Property = "_doubleblind", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[16] = new ColumnDefinition( "keyreqretrieval", DataType.Integer) { Property = "_keyreqretrieval", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
			colDefs[17] = new ColumnDefinition( "flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            colDefs[18] = new ColumnDefinition( "ignoreautoindex", DataType.Integer) { Property = "_ignoreautoindex", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            
            IndexDefinition[] indexList = new IndexDefinition[3];
            // Unique index on itemtypenum then keytypenum, in that order, so the pair of key
            // values may appear only once.
            indexList[0] = new IndexDefinition( "itemtypexkeyword1", new ColumnDefinition[] { colDefs[1],colDefs[0] }, DbSpace.LobData )
            {
            IsUnique = true
            };
            // Covers the same two columns in the opposite order, leading with keytypenum, and is
            // not marked unique.
            indexList[1] = new IndexDefinition( "itemtypexkeyword2", new ColumnDefinition[] { colDefs[0],colDefs[1] }, DbSpace.LobData );
            // Leads with itemtypenum and adds seqnum from colDefs[4]. For example, a row with
            // itemtypenum 7 and seqnum 2 is keyed in this index under the pair (7, 2).
            indexList[2] = new IndexDefinition( "itemtypexkeyword3", new ColumnDefinition[] { colDefs[1],colDefs[4] }, DbSpace.LobData );

            // The final argument "dranerel" is passed through as given.
            return new TableDefinition( "itemtypexkeyword", colDefs, indexList, DbSpace.LobData, typeof(itemtypexkeyword), "dranerel");
        }
        #endregion
    }
}
