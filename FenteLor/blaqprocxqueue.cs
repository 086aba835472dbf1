/*
 * Maps one row of the blaqprocxqueue table, which holds a blaqprocessnum and a queuenum, both
 * integers. Properties write through setFieldIfDifferent, InitializeColumns binds both fields to
 * the Columns handles, and every instance shares the static table definition from initTableDef.
 * Neither column is primary and no key is generated, so both values stay 0 until the caller sets
 * them.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class blaqprocxqueue : DataObject
	{
		private long _blaqprocessnum;
		private long _queuenum;
		private static string _tableName;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public blaqprocxqueue()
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

		public long queuenum
		{
			get { return _queuenum; }
			set { setFieldIfDifferent(ref _queuenum, value, "queuenum"); }
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(blaqprocxqueue).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _blaqprocessnum, Columns.BLAQPROCESSNUM);
				objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
			});
		}

		/// <summary>
		/// Does nothing, because both columns have MaxNumKey 0 and so there is no key to generate.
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
			// Not primary, like queuenum, so the definition has no primary key.
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("queuenum", DataType.Integer);
			columns[1].Property = "_queuenum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[1];
			// The single index covers queuenum only and is not marked unique here. Lookups by
			// blaqprocessnum get no index from this definition.
			indexes[0] = new IndexDefinition("blaqprocxqueue1", new ColumnDefinition[] { columns[1] }, DbSpace.Config);

			return new TableDefinition("blaqprocxqueue", columns, indexes, DbSpace.Config, typeof(blaqprocxqueue), "dranerel");
		}

		public static class Columns
		{
			public static readonly IntegerColumn BLAQPROCESSNUM = DatabaseColumn.Create<IntegerColumn>("blaqprocessnum", _tableDef);
			public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
			/// <summary>
			/// All lists both handles in the same order as the columns array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BLAQPROCESSNUM, QUEUENUM });
		}

		public static class ColumnNames
		{
			public const string BLAQPROCESSNUM = "blaqprocessnum";
			public const string QUEUENUM = "queuenum";
		}
	}
}
