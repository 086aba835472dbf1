namespace FenteLor
{
	using System;
	using Meldanix.Data;
	/// <summary>
	/// Defines Document Type extensions, that ones that do not follow the standard pattern for retrieving or saving records.
	/// </summary>
	[Serializable]
	public sealed class doctypeext : DataObject
	{
		/// <summary><para>Gets the table definition object that describes the doctypeext table.</para></summary>
		/// <returns>The TableDefinition object that contains the definition of the doctypeext table.</returns>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// Every instance returns the one shared definition built when the type is first used,
			// so changes to it affect all doctypeext records.
			return doctypeext._tableDef;
		}
		/// <summary>
		/// Holds a document type number. The matching column is SmallInt, so values outside the
		/// SmallInt range cannot be stored even though the field is a long.
		/// </summary>
		private long _itemtypenum;
		/// <summary>
		/// Gets or sets the itemtypenum property for the doctypeext type.
		/// The itemtypenum property type is long.
		/// </summary>
		public long itemtypenum
		{
			// A plain read with no side effects. Only the setter takes part in change tracking.
			get
			{
				return this._itemtypenum;
			}
			set
			{
				// The name passed here must match the property name. Unchanged values are handed
				// to the base class too, which compares them before recording a change.
				base.setFieldIfDifferent<long>(ref this._itemtypenum, value, "itemtypenum");
			}
		}
		/// <summary>
		/// Stored as SmallInt despite the long field. This applies to every numeric column in this
		/// table.
		/// </summary>
		private long _delafter;
		/// <summary>
		/// Gets or sets the delafter property for the doctypeext type.
		/// The delafter property type is long.
		/// </summary>
		public long delafter
		{
			get
			{
				return this._delafter;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._delafter, value, "delafter");
			}
		}
		/// <summary>
		/// Starts at the shared default string rather than null, so an unset name still has a value
		/// to save. The column allows up to 150 characters.
		/// </summary>
		private string _printautoname = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Gets or sets the printautoname property for the doctypeext type.
		/// The printautoname property type is string.
		/// </summary>
		public string printautoname
		{
			get
			{
				return this._printautoname;
			}
			set
			{
				base.setFieldIfDifferent<String>(ref this._printautoname, value, "printautoname");
			}
		}
		private long _bitmapnum;
		/// <summary>
		/// Gets or sets the bitmapnum property for the doctypeext type.
		/// The bitmapnum property type is long.
		/// </summary>
		public long bitmapnum
		{
			get
			{
				return this._bitmapnum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._bitmapnum, value, "bitmapnum");
			}
		}
		private long _iconnum;
		/// <summary>
		/// Gets or sets the iconnum property for the doctypeext type.
		/// The iconnum property type is long.
		/// </summary>
		public long iconnum
		{
			get
			{
				return this._iconnum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._iconnum, value, "iconnum");
			}
		}
		private long _ocritemtype;
		/// <summary>
		/// Gets or sets the ocritemtype property for the doctypeext type.
		/// The ocritemtype property type is long.
		/// </summary>
		public long ocritemtype
		{
			get
			{
				return this._ocritemtype;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._ocritemtype, value, "ocritemtype");
			}
		}
		private long _apiitemtypenum;
		/// <summary>
		/// Gets or sets the apiitemtypenum property for the doctypeext type.
		/// The apiitemtypenum property type is long.
		/// </summary>
		public long apiitemtypenum
		{
			get
			{
				return this._apiitemtypenum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._apiitemtypenum, value, "apiitemtypenum");
			}
		}
		private long _ocrformatnum;
		/// <summary>
		/// Gets or sets the ocrformatnum property for the doctypeext type.
		/// The ocrformatnum property type is long.
		/// </summary>
		public long ocrformatnum
		{
			get
			{
				return this._ocrformatnum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._ocrformatnum, value, "ocrformatnum");
			}
		}
		private long _delkeytypenum;
		/// <summary>
		/// Gets or sets the delkeytypenum property for the doctypeext type.
		/// The delkeytypenum property type is long.
		/// </summary>
		public long delkeytypenum
		{
			get
			{
				return this._delkeytypenum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._delkeytypenum, value, "delkeytypenum");
			}
		}
		private long _relcategorynum;
		/// <summary>
		/// Gets or sets the relcategorynum property for the doctypeext type.
		/// The relcategorynum property type is long.
		/// </summary>
		public long relcategorynum
		{
			get
			{
				return this._relcategorynum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._relcategorynum, value, "relcategorynum");
			}
		}
		private long _redactitemnum;
		/// <summary>
		/// Gets or sets the redactitemnum property for the doctypeext type.
		/// The redactitemnum property type is long.
		/// </summary>
		public long redactitemnum
		{
			get
			{
				return this._redactitemnum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._redactitemnum, value, "redactitemnum");
			}
		}
		/// <summary>
		/// Starts at the shared default string. The column allows only 35 characters, far fewer
		/// than printautoname's 150, so longer values do not fit.
		/// </summary>
		private string _itemdataname = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Gets or sets the itemdataname property for the doctypeext type.
		/// The itemdataname property type is string.
		/// </summary>
		public string itemdataname
		{
			get
			{
				return this._itemdataname;
			}
			set
			{
				base.setFieldIfDifferent<String>(ref this._itemdataname, value, "itemdataname");
			}
		}
		private long _legacyitemtypenum;
		/// <summary>
		/// Gets or sets the legacyitemtypenum property for the doctypeext type.
		/// The legacyitemtypenum property type is long.
		/// </summary>
		public long legacyitemtypenum
		{
			get
			{
				return this._legacyitemtypenum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._legacyitemtypenum, value, "legacyitemtypenum");
			}
		}
		/// <summary>
		/// Stays null until TableName is first read.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Gets the name of the database table that stores doctypeext records.
		/// </summary>
		public static string TableName
		{
			get
			{
				// Callers racing here all compute the same value, so a double assignment does no
				// harm.
				if (doctypeext._tableName == null)
				{
					// The name comes from the class name, while initTableDef passes the literal
					// "doctypeext". Renaming the class would make TableName and the table
					// definition disagree.
					doctypeext._tableName = typeof(FenteLor.doctypeext).Name;
				}
				return doctypeext._tableName;
			}
		}
		/// <summary>
		/// Column definitions for this data object.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// The mapper gets each backing field by reference paired with its column. Every
			// persisted field needs an entry here, or it is never read from or written to the
			// database.
			builder.SetMapAction((objectMapper) =>
			{
				// The mapping list follows the same order as the columns array in initTableDef and
				// the All list. Keeping all three aligned makes an omission easy to see.
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _delafter, Columns.DELAFTER);
				objectMapper.MapColumn(ref _printautoname, Columns.PRINTAUTONAME);
				objectMapper.MapColumn(ref _bitmapnum, Columns.BITMAPNUM);
				objectMapper.MapColumn(ref _iconnum, Columns.ICONNUM);
				objectMapper.MapColumn(ref _ocritemtype, Columns.OCRITEMTYPE);
				objectMapper.MapColumn(ref _apiitemtypenum, Columns.APIITEMTYPENUM);
				objectMapper.MapColumn(ref _ocrformatnum, Columns.OCRFORMATNUM);
				objectMapper.MapColumn(ref _delkeytypenum, Columns.DELKEYTYPENUM);
				objectMapper.MapColumn(ref _relcategorynum, Columns.RELCATEGORYNUM);
				objectMapper.MapColumn(ref _redactitemnum, Columns.REDACTITEMNUM);
				objectMapper.MapColumn(ref _itemdataname, Columns.ITEMDATANAME);
				objectMapper.MapColumn(ref _legacyitemtypenum, Columns.LEGACYITEMTYPENUM);
			});
		}
		/// <summary>
		/// Performs the processing required to find the first unused key in a MaxnumKey column.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source that this object will be saved in. Passed to calls to MaxnumKeys.GetUnreservedKey.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		/// <summary>
		/// Performs the processing required to use a nonstandard method to generate new primary keys for a record.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// False means keys come from the standard path. No column here has MaxNumKey set, and
			// SetMaxnumKey is empty, so itemtypenum must be supplied by the caller.
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Initializes the table definition used for the doctypeext table.
		/// </summary>
		/// <returns>The TableDefinition object for doctypeext.</returns>
		internal static TableDefinition initTableDef()
		{
			// Each Property string names a private backing field and must match it exactly.
			// Renaming a field without updating its string breaks the link between column and
			// field.
			ColumnDefinition[] columns =
			{
				new ColumnDefinition("itemtypenum", DataType.SmallInt)
				{
					// itemtypenum is the single primary key column. It is not an identity and not
					// a MaxNumKey column, so the caller sets its value.
					Property = "_itemtypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("delafter", DataType.SmallInt)
				{
					Property = "_delafter",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("printautoname", DataType.StringFixedLength, 150)
				{
					Property = "_printautoname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("bitmapnum", DataType.SmallInt)
				{
					Property = "_bitmapnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("iconnum", DataType.SmallInt)
				{
					Property = "_iconnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("ocritemtype", DataType.SmallInt)
				{
					Property = "_ocritemtype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("apiitemtypenum", DataType.SmallInt)
				{
					Property = "_apiitemtypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("ocrformatnum", DataType.SmallInt)
				{
					Property = "_ocrformatnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("delkeytypenum", DataType.SmallInt)
				{
					Property = "_delkeytypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("relcategorynum", DataType.SmallInt)
				{
					Property = "_relcategorynum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("redactitemnum", DataType.SmallInt)
				{
					Property = "_redactitemnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("itemdataname", DataType.StringFixedLength, 35)
				{
					Property = "_itemdataname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("legacyitemtypenum", DataType.SmallInt)
				{
					Property = "_legacyitemtypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// The index covers columns[0], which is itemtypenum. If the columns array is
			// reordered, the index silently moves to a different column.
			IndexDefinition[] indexes =
			{
				new IndexDefinition("doctypeext1", new ColumnDefinition[] { columns[0] }, DbSpace.Main)
				{
					// Unique, so at most one extension row can exist per itemtypenum. A duplicate
					// insert is rejected by the database.
					IsUnique = true
				}
			};
			// The table is placed in DbSpace.Main and bound to this CLR type. The type argument
			// must stay typeof(doctypeext) so rows map back to this class.
			return new TableDefinition("doctypeext", columns, indexes, DbSpace.Main, typeof(FenteLor.doctypeext), "dranerel");
		}
		/// <summary>
		/// Initializes a new instance of the doctypeext class with default values.
		/// </summary>
		public doctypeext()
		{
		}

		/// <summary>
		/// Static reference to the table definition of this data object.
		/// </summary>
		[NonSerialized]
		static TableDefinition _tableDef = doctypeext.initTableDef();

		/// <summary>
		/// Static references to all columns.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Reference to itemtypenum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
			/// <summary>
			/// Reference to delafter column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn DELAFTER = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("delafter", _tableDef);
			/// <summary>
			/// Reference to printautoname column.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn PRINTAUTONAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("printautoname", _tableDef);
			/// <summary>
			/// Reference to bitmapnum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn BITMAPNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("bitmapnum", _tableDef);
			/// <summary>
			/// Reference to iconnum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ICONNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("iconnum", _tableDef);
			/// <summary>
			/// Reference to ocritemtype column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn OCRITEMTYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ocritemtype", _tableDef);
			/// <summary>
			/// Reference to apiitemtypenum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn APIITEMTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("apiitemtypenum", _tableDef);
			/// <summary>
			/// Reference to ocrformatnum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn OCRFORMATNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ocrformatnum", _tableDef);
			/// <summary>
			/// Reference to delkeytypenum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn DELKEYTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("delkeytypenum", _tableDef);
			/// <summary>
			/// Reference to relcategorynum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn RELCATEGORYNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("relcategorynum", _tableDef);
			/// <summary>
			/// Reference to redactitemnum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn REDACTITEMNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("redactitemnum", _tableDef);
			/// <summary>
			/// Reference to itemdataname column.
			/// </summary>
			public static readonly Meldanix.Data.CharColumn ITEMDATANAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("itemdataname", _tableDef);
			/// <summary>
			/// Reference to legacyitemtypenum column.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn LEGACYITEMTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("legacyitemtypenum", _tableDef);
			/// <summary>
			/// Reference to all columns in this data object.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMTYPENUM, DELAFTER, PRINTAUTONAME, BITMAPNUM, ICONNUM, OCRITEMTYPE, APIITEMTYPENUM, OCRFORMATNUM, DELKEYTYPENUM, RELCATEGORYNUM, REDACTITEMNUM, ITEMDATANAME, LEGACYITEMTYPENUM });
		}
		/// <summary>
		/// Static reference to all column names.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// Reference to the itemtypenum column name.
			/// </summary>
			public const string ITEMTYPENUM = "itemtypenum";
			/// <summary>
			/// Reference to the delafter column name.
			/// </summary>
			public const string DELAFTER = "delafter";
			/// <summary>
			/// Reference to the printautoname column name.
			/// </summary>
			public const string PRINTAUTONAME = "printautoname";
			/// <summary>
			/// Reference to the bitmapnum column name.
			/// </summary>
			public const string BITMAPNUM = "bitmapnum";
			/// <summary>
			/// Reference to the iconnum column name.
			/// </summary>
			public const string ICONNUM = "iconnum";
			/// <summary>
			/// Reference to the ocritemtype column name.
			/// </summary>
			public const string OCRITEMTYPE = "ocritemtype";
			/// <summary>
			/// Reference to the apiitemtypenum column name.
			/// </summary>
			public const string APIITEMTYPENUM = "apiitemtypenum";
			/// <summary>
			/// Reference to the ocrformatnum column name.
			/// </summary>
			public const string OCRFORMATNUM = "ocrformatnum";
			/// <summary>
			/// Reference to the delkeytypenum column name.
			/// </summary>
			public const string DELKEYTYPENUM = "delkeytypenum";
			/// <summary>
			/// Reference to the relcategorynum column name.
			/// </summary>
			public const string RELCATEGORYNUM = "relcategorynum";
			/// <summary>
			/// Reference to the redactitemnum column name.
			/// </summary>
			public const string REDACTITEMNUM = "redactitemnum";
			/// <summary>
			/// Reference to the itemdataname column name.
			/// </summary>
			public const string ITEMDATANAME = "itemdataname";
			/// <summary>
			/// Reference to the legacyitemtypenum column name.
			/// </summary>
			public const string LEGACYITEMTYPENUM = "legacyitemtypenum";
		}
	}
}
