/*
 * Maps the fourteen-column gilog table: a numbered record holding report, user and register
 * numbers, a date, action and subaction numbers, a message, severity, trace level, three extra
 * integers and flags. initTableDef builds the static TableDefinition once. The nested Columns
 * class creates typed column objects against it by name, and InitializeColumns binds each private
 * field by ref to its column. Every property setter passes its change through setFieldIfDifferent
 * with the column name. SetMaxnumKey fills the primary key gilognum from KeyGenerator while it is
 * still zero.
 */
namespace FenteLor {
	using System;
	using Meldanix.Data;


	[Serializable]
	public sealed class gilog : DataObject {
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		
		private long _gilognum;
		private long _gireportnum;
		private long _usernum;
		private long _registernum;
		/// <summary>
		/// Starts at the shared default date rather than DateTime's zero value, so a record whose
		/// date is never set still holds that default.
		/// </summary>
		private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _actionnum;
		private long _subactionnum;
		/// <summary>
		/// Starts at the shared default string rather than null. The column is Char with a length
		/// of 200.
		/// </summary>
		private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;
		private long _severityflag;
		private long _tracelvl;
		private long _extrainfo1;
		private long _extrainfo2;
		private long _extrainfo3;
		private long _flags;
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }


		public long gilognum {
			get => _gilognum;
			// The name string matches the column name in initTableDef and ColumnNames and must
			// change with them.
			set => setFieldIfDifferent(ref _gilognum, value, "gilognum");
		}

		public long gireportnum {
			get => _gireportnum;
			set => setFieldIfDifferent(ref _gireportnum, value, "gireportnum");
		}

		public long usernum {
			get => _usernum;
			set => setFieldIfDifferent(ref _usernum, value, "usernum");
		}

		public long registernum {
			get => _registernum;
			set => setFieldIfDifferent(ref _registernum, value, "registernum");
		}

		public DateTime logdate {
			get => _logdate;
			set => setFieldIfDifferent(ref _logdate, value, "logdate");
		}

		public long actionnum {
			get => _actionnum;
			set => setFieldIfDifferent(ref _actionnum, value, "actionnum");
		}

		public long subactionnum {
			get => _subactionnum;
			set => setFieldIfDifferent(ref _subactionnum, value, "subactionnum");
		}

		public string messagetext {
			get => _messagetext;
			set => setFieldIfDifferent(ref _messagetext, value, "messagetext");
		}

		public long severityflag {
			get => _severityflag;
			set => setFieldIfDifferent(ref _severityflag, value, "severityflag");
		}

		public long tracelvl {
			get => _tracelvl;
			set => setFieldIfDifferent(ref _tracelvl, value, "tracelvl");
		}

		public long extrainfo1 {
			get => _extrainfo1;
			set => setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1");
		}

		public long extrainfo2 {
			get => _extrainfo2;
			set => setFieldIfDifferent(ref _extrainfo2, value, "extrainfo2");
		}

		public long extrainfo3 {
			get => _extrainfo3;
			set => setFieldIfDifferent(ref _extrainfo3, value, "extrainfo3");
		}

		public long flags {
			get => _flags;
			set => setFieldIfDifferent(ref _flags, value, "flags");
		}

		public static string TableName {
			get {
				if (_tableName == null) {
					// Gives "gilog", the same name passed to TableDefinition, because the class
					// and the table share a name. It is computed once and cached.
					_tableName = typeof(gilog).Name;
				}
				return _tableName;
			}
		}


		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction(objectMapper => {
				// Fields are passed by ref so the mapper can read and write each backing field
				// without the property setter.
				objectMapper.MapColumn(ref _gilognum, Columns.GILOGNUM);
				objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
				// The date field binds to a DateTimeColumn and the message field to a CharColumn,
				// matching the DateTime and Char types in initTableDef.
				objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
				objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
				objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
				objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
				objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
				objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
				objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
				objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
				objectMapper.MapColumn(ref _extrainfo3, Columns.EXTRAINFO3);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}


		public override void SetMaxnumKey(string dataSourceName) {
			// Zero marks a key not yet assigned, and any nonzero gilognum is kept. For example, a
			// new gilog with gilognum 0 takes the value from GenerateLegacyKey, while one with
			// gilognum 42 stays 42.
			if (this.gilognum == 0) {
				// The generated key is assigned through the property, so it passes through
				// setFieldIfDifferent like a caller's assignment.
				this.gilognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GILogNum);
			}
		}
		/// <summary>
		/// Returns false, as gilocationxfindtype and ginarrativetemplate also do.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;


