/*
 * Maps the emailmessage table, nine columns keyed by emailnum, onto an internal serializable data
 * object that acts as its Unicode variant. Static initialization builds the TableDefinition with
 * four indexes, all in DbSpace.Table. The nested Columns class then creates typed column handles
 * from that definition, and InitializeColumns binds each private field to those handles by
 * reference. Setters pass changes to setFieldIfDifferent with the column name, and SetMaxnumKey
 * fills a zero key from the EmailNum counter. Both TableName and the table definition use the
 * emailmessage type rather than this class.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;

	/// <summary>
	/// Maps the table of archived e-mail messages; the Unicode attribute marks the variant whose
	/// index layout differs on Unicode databases.
	/// </summary>
	[Serializable]
	[Unicode( "An index has been modified for Unicode databases" )]
	sealed internal class emailmessage_unicode: DataObject {
		/// <summary>
		/// Built by initTableDef when the type initializes, before the nested Columns fields read
		/// it to create their handles.
		/// </summary>
		[NonSerialized]
		static private TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// 0 means no key yet; SetMaxnumKey replaces only that value.
		/// </summary>
		private long _emailnum;
		private long _sendernum;
		/// <summary>
		/// messageid1 and messageid2 start from the shared default string; only messageid1 has an
		/// index.
		/// </summary>
		private string _messageid1 = Common.Default.ONBASE_DEFAULT_STRING;
		private string _messageid2 = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The date column starts from the shared default date rather than DateTime.MinValue,
		/// keeping unset rows consistent with the rest of the schema.
		/// </summary>
		private DateTime _datesent = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// Held as a long and indexed on its own by emailmessage4, so queries filtering on it alone
		/// can use that index.
		/// </summary>
		private long _archived;
		private string _emailsubject = Common.Default.ONBASE_DEFAULT_STRING;
		private string _emailfilepath = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// storagenum maps to an Integer column and is not part of any index.
		/// </summary>
		private long _storagenum;
		private static string _tableName;

		/// <summary>
		/// Every instance returns the one static definition, whose table and type are emailmessage
		/// rather than this class.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary>
		/// Setters pass the backing field by reference with a column name string that must match
		/// the name in initTableDef.
		/// </summary>
		public long emailnum {
			get { return _emailnum; }
			set { setFieldIfDifferent<long>( ref _emailnum, value, "emailnum" ); }
		}
		public long sendernum {
			get { return _sendernum; }
			set { setFieldIfDifferent<long>( ref _sendernum, value, "sendernum" ); }
		}
		public string messageid1 {
			get { return _messageid1; }
			set { setFieldIfDifferent<string>( ref _messageid1, value, "messageid1" ); }
		}
		public string messageid2 {
			get { return _messageid2; }
			set { setFieldIfDifferent<string>( ref _messageid2, value, "messageid2" ); }
		}
		public DateTime datesent {
			get { return _datesent; }
			set { setFieldIfDifferent<DateTime>( ref _datesent, value, "datesent" ); }
		}
		public long archived {
			get { return _archived; }
			set { setFieldIfDifferent<long>( ref _archived, value, "archived" ); }
		}
		public string emailsubject {
			get { return _emailsubject; }
			set { setFieldIfDifferent<string>( ref _emailsubject, value, "emailsubject" ); }
		}
		public string emailfilepath {
			get { return _emailfilepath; }
			set { setFieldIfDifferent<string>( ref _emailfilepath, value, "emailfilepath" ); }
		}
		public long storagenum {
			get { return _storagenum; }
			set { setFieldIfDifferent<long>( ref _storagenum, value, "storagenum" ); }
		}
		/// <summary>
		/// Returns the emailmessage type name so both variants report one table name; cached after
		/// the first read.
		/// </summary>
		public static string TableName {
			get {
				if( _tableName == null ) {
					_tableName = typeof( emailmessage ).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// The order of MapColumn calls follows the column order in initTableDef; adding a column
		/// means updating both places.
		/// </summary>
		protected override void InitializeColumns( DatabaseColumnBuilder builder ) {
			builder.SetMapAction( delegate ( IDataObjectMapper objectMapper ) {
				objectMapper.MapColumn( ref _emailnum, Columns.EMAILNUM );
				objectMapper.MapColumn( ref _sendernum, Columns.SENDERNUM );
				objectMapper.MapColumn( ref _messageid1, Columns.MESSAGEID1 );
				objectMapper.MapColumn( ref _messageid2, Columns.MESSAGEID2 );
				objectMapper.MapColumn( ref _datesent, Columns.DATESENT );
				objectMapper.MapColumn( ref _archived, Columns.ARCHIVED );
				objectMapper.MapColumn( ref _emailsubject, Columns.EMAILSUBJECT );
				objectMapper.MapColumn( ref _emailfilepath, Columns.EMAILFILEPATH );
				objectMapper.MapColumn( ref _storagenum, Columns.STORAGENUM );
			} );
		}
        /// <summary>
        /// Draws a new emailnum from the central EmailNum counter only while the key is still zero,
        /// so a row that already has a key keeps it when this runs again.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName ) {
				// The int literal 0 is widened to long for the comparison; a key set to any
				// non-zero value, even a negative one, is left as it is.
				if( emailnum == 0 ) {
					// Writing through the property sends the generated key through
					// setFieldIfDifferent rather than straight into _emailnum.
					emailnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.EmailNum );
				}
        }
        /// <summary>
        /// Returns false, the same value a2iacarlar returns.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

		internal static TableDefinition initTableDef() {
			// The Property string names the private field and is not checked by the compiler, so
			// it must be kept in step by hand when a field is renamed.
			ColumnDefinition columnDefinition1 = new ColumnDefinition( "emailnum", DataType.Integer );
			columnDefinition1.Property = "_emailnum";
			columnDefinition1.IsPrimary = true;
			// Not a database identity column; the key comes from SetMaxnumKey or the caller.
			columnDefinition1.IsIdentity = false;
			// Non-zero MaxNumKey ties this primary key column to a counter entry, matching the
			// counter SetMaxnumKey draws from.
			columnDefinition1.MaxNumKey = 226;
			ColumnDefinition columnDefinition2 = new ColumnDefinition( "sendernum", DataType.Integer );
			columnDefinition2.Property = "_sendernum";
			columnDefinition2.IsPrimary = false;
			columnDefinition2.IsIdentity = false;
			columnDefinition2.MaxNumKey = 0;
			ColumnDefinition columnDefinition3 = new ColumnDefinition( "messageid1", DataType.Char, 255 );
			columnDefinition3.Property = "_messageid1";
			columnDefinition3.IsPrimary = false;
			columnDefinition3.IsIdentity = false;
			columnDefinition3.MaxNumKey = 0;
			ColumnDefinition columnDefinition4 = new ColumnDefinition( "messageid2", DataType.Char, 255 );
			columnDefinition4.Property = "_messageid2";
			columnDefinition4.IsPrimary = false;
			columnDefinition4.IsIdentity = false;
			columnDefinition4.MaxNumKey = 0;
			// The only DateTime column; it maps to _datesent, which starts from the shared default
			// date.
			ColumnDefinition columnDefinition5 = new ColumnDefinition( "datesent", DataType.DateTime );
			columnDefinition5.Property = "_datesent";
			columnDefinition5.IsPrimary = false;
			columnDefinition5.IsIdentity = false;
			columnDefinition5.MaxNumKey = 0;
			ColumnDefinition columnDefinition6 = new ColumnDefinition( "archived", DataType.Integer );
			columnDefinition6.Property = "_archived";
			columnDefinition6.IsPrimary = false;
			columnDefinition6.IsIdentity = false;
			columnDefinition6.MaxNumKey = 0;
			// The subject is a 255-character Char column and is the second key of the composite
			// emailmessage2 index.
			ColumnDefinition columnDefinition7 = new ColumnDefinition( "emailsubject", DataType.Char, 255 );
			columnDefinition7.Property = "_emailsubject";
			columnDefinition7.IsPrimary = false;
			columnDefinition7.IsIdentity = false;
			columnDefinition7.MaxNumKey = 0;
			ColumnDefinition columnDefinition8 = new ColumnDefinition( "emailfilepath", DataType.Char, 255 );
			columnDefinition8.Property = "_emailfilepath";
			columnDefinition8.IsPrimary = false;
			columnDefinition8.IsIdentity = false;
			columnDefinition8.MaxNumKey = 0;
			ColumnDefinition columnDefinition9 = new ColumnDefinition( "storagenum", DataType.Integer );
			columnDefinition9.Property = "_storagenum";
			columnDefinition9.IsPrimary = false;
			columnDefinition9.IsIdentity = false;
			columnDefinition9.MaxNumKey = 0;
			// Single-column index on the key; unlike the a2iacarlar key index, nothing here sets
			// IsUnique.
			IndexDefinition indexDefinition1 = new IndexDefinition( "emailmessage1", new ColumnDefinition[1]{columnDefinition1}, DbSpace.Table );
			// Composite index ordered datesent, emailsubject, emailnum; emailnum last makes each
			// entry distinct even when date and subject repeat.
			IndexDefinition indexDefinition2 = new IndexDefinition( "emailmessage2", new ColumnDefinition[3]{columnDefinition5, columnDefinition7, columnDefinition1}, DbSpace.Table );
			// Lets lookups by messageid1 use an index; messageid2 has none.
			IndexDefinition indexDefinition3 = new IndexDefinition( "emailmessage3", new ColumnDefinition[1]{columnDefinition3}, DbSpace.Table );
			IndexDefinition indexDefinition4 = new IndexDefinition( "emailmessage4", new ColumnDefinition[1]{columnDefinition6}, DbSpace.Table );
			// Four indexes in all, each placed in DbSpace.Table like the table itself.
			IndexDefinition[] indexDefinitionArray = new IndexDefinition[4]{indexDefinition1, indexDefinition2, indexDefinition3, indexDefinition4};
			// Column order here matches the MapColumn calls and Columns.All.
			ColumnDefinition[] columnDefinitionArray = new ColumnDefinition[9]{columnDefinition1, columnDefinition2, columnDefinition3, columnDefinition4, columnDefinition5, columnDefinition6, columnDefinition7, columnDefinition8, columnDefinition9};
			// Physical table emailmessage, shared with the non-Unicode mapping of the same type.
			return new TableDefinition( "emailmessage", columnDefinitionArray, indexDefinitionArray, DbSpace.Table, typeof( emailmessage ), "dranerel" );
		}

		/// <summary>
		/// Each handle is created by looking up its name in _tableDef, which describes the
		/// emailmessage table, so the handles refer to that table.
		/// </summary>
		public static class Columns
		{
#pragma warning disable 1591
            public static readonly Meldanix.Data.IntegerColumn EMAILNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "emailnum", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn SENDERNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "sendernum", _tableDef );
            public static readonly Meldanix.Data.CharColumn MESSAGEID1 = DatabaseColumn.Create<Meldanix.Data.CharColumn>( "messageid1", _tableDef );
            public static readonly Meldanix.Data.CharColumn MESSAGEID2 = DatabaseColumn.Create<Meldanix.Data.CharColumn>( "messageid2", _tableDef );
            /// <summary>
            /// DATESENT is a DateTimeColumn, following DataType.DateTime in its definition, while
            /// the other fields use Integer or Char columns.
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn DATESENT = DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>( "datesent", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn ARCHIVED = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "archived", _tableDef );
            public static readonly Meldanix.Data.CharColumn EMAILSUBJECT = DatabaseColumn.Create<Meldanix.Data.CharColumn>( "emailsubject", _tableDef );
            public static readonly Meldanix.Data.CharColumn EMAILFILEPATH = DatabaseColumn.Create<Meldanix.Data.CharColumn>( "emailfilepath", _tableDef );
            public static readonly Meldanix.Data.IntegerColumn STORAGENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "storagenum", _tableDef );

            /// <summary>
            /// Collects all nine handles in table order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
                Columns.EMAILNUM,
                Columns.SENDERNUM,
                Columns.MESSAGEID1,
                Columns.MESSAGEID2,
                Columns.DATESENT,
                Columns.ARCHIVED,
                Columns.EMAILSUBJECT,
                Columns.EMAILFILEPATH,
                Columns.STORAGENUM,
             } );
        }

        /// <summary>
        /// Constant copies of the column names; they repeat the literals in initTableDef and
        /// Columns, so a rename has to touch all three.
        /// </summary>
        public static class ColumnNames {
            public const string EMAILNUM = "emailnum";
            public const string SENDERNUM = "sendernum";
            public const string MESSAGEID1 = "messageid1";
            public const string MESSAGEID2 = "messageid2";
            public const string DATESENT = "datesent";
            public const string ARCHIVED = "archived";
            public const string EMAILSUBJECT = "emailsubject";
            public const string EMAILFILEPATH = "emailfilepath";
            public const string STORAGENUM = "storagenum";
        }
	}
}
