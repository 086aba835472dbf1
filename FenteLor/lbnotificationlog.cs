/*
 * Maps one row of the lbnotificationlog table onto a serializable DataObject with four fields:
 * lockboxnum, lbeventnum, notificationdate and flags. None of the four columns is marked primary,
 * and every MaxNumKey is 0. SetMaxnumKey is therefore empty, and every value, including
 * lockboxnum, must be set by the caller before saving. The static table definition, the Columns
 * objects and the InitializeColumns mapper all share the one definition that initTableDef builds
 * on first use.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Summary description for lbnotificationlog.
	/// </summary>
	[Serializable]
	public sealed class lbnotificationlog : DataObject
	{
		public lbnotificationlog()
		{
		}
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public static class Columns
		{
			public static readonly IntegerColumn LOCKBOXNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("lockboxnum",_tableDef);
			public static readonly IntegerColumn LBEVENTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("lbeventnum",_tableDef);
			public static readonly DateTimeColumn NOTIFICATIONDATE = Meldanix.Data.DatabaseColumn.Create<DateTimeColumn>("notificationdate",_tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags",_tableDef);

			/// <summary>
			/// All keeps the same column order as the cols array and the MapColumn calls.
			/// </summary>
			public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(LOCKBOXNUM, LBEVENTNUM, NOTIFICATIONDATE, FLAGS);
		}

		public static class ColumnNames
		{
			public const string LOCKBOXNUM = "lockboxnum";
			public const string LBEVENTNUM = "lbeventnum";
			public const string NOTIFICATIONDATE = "notificationdate";
			public const string FLAGS = "flags";
		}

		private long _lockboxnum;
		public long lockboxnum
		{
			get { return _lockboxnum; }
			set { setFieldIfDifferent(ref _lockboxnum, value, "lockboxnum"); }
		}
		private long _lbeventnum;
		public long lbeventnum
		{
			get { return _lbeventnum; }
			set { setFieldIfDifferent(ref _lbeventnum, value, "lbeventnum"); }
		}
		/// <summary>
		/// The field starts at the shared default DateTime rather than the type's own default, so
		/// an unset date carries the same value used across these types.
		/// </summary>
		private DateTime _notificationdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		public DateTime notificationdate
		{
			get { return _notificationdate; }
			set { setFieldIfDifferent(ref _notificationdate, value, "notificationdate"); }
		}
		private long _flags;
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(lbnotificationlog).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// The fields are passed by ref, so mapping writes them directly and bypasses
			// setFieldIfDifferent.
			builder.SetMapAction((IDataObjectMapper objectMapper) => { 
			objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
			objectMapper.MapColumn(ref _lbeventnum, Columns.LBEVENTNUM);
			objectMapper.MapColumn(ref _notificationdate, Columns.NOTIFICATIONDATE);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// This does nothing, because no column here has a MaxNumKey or a primary key to fill.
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
			ColumnDefinition[] cols = new ColumnDefinition[4];
			cols[0] = new ColumnDefinition("lockboxnum", DataType.Integer);
			cols[0].Property = "_lockboxnum";
			// Every column in this table has IsPrimary set to false, so no column is declared as
			// the row's key.
			cols[0].IsPrimary = false;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			cols[1] = new ColumnDefinition("lbeventnum", DataType.Integer);
			cols[1].Property = "_lbeventnum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new ColumnDefinition("notificationdate", DataType.DateTime);
			cols[2].Property = "_notificationdate";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new ColumnDefinition("flags", DataType.Integer);
			cols[3].Property = "_flags";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[1];
			// This is one composite index over lockboxnum and then notificationdate, with
			// lockboxnum as the leading column. It is placed in DbSpace.unspecified, like the
			// table.
			indexes[0] = new IndexDefinition("lbnotificationlog1",new ColumnDefinition[] { cols[0], cols[2] }, DbSpace.unspecified);
			return new TableDefinition("lbnotificationlog", cols, indexes, DbSpace.unspecified, typeof(lbnotificationlog), "dranerel");
		}
	}
}
