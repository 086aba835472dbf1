namespace FenteLor
{

	/// <summary>
	///		Schema for C# Model and Constant-based Database objects. DO NOT EDIT.
	/// </summary>
	[global::System.Serializable]
	public sealed class providerspecialty : global::Meldanix.Data.DataObject
	{

		#region Table definition

		/// <summary>
		/// Static class for Column access (Intellisense friendly)
		/// </summary>
		public static class Columns
		{
			public static readonly global::Meldanix.Data.IntegerColumn PROVSPECIALTYNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("provspecialtynum", _tableDef);
			public static readonly global::Meldanix.Data.CharColumn PROVSPECIALTYNAME = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("provspecialtyname", _tableDef);
			public static readonly global::Meldanix.Data.CharColumn PROVSPECIALTYNAMEHL7 = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("provspecialtynamehl7", _tableDef);
			public static readonly global::Meldanix.Data.CharColumn PROVSPECIALTYDESC = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("provspecialtydesc", _tableDef);
			public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(PROVSPECIALTYNUM, PROVSPECIALTYNAME, PROVSPECIALTYNAMEHL7, PROVSPECIALTYDESC);
		}

		/// <summary>
		/// Static class for Column access (Intellisense friendly)
		/// </summary>
		public static class ColumnNames
		{
			public const string PROVSPECIALTYNUM = "provspecialtynum";
			public const string PROVSPECIALTYNAME = "provspecialtyname";
			public const string PROVSPECIALTYNAMEHL7 = "provspecialtynamehl7";
			public const string PROVSPECIALTYDESC = "provspecialtydesc";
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
				new global::Meldanix.Data.ColumnDefinition("provspecialtynum", global::Meldanix.Data.DataType.Integer) { Property = "_provspecialtynum", IsPrimary = true, IsIdentity = false, MaxNumKey = 543 },
				new global::Meldanix.Data.ColumnDefinition("provspecialtyname", global::Meldanix.Data.DataType.Char, 50) { Property = "_provspecialtyname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new global::Meldanix.Data.ColumnDefinition("provspecialtynamehl7", global::Meldanix.Data.DataType.Char, 30) { Property = "_provspecialtynamehl7", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new global::Meldanix.Data.ColumnDefinition("provspecialtydesc", global::Meldanix.Data.DataType.Char, 255) { Property = "_provspecialtydesc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			var indexes = new global::Meldanix.Data.IndexDefinition[]
			{
				new global::Meldanix.Data.IndexDefinition("providerspecialty1", new []{columns[0]}, global::Meldanix.Data.DbSpace.Dranerel) { IsUnique = true },
			};
			return new global::Meldanix.Data.TableDefinition("providerspecialty", columns, indexes, global::Meldanix.Data.DbSpace.Dranerel, typeof(providerspecialty), "dranerel");
		}
		#endregion


		private long _provspecialtynum;

		public long provspecialtynum
		{
			get { return _provspecialtynum; }
			set { setFieldIfDifferent(ref _provspecialtynum, value, "provspecialtynum"); }
		}

		private string _provspecialtyname = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string provspecialtyname
		{
			get { return _provspecialtyname; }
			set { setFieldIfDifferent(ref _provspecialtyname, value, "provspecialtyname"); }
		}

		private string _provspecialtynamehl7 = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string provspecialtynamehl7
		{
			get { return _provspecialtynamehl7; }
			set { setFieldIfDifferent(ref _provspecialtynamehl7, value, "provspecialtynamehl7"); }
		}

		private string _provspecialtydesc = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string provspecialtydesc
		{
			get { return _provspecialtydesc; }
			set { setFieldIfDifferent(ref _provspecialtydesc, value, "provspecialtydesc"); }
		}




		public providerspecialty()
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
					_tableName = typeof(providerspecialty).Name;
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
				objectMapper.MapColumn(ref _provspecialtynum, Columns.PROVSPECIALTYNUM);
				objectMapper.MapColumn(ref _provspecialtyname, Columns.PROVSPECIALTYNAME);
				objectMapper.MapColumn(ref _provspecialtynamehl7, Columns.PROVSPECIALTYNAMEHL7);
				objectMapper.MapColumn(ref _provspecialtydesc, Columns.PROVSPECIALTYDESC);
			});
		}

		/// <summary>
		/// Override if instead of using the table's column, we want to use the LegacyKeys table for increment numeric keys.
		/// Useful for backwards compatibility.
		/// </summary>
		/// <param name="dataSourceName">The legacy source of a value.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (provspecialtynum == 0)
			{
				provspecialtynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ProvSpecialtyNum);
			}
		}


		/// <summary>
		/// Indicates this object uses a non-standard key generation key.  If used, the standard MAXNUM system of key generation will be ignored..
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

	}
}
