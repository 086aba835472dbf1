using System;
using Meldanix.Data;
using FenteLor;
namespace FenteLor
{
	[Serializable]
	public sealed class ecproduct : DataObject
	{
		/// <summary>
		/// The table definition is built once per type and is excluded from serialization. It is
		/// declared ahead of the nested column classes, which read it when they are first touched.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Typed column handles, all bound to this type's table definition. Each name must match a
		/// ColumnDefinition name in initTableDef, or the handle will refer to a column the table
		/// does not have.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ECPRODUCTNUM = DatabaseColumn.Create<IntegerColumn>("ecproductnum", _tableDef);
			public static readonly CharColumn ECPRODUCTNAME = DatabaseColumn.Create<CharColumn>("ecproductname", _tableDef);
			public static readonly CharColumn ECPRODUCTDESC = DatabaseColumn.Create<CharColumn>("ecproductdesc", _tableDef);
			public static readonly IntegerColumn ECSTORENUM = DatabaseColumn.Create<IntegerColumn>("ecstorenum", _tableDef);
			public static readonly IntegerColumn QUERYNUM = DatabaseColumn.Create<IntegerColumn>("querynum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn ECDEFAULTACTIONNUM = DatabaseColumn.Create<IntegerColumn>("ecdefaultactionnum", _tableDef);
			public static readonly IntegerColumn ECPREVIEWACTIONNUM = DatabaseColumn.Create<IntegerColumn>("ecpreviewactionnum", _tableDef);
			/// <summary>
			/// The full column set, in the same order as the column definitions and the mapping in
			/// InitializeColumns. Add any new column to all three places.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				ECPRODUCTNUM,
				ECPRODUCTNAME,
				ECPRODUCTDESC,
				ECSTORENUM,
				QUERYNUM,
				FLAGS,
				SEQNUM,
				ECDEFAULTACTIONNUM,
				ECPREVIEWACTIONNUM
			);
		}
		
