/*
 * Maps the adhococr table, four INTEGER columns held in long fields. itemnum and processtype form
 * the primary key, and the unique index adhococr1 repeats that pair. A given item can appear once
 * per processtype, for example itemnum 40 with processtype 1 and again with processtype 2, but not
 * twice with processtype 1. The static _tableDef, Columns handles and InitializeColumns bindings
 * follow the same pattern as the other row classes.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;
	
	[Serializable]
	public sealed class adhococr : DataObject
	{	
		/// <summary>
		/// All holds the four handles in the same order as the TableDefinition columns and the
		/// field bindings.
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
			// Each setter passes the column name, which is the same text as the matching
			// ColumnNames constant.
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
          _tableName = "adhococr";
        }

        return _tableName;
      }
    }
    /// <summary>
    /// Binds each backing field by reference to its handle, in Columns.All order.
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
    /// Empty, matching MaxNumKey = 0 on all four columns.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {}

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }
    /// <summary>
    /// Initialized when the class is first used; Columns reads it, so initTableDef must not read
    /// Columns.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    internal static TableDefinition initTableDef()
    {
      // Property names the backing field _itemnum, so renaming that field must update this string.
      var asItemnum = new ColumnDefinition(@"itemnum",DataType.INTEGER)
      {
        Property = @"_itemnum",IsPrimary = true,IsIdentity = false,MaxNumKey = 0
      };
      var asProcesstype = new ColumnDefinition(@"processtype",DataType.INTEGER)
      {
        Property = @"_processtype",IsPrimary = true,IsIdentity = false,MaxNumKey = 0
      };
      // flags and registernum are plain data columns, outside both the key and the index.
      var asFlags = new ColumnDefinition(@"flags",DataType.INTEGER)
      {
        Property = @"_flags",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };
      var asRegisternum = new ColumnDefinition(@"registernum",DataType.INTEGER)
      {
        Property = @"_registernum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };

      // Declared in addition to the two IsPrimary flags; both constrain the same itemnum and
      // processtype pair.
      var asIdxAdhococr1 = new IndexDefinition(@"adhococr1", new ColumnDefinition[] { asItemnum, asProcesstype }, DbSpace.DRANEREL_DATA) { IsUnique=true};

			return new TableDefinition("adhococr", new ColumnDefinition[] { asItemnum, asProcesstype, asFlags, asRegisternum }, new IndexDefinition[] { asIdxAdhococr1 }, DbSpace.DRANEREL_DATA, typeof(adhococr), "dranerel");
		}
	}
}
