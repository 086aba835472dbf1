/*
 * Maps one row of the cryptoextkeyprovider table onto a data object, in the same way as
 * cryptoencryptionkey. Nine private fields are read and written through properties that go through
 * setFieldIfDifferent. A map action binds each field to a column descriptor, and a static
 * TableDefinition is shared with the nested Columns class. keyprovidernum is the key, generated by
 * SetMaxnumKey only while it is zero. The same column name, keyprovidernum, appears in
 * cryptoencryptionkey, where it leads two of that table's indexes.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	[Serializable]
	public sealed class cryptoextkeyprovider : Meldanix.Data.DataObject
	{
		#region Members
		/// <summary>
		/// Built once, when the type is first used. Columns reads this field in its initializers,
		/// so initTableDef must not refer to Columns, or Columns would see it still null.
		/// </summary>
		[NonSerialized]
		private static readonly TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Primary key. Zero marks it as unassigned, which SetMaxnumKey checks.
		/// </summary>
		private long _keyprovidernum;
		private string _keyprovidername = Common.Default.ONBASE_DEFAULT_STRING;
		private string _keyproviderdesc = Common.Default.ONBASE_DEFAULT_STRING;
		private string _keyproviderguid = Common.Default.ONBASE_DEFAULT_STRING;
		private string _keyproviderprefix = Common.Default.ONBASE_DEFAULT_STRING;
		private long _keyproviderinttype;
		private string _interfacecontractver = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Its column is VARCHAR with length 64000, unlike the fixed-width CHAR columns behind the
		/// other string fields.
		/// </summary>
		private string _keyprovidersettings = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;

		#endregion Members

		#region Properties

		// Returns the Table Definition for this Schema
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Each setter passes a name string that must stay spelled like the ColumnNames constant
		/// and the ColumnDefinition name.
		/// </summary>
		public long keyprovidernum
		{
			get { return _keyprovidernum; }
			set { base.setFieldIfDifferent(ref _keyprovidernum, value, "keyprovidernum"); }
		}

		public string keyprovidername
		{
			get { return _keyprovidername; }
			set { base.setFieldIfDifferent(ref _keyprovidername, value, "keyprovidername"); }
		}

		public string keyproviderdesc
		{
			get { return _keyproviderdesc; }
			set { base.setFieldIfDifferent(ref _keyproviderdesc, value, "keyproviderdesc"); }
		}

		public string keyproviderguid
		{
			get { return _keyproviderguid; }
			set { base.setFieldIfDifferent(ref _keyproviderguid, value, "keyproviderguid"); }
		}

		public string keyproviderprefix
		{
			get { return _keyproviderprefix; }
			set { base.setFieldIfDifferent(ref _keyproviderprefix, value, "keyproviderprefix"); }
		}

		public long keyproviderinttype
		{
			get { return _keyproviderinttype; }
			set { base.setFieldIfDifferent(ref _keyproviderinttype, value, "keyproviderinttype"); }
		}

		public string interfacecontractver
		{
			get { return _interfacecontractver; }
			set { base.setFieldIfDifferent(ref _interfacecontractver, value, "interfacecontractver"); }
		}

		public string keyprovidersettings
		{
			get { return _keyprovidersettings; }
			set { base.setFieldIfDifferent(ref _keyprovidersettings, value, "keyprovidersettings"); }
		}

		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		private static string _tableName;
		/// <summary>
		/// Lazily caches the type name, which matches the table name passed to TableDefinition
		/// below.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(cryptoextkeyprovider).Name;
				}
				return _tableName;
			}
		}

		#endregion Properties

		/// <summary>
		/// Binds all nine fields by reference, in the same order as Columns.All. Any new column
		/// must also be added here, or the mapper will not carry it.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
			objectMapper.MapColumn(ref _keyprovidernum, Columns.KEYPROVIDERNUM);
			objectMapper.MapColumn(ref _keyprovidername, Columns.KEYPROVIDERNAME);
			objectMapper.MapColumn(ref _keyproviderdesc, Columns.KEYPROVIDERDESC);
			objectMapper.MapColumn(ref _keyproviderguid, Columns.KEYPROVIDERGUID);
			objectMapper.MapColumn(ref _keyproviderprefix, Columns.KEYPROVIDERPREFIX);
			objectMapper.MapColumn(ref _keyproviderinttype, Columns.KEYPROVIDERINTTYPE);
			objectMapper.MapColumn(ref _interfacecontractver, Columns.INTERFACECONTRACTVER);
			objectMapper.MapColumn(ref _keyprovidersettings, Columns.KEYPROVIDERSETTINGS);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Assigns a generated key only when keyprovidernum is zero, so an existing key is never
		/// replaced. It goes through the property setter like any other change.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		if (keyprovidernum == 0)
		{
			keyprovidernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.KeyProviderNum);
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
		/// Each descriptor class matches the DataType in initTableDef. KEYPROVIDERSETTINGS is the
		/// one VarcharColumn because its definition is VARCHAR, while the other strings use
		/// CharColumn.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn KEYPROVIDERNUM =  DatabaseColumn.Create<IntegerColumn>("keyprovidernum", _tableDef);
			public static readonly CharColumn KEYPROVIDERNAME =  DatabaseColumn.Create<CharColumn>("keyprovidername", _tableDef);
			public static readonly CharColumn KEYPROVIDERDESC =  DatabaseColumn.Create<CharColumn>("keyproviderdesc", _tableDef);
			public static readonly CharColumn KEYPROVIDERGUID =  DatabaseColumn.Create<CharColumn>("keyproviderguid", _tableDef);
			public static readonly CharColumn KEYPROVIDERPREFIX =  DatabaseColumn.Create<CharColumn>("keyproviderprefix", _tableDef);
			public static readonly IntegerColumn KEYPROVIDERINTTYPE =  DatabaseColumn.Create<IntegerColumn>("keyproviderinttype", _tableDef);
			public static readonly CharColumn INTERFACECONTRACTVER =  DatabaseColumn.Create<CharColumn>("interfacecontractver", _tableDef);
			public static readonly VarcharColumn KEYPROVIDERSETTINGS =  DatabaseColumn.Create<VarcharColumn>("keyprovidersettings", _tableDef);
			public static readonly IntegerColumn FLAGS =  DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { KEYPROVIDERNUM, KEYPROVIDERNAME, KEYPROVIDERDESC, KEYPROVIDERGUID, KEYPROVIDERPREFIX, KEYPROVIDERINTTYPE, INTERFACECONTRACTVER, KEYPROVIDERSETTINGS, FLAGS });
		}

		public static class ColumnNames
		{
			public const string KEYPROVIDERNUM = "keyprovidernum";
			public const string KEYPROVIDERNAME = "keyprovidername";
			public const string KEYPROVIDERDESC = "keyproviderdesc";
			public const string KEYPROVIDERGUID = "keyproviderguid";
			public const string KEYPROVIDERPREFIX = "keyproviderprefix";
			public const string KEYPROVIDERINTTYPE = "keyproviderinttype";
			public const string INTERFACECONTRACTVER = "interfacecontractver";
			public const string KEYPROVIDERSETTINGS = "keyprovidersettings";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// One ColumnDefinition per field, where Property names the private field exactly, followed
		/// by a single index chosen by array position.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			var columns = new[]
			{
				new ColumnDefinition("keyprovidernum", DataType.INT)
				{
					// Primary key and not an identity column, so SetMaxnumKey has to supply the
					// value. It is the only column with a nonzero MaxNumKey.
					Property = "_keyprovidernum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 1418
				},
				new ColumnDefinition("keyprovidername", DataType.CHAR, 255)
				{
					Property = "_keyprovidername",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("keyproviderdesc", DataType.CHAR, 255)
				{
					Property = "_keyproviderdesc",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("keyproviderguid", DataType.CHAR, 32)
				{
					Property = "_keyproviderguid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("keyproviderprefix", DataType.CHAR, 10)
				{
					Property = "_keyproviderprefix",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("keyproviderinttype", DataType.INT)
				{
					Property = "_keyproviderinttype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("interfacecontractver", DataType.CHAR, 100)
				{
					Property = "_interfacecontractver",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("keyprovidersettings", DataType.VARCHAR, 64000)
				{
					Property = "_keyprovidersettings",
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
				}
			};

			// The only index is unique and sits on position 0, keyprovidernum. Name, guid and
			// prefix have no index in this definition.
			var indexes = new[]
			{
				new IndexDefinition("cryptoextkeyprovider1", new[] { columns[0] }, DbSpace.INDEX)
				{
					IsUnique = true
				}
			};

			// Passes the table name, the columns, the indexes, the storage space and the mapped
			// type. The final argument is passed through as written.
			return new TableDefinition("cryptoextkeyprovider", columns, indexes, DbSpace.INDEX, typeof(cryptoextkeyprovider), "dranerel");
		}

		/// <summary>
		/// Leaves every field at its initializer, so keyprovidernum is zero until it is set or
		/// generated.
		/// </summary>
		public cryptoextkeyprovider()
		{
	
		}
	}
}
