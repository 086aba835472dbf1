using System;
using Meldanix.Data;
using FenteLor;
namespace FenteLor
{
	/// <summary>
	/// One criteria row attached to a product through ecproductnum. It has its own primary key,
	/// generated separately from the product key.
	/// </summary>
	[Serializable]
	public sealed class ecproductitem : DataObject
	{
		/// <summary>
		/// Built once per type and kept out of serialization. The nested Columns class reads it
		/// when that class is first used.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Handles for every column. The names must match the ColumnDefinition entries in
		/// initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ECPRODUCTITEMNUM = DatabaseColumn.Create<IntegerColumn>("ecproductitemnum", _tableDef);
			public static readonly IntegerColumn ECPRODUCTNUM = DatabaseColumn.Create<IntegerColumn>("ecproductnum", _tableDef);
			public static readonly CharColumn ECNAME = DatabaseColumn.Create<CharColumn>("ecname", _tableDef);
			public static readonly IntegerColumn ECKWITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("eckwitemtypenum", _tableDef);
			public static readonly CharColumn ECKWITEMVALUE = DatabaseColumn.Create<CharColumn>("eckwitemvalue", _tableDef);
			public static readonly CharColumn ECKWITEMRVALUE = DatabaseColumn.Create<CharColumn>("eckwitemrvalue", _tableDef);
			public static readonly IntegerColumn ECOPERATOR = DatabaseColumn.Create<IntegerColumn>("ecoperator", _tableDef);
			public static readonly CharColumn ECVALIDATE = DatabaseColumn.Create<CharColumn>("ecvalidate", _tableDef);
			public static readonly CharColumn ECDESC = DatabaseColumn.Create<CharColumn>("ecdesc", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// The full column set, in the same order as initTableDef and InitializeColumns. Keep
			/// all three in step when adding or removing a column.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				ECPRODUCTITEMNUM,
				ECPRODUCTNUM,
				ECNAME,
				ECKWITEMTYPENUM,
				ECKWITEMVALUE,
				ECKWITEMRVALUE,
				ECOPERATOR,
				ECVALIDATE,
				ECDESC,
				FLAGS
			);
		}
		
		/// <summary>
		/// The string names passed to setFieldIfDifferent. A mismatch with the table definition
		/// would record changes under a column name the table does not have.
		/// </summary>
		public static class ColumnNames
		{
			public const string ECPRODUCTITEMNUM = "ecproductitemnum";
			public const string ECPRODUCTNUM = "ecproductnum";
			public const string ECNAME = "ecname";
			public const string ECKWITEMTYPENUM = "eckwitemtypenum";
			public const string ECKWITEMVALUE = "eckwitemvalue";
			public const string ECKWITEMRVALUE = "eckwitemrvalue";
			public const string ECOPERATOR = "ecoperator";
			public const string ECVALIDATE = "ecvalidate";
			public const string ECDESC = "ecdesc";
			public const string FLAGS = "flags";
		}
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _ecproductitemnum;
		private long _ecproductnum;
		/// <summary>
		/// All string columns start from the shared default string instead of null.
		/// </summary>
		private string _ecname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _eckwitemtypenum;
		private string _eckwitemvalue = Common.Default.ONBASE_DEFAULT_STRING;
		private string _eckwitemrvalue = Common.Default.ONBASE_DEFAULT_STRING;
		private long _ecoperator;
		private string _ecvalidate = Common.Default.ONBASE_DEFAULT_STRING;
		private string _ecdesc = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;

		/// <summary>
		/// Gets or sets the 'ecproductitemnum' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.Int64"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Integer"/></br>
		/// </value>
		public long ecproductitemnum
		{
			get { return _ecproductitemnum; }
			set { setFieldIfDifferent(ref _ecproductitemnum, value, ColumnNames.ECPRODUCTITEMNUM); }
		}