		internal static TableDefinition initTableDef() {
			// Fourteen slots, one per column, in the same order as Columns.All. Property holds the
			// private field name, not the public property name.
			ColumnDefinition[] t = new Meldanix.Data.ColumnDefinition[14];
			t[0] = new ColumnDefinition("gilognum", Meldanix.Data.DataType.Integer);
			t[0].Property = "_gilognum";
			// gilognum is the only primary column and the only one with a nonzero MaxNumKey.
			t[0].IsPrimary = true;
			t[0].IsIdentity = false;
			t[0].MaxNumKey = 758;
			t[1] = new ColumnDefinition("gireportnum", Meldanix.Data.DataType.Integer);
			t[1].Property = "_gireportnum";
			t[1].IsPrimary = false;
			t[1].IsIdentity = false;
			t[1].MaxNumKey = 0;
			t[2] = new ColumnDefinition("usernum", Meldanix.Data.DataType.Integer);
			t[2].Property = "_usernum";
			t[2].IsPrimary = false;
			t[2].IsIdentity = false;
			t[2].MaxNumKey = 0;
			t[3] = new ColumnDefinition("registernum", Meldanix.Data.DataType.Integer);
			t[3].Property = "_registernum";
			t[3].IsPrimary = false;
			t[3].IsIdentity = false;
			t[3].MaxNumKey = 0;
			t[4] = new ColumnDefinition("logdate", Meldanix.Data.DataType.DateTime);
			t[4].Property = "_logdate";
			t[4].IsPrimary = false;
			t[4].IsIdentity = false;
			t[4].MaxNumKey = 0;
			t[5] = new ColumnDefinition("actionnum", Meldanix.Data.DataType.Integer);
			t[5].Property = "_actionnum";
			t[5].IsPrimary = false;
			t[5].IsIdentity = false;
			t[5].MaxNumKey = 0;
			t[6] = new ColumnDefinition("subactionnum", Meldanix.Data.DataType.Integer);
			t[6].Property = "_subactionnum";
			t[6].IsPrimary = false;
			t[6].IsIdentity = false;
			t[6].MaxNumKey = 0;
			// The only column in this table given a length. Its Char type pairs with the
			// CharColumn MESSAGETEXT below.
			t[7] = new ColumnDefinition("messagetext", Meldanix.Data.DataType.Char, 200);
			t[7].Property = "_messagetext";
			t[7].IsPrimary = false;
			t[7].IsIdentity = false;
			t[7].MaxNumKey = 0;
			t[8] = new ColumnDefinition("severityflag", Meldanix.Data.DataType.Integer);
			t[8].Property = "_severityflag";
			t[8].IsPrimary = false;
			t[8].IsIdentity = false;
			t[8].MaxNumKey = 0;
			t[9] = new ColumnDefinition("tracelvl", Meldanix.Data.DataType.Integer);
			t[9].Property = "_tracelvl";
			t[9].IsPrimary = false;
			t[9].IsIdentity = false;
			t[9].MaxNumKey = 0;
			t[10] = new ColumnDefinition("extrainfo1", Meldanix.Data.DataType.Integer);
			t[10].Property = "_extrainfo1";
			t[10].IsPrimary = false;
			t[10].IsIdentity = false;
			t[10].MaxNumKey = 0;
			t[11] = new ColumnDefinition("extrainfo2", Meldanix.Data.DataType.Integer);
			t[11].Property = "_extrainfo2";
			t[11].IsPrimary = false;
			t[11].IsIdentity = false;
			t[11].MaxNumKey = 0;
			t[12] = new ColumnDefinition("extrainfo3", Meldanix.Data.DataType.Integer);
			t[12].Property = "_extrainfo3";
			t[12].IsPrimary = false;
			t[12].IsIdentity = false;
			t[12].MaxNumKey = 0;
			t[13] = new ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
			t[13].Property = "_flags";
			t[13].IsPrimary = false;
			t[13].IsIdentity = false;
			t[13].MaxNumKey = 0;

			// gilog1 is unique on gilognum, matching the primary key. gilog2 indexes gireportnum
			// without IsUnique. Both reuse the same ColumnDefinition instances held in the array.
			IndexDefinition[] i = new IndexDefinition[] {
				new IndexDefinition("gilog1", new ColumnDefinition[] { t[0] }, Meldanix.Data.DbSpace.System) {
					IsUnique = true,},
				new IndexDefinition("gilog2", new ColumnDefinition[] { t[1] }, Meldanix.Data.DbSpace.System),
			};
			
			// The log table is placed in the System space, unlike the two other tables here, which
			// use Dranerel.
			return new Meldanix.Data.TableDefinition("gilog", t, i, Meldanix.Data.DbSpace.System, typeof(gilog), "dranerel");
		}

		public static class Columns {
			/// <summary>
			/// Each column object is looked up by name in _tableDef, so these strings must match
			/// the names in initTableDef.
			/// </summary>
			public static readonly IntegerColumn GILOGNUM = DatabaseColumn.Create<IntegerColumn>("gilognum", _tableDef);
			public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>("gireportnum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
			public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
			public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
			public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);
			public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
			public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
			public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
			public static readonly IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);
			public static readonly IntegerColumn EXTRAINFO3 = DatabaseColumn.Create<IntegerColumn>("extrainfo3", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All lists the fourteen columns in table order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(GILOGNUM, GIREPORTNUM, USERNUM, REGISTERNUM, LOGDATE, ACTIONNUM, SUBACTIONNUM, MESSAGETEXT, SEVERITYFLAG, TRACELVL, EXTRAINFO1, EXTRAINFO2, EXTRAINFO3, FLAGS);
		}
		
		public static class ColumnNames {
			/// <summary>
			/// These constants repeat the column names above for callers that need the raw string,
			/// and they must change together with those names.
			/// </summary>
			public const string GILOGNUM = "gilognum";
			public const string GIREPORTNUM = "gireportnum";
			public const string USERNUM = "usernum";
			public const string REGISTERNUM = "registernum";
			public const string LOGDATE = "logdate";
			public const string ACTIONNUM = "actionnum";
			public const string SUBACTIONNUM = "subactionnum";
			public const string MESSAGETEXT = "messagetext";
			public const string SEVERITYFLAG = "severityflag";
			public const string TRACELVL = "tracelvl";
			public const string EXTRAINFO1 = "extrainfo1";
			public const string EXTRAINFO2 = "extrainfo2";
			public const string EXTRAINFO3 = "extrainfo3";
			public const string FLAGS = "flags";
		}
	}
}
