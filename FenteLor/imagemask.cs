/*
 * Describes one row of the imagemask table for the Meldanix.Data mapper: ten typed columns, a
 * nested set of column handles, and private fields whose setters go through setFieldIfDifferent.
 * initTableDef builds the static table definition during type initialization, and both Columns and
 * GetTableDefinition read that one shared definition. InitializeColumns binds each private field
 * by reference to its column handle. SetMaxnumKey fills the imagemasknum primary key from the key
 * generator while it is still zero, and every other column is left to the caller.
 */
using System;

using Meldanix.Data;

using FenteLor;

namespace FenteLor
{
	[Serializable()]
	public sealed class imagemask : DataObject
	{
		/// <summary>
		/// Typed column handles built against _tableDef. Reading any of them first runs imagemask's
		/// static initialization, so the table definition exists before the handles are created.
		/// All lists the ten handles in the same order as the column definitions in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn IMAGEMASKNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("imagemasknum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly CharColumn KEYVALUECHAR = Meldanix.Data.DatabaseColumn.Create<CharColumn>("keyvaluechar", _tableDef);
			public static readonly IntegerColumn MASKTOP = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("masktop", _tableDef);
			public static readonly IntegerColumn MASKBOTTOM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("maskbottom", _tableDef);
			public static readonly IntegerColumn MASKLEFT = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("maskleft", _tableDef);
			public static readonly IntegerColumn MASKRIGHT = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("maskright", _tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn PAGENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("pagenum", _tableDef);
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {IMAGEMASKNUM, ITEMTYPENUM, KEYTYPENUM, KEYVALUECHAR, MASKTOP, MASKBOTTOM, MASKLEFT, MASKRIGHT, FLAGS, PAGENUM});
		}

