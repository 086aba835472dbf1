namespace FenteLor
{
    using System;
    using System.Linq;
    using Meldanix.Data;
    using FenteLor.Common;
    
    #region Data Object

	/// <summary>
	/// This table holds the order in which keywords are presented to a
	/// user during document entry.  This is one of the many new features
	/// of OnBase 4.0
	/// 
	/// the interpretation of the flags column
	/// 	000xb  form visibility
	/// 		0x00 never
	/// 		0x01 always
	/// 		0x10 on new
	/// 		0x11 on view
	/// 	000bx sequence number visibility
	/// 		0x00 never
	/// 		0x01 always
	/// 		0x10 j
	/// 		0x11 j
	/// </summary>
	[Serializable]
    public sealed class foldtypekeyorder : Meldanix.Data.DataObject
    {
		#region Constructor

		public foldtypekeyorder()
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
		/// Foreign key from foldtype.pk for the folder type
		/// </summary>
		public long foldertypenum
		{
			get { return _foldertypenum; }
			set { setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum" ); }
		}

		/// <summary>
		/// Foreign key from keytypes.pk for the keytype
		/// </summary>
		public long keytypenum
		{
			get { return _keytypenum; }
			set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum" ); }
		}

		/// <summary>
		/// The order in which keywords of this folder type should be pushed
		/// onto the stack during data entry
		/// </summary>
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum" ); }
		}

		/// <summary>
		/// *** BITFIELD *** Property flags.
		/// </summary>
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags" ); }
		}

		#endregion

        #region Column and Property Definitions
        
        public static class Columns
        {
            public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(FOLDERTYPENUM, KEYTYPENUM, SEQNUM, FLAGS);
        }
        
        public static class ColumnNames
        {
            public const string FOLDERTYPENUM = "foldertypenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
        }      
        
        private long _foldertypenum;
        private long _keytypenum;
        private long _seqnum;
        private long _flags;
        private static string _tableName;

		/// <summary>
		/// Name of the table in the database
		/// </summary>
	    public static string TableName
	    {
		    // Derived from the class name; it must match the name given to TableDefinition.
		    get { return _tableName ??  (_tableName = typeof(foldtypekeyorder).Name); } 
	    }
		
		#endregion

        #region Table Definition

        /// <summary>
        /// The definition is static and non-serialized, so it is never part of a row's serialized
        /// state.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            builder.SetMapAction( objectMapper =>
            {
                objectMapper.MapColumn( ref _foldertypenum, Columns.FOLDERTYPENUM );
                objectMapper.MapColumn( ref _keytypenum, Columns.KEYTYPENUM );
                objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
            } );
        }

        #endregion

		#region GetMaxnumKey implementation

        /// <summary>
        /// Does nothing: no column draws from a key counter, and every column has MaxNumKey = 0.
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
		Index name:  foldtypekeyorder1
		Column names: foldertypenum
		DbSpace: primary
		<End Index Information>

		
		*/

        #endregion

        #region Private Definition Method

        internal static TableDefinition initTableDef()
        {
            // No column is marked primary, so nothing in this definition stops a folder type from
            // listing the same keytype twice.
            ColumnDefinition[] Cols =
            {
                new ColumnDefinition("foldertypenum", DataType.Long) { Property = "_foldertypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("keytypenum", DataType.Long) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("seqnum", DataType.Long) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("flags", DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };

            // The only index is on the folder type and is not unique, which fits reading every
            // keytype of one folder type and sorting by seqnum.
            IndexDefinition[] Indexes =
            {
                new IndexDefinition("foldtypekeyorder1", new[] {Cols[0] }, DbSpace.OnBasePrimary)
            };

            return new TableDefinition("foldtypekeyorder", Cols, Indexes, DbSpace.OnBasePrimary, typeof(foldtypekeyorder), "dranerel");
        }
        
        #endregion
    }
	#endregion
}
