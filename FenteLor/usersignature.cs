/*
 * Maps one row of the usersignature table onto a DataObject, holding a user number, signature
 * password, bitmap numbers, history, expiry and usage settings, a default certificate and a signer
 * type. At first use, initTableDef builds the table schema into the shared static _tableDef, which
 * GetTableDefinition returns and every column in the nested Columns class is bound to. Properties
 * read private backing fields and write them through setFieldIfDifferent, passing each column's
 * name. InitializeColumns registers a map action that pairs each backing field, by reference, with
 * its Columns entry so the mapper can move values between the row and the object.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
	[System.Serializable]
	public sealed class usersignature : DataObject
	{
		/// <summary>
		/// Every instance returns the same static definition, so all objects of this type share one
		/// schema.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// The static initializer runs initTableDef before any static member of this class is first
		/// read, so _tableDef is filled before Columns uses it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Starts null and is filled on first read of TableName.
		/// </summary>
		private static string _tableName;

		/// <summary>
		/// Each column is created against _tableDef. Reading _tableDef from this nested class
		/// starts the outer class's static initialization, so the definition exists before these
		/// fields are set.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly CharColumn USERSIGPASSWORD = DatabaseColumn.Create<CharColumn>("usersigpassword", _tableDef);
			public static readonly DateTimeColumn SIGPASSCHANGED = DatabaseColumn.Create<DateTimeColumn>("sigpasschanged", _tableDef);
			public static readonly IntegerColumn SIGBITMAPNUM = DatabaseColumn.Create<IntegerColumn>("sigbitmapnum", _tableDef);
			public static readonly IntegerColumn INITIALBITMAPNUM = DatabaseColumn.Create<IntegerColumn>("initialbitmapnum", _tableDef);
			public static readonly IntegerColumn SIGHISTORYFLAGS = DatabaseColumn.Create<IntegerColumn>("sighistoryflags", _tableDef);
			public static readonly IntegerColumn SIGHISTORYLEN = DatabaseColumn.Create<IntegerColumn>("sighistorylen", _tableDef);
			public static readonly IntegerColumn EXPIREFLAG = DatabaseColumn.Create<IntegerColumn>("expireflag", _tableDef);
			public static readonly IntegerColumn EXPIRENUMBER = DatabaseColumn.Create<IntegerColumn>("expirenumber", _tableDef);
			public static readonly IntegerColumn EXPIREUSES = DatabaseColumn.Create<IntegerColumn>("expireuses", _tableDef);
			public static readonly IntegerColumn USAGEFLAGS = DatabaseColumn.Create<IntegerColumn>("usageflags", _tableDef);
			public static readonly IntegerColumn USAGEDAYFLAGS = DatabaseColumn.Create<IntegerColumn>("usagedayflags", _tableDef);
			public static readonly DateTimeColumn USAGETIMEIN = DatabaseColumn.Create<DateTimeColumn>("usagetimein", _tableDef);
			public static readonly DateTimeColumn USAGETIMEOUT = DatabaseColumn.Create<DateTimeColumn>("usagetimeout", _tableDef);
			public static readonly IntegerColumn SIGUSAGECOUNT = DatabaseColumn.Create<IntegerColumn>("sigusagecount", _tableDef);
			public static readonly CharColumn DEFAULTCERT = DatabaseColumn.Create<CharColumn>("defaultcert", _tableDef);
			public static readonly IntegerColumn SIGNERTYPE = DatabaseColumn.Create<IntegerColumn>("signertype", _tableDef);
			/// <summary>
			/// Lists all 17 columns in the same order as initTableDef and the map action. A column
			/// added elsewhere has to be added here as well, or All will not include it.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{ USERNUM, USERSIGPASSWORD, SIGPASSCHANGED, SIGBITMAPNUM, INITIALBITMAPNUM, SIGHISTORYFLAGS, SIGHISTORYLEN, EXPIREFLAG, EXPIRENUMBER, EXPIREUSES, USAGEFLAGS, USAGEDAYFLAGS, USAGETIMEIN, USAGETIMEOUT, SIGUSAGECOUNT, DEFAULTCERT, SIGNERTYPE });
		}

		/// <summary>
		/// Plain string constants that match the names passed to DatabaseColumn.Create, to the
		/// setters and to initTableDef. Being const, they are copied into calling code when it is
		/// compiled.
		/// </summary>
		public static class ColumnNames
		{
			public const string USERNUM = "usernum";
			public const string USERSIGPASSWORD = "usersigpassword";
			public const string SIGPASSCHANGED = "sigpasschanged";
			public const string SIGBITMAPNUM = "sigbitmapnum";
			public const string INITIALBITMAPNUM = "initialbitmapnum";
			public const string SIGHISTORYFLAGS = "sighistoryflags";
			public const string SIGHISTORYLEN = "sighistorylen";
			public const string EXPIREFLAG = "expireflag";
			public const string EXPIRENUMBER = "expirenumber";
			public const string EXPIREUSES = "expireuses";
			public const string USAGEFLAGS = "usageflags";
			public const string USAGEDAYFLAGS = "usagedayflags";
			public const string USAGETIMEIN = "usagetimein";
			public const string USAGETIMEOUT = "usagetimeout";
			public const string SIGUSAGECOUNT = "sigusagecount";
			public const string DEFAULTCERT = "defaultcert";
			public const string SIGNERTYPE = "signertype";
		}

		/// <summary>
		/// Primary key column of the table, and the only column in index usersignature1.
		/// </summary>
		public long usernum
		{
			get
			{
				return _usernum;
			}

			set
			{
				// Each setter passes its backing field by reference and the column name as a
				// literal string. That string has to match ColumnNames and initTableDef exactly,
				// because nothing ties it to them in code.
				setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}

		public long sigbitmapnum
		{
			get
			{
				return _sigbitmapnum;
			}

			set
			{
				setFieldIfDifferent(ref _sigbitmapnum, value, "sigbitmapnum");
			}
		}

		public long initialbitmapnum
		{
			get
			{
				return _initialbitmapnum;
			}

			set
			{
				setFieldIfDifferent(ref _initialbitmapnum, value, "initialbitmapnum");
			}
		}

		public long sighistoryflags
		{
			get
			{
				return _sighistoryflags;
			}

			set
			{
				setFieldIfDifferent(ref _sighistoryflags, value, "sighistoryflags");
			}
		}

		public long sighistorylen
		{
			get
			{
				return _sighistorylen;
			}

			set
			{
				setFieldIfDifferent(ref _sighistorylen, value, "sighistorylen");
			}
		}

		public long expireflag
		{
			get
			{
				return _expireflag;
			}

			set
			{
				setFieldIfDifferent(ref _expireflag, value, "expireflag");
			}
		}

		public long expirenumber
		{
			get
			{
				return _expirenumber;
			}

			set
			{
				setFieldIfDifferent(ref _expirenumber, value, "expirenumber");
			}
		}

		public long expireuses
		{
			get
			{
				return _expireuses;
			}

			set
			{
				setFieldIfDifferent(ref _expireuses, value, "expireuses");
			}
		}

		public long usageflags
		{
			get
			{
				return _usageflags;
			}

			set
			{
				setFieldIfDifferent(ref _usageflags, value, "usageflags");
			}
		}

		public long usagedayflags
		{
			get
			{
				return _usagedayflags;
			}

			set
			{
				setFieldIfDifferent(ref _usagedayflags, value, "usagedayflags");
			}
		}

		public long sigusagecount
		{
			get
			{
				return _sigusagecount;
			}

			set
			{
				setFieldIfDifferent(ref _sigusagecount, value, "sigusagecount");
			}
		}

		/// <summary>
		/// The only column in index usersignature2.
		/// </summary>
		public long signertype
		{
			get
			{
				return _signertype;
			}

			set
			{
				setFieldIfDifferent(ref _signertype, value, "signertype");
			}
		}
		/// <summary>
		/// Stored in a CHAR(100) column, as initTableDef declares.
		/// </summary>
		public string usersigpassword
		{
			get
			{
				return _usersigpassword;
			}

			set
			{
				setFieldIfDifferent(ref _usersigpassword, value, "usersigpassword");
			}
		}
		public DateTime sigpasschanged
		{
			get
			{
				return _sigpasschanged;
			}

			set
			{
				setFieldIfDifferent(ref _sigpasschanged, value, "sigpasschanged");
			}
		}
		public DateTime usagetimein
		{
			get
			{
				return _usagetimein;
			}

			set
			{
				setFieldIfDifferent(ref _usagetimein, value, "usagetimein");
			}
		}
		public DateTime usagetimeout
		{
			get
			{
				return _usagetimeout;
			}

			set
			{
				setFieldIfDifferent(ref _usagetimeout, value, "usagetimeout");
			}
		}
		/// <summary>
		/// Stored in a CHAR(64) column, as initTableDef declares.
		/// </summary>
		public string defaultcert
		{
			get
			{
				return _defaultcert;
			}

			set
			{
				setFieldIfDifferent(ref _defaultcert, value, "defaultcert");
			}
		}

		/// <summary>
		/// Returns the class name, "usersignature", which matches the table name given in
		/// initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The null check is not locked, so two threads can both assign the field, but both
				// write the same value.
				if (_tableName == null)
				{
					_tableName = typeof(usersignature).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Leaves every field at its initializer value: the long fields at 0, and the string and
		/// DateTime fields at the shared Common.Default values.
		/// </summary>
		public usersignature()
		{
		}

		private long _usernum;
		/// <summary>
		/// The string and DateTime fields start from Common.Default values instead of the language
		/// defaults. The long fields have no initializer and start at 0.
		/// </summary>
		private string _usersigpassword = Common.Default.ONBASE_DEFAULT_STRING;
		private DateTime _sigpasschanged = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _sigbitmapnum;
		private long _initialbitmapnum;
		private long _sighistoryflags;
		private long _sighistorylen;
		private long _expireflag;
		private long _expirenumber;
		private long _expireuses;
		private long _usageflags;
		private long _usagedayflags;
		private DateTime _usagetimein = Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _usagetimeout = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _sigusagecount;
		private string _defaultcert = Common.Default.ONBASE_DEFAULT_STRING;
		private long _signertype;

		/// <summary>
		/// The delegate captures this instance. Each MapColumn call binds a field by reference, so
		/// the mapper can read it or write it directly, without calling the property setters.
		/// Touching Columns here starts that class's static initialization if it has not already
		/// run.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				// There are 17 MapColumn calls, one for each column in initTableDef. A field left
				// out here is never loaded from or saved to its column.
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _usersigpassword, Columns.USERSIGPASSWORD);
				objectMapper.MapColumn(ref _sigpasschanged, Columns.SIGPASSCHANGED);
				objectMapper.MapColumn(ref _sigbitmapnum, Columns.SIGBITMAPNUM);
				objectMapper.MapColumn(ref _initialbitmapnum, Columns.INITIALBITMAPNUM);
				objectMapper.MapColumn(ref _sighistoryflags, Columns.SIGHISTORYFLAGS);
				objectMapper.MapColumn(ref _sighistorylen, Columns.SIGHISTORYLEN);
				objectMapper.MapColumn(ref _expireflag, Columns.EXPIREFLAG);
				objectMapper.MapColumn(ref _expirenumber, Columns.EXPIRENUMBER);
				objectMapper.MapColumn(ref _expireuses, Columns.EXPIREUSES);
				objectMapper.MapColumn(ref _usageflags, Columns.USAGEFLAGS);
				objectMapper.MapColumn(ref _usagedayflags, Columns.USAGEDAYFLAGS);
				objectMapper.MapColumn(ref _usagetimein, Columns.USAGETIMEIN);
				objectMapper.MapColumn(ref _usagetimeout, Columns.USAGETIMEOUT);
				objectMapper.MapColumn(ref _sigusagecount, Columns.SIGUSAGECOUNT);
				objectMapper.MapColumn(ref _defaultcert, Columns.DEFAULTCERT);
				objectMapper.MapColumn(ref _signertype, Columns.SIGNERTYPE);
			});
		}
		/// <summary>
		/// The body is empty, so calling this does nothing for this type. Every column in
		/// initTableDef also has MaxNumKey set to 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Always returns false, so this type does not opt into the non-standard key generation
		/// path.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Builds the schema once, from the static initializer. Each ColumnDefinition pairs a
		/// database column name and type with Property, the name of the matching backing field, and
		/// sets its flags. The array size has to equal the number of columns filled in. Adding an
		/// eighteenth column without raising the size from 17 would throw IndexOutOfRangeException.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[17];
			columns[0] = new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.NUMBER);
			columns[0].Property = "_usernum";
			// usernum is the only column marked primary. It is not an identity column, so its
			// value comes from the field rather than from the database.
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new Meldanix.Data.ColumnDefinition("usersigpassword", Meldanix.Data.DataType.CHAR, 100);
			columns[1].Property = "_usersigpassword";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			// DATETIME columns such as this one back the DateTime fields that start at
			// Common.Default.ONBASE_DEFAULT_DATETIME.
			columns[2] = new Meldanix.Data.ColumnDefinition("sigpasschanged", Meldanix.Data.DataType.DATETIME);
			columns[2].Property = "_sigpasschanged";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new Meldanix.Data.ColumnDefinition("sigbitmapnum", Meldanix.Data.DataType.NUMBER);
			columns[3].Property = "_sigbitmapnum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new Meldanix.Data.ColumnDefinition("initialbitmapnum", Meldanix.Data.DataType.NUMBER);
			columns[4].Property = "_initialbitmapnum";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new Meldanix.Data.ColumnDefinition("sighistoryflags", Meldanix.Data.DataType.NUMBER);
			columns[5].Property = "_sighistoryflags";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new Meldanix.Data.ColumnDefinition("sighistorylen", Meldanix.Data.DataType.NUMBER);
			columns[6].Property = "_sighistorylen";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new Meldanix.Data.ColumnDefinition("expireflag", Meldanix.Data.DataType.NUMBER);
			columns[7].Property = "_expireflag";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new Meldanix.Data.ColumnDefinition("expirenumber", Meldanix.Data.DataType.NUMBER);
			columns[8].Property = "_expirenumber";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			columns[9] = new Meldanix.Data.ColumnDefinition("expireuses", Meldanix.Data.DataType.NUMBER);
			columns[9].Property = "_expireuses";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
			columns[10] = new Meldanix.Data.ColumnDefinition("usageflags", Meldanix.Data.DataType.NUMBER);
			columns[10].Property = "_usageflags";
			columns[10].IsPrimary = false;
			columns[10].IsIdentity = false;
			columns[10].MaxNumKey = 0;
			columns[11] = new Meldanix.Data.ColumnDefinition("usagedayflags", Meldanix.Data.DataType.NUMBER);
			columns[11].Property = "_usagedayflags";
			columns[11].IsPrimary = false;
			columns[11].IsIdentity = false;
			columns[11].MaxNumKey = 0;
			columns[12] = new Meldanix.Data.ColumnDefinition("usagetimein", Meldanix.Data.DataType.DATETIME);
			columns[12].Property = "_usagetimein";
			columns[12].IsPrimary = false;
			columns[12].IsIdentity = false;
			columns[12].MaxNumKey = 0;
			columns[13] = new Meldanix.Data.ColumnDefinition("usagetimeout", Meldanix.Data.DataType.DATETIME);
			columns[13].Property = "_usagetimeout";
			columns[13].IsPrimary = false;
			columns[13].IsIdentity = false;
			columns[13].MaxNumKey = 0;
			columns[14] = new Meldanix.Data.ColumnDefinition("sigusagecount", Meldanix.Data.DataType.NUMBER);
			columns[14].Property = "_sigusagecount";
			columns[14].IsPrimary = false;
			columns[14].IsIdentity = false;
			columns[14].MaxNumKey = 0;
			columns[15] = new Meldanix.Data.ColumnDefinition("defaultcert", Meldanix.Data.DataType.CHAR, 64);
			columns[15].Property = "_defaultcert";
			columns[15].IsPrimary = false;
			columns[15].IsIdentity = false;
			columns[15].MaxNumKey = 0;
			columns[16] = new Meldanix.Data.ColumnDefinition("signertype", Meldanix.Data.DataType.NUMBER);
			columns[16].Property = "_signertype";
			columns[16].IsPrimary = false;
			columns[16].IsIdentity = false;
			columns[16].MaxNumKey = 0;
			// Indexes refer to ColumnDefinition objects by array position. columns[0] is usernum
			// and columns[16] is signertype, so reordering the array changes which columns these
			// indexes cover.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[2];
			indexes[0] = new Meldanix.Data.IndexDefinition(/* Index: usersignature1 */"usersignature1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.DRANEREL);
			indexes[1] = new Meldanix.Data.IndexDefinition(/* Index: usersignature2 */"usersignature2", new Meldanix.Data.ColumnDefinition[] { columns[16] }, Meldanix.Data.DbSpace.DRANEREL);
			// Ties the columns and indexes to table "usersignature" in the DRANEREL space, the
			// same space both indexes use, and names this class as the type that holds its rows.
			return new Meldanix.Data.TableDefinition("usersignature", columns, indexes, Meldanix.Data.DbSpace.DRANEREL, typeof(FenteLor.usersignature), "dranerel");
		}
	}
}
