/*
 * Maps one row of the blaqprocxusergrp table: a blaqprocessnum, a usergroupnum and a flags value.
 * Properties write through setFieldIfDifferent, InitializeColumns binds all three fields to the
 * Columns handles, and every instance shares the static definition from initTableDef. The two
 * number columns together form the primary key, and SetMaxnumKey generates nothing, so a row is
 * identified by whatever pair the caller assigns.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class blaqprocxusergrp : DataObject
	{
		private long _blaqprocessnum;
		private long _usergroupnum;
		private long _flags;
		private static string _tableName;

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public blaqprocxusergrp()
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

		public long usergroupnum
		{
			get { return _usergroupnum; }
			set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(blaqprocxusergrp).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// The mapping order matches the columns array: the two key columns first, then
				// flags.
				objectMapper.MapColumn(ref _blaqprocessnum, Columns.BLAQPROCESSNUM);
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Left empty: blaqprocessnum and usergroupnum form the primary key but are copied from
		/// existing records, not generated, so MaxNumKey stays 0.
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
			ColumnDefinition[] columns = new ColumnDefinition[3];
			columns[0] = new ColumnDefinition("blaqprocessnum", DataType.Integer);
			columns[0].Property = "_blaqprocessnum";
			// Together with usergroupnum this makes a two-column primary key, so one
			// blaqprocessnum may appear with many user groups, but each pair only once.
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("usergroupnum", DataType.Integer);
			columns[1].Property = "_usergroupnum";
			columns[1].IsPrimary = true;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("flags", DataType.Integer);
			columns[2].Property = "_flags";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;

			IndexDefinition[] indexes = new IndexDefinition[2];
			// Each key column gets its own index rather than one index over the pair, and neither
			// index is marked unique here.
			indexes[0] = new IndexDefinition("blaqprocxusergrp1", new ColumnDefinition[] { columns[0] }, DbSpace.Config);
			indexes[1] = new IndexDefinition("blaqprocxusergrp2", new ColumnDefinition[] { columns[1] }, DbSpace.Config);

			return new TableDefinition("blaqprocxusergrp", columns, indexes, DbSpace.Config, typeof(blaqprocxusergrp), "dranerel");
		}

		public static class Columns
		{
			public static readonly IntegerColumn BLAQPROCESSNUM = DatabaseColumn.Create<IntegerColumn>("blaqprocessnum", _tableDef);
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All lists the three handles in column order, with the two key columns first.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BLAQPROCESSNUM, USERGROUPNUM, FLAGS });
		}

		public static class ColumnNames
		{
			public const string BLAQPROCESSNUM = "blaqprocessnum";
			public const string USERGROUPNUM = "usergroupnum";
			public const string FLAGS = "flags";
		}
	}
}
