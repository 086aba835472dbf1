/*
 * Maps rows of the importmap table, each linking an importformatnum and two key numbers to an
 * export name of up to 255 characters. No column is marked primary and SetMaxnumKey does nothing,
 * so every value, including importformatnum, comes from the caller. Columns and GetTableDefinition
 * share the static definition from initTableDef. InitializeColumns binds the four private fields
 * by reference to their column handles.
 */
using System;

using Meldanix.Data;

using FenteLor;

namespace FenteLor
{
	[Serializable()]
	public sealed class importmap : DataObject
	{
		/// <summary>
		/// All lists the handles in the same order as the column definitions in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn IMPORTFORMATNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("importformatnum", _tableDef);
			public static readonly IntegerColumn KEYKEYTYPE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("keykeytype", _tableDef);
			public static readonly IntegerColumn KEYNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("keynum", _tableDef);
			public static readonly CharColumn EXPORTNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("exportname", _tableDef);
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {IMPORTFORMATNUM, KEYKEYTYPE, KEYNUM, EXPORTNAME});
		}

		public static class ColumnNames
		{
			public const string IMPORTFORMATNUM = "importformatnum";
			public const string KEYKEYTYPE = "keykeytype";
			public const string KEYNUM = "keynum";
			public const string EXPORTNAME = "exportname";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#region "constructors"
		public importmap()
		{
		}
		#endregion
		/// <summary>
		/// Shares its column name with importformat's key and is the column indexed by importmap1.
		/// </summary>
		private long _importformatnum;
		public long importformatnum
		{
			get
			{
				return _importformatnum;
			}
			set
			{
				setFieldIfDifferent(ref this._importformatnum, value, "importformatnum");
			}
		}

		private long _keykeytype;
		public long keykeytype
		{
			get
			{
				return _keykeytype;
			}
			set
			{
				setFieldIfDifferent(ref this._keykeytype, value, "keykeytype");
			}
		}

		private long _keynum;
		public long keynum
		{
			get
			{
				return _keynum;
			}
			set
			{
				setFieldIfDifferent(ref this._keynum, value, "keynum");
			}
		}

		/// <summary>
		/// Starts at Common.Default's shared string rather than null.
		/// </summary>
		private string _exportname = Common.Default.ONBASE_DEFAULT_STRING;
		public string exportname
		{
			get
			{
				return _exportname;
			}
			set
			{
				setFieldIfDifferent(ref this._exportname, value, "exportname");
			}
		}

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		/// <summary>
		/// Computed from the class name on first read, giving "importmap", and cached afterwards.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (((_tableName == null)))
				{
					_tableName = typeof(importmap).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) => {
				objectMapper.MapColumn(ref _importformatnum, Columns.IMPORTFORMATNUM);
				objectMapper.MapColumn(ref _keykeytype, Columns.KEYKEYTYPE);
				objectMapper.MapColumn(ref _keynum, Columns.KEYNUM);
				objectMapper.MapColumn(ref _exportname, Columns.EXPORTNAME);
			});
		}

		/// <summary>
		/// Empty because this table has no generated key, so nothing is assigned here.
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

		internal static TableDefinition initTableDef()
		{
			// Every column has IsPrimary set to false, so the definition declares no primary key.
			ColumnDefinition[] columndefs = new ColumnDefinition[4]{
				new ColumnDefinition("importformatnum", Meldanix.Data.DataType.Integer) { Property = "_importformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("keykeytype", Meldanix.Data.DataType.Integer) { Property = "_keykeytype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("keynum", Meldanix.Data.DataType.Integer) { Property = "_keynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("exportname", Meldanix.Data.DataType.Char, 255) { Property = "_exportname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
			// importmap1 indexes importformatnum alone and sets no IsUnique flag.
			IndexDefinition[] indexdefs = new IndexDefinition[1]{new IndexDefinition("importmap1", new ColumnDefinition[]{columndefs[0]}, Meldanix.Data.DbSpace.Default)};
			return new TableDefinition("importmap", columndefs, indexdefs, Meldanix.Data.DbSpace.Default, typeof(importmap), "dranerel");
		}
	}
}
