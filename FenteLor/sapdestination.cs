using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Represents a SAP T-RFC Destination.
	/// </summary>
	[Serializable]
	public sealed class sapdestination : DataObject
	{
		#region Shared Fields

		/// <summary>
		/// The table definition is built once, when the type is first used, and every instance
		/// returns the same object from GetTableDefinition. The nested Columns class reads this
		/// field in its own static initializers. Columns is only touched after the outer type has
		/// started, so _tableDef is already set when those initializers run.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// This stays null until TableName is first read. It is then filled from the class name, so
		/// renaming the class changes the value. The literal "sapdestination" passed to the
		/// TableDefinition below would not change with it.
		/// </summary>
		private static string _tableName;

        /// <summary>
        /// Builds the schema for the sapdestination table: eighteen columns, one unique index on
        /// the key, with the table and index placed in DbSpace.Index and owned by "dranerel". The order
        /// of the columns array matters, because the index below refers to a column by its position
        /// in the array.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
			// Each entry's Property names the private field that holds the value, so it must match
			// the field declared below letter for letter. When a column is added, removed or
			// renamed, update the field, the property, the MapColumn call, the Columns and
			// ColumnNames entries and the All list in the same change.
			ColumnDefinition[] columns = new ColumnDefinition[]
				{
					new ColumnDefinition("destinationnum", DataType.Integer)
					{
						// This is the only primary-key column. IsIdentity is false, so the
						// database does not generate the number and the caller must set
						// destinationnum before inserting. MaxNumKey is 0 here and on every other
						// column, which is why SetMaxnumKey below has an empty body.
						Property = "_destinationnum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("destinationname", DataType.Char, 100)
					{
						Property = "_destinationname",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("client", DataType.Char, 40)
					{
						Property = "_client",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("sapusername", DataType.Char, 40)
					{
						Property = "_sapusername",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("passwordval", DataType.Char, 255)
					{
						Property = "_passwordval",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("langaugeid", DataType.Char, 2)
					{
						Property = "_langaugeid",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("saphostname", DataType.Char, 40)
					{
						Property = "_saphostname",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("systemnum", DataType.Char, 20)
					{
						Property = "_systemnum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("gatewayhost", DataType.Char, 40)
					{
						Property = "_gatewayhost",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("gatewayservice", DataType.Char, 40)
					{
						Property = "_gatewayservice",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("senderid", DataType.Char, 40)
					{
						Property = "_senderid",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("destinationtype", DataType.Integer)
					{
						Property = "_destinationtype",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("targetsystem", DataType.Char, 40)
					{
						Property = "_targetsystem",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("messageserver", DataType.Char, 40)
					{
						Property = "_messageserver",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("logingroup", DataType.Char, 40)
					{
						Property = "_logingroup",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("flags", DataType.Integer)
					{
						Property = "_flags",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("initvectordata", DataType.Char, 255)
					{
						Property = "_initvectordata",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
					new ColumnDefinition("cryptotype", DataType.Integer)
					{
						Property = "_cryptotype",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0,
					},
				};
			// Index sapdestination2 picks its column as columns[0]. Inserting a column ahead of
			// destinationnum would silently move the index to a different column.
			TableDefinition tableDef = new TableDefinition(
				"sapdestination",
				columns,
				new IndexDefinition[]
				{
					new IndexDefinition(
						"sapdestination2",
						new ColumnDefinition[]
						{
							// Index sapdestination2 on destinationnum.
							columns[0]
						},
						DbSpace.Index
					)
					{
						// The unique index covers the same single column as the primary key, so
						// two rows with the same destinationnum are rejected even where the key
						// alone is not enforced.
						IsUnique = true
					},
				},
				DbSpace.Index,
				dataObjectType: typeof(sapdestination),
                schemaName: "dranerel"
			);
            // The table name, column list, index, space and owner are fixed here. Any schema
            // change needs a matching change in the database it describes.
            return tableDef;
        }

		#endregion Shared Fields

        #region Private Fields

        /// <summary>
        /// Integer columns map to long fields. Values outside the range of the database integer
        /// type cannot be stored, even though the field accepts them.
        /// </summary>
        private long _destinationnum;
        /// <summary>
        /// Every string field starts at the shared default string rather than null. A new object
        /// that is never loaded therefore holds that default in each text column, not null.
        /// </summary>
        private string _destinationname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _client = Common.Default.ONBASE_DEFAULT_STRING;
        private string _sapusername = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The column is Char 255. The value is held here as stored, and this class never encrypts
        /// or decrypts it. It is meant to be read together with initvectordata and cryptotype on
        /// the same row.
        /// </summary>
        private string _passwordval = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The column is Char 2. Longer values do not fit the column.
        /// </summary>
        private string _langaugeid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _saphostname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _systemnum = Common.Default.ONBASE_DEFAULT_STRING;
        private string _gatewayhost = Common.Default.ONBASE_DEFAULT_STRING;
        private string _gatewayservice = Common.Default.ONBASE_DEFAULT_STRING;
        private string _senderid = Common.Default.ONBASE_DEFAULT_STRING;
        private long _destinationtype;
        private string _targetsystem = Common.Default.ONBASE_DEFAULT_STRING;
        private string _messageserver = Common.Default.ONBASE_DEFAULT_STRING;
        private string _logingroup = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        /// <summary>
        /// Kept beside passwordval and cryptotype. Change the three together, or the stored
        /// password can no longer be read back.
        /// </summary>
        private string _initvectordata = Common.Default.ONBASE_DEFAULT_STRING;
        private long _cryptotype;
        #endregion Private Fields

        #region Public Properties
        /// <summary>
        /// Gets the table name.
        /// </summary>
        public static string TableName
        {
            // The check and the assignment are not synchronized. Two threads may both assign, but
            // both store the same type name, so every caller still sees "sapdestination".
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(sapdestination).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Gets or sets the destination identifier.
        /// </summary>
        public long destinationnum
        {
            get
            {
                return _destinationnum;
            }
            // Writes go through setFieldIfDifferent instead of plain assignment. Every property
            // setter in this class does the same, so the base class sees all field changes.
            set
            {
                // Changing the key of a loaded row affects which row a later save refers to. The
                // unique index rejects a duplicate key.
                setFieldIfDifferent(ref _destinationnum, value);
            }
        }

        /// <summary>
        /// Gets or sets the SAP destination name.
        /// </summary>
        public string destinationname
        {
            get
            {
                return _destinationname;
            }
            set
            {
                setFieldIfDifferent(ref _destinationname, value);
            }
        }

        /// <summary>
        /// Gets or sets the SAP client name.
        /// </summary>
        public string client
        {
            get
            {
                return _client;
            }
            set
            {
                setFieldIfDifferent(ref _client, value);
            }
        }

        /// <summary>
        /// Gets or sets the SAPUsername
        /// </summary>
        public string sapusername
        {
            get
            {
                return _sapusername;
            }
            set
            {
                setFieldIfDifferent(ref _sapusername, value);
            }
        }

        /// <summary>
        /// Gets or sets the PasswordVal
        /// </summary>
        public string passwordval
        {
            get
            {
                return _passwordval;
            }
            // Assign the value in its stored form. This setter does no conversion.
            set
            {
                setFieldIfDifferent(ref _passwordval, value);
            }
        }

        /// <summary>
        /// Gets or sets the language to use for RFC
        /// </summary>
        public string langaugeid
        {
            get
            {
                return _langaugeid;
            }
            set
            {
                setFieldIfDifferent(ref _langaugeid, value);
            }
        }

        /// <summary>
        /// Gets or sets the hostname to use for RFC
        /// </summary>
        public string saphostname
        {
            get
            {
                return _saphostname;
            }
            set
            {
                setFieldIfDifferent(ref _saphostname, value);
            }
        }

        /// <summary>
        /// Gets or sets the SystemNum used for RFC
        /// </summary>
        public string systemnum
        {
            get
            {
                return _systemnum;
            }
            set
            {
                setFieldIfDifferent(ref _systemnum, value);
            }
        }

        /// <summary>
        /// Gets or sets the GatewayHost Name
        /// </summary>
        public string gatewayhost
        {
            get
            {
                return _gatewayhost;
            }
            set
            {
                setFieldIfDifferent(ref _gatewayhost, value);
            }
        }

        /// <summary>
        /// Gets or sets the GatewayService used by RFC
        /// </summary>
        public string gatewayservice
        {
            get
            {
                return _gatewayservice;
            }
            set
            {
                setFieldIfDifferent(ref _gatewayservice, value);
            }
        }

        /// <summary>
        /// Gets or sets the SenderID used for EDI
        /// </summary>
        public string senderid
        {
            get
            {
                return _senderid;
            }
            set
            {
                setFieldIfDifferent(ref _senderid, value);
            }
        }

        /// <summary>
        /// Gets or sets the DestinationType Flag
        /// </summary>
        public long destinationtype
        {
            get
            {
                return _destinationtype;
            }
            // destinationtype, flags and cryptotype are plain longs. No range or allowed set is
            // checked here.
            set
            {
                setFieldIfDifferent(ref _destinationtype, value);
            }
        }

        /// <summary>
        /// Gets or sets the TargetSystem
        /// </summary>
        public string targetsystem
        {
            get
            {
                return _targetsystem;
            }
            set
            {
                setFieldIfDifferent(ref _targetsystem, value);
            }
        }

        /// <summary>
        /// Gets or sets the MessageServer
        /// </summary>
        public string messageserver
        {
            get
            {
                return _messageserver;
            }
            set
            {
                setFieldIfDifferent(ref _messageserver, value);
            }
        }

        /// <summary>
        /// Gets or sets the LoginGroup
        /// </summary>
        public string logingroup
        {
            get
            {
                return _logingroup;
            }
            set
            {
                setFieldIfDifferent(ref _logingroup, value);
            }
        }

        /// <summary>
        /// Gets or sets the Flags
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value);
            }
        }

        /// <summary>
        /// Gets or sets the InitVectorData
        /// </summary>
        public string initvectordata
        {
            get
            {
                return _initvectordata;
            }
            set
            {
                setFieldIfDifferent(ref _initvectordata, value);
            }
        }

        /// <summary>
        /// Gets or sets the CryptoType Enum
        /// </summary>
        public long cryptotype
        {
            get
            {
                return _cryptotype;
            }
            set
            {
                setFieldIfDifferent(ref _cryptotype, value);
            }
        }

        #endregion Public Properties

        #region Constructor

		/// <summary>
		/// Class Constructor
		/// </summary>
		public sapdestination() : base()
		{
		}

		#endregion Constructor

		#region Protected Methods
		/// <summary>
		/// Registers how each private field pairs with its database column. The lambda passes the
		/// fields by ref, so the mapper reads and writes this instance's fields directly. Each of
		/// the eighteen columns needs exactly one MapColumn call. A column with no call here is
		/// never read into or written from the object.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
			// The calls follow the same order as the column array. Keeping them aligned makes a
			// missing or extra mapping easy to spot.
			var mapAction = new Action<IDataObjectMapper>((objectMapper) =>
			{
				// Field type and column type must agree. long fields pair with IntegerColumn, and
				// string fields pair with CharColumn.
				objectMapper.MapColumn(ref _destinationnum, sapdestination.Columns.DESTINATIONNUM);
				objectMapper.MapColumn(ref _destinationname, sapdestination.Columns.DESTINATIONNAME);
				objectMapper.MapColumn(ref _client, sapdestination.Columns.CLIENT);
				objectMapper.MapColumn(ref _sapusername, sapdestination.Columns.SAPUSERNAME);
				objectMapper.MapColumn(ref _passwordval, sapdestination.Columns.PASSWORDVAL);
				objectMapper.MapColumn(ref _langaugeid, sapdestination.Columns.LANGAUGEID);
				objectMapper.MapColumn(ref _saphostname, sapdestination.Columns.SAPHOSTNAME);
				objectMapper.MapColumn(ref _systemnum, sapdestination.Columns.SYSTEMNUM);
				objectMapper.MapColumn(ref _gatewayhost, sapdestination.Columns.GATEWAYHOST);
				objectMapper.MapColumn(ref _gatewayservice, sapdestination.Columns.GATEWAYSERVICE);
				objectMapper.MapColumn(ref _senderid, sapdestination.Columns.SENDERID);
				objectMapper.MapColumn(ref _destinationtype, sapdestination.Columns.DESTINATIONTYPE);
				objectMapper.MapColumn(ref _targetsystem, sapdestination.Columns.TARGETSYSTEM);
				objectMapper.MapColumn(ref _messageserver, sapdestination.Columns.MESSAGESERVER);
				objectMapper.MapColumn(ref _logingroup, sapdestination.Columns.LOGINGROUP);
				objectMapper.MapColumn(ref _flags, sapdestination.Columns.FLAGS);
				objectMapper.MapColumn(ref _initvectordata, sapdestination.Columns.INITVECTORDATA);
				objectMapper.MapColumn(ref _cryptotype, sapdestination.Columns.CRYPTOTYPE);
			});

			// Only the action is registered here. It runs when the builder invokes it, not when
			// this method is called.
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
        /// Always returns the one static definition, never a per-instance copy.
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
            // Always false, so keys for this table come from the standard path. Together with
            // MaxNumKey 0 and IsIdentity false, that means the caller supplies destinationnum.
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
			/// destinationnum = sapdestination.destinationnum
			/// </summary>
			public static readonly IntegerColumn DESTINATIONNUM =
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.DESTINATIONNUM,
					_tableDef);

			/// <summary>
			/// destinationname = sapdestination.destinationname
			/// </summary>
			public static readonly CharColumn DESTINATIONNAME =
				DatabaseColumn.Create<CharColumn>(ColumnNames.DESTINATIONNAME,
					_tableDef);

			/// <summary>
			/// client = sapdestination.client
			/// </summary>
			public static readonly CharColumn CLIENT =
				DatabaseColumn.Create<CharColumn>(ColumnNames.CLIENT,
					_tableDef);

			/// <summary>
			/// sapusername = sapdestination.sapusername
			/// </summary>
			public static readonly CharColumn SAPUSERNAME =
				DatabaseColumn.Create<CharColumn>(ColumnNames.SAPUSERNAME,
					_tableDef);

			/// <summary>
			/// passwordval = sapdestination.passwordval
			/// </summary>
			public static readonly CharColumn PASSWORDVAL =
				DatabaseColumn.Create<CharColumn>(ColumnNames.PASSWORDVAL,
					_tableDef);

			/// <summary>
			/// langaugeid = sapdestination.langaugeid
			/// </summary>
			public static readonly CharColumn LANGAUGEID =
				DatabaseColumn.Create<CharColumn>(ColumnNames.LANGAUGEID,
					_tableDef);

			/// <summary>
			/// saphostname = sapdestination.saphostname
			/// </summary>
			public static readonly CharColumn SAPHOSTNAME =
				DatabaseColumn.Create<CharColumn>(ColumnNames.SAPHOSTNAME,
					_tableDef);

			/// <summary>
			/// systemnum = sapdestination.systemnum
			/// </summary>
			public static readonly CharColumn SYSTEMNUM =
				DatabaseColumn.Create<CharColumn>(ColumnNames.SYSTEMNUM,
					_tableDef);

			/// <summary>
			/// gatewayhost = sapdestination.gatewayhost
			/// </summary>
			public static readonly CharColumn GATEWAYHOST =
				DatabaseColumn.Create<CharColumn>(ColumnNames.GATEWAYHOST,
					_tableDef);

			/// <summary>
			/// gatewayservice = sapdestination.gatewayservice
			/// </summary>
			public static readonly CharColumn GATEWAYSERVICE =
				DatabaseColumn.Create<CharColumn>(ColumnNames.GATEWAYSERVICE,
					_tableDef);

			/// <summary>
			/// senderid = sapdestination.senderid
			/// </summary>
			public static readonly CharColumn SENDERID =
				DatabaseColumn.Create<CharColumn>(ColumnNames.SENDERID,
					_tableDef);

			/// <summary>
			/// destinationtype = sapdestination.destinationtype
			/// </summary>
			public static readonly IntegerColumn DESTINATIONTYPE =
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.DESTINATIONTYPE,
					_tableDef);

			/// <summary>
			/// targetsystem = sapdestination.targetsystem
			/// </summary>
			public static readonly CharColumn TARGETSYSTEM =
				DatabaseColumn.Create<CharColumn>(ColumnNames.TARGETSYSTEM,
					_tableDef);

			/// <summary>
			/// messageserver = sapdestination.messageserver
			/// </summary>
			public static readonly CharColumn MESSAGESERVER =
				DatabaseColumn.Create<CharColumn>(ColumnNames.MESSAGESERVER,
					_tableDef);

			/// <summary>
			/// logingroup = sapdestination.logingroup
			/// </summary>
			public static readonly CharColumn LOGINGROUP =
				DatabaseColumn.Create<CharColumn>(ColumnNames.LOGINGROUP,
					_tableDef);

			/// <summary>
			/// flags = sapdestination.flags
			/// </summary>
			public static readonly IntegerColumn FLAGS =
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS,
					_tableDef);

			/// <summary>
			/// initvectordata = sapdestination.initvectordata
			/// </summary>
			public static readonly CharColumn INITVECTORDATA =
				DatabaseColumn.Create<CharColumn>(ColumnNames.INITVECTORDATA,
					_tableDef);

			/// <summary>
			/// cryptotype = sapdestination.cryptotype
			/// </summary>
			public static readonly IntegerColumn CRYPTOTYPE =
				DatabaseColumn.Create<IntegerColumn>(ColumnNames.CRYPTOTYPE,
					_tableDef);

			/// <summary>
			/// All columns collection.
			/// </summary>
			public static readonly AllColumns All
				= DatabaseColumn.Create(new DatabaseColumn[]
				{
					DESTINATIONNUM,
					DESTINATIONNAME,
					CLIENT,
					SAPUSERNAME,
					PASSWORDVAL,
					LANGAUGEID,
					SAPHOSTNAME,
					SYSTEMNUM,
					GATEWAYHOST,
					GATEWAYSERVICE,
					SENDERID,
					DESTINATIONTYPE,
					TARGETSYSTEM,
					MESSAGESERVER,
					LOGINGROUP,
					FLAGS,
					INITVECTORDATA,
					CRYPTOTYPE,
				});
		}

		/// <summary>
		/// Container class for property names.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// destinationnum
			/// </summary>
			public const string DESTINATIONNUM = "destinationnum";

			/// <summary>
			/// destinationname
			/// </summary>
			public const string DESTINATIONNAME = "destinationname";

			/// <summary>
			/// client
			/// </summary>
			public const string CLIENT = "client";

			/// <summary>
			/// sapusername
			/// </summary>
			public const string SAPUSERNAME = "sapusername";

			/// <summary>
			/// passwordval
			/// </summary>
			public const string PASSWORDVAL = "passwordval";

			/// <summary>
			/// langaugeid
			/// </summary>
			public const string LANGAUGEID = "langaugeid";

			/// <summary>
			/// saphostname
			/// </summary>
			public const string SAPHOSTNAME = "saphostname";

			/// <summary>
			/// systemnum
			/// </summary>
			public const string SYSTEMNUM = "systemnum";

			/// <summary>
			/// gatewayhost
			/// </summary>
			public const string GATEWAYHOST = "gatewayhost";

			/// <summary>
			/// gatewayservice
			/// </summary>
			public const string GATEWAYSERVICE = "gatewayservice";

			/// <summary>
			/// senderid
			/// </summary>
			public const string SENDERID = "senderid";

			/// <summary>
			/// destinationtype
			/// </summary>
			public const string DESTINATIONTYPE = "destinationtype";

			/// <summary>
			/// targetsystem
			/// </summary>
			public const string TARGETSYSTEM = "targetsystem";

			/// <summary>
			/// messageserver
			/// </summary>
			public const string MESSAGESERVER = "messageserver";

			/// <summary>
			/// logingroup
			/// </summary>
			public const string LOGINGROUP = "logingroup";

			/// <summary>
			/// flags
			/// </summary>
			public const string FLAGS = "flags";

			/// <summary>
			/// initvectordata
			/// </summary>
			public const string INITVECTORDATA = "initvectordata";

			/// <summary>
			/// cryptotype
			/// </summary>
			public const string CRYPTOTYPE = "cryptotype";
		}
	}
}
