/*
 * Maps rows of the imagetransfer table, where itemtypenum and extdoctypeid together form the
 * primary key and loankeytypenum is the only non-key column. Columns and GetTableDefinition read
 * the static definition built by initTableDef. InitializeColumns binds the three private fields by
 * reference to their column handles. Nothing here generates a key, so callers must set both key
 * values themselves before the row is useful.
 */
using System;

using Meldanix.Data;

using FenteLor;

namespace FenteLor
{
	[Serializable()]
	public sealed class imagetransfer : DataObject
	{
		public static class Columns
		{
			public static readonly IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly CharColumn EXTDOCTYPEID = Meldanix.Data.DatabaseColumn.Create<CharColumn>("extdoctypeid", _tableDef);
			public static readonly IntegerColumn LOANKEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("loankeytypenum", _tableDef);
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {ITEMTYPENUM, EXTDOCTYPEID, LOANKEYTYPENUM});
		}

		public static class ColumnNames
		{
			public const string ITEMTYPENUM = "itemtypenum";
			public const string EXTDOCTYPEID = "extdoctypeid";
			public const string LOANKEYTYPENUM = "loankeytypenum";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#region "constructors"
		public imagetransfer()
		{
		}
		#endregion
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

		/// <summary>
		/// Starts at the shared default string from Common.Default and is defined in initTableDef
		/// as a 5-character Char column that is part of the key.
		/// </summary>
		private string _extdoctypeid = Common.Default.ONBASE_DEFAULT_STRING;
		public string extdoctypeid
		{
			get
			{
				return _extdoctypeid;
			}
			set
			{
				setFieldIfDifferent(ref this._extdoctypeid, value, "extdoctypeid");
			}
		}

		private long _loankeytypenum;
		public long loankeytypenum
		{
			get
			{
				return _loankeytypenum;
			}
			set
			{
				setFieldIfDifferent(ref this._loankeytypenum, value, "loankeytypenum");
			}
		}

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		/// <summary>
		/// Cached on first read from the class name, "imagetransfer", which matches the table name
		/// passed in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (((_tableName == null)))
				{
					_tableName = typeof(imagetransfer).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) => {
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _extdoctypeid, Columns.EXTDOCTYPEID);
				objectMapper.MapColumn(ref _loankeytypenum, Columns.LOANKEYTYPENUM);
			});
		}

		/// <summary>
		/// Does nothing, because neither key column has a generated value and both parts of the
		/// composite key come from the caller.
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

		/// <summary>
		/// Two columns are marked primary, forming a composite key. The empty index array means the
		/// definition declares no indexes at all.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columndefs = new ColumnDefinition[3]{
				new ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer) { Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("extdoctypeid", Meldanix.Data.DataType.Char, 5) { Property = "_extdoctypeid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("loankeytypenum", Meldanix.Data.DataType.Integer) { Property = "_loankeytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
			IndexDefinition[] indexdefs = new IndexDefinition[0];
			return new TableDefinition("imagetransfer", columndefs, indexdefs, Meldanix.Data.DbSpace.Default, typeof(imagetransfer), "dranerel");
		}
	}
}
