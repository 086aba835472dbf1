/*
 * Maps the adhoczoneocr table, whose four INTEGER columns match adhococr one for one, but the
 * schema differs. No column is marked primary, and its only index, adhoczoneocr1, covers itemnum
 * alone without IsUnique. Unlike in adhococr, these definitions allow two rows that both have
 * itemnum 40 and processtype 1. Column handles, field bindings and the static _tableDef follow the
 * same pattern as the other row classes.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;
	
	[Serializable]
	public sealed class adhoczoneocr : DataObject
	{	
		/// <summary>
		/// The handles carry the same names as adhococr.Columns but are created against this
		/// class's _tableDef, so they belong to this table.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn PROCESSTYPE = DatabaseColumn.Create<IntegerColumn>("processtype", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { ITEMNUM, PROCESSTYPE, FLAGS, REGISTERNUM });
		}

		public static class ColumnNames
		{
			public const string ITEMNUM = @"itemnum";
			public const string PROCESSTYPE = @"processtype";
			public const string FLAGS = @"flags";
			public const string REGISTERNUM = @"registernum";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _itemnum ;
		public long itemnum
		{
			get { return _itemnum; }
			// The setter passes the field by reference and the column name, matching
			// ColumnNames.ITEMNUM.
			set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
		}
		private long _processtype ;
		public long processtype
		{
			get { return _processtype; }
			set { setFieldIfDifferent(ref _processtype, value, "processtype"); }
		}
		private long _flags ;
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		private long _registernum ;
		public long registernum
		{
			get { return _registernum; }
			set { setFieldIfDifferent(ref _registernum, value, "registernum"); }
		}

    private static string _tableName;
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = "adhoczoneocr";
        }

        return _tableName;
      }
    }
    /// <summary>
    /// Binds the four backing fields to their handles in Columns.All order.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
        objectMapper.MapColumn(ref _processtype, Columns.PROCESSTYPE);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
      });
    }

    /// <summary>
    /// Empty, matching MaxNumKey = 0 on every column.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {}

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }
    /// <summary>
    /// Built by the static initializer; Columns reads it, so initTableDef must not reference
    /// Columns.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    internal static TableDefinition initTableDef()
    {
      // IsPrimary is false here, whereas the adhococr definition of the same column sets it true.
      var asItemnum = new ColumnDefinition(@"itemnum",DataType.INTEGER)
      {
        Property = @"_itemnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };
      var asProcesstype = new ColumnDefinition(@"processtype",DataType.INTEGER)
      {
        Property = @"_processtype",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };
      var asFlags = new ColumnDefinition(@"flags",DataType.INTEGER)
      {
        Property = @"_flags",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };
      var asRegisternum = new ColumnDefinition(@"registernum",DataType.INTEGER)
      {
        Property = @"_registernum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };

      // Non-unique and on itemnum only, so every row for itemnum 40, whatever its processtype,
      // falls under the single index value 40.
      var asIdxAdhoczoneocr1 = new IndexDefinition(@"adhoczoneocr1", new ColumnDefinition[] { asItemnum }, DbSpace.DRANEREL_DATA);

			return new TableDefinition("adhoczoneocr", new ColumnDefinition[] { asItemnum, asProcesstype, asFlags, asRegisternum }, new IndexDefinition[] { asIdxAdhoczoneocr1 }, DbSpace.DRANEREL_DATA, typeof(adhoczoneocr), "dranerel");
		}
	}
}
