using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Represents a component of an SAP document.
	/// </summary>
	[Serializable]
	public sealed class sapdoccomponent : DataObject
	{
		#region Shared Fields

		/// <summary>
		/// Built once per type and shared by all instances. The nested Columns class reads it in
		/// its static initializers.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Filled on first read of TableName with the class name. It must stay equal to the literal
		/// "sapdoccomponent" passed to the table definition.
		/// </summary>
		private static string _tableName;

        /// <summary>
        /// Builds the schema for sapdoccomponent: ten columns, a primary key on compnum and two
        /// non-unique indexes. The table and both indexes go in DbSpace.Default, owned by "dranerel".
        /// The indexes pick columns by array position, so reordering the array changes what they
        /// cover.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
			ColumnDefinition[] columns = new ColumnDefinition[]
				{
					new ColumnDefinition("compnum", DataType.Integer)
					{
						// This is the only primary key. It is not an identity column and MaxNumKey
						// is 0, so the caller assigns compnum before inserting.
						Property = "_compnum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("archivelinkdocnum", DataType.Integer)
					{
						Property = "_archivelinkdocnum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("sapcompid", DataType.Char, 255)
					{
						Property = "_sapcompid",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("itemnum", DataType.Integer)
					{
						Property = "_itemnum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("datecreated", DataType.DateTime)
					{
						Property = "_datecreated",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("datemodified", DataType.DateTime)
					{
						Property = "_datemodified",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("status", DataType.Integer)
					{
						Property = "_status",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("contenttype", DataType.Char, 80)
					{
						Property = "_contenttype",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("charset", DataType.Char, 20)
					{
						Property = "_charset",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("version", DataType.Char, 20)
					{
						Property = "_version",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
				};
			// Index positions: columns[3] is itemnum, columns[1] is archivelinkdocnum and
			// columns[6] is status. Inserting or removing an earlier column shifts all three.
			TableDefinition tableDef = new TableDefinition(
				"sapdoccomponent",
				columns,
				new IndexDefinition[]
				{
					new IndexDefinition(
						"sapdoccomponent2",
						new ColumnDefinition[]
						{
							// Index sapdoccomponent2 on itemnum.
							columns[3]
						},
						DbSpace.Default
					),
					new IndexDefinition(
						"sapdoccomponent3",
						new ColumnDefinition[]
						{
							// Index sapdoccomponent3 on archivelinkdocnum.
							columns[1],

							// Index sapdoccomponent3 on status.
							columns[6]
						},
						DbSpace.Default
					),
				},
				DbSpace.Default,
				dataObjectType: typeof(sapdoccomponent),
                schemaName: "dranerel"
			);
            // Neither index sets IsUnique. Many components may share an itemnum, or the same
            // archivelinkdocnum and status pair.
            return tableDef;
        }

		#endregion Shared Fields

        #region Private Fields

        /// <summary>
        /// compnum, archivelinkdocnum, itemnum and status map to long fields over Integer columns.
        /// </summary>
        private long _compnum;
        private long _archivelinkdocnum;
        private string _sapcompid = Common.Default.ONBASE_DEFAULT_STRING;
        private long _itemnum;
        /// <summary>
        /// Both dates start at the shared default DateTime rather than DateTime.MinValue. Code that
        /// checks whether a date was ever set should compare against that default.
        /// </summary>
        private DateTime _datecreated = Common.Default.ONBASE_DEFAULT_DATETIME;
        private DateTime _datemodified = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// status is a plain long. No allowed values are checked in this class.
        /// </summary>
        private long _status;
        /// <summary>
        /// Column widths: contenttype holds up to 80 characters, charset and version up to 20, and
        /// sapcompid up to 255.
        /// </summary>
        private string _contenttype = Common.Default.ONBASE_DEFAULT_STRING;
        private string _charset = Common.Default.ONBASE_DEFAULT_STRING;
        private string _version = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion Private Fields

        #region Public Properties
        /// <summary>
        /// Gets the table name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(sapdoccomponent).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Gets or sets the ComponentNum
        /// </summary>
        public long compnum
        {
            get
            {
                return _compnum;
            }
            // All setters use setFieldIfDifferent, so the base class sees every field change.
            set
            {
                setFieldIfDifferent(ref _compnum, value);
            }
        }

        /// <summary>
        /// Gets or sets the Docnum
        /// </summary>
        public long archivelinkdocnum
        {
            get
            {
                return _archivelinkdocnum;
            }
            set
            {
                setFieldIfDifferent(ref _archivelinkdocnum, value);
            }
        }

        /// <summary>
        /// Gets or sets the SAPComponentID
        /// </summary>
        public string sapcompid
        {
            get
            {
                return _sapcompid;
            }
            set
            {
                setFieldIfDifferent(ref _sapcompid, value);
            }
        }

        /// <summary>
        /// Gets or sets the ItemNum
        /// </summary>
        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                setFieldIfDifferent(ref _itemnum, value);
            }
        }

        /// <summary>
        /// Gets or sets the DateCreated
        /// </summary>
        public DateTime datecreated
        {
            get
            {
                return _datecreated;
            }
            // The value is stored as given. No time zone or kind conversion happens here.
            set
            {
                setFieldIfDifferent(ref _datecreated, value);
            }
        }

        /// <summary>
        /// Gets or sets the DateModified
        /// </summary>
        public DateTime datemodified
        {
            get
            {
                return _datemodified;
            }
            set
            {
                setFieldIfDifferent(ref _datemodified, value);
            }
        }

        /// <summary>
        /// Gets or sets the Status
        /// </summary>
        public long status
        {
            get
            {
                return _status;
            }
            set
            {
                setFieldIfDifferent(ref _status, value);
            }
        }

        /// <summary>
        /// Gets or sets the ContentType
        /// </summary>
        public string contenttype
        {
            get
            {
                return _contenttype;
            }
            set
            {
                setFieldIfDifferent(ref _contenttype, value);
            }
        }

        /// <summary>
        /// Gets or sets the Charset
        /// </summary>
        public string charset
        {
            get
            {
                return _charset;
            }
            set
            {
                setFieldIfDifferent(ref _charset, value);
            }
        }

        /// <summary>
        /// Gets or sets the Version
        /// </summary>
        public string version
        {
            get
            {
                return _version;
            }
            set
            {
                setFieldIfDifferent(ref _version, value);
            }
        }
        #endregion Public Properties

        #region Constructor

		/// <summary>
		/// Class Constructor
		/// </summary>
		public sapdoccomponent() : base()
		{
		}

		#endregion Constructor

		#region Protected Methods
		/// <summary>
		/// Pairs each of the ten private fields with its column, passing the fields by ref. A
		/// column with no MapColumn call here is never loaded into or saved from the object.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			var mapAction = new Action<IDataObjectMapper>((objectMapper) =>
			{
				// Each field type must match its column type: long with IntegerColumn, DateTime
				// with DateTimeColumn, and string with CharColumn.
				objectMapper.MapColumn(ref _compnum, sapdoccomponent.Columns.COMPNUM);
				objectMapper.MapColumn(ref _archivelinkdocnum, sapdoccomponent.Columns.ARCHIVELINKDOCNUM);
				objectMapper.MapColumn(ref _sapcompid, sapdoccomponent.Columns.SAPCOMPID);
				objectMapper.MapColumn(ref _itemnum, sapdoccomponent.Columns.ITEMNUM);
				objectMapper.MapColumn(ref _datecreated, sapdoccomponent.Columns.DATECREATED);
				objectMapper.MapColumn(ref _datemodified, sapdoccomponent.Columns.DATEMODIFIED);
				objectMapper.MapColumn(ref _status, sapdoccomponent.Columns.STATUS);
				objectMapper.MapColumn(ref _contenttype, sapdoccomponent.Columns.CONTENTTYPE);
				objectMapper.MapColumn(ref _charset, sapdoccomponent.Columns.CHARSET);
				objectMapper.MapColumn(ref _version, sapdoccomponent.Columns.VERSION);
			});

			// Only registers the action. The mapping runs when the builder invokes it.
			builder.SetMapAction(mapAction);

		}

        #endregion Protected Methods
        #region Public Methods
        #region SetMaxnumKey
        /// <summary>
        /// Retrieves this DataObject's maximum column values from the specified data source.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        #endregion SetMaxnumKey

        #region GetTableDefinition
        /// <summary>
        /// Always returns the shared static definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
			return _tableDef;
        }
        #endregion GetTableDefinition
        #endregion Public Methods

        #region Nonstandard Version Key Generation Methods
        ///<summary>
        ///This DataObject does not utilize non-standard key generation.
        ///</summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Always false. Keys come from the standard path, and compnum must be supplied by the
            // caller.
            get
            {
                return false;
            }
        }
        #endregion Nonstandard Version Key Generation Methods

		/// <summary>
		/// Container class for property columns and names.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// compnum = sapdoccomponent.compnum
			/// </summary>
			public static readonly IntegerColumn COMPNUM =
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.COMPNUM,
					_tableDef);

			/// <summary>
			/// archivelinkdocnum = sapdoccomponent.archivelinkdocnum
			/// </summary>
			public static readonly IntegerColumn ARCHIVELINKDOCNUM =
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.ARCHIVELINKDOCNUM,
					_tableDef);

			/// <summary>
			/// sapcompid = sapdoccomponent.sapcompid
			/// </summary>
			public static readonly CharColumn SAPCOMPID =
				DatabaseColumn.Create<CharColumn>(ColumnNames.SAPCOMPID,
					_tableDef);

			/// <summary>
			/// itemnum = sapdoccomponent.itemnum
			/// </summary>
			public static readonly IntegerColumn ITEMNUM =
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM,
					_tableDef);

			/// <summary>
			/// datecreated = sapdoccomponent.datecreated
			/// </summary>
			public static readonly DateTimeColumn DATECREATED =
				DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATECREATED,
					_tableDef);

			/// <summary>
			/// datemodified = sapdoccomponent.datemodified
			/// </summary>
			public static readonly DateTimeColumn DATEMODIFIED =
				DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEMODIFIED,
					_tableDef);

			/// <summary>
			/// status = sapdoccomponent.status
			/// </summary>
			public static readonly IntegerColumn STATUS =
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATUS,
					_tableDef);

			/// <summary>
			/// contenttype = sapdoccomponent.contenttype
			/// </summary>
			public static readonly CharColumn CONTENTTYPE =
				DatabaseColumn.Create<CharColumn>(ColumnNames.CONTENTTYPE,
					_tableDef);

			/// <summary>
			/// charset = sapdoccomponent.charset
			/// </summary>
			public static readonly CharColumn CHARSET =
				DatabaseColumn.Create<CharColumn>(ColumnNames.CHARSET,
					_tableDef);

			/// <summary>
			/// version = sapdoccomponent.version
			/// </summary>
			public static readonly CharColumn VERSION =
				DatabaseColumn.Create<CharColumn>(ColumnNames.VERSION,
					_tableDef);

			/// <summary>
			/// All columns collection.
			/// </summary>
			public static readonly AllColumns All
				= DatabaseColumn.Create(new DatabaseColumn[]
				{
					COMPNUM,
					ARCHIVELINKDOCNUM,
					SAPCOMPID,
					ITEMNUM,
					DATECREATED,
					DATEMODIFIED,
					STATUS,
					CONTENTTYPE,
					CHARSET,
					VERSION,
				});
		}

		/// <summary>
		/// Container class for property names.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// compnum
			/// </summary>
			public const string COMPNUM = "compnum";

			/// <summary>
			/// archivelinkdocnum
			/// </summary>
			public const string ARCHIVELINKDOCNUM = "archivelinkdocnum";

			/// <summary>
			/// sapcompid
			/// </summary>
			public const string SAPCOMPID = "sapcompid";

			/// <summary>
			/// itemnum
			/// </summary>
			public const string ITEMNUM = "itemnum";

			/// <summary>
			/// datecreated
			/// </summary>
			public const string DATECREATED = "datecreated";

			/// <summary>
			/// datemodified
			/// </summary>
			public const string DATEMODIFIED = "datemodified";

			/// <summary>
			/// status
			/// </summary>
			public const string STATUS = "status";

			/// <summary>
			/// contenttype
			/// </summary>
			public const string CONTENTTYPE = "contenttype";

			/// <summary>
			/// charset
			/// </summary>
			public const string CHARSET = "charset";

			/// <summary>
			/// version
			/// </summary>
			public const string VERSION = "version";
		}
	}
}
