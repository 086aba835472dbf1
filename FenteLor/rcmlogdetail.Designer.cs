using System;
using System.ComponentModel;
using Meldanix.Data;

namespace FenteLor
{
		[Serializable]
		public sealed class rcmlogdetail : DataObject
		{
			public static class Columns
			{
				public static readonly IntegerColumn RCMLOGDETAILNUM = DatabaseColumn.Create<IntegerColumn>("rcmlogdetailnum", _tableDef);
				public static readonly IntegerColumn RCMLOGNUM = DatabaseColumn.Create<IntegerColumn>("rcmlognum", _tableDef);
				public static readonly CharColumn RCMFIELDNAME = DatabaseColumn.Create<CharColumn>("rcmfieldname", _tableDef);
				public static readonly CharColumn VALUEBEFORE = DatabaseColumn.Create<CharColumn>("valuebefore", _tableDef);
				public static readonly CharColumn VALUEAFTER = DatabaseColumn.Create<CharColumn>("valueafter", _tableDef);
				public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCMLOGDETAILNUM, RCMLOGNUM, RCMFIELDNAME, VALUEBEFORE, VALUEAFTER });
			}

			public static class ColumnNames
			{
				public const string RCMLOGDETAILNUM = "rcmlogdetailnum";
				public const string RCMLOGNUM = "rcmlognum";
				public const string RCMFIELDNAME = "rcmfieldname";
				public const string VALUEBEFORE = "valuebefore";
				public const string VALUEAFTER = "valueafter";
			}

			#region Instance

			#region Fields

			private long _rcmlogdetailnum;
			private long _rcmlognum;
			private string _rcmfieldname = Common.Default.ONBASE_DEFAULT_STRING;
			private string _valuebefore = Common.Default.ONBASE_DEFAULT_STRING;
			private string _valueafter = Common.Default.ONBASE_DEFAULT_STRING;

			#endregion

			#region Constructor

			public rcmlogdetail()
			{
			}

			#endregion

			#region Public Properties

			public long rcmlogdetailnum { 
				get { return _rcmlogdetailnum; } 
				set { setFieldIfDifferent(ref _rcmlogdetailnum, value, nameof(rcmlogdetailnum)); }
			}

			public long rcmlognum { 
				get { return _rcmlognum; } 
				set { setFieldIfDifferent(ref _rcmlognum, value, nameof(rcmlognum)); }
			}

			public string rcmfieldname { 
				get { return _rcmfieldname; } 
				set { setFieldIfDifferent(ref _rcmfieldname, value, nameof(rcmfieldname)); }
			}

			public string valuebefore { 
				get { return _valuebefore; } 
				set { setFieldIfDifferent(ref _valuebefore, value, nameof(valuebefore)); }
			}

			public string valueafter { 
				get { return _valueafter; } 
				set { setFieldIfDifferent(ref _valueafter, value, nameof(valueafter)); }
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
				if (rcmlogdetailnum == 0)
				{
					rcmlogdetailnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementLogDetailNum);
				}
			}
			public override bool UseNonStandardKeyGeneration { get => false; }
			protected override void InitializeColumns(DatabaseColumnBuilder builder)
			{
				builder.SetMapAction((objectMapper) => {
					objectMapper.MapColumn(ref _rcmlogdetailnum, Columns.RCMLOGDETAILNUM);
					objectMapper.MapColumn(ref _rcmlognum, Columns.RCMLOGNUM);
					objectMapper.MapColumn(ref _rcmfieldname, Columns.RCMFIELDNAME);
					objectMapper.MapColumn(ref _valuebefore, Columns.VALUEBEFORE);
					objectMapper.MapColumn(ref _valueafter, Columns.VALUEAFTER);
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
				new ColumnDefinition("rcmlogdetailnum", DataType.Int64) { Property = nameof(_rcmlogdetailnum), IsPrimary = true, IsIdentity = false, MaxNumKey = 1010 },
				new ColumnDefinition("rcmlognum", DataType.Int64) { Property = nameof(_rcmlognum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("rcmfieldname", DataType.Char, 22) { Property = nameof(_rcmfieldname), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("valuebefore", DataType.Char, 255) { Property = nameof(_valuebefore), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("valueafter", DataType.Char, 255) { Property = nameof(_valueafter), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

				return new TableDefinition("rcmlogdetail", columns,
			new[]
			{
				new IndexDefinition("rcmlogdetail1", new[] { columns[0] }, DbSpace.Medical) { IsUnique = true },
				new IndexDefinition("rcmlogdetail2", new[] { columns[1] }, DbSpace.Medical)
			}, DbSpace.Medical, typeof(rcmlogdetail), "dranerel");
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
						_tableName = typeof(rcmlogdetail).Name;
					}

					return _tableName;
				}
			}

			#endregion

			#endregion
		}
}
