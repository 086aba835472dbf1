/*
 * Maps rows of the m2wmenulistwebpart table to objects with three integer fields: webpartnum,
 * orientation and flags. When the type initializes, initTableDef builds the static table
 * definition. The nested Columns class then creates its column objects from that definition, and
 * InitializeColumns binds each private field by ref to those columns. Setters pass the column name
 * to setFieldIfDifferent. SetMaxnumKey is empty, so no key is ever generated for this table.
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
	public sealed partial class m2wmenulistwebpart : Meldanix.Data.DataObject
	{
		/// <summary>
		/// All three fields start at 0 on a new object; none has a string default.
		/// </summary>
		private long _webpartnum;
		private long _orientation;
		private long _flags;

		#region Data Members

		/// <summary>
		///pk
		/// </summary>
		public long webpartnum
		{
			get { return _webpartnum; }
			// The name passed here must match ColumnNames.WEBPARTNUM and the column definition, so
			// keep them in step if a column is renamed.
			set { setFieldIfDifferent(ref _webpartnum, value, "webpartnum"); }
		}

		/// <summary>
		///layout orientation
		/// </summary>
		public long orientation
		{
			get { return _orientation; }
			// orientation is stored as a plain integer, and nothing in this class checks its
			// range.
			set { setFieldIfDifferent(ref _orientation, value, "orientation"); }
		}

		/// <summary>
		///special style options i.e. nowrap
		/// </summary>
		public long flags
		{
			get { return _flags; }
			// flags is likewise an unchecked integer, passed through as stored.
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}


		#endregion
		#region Constructors

		public m2wmenulistwebpart():base()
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
			public const string WEBPARTNUM = "webpartnum";
			public const string ORIENTATION = "orientation";
			public const string FLAGS = "flags";
		}

		private static string _tableName;

		/// <summary>
		/// Returns the CLR type name, which equals the table name given to TableDefinition in
		/// initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if( _tableName == null )
				{
					_tableName = typeof( m2wmenulistwebpart ).Name;
				}
				return _tableName;
			}
		}

		public static class Columns
		{
			/// <summary>
			/// Each column object is found by name in _tableDef, so the name must exist in the
			/// column array of initTableDef.
			/// </summary>
			public static readonly IntegerColumn WEBPARTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.WEBPARTNUM, _tableDef);
			public static readonly IntegerColumn ORIENTATION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ORIENTATION, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			/// <summary>
			/// All lists the three columns in definition order, for use wherever every column is
			/// wanted.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(WEBPARTNUM,
				ORIENTATION,
				FLAGS);
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The map action uses the same order as the column array: webpartnum, orientation,
			// flags.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _webpartnum, Columns.WEBPARTNUM);
				objectMapper.MapColumn(ref _orientation, Columns.ORIENTATION);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});

		}

		/// <summary>
		/// With no primary column and MaxNumKey 0 everywhere, no key is generated here; webpartnum
		/// must be supplied by the caller.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Returning false keeps the standard key path, which for this table is the empty
		/// SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			// The array size of 3 must equal the number of columns filled below, or null entries
			// reach the table definition.
			ColumnDefinition[] columns = new ColumnDefinition[3];
			columns[0] = new ColumnDefinition("webpartnum", DataType.Integer)
			{
				Property = "_webpartnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			columns[1] = new ColumnDefinition("orientation", DataType.Integer)
			{
				Property = "_orientation",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			columns[2] = new ColumnDefinition("flags", DataType.Integer)
			{
				Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			IndexDefinition[] indices = new IndexDefinition[1];
			// The webpartnum index is not marked unique, so several rows could share one web part
			// number.
			indices[0] = new IndexDefinition("m2wmenulistwebpart1", new ColumnDefinition[]{ columns[0],}, Meldanix.Data.DbSpace.DataCurrent);
			// The table and its index both use DbSpace.DataCurrent.
			return new TableDefinition("m2wmenulistwebpart", columns, indices, Meldanix.Data.DbSpace.DataCurrent, typeof(m2wmenulistwebpart), "dranerel");
		}
		#endregion
	}
}
