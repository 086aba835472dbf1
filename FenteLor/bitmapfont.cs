using System;




using Meldanix.Data;






namespace FenteLor
{
	/// <summary>
	/// GENERATED CODE... DO NOT MODIFY
	/// </summary>
	[Serializable]
	public sealed class bitmapfont
		: DataObject
	{
		/// <summary>
		/// Properties that can be used in queries
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Column for fontsetname
			/// </summary>
			public static readonly CharColumn FONTSETNAME = DatabaseColumn.Create<CharColumn>(bitmapfont.ColumnNames.FONTSETNAME, _tableDef);

			/// <summary>
			/// Column for seqnum
			/// </summary>
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(bitmapfont.ColumnNames.SEQNUM, _tableDef);

			/// <summary>
			/// Column for rotationflag
			/// </summary>
			public static readonly IntegerColumn ROTATIONFLAG = DatabaseColumn.Create<IntegerColumn>(bitmapfont.ColumnNames.ROTATIONFLAG, _tableDef);

			/// <summary>
			/// Column for bitmaprasterdata
			/// </summary>
			public static readonly VarcharColumn BITMAPRASTERDATA = DatabaseColumn.Create<VarcharColumn>(bitmapfont.ColumnNames.BITMAPRASTERDATA, _tableDef);

			/// <summary>
			/// Column for flags
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(bitmapfont.ColumnNames.FLAGS, _tableDef);

			/// <summary>
			/// AllColumns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
				{
					FONTSETNAME
					, SEQNUM
					, ROTATIONFLAG
					, BITMAPRASTERDATA
					, FLAGS
				});
		}
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// fontsetname
			/// </summary>
			public const string FONTSETNAME = "fontsetname";

			/// <summary>
			/// seqnum
			/// </summary>
			public const string SEQNUM = "seqnum";

			/// <summary>
			/// rotationflag
			/// </summary>
			public const string ROTATIONFLAG = "rotationflag";

			/// <summary>
			/// bitmaprasterdata
			/// </summary>
			public const string BITMAPRASTERDATA = "bitmaprasterdata";

			/// <summary>
			/// flags
			/// </summary>
			public const string FLAGS = "flags";
		}

		#region Construction
		/// <summary>
		/// Public parameterless constructor; both string fields start at the shared default string.
		/// </summary>
		public bitmapfont()
		{
		}
		#endregion

		#region Properties.
		/// <summary>
		/// Part of the composite primary key with seqnum. It is Char(10), so longer names exceed
		/// the defined width.
		/// </summary>
		private string _fontsetname = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public string fontsetname
		{
			get { return _fontsetname; }
			set { base.setFieldIfDifferent(ref _fontsetname, value, ColumnNames.FONTSETNAME); }
		}

		/// <summary>
		/// Second half of the primary key: one font set holds many rows, told apart by seqnum.
		/// </summary>
		private long _seqnum;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public long seqnum
		{
			get { return _seqnum; }
			set { base.setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM); }
		}

		private long _rotationflag;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public long rotationflag
		{
			get { return _rotationflag; }
			set { base.setFieldIfDifferent(ref _rotationflag, value, ColumnNames.ROTATIONFLAG); }
		}

		/// <summary>
		/// Defined as Varchar(64000); raster data longer than that does not fit one row.
		/// </summary>
		private string _bitmaprasterdata = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public string bitmaprasterdata
		{
			get { return _bitmaprasterdata; }
			set { base.setFieldIfDifferent(ref _bitmaprasterdata, value, ColumnNames.BITMAPRASTERDATA); }
		}

		private long _flags;
		/// <summary>
		/// GENERATED CODE... DO NOT MODIFY
		/// </summary>
		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
		}
		#endregion

		#region Standard Methods.
		/// <summary>
		/// Table name constant.  Links DataObject name to real database table name.
		/// </summary>
		/// <example>
		/// <code>bitmapfont.TableName // "bitmapfont"</code>
		/// </example>
		public static string TableName
		{
			get
			{
				// The lazy name must stay equal to the fixed "bitmapfont" in initTableDef.
				if (_tableName == null)
				{
					// Pulled from the object so easy to rename
					_tableName = typeof(bitmapfont).Name;
				}
				return _tableName;
			}
		}
		// Needed for the Table Name
		private static string _tableName = null;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Both key fields are bound like the others; the mapper writes them by ref, past the
			// tracking setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _fontsetname, Columns.FONTSETNAME);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _rotationflag, Columns.ROTATIONFLAG);
				objectMapper.MapColumn(ref _bitmaprasterdata, Columns.BITMAPRASTERDATA);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);

			});
		}
		/// <summary>
		/// Empty: the key is the caller-supplied (fontsetname, seqnum) pair, and no MaxNumKey is
		/// set.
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
		#endregion

		#region Table Definition
		/// <summary>
		/// Initialized before Columns is used, because Columns reads it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef()
		{
			TableDefinition tableDef;
			ColumnDefinition[] columns;
			IndexDefinition[] indexes;
			// Index bitmapfont1 uses positions 0 and 1, so these two entries must stay first and
			// in this order.
			columns = new ColumnDefinition[5]
				{
				new ColumnDefinition("fontsetname", DataType.Char, 10)
					{
						// Both fontsetname and seqnum have IsPrimary true, which forms a
						// two-column key.
						Property = "_fontsetname"
						,IsPrimary = true
						,IsIdentity = false
						,MaxNumKey = 0
					}
				,new ColumnDefinition("seqnum", DataType.Integer)
					{
						Property = "_seqnum"
						,IsPrimary = true
						,IsIdentity = false
						,MaxNumKey = 0
					}
				,new ColumnDefinition("rotationflag", DataType.Integer)
					{
						Property = "_rotationflag"
						,IsPrimary = false
						,IsIdentity = false
						,MaxNumKey = 0
					}
				,new ColumnDefinition("bitmaprasterdata", DataType.Varchar, 64000)
					{
						Property = "_bitmaprasterdata"
						,IsPrimary = false
						,IsIdentity = false
						,MaxNumKey = 0
					}
				,new ColumnDefinition("flags", DataType.Integer)
					{
						Property = "_flags"
						,IsPrimary = false
						,IsIdentity = false
						,MaxNumKey = 0
					}
				};
			// The index mirrors the primary key order (fontsetname, then seqnum). Lookups by font
			// set alone can use its leading column.
			indexes = new IndexDefinition[1]
				{new IndexDefinition(
					"bitmapfont1",
					new ColumnDefinition[] {
		columns[0] // fontsetname
		, columns[1] // seqnum
					},
					DbSpace.Default
					)};
			tableDef = new TableDefinition(
				"bitmapfont",
				columns,
				indexes,
				DbSpace.Default,
				typeof(bitmapfont),
				"dranerel"
				);
			return tableDef;
		}
		#endregion
	}
}
