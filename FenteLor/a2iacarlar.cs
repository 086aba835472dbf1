/*
 * Maps the a2iacarlar table, nine columns keyed by carlarnum, onto a serializable data object.
 * When the type initializes, initTableDef builds the column and index definitions into one static
 * TableDefinition. The nested Columns class then creates typed column handles from that
 * definition, and InitializeColumns binds each private field to its handle by reference. Property
 * setters pass every change to setFieldIfDifferent along with the column name. SetMaxnumKey fills
 * the key from a legacy counter only while it is still zero.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;

	/// <summary>
	/// Settings for a check-amount recognition process, one row per process keyed by carlarnum.
	/// </summary>
	[Serializable]
	public sealed class a2iacarlar: DataObject {
		/// <summary>
		/// Built before the nested Columns initializers run, since they look up columns in this
		/// definition.
		/// </summary>
		[NonSerialized]
		static private TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Starts at 0, the value SetMaxnumKey reads as "no key assigned yet".
		/// </summary>
		private long _carlarnum;
		/// <summary>
		/// String fields start from the shared default string rather than null, so an unset field
		/// still holds a defined value for the Char columns.
		/// </summary>
		private string _carlarprocessname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _parameterfilepath = Common.Default.ONBASE_DEFAULT_STRING;
		private string _doctablefilepath = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The long fields start at 0 and map to Integer columns in initTableDef.
		/// </summary>
		private long _highwatermark;
		private long _notilistnum;
		private long _notilistnumout;
		private long _optionflags;
		private string _licenseserver = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Stays null until the first read of TableName, which then caches the class name here.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Every instance returns the same static definition, so all rows of this type share one
		/// table layout.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary>
		/// Each setter hands the backing field by reference, plus the column name as a string, to
		/// setFieldIfDifferent; that string must match the name used in initTableDef.
		/// </summary>
		public long carlarnum {
			get { return _carlarnum; }
			set { setFieldIfDifferent<long>( ref _carlarnum, value, "carlarnum" ); }
		}
		public string carlarprocessname {
			get { return _carlarprocessname; }
			set { setFieldIfDifferent<string>( ref _carlarprocessname, value, "carlarprocessname" ); }
		}
		public string parameterfilepath {
			get { return _parameterfilepath; }
			set { setFieldIfDifferent<string>( ref _parameterfilepath, value, "parameterfilepath" ); }
		}
		public string doctablefilepath {
			get { return _doctablefilepath; }
			set { setFieldIfDifferent<string>( ref _doctablefilepath, value, "doctablefilepath" ); }
		}
		public long highwatermark {
			get { return _highwatermark; }
			set { setFieldIfDifferent<long>( ref _highwatermark, value, "highwatermark" ); }
		}
		public long notilistnum {
			get { return _notilistnum; }
			set { setFieldIfDifferent<long>( ref _notilistnum, value, "notilistnum" ); }
		}
		public long notilistnumout {
			get { return _notilistnumout; }
			set { setFieldIfDifferent<long>( ref _notilistnumout, value, "notilistnumout" ); }
		}
		public long optionflags {
			get { return _optionflags; }
			set { setFieldIfDifferent<long>( ref _optionflags, value, "optionflags" ); }
		}
		public string licenseserver {
			get { return _licenseserver; }
			set { setFieldIfDifferent<string>( ref _licenseserver, value, "licenseserver" ); }
		}
		/// <summary>
		/// On first read it stores typeof(a2iacarlar).Name, which is "a2iacarlar". That is the same
		/// text as the physical table name passed to TableDefinition, so the two stay in step only
		/// while the class keeps this name.
		/// </summary>
		public static string TableName {
			get {
				if( _tableName == null ) {
					_tableName = typeof( a2iacarlar ).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Field order here must stay in step with the column list in initTableDef.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
			// The delegate captures this instance's fields, and passing them by ref lets the
			// mapper read or assign them directly rather than going through the setters.
			builder.SetMapAction( delegate ( IDataObjectMapper objectMapper ) {
				objectMapper.MapColumn( ref _carlarnum, Columns.CARLARNUM );
				objectMapper.MapColumn( ref _carlarprocessname, Columns.CARLARPROCESSNAME );
				objectMapper.MapColumn( ref _parameterfilepath, Columns.PARAMETERFILEPATH );
				objectMapper.MapColumn( ref _doctablefilepath, Columns.DOCTABLEFILEPATH );
				objectMapper.MapColumn( ref _highwatermark, Columns.HIGHWATERMARK );
				objectMapper.MapColumn( ref _notilistnum, Columns.NOTILISTNUM );
				objectMapper.MapColumn( ref _notilistnumout, Columns.NOTILISTNUMOUT );
				objectMapper.MapColumn( ref _optionflags, Columns.OPTIONFLAGS );
				objectMapper.MapColumn( ref _licenseserver, Columns.LICENSESERVER );
			} );
		}
        /// <summary>
        /// Assigns a key from the CarLarNum counter only when carlarnum is still zero; an explicit
        /// non-zero key set before saving is kept.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName ) {
			if( carlarnum == 0L ) {
				// Assigns through the property rather than _carlarnum, so a generated key is
				// routed through setFieldIfDifferent like any other edit; for example, a new row
				// at 0 takes the next counter value, while one preset to 5 keeps 5.
				carlarnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.CarLarNum );
			}
        }
        /// <summary>
        /// Returns false, so this table keeps the standard key path rather than a non-standard one.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

		internal static TableDefinition initTableDef() {
			// Property holds the private field name as a plain string the compiler does not check,
			// so renaming _carlarnum without updating "_carlarnum" here breaks the link.
			ColumnDefinition columnDefinition1 = new ColumnDefinition( "carlarnum", DataType.Integer );
			columnDefinition1.Property = "_carlarnum";
			columnDefinition1.IsPrimary = true;
			// The database does not generate this key; the value comes from SetMaxnumKey or from
			// the caller.
			columnDefinition1.IsIdentity = false;
			// Non-zero MaxNumKey binds the key column to its counter, unlike the plain columns
			// that carry zero.
			columnDefinition1.MaxNumKey = 392;
			// The process name is limited to 61 characters; longer values need the column size
			// changed here and in the database.
			ColumnDefinition columnDefinition2 = new ColumnDefinition( "carlarprocessname", DataType.Char, 61 );
			columnDefinition2.Property = "_carlarprocessname";
			columnDefinition2.IsPrimary = false;
			columnDefinition2.IsIdentity = false;
			columnDefinition2.MaxNumKey = 0;
			// The two file path columns and licenseserver are Char columns of 255 characters.
			ColumnDefinition columnDefinition3 = new ColumnDefinition( "parameterfilepath", DataType.Char, 255 );
			columnDefinition3.Property = "_parameterfilepath";
			columnDefinition3.IsPrimary = false;
			columnDefinition3.IsIdentity = false;
			columnDefinition3.MaxNumKey = 0;
			ColumnDefinition columnDefinition4 = new ColumnDefinition( "doctablefilepath", DataType.Char, 255 );
			columnDefinition4.Property = "_doctablefilepath";
			columnDefinition4.IsPrimary = false;
			columnDefinition4.IsIdentity = false;
			columnDefinition4.MaxNumKey = 0;
			// Integer columns here back long fields, in the same way as the key column.
			ColumnDefinition columnDefinition5 = new ColumnDefinition( "highwatermark", DataType.Integer );
			columnDefinition5.Property = "_highwatermark";
			columnDefinition5.IsPrimary = false;
			columnDefinition5.IsIdentity = false;
			columnDefinition5.MaxNumKey = 0;
			ColumnDefinition columnDefinition6 = new ColumnDefinition( "notilistnum", DataType.Integer );
			columnDefinition6.Property = "_notilistnum";
			columnDefinition6.IsPrimary = false;
			columnDefinition6.IsIdentity = false;
			columnDefinition6.MaxNumKey = 0;
			ColumnDefinition columnDefinition7 = new ColumnDefinition( "notilistnumout", DataType.Integer );
			columnDefinition7.Property = "_notilistnumout";
			columnDefinition7.IsPrimary = false;
			columnDefinition7.IsIdentity = false;
			columnDefinition7.MaxNumKey = 0;
			ColumnDefinition columnDefinition8 = new ColumnDefinition( "optionflags", DataType.Integer );
			columnDefinition8.Property = "_optionflags";
			columnDefinition8.IsPrimary = false;
			columnDefinition8.IsIdentity = false;
			columnDefinition8.MaxNumKey = 0;
			ColumnDefinition columnDefinition9 = new ColumnDefinition( "licenseserver", DataType.Char, 255 );
			columnDefinition9.Property = "_licenseserver";
			columnDefinition9.IsPrimary = false;
			columnDefinition9.IsIdentity = false;
			columnDefinition9.MaxNumKey = 0;
			// The single index on carlarnum is unique and placed in the data space, as is the
			// table itself.
			IndexDefinition indexDefinition1 = new IndexDefinition( "a2iacarlar1", new ColumnDefinition[1]{columnDefinition1}, DbSpace.Data );
			// With the unique flag, a caller that presets a carlarnum already in use gets a
			// conflict from this index, because SetMaxnumKey only replaces zero.
			indexDefinition1.IsUnique = true;
			IndexDefinition[] indexDefinitionArray = new IndexDefinition[1]{indexDefinition1};
			// The nine definitions keep the same order as the MapColumn calls and Columns.All.
			ColumnDefinition[] columnDefinitionArray = new ColumnDefinition[9]{columnDefinition1, columnDefinition2, columnDefinition3, columnDefinition4, columnDefinition5, columnDefinition6, columnDefinition7, columnDefinition8, columnDefinition9};
			// Places the table in DbSpace.Data, as the index is, and binds it to this class.
			return new TableDefinition( "a2iacarlar", columnDefinitionArray, indexDefinitionArray, DbSpace.Data, typeof( a2iacarlar ), "dranerel" );
		}

		/// <summary>
		/// Typed handles created by looking up each name in _tableDef; a name with no matching
		/// ColumnDefinition in initTableDef would not resolve.
		/// </summary>
		public static class Columns
		{
#pragma warning disable 1591
            /// <summary>
            /// carlarnum and the other long fields use IntegerColumn, and the string fields use
            /// CharColumn, following the DataType in each definition.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CARLARNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "carlarnum", _tableDef );
            public static readonly Meldanix.Data.CharColumn CARLARPROCESSNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>( "carlarprocessname", _tableDef );
            public static readonly Meldanix.Data.CharColumn PARAMETERFILEPATH = DatabaseColumn.Create<Meldanix.Data.CharColumn>( "parameterfilepath", _tableDef );
            public static readonly Meldanix.Data.CharColumn DOCTABLEFILEPATH = DatabaseColumn.Create<Meldanix.Data.CharColumn>( "doctablefilepath", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn HIGHWATERMARK = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "highwatermark", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn NOTILISTNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "notilistnum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn NOTILISTNUMOUT = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "notilistnumout", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn OPTIONFLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "optionflags", _tableDef );
            public static readonly Meldanix.Data.CharColumn LICENSESERVER = DatabaseColumn.Create<Meldanix.Data.CharColumn>( "licenseserver", _tableDef );

            /// <summary>
            /// Groups all nine handles in table order for callers that need every column at once.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
                Columns.CARLARNUM,
                Columns.CARLARPROCESSNAME,
                Columns.PARAMETERFILEPATH,
                Columns.DOCTABLEFILEPATH,
                Columns.HIGHWATERMARK,
                Columns.NOTILISTNUM,
                Columns.NOTILISTNUMOUT,
                Columns.OPTIONFLAGS,
                Columns.LICENSESERVER,
             } );
        }

        /// <summary>
        /// Compile-time copies of the column names also written as literals in initTableDef and
        /// Columns; renaming a column means changing all three.
        /// </summary>
        public static class ColumnNames {
            public const string CARLARNUM = "carlarnum";
            public const string CARLARPROCESSNAME = "carlarprocessname";
            public const string PARAMETERFILEPATH = "parameterfilepath";
            public const string DOCTABLEFILEPATH = "doctablefilepath";
            public const string HIGHWATERMARK = "highwatermark";
            public const string NOTILISTNUM = "notilistnum";
            public const string NOTILISTNUMOUT = "notilistnumout";
            public const string OPTIONFLAGS = "optionflags";
            public const string LICENSESERVER = "licenseserver";
        }
	}
}
