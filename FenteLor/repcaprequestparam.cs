/*
 * Maps one row of repcaprequestparam: a string name and value, numbered by seqnum under an
 * rcrequestnum, in the same DataObject pattern as repcaprequestaudit. initTableDef builds the
 * four-column layout, Columns and ColumnNames expose it, and InitializeColumns binds the four
 * backing fields. Here rcrequestnum and seqnum together form the primary key and a unique index.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	public sealed class repcaprequestparam : DataObject
	{
		private long _rcrequestnum;
		private long _seqnum;
		private string _rcname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _rcvalue = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Set once by initTableDef when the type is first used, and read by every Columns handle,
		/// so initTableDef must not touch Columns.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
		    return _tableDef;
		}

		public static class Columns
		{
			public static readonly IntegerColumn RCREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("rcrequestnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly CharColumn RCNAME = DatabaseColumn.Create<CharColumn>("rcname", _tableDef);
			public static readonly CharColumn RCVALUE = DatabaseColumn.Create<CharColumn>("rcvalue", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{RCREQUESTNUM, SEQNUM, RCNAME, RCVALUE});
		}

		public static class ColumnNames
		{
			public const string RCREQUESTNUM = "rcrequestnum";
			public const string SEQNUM = "seqnum";
			public const string RCNAME = "rcname";
			public const string RCVALUE = "rcvalue";
		}

		public long rcrequestnum { get { return _rcrequestnum; } set { setFieldIfDifferent<long>(ref _rcrequestnum, value, "rcrequestnum"); } }

		public long seqnum { get { return _seqnum; } set { setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); } }

		public string rcname { get { return _rcname; } set { setFieldIfDifferent<string>(ref _rcname, value, "rcname"); } }

		public string rcvalue { get { return _rcvalue; } set { setFieldIfDifferent<string>(ref _rcvalue, value, "rcvalue"); } }

		/// <summary>
		/// Returns "repcaprequestparam", the same text initTableDef passes as the table name.
		/// </summary>
		public static string TableName { get { if(_tableName == null) { _tableName = typeof(repcaprequestparam).Name; } return _tableName; } }

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn( ref _rcrequestnum, Columns.RCREQUESTNUM );
				objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
				objectMapper.MapColumn( ref _rcname, Columns.RCNAME );
				objectMapper.MapColumn( ref _rcvalue, Columns.RCVALUE );
			});
		}

		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef()
		{
		// Both key columns set IsPrimary, which makes a composite key. For example, request 5 may
		// hold parameters with seqnum 1, 2 and 3, but a second row with request 5 and seqnum 2
		// conflicts with that key.
		ColumnDefinition _rcrequestnumColumnDef = new ColumnDefinition("rcrequestnum", DataType.INTEGER){Property = "_rcrequestnum",IsPrimary = true};
		ColumnDefinition _seqnumColumnDef = new ColumnDefinition("seqnum", DataType.INTEGER){Property = "_seqnum",IsPrimary = true};
		// rcname holds up to 32 characters and rcvalue up to 128; the setters do not check these
		// lengths.
		ColumnDefinition _rcnameColumnDef = new ColumnDefinition("rcname", DataType.CHAR, 32){Property = "_rcname"};
		ColumnDefinition _rcvalueColumnDef = new ColumnDefinition("rcvalue", DataType.CHAR, 128){Property = "_rcvalue"};
		// IsUnique declares the same pair again as a unique index named repcaprequestparam1.
		IndexDefinition idx_repcaprequestparam_1 = new IndexDefinition( "repcaprequestparam1", new ColumnDefinition[]{_rcrequestnumColumnDef, _seqnumColumnDef}, DbSpace.INDEX ){IsUnique = true};
			ColumnDefinition[] cols = new ColumnDefinition[]{_rcrequestnumColumnDef, _seqnumColumnDef, _rcnameColumnDef, _rcvalueColumnDef};
			IndexDefinition[] indexes = new IndexDefinition[]{idx_repcaprequestparam_1};
			return new TableDefinition( "repcaprequestparam", cols, indexes, DbSpace.DATA, typeof(repcaprequestparam), "dranerel");
		}
	}
}
