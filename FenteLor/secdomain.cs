/*
 * Maps one row of the secdomain table onto a serializable DataObject with ten fields, one per
 * column. The properties return their fields directly and send writes through the inherited
 * setFieldIfDifferent, naming the column each time. initTableDef builds the static schema once;
 * Columns resolves its typed columns by name against that schema, and InitializeColumns hands a
 * mapper by-ref access to every field. SetMaxnumKey assigns secdomainnum from the key generator
 * only for an object whose key is still 0, and the table carries a single unique index on that
 * key.
 */
using System;
using Meldanix.Data;

#pragma warning disable 108

namespace FenteLor
{
	[Serializable()]
	public sealed class secdomain : DataObject
	{
		#region Properties
		/// <summary>
		/// Primary key of the row. A value of 0 marks a row with no key yet, and SetMaxnumKey
		/// replaces it only in that case.
		/// </summary>
		private long _secdomainnum = 0L;

		/// <summary>
		/// Every text field starts at the shared default string from Common.Default rather than
		/// null, so each string column has a value before anything is loaded.
		/// </summary>
		private string _secdomainname = Common.Default.ONBASE_DEFAULT_STRING;

		private string _netbiosname = Common.Default.ONBASE_DEFAULT_STRING;

		private string _domainsid = Common.Default.ONBASE_DEFAULT_STRING;

		private string _altcreduser = Common.Default.ONBASE_DEFAULT_STRING;

		private string _altcredpswd = Common.Default.ONBASE_DEFAULT_STRING;

		private long _flags = 0L;

		private string _secdomainip = Common.Default.ONBASE_DEFAULT_STRING;

		private long _pswdencrypttype = 0L;

		private string _initvectordata = Common.Default.ONBASE_DEFAULT_STRING;

		public long secdomainnum
		{
			get
			{
				return _secdomainnum;
			}
			set
			{
				// The literal passed here must stay identical to the column name in initTableDef
				// and ColumnNames; the same holds for all ten setters.
				setFieldIfDifferent(ref _secdomainnum, value, "secdomainnum");
			}
		}

		public string secdomainname
		{
			get
			{
				return _secdomainname;
			}
			set
			{
				setFieldIfDifferent(ref _secdomainname, value, "secdomainname");
			}
		}

		public string netbiosname
		{
			get
			{
				return _netbiosname;
			}
			set
			{
				setFieldIfDifferent(ref _netbiosname, value, "netbiosname");
			}
		}

		public string domainsid
		{
			get
			{
				return _domainsid;
			}
			set
			{
				setFieldIfDifferent(ref _domainsid, value, "domainsid");
			}
		}

		public string altcreduser
		{
			get
			{
				return _altcreduser;
			}
			set
			{
				setFieldIfDifferent(ref _altcreduser, value, "altcreduser");
			}
		}

		public string altcredpswd
		{
			get
			{
				return _altcredpswd;
			}
			set
			{
				setFieldIfDifferent(ref _altcredpswd, value, "altcredpswd");
			}
		}

		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		public string secdomainip
		{
			get
			{
				return _secdomainip;
			}
			set
			{
				setFieldIfDifferent(ref _secdomainip, value, "secdomainip");
			}
		}

		public long pswdencrypttype
		{
			get
			{
				return _pswdencrypttype;
			}
			set
			{
				setFieldIfDifferent(ref _pswdencrypttype, value, "pswdencrypttype");
			}
		}

		public string initvectordata
		{
			get
			{
				return _initvectordata;
			}
			set
			{
				setFieldIfDifferent(ref _initvectordata, value, "initvectordata");
			}
		}
		#endregion

		#region TableDefinition Accessors

		/// <summary>
		/// One schema is shared by all instances. It is created once by initTableDef during static
		/// initialization and is read both by Columns and by GetTableDefinition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Each typed column is found by its name in _tableDef. All gathers the ten columns in the
		/// same order as the definition array.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn SECDOMAINNUM
				= DatabaseColumn.Create<IntegerColumn>("secdomainnum", _tableDef);

			public static readonly CharColumn SECDOMAINNAME
				= DatabaseColumn.Create<CharColumn>("secdomainname", _tableDef);

			public static readonly CharColumn NETBIOSNAME
				= DatabaseColumn.Create<CharColumn>("netbiosname", _tableDef);

			public static readonly CharColumn DOMAINSID
				= DatabaseColumn.Create<CharColumn>("domainsid", _tableDef);

			public static readonly CharColumn ALTCREDUSER
				= DatabaseColumn.Create<CharColumn>("altcreduser", _tableDef);

			public static readonly CharColumn ALTCREDPSWD
				= DatabaseColumn.Create<CharColumn>("altcredpswd", _tableDef);

			public static readonly IntegerColumn FLAGS
				= DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			public static readonly CharColumn SECDOMAINIP
				= DatabaseColumn.Create<CharColumn>("secdomainip", _tableDef);

			public static readonly IntegerColumn PSWDENCRYPTTYPE
				= DatabaseColumn.Create<IntegerColumn>("pswdencrypttype", _tableDef);

