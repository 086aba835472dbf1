/*
 * Maps rows of the m2wpaths table, each pairing a numeric key with an app path and an alias path.
 * When the type initializes, initTableDef builds the static table definition, and then Columns
 * creates its column objects from it. InitializeColumns binds the private fields by ref so the
 * data layer reads and writes them directly. SetMaxnumKey fills mwpathnum from a legacy counter
 * while it is still 0. Setters pass the column name to setFieldIfDifferent, so those names must
 * match ColumnNames.
 */
using Meldanix.Data;

namespace FenteLor
{
	#pragma warning disable IDE1006
	#pragma warning disable CA2243
	#pragma warning disable CA1034
	#pragma warning disable CA1056
	#pragma warning disable CA2227
	#pragma warning disable CA2237
	#pragma warning disable CA1810
	#pragma warning disable CA1707
	#pragma warning restore IDE1006 // Naming Styles
	#pragma warning restore CA2243 // Attribute string literals should parse correctly
	#pragma warning restore CA1034 // Nested types should not be visible
	#pragma warning restore CA1056 // URI-like properties should not be strings
	#pragma warning restore CA2227 // Collection properties should be read only
	#pragma warning restore CA2237 // Mark ISerializable types with serializable.
	#pragma warning restore CA1810 // Initialize reference type static fields inline
	#pragma warning restore CA1707 // Identifiers should not contain underscores
	[System.Serializable()]
	public sealed partial class m2wpaths : Meldanix.Data.DataObject
	{
		private long _mwpathnum;
		/// <summary>
		/// Until they are set, both path fields hold the shared default string, so an unset path is
		/// saved as that value rather than null.
		/// </summary>
		private string _apppath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _aliaspath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		#region Data Members

		/// <summary>
		///pk
		/// </summary>
		public long mwpathnum
		{
			get { return _mwpathnum; }
			// Leave this at 0 on a new row so that SetMaxnumKey assigns it; a nonzero value set
			// here is kept.
			set { setFieldIfDifferent(ref _mwpathnum, value, "mwpathnum"); }
		}

		/// <summary>
		///the app path shortcut
		/// </summary>
		public string apppath
		{
			get { return _apppath; }
			// The name passed must match ColumnNames.APPPATH, or the change is recorded under the
			// wrong column.
			set { setFieldIfDifferent(ref _apppath, value, "apppath"); }
		}

		/// <summary>
		///the actual path
		/// </summary>
		public string aliaspath
		{
			get { return _aliaspath; }
			set { setFieldIfDifferent(ref _aliaspath, value, "aliaspath"); }
		}


		#endregion
		#region Constructors

		public m2wpaths():base()
		{
		}

		#endregion

		#region Table Information

		[System.NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public static class ColumnNames
		{
			public const string MWPATHNUM = "mwpathnum";
			public const string APPPATH = "apppath";
			public const string ALIASPATH = "aliaspath";
		}

		private static string _tableName;

		public static string TableName
		{
			get
			{
				if( _tableName == null )
				{
					// The CLR type name is the same as the table name passed to TableDefinition
					// below.
					_tableName = typeof( m2wpaths ).Name;
				}
				return _tableName;
			}
		}

		public static class Columns
		{
			/// <summary>
			/// The column objects are found by name in _tableDef, so each name must appear in the
			/// column array of initTableDef.
			/// </summary>
			public static readonly IntegerColumn MWPATHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MWPATHNUM, _tableDef);
			public static readonly CharColumn APPPATH = DatabaseColumn.Create<CharColumn>(ColumnNames.APPPATH, _tableDef);
			public static readonly CharColumn ALIASPATH = DatabaseColumn.Create<CharColumn>(ColumnNames.ALIASPATH, _tableDef);
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(MWPATHNUM,
				APPPATH,
				ALIASPATH);
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// The map order follows the column array: key, app path, alias path.
				objectMapper.MapColumn(ref _mwpathnum, Columns.MWPATHNUM);
				objectMapper.MapColumn(ref _apppath, Columns.APPPATH);
				objectMapper.MapColumn(ref _aliaspath, Columns.ALIASPATH);
			});

		}

		public override void SetMaxnumKey(string dataSourceName)
		{
			// A new path row with mwpathnum 0 draws its key from the legacy counter
			// LegacyKeys.MWPathNum; a nonzero value is never overwritten.
			if (mwpathnum == (long)0)
			{
				// The key is assigned through the property rather than the field, so
				// setFieldIfDifferent sees the new value. For example, a fresh row with 0 gets the
				// next counter value for dataSourceName; a second call then sees a nonzero key and
				// leaves it alone.
				mwpathnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MWPathNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			// Returning false keeps the standard key path, which here is SetMaxnumKey with its
			// legacy counter.
			get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			// The array size of 3 must equal the number of columns filled below.
			ColumnDefinition[] columns = new ColumnDefinition[3];
			// MaxNumKey 507 ties this primary column to the legacy counter that SetMaxnumKey draws
			// from.
			columns[0] = new ColumnDefinition("mwpathnum", DataType.Integer)
			{
				Property = "_mwpathnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 507,
			};
			// Both path columns hold at most 255 chars.
			columns[1] = new ColumnDefinition("apppath", DataType.Char, 255)
			{
				Property = "_apppath",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			// aliaspath is the column that the second, non-unique index covers.
			columns[2] = new ColumnDefinition("aliaspath", DataType.Char, 255)
			{
				Property = "_aliaspath",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			// Both index slots are filled below; changing the size without filling every slot
			// would leave a null entry.
			IndexDefinition[] indices = new IndexDefinition[2];
			indices[0] = new IndexDefinition("m2wpaths1", new ColumnDefinition[]{ columns[0],}, Meldanix.Data.DbSpace.DataCurrent);
			// Only mwpathnum is unique, so the same app path or alias path may appear in several
			// rows.
			indices[0].IsUnique = true;
			// The second index covers aliaspath, not apppath, so lookups by alias path use this
			// index.
			indices[1] = new IndexDefinition("m2wpaths2", new ColumnDefinition[]{ columns[2],}, Meldanix.Data.DbSpace.DataCurrent);
			// The table and both of its indexes use DbSpace.DataCurrent.
			return new TableDefinition("m2wpaths", columns, indices, Meldanix.Data.DbSpace.DataCurrent, typeof(m2wpaths), "dranerel");
		}
		#endregion
	}
}
