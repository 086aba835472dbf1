namespace FenteLor
{

	/// <summary>
	///		Schema for C# Model and Constant-based Database objects. DO NOT EDIT.
	/// </summary>
	[global::System.Serializable]
	public sealed class physicianonhold : global::Meldanix.Data.DataObject
	{

		#region Table definition

		/// <summary>
		/// Static class for Column access (Intellisense friendly)
		/// </summary>
		public static class Columns
		{
			public static readonly global::Meldanix.Data.IntegerColumn PHYSUSERNUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("physusernum", _tableDef);
			public static readonly global::Meldanix.Data.CharColumn REASONTEXT = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("reasontext", _tableDef);
			public static readonly global::Meldanix.Data.DateTimeColumn STARTDATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("startdate", _tableDef);
			public static readonly global::Meldanix.Data.DateTimeColumn ENDDATE = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.DateTimeColumn>("enddate", _tableDef);
			public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create(PHYSUSERNUM, REASONTEXT, STARTDATE, ENDDATE);
		}

		/// <summary>
		/// Static class for Column access (Intellisense friendly)
		/// </summary>
		public static class ColumnNames
		{
			public const string PHYSUSERNUM = "physusernum";
			public const string REASONTEXT = "reasontext";
			public const string STARTDATE = "startdate";
			public const string ENDDATE = "enddate";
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
				new global::Meldanix.Data.ColumnDefinition("physusernum", global::Meldanix.Data.DataType.Integer) { Property = "_physusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new global::Meldanix.Data.ColumnDefinition("reasontext", global::Meldanix.Data.DataType.Char, 255) { Property = "_reasontext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new global::Meldanix.Data.ColumnDefinition("startdate", global::Meldanix.Data.DataType.DateTime) { Property = "_startdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new global::Meldanix.Data.ColumnDefinition("enddate", global::Meldanix.Data.DataType.DateTime) { Property = "_enddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};
			var indexes = new global::Meldanix.Data.IndexDefinition[]
			{
				new global::Meldanix.Data.IndexDefinition("physicianonhold1", new []{columns[0]}, global::Meldanix.Data.DbSpace.Ph1IndexName),
			};
			return new global::Meldanix.Data.TableDefinition("physicianonhold", columns, indexes, global::Meldanix.Data.DbSpace.Ph1IndexName, typeof(physicianonhold), "dranerel");
		}
		#endregion


		private long _physusernum;

		public long physusernum
		{
			get { return _physusernum; }
			set { setFieldIfDifferent(ref _physusernum, value, "physusernum"); }
		}

		private string _reasontext = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string reasontext
		{
			get { return _reasontext; }
			set { setFieldIfDifferent(ref _reasontext, value, "reasontext"); }
		}

		private global::System.DateTime _startdate = global::FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		public global::System.DateTime startdate
		{
			get { return _startdate; }
			set { setFieldIfDifferent(ref _startdate, value, "startdate"); }
		}

		private global::System.DateTime _enddate = global::FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		public global::System.DateTime enddate
		{
			get { return _enddate; }
			set { setFieldIfDifferent(ref _enddate, value, "enddate"); }
		}




		public physicianonhold()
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
					_tableName = typeof(physicianonhold).Name;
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
				objectMapper.MapColumn(ref _physusernum, Columns.PHYSUSERNUM);
				objectMapper.MapColumn(ref _reasontext, Columns.REASONTEXT);
				objectMapper.MapColumn(ref _startdate, Columns.STARTDATE);
				objectMapper.MapColumn(ref _enddate, Columns.ENDDATE);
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