		/// <summary>
		/// Plain string forms of the column names, used as the change-tracking key in the property
		/// setters. These must stay equal to the names in initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string ECPRODUCTNUM = "ecproductnum";
			public const string ECPRODUCTNAME = "ecproductname";
			public const string ECPRODUCTDESC = "ecproductdesc";
			public const string ECSTORENUM = "ecstorenum";
			public const string QUERYNUM = "querynum";
			public const string FLAGS = "flags";
			public const string SEQNUM = "seqnum";
			public const string ECDEFAULTACTIONNUM = "ecdefaultactionnum";
			public const string ECPREVIEWACTIONNUM = "ecpreviewactionnum";
		}
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _ecproductnum;
		/// <summary>
		/// String fields start at the shared default string rather than null, so a new record that
		/// is never assigned still carries that default.
		/// </summary>
		private string _ecproductname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _ecproductdesc = Common.Default.ONBASE_DEFAULT_STRING;
		private long _ecstorenum;
		private long _querynum;
		private long _flags;
		private long _seqnum;
		private long _ecdefaultactionnum;
		private long _ecpreviewactionnum;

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
			// The setter goes through setFieldIfDifferent with the column name. Assigning the
			// value the field already holds goes through the same path as any other change.
			set { setFieldIfDifferent(ref _ecproductnum, value, ColumnNames.ECPRODUCTNUM); }
		}

		/// <summary>
		/// Gets or sets the 'ecproductname' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.String"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Char"/></br>
		/// <br>Max Length: 50</br>
		/// </value>
		public string ecproductname
		{
			get { return _ecproductname; }
			set { setFieldIfDifferent(ref _ecproductname, value, ColumnNames.ECPRODUCTNAME); }
		}

		/// <summary>
		/// Gets or sets the 'ecproductdesc' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.String"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Char"/></br>
		/// <br>Max Length: 250</br>
		/// </value>
		public string ecproductdesc
		{
			get { return _ecproductdesc; }
			set { setFieldIfDifferent(ref _ecproductdesc, value, ColumnNames.ECPRODUCTDESC); }
		}

		/// <summary>
		/// Gets or sets the 'ecstorenum' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.Int64"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Integer"/></br>
		/// </value>
		public long ecstorenum
		{
			get { return _ecstorenum; }
			set { setFieldIfDifferent(ref _ecstorenum, value, ColumnNames.ECSTORENUM); }
		}

		/// <summary>
		/// Gets or sets the 'querynum' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.Int64"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Integer"/></br>
		/// </value>
		public long querynum
		{
			get { return _querynum; }
			set { setFieldIfDifferent(ref _querynum, value, ColumnNames.QUERYNUM); }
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

		/// <summary>
		/// Gets or sets the 'seqnum' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.Int64"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Integer"/></br>
		/// </value>
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM); }
		}

		/// <summary>
		/// Gets or sets the 'ecdefaultactionnum' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.Int64"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Integer"/></br>
		/// </value>
		public long ecdefaultactionnum
		{
			get { return _ecdefaultactionnum; }
			set { setFieldIfDifferent(ref _ecdefaultactionnum, value, ColumnNames.ECDEFAULTACTIONNUM); }
		}

		/// <summary>
		/// Gets or sets the 'ecpreviewactionnum' column value.
		/// </summary>
		/// <value>
		/// <br>Type: <see cref="System.Int64"/></br>
		/// <br>Native Type: <see cref="Meldanix.Data.DataType.Integer"/></br>
		/// </value>
		public long ecpreviewactionnum
		{
			get { return _ecpreviewactionnum; }
			set { setFieldIfDifferent(ref _ecpreviewactionnum, value, ColumnNames.ECPREVIEWACTIONNUM); }
		}

		private static string _tableName;
		/// <summary>
		/// Lazily cached type name. It matches the "ecproduct" name given to the table definition
		/// only while the class name and the table name stay the same.
		/// </summary>
		public static string TableName
		{
			get
			{
				return _tableName ?? (_tableName = typeof(ecproduct).Name);
			}
		}
			
		/// <summary>
		/// Binds each backing field by reference to its column. A field left out here is never
		/// filled from or written to its column.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _ecproductnum, Columns.ECPRODUCTNUM);
				objectMapper.MapColumn(ref _ecproductname, Columns.ECPRODUCTNAME);
				objectMapper.MapColumn(ref _ecproductdesc, Columns.ECPRODUCTDESC);
				objectMapper.MapColumn(ref _ecstorenum, Columns.ECSTORENUM);
				objectMapper.MapColumn(ref _querynum, Columns.QUERYNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _ecdefaultactionnum, Columns.ECDEFAULTACTIONNUM);
				objectMapper.MapColumn(ref _ecpreviewactionnum, Columns.ECPREVIEWACTIONNUM);
			});
		}

		/// <summary>
		/// Assigns a primary key only when ecproductnum is still 0. A nonzero value, whether set by
		/// the caller or loaded from a row, is kept, so calling this again does not change the key.
		/// Zero therefore means "not yet keyed", and no real record can use 0 as its key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (ecproductnum == 0)
			{
				// Requesting a maxnum key for ecproductnum
				// Goes through the property setter, so the new key is recorded as a field change.
				ecproductnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ECProductNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#region "Table Definition"
		/// <summary>
		/// Describes the table: columns in mapping order, key settings for each column, indexes and
		/// storage space. Array positions are referenced by index below, so reordering the columns
		/// means updating every columnArray[n] that follows.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnArray = new ColumnDefinition[] { new ColumnDefinition("ecproductnum", DataType.Integer)
	, new ColumnDefinition("ecproductname", DataType.Char, 50)
	, new ColumnDefinition("ecproductdesc", DataType.Char, 250)
	, new ColumnDefinition("ecstorenum", DataType.Integer)
	, new ColumnDefinition("querynum", DataType.Integer)
	, new ColumnDefinition("flags", DataType.Integer)
	, new ColumnDefinition("seqnum", DataType.Integer)
	, new ColumnDefinition("ecdefaultactionnum", DataType.Integer)
	, new ColumnDefinition("ecpreviewactionnum", DataType.Integer) };
			// Only the first column is the primary key, and it is filled by the legacy key
			// generator rather than by the database, since IsIdentity is false. Its MaxNumKey
			// value pairs with the LegacyKeys entry used in SetMaxnumKey.
			columnArray[0].Property = "_ecproductnum"; columnArray[0].IsPrimary = true; columnArray[0].IsIdentity = false; columnArray[0].MaxNumKey = 479;
			columnArray[1].Property = "_ecproductname"; columnArray[1].IsPrimary = false; columnArray[1].IsIdentity = false; columnArray[1].MaxNumKey = 0;
			columnArray[2].Property = "_ecproductdesc"; columnArray[2].IsPrimary = false; columnArray[2].IsIdentity = false; columnArray[2].MaxNumKey = 0;
			columnArray[3].Property = "_ecstorenum"; columnArray[3].IsPrimary = false; columnArray[3].IsIdentity = false; columnArray[3].MaxNumKey = 0;
			columnArray[4].Property = "_querynum"; columnArray[4].IsPrimary = false; columnArray[4].IsIdentity = false; columnArray[4].MaxNumKey = 0;
			columnArray[5].Property = "_flags"; columnArray[5].IsPrimary = false; columnArray[5].IsIdentity = false; columnArray[5].MaxNumKey = 0;
			columnArray[6].Property = "_seqnum"; columnArray[6].IsPrimary = false; columnArray[6].IsIdentity = false; columnArray[6].MaxNumKey = 0;
			columnArray[7].Property = "_ecdefaultactionnum"; columnArray[7].IsPrimary = false; columnArray[7].IsIdentity = false; columnArray[7].MaxNumKey = 0;
			columnArray[8].Property = "_ecpreviewactionnum"; columnArray[8].IsPrimary = false; columnArray[8].IsIdentity = false; columnArray[8].MaxNumKey = 0;
			
			// ecproduct1 enforces unique product numbers. ecproduct2 orders rows by store and then
			// product, for lookups of a store's products. It uses positions 3 and 0, so it depends
			// on the column order above.
			IndexDefinition[] indexArray = new IndexDefinition[]{
				new IndexDefinition("ecproduct1", new ColumnDefinition[]{ columnArray[0] }, DbSpace.DranerelIndex) {IsUnique = true},
				new IndexDefinition("ecproduct2", new ColumnDefinition[]{ columnArray[3], columnArray[0] }, DbSpace.DranerelIndex) };
			return new TableDefinition(
				tableName: "ecproduct",
				columns: columnArray,
				indexes: indexArray,
				dbspace: DbSpace.DranerelIndex,
				dataObjectType: typeof(FenteLor.ecproduct),
				schemaName: "dranerel");
		} // END: initTableDef()

		#endregion
	}
}
