/*
 * Maps one row of mpstatpatlistxmpi, which pairs a patlistnum with an mpinum and has no other
 * columns. Fields, properties, Columns handles and InitializeColumns follow the same pattern as
 * the other tables, all tied to the one static definition from initTableDef. Neither column is
 * primary and SetMaxnumKey does nothing, so callers set both values before the row is used.
 */
using System;
using Meldanix.Types;
using Meldanix.Data;
#pragma warning disable 1591

namespace FenteLor
{
	[Serializable]
	public sealed class mpstatpatlistxmpi : DataObject
	{
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		public static class Columns
		{
			public static readonly IntegerColumn PATLISTNUM = DatabaseColumn.Create<IntegerColumn>("patlistnum", _tableDef);
			public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", _tableDef);
			/// <summary>
			/// All holds both handles, in the same order as the column array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(PATLISTNUM,MPINUM);
		}
		public static class ColumnNames
		{
			/// <summary>The column name for patlistnum</summary>
			public const string PATLISTNUM = "patlistnum";
			/// <summary>The column name for mpinum</summary>
			public const string MPINUM = "mpinum";
		}
		private static string _tableName;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Both fields start at 0, and nothing in this class replaces a 0.
		/// </summary>
		private long _patlistnum;
		private long _mpinum;
		public mpstatpatlistxmpi()
		{
		}
		public long patlistnum
		{
			get { return _patlistnum; }
			set { setFieldIfDifferent(ref _patlistnum, value, ColumnNames.PATLISTNUM); }
		}
		public long mpinum
		{
			get { return _mpinum; }
			set { setFieldIfDifferent(ref _mpinum, value, ColumnNames.MPINUM); }
		}
 		/// <summary>
 		/// Evaluates to the class name, which matches the table name in initTableDef.
 		/// </summary>
 		public static string TableName { get { if (_tableName == null) { _tableName = typeof(mpstatpatlistxmpi).Name; } return _tableName; } }
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper => {
				objectMapper.MapColumn(ref _patlistnum, Columns.PATLISTNUM);
				objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
			});
		}
		/// <summary>
		/// Empty because neither column is a generated key, so both fields keep whatever the caller
		/// set, or 0 if never set.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
   		public override bool UseNonStandardKeyGeneration { get { return false; } }
		internal static TableDefinition initTableDef()
		{
			var patlistnum = new ColumnDefinition("patlistnum",DataType.Integer) { Property = "_patlistnum" };
			var mpinum = new ColumnDefinition("mpinum",DataType.Integer) { Property = "_mpinum" };
			// The only index covers patlistnum alone and is not unique, so many rows may share a
			// patlistnum and nothing here stops an identical pair from repeating.
			var indexes = new IndexDefinition[] {
				new IndexDefinition("mpstatpatlistxmpi1", new ColumnDefinition[] { patlistnum }, DbSpace.Permanent )
			};
			return new TableDefinition("mpstatpatlistxmpi", new ColumnDefinition[] { patlistnum, mpinum
			}, indexes, DbSpace.Permanent, typeof(FenteLor.mpstatpatlistxmpi), "dranerel");
		}
	}
}
