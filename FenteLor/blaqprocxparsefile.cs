/*
 * Maps one row of the blaqprocxparsefile table, which holds just a blaqprocessnum and a
 * parsefilenum. It follows the same pattern as the other table classes: properties write through
 * setFieldIfDifferent, InitializeColumns binds the two fields to the Columns handles, and the
 * static definition from initTableDef is shared by every instance. No column is primary and no key
 * is generated, so both values stay 0 unless the caller sets them.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class blaqprocxparsefile : DataObject
	{
		private long _blaqprocessnum;
		private long _parsefilenum;
		private static string _tableName;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public blaqprocxparsefile()
		{
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long blaqprocessnum
		{
			get { return _blaqprocessnum; }
			set { setFieldIfDifferent(ref _blaqprocessnum, value, "blaqprocessnum"); }
		}

		public long parsefilenum
		{
			get { return _parsefilenum; }
			set { setFieldIfDifferent(ref _parsefilenum, value, "parsefilenum"); }
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(blaqprocxparsefile).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _blaqprocessnum, Columns.BLAQPROCESSNUM);
				objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
			});
		}

		/// <summary>
		/// Does nothing, because neither column has a nonzero MaxNumKey and so there is no
		/// generated key to fill.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[2];
			columns[0] = new ColumnDefinition("blaqprocessnum", DataType.Integer);
			columns[0].Property = "_blaqprocessnum";
			// Neither column is primary, so this definition carries no primary key at all.
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("parsefilenum", DataType.Integer);
			columns[1].Property = "_parsefilenum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[1];
			// The only index covers parsefilenum alone, and it is not marked unique here.
			// blaqprocessnum has no index of its own.
			indexes[0] = new IndexDefinition("blaqprocxparsefile1", new ColumnDefinition[] { columns[1] }, DbSpace.Config);

			return new TableDefinition("blaqprocxparsefile", columns, indexes, DbSpace.Config, typeof(blaqprocxparsefile), "dranerel");
		}

		public static class Columns
		{
			public static readonly IntegerColumn BLAQPROCESSNUM = DatabaseColumn.Create<IntegerColumn>("blaqprocessnum", _tableDef);
			public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);
			/// <summary>
			/// All lists both handles in the same order as the columns array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BLAQPROCESSNUM, PARSEFILENUM });
		}

		public static class ColumnNames
		{
			public const string BLAQPROCESSNUM = "blaqprocessnum";
			public const string PARSEFILENUM = "parsefilenum";
		}
	}
}
