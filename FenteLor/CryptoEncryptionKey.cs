/*
 * Maps one row of the cryptoencryptionkey table onto a data object. Fifteen private fields hold
 * the column values, and typed properties read them and write them through the base class's
 * setFieldIfDifferent. InitializeColumns binds each field by reference to a column descriptor. The
 * schema lives in one static TableDefinition built by initTableDef when the type is first used;
 * GetTableDefinition hands it to the base class, and the nested Columns descriptors are created
 * against that same definition. A new object starts with cryptokeynum at zero, and SetMaxnumKey
 * fills it from the legacy key generator when called.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	[Serializable]
	public sealed class cryptoencryptionkey : Meldanix.Data.DataObject
	{
		#region Members
		/// <summary>
		/// Built once, when the type is first used. The nested Columns class reads this field in
		/// its own initializers, so initTableDef must not refer to Columns, or Columns would be
		/// initialized against a still-null _tableDef.
		/// </summary>
		[NonSerialized]
		private static readonly TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Primary key. Zero means no key has been assigned yet, and SetMaxnumKey tests for exactly
		/// that value.
		/// </summary>
		private long _cryptokeynum;
		private long _keyprovidernum;
		private long _dynkeytype;
		private long _dynkeycontext;
		private long _cryptotype;
		/// <summary>
		/// Text and date fields start at the shared constants in Common.Default instead of the
		/// language defaults, so a freshly constructed row holds those values in every column that
		/// is never set.
		/// </summary>
		private string _initvectordata = Common.Default.ONBASE_DEFAULT_STRING;
		private string _encryptkeydata = Common.Default.ONBASE_DEFAULT_STRING;
		private string _keylocator = Common.Default.ONBASE_DEFAULT_STRING;
		private string _cryptokeyguid = Common.Default.ONBASE_DEFAULT_STRING;
		private long _status;
		private DateTime _expiry = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _creationdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _escrowdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _flags;
		private long _isolationid;

		#endregion Members

		#region Properties

		// Returns the Table Definition for this Schema
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Every setter passes its field by reference together with a name string. That string is
		/// spelled exactly like the matching ColumnNames constant and ColumnDefinition name, and a
		/// rename has to change all three together.
		/// </summary>
		public long cryptokeynum
		{
			get { return _cryptokeynum; }
			set { base.setFieldIfDifferent(ref _cryptokeynum, value, "cryptokeynum"); }
		}

		public long keyprovidernum
		{
			get { return _keyprovidernum; }
			set { base.setFieldIfDifferent(ref _keyprovidernum, value, "keyprovidernum"); }
		}

		public long dynkeytype
		{
			get { return _dynkeytype; }
			set { base.setFieldIfDifferent(ref _dynkeytype, value, "dynkeytype"); }
		}

		public long dynkeycontext
		{
			get { return _dynkeycontext; }
			set { base.setFieldIfDifferent(ref _dynkeycontext, value, "dynkeycontext"); }
		}

		public long cryptotype
		{
			get { return _cryptotype; }
			set { base.setFieldIfDifferent(ref _cryptotype, value, "cryptotype"); }
		}

		public string initvectordata
		{
			get { return _initvectordata; }
			set { base.setFieldIfDifferent(ref _initvectordata, value, "initvectordata"); }
		}

		public string encryptkeydata
		{
			get { return _encryptkeydata; }
			set { base.setFieldIfDifferent(ref _encryptkeydata, value, "encryptkeydata"); }
		}

		public string keylocator
		{
			get { return _keylocator; }
			set { base.setFieldIfDifferent(ref _keylocator, value, "keylocator"); }
		}

		public string cryptokeyguid
		{
			get { return _cryptokeyguid; }
			set { base.setFieldIfDifferent(ref _cryptokeyguid, value, "cryptokeyguid"); }
		}

		public long status
		{
			get { return _status; }
			set { base.setFieldIfDifferent(ref _status, value, "status"); }
		}

		public DateTime expiry
		{
			get { return _expiry; }
			set { base.setFieldIfDifferent(ref _expiry, value, "expiry"); }
		}

		public DateTime creationdate
		{
			get { return _creationdate; }
			set { base.setFieldIfDifferent(ref _creationdate, value, "creationdate"); }
		}

		public DateTime escrowdate
		{
			get { return _escrowdate; }
			set { base.setFieldIfDifferent(ref _escrowdate, value, "escrowdate"); }
		}

		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		public long isolationid
		{
			get { return _isolationid; }
			set { base.setFieldIfDifferent(ref _isolationid, value, "isolationid"); }
		}

		private static string _tableName;
		/// <summary>
		/// Lazily caches the type name, which is spelled the same as the table name passed to
		/// TableDefinition in initTableDef. Renaming the class would change this value but not the
		/// table definition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(cryptoencryptionkey).Name;
				}
				return _tableName;
			}
		}

		#endregion Properties

		/// <summary>
		/// Registers a map action instead of copying any values now. Each MapColumn call binds a
		/// field by reference to its Columns descriptor, so the mapper works on the field itself. A
		/// new column needs an entry here as well as a field, a property, a Columns and ColumnNames
		/// entry, and a ColumnDefinition.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
			objectMapper.MapColumn(ref _cryptokeynum, Columns.CRYPTOKEYNUM);
			objectMapper.MapColumn(ref _keyprovidernum, Columns.KEYPROVIDERNUM);
			objectMapper.MapColumn(ref _dynkeytype, Columns.DYNKEYTYPE);
			objectMapper.MapColumn(ref _dynkeycontext, Columns.DYNKEYCONTEXT);
			objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
			objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
			objectMapper.MapColumn(ref _encryptkeydata, Columns.ENCRYPTKEYDATA);
			objectMapper.MapColumn(ref _keylocator, Columns.KEYLOCATOR);
			objectMapper.MapColumn(ref _cryptokeyguid, Columns.CRYPTOKEYGUID);
			objectMapper.MapColumn(ref _status, Columns.STATUS);
			objectMapper.MapColumn(ref _expiry, Columns.EXPIRY);
			objectMapper.MapColumn(ref _creationdate, Columns.CREATIONDATE);
			objectMapper.MapColumn(ref _escrowdate, Columns.ESCROWDATE);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			objectMapper.MapColumn(ref _isolationid, Columns.ISOLATIONID);
			});
		}

		/// <summary>
		/// Generates a key only while cryptokeynum is still zero, so an object that already has a
		/// key keeps it, and repeated calls produce at most one key. The new value is assigned
		/// through the property setter, the same path as any other change.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		if (cryptokeynum == 0)
		{
			cryptokeynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CryptoKeyNum);
		}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Column descriptors created against _tableDef. Touching any of them triggers the outer
		/// type's static initialization first, so _tableDef is already built. All lists the fifteen
		/// columns in the same order as the fields and the column definitions.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn CRYPTOKEYNUM =  DatabaseColumn.Create<IntegerColumn>("cryptokeynum", _tableDef);
			public static readonly IntegerColumn KEYPROVIDERNUM =  DatabaseColumn.Create<IntegerColumn>("keyprovidernum", _tableDef);
			public static readonly IntegerColumn DYNKEYTYPE =  DatabaseColumn.Create<IntegerColumn>("dynkeytype", _tableDef);
			public static readonly IntegerColumn DYNKEYCONTEXT =  DatabaseColumn.Create<IntegerColumn>("dynkeycontext", _tableDef);
			public static readonly IntegerColumn CRYPTOTYPE =  DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);
			public static readonly CharColumn INITVECTORDATA =  DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
			public static readonly CharColumn ENCRYPTKEYDATA =  DatabaseColumn.Create<CharColumn>("encryptkeydata", _tableDef);
			public static readonly CharColumn KEYLOCATOR =  DatabaseColumn.Create<CharColumn>("keylocator", _tableDef);
			public static readonly CharColumn CRYPTOKEYGUID =  DatabaseColumn.Create<CharColumn>("cryptokeyguid", _tableDef);
			public static readonly IntegerColumn STATUS =  DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			public static readonly DateTimeColumn EXPIRY =  DatabaseColumn.Create<DateTimeColumn>("expiry", _tableDef);
			public static readonly DateTimeColumn CREATIONDATE =  DatabaseColumn.Create<DateTimeColumn>("creationdate", _tableDef);
			public static readonly DateTimeColumn ESCROWDATE =  DatabaseColumn.Create<DateTimeColumn>("escrowdate", _tableDef);
			public static readonly IntegerColumn FLAGS =  DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn ISOLATIONID =  DatabaseColumn.Create<IntegerColumn>("isolationid", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CRYPTOKEYNUM, KEYPROVIDERNUM, DYNKEYTYPE, DYNKEYCONTEXT, CRYPTOTYPE, INITVECTORDATA, ENCRYPTKEYDATA, KEYLOCATOR, CRYPTOKEYGUID, STATUS, EXPIRY, CREATIONDATE, ESCROWDATE, FLAGS, ISOLATIONID });
		}

		/// <summary>
		/// The same column names as compile-time constants, usable where a constant is required,
		/// such as attribute arguments or switch labels.
		/// </summary>
		public static class ColumnNames
		{
			public const string CRYPTOKEYNUM = "cryptokeynum";
			public const string KEYPROVIDERNUM = "keyprovidernum";
			public const string DYNKEYTYPE = "dynkeytype";
			public const string DYNKEYCONTEXT = "dynkeycontext";
			public const string CRYPTOTYPE = "cryptotype";
			public const string INITVECTORDATA = "initvectordata";
			public const string ENCRYPTKEYDATA = "encryptkeydata";
			public const string KEYLOCATOR = "keylocator";
			public const string CRYPTOKEYGUID = "cryptokeyguid";
			public const string STATUS = "status";
			public const string EXPIRY = "expiry";
			public const string CREATIONDATE = "creationdate";
			public const string ESCROWDATE = "escrowdate";
			public const string FLAGS = "flags";
			public const string ISOLATIONID = "isolationid";
		}

		/// <summary>
		/// Builds the schema: one ColumnDefinition per field, whose Property names the private
		/// field exactly, followed by the indexes, which pick their columns by array position.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var columns = new[]
			{
				new ColumnDefinition("cryptokeynum", DataType.INT)
				{
					// cryptokeynum is the primary key and is not an identity column, so the object
					// itself has to supply the value, which SetMaxnumKey does when it is zero. It
					// is the only column here with a nonzero MaxNumKey.
					Property = "_cryptokeynum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 1417
				},
				new ColumnDefinition("keyprovidernum", DataType.INT)
				{
					Property = "_keyprovidernum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("dynkeytype", DataType.INT)
				{
					Property = "_dynkeytype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("dynkeycontext", DataType.INT)
				{
					Property = "_dynkeycontext",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("cryptotype", DataType.INT)
				{
					Property = "_cryptotype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("initvectordata", DataType.CHAR, 255)
				{
					Property = "_initvectordata",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("encryptkeydata", DataType.CHAR, 255)
				{
					Property = "_encryptkeydata",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("keylocator", DataType.CHAR, 64)
				{
					Property = "_keylocator",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("cryptokeyguid", DataType.CHAR, 32)
				{
					Property = "_cryptokeyguid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("status", DataType.INT)
				{
					Property = "_status",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("expiry", DataType.DATETIME)
				{
					Property = "_expiry",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("creationdate", DataType.DATETIME)
				{
					Property = "_creationdate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("escrowdate", DataType.DATETIME)
				{
					Property = "_escrowdate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.INT)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("isolationid", DataType.INT)
				{
					Property = "_isolationid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};

			// Indexes refer to columns by position, so reordering the columns array changes them.
			// Index 2 uses positions 1, 9 and 14, which are keyprovidernum, status and
			// isolationid. Index 3 uses positions 1 and 8, which are keyprovidernum and
			// cryptokeyguid. Only index 1, on cryptokeynum, is unique.
			var indexes = new[]
			{
				new IndexDefinition("cryptoencryptionkey1", new[] { columns[0] }, DbSpace.INDEX)
				{
					IsUnique = true
				},
				new IndexDefinition("cryptoencryptionkey2", new[] { columns[1], columns[9], columns[14] }, DbSpace.INDEX),
				new IndexDefinition("cryptoencryptionkey3", new[] { columns[1], columns[8] }, DbSpace.INDEX)
			};

			// Passes the table name, the columns, the indexes, the storage space and the mapped
			// type. The last argument is passed through exactly as written.
			return new TableDefinition("cryptoencryptionkey", columns, indexes, DbSpace.INDEX, typeof(cryptoencryptionkey), "dranerel");
		}

		/// <summary>
		/// Leaves every field at its initializer, so cryptokeynum is zero until it is set or
		/// generated.
		/// </summary>
		public cryptoencryptionkey()
		{
	
		}
	}
}