		/// <summary>
		/// Gets or sets the 'ecproductnum' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.Int64"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Integer"/></br>
		/// </value>
		public long ecproductnum
		{
			get { return _ecproductnum; }
			set { setFieldIfDifferent(ref _ecproductnum, value, ColumnNames.ECPRODUCTNUM); }
		}

		/// <summary>
		/// Gets or sets the 'ecname' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.String"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Char"/></br>
		/// <br>Max Length: 50</br>
		/// </value>
		public string ecname
		{
			get { return _ecname; }
			set { setFieldIfDifferent(ref _ecname, value, ColumnNames.ECNAME); }
		}

		/// <summary>
		/// Gets or sets the 'eckwitemtypenum' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.Int64"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Integer"/></br>
		/// </value>
		public long eckwitemtypenum
		{
			get { return _eckwitemtypenum; }
			set { setFieldIfDifferent(ref _eckwitemtypenum, value, ColumnNames.ECKWITEMTYPENUM); }
		}

		/// <summary>
		/// Gets or sets the 'eckwitemvalue' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.String"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Char"/></br>
		/// <br>Max Length: 50</br>
		/// </value>
		public string eckwitemvalue
		{
			get { return _eckwitemvalue; }
			set { setFieldIfDifferent(ref _eckwitemvalue, value, ColumnNames.ECKWITEMVALUE); }
		}

		/// <summary>
		/// Gets or sets the 'eckwitemrvalue' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.String"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Char"/></br>
		/// <br>Max Length: 50</br>
		/// </value>
		public string eckwitemrvalue
		{
			get { return _eckwitemrvalue; }
			set { setFieldIfDifferent(ref _eckwitemrvalue, value, ColumnNames.ECKWITEMRVALUE); }
		}

		/// <summary>
		/// Gets or sets the 'ecoperator' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.Int64"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Integer"/></br>
		/// </value>
		public long ecoperator
		{
			get { return _ecoperator; }
			set { setFieldIfDifferent(ref _ecoperator, value, ColumnNames.ECOPERATOR); }
		}

		/// <summary>
		/// Gets or sets the 'ecvalidate' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.String"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Char"/></br>
		/// <br>Max Length: 100</br>
		/// </value>
		public string ecvalidate
		{
			get { return _ecvalidate; }
			set { setFieldIfDifferent(ref _ecvalidate, value, ColumnNames.ECVALIDATE); }
		}

		/// <summary>
		/// Gets or sets the 'ecdesc' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.String"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Char"/></br>
		/// <br>Max Length: 250</br>
		/// </value>
		public string ecdesc
		{
			get { return _ecdesc; }
			set { setFieldIfDifferent(ref _ecdesc, value, ColumnNames.ECDESC); }
		}

