namespace FenteLor
{
    using System;
    using System.Linq;
    using Meldanix.Data;
    using FenteLor.Common;
    
    #region Data Object

	/// <summary>
	/// some folder types require the presence of certain keyword values
	///     this class helps in tracking which keywords are required and what
	///     their default values should be
	/// </summary>
	[Serializable]
    public sealed class foldtypexkeyword : Meldanix.Data.DataObject
    {
		#region Constructor

		public foldtypexkeyword()
        {
		}

		#endregion

        #region Mapping

        /// <summary>
        /// Returns the shared definition built once when the class initializes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

		/// <summary>
		/// Foreign key from keytypes.pk for the keytype
		/// </summary>
		public long keytypenum
		{
			get { return _keytypenum; }
			set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum" ); }
		}

		/// <summary>
		/// Foreign key from foldtype.pk for the folder type
		/// </summary>
		public long foldertypenum
		{
			get { return _foldertypenum; }
			set { setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum" ); }
		}

		/// <summary>
		/// The value for the keyvalue - VALUECHAR - cast properly for whatever
		/// character set is being used on this machine
		/// </summary>
		public string keyvaluechar
		{
			// Can hold up to 250 characters, as set in initTableDef; longer values exceed the
			// column width.
			get { return _keyvaluechar; }
			set { setFieldIfDifferent(ref _keyvaluechar, value, "keyvaluechar" ); }
		}

		/// <summary>
		/// The value for the keyvalue - VALUENUM - the index number of the
		/// keyword if this is a key set type or odd valued field.
		/// </summary>
		public long keywordnum
		{
			get { return _keywordnum; }
			set { setFieldIfDifferent(ref _keywordnum, value, "keywordnum" ); }
		}

		/// <summary>
		/// The order in which the keywords are presented during data-entry for
		/// this folder type
		/// </summary>
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum" ); }
		}

		/// <summary>
		/// keywordtype is required for this foldertype? no=0,yes=1
		/// </summary>
		public long keyreq
		{
			get { return _keyreq; }
			set { setFieldIfDifferent(ref _keyreq, value, "keyreq" ); }
		}

		#endregion

        #region Column and Property Definitions
        
        public static class Columns
        {
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
            public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>("keyvaluechar", _tableDef);
            public static readonly IntegerColumn KEYWORDNUM = DatabaseColumn.Create<IntegerColumn>("keywordnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn KEYREQ = DatabaseColumn.Create<IntegerColumn>("keyreq", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(KEYTYPENUM, FOLDERTYPENUM, KEYVALUECHAR, KEYWORDNUM, SEQNUM, KEYREQ);
        }
        
        public static class ColumnNames
        {
            public const string KEYTYPENUM = "keytypenum";
            public const string FOLDERTYPENUM = "foldertypenum";
            public const string KEYVALUECHAR = "keyvaluechar";
            public const string KEYWORDNUM = "keywordnum";
            public const string SEQNUM = "seqnum";
            public const string KEYREQ = "keyreq";
        }      
        
        private long _keytypenum;
        private long _foldertypenum;
        private long _keywordnum;
        private long _seqnum;
        private long _keyreq;
        private static string _tableName;
        /// <summary>
        /// Starts at the shared default string rather than null, so a row saved without a value
        /// writes that default.
        /// </summary>
        private string _keyvaluechar = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Name of the table in the database
		/// </summary>
	    public static string TableName
	    {
		    // Derived from the class name; it must match the name given to TableDefinition.
		    get { return _tableName ??  (_tableName = typeof(foldtypexkeyword).Name); } 
	    }
		
		#endregion

        #region Table Definition

        /// <summary>
        /// Kept out of serialization; each process builds its own copy.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            builder.SetMapAction( objectMapper =>
            {
                objectMapper.MapColumn( ref _keytypenum, Columns.KEYTYPENUM );
                objectMapper.MapColumn( ref _foldertypenum, Columns.FOLDERTYPENUM );
                objectMapper.MapColumn( ref _keyvaluechar, Columns.KEYVALUECHAR );
                objectMapper.MapColumn( ref _keywordnum, Columns.KEYWORDNUM );
                objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
                objectMapper.MapColumn( ref _keyreq, Columns.KEYREQ );
            } );
        }

        #endregion

		#region GetMaxnumKey implementation

        /// <summary>
        /// Does nothing: the key is the keytype and folder type pair, so no counter value is drawn.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// False keeps the standard key path, which does nothing here.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

		#endregion

		#region Unmanged Index and Trigger Information

		/*
		Unmanaged Indexes

		<Begin Index Information>
		Index name:  foldtypexkeyword1
		Column names: foldertypenum,keytypenum
		DbSpace: primary
		<End Index Information>

		<Begin Index Information>
		Index name:  foldtypexkeyword2
		Column names: keytypenum
		DbSpace: primary
		<End Index Information>

		
		*/

        #endregion

        #region Private Definition Method

        internal static TableDefinition initTableDef()
        {
            // The primary key is the keytype and folder type pair, so each keytype appears at most
            // once per folder type. Cols[0] is keytypenum and Cols[1] foldertypenum.
            ColumnDefinition[] Cols =
            {
                new ColumnDefinition("keytypenum", DataType.Long) { Property = "_keytypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("foldertypenum", DataType.Long) { Property = "_foldertypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keyvaluechar", DataType.Char, 250) { Property = "_keyvaluechar", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keywordnum", DataType.Long) { Property = "_keywordnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("seqnum", DataType.Long) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keyreq", DataType.Long) { Property = "_keyreq", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // The first index lists folder type before keytype, the reverse of the array order, so
            // lookups by folder type alone can use it; the second covers lookups by keytype alone.
            IndexDefinition[] Indexes =
            {
                new IndexDefinition("foldtypexkeyword1", new[] {Cols[1], Cols[0] }, DbSpace.OnBasePrimary),
                new IndexDefinition("foldtypexkeyword2", new[] {Cols[0] }, DbSpace.OnBasePrimary)
            };

            return new TableDefinition("foldtypexkeyword", Cols, Indexes, DbSpace.OnBasePrimary, typeof(foldtypexkeyword), "dranerel");
        }
        
        #endregion
    }
	#endregion
}
