/*
 * Maps rows of the ialog table onto an object with nine fields: seven long numbers, a message
 * string and a log date. Each property setter passes its ColumnNames constant to
 * setFieldIfDifferent instead of writing the field directly. The static _tableDef from
 * initTableDef holds the column, key and index layout. Columns, the map action in
 * InitializeColumns and initTableDef all list the columns in the same order and must agree on
 * their names. Before a row is saved, SetMaxnumKey assigns ialognum from the key generator only
 * when it is still zero, so keys set by a caller survive.
 */
using FenteLor;
using System;
using SC = FenteLor.Common;
using Meldanix.Data;
namespace FenteLor
{
	[Serializable]
	public sealed class ialog : DataObject
	{
		#region column names
		public static class Columns
		{
			/// <summary>
			/// Each column object is created against _tableDef with a name that must match both the
			/// ColumnDefinition name in initTableDef and the ColumnNames constant; All gathers the
			/// nine columns in table order.
			/// </summary>
			public static readonly IntegerColumn IALOGNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("ialognum", _tableDef);
			public static readonly IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			public static readonly CharColumn IALOGMESSAGE = Meldanix.Data.DatabaseColumn.Create<CharColumn>("ialogmessage", _tableDef);
			public static readonly IntegerColumn ACTIONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
			public static readonly IntegerColumn IANETWORKTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("ianetworktype", _tableDef);
			public static readonly IntegerColumn SUBACTIONNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
			public static readonly IntegerColumn EXTRAINFO1 = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
			public static readonly DateTimeColumn LOGDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(IALOGNUM, USERNUM, REGISTERNUM, IALOGMESSAGE, ACTIONNUM, IANETWORKTYPE, SUBACTIONNUM, EXTRAINFO1, LOGDATE);
		}
		#endregion

		#region column name strings
		/// <summary>
		/// Because these strings are const, they are compiled into any code that uses them, so a
		/// change here also requires that code to be rebuilt.
		/// </summary>
		public static class ColumnNames
		{
			public const string IALOGNUM = "ialognum";
			public const string USERNUM = "usernum";
			public const string REGISTERNUM = "registernum";
			public const string IALOGMESSAGE = "ialogmessage";
			public const string ACTIONNUM = "actionnum";
			public const string IANETWORKTYPE = "ianetworktype";
			public const string SUBACTIONNUM = "subactionnum";
			public const string EXTRAINFO1 = "extrainfo1";
			public const string LOGDATE = "logdate";
		}
		#endregion

		#region fields
		#region ialognum
		private long _ialognum;
		public long ialognum
		{
			get { return this._ialognum; }
			set { setFieldIfDifferent(ref _ialognum, value, ColumnNames.IALOGNUM); }
		}
		#endregion

		#region usernum
		private long _usernum;
		public long usernum
		{
			get { return this._usernum; }
			set { setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); }
		}
		#endregion

		#region registernum
		private long _registernum;
		public long registernum
		{
			get { return this._registernum; }
			set { setFieldIfDifferent(ref _registernum, value, ColumnNames.REGISTERNUM); }
		}
		#endregion

		#region ialogmessage
		/// <summary>
		/// Starts at the default string constant, not null, so an unset message still has a value
		/// when it is mapped.
		/// </summary>
		private string _ialogmessage = SC.Default.ONBASE_DEFAULT_STRING;
		public string ialogmessage
		{
			get { return this._ialogmessage; }
			set { setFieldIfDifferent(ref _ialogmessage, value, ColumnNames.IALOGMESSAGE); }
		}
		#endregion

		#region actionnum
		private long _actionnum;
		public long actionnum
		{
			get { return this._actionnum; }
			set { setFieldIfDifferent(ref _actionnum, value, ColumnNames.ACTIONNUM); }
		}
		#endregion

		#region ianetworktype
		private long _ianetworktype;
		public long ianetworktype
		{
			get { return this._ianetworktype; }
			set { setFieldIfDifferent(ref _ianetworktype, value, ColumnNames.IANETWORKTYPE); }
		}
		#endregion

		#region subactionnum
		private long _subactionnum;
		public long subactionnum
		{
			get { return this._subactionnum; }
			set { setFieldIfDifferent(ref _subactionnum, value, ColumnNames.SUBACTIONNUM); }
		}
		#endregion

		#region extrainfo1
		private long _extrainfo1;
		public long extrainfo1
		{
			get { return this._extrainfo1; }
			set { setFieldIfDifferent(ref _extrainfo1, value, ColumnNames.EXTRAINFO1); }
		}
		#endregion