			public static readonly CharColumn INITVECTORDATA
				= DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);

			public static readonly AllColumns All
				= DatabaseColumn.Create(new DatabaseColumn[] {
					SECDOMAINNUM, SECDOMAINNAME, NETBIOSNAME, DOMAINSID,
					ALTCREDUSER, ALTCREDPSWD, FLAGS, SECDOMAINIP,
					PSWDENCRYPTTYPE, INITVECTORDATA });
		}

		/// <summary>
		/// The same ten names as compile-time constants, for places that need a constant rather
		/// than a column object.
		/// </summary>
		public static class ColumnNames
		{
			public const string SECDOMAINNUM = "secdomainnum";

			public const string SECDOMAINNAME = "secdomainname";

			public const string NETBIOSNAME = "netbiosname";

			public const string DOMAINSID = "domainsid";

			public const string ALTCREDUSER = "altcreduser";

			public const string ALTCREDPSWD = "altcredpswd";

			public const string FLAGS = "flags";

			public const string SECDOMAINIP = "secdomainip";

			public const string PSWDENCRYPTTYPE = "pswdencrypttype";

			public const string INITVECTORDATA = "initvectordata";
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The name is cached after the first read; typeof(secdomain).Name gives
					// "secdomain", matching the table name passed to TableDefinition in
					// initTableDef.
					_tableName = typeof(secdomain).Name;
				}
				return _tableName;
			}
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate binds this instance's fields by ref, so the mapper reads and writes
			// them directly without going through the property setters; the order follows the
			// column array.
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _secdomainnum, Columns.SECDOMAINNUM);
				objectMapper.MapColumn(ref _secdomainname, Columns.SECDOMAINNAME);
				objectMapper.MapColumn(ref _netbiosname, Columns.NETBIOSNAME);
				objectMapper.MapColumn(ref _domainsid, Columns.DOMAINSID);
				objectMapper.MapColumn(ref _altcreduser, Columns.ALTCREDUSER);
				objectMapper.MapColumn(ref _altcredpswd, Columns.ALTCREDPSWD);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _secdomainip, Columns.SECDOMAINIP);
				objectMapper.MapColumn(ref _pswdencrypttype, Columns.PSWDENCRYPTTYPE);
				objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// With secdomainnum already at 7, nothing changes. With 0, the key comes from
			// KeyGenerator for LegacyKeys.SecDomainNum in dataSourceName and is assigned through
			// the property.
			if (secdomainnum == 0)
			{
				secdomainnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SecDomainNum);
			}
		}

		/// <summary>
		/// Returns false unconditionally, the same value that secanswer and secondarylic return.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			// Ten definitions, at positions 0 to 9, in the same order as the fields, Columns.All
			// and the map delegate; adding a column means changing all of these together.
			ColumnDefinition[] columns = new ColumnDefinition[10];

			columns[0] = new ColumnDefinition("secdomainnum", DataType.Integer);
			columns[0].Property = "_secdomainnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// Only this primary column has a nonzero MaxNumKey; every other column sets 0.
			columns[0].MaxNumKey = 740;
			// Most text columns allow 255 characters. secdomainip at columns[7] is the exception
			// and is declared with a width of 30.
			columns[1] = new ColumnDefinition("secdomainname", DataType.Char, (long)255);
			columns[1].Property = "_secdomainname";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("netbiosname", DataType.Char, (long)255);
			columns[2].Property = "_netbiosname";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("domainsid", DataType.Char, (long)255);
			columns[3].Property = "_domainsid";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("altcreduser", DataType.Char, (long)255);
			columns[4].Property = "_altcreduser";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("altcredpswd", DataType.Char, (long)255);
			columns[5].Property = "_altcredpswd";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("flags", DataType.Integer);
			columns[6].Property = "_flags";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition("secdomainip", DataType.Char, (long)30);
			columns[7].Property = "_secdomainip";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			// pswdencrypttype and initvectordata are ordinary columns of the same row; this class
			// stores them without relating them to altcredpswd in any way.
			columns[8] = new ColumnDefinition("pswdencrypttype", DataType.Integer);
			columns[8].Property = "_pswdencrypttype";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			columns[9] = new ColumnDefinition("initvectordata", DataType.Char, (long)255);
			columns[9].Property = "_initvectordata";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;

			// The table has a single index, secdomain1, which is unique on secdomainnum; no name,
			// SID or IP column is indexed by this definition.
			IndexDefinition[] indexes = new IndexDefinition[1];

			indexes[0]
				= new IndexDefinition("secdomain1", new ColumnDefinition[] { columns[0] }, DbSpace.System);
			indexes[0].IsUnique = true;

			// The columns and the one index go into a TableDefinition that is tied to
			// typeof(secdomain) and placed in DbSpace.System.
			TableDefinition toReturn
				= new TableDefinition("secdomain", columns, indexes, DbSpace.System, typeof(secdomain), "dranerel");


			return toReturn;
		}
		#endregion
	}
}
