/*
 * Maps one row of a table that links a message-type number to a user-group number, plus a flags
 * value, onto a serializable data object. One static table definition, built once by initTableDef,
 * backs the column descriptors, the GetTableDefinition override and the field mapping. The mapper
 * takes each private field by reference rather than going through the property setters, while
 * changes made in code go through setFieldIfDifferent. The key is the pair of the two numbers,
 * which the caller supplies.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class eismbmsgtypexusergroup : DataObject
	{
		public static class Columns
		{
			public static readonly IntegerColumn EISMSGTYPENUM = DatabaseColumn.Create<IntegerColumn>("eismsgtypenum", _tableDef);
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(EISMSGTYPENUM, USERGROUPNUM, FLAGS);
		}

		public static class ColumnNames
		{
			public const string EISMSGTYPENUM = "eismsgtypenum";
			public const string USERGROUPNUM = "usergroupnum";
			public const string FLAGS = "flags";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _eismsgtypenum;
		public long eismsgtypenum
		{
			get
			{
				return _eismsgtypenum;
			}
			set
			{
				setFieldIfDifferent(ref _eismsgtypenum, value, "eismsgtypenum");
			}
		}
		private long _usergroupnum;
		public long usergroupnum
		{
			get
			{
				return _usergroupnum;
			}
			set
			{
				setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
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
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Yields "eismbmsgtypexusergroup", the same text that initTableDef gives as
					// the table name.
					_tableName = typeof(eismbmsgtypexusergroup).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _eismsgtypenum, Columns.EISMSGTYPENUM);
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Does nothing. This matches the key columns being non-identity with MaxNumKey 0, so both
		/// numbers come from the caller.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			return;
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
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("eismsgtypenum", DataType.Integer) {
					// Property names the private backing field, not the public property.
					Property = "_eismsgtypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("usergroupnum", DataType.Integer) {
					Property = "_usergroupnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.Integer) {
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// The unique index covers the same two key columns. A second row with the same pair,
			// for example type 5 and group 12, is rejected whatever its flags.
			return new TableDefinition("eismbmsgtypexusergroup", columns, new IndexDefinition[]
			{
				new IndexDefinition("eismbmsgtypexusergroup1", new ColumnDefinition[]
				{
					columns[0],
					columns[1]
				}, DbSpace.AppUnique) {
					IsUnique = true
				}
			}, DbSpace.AppUnique, typeof(eismbmsgtypexusergroup),
				"dranerel");
		}

		public eismbmsgtypexusergroup()
		: base()
		{}
	}
}