		/// <summary>
		/// Gets or sets the 'flags' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.Int64"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Integer"/></br>
		/// </value>
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				// The cached type name is the same as the table name only while the class keeps
				// its current name.
				return _tableName ?? (_tableName = typeof(ecproductitem).Name);
			}
		}
			
		/// <summary>
		/// Maps each field by reference. Any column omitted here is neither loaded nor saved.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _ecproductitemnum, Columns.ECPRODUCTITEMNUM);
				objectMapper.MapColumn(ref _ecproductnum, Columns.ECPRODUCTNUM);
				objectMapper.MapColumn(ref _ecname, Columns.ECNAME);
				objectMapper.MapColumn(ref _eckwitemtypenum, Columns.ECKWITEMTYPENUM);
				objectMapper.MapColumn(ref _eckwitemvalue, Columns.ECKWITEMVALUE);
				objectMapper.MapColumn(ref _eckwitemrvalue, Columns.ECKWITEMRVALUE);
				objectMapper.MapColumn(ref _ecoperator, Columns.ECOPERATOR);
				objectMapper.MapColumn(ref _ecvalidate, Columns.ECVALIDATE);
				objectMapper.MapColumn(ref _ecdesc, Columns.ECDESC);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// A key is generated only while ecproductitemnum is 0, and any existing value is left
		/// unchanged. Because 0 marks an unassigned row, it cannot serve as a stored key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (ecproductitemnum == 0)
			{
				// Requesting a maxnum key for ecproductitemnum
				// Assigned through the property, so the generated key is tracked as a change.
				ecproductitemnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ECProductItemNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#region "Table Definition"
		/// <summary>
		/// Column positions are used by index in the key settings and in the index list, so the
		/// array order is significant.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnArray = new ColumnDefinition[] { new ColumnDefinition("ecproductitemnum", DataType.Integer)
	, new ColumnDefinition("ecproductnum", DataType.Integer)
	, new ColumnDefinition("ecname", DataType.Char, 50)
	, new ColumnDefinition("eckwitemtypenum", DataType.Integer)
	, new ColumnDefinition("eckwitemvalue", DataType.Char, 50)
	, new ColumnDefinition("eckwitemrvalue", DataType.Char, 50)
	, new ColumnDefinition("ecoperator", DataType.Integer)
	, new ColumnDefinition("ecvalidate", DataType.Char, 100)
	, new ColumnDefinition("ecdesc", DataType.Char, 250)
	, new ColumnDefinition("flags", DataType.Integer) };
			// The single primary key column, supplied by the legacy generator with IsIdentity
			// false. Its MaxNumKey pairs with LegacyKeys.ECProductItemNum in SetMaxnumKey.
			columnArray[0].Property = "_ecproductitemnum"; columnArray[0].IsPrimary = true; columnArray[0].IsIdentity = false; columnArray[0].MaxNumKey = 603;
			columnArray[1].Property = "_ecproductnum"; columnArray[1].IsPrimary = false; columnArray[1].IsIdentity = false; columnArray[1].MaxNumKey = 0;
			columnArray[2].Property = "_ecname"; columnArray[2].IsPrimary = false; columnArray[2].IsIdentity = false; columnArray[2].MaxNumKey = 0;
			columnArray[3].Property = "_eckwitemtypenum"; columnArray[3].IsPrimary = false; columnArray[3].IsIdentity = false; columnArray[3].MaxNumKey = 0;
			columnArray[4].Property = "_eckwitemvalue"; columnArray[4].IsPrimary = false; columnArray[4].IsIdentity = false; columnArray[4].MaxNumKey = 0;
			columnArray[5].Property = "_eckwitemrvalue"; columnArray[5].IsPrimary = false; columnArray[5].IsIdentity = false; columnArray[5].MaxNumKey = 0;
			columnArray[6].Property = "_ecoperator"; columnArray[6].IsPrimary = false; columnArray[6].IsIdentity = false; columnArray[6].MaxNumKey = 0;
			columnArray[7].Property = "_ecvalidate"; columnArray[7].IsPrimary = false; columnArray[7].IsIdentity = false; columnArray[7].MaxNumKey = 0;
			columnArray[8].Property = "_ecdesc"; columnArray[8].IsPrimary = false; columnArray[8].IsIdentity = false; columnArray[8].MaxNumKey = 0;
			columnArray[9].Property = "_flags"; columnArray[9].IsPrimary = false; columnArray[9].IsIdentity = false; columnArray[9].MaxNumKey = 0;
			
			// Only the primary key is indexed, and that index is unique. No index is defined on
			// ecproductnum, so finding the items for one product cannot use an index from this
			// definition.
			IndexDefinition[] indexArray = new IndexDefinition[]{
				new IndexDefinition("ecproductitem1", new ColumnDefinition[]{ columnArray[0] }, DbSpace.DranerelIndex) {IsUnique = true} };
			return new TableDefinition(
				tableName: "ecproductitem",
				columns: columnArray,
				indexes: indexArray,
				dbspace: DbSpace.DranerelIndex,
				dataObjectType: typeof(FenteLor.ecproductitem),
				schemaName: "dranerel");
		} // END: initTableDef()

		#endregion
	}
}
