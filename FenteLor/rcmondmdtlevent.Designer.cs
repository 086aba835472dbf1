using System;
using System.ComponentModel;
using Meldanix.Data;

namespace FenteLor
{
		[Serializable]
		public sealed class rcmondmdtlevent : DataObject
		{
			public static class Columns
			{
				public static readonly IntegerColumn RCMDMDTLEVENTNUM = DatabaseColumn.Create<IntegerColumn>("rcmdmdtleventnum", _tableDef);
				public static readonly IntegerColumn RCMDMEVENTTYPE = DatabaseColumn.Create<IntegerColumn>("rcmdmeventtype", _tableDef);
				public static readonly IntegerColumn RCMDMDETAILNUM = DatabaseColumn.Create<IntegerColumn>("rcmdmdetailnum", _tableDef);
				public static readonly IntegerColumn RCMDETAILNUM = DatabaseColumn.Create<IntegerColumn>("rcmdetailnum", _tableDef);
				public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
				public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCMDMDTLEVENTNUM, RCMDMEVENTTYPE, RCMDMDETAILNUM, RCMDETAILNUM, FLAGS });
			}

			public static class ColumnNames
			{
				public const string RCMDMDTLEVENTNUM = "rcmdmdtleventnum";
				public const string RCMDMEVENTTYPE = "rcmdmeventtype";
				public const string RCMDMDETAILNUM = "rcmdmdetailnum";
				public const string RCMDETAILNUM = "rcmdetailnum";
				public const string FLAGS = "flags";
			}

			#region Instance

			#region Fields

			private long _rcmdmdtleventnum;
			private long _rcmdmeventtype;
			private long _rcmdmdetailnum;
			private long _rcmdetailnum;
			private long _flags;

			#endregion

			#region Constructor

			public rcmondmdtlevent()
			{
			}

			#endregion

			#region Public Properties

			public long rcmdmdtleventnum { 
				get { return _rcmdmdtleventnum; } 
				set { setFieldIfDifferent(ref _rcmdmdtleventnum, value, nameof(rcmdmdtleventnum)); }
			}

			public long rcmdmeventtype { 
				get { return _rcmdmeventtype; } 
				set { setFieldIfDifferent(ref _rcmdmeventtype, value, nameof(rcmdmeventtype)); }
			}

			public long rcmdmdetailnum { 
				get { return _rcmdmdetailnum; } 
				set { setFieldIfDifferent(ref _rcmdmdetailnum, value, nameof(rcmdmdetailnum)); }
			}

			public long rcmdetailnum { 
				get { return _rcmdetailnum; } 
				set { setFieldIfDifferent(ref _rcmdetailnum, value, nameof(rcmdetailnum)); }
			}

			public long flags { 
				get { return _flags; } 
				set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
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
				if (rcmdmdtleventnum == 0)
				{
					rcmdmdtleventnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementDenialManagementDetailEventNum);
				}
			}
			public override bool UseNonStandardKeyGeneration { get => false; }
			protected override void InitializeColumns(DatabaseColumnBuilder builder)
			{
				builder.SetMapAction((objectMapper) => {
					objectMapper.MapColumn(ref _rcmdmdtleventnum, Columns.RCMDMDTLEVENTNUM);
					objectMapper.MapColumn(ref _rcmdmeventtype, Columns.RCMDMEVENTTYPE);
					objectMapper.MapColumn(ref _rcmdmdetailnum, Columns.RCMDMDETAILNUM);
					objectMapper.MapColumn(ref _rcmdetailnum, Columns.RCMDETAILNUM);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
				new ColumnDefinition("rcmdmdtleventnum", DataType.Int64) { Property = nameof(_rcmdmdtleventnum), IsPrimary = true, IsIdentity = false, MaxNumKey = 1237 },
				new ColumnDefinition("rcmdmeventtype", DataType.Int64) { Property = nameof(_rcmdmeventtype), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("rcmdmdetailnum", DataType.Int64) { Property = nameof(_rcmdmdetailnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("rcmdetailnum", DataType.Int64) { Property = nameof(_rcmdetailnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", DataType.Int64) { Property = nameof(_flags), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

				return new TableDefinition("rcmondmdtlevent", columns,
			new[]
			{
				new IndexDefinition("rcmondmdtlevent1", new[] { columns[0] }, DbSpace.Standard) { IsUnique = true },
				new IndexDefinition("rcmondmdtlevent2", new[] { columns[2] }, DbSpace.Standard),
				new IndexDefinition("rcmondmdtlevent3", new[] { columns[3] }, DbSpace.Standard)
			}, DbSpace.Standard, typeof(rcmondmdtlevent), "dranerel");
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
						_tableName = typeof(rcmondmdtlevent).Name;
					}

					return _tableName;
				}
			}

			#endregion

			#endregion
		}
}
