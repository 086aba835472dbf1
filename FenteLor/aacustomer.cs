	/* Auto-Generated *********************************************************/
	namespace FenteLor
	{
		using Meldanix.Data;
		using System;

		/// <summary>
		/// Maps a row of the aacustomer table. Unlike the two audit classes, it generates its own
		/// primary key in SetMaxnumKey.
		/// </summary>
		[Serializable]
		public sealed class aacustomer : DataObject
		{
			/// <summary>
			/// This is the primary key. The value 0, the default for a new object, means no key has
			/// been assigned yet.
			/// </summary>
			private long _aacustomernum;
			/// <summary>
			/// Both text fields start from the shared default string rather than null. Their
			/// declared lengths are CHAR 25 for the identifier and CHAR 200 for the name.
			/// </summary>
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
			/// Typed handles looked up by name in _tableDef. All keeps the same four-column order
			/// as initTableDef and InitializeColumns.
			/// </summary>
			public static class Columns
			{
				public static readonly IntegerColumn AACUSTOMERNUM = DatabaseColumn.Create<IntegerColumn>("aacustomernum", _tableDef);
				public static readonly CharColumn TENANTCUSTIDENTIFIER = DatabaseColumn.Create<CharColumn>("tenantcustidentifier", _tableDef);
				public static readonly CharColumn TENANTCUSTNAME = DatabaseColumn.Create<CharColumn>("tenantcustname", _tableDef);
				public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

				public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AACUSTOMERNUM, TENANTCUSTIDENTIFIER, TENANTCUSTNAME, FLAGS });
			}

			/// <summary>
			/// Constant copies of the column names, which must change together with Columns and
			/// initTableDef.
			/// </summary>
			public static class ColumnNames
			{
				public const string AACUSTOMERNUM = "aacustomernum";
				public const string TENANTCUSTIDENTIFIER = "tenantcustidentifier";
				public const string TENANTCUSTNAME = "tenantcustname";
				public const string FLAGS = "flags";
			}

			public aacustomer()
			{
			}

			/// <summary>
			/// Filled on first read from the class name, "aacustomer", which matches the name given
			/// to TableDefinition.
			/// </summary>
			static string _tableName = null;
			public static string TableName
			{
				get
				{
					if (_tableName == null)
						_tableName = typeof(aacustomer).Name;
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
					objectMapper.MapColumn(ref _aacustomernum, Columns.AACUSTOMERNUM);
					objectMapper.MapColumn(ref _tenantcustidentifier, Columns.TENANTCUSTIDENTIFIER);
					objectMapper.MapColumn(ref _tenantcustname, Columns.TENANTCUSTNAME);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				});
			}

			/// <summary>
			/// Built once at type initialisation. The Columns handles depend on it being ready.
			/// </summary>
			[NonSerialized]
			static TableDefinition _tableDef = initTableDef();

			/// <summary>
			/// Assigns a key only when none is set. A new object holding 0 receives the value from
			/// KeyGenerator.GenerateLegacyKey for LegacyKeys.AdvancedAdminCustomerNum, while an
			/// object already holding 42 keeps 42. The key is set through the property, so the
			/// usual setter path applies.
			/// </summary>
			public override void SetMaxnumKey(string dataSourceName)
			{
				if (aacustomernum == 0)
				{
			this.aacustomernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AdvancedAdminCustomerNum);
				}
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
				ColumnDefinition[] cols = new ColumnDefinition[4];
				cols[0] = new ColumnDefinition("aacustomernum", DataType.INTEGER);
				cols[0].Property = "_aacustomernum";
				// This is the only primary column in the class and the only column with a nonzero
				// MaxNumKey.
				cols[0].IsPrimary = true;
				cols[0].IsIdentity = false;
				cols[0].MaxNumKey = 1316;
				cols[1] = new ColumnDefinition("tenantcustidentifier", DataType.CHAR, 25L);
				cols[1].Property = "_tenantcustidentifier";
				cols[1].IsPrimary = false;
				cols[1].IsIdentity = false;
				cols[1].MaxNumKey = 0;
				cols[2] = new ColumnDefinition("tenantcustname", DataType.CHAR, 200L);
				cols[2].Property = "_tenantcustname";
				cols[2].IsPrimary = false;
				cols[2].IsIdentity = false;
				cols[2].MaxNumKey = 0;
				cols[3] = new ColumnDefinition("flags", DataType.INTEGER);
				cols[3].Property = "_flags";
				cols[3].IsPrimary = false;
				cols[3].IsIdentity = false;
				cols[3].MaxNumKey = 0;
				// Both indexes are unique. The second covers tenantcustidentifier, so two
				// customers cannot share an identifier.
				IndexDefinition[] indexes = new IndexDefinition[2];
				indexes[0] = new IndexDefinition("aacustomer1", new ColumnDefinition[] { cols[0] }, DbSpace.DATA);
				indexes[0].IsUnique = true;
				indexes[1] = new IndexDefinition("aacustomer2", new ColumnDefinition[] { cols[1] }, DbSpace.DATA);
				indexes[1].IsUnique = true;
				return new TableDefinition("aacustomer", cols, indexes, DbSpace.DATA, typeof(aacustomer), "dranerel");
			}
		}
	}
