	/* Auto-Generated *********************************************************/
	namespace FenteLor
	{
		using Meldanix.Data;
		using System;

		/// <summary>
		/// Maps a row of aacustomeraudit: the aacustomer columns plus masterauditnum, with the text
		/// lengths matching aacustomer. The key rules differ from aacustomer.
		/// </summary>
		[Serializable]
		public sealed class aacustomeraudit : DataObject
		{
			/// <summary>
			/// Set by the caller, because SetMaxnumKey does nothing here. Unique through index
			/// aacustomeraudit1.
			/// </summary>
			private long _masterauditnum;
			/// <summary>
			/// Not a key in this table, so many audit rows can carry the same customer number.
			/// </summary>
			private long _aacustomernum;
			private string _tenantcustidentifier = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
			private string _tenantcustname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
			private long _flags;

			/// <summary>
			/// Returns the single static definition shared by all instances.
			/// </summary>
			protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
			{
				return _tableDef;
			}

			public long masterauditnum
			{
				get
				{
					return this._masterauditnum;
				}
				set
				{
					setFieldIfDifferent(ref this._masterauditnum, value, "masterauditnum");
				}
			}

			public long aacustomernum
			{
				get
				{
					return this._aacustomernum;
				}
				set
				{
					setFieldIfDifferent(ref this._aacustomernum, value, "aacustomernum");
				}
			}

			public string tenantcustidentifier
			{
				get
				{
					return this._tenantcustidentifier;
				}
				set
				{
					setFieldIfDifferent(ref this._tenantcustidentifier, value, "tenantcustidentifier");
				}
			}

			public string tenantcustname
			{
				get
				{
					return this._tenantcustname;
				}
				set
				{
					setFieldIfDifferent(ref this._tenantcustname, value, "tenantcustname");
				}
			}

			public long flags
			{
				get
				{
					return this._flags;
				}
				set
				{
					setFieldIfDifferent(ref this._flags, value, "flags");
				}
			}

			/// <summary>
			/// Typed handles looked up by name in _tableDef. All keeps the five-column order of
			/// initTableDef.
			/// </summary>
			public static class Columns
			{
				public static readonly IntegerColumn MASTERAUDITNUM = DatabaseColumn.Create<IntegerColumn>("masterauditnum", _tableDef);
				public static readonly IntegerColumn AACUSTOMERNUM = DatabaseColumn.Create<IntegerColumn>("aacustomernum", _tableDef);
				public static readonly CharColumn TENANTCUSTIDENTIFIER = DatabaseColumn.Create<CharColumn>("tenantcustidentifier", _tableDef);
				public static readonly CharColumn TENANTCUSTNAME = DatabaseColumn.Create<CharColumn>("tenantcustname", _tableDef);
				public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

				public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { MASTERAUDITNUM, AACUSTOMERNUM, TENANTCUSTIDENTIFIER, TENANTCUSTNAME, FLAGS });
			}

			/// <summary>
			/// Constant copies of the column names, which must change together with Columns and
			/// initTableDef.
			/// </summary>
			public static class ColumnNames
			{
				public const string MASTERAUDITNUM = "masterauditnum";
				public const string AACUSTOMERNUM = "aacustomernum";
				public const string TENANTCUSTIDENTIFIER = "tenantcustidentifier";
				public const string TENANTCUSTNAME = "tenantcustname";
				public const string FLAGS = "flags";
			}

			public aacustomeraudit()
			{
			}

			/// <summary>
			/// Filled on first read from the class name, "aacustomeraudit", which matches the name
			/// given to TableDefinition.
			/// </summary>
			static string _tableName = null;
			public static string TableName
			{
				get
				{
					if (_tableName == null)
						_tableName = typeof(aacustomeraudit).Name;
					return _tableName;
				}
			}

			/// <summary>
			/// Binds each backing field by reference to its column, so the mapper fills the fields
			/// directly.
			/// </summary>
			protected override void InitializeColumns(DatabaseColumnBuilder builder)
			{
				builder.SetMapAction(objectMapper =>
				{
					objectMapper.MapColumn(ref _masterauditnum, Columns.MASTERAUDITNUM);
					objectMapper.MapColumn(ref _aacustomernum, Columns.AACUSTOMERNUM);
					objectMapper.MapColumn(ref _tenantcustidentifier, Columns.TENANTCUSTIDENTIFIER);
					objectMapper.MapColumn(ref _tenantcustname, Columns.TENANTCUSTNAME);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				});
			}

			/// <summary>
			/// Built once at type initialisation and read by Columns as well.
			/// </summary>
			[NonSerialized]
			static TableDefinition _tableDef = initTableDef();

			/// <summary>
			/// Empty, unlike aacustomer. No number is generated for audit rows, so aacustomernum
			/// and masterauditnum keep the values the caller assigned.
			/// </summary>
			public override void SetMaxnumKey(string dataSourceName)
			{
			}

			public override bool UseNonStandardKeyGeneration
			{
				get
				{
					return false;
				}
			}

			internal static TableDefinition initTableDef()
			{
				// Every column has IsPrimary false and MaxNumKey 0. Each Property string must
				// match its backing field name exactly.
				ColumnDefinition[] cols = new ColumnDefinition[5];
				cols[0] = new ColumnDefinition("masterauditnum", DataType.INTEGER);
				cols[0].Property = "_masterauditnum";
				cols[0].IsPrimary = false;
				cols[0].IsIdentity = false;
				cols[0].MaxNumKey = 0;
				cols[1] = new ColumnDefinition("aacustomernum", DataType.INTEGER);
				cols[1].Property = "_aacustomernum";
				cols[1].IsPrimary = false;
				cols[1].IsIdentity = false;
				cols[1].MaxNumKey = 0;
				cols[2] = new ColumnDefinition("tenantcustidentifier", DataType.CHAR, 25L);
				cols[2].Property = "_tenantcustidentifier";
				cols[2].IsPrimary = false;
				cols[2].IsIdentity = false;
				cols[2].MaxNumKey = 0;
				cols[3] = new ColumnDefinition("tenantcustname", DataType.CHAR, 200L);
				cols[3].Property = "_tenantcustname";
				cols[3].IsPrimary = false;
				cols[3].IsIdentity = false;
				cols[3].MaxNumKey = 0;
				cols[4] = new ColumnDefinition("flags", DataType.INTEGER);
				cols[4].Property = "_flags";
				cols[4].IsPrimary = false;
				cols[4].IsIdentity = false;
				cols[4].MaxNumKey = 0;
				// Only index 1, on masterauditnum, is unique. Index 3 on tenantcustidentifier is
				// not unique, unlike aacustomer2, so the same identifier may appear in many audit
				// rows.
				IndexDefinition[] indexes = new IndexDefinition[3];
				indexes[0] = new IndexDefinition("aacustomeraudit1", new ColumnDefinition[] { cols[0] }, DbSpace.DATA);
				indexes[0].IsUnique = true;
				indexes[1] = new IndexDefinition("aacustomeraudit2", new ColumnDefinition[] { cols[1] }, DbSpace.DATA);
				indexes[2] = new IndexDefinition("aacustomeraudit3", new ColumnDefinition[] { cols[2] }, DbSpace.DATA);
				return new TableDefinition("aacustomeraudit", cols, indexes, DbSpace.DATA, typeof(aacustomeraudit), "dranerel");
			}
		}
	}
