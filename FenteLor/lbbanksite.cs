/*
 * Maps one row of the lbbanksite table onto an object whose nine fields are all strings, each
 * starting at the shared default string constant. initTableDef builds the static TableDefinition
 * once during type initialization. It gives every column the Char type with its own size, makes
 * siteid plus bankid the composite primary key, and indexes that pair. The nested Columns class
 * creates CharColumn objects against that definition. InitializeColumns binds each private field
 * to one of them, and every setter routes its change through setFieldIfDifferent with the matching
 * column name.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class lbbanksite : DataObject
	{
		#region Column variable declaration.

		/// <summary>
		/// Only _siteid carries private, but members without an access keyword default to private,
		/// so every field here is private. Because each field starts at the default constant rather
		/// than null, a new object returns that constant from each getter until a setter or the
		/// mapper changes it.
		/// </summary>
		private String		_siteid = Common.Default.ONBASE_DEFAULT_STRING;
		String		_bankid = Common.Default.ONBASE_DEFAULT_STRING;String		_sitename = Common.Default.ONBASE_DEFAULT_STRING;String		_bankname = Common.Default.ONBASE_DEFAULT_STRING;
		String		_basestylesheet = Common.Default.ONBASE_DEFAULT_STRING;String		_notifyphone = Common.Default.ONBASE_DEFAULT_STRING;String		_notifyemail = Common.Default.ONBASE_DEFAULT_STRING;
		String		_baseurl = Common.Default.ONBASE_DEFAULT_STRING;String		_bankinternalid = Common.Default.ONBASE_DEFAULT_STRING;
		#endregion

		#region Database table name

		private static String _tableName = null;

		#endregion

		#region AccessType Sets and Gets (public interface)

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public String siteid
		{
			get { return _siteid; }
			// The literal passed here matches the column name in initTableDef, Columns and
			// ColumnNames; renaming siteid means editing each of those places.
			set { setFieldIfDifferent(ref _siteid, value, "siteid"); }
		}
		public String bankid
		{
			get { return _bankid; }
			set { setFieldIfDifferent(ref _bankid, value, "bankid"); }
		}
		public String sitename
		{
			get { return _sitename; }
			set { setFieldIfDifferent(ref _sitename, value, "sitename"); }
		}
		public String bankname
		{
			get { return _bankname; }
			set { setFieldIfDifferent(ref _bankname, value, "bankname"); }
		}
		public String basestylesheet
		{
			get { return _basestylesheet; }
			set { setFieldIfDifferent(ref _basestylesheet, value, "basestylesheet"); }
		}
		public String notifyphone
		{
			get { return _notifyphone; }
			set { setFieldIfDifferent(ref _notifyphone, value, "notifyphone"); }
		}
		public String notifyemail
		{
			get { return _notifyemail; }
			set { setFieldIfDifferent(ref _notifyemail, value, "notifyemail"); }
		}
		public String baseurl
		{
			get { return _baseurl; }
			set { setFieldIfDifferent(ref _baseurl, value, "baseurl"); }
		}
		public String bankinternalid
		{
			get { return _bankinternalid; }
			set { setFieldIfDifferent(ref _bankinternalid, value, "bankinternalid"); }
		}

		#endregion // AccessType Sets and Gets (public interface)

		#region Constructors

 

		static public string TableName
		{
			get
			{
				// Cached after the first read; typeof(lbbanksite).Name gives "lbbanksite", the
				// table name also passed in initTableDef. Concurrent first reads compute and store
				// the same string.
				if (_tableName == null)
				{
                    _tableName = typeof(lbbanksite).Name;
				}
				return _tableName;
			}
		}

		#endregion

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Stores the mapping lambda for later; MapColumn receives each string field by
			// reference, so mapped values land in this instance's fields, in the same order as
			// Columns.All.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
			
			objectMapper.MapColumn(ref _siteid, Columns.SITEID);
			objectMapper.MapColumn(ref _bankid, Columns.BANKID);
			objectMapper.MapColumn(ref _sitename, Columns.SITENAME);
			objectMapper.MapColumn(ref _bankname, Columns.BANKNAME);
			objectMapper.MapColumn(ref _basestylesheet, Columns.BASESTYLESHEET);
			objectMapper.MapColumn(ref _notifyphone, Columns.NOTIFYPHONE);
			objectMapper.MapColumn(ref _notifyemail, Columns.NOTIFYEMAIL);
			objectMapper.MapColumn(ref _baseurl, Columns.BASEURL);
			objectMapper.MapColumn(ref _bankinternalid, Columns.BANKINTERNALID);
			
			});
		}

		#region Base Method Overrides
		/// <summary>
		/// Empty override; no column is identity and all MaxNumKey values are 0, so this class
		/// generates neither siteid nor bankid.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#endregion

		#region Static Definition

		internal	static TableDefinition initTableDef()
		{
			// Sizes run from 15 for siteid, bankid and bankinternalid up to 250 for basestylesheet
			// and baseurl. Array position matters because the index below picks entries by
			// position.
			ColumnDefinition[] aColumns = new ColumnDefinition[]
			{
				new ColumnDefinition("siteid", DataType.Char, 15)
				{
					// Property matches the backing field name _siteid exactly; keep the two in
					// step if a field is renamed.
					Property = "_siteid",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("bankid", DataType.Char, 15)
				{
					Property = "_bankid",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("sitename", DataType.Char, 100)
				{
					Property = "_sitename",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("bankname", DataType.Char, 100)
				{
					Property = "_bankname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("basestylesheet", DataType.Char, 250)
				{
					Property = "_basestylesheet",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("notifyphone", DataType.Char, 30)
				{
					Property = "_notifyphone",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("notifyemail", DataType.Char, 80)
				{
					Property = "_notifyemail",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("baseurl", DataType.Char, 250)
				{
					Property = "_baseurl",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("bankinternalid", DataType.Char, 15)
				{
					Property = "_bankinternalid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};

			// Positions 0 and 1 are siteid and bankid, so this index covers the same pair as the
			// primary key.
			IndexDefinition[] aIndices = new IndexDefinition[]
			{
				new IndexDefinition("lbbanksite1", new ColumnDefinition[]{aColumns[0], aColumns[1]}, DbSpace.IndexSpace)
			};
			// TableDefinition receives the columns, the index, the row space and
			// typeof(lbbanksite), tying the definition back to this class.
			return new TableDefinition("lbbanksite", aColumns, aIndices, DbSpace.RowSpace, typeof(lbbanksite), "dranerel");
		}
		[NonSerialized]
		static		TableDefinition _tableDef = initTableDef();

		#endregion


		#region Helper classes to decrease Reflection calls.

		public static class Columns
		{
			/// <summary>
			/// Each Create reads _tableDef, which runs lbbanksite's static initializer if it has
			/// not yet run, building the definition these column objects are created against.
			/// </summary>
			public static readonly CharColumn SITEID= DatabaseColumn.Create<CharColumn>("siteid", _tableDef);
			public static readonly CharColumn BANKID= DatabaseColumn.Create<CharColumn>("bankid", _tableDef);
			public static readonly CharColumn SITENAME= DatabaseColumn.Create<CharColumn>("sitename", _tableDef);
			public static readonly CharColumn BANKNAME= DatabaseColumn.Create<CharColumn>("bankname", _tableDef);
			public static readonly CharColumn BASESTYLESHEET= DatabaseColumn.Create<CharColumn>("basestylesheet", _tableDef);
			public static readonly CharColumn NOTIFYPHONE= DatabaseColumn.Create<CharColumn>("notifyphone", _tableDef);
			public static readonly CharColumn NOTIFYEMAIL= DatabaseColumn.Create<CharColumn>("notifyemail", _tableDef);
			public static readonly CharColumn BASEURL= DatabaseColumn.Create<CharColumn>("baseurl", _tableDef);
			public static readonly CharColumn BANKINTERNALID= DatabaseColumn.Create<CharColumn>("bankinternalid", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(SITEID,
			                                                              BANKID,
			                                                              SITENAME,
			                                                              BANKNAME,
			                                                              BASESTYLESHEET,
			                                                              NOTIFYPHONE,
			                                                              NOTIFYEMAIL,
			                                                              BASEURL,
			                                                              BANKINTERNALID);
		}

		public static class ColumnNames
		{
			/// <summary>
			/// These are compile-time constants, unlike the readonly Columns objects, so they can
			/// be used in switch labels and attribute arguments.
			/// </summary>
			public const String SITEID = "siteid";
			public const String BANKID = "bankid";
			public const String SITENAME = "sitename";
			public const String BANKNAME = "bankname";
			public const String BASESTYLESHEET = "basestylesheet";
			public const String NOTIFYPHONE = "notifyphone";
			public const String NOTIFYEMAIL = "notifyemail";
			public const String BASEURL = "baseurl";
			public const String BANKINTERNALID = "bankinternalid";
		}
		#endregion
	}
}
