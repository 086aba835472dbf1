/*
 * Maps a row of repcapsystem, which pairs an extsystemnum with an ispaused number. extsystemnum is
 * the same column that repcaprequestaudit rows carry. The layout, column handles and field mapping
 * follow the same pattern as the other two classes.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class repcapsystem : DataObject
	{
		private long _extsystemnum;
		/// <summary>
		/// Stored as an INTEGER column and exposed as a long, like every other numeric field here.
		/// </summary>
		private long _ispaused;
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
		    return _tableDef;
		}

		public static class Columns
		{
			public static readonly IntegerColumn EXTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("extsystemnum", _tableDef);
			public static readonly IntegerColumn ISPAUSED = DatabaseColumn.Create<IntegerColumn>("ispaused", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{EXTSYSTEMNUM, ISPAUSED});
		}

		public static class ColumnNames
		{
			public const string EXTSYSTEMNUM = "extsystemnum";
			public const string ISPAUSED = "ispaused";
		}

		public long extsystemnum { get { return _extsystemnum; } set { setFieldIfDifferent<long>(ref _extsystemnum, value, "extsystemnum"); } }

		public long ispaused { get { return _ispaused; } set { setFieldIfDifferent<long>(ref _ispaused, value, "ispaused"); } }

		/// <summary>
		/// Returns "repcapsystem", the same text initTableDef passes as the table name.
		/// </summary>
		public static string TableName { get { if(_tableName == null) { _tableName = typeof(repcapsystem).Name; } return _tableName; } }

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn( ref _extsystemnum, Columns.EXTSYSTEMNUM );
				objectMapper.MapColumn( ref _ispaused, Columns.ISPAUSED );
			});
		}

		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef()
		{
		ColumnDefinition _extsystemnumColumnDef = new ColumnDefinition("extsystemnum", DataType.INTEGER){Property = "_extsystemnum"};
		ColumnDefinition _ispausedColumnDef = new ColumnDefinition("ispaused", DataType.INTEGER){Property = "_ispaused"};
		// The index is on extsystemnum alone, with no IsUnique and no primary column, so this
		// definition does not stop two rows from sharing one extsystemnum.
		IndexDefinition idx_repcapsystem_1 = new IndexDefinition( "repcapsystem1", new ColumnDefinition[]{_extsystemnumColumnDef}, DbSpace.INDEX ){};
			ColumnDefinition[] cols = new ColumnDefinition[]{_extsystemnumColumnDef, _ispausedColumnDef};
			IndexDefinition[] indexes = new IndexDefinition[]{idx_repcapsystem_1};
			return new TableDefinition( "repcapsystem", cols, indexes, DbSpace.DATA, typeof(repcapsystem), "dranerel");
		}
	}
}
