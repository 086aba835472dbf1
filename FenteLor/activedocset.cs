/*
 * Maps the activedocset table, whose three INTEGER columns, documentsetnum, batchnum and
 * statusstepnum, are held in long fields. No column is marked primary; instead a unique index on
 * documentsetnum limits each document set to one row. Two composite indexes pair statusstepnum
 * with documentsetnum and batchnum with statusstepnum. The schema, column handles and field
 * bindings follow the same static _tableDef, Columns and InitializeColumns pattern as the other
 * row classes.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;
	
	[Serializable]
	public sealed class activedocset : DataObject
	{	
		/// <summary>
		/// All three handles are IntegerColumn, since the table has no character columns.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn DOCUMENTSETNUM = DatabaseColumn.Create<IntegerColumn>("documentsetnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn STATUSSTEPNUM = DatabaseColumn.Create<IntegerColumn>("statusstepnum", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DOCUMENTSETNUM, BATCHNUM, STATUSSTEPNUM });
		}

		public static class ColumnNames
		{
			public const string DOCUMENTSETNUM = @"documentsetnum";
			public const string BATCHNUM = @"batchnum";
			public const string STATUSSTEPNUM = @"statusstepnum";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _documentsetnum ;
		public long documentsetnum
		{
			get { return _documentsetnum; }
			// The setter hands the field by reference and the column name, which matches
			// ColumnNames.DOCUMENTSETNUM.
			set { setFieldIfDifferent(ref _documentsetnum, value, "documentsetnum"); }
		}
		private long _batchnum ;
		public long batchnum
		{
			get { return _batchnum; }
			set { setFieldIfDifferent(ref _batchnum, value, "batchnum"); }
		}
		private long _statusstepnum ;
		public long statusstepnum
		{
			get { return _statusstepnum; }
			set { setFieldIfDifferent(ref _statusstepnum, value, "statusstepnum"); }
		}

    private static string _tableName;
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = "activedocset";
        }

        return _tableName;
      }
    }
    /// <summary>
    /// Three MapColumn calls, one per backing field, in the order of Columns.All.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _documentsetnum, Columns.DOCUMENTSETNUM);
        objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
        objectMapper.MapColumn(ref _statusstepnum, Columns.STATUSSTEPNUM);
      });
    }

    /// <summary>
    /// Empty, matching MaxNumKey = 0 and IsPrimary = false on every column.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {}

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }
    /// <summary>
    /// Built by the static initializer before Columns can read it, so initTableDef must not
    /// reference Columns.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    internal static TableDefinition initTableDef()
    {
      var asDocumentsetnum = new ColumnDefinition(@"documentsetnum",DataType.INTEGER)
      {
        Property = @"_documentsetnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };
      var asBatchnum = new ColumnDefinition(@"batchnum",DataType.INTEGER)
      {
        Property = @"_batchnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };
      var asStatusstepnum = new ColumnDefinition(@"statusstepnum",DataType.INTEGER)
      {
        Property = @"_statusstepnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };

      // IsUnique here is the table's only uniqueness rule: a second row with documentsetnum 12 is
      // rejected at this index, whatever its batchnum or statusstepnum.
      var asIdxActivedocset1 = new IndexDefinition(@"activedocset1", new ColumnDefinition[] { asDocumentsetnum }, DbSpace.DRANEREL_DATA) { IsUnique=true};
      // Column order matters in a composite index: this one leads with statusstepnum, suiting a
      // filter by step and then by document set, while activedocset3 leads with batchnum.
      var asIdxActivedocset2 = new IndexDefinition(@"activedocset2", new ColumnDefinition[] { asStatusstepnum, asDocumentsetnum }, DbSpace.DRANEREL_DATA);
      var asIdxActivedocset3 = new IndexDefinition(@"activedocset3", new ColumnDefinition[] { asBatchnum, asStatusstepnum }, DbSpace.DRANEREL_DATA);

			return new TableDefinition("activedocset", new ColumnDefinition[] { asDocumentsetnum, asBatchnum, asStatusstepnum }, new IndexDefinition[] { asIdxActivedocset1, asIdxActivedocset2, asIdxActivedocset3 }, DbSpace.DRANEREL_DATA, typeof(activedocset), "dranerel");
		}
	}
}