		#region logdate
		/// <summary>
		/// Starts at the default date constant, so logdate holds that value rather than
		/// DateTime.MinValue until it is set.
		/// </summary>
		private DateTime _logdate = SC.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime logdate
		{
			get { return this._logdate; }
			set { setFieldIfDifferent(ref _logdate, value, ColumnNames.LOGDATE); }
		}
		#endregion
		#endregion

		#region properties

		private static string _tableName;
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Caches "ialog", the class name, which happens to equal the table name passed
					// to the TableDefinition below.
					_tableName = typeof(ialog).Name;
				}
				return _tableName;
			}
		}
		#endregion


		#region methods
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The nine fields are passed by ref so the mapper works on this object's own storage;
			// each field is paired with the Columns member of the same name.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _ialognum, Columns.IALOGNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
				objectMapper.MapColumn(ref _ialogmessage, Columns.IALOGMESSAGE);
				objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
				objectMapper.MapColumn(ref _ianetworktype, Columns.IANETWORKTYPE);
				objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
				objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
				objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
			});
		}
		#endregion

		#region construct table definition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		#endregion
		#region constructor
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A non-zero ialognum is kept as it is. For example, a new entry with 0 receives a
			// generated key, while an entry already given 7 stays 7.
			if (this.ialognum == 0)
			{
				// using keyGenerator.GenerateLegacyKey() instead of
				// standardizeMaxNumKey().
				this.ialognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ImageAnywhereLogNum);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Nine columns in the same order as Columns.All. cols[3] is the 255-character message
			// and cols[8] is the log date. The index array below picks columns by these positions,
			// so inserting a column here would shift them.
			Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[]{
			new Meldanix.Data.ColumnDefinition("ialognum", DataType.Integer),
			new Meldanix.Data.ColumnDefinition("usernum", DataType.Integer),
			new Meldanix.Data.ColumnDefinition("registernum", DataType.Integer),
			new Meldanix.Data.ColumnDefinition("ialogmessage", DataType.Char, 255L),
			new Meldanix.Data.ColumnDefinition("actionnum", DataType.Integer),
			new Meldanix.Data.ColumnDefinition("ianetworktype", DataType.Integer),
			new Meldanix.Data.ColumnDefinition("subactionnum", DataType.Integer),
			new Meldanix.Data.ColumnDefinition("extrainfo1", DataType.Integer),
			new Meldanix.Data.ColumnDefinition("logdate", DataType.DateTime)
			};
			// Only ialognum is the primary key and only it carries a non-zero MaxNumKey; every
			// Property string names a backing field exactly.
			cols[0].Property = "_ialognum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 959;
			cols[1].Property = "_usernum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2].Property = "_registernum";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3].Property = "_ialogmessage";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4].Property = "_actionnum";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			cols[5].Property = "_ianetworktype";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			cols[6].Property = "_subactionnum";
			cols[6].IsPrimary = false;
			cols[6].IsIdentity = false;
			cols[6].MaxNumKey = 0;
			cols[7].Property = "_extrainfo1";
			cols[7].IsPrimary = false;
			cols[7].IsIdentity = false;
			cols[7].MaxNumKey = 0;
			cols[8].Property = "_logdate";
			cols[8].IsPrimary = false;
			cols[8].IsIdentity = false;
			cols[8].MaxNumKey = 0;
			// ialog2 is a composite index on actionnum then subactionnum, and ialog3 covers
			// ianetworktype alone; all three indexes live in DbSpace.App.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]{
			new Meldanix.Data.IndexDefinition("ialog1", new Meldanix.Data.ColumnDefinition[]{
			cols[0]}, DbSpace.App),
			new Meldanix.Data.IndexDefinition("ialog2", new Meldanix.Data.ColumnDefinition[]{
			cols[4],
			cols[6]}, DbSpace.App),
			new Meldanix.Data.IndexDefinition("ialog3", new Meldanix.Data.ColumnDefinition[]{
			cols[5]}, DbSpace.App)
			};
			// Only ialog1, on the primary key, is marked unique, so many log rows may share an
			// action, subaction or network type.
			indexes[0].IsUnique = true;
			// The table is placed in DbSpace.App, whereas the account table in ialocalaccount goes
			// to DbSpace.Data.
			return new Meldanix.Data.TableDefinition("ialog", cols, indexes, DbSpace.App, typeof(ialog), "dranerel");
		}
		#endregion
	} // public sealed class ialog 
} // namespace Schema