		/// <summary>
		/// Raw column names as compile-time constants for places that need a string. Each must stay
		/// equal to the name used in Columns and initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string IMAGEMASKNUM = "imagemasknum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string KEYTYPENUM = "keytypenum";
			public const string KEYVALUECHAR = "keyvaluechar";
			public const string MASKTOP = "masktop";
			public const string MASKBOTTOM = "maskbottom";
			public const string MASKLEFT = "maskleft";
			public const string MASKRIGHT = "maskright";
			public const string FLAGS = "flags";
			public const string PAGENUM = "pagenum";
		}

		/// <summary>
		/// Returns the static definition built by initTableDef, the same object for every instance.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#region "constructors"
		public imagemask()
		{
		}
		#endregion
		/// <summary>
		/// Primary key. A value of 0 means not yet assigned, and that is the value SetMaxnumKey
		/// checks for.
		/// </summary>
		private long _imagemasknum;
		public long imagemasknum
		{
			get
			{
				return _imagemasknum;
			}
			set
			{
				// Each setter in this class passes its field by reference, with the matching
				// column name, to setFieldIfDifferent instead of assigning it directly.
				setFieldIfDifferent(ref this._imagemasknum, value, "imagemasknum");
			}
		}

		private long _itemtypenum;
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
			}
		}

		private long _keytypenum;
		public long keytypenum
		{
			get
			{
				return _keytypenum;
			}
			set
			{
				setFieldIfDifferent(ref this._keytypenum, value, "keytypenum");
			}
		}

		/// <summary>
		/// String columns start at the shared default string from Common.Default rather than null.
		/// initTableDef limits this one to 250 characters.
		/// </summary>
		private string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;
		public string keyvaluechar
		{
			get
			{
				return _keyvaluechar;
			}
			set
			{
				setFieldIfDifferent(ref this._keyvaluechar, value, "keyvaluechar");
			}
		}

		/// <summary>
		/// The four edge values are stored as given, with no ordering check between them.
		/// </summary>
		private long _masktop;
		public long masktop
		{
			get
			{
				return _masktop;
			}
			set
			{
				setFieldIfDifferent(ref this._masktop, value, "masktop");
			}
		}

		private long _maskbottom;
		public long maskbottom
		{
			get
			{
				return _maskbottom;
			}
			set
			{
				setFieldIfDifferent(ref this._maskbottom, value, "maskbottom");
			}
		}

		private long _maskleft;
		public long maskleft
		{
			get
			{
				return _maskleft;
			}
			set
			{
				setFieldIfDifferent(ref this._maskleft, value, "maskleft");
			}
		}

		private long _maskright;
		public long maskright
		{
			get
			{
				return _maskright;
			}
			set
			{
				setFieldIfDifferent(ref this._maskright, value, "maskright");
			}
		}

		private long _flags;
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref this._flags, value, "flags");
			}
		}

		private long _pagenum;
		public long pagenum
		{
			get
			{
				return _pagenum;
			}
			set
			{
				setFieldIfDifferent(ref this._pagenum, value, "pagenum");
			}
		}

		/// <summary>
		/// Built once by initTableDef when the type is initialized and kept out of serialization.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		/// <summary>
		/// Computed from the class name on first read, giving "imagemask", and then cached in
		/// _tableName.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (((_tableName == null)))
				{
					_tableName = typeof(imagemask).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Binds each private field by reference to its column handle, so the mapper works on the
		/// fields themselves rather than through the property setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) => {
				objectMapper.MapColumn(ref _imagemasknum, Columns.IMAGEMASKNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
				objectMapper.MapColumn(ref _masktop, Columns.MASKTOP);
				objectMapper.MapColumn(ref _maskbottom, Columns.MASKBOTTOM);
				objectMapper.MapColumn(ref _maskleft, Columns.MASKLEFT);
				objectMapper.MapColumn(ref _maskright, Columns.MASKRIGHT);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _pagenum, Columns.PAGENUM);
			});
		}

		/// <summary>
		/// Assigns a generated key only while imagemasknum is 0. A caller-supplied key such as 42
		/// is kept, and a second call after a nonzero key was generated changes nothing.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (((this.imagemasknum == 0)))
			{
				this.imagemasknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ImageMaskNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Builds the schema with ten columns in the same order as Columns.All. imagemasknum is the
		/// only primary column and the only one with a nonzero MaxNumKey. Each Property string
		/// names the private field that the column maps to in InitializeColumns.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columndefs = new ColumnDefinition[10]{
				new ColumnDefinition("imagemasknum", Meldanix.Data.DataType.Integer) { Property = "_imagemasknum", IsPrimary = true, IsIdentity = false, MaxNumKey = 618 },
				new ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("keytypenum", Meldanix.Data.DataType.Integer) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("keyvaluechar", Meldanix.Data.DataType.Char, 250) { Property = "_keyvaluechar", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("masktop", Meldanix.Data.DataType.Integer) { Property = "_masktop", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("maskbottom", Meldanix.Data.DataType.Integer) { Property = "_maskbottom", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("maskleft", Meldanix.Data.DataType.Integer) { Property = "_maskleft", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("maskright", Meldanix.Data.DataType.Integer) { Property = "_maskright", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", Meldanix.Data.DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("pagenum", Meldanix.Data.DataType.Integer) { Property = "_pagenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
			// imagemask1 is a unique index on the primary key. imagemask2 indexes itemtypenum, the
			// second column definition, and sets no IsUnique flag.
			IndexDefinition[] indexdefs = new IndexDefinition[2]{
				new IndexDefinition("imagemask1", new ColumnDefinition[]{columndefs[0]}, Meldanix.Data.DbSpace.Default) { IsUnique = true },
				new IndexDefinition("imagemask2", new ColumnDefinition[]{columndefs[1]}, Meldanix.Data.DbSpace.Default)};
			// The table name passed here matches TableName, which is derived from the class name.
			return new TableDefinition("imagemask", columndefs, indexdefs, Meldanix.Data.DbSpace.Default, typeof(imagemask), "dranerel");
		}
	}
}
