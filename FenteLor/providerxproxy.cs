namespace FenteLor
{

	/// <summary>
	///		Schema for C# Model and Constant-based Database objects. DO NOT EDIT.
	/// </summary>
	[global::System.Serializable]
	public sealed class providerxproxy : global::Meldanix.Data.DataObject
	{

		#region Table definition

		/// <summary>
		/// Static class for Column access (Intellisense friendly)
		/// </summary>
		public static class Columns
		{
			public static readonly global::Meldanix.Data.IntegerColumn PROVUSERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("provusernum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn PROXYUSERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("proxyusernum", _tableDef);
			public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(PROVUSERNUM, PROXYUSERNUM);
		}

		/// <summary>
		/// Static class for Column access (Intellisense friendly)
		/// </summary>
		public static class ColumnNames
		{
			public const string PROVUSERNUM = "provusernum";
			public const string PROXYUSERNUM = "proxyusernum";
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
				new global::Meldanix.Data.ColumnDefinition("provusernum", global::Meldanix.Data.DataType.Integer) { Property = "_provusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new global::Meldanix.Data.ColumnDefinition("proxyusernum", global::Meldanix.Data.DataType.Integer) { Property = "_proxyusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			var indexes = new global::Meldanix.Data.IndexDefinition[]
			{
				new global::Meldanix.Data.IndexDefinition("providerxproxy1", new []{columns[1]}, global::Meldanix.Data.DbSpace.Dranerel),
			};
			return new global::Meldanix.Data.TableDefinition("providerxproxy", columns, indexes, global::Meldanix.Data.DbSpace.Dranerel, typeof(providerxproxy), "dranerel");
		}
		#endregion


		private long _provusernum;

		public long provusernum
		{
			get { return _provusernum; }
			set { setFieldIfDifferent(ref _provusernum, value, "provusernum"); }
		}

		private long _proxyusernum;

		public long proxyusernum
		{
			get { return _proxyusernum; }
			set { setFieldIfDifferent(ref _proxyusernum, value, "proxyusernum"); }
		}




		public providerxproxy()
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
					_tableName = typeof(providerxproxy).Name;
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
				objectMapper.MapColumn(ref _provusernum, Columns.PROVUSERNUM);
				objectMapper.MapColumn(ref _proxyusernum, Columns.PROXYUSERNUM);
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
