namespace FenteLor
{

	/// <summary>
	///		Schema for C# Model and Constant-based Database objects. DO NOT EDIT.
	/// </summary>
	[global::System.Serializable]
	public sealed class physmedgroupxuser : global::Meldanix.Data.DataObject
	{

		#region Table definition

		/// <summary>
		/// Static class for Column access (Intellisense friendly)
		/// </summary>
		public static class Columns
		{
			public static readonly global::Meldanix.Data.IntegerColumn PHYSMEDGROUPNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("physmedgroupnum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn USERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("usernum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn COVERFOROTHERS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("coverforothers", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn COVEREDBYOTHERS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("coveredbyothers", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn VIEWFOROTHERS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("viewforothers", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn VIEWBYOTHERS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("viewbyothers", _tableDef);
			public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(PHYSMEDGROUPNUM, USERNUM, COVERFOROTHERS, COVEREDBYOTHERS, VIEWFOROTHERS, VIEWBYOTHERS);
		}

		/// <summary>
		/// Static class for Column access (Intellisense friendly)
		/// </summary>
		public static class ColumnNames
		{
			public const string PHYSMEDGROUPNUM = "physmedgroupnum";
			public const string USERNUM = "usernum";
			public const string COVERFOROTHERS = "coverforothers";
			public const string COVEREDBYOTHERS = "coveredbyothers";
			public const string VIEWFOROTHERS = "viewforothers";
			public const string VIEWBYOTHERS = "viewbyothers";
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
				new global::Meldanix.Data.ColumnDefinition("physmedgroupnum", global::Meldanix.Data.DataType.Integer) { Property = "_physmedgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new global::Meldanix.Data.ColumnDefinition("usernum", global::Meldanix.Data.DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new global::Meldanix.Data.ColumnDefinition("coverforothers", global::Meldanix.Data.DataType.Integer) { Property = "_coverforothers", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new global::Meldanix.Data.ColumnDefinition("coveredbyothers", global::Meldanix.Data.DataType.Integer) { Property = "_coveredbyothers", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new global::Meldanix.Data.ColumnDefinition("viewforothers", global::Meldanix.Data.DataType.Integer) { Property = "_viewforothers", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new global::Meldanix.Data.ColumnDefinition("viewbyothers", global::Meldanix.Data.DataType.Integer) { Property = "_viewbyothers", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			var indexes = new global::Meldanix.Data.IndexDefinition[]
			{
				new global::Meldanix.Data.IndexDefinition("physmedgroupxuser1", new []{columns[0],columns[3]}, global::Meldanix.Data.DbSpace.Dranerel),
				new global::Meldanix.Data.IndexDefinition("physmedgroupxuser2", new []{columns[1],columns[2]}, global::Meldanix.Data.DbSpace.Dranerel),
				new global::Meldanix.Data.IndexDefinition("physmedgroupxuser3", new []{columns[0],columns[1]}, global::Meldanix.Data.DbSpace.Dranerel),
				new global::Meldanix.Data.IndexDefinition("physmedgroupxuser4", new []{columns[1],columns[0]}, global::Meldanix.Data.DbSpace.Dranerel),
			};
			return new global::Meldanix.Data.TableDefinition("physmedgroupxuser", columns, indexes, global::Meldanix.Data.DbSpace.Dranerel, typeof(physmedgroupxuser), "dranerel");
		}
		#endregion


		private long _physmedgroupnum;

		public long physmedgroupnum
		{
			get { return _physmedgroupnum; }
			set { setFieldIfDifferent(ref _physmedgroupnum, value, "physmedgroupnum"); }
		}

		private long _usernum;

		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}

		private long _coverforothers;

		public long coverforothers
		{
			get { return _coverforothers; }
			set { setFieldIfDifferent(ref _coverforothers, value, "coverforothers"); }
		}

		private long _coveredbyothers;

		public long coveredbyothers
		{
			get { return _coveredbyothers; }
			set { setFieldIfDifferent(ref _coveredbyothers, value, "coveredbyothers"); }
		}

		private long _viewforothers;

		public long viewforothers
		{
			get { return _viewforothers; }
			set { setFieldIfDifferent(ref _viewforothers, value, "viewforothers"); }
		}

		private long _viewbyothers;

		public long viewbyothers
		{
			get { return _viewbyothers; }
			set { setFieldIfDifferent(ref _viewbyothers, value, "viewbyothers"); }
		}




		public physmedgroupxuser()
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
					_tableName = typeof(physmedgroupxuser).Name;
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
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _coverforothers, Columns.COVERFOROTHERS);
				objectMapper.MapColumn(ref _coveredbyothers, Columns.COVEREDBYOTHERS);
				objectMapper.MapColumn(ref _viewforothers, Columns.VIEWFOROTHERS);
				objectMapper.MapColumn(ref _viewbyothers, Columns.VIEWBYOTHERS);
			});
		}

		/// <summary>
		/// Override if instead of using the table's column, we want to use the LegacyKeys table for increment numeric keys.
		/// Useful for backwards compatibility.
		/// </summary>
		/// <param name="dataSourceName">The legacy source of a value.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{

		}


		/// <summary>
		/// Indicates this object uses a non-standard key generation key.  If used, the standard MAXNUM system of key generation will be ignored..
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

	}
}
