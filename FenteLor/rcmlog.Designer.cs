using System;
using System.ComponentModel;
using Meldanix.Data;

namespace FenteLor
{
		[Serializable]
		public sealed class rcmlog : DataObject
		{
			public static class Columns
			{
				public static readonly IntegerColumn RCMLOGNUM = DatabaseColumn.Create<IntegerColumn>("rcmlognum", _tableDef);
				public static readonly CharColumn TMESSAGE = DatabaseColumn.Create<CharColumn>("tmessage", _tableDef);
				public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
				public static readonly IntegerColumn NUM = DatabaseColumn.Create<IntegerColumn>("num", _tableDef);
				public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
				public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
				public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
				public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
				public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
				public static readonly IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);
				public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCMLOGNUM, TMESSAGE, LOGDATE, NUM, USERNUM, REGISTERNUM, ACTIONNUM, SUBACTIONNUM, EXTRAINFO1, EXTRAINFO2 });
			}

			public static class ColumnNames
			{
				public const string RCMLOGNUM = "rcmlognum";
				public const string TMESSAGE = "tmessage";
				public const string LOGDATE = "logdate";
				public const string NUM = "num";
				public const string USERNUM = "usernum";
				public const string REGISTERNUM = "registernum";
				public const string ACTIONNUM = "actionnum";
				public const string SUBACTIONNUM = "subactionnum";
				public const string EXTRAINFO1 = "extrainfo1";
				public const string EXTRAINFO2 = "extrainfo2";
			}

			#region Instance

			#region Fields

			private long _rcmlognum;
			private string _tmessage = Common.Default.ONBASE_DEFAULT_STRING;
			private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
			private long _num;
			private long _usernum;
			private long _registernum;
			private long _actionnum;
			private long _subactionnum;
			private long _extrainfo1;
			private long _extrainfo2;

			#endregion

			#region Constructor

			public rcmlog()
			{
			}

			#endregion

			#region Public Properties

			public long rcmlognum { 
				get { return _rcmlognum; } 
				set { setFieldIfDifferent(ref _rcmlognum, value, nameof(rcmlognum)); }
			}

			public string tmessage { 
				get { return _tmessage; } 
				set { setFieldIfDifferent(ref _tmessage, value, nameof(tmessage)); }
			}

			public DateTime logdate { 
				get { return _logdate; } 
				set { setFieldIfDifferent(ref _logdate, value, nameof(logdate)); }
			}

			public long num { 
				get { return _num; } 
				set { setFieldIfDifferent(ref _num, value, nameof(num)); }
			}

			public long usernum { 
				get { return _usernum; } 
				set { setFieldIfDifferent(ref _usernum, value, nameof(usernum)); }
			}

			public long registernum { 
				get { return _registernum; } 
				set { setFieldIfDifferent(ref _registernum, value, nameof(registernum)); }
			}

			public long actionnum { 
				get { return _actionnum; } 
				set { setFieldIfDifferent(ref _actionnum, value, nameof(actionnum)); }
			}

			public long subactionnum { 
				get { return _subactionnum; } 
				set { setFieldIfDifferent(ref _subactionnum, value, nameof(subactionnum)); }
			}

			public long extrainfo1 { 
				get { return _extrainfo1; } 
				set { setFieldIfDifferent(ref _extrainfo1, value, nameof(extrainfo1)); }
			}

			public long extrainfo2 { 
				get { return _extrainfo2; } 
				set { setFieldIfDifferent(ref _extrainfo2, value, nameof(extrainfo2)); }
			}

			#endregion

			#region Protected Methods

			protected internal override TableDefinition GetTableDefinition()
			{
				return _tableDef;
			}

			#endregion

			#region Public Methods

			public override void SetMaxnumKey(string dataSourceName)
			{
				if (rcmlognum == 0)
				{
					rcmlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementLogNum);
				}
			}
			public override bool UseNonStandardKeyGeneration { get => false; }
			protected override void InitializeColumns(DatabaseColumnBuilder builder)
			{
				builder.SetMapAction((objectMapper) => {
					objectMapper.MapColumn(ref _rcmlognum, Columns.RCMLOGNUM);
					objectMapper.MapColumn(ref _tmessage, Columns.TMESSAGE);
					objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
					objectMapper.MapColumn(ref _num, Columns.NUM);
					objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
					objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
					objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
					objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
					objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
					objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
				});
			}
			#endregion

			#endregion

			#region static

			#region Definitions

			#region Table Definition

			internal static TableDefinition initTableDef()
			{
			var columns = new ColumnDefinition[]
			{
				new ColumnDefinition("rcmlognum", DataType.Int64) { Property = nameof(_rcmlognum), IsPrimary = true, IsIdentity = false, MaxNumKey = 1009 },
				new ColumnDefinition("tmessage", DataType.Char, 200) { Property = nameof(_tmessage), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("logdate", DataType.DateTime) { Property = nameof(_logdate), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("num", DataType.Int64) { Property = nameof(_num), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("usernum", DataType.Int64) { Property = nameof(_usernum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("registernum", DataType.Int64) { Property = nameof(_registernum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("actionnum", DataType.Int64) { Property = nameof(_actionnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("subactionnum", DataType.Int64) { Property = nameof(_subactionnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("extrainfo1", DataType.Int64) { Property = nameof(_extrainfo1), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("extrainfo2", DataType.Int64) { Property = nameof(_extrainfo2), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

				return new TableDefinition("rcmlog", columns,
			new[]
			{
				new IndexDefinition("rcmlog1", new[] { columns[0] }, DbSpace.Medical) { IsUnique = true },
				new IndexDefinition("rcmlog2", new[] { columns[2] }, DbSpace.Medical),
				new IndexDefinition("rcmlog3", new[] { columns[6], columns[3] }, DbSpace.Medical),
				new IndexDefinition("rcmlog4", new[] { columns[6], columns[7], columns[4] }, DbSpace.Medical)
			}, DbSpace.Medical, typeof(rcmlog), "dranerel");
			}

			#endregion

			[NonSerialized]
			private static TableDefinition _tableDef = initTableDef();
			private static string _tableName = null;
			public static string TableName
			{
				get
				{
					if (_tableName == null)
					{
						_tableName = typeof(rcmlog).Name;
					}

					return _tableName;
				}
			}

			#endregion

			#endregion
		}
}
