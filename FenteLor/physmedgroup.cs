namespace FenteLor
{

	/// <summary>
	///		Schema for C# Model and Constant-based Database objects. DO NOT EDIT.
	/// </summary>
	[global::System.Serializable]
	public sealed class physmedgroup : global::Meldanix.Data.DataObject
	{

		#region Table definition

		/// <summary>
		/// Static class for Column access (Intellisense friendly)
		/// </summary>
		public static class Columns
		{
			public static readonly global::Meldanix.Data.IntegerColumn PHYSMEDGROUPNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("physmedgroupnum", _tableDef);
			public static readonly global::Meldanix.Data.CharColumn PHYSMEDGROUPNAME = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("physmedgroupname", _tableDef);
			public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(PHYSMEDGROUPNUM, PHYSMEDGROUPNAME);
		}

		/// <summary>
		/// Static class for Column access (Intellisense friendly)
		/// </summary>
		public static class ColumnNames
		{
			public const string PHYSMEDGROUPNUM = "physmedgroupnum";
			public const string PHYSMEDGROUPNAME = "physmedgroupname";
		}

		[global::System.NonSerialized]
		private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

		protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		internal static global::Meldanix.Data.TableDefinition initTableDef()
		{
			var columns = new global::Meldanix.Data.ColumnDefinition[]
			{
				new global::Meldanix.Data.ColumnDefinition("physmedgroupnum", global::Meldanix.Data.DataType.Integer) { Property = "_physmedgroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 184 },
				new global::Meldanix.Data.ColumnDefinition("physmedgroupname", global::Meldanix.Data.DataType.Char, 50) { Property = "_physmedgroupname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			var indexes = new global::Meldanix.Data.IndexDefinition[]
			{
				new global::Meldanix.Data.IndexDefinition("physmedgroup1", new []{columns[0]}, global::Meldanix.Data.DbSpace.Dranerel),
			};
			return new global::Meldanix.Data.TableDefinition("physmedgroup", columns, indexes, global::Meldanix.Data.DbSpace.Dranerel, typeof(physmedgroup), "dranerel");
		}
		#endregion


		private long _physmedgroupnum;

		public long physmedgroupnum
		{
			get { return _physmedgroupnum; }
			set { setFieldIfDifferent(ref _physmedgroupnum, value, "physmedgroupnum"); }
		}

		private string _physmedgroupname = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string physmedgroupname
		{
			get { return _physmedgroupname; }
			set { setFieldIfDifferent(ref _physmedgroupname, value, "physmedgroupname"); }
		}




		public physmedgroup()
		{

		}


		private static string _tableName;

		/// <summary>
		/// The database table name (MappedClassName).
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(physmedgroup).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// This is where you map your fields to Database columns.
		/// </summary>
		/// <param name="builder"></param>
		protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _physmedgroupnum, Columns.PHYSMEDGROUPNUM);
				objectMapper.MapColumn(ref _physmedgroupname, Columns.PHYSMEDGROUPNAME);
			});
		}

		/// <summary>
		/// Override if instead of using the table's column, we want to use the LegacyKeys table for increment numeric keys.
		/// Useful for backwards compatibility.
		/// </summary>
		/// <param name="dataSourceName">The legacy source of a value.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (physmedgroupnum == 0)
			{
				physmedgroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.PhysMedGroupNum);
			}
		}


		/// <summary>
		/// Indicates this object uses a non-standard key generation key.  If used, the standard MAXNUM system of key generation will be ignored..
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

	}
}
