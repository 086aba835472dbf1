/*
 * Maps one proxy settings row onto typed properties. Each setter passes its field and column name
 * to setFieldIfDifferent, while InitializeColumns binds the same fields by ref so loaded values
 * skip the setters. initTableDef builds one static definition per type, which GetTableDefinition
 * returns and the Columns handles are created against. SetMaxnumKey draws the primary key from the
 * legacy counter only while gisproxyconfignum is still zero.
 */
using Meldanix.Data;
using Meldanix.Security;
using System;
using System.Collections.Generic;

namespace FenteLor{
	/// <summary>
	/// Row holding proxy settings for a user group, keyed by gisproxyconfignum.
	/// </summary>
	[Serializable]
	public sealed class gisproxyconfig : DataObject
	{
		/// <summary>
		/// Returns the shared static definition, the same object the Columns handles were built
		/// from, so queries and mapping agree on one table layout.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long gisproxyconfignum {
			get { 
				return _gisproxyconfignum;
			}
			set { 
				// The column name is a literal here rather than ColumnNames.GISPROXYCONFIGNUM, so
				// renaming a column means editing every copy of the string by hand.
				setFieldIfDifferent<long>(ref _gisproxyconfignum, value, "gisproxyconfignum");
			}
		}
		public long gisproxypermisnum {
			get { 
				return _gisproxypermisnum;
			}
			set { 
				setFieldIfDifferent<long>(ref _gisproxypermisnum, value, "gisproxypermisnum");
			}
		}
		public string proxyurl {
			get { 
				return _proxyurl;
			}
			set { 
				setFieldIfDifferent<string>(ref _proxyurl, value, "proxyurl");
			}
		}
		public string serviceauthtoken {
			get { 
				return _serviceauthtoken;
			}
			set { 
				setFieldIfDifferent<string>(ref _serviceauthtoken, value, "serviceauthtoken");
			}
		}
		public long usergroupnum {
			get { 
				return _usergroupnum;
			}
			set { 
				setFieldIfDifferent<long>(ref _usergroupnum, value, "usergroupnum");
			}
		}
		public long flags {
			get { 
				return _flags;
			}
			set { 
				setFieldIfDifferent<long>(ref _flags, value, "flags");
			}
		}
	public static string TableName
	{
		get 
		{
			// Cached on first read; the result is the type name, "gisproxyconfig", which matches
			// the name given to TableDefinition below.
			if (_tableName == null)
			{
				_tableName = typeof(gisproxyconfig).Name;
			}
			return _tableName;
		}
	}
		/// <summary>
		/// Long fields start at zero, which SetMaxnumKey reads as an unassigned key.
		/// </summary>
		private long _gisproxyconfignum;
		private long _gisproxypermisnum;
		/// <summary>
		/// Strings default to the shared default string, so they are not null before load.
		/// </summary>
		private string _proxyurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _serviceauthtoken = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _usergroupnum;
		private long _flags;
		private static string _tableName;
		/// <summary>
		/// Each handle reads _tableDef, so touching Columns first still triggers the outer type's
		/// static initialisation before the handles are built.
		/// </summary>
		public static class Columns
		{
		public static readonly IntegerColumn GISPROXYCONFIGNUM = DatabaseColumn.Create<IntegerColumn>("gisproxyconfignum", _tableDef);
		public static readonly IntegerColumn GISPROXYPERMISNUM = DatabaseColumn.Create<IntegerColumn>("gisproxypermisnum", _tableDef);
		/// <summary>
		/// String columns use CharColumn to match their Char definitions, which are 80 characters
		/// wide for both proxyurl and serviceauthtoken.
		/// </summary>
		public static readonly CharColumn PROXYURL = DatabaseColumn.Create<CharColumn>("proxyurl", _tableDef);
		public static readonly CharColumn SERVICEAUTHTOKEN = DatabaseColumn.Create<CharColumn>("serviceauthtoken", _tableDef);
		public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		/// <summary>
		/// Must list every column, in the definition's order.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { GISPROXYCONFIGNUM, GISPROXYPERMISNUM, PROXYURL, SERVICEAUTHTOKEN, USERGROUPNUM, FLAGS });
		}

		public static class ColumnNames
		{
			public const string GISPROXYCONFIGNUM = "gisproxyconfignum";
			public const string GISPROXYPERMISNUM = "gisproxypermisnum";
			public const string PROXYURL = "proxyurl";
			public const string SERVICEAUTHTOKEN = "serviceauthtoken";
			public const string USERGROUPNUM = "usergroupnum";
			public const string FLAGS = "flags";

		}
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		// Fields are mapped by ref, so loaded values bypass the setters. Every column in the
		// definition needs a matching line here.
		builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
		{
			// One line per column in definition order; a field left out here would stay at its
			// default after load.
			objectMapper.MapColumn(ref _gisproxyconfignum, Columns.GISPROXYCONFIGNUM);
			objectMapper.MapColumn(ref _gisproxypermisnum, Columns.GISPROXYPERMISNUM);
			objectMapper.MapColumn(ref _proxyurl, Columns.PROXYURL);
			objectMapper.MapColumn(ref _serviceauthtoken, Columns.SERVICEAUTHTOKEN);
			objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
		});
	}

		#region KeyGenerator
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means the key is unassigned. A key that is already set is never replaced.
			if (gisproxyconfignum == 0)
			{
				// Assigning through the property records the change under the key's column name,
				// so the new key is saved like any other edit.
				gisproxyconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GISProxyConfigNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		#endregion
		#region TableDefinition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		internal static TableDefinition initTableDef()
		{
			// Only the primary column carries MaxNumKey and IsPrimary; the other columns keep the
			// ColumnDefinition defaults.
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("gisproxyconfignum", DataType.Integer){ Property = "_gisproxyconfignum", IsPrimary = true, MaxNumKey = 1144},new ColumnDefinition("gisproxypermisnum", DataType.Integer){ Property = "_gisproxypermisnum"},new ColumnDefinition("proxyurl", DataType.Char, 80L){ Property = "_proxyurl"},new ColumnDefinition("serviceauthtoken", DataType.Char, 80L){ Property = "_serviceauthtoken"},new ColumnDefinition("usergroupnum", DataType.Integer){ Property = "_usergroupnum"},new ColumnDefinition("flags", DataType.Integer){ Property = "_flags"}
			};
			// Index 1 keeps gisproxyconfignum unique. Index 2 on gisproxypermisnum is not unique,
			// so several rows may share one permission number. Both indexes go in EcmIndex while
			// the table itself goes in EcmTable.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("gisproxyconfig1", new ColumnDefinition[] { columns[0]}, DbSpace.EcmIndex) { IsUnique = true},new IndexDefinition("gisproxyconfig2", new ColumnDefinition[] { columns[1]}, DbSpace.EcmIndex) 
			};
			// The table name must equal the class name, because TableName returns
			// typeof(...).Name.
			return new TableDefinition("gisproxyconfig", columns, indexes, DbSpace.EcmTable, typeof(gisproxyconfig), "dranerel");
		}
		#endregion
	}
}
