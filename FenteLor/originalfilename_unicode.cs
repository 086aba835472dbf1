/*
 * Maps one row of the originalfilename table onto a serializable DataObject with nine fields:
 * three integer parts of a composite primary key and six other columns, three of them
 * 255-character text. A single static TableDefinition, built once by initTableDef, is returned to
 * the base class, and the nested Columns handles are resolved by name from that same object.
 * Property setters all go through setFieldIfDifferent. InitializeColumns registers a delegate that
 * binds each backing field by reference to its Columns handle. Both the table name and the mapped
 * type come from the originalfilename type rather than from this class.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;

	[Serializable]
	[Unicode( "An index has been modified for Unicode databases" )]
	sealed internal class originalfilename_unicode: DataObject {
		[NonSerialized]
		static private TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// First part of the three-column composite primary key, together with _itempagenum and
		/// _filetypenum; this column alone also backs index originalfilename1.
		/// </summary>
		private long _itemnum;
		private long _itempagenum;
		private long _filetypenum;
		/// <summary>
		/// The string fields start at Common.Default.ONBASE_DEFAULT_STRING instead of the type
		/// default, so a new instance carries that value until it is set or mapped. Each of these
		/// columns allows 255 characters.
		/// </summary>
		private string _originalfilepath = Common.Default.ONBASE_DEFAULT_STRING;
		private string _ofilename = Common.Default.ONBASE_DEFAULT_STRING;
		private long _itemtypenum;
		private long _cadscopenum;
		private string _strippedpath = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		/// <summary>
		/// Filled on first use by TableName and reused after that.
		/// </summary>
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary>
		/// Each setter passes its backing field by reference together with the column name as a
		/// string. That string matches the name in initTableDef and in ColumnNames, so renaming a
		/// column means changing all three places.
		/// </summary>
		public long itemnum {
			get { return _itemnum; }
			set { setFieldIfDifferent<long>( ref _itemnum, value, "itemnum" ); }
		}
		public long itempagenum {
			get { return _itempagenum; }
			set { setFieldIfDifferent<long>( ref _itempagenum, value, "itempagenum" ); }
		}
		public long filetypenum {
			get { return _filetypenum; }
			set { setFieldIfDifferent<long>( ref _filetypenum, value, "filetypenum" ); }
		}
		public string originalfilepath {
			get { return _originalfilepath; }
			set { setFieldIfDifferent<string>( ref _originalfilepath, value, "originalfilepath" ); }
		}
		public string ofilename {
			get { return _ofilename; }
			set { setFieldIfDifferent<string>( ref _ofilename, value, "ofilename" ); }
		}
		public long itemtypenum {
			get { return _itemtypenum; }
			set { setFieldIfDifferent<long>( ref _itemtypenum, value, "itemtypenum" ); }
		}
		public long cadscopenum {
			get { return _cadscopenum; }
			set { setFieldIfDifferent<long>( ref _cadscopenum, value, "cadscopenum" ); }
		}
		public string strippedpath {
			get { return _strippedpath; }
			set { setFieldIfDifferent<string>( ref _strippedpath, value, "strippedpath" ); }
		}
		public long flags {
			get { return _flags; }
			set { setFieldIfDifferent<long>( ref _flags, value, "flags" ); }
		}
		/// <summary>
		/// Returns the simple name of the originalfilename type, not of this class.
		/// typeof(...).Name carries no namespace, so for a type named originalfilename the result
		/// is "originalfilename", the same text initTableDef uses for the table.
		/// </summary>
		public static string TableName {
			get {
				if( _tableName == null ) {
					_tableName = typeof( originalfilename ).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// The delegate is stored here, not run. When the mapper invokes it, the nine fields are
		/// passed by reference to MapColumn with their typed Columns handles, which bypasses the
		/// property setters and setFieldIfDifferent.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
			builder.SetMapAction( delegate ( IDataObjectMapper objectMapper ) {
				objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
				objectMapper.MapColumn( ref _itempagenum, Columns.ITEMPAGENUM );
				objectMapper.MapColumn( ref _filetypenum, Columns.FILETYPENUM );
				objectMapper.MapColumn( ref _originalfilepath, Columns.ORIGINALFILEPATH );
				objectMapper.MapColumn( ref _ofilename, Columns.OFILENAME );
				objectMapper.MapColumn( ref _itemtypenum, Columns.ITEMTYPENUM );
				objectMapper.MapColumn( ref _cadscopenum, Columns.CADSCOPENUM );
				objectMapper.MapColumn( ref _strippedpath, Columns.STRIPPEDPATH );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
			} );
		}
        /// <summary>
        /// Does nothing for any data source. Every column in initTableDef has IsIdentity false and
        /// MaxNumKey 0, and UseNonStandardKeyGeneration returns false.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName ) {
        }
        public override bool UseNonStandardKeyGeneration => false;

		/// <summary>
		/// Builds the schema as nine columns whose Property strings name the backing fields.
		/// itemnum, itempagenum and filetypenum are flagged IsPrimary, forming a composite key.
		/// Integer columns are created without a length; Char columns are sized 255.
		/// </summary>
		internal static TableDefinition initTableDef() {
			ColumnDefinition columnDefinition1 = new ColumnDefinition( "itemnum", DataType.Integer );
			columnDefinition1.Property = "_itemnum";
			columnDefinition1.IsPrimary = true;
			columnDefinition1.IsIdentity = false;
			columnDefinition1.MaxNumKey = 0;
			ColumnDefinition columnDefinition2 = new ColumnDefinition( "itempagenum", DataType.Integer );
			columnDefinition2.Property = "_itempagenum";
			columnDefinition2.IsPrimary = true;
			columnDefinition2.IsIdentity = false;
			columnDefinition2.MaxNumKey = 0;
			ColumnDefinition columnDefinition3 = new ColumnDefinition( "filetypenum", DataType.Integer );
			columnDefinition3.Property = "_filetypenum";
			columnDefinition3.IsPrimary = true;
			columnDefinition3.IsIdentity = false;
			columnDefinition3.MaxNumKey = 0;
			ColumnDefinition columnDefinition4 = new ColumnDefinition( "originalfilepath", DataType.Char, 255 );
			columnDefinition4.Property = "_originalfilepath";
			columnDefinition4.IsPrimary = false;
			columnDefinition4.IsIdentity = false;
			columnDefinition4.MaxNumKey = 0;
			ColumnDefinition columnDefinition5 = new ColumnDefinition( "ofilename", DataType.Char, 255 );
			columnDefinition5.Property = "_ofilename";
			columnDefinition5.IsPrimary = false;
			columnDefinition5.IsIdentity = false;
			columnDefinition5.MaxNumKey = 0;
			ColumnDefinition columnDefinition6 = new ColumnDefinition( "itemtypenum", DataType.Integer );
			columnDefinition6.Property = "_itemtypenum";
			columnDefinition6.IsPrimary = false;
			columnDefinition6.IsIdentity = false;
			columnDefinition6.MaxNumKey = 0;
			ColumnDefinition columnDefinition7 = new ColumnDefinition( "cadscopenum", DataType.Integer );
			columnDefinition7.Property = "_cadscopenum";
			columnDefinition7.IsPrimary = false;
			columnDefinition7.IsIdentity = false;
			columnDefinition7.MaxNumKey = 0;
			ColumnDefinition columnDefinition8 = new ColumnDefinition( "strippedpath", DataType.Char, 255 );
			columnDefinition8.Property = "_strippedpath";
			columnDefinition8.IsPrimary = false;
			columnDefinition8.IsIdentity = false;
			columnDefinition8.MaxNumKey = 0;
			ColumnDefinition columnDefinition9 = new ColumnDefinition( "flags", DataType.Integer );
			columnDefinition9.Property = "_flags";
			columnDefinition9.IsPrimary = false;
			columnDefinition9.IsIdentity = false;
			columnDefinition9.MaxNumKey = 0;
			// Four single-column indexes: one on itemnum alone, then one on each of the three text
			// columns originalfilepath, ofilename and strippedpath.
			IndexDefinition indexDefinition1 = new IndexDefinition( "originalfilename1", new ColumnDefinition[1]{columnDefinition1}, DbSpace.Table );
			IndexDefinition indexDefinition2 = new IndexDefinition( "originalfilename2", new ColumnDefinition[1]{columnDefinition4}, DbSpace.Table );
			IndexDefinition indexDefinition3 = new IndexDefinition( "originalfilename3", new ColumnDefinition[1]{columnDefinition5}, DbSpace.Table );
			IndexDefinition indexDefinition4 = new IndexDefinition( "originalfilename4", new ColumnDefinition[1]{columnDefinition8}, DbSpace.Table );
			IndexDefinition[] indexDefinitionArray = new IndexDefinition[4]{indexDefinition1, indexDefinition2, indexDefinition3, indexDefinition4};
			// The column order here matches the field order in InitializeColumns and in
			// Columns.All.
			ColumnDefinition[] columnDefinitionArray = new ColumnDefinition[9]{columnDefinition1, columnDefinition2, columnDefinition3, columnDefinition4, columnDefinition5, columnDefinition6, columnDefinition7, columnDefinition8, columnDefinition9};
			// The table is registered under typeof(originalfilename), the same type that TableName
			// reads. The last argument is passed through as given.
			return new TableDefinition( "originalfilename", columnDefinitionArray, indexDefinitionArray, DbSpace.Table, typeof( originalfilename ), "dranerel" );
		}

		/// <summary>
		/// Typed column handles, each created from its column name and _tableDef. Integer columns
		/// get IntegerColumn and text columns get CharColumn, matching the DataType chosen in
		/// initTableDef.
		/// </summary>
		public static class Columns
		{
#pragma warning disable 1591
            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "itemnum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn ITEMPAGENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "itempagenum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn FILETYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "filetypenum", _tableDef );
            public static readonly Meldanix.Data.CharColumn ORIGINALFILEPATH = DatabaseColumn.Create<Meldanix.Data.CharColumn>( "originalfilepath", _tableDef );
            public static readonly Meldanix.Data.CharColumn OFILENAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>( "ofilename", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "itemtypenum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn CADSCOPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "cadscopenum", _tableDef );
            public static readonly Meldanix.Data.CharColumn STRIPPEDPATH = DatabaseColumn.Create<Meldanix.Data.CharColumn>( "strippedpath", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "flags", _tableDef );

            /// <summary>
            /// Groups all nine handles in the order initTableDef declares them.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
                Columns.ITEMNUM,
                Columns.ITEMPAGENUM,
                Columns.FILETYPENUM,
                Columns.ORIGINALFILEPATH,
                Columns.OFILENAME,
                Columns.ITEMTYPENUM,
                Columns.CADSCOPENUM,
                Columns.STRIPPEDPATH,
                Columns.FLAGS,
             } );
        }

        /// <summary>
        /// Compile-time copies of the column names, usable where a constant is required, such as
        /// attribute arguments or switch cases. They have to stay equal to the names used in
        /// initTableDef and Columns.
        /// </summary>
        public static class ColumnNames {
            public const string ITEMNUM = "itemnum";
            public const string ITEMPAGENUM = "itempagenum";
            public const string FILETYPENUM = "filetypenum";
            public const string ORIGINALFILEPATH = "originalfilepath";
            public const string OFILENAME = "ofilename";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string CADSCOPENUM = "cadscopenum";
            public const string STRIPPEDPATH = "strippedpath";
            public const string FLAGS = "flags";
        }
	}
}
