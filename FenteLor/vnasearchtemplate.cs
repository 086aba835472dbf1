/*
 * Maps rows of the vnasearchtemplate table onto DataObject instances. initTableDef builds the
 * static definition of six integer columns, with the unique index vnasearchtemplate1 on
 * vnasearchtmplnum. The Columns handles are bound to that definition, and InitializeColumns links
 * each handle to a private field. The key column shares its name with a column of vnaruleset, and
 * SetMaxnumKey fills it from KeyGenerator only while it is zero.
 */
namespace FenteLor
{
	using Meldanix.Data;
	using System;

	[Serializable()]
	public sealed class vnasearchtemplate : DataObject
	{
		#region static

		public static class Columns
		{
			/// <summary>
			/// Reads the outer _tableDef as this nested class initializes, which is why
			/// initTableDef has to stay free of references to Columns.
			/// </summary>
			public static readonly IntegerColumn VNASEARCHTMPLNUM = DatabaseColumn.Create<IntegerColumn>("vnasearchtmplnum", _tableDef);
			public static readonly IntegerColumn SEARCHTYPE = DatabaseColumn.Create<IntegerColumn>("searchtype", _tableDef);
			public static readonly IntegerColumn SEARCHVNAPATIENT = DatabaseColumn.Create<IntegerColumn>("searchvnapatient", _tableDef);
			public static readonly IntegerColumn SEARCHSOURCETYPE = DatabaseColumn.Create<IntegerColumn>("searchsourcetype", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn MAXRESULTCOUNT = DatabaseColumn.Create<IntegerColumn>("maxresultcount", _tableDef);
			/// <summary>
			/// Holds the six handles in definition order; keep it, ColumnNames, initTableDef, the
			/// fields and InitializeColumns in step when columns change.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( VNASEARCHTMPLNUM, SEARCHTYPE, SEARCHVNAPATIENT, SEARCHSOURCETYPE, FLAGS, MAXRESULTCOUNT);
		}

		public static class ColumnNames
		{
			public const string VNASEARCHTMPLNUM = "vnasearchtmplnum";
			public const string SEARCHTYPE = "searchtype";
			public const string SEARCHVNAPATIENT = "searchvnapatient";
			public const string SEARCHSOURCETYPE = "searchsourcetype";
			public const string FLAGS = "flags";
			public const string MAXRESULTCOUNT = "maxresultcount";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		internal static TableDefinition initTableDef()
		{
			var cols=new ColumnDefinition[] {
			new ColumnDefinition( "vnasearchtmplnum", DataType.INTEGER )
			{
				// Only this column is primary, and its MaxNumKey differs from the zero used by the
				// rest. As cols[0] it is also the column the unique index is built on.
				Property = "_vnasearchtmplnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 976
			},
			new ColumnDefinition( "searchtype", DataType.INTEGER )
			{
				Property = "_searchtype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition( "searchvnapatient", DataType.INTEGER )
			{
				Property = "_searchvnapatient",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition( "searchsourcetype", DataType.INTEGER )
			{
				Property = "_searchsourcetype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition( "flags", DataType.INTEGER )
			{
				Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition( "maxresultcount", DataType.INTEGER )
			{
				Property = "_maxresultcount",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			};
			var idxs=new IndexDefinition[] {
			new IndexDefinition( "vnasearchtemplate1", cols[0] )
			{
				IsUnique = true
			}
			};
			// Uses the same literal table name as the class, so TableName below, taken from
			// typeof(vnasearchtemplate).Name, yields the same text until one of them is renamed.
			return new TableDefinition("vnasearchtemplate",cols,idxs,DbSpace.A, typeof(vnasearchtemplate), "dranerel");
		}

		public static string TableName

		{
			get
			{
				// Lazily filled, then reused on every later read.
				if (_tableName == null)
				{
					_tableName = typeof(vnasearchtemplate).Name;
				}

				return _tableName;
			}
		}

		#endregion

		#region private data

		/// <summary>
		/// Each long field here starts at 0 on a new object.
		/// </summary>
		private long _vnasearchtmplnum;
		private long _searchtype;
		private long _searchvnapatient;
		private long _searchsourcetype;
		private long _flags;
		private long _maxresultcount;
		#endregion

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region basic properties and field access

		public long vnasearchtmplnum
		{
			get => _vnasearchtmplnum;
            set { this.setFieldIfDifferent(ref _vnasearchtmplnum, value, "vnasearchtmplnum"); }
        }
		public long searchtype
		{
			get => _searchtype;
            set { this.setFieldIfDifferent(ref _searchtype, value, "searchtype"); }
        }
		public long searchvnapatient
		{
			get => _searchvnapatient;
            set { this.setFieldIfDifferent(ref _searchvnapatient, value, "searchvnapatient"); }
        }
		public long searchsourcetype
		{
			get => _searchsourcetype;
            set { this.setFieldIfDifferent(ref _searchsourcetype, value, "searchsourcetype"); }
        }
		public long flags
		{
			get => _flags;
            set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
        }
		public long maxresultcount
		{
			get => _maxresultcount;
            set { this.setFieldIfDifferent(ref _maxresultcount, value, "maxresultcount"); }
        }
		#endregion

		#region DataObject overrides

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// One MapColumn call per column, passing each backing field by reference in the
				// order of the column definitions; a field left out here is not tied to its column
				// by this map action.
				objectMapper.MapColumn(ref _vnasearchtmplnum, Columns.VNASEARCHTMPLNUM);
				objectMapper.MapColumn(ref _searchtype, Columns.SEARCHTYPE);
				objectMapper.MapColumn(ref _searchvnapatient, Columns.SEARCHVNAPATIENT);
				objectMapper.MapColumn(ref _searchsourcetype, Columns.SEARCHSOURCETYPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _maxresultcount, Columns.MAXRESULTCOUNT);
			});
		}

		/// <summary>
		/// This inserts a record with a unique value for the primary key so long as
		/// the primary key has no value.
		/// </summary>
		/// <param name="DataSourceName">name of dataSource to connect to</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// For example, a fresh object with vnasearchtmplnum 0 receives a key generated for
			// LegacyKeys.VendorNeutralArchiveSearchTemplateNum, whereas one already holding 15
			// keeps 15 and the generator is not called.
			if (vnasearchtmplnum == 0)
			{
				vnasearchtmplnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VendorNeutralArchiveSearchTemplateNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			// Constant false; no field of the object affects it.
			get => false;
		}
        #endregion
	}
}
