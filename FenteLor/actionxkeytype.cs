/*
 * Maps one row of the actionxkeytype table, whose six columns are five INTEGER ones held as long
 * plus the character column keyvaluechar. initTableDef fills the static _tableDef, Columns derives
 * typed handles from it, and InitializeColumns binds each backing field by reference to its
 * handle. The primary key is the pair keytypenum and actionnum, and a second index covers
 * actionnum alone.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;
	using FenteLor.Common;
	
	[Serializable]
	public sealed class actionxkeytype : DataObject
	{	
		/// <summary>
		/// All keeps the handles in the same order as the TableDefinition columns, with keytypenum
		/// first and actionnum second.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn KEYWORDNUM = DatabaseColumn.Create<IntegerColumn>("keywordnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>("keysetnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>("keyvaluechar", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { KEYTYPENUM, ACTIONNUM, KEYWORDNUM, KEYSETNUM, FLAGS, KEYVALUECHAR });
		}

		public static class ColumnNames
		{
			public const string KEYTYPENUM = @"keytypenum";
			public const string ACTIONNUM = @"actionnum";
			public const string KEYWORDNUM = @"keywordnum";
			public const string KEYSETNUM = @"keysetnum";
			public const string FLAGS = @"flags";
			public const string KEYVALUECHAR = @"keyvaluechar";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private long _keytypenum ;
		public long keytypenum
		{
			get { return _keytypenum; }
			// Like every setter in the class, this passes the field by reference and the column
			// name, which matches ColumnNames.KEYTYPENUM.
			set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
		}
		private long _actionnum ;
		public long actionnum
		{
			get { return _actionnum; }
			set { setFieldIfDifferent(ref _actionnum, value, "actionnum"); }
		}
		private long _keywordnum ;
		public long keywordnum
		{
			get { return _keywordnum; }
			set { setFieldIfDifferent(ref _keywordnum, value, "keywordnum"); }
		}
		private long _keysetnum ;
		public long keysetnum
		{
			get { return _keysetnum; }
			set { setFieldIfDifferent(ref _keysetnum, value, "keysetnum"); }
		}
		private long _flags ;
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		/// <summary>
		/// Starts from the Default string constant, so reading keyvaluechar before any assignment
		/// does not return null.
		/// </summary>
		private string _keyvaluechar = Default.ONBASE_DEFAULT_STRING;
		public string keyvaluechar
		{
			get { return _keyvaluechar; }
			// The column is declared with 250 characters in initTableDef, five fewer than
			// actionprops.propertyvalue.
			set { setFieldIfDifferent(ref _keyvaluechar, value, "keyvaluechar"); }
		}

    private static string _tableName;
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = "actionxkeytype";
        }

        return _tableName;
      }
    }
    /// <summary>
    /// The binding order follows Columns.All; when a column is added, both lists must change
    /// together.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
        objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
        objectMapper.MapColumn(ref _keywordnum, Columns.KEYWORDNUM);
        objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
      });
    }

    /// <summary>
    /// Does nothing; all six column definitions set MaxNumKey = 0 and IsIdentity = false.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {}

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }
    /// <summary>
    /// Built when the class is first used. Columns depends on this field, so initTableDef must not
    /// read Columns.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    internal static TableDefinition initTableDef()
    {
      // Property names the backing field _keytypenum, so renaming that field requires updating
      // this string.
      var asKeytypenum = new ColumnDefinition(@"keytypenum",DataType.INTEGER)
      {
        Property = @"_keytypenum",IsPrimary = true,IsIdentity = false,MaxNumKey = 0
      };
      var asActionnum = new ColumnDefinition(@"actionnum",DataType.INTEGER)
      {
        Property = @"_actionnum",IsPrimary = true,IsIdentity = false,MaxNumKey = 0
      };
      var asKeywordnum = new ColumnDefinition(@"keywordnum",DataType.INTEGER)
      {
        Property = @"_keywordnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };
      var asKeysetnum = new ColumnDefinition(@"keysetnum",DataType.INTEGER)
      {
        Property = @"_keysetnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };
      var asFlags = new ColumnDefinition(@"flags",DataType.INTEGER)
      {
        Property = @"_flags",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };
      var asKeyvaluechar = new ColumnDefinition(@"keyvaluechar",DataType.CHAR,250)
      {
        Property = @"_keyvaluechar",IsPrimary = false,IsIdentity = false,MaxNumKey = 0
      };

      // actionxkeytype1 covers actionnum alone although actionnum is the second key column; rows
      // (keytypenum 3, actionnum 7) and (keytypenum 4, actionnum 7) share value 7 in this index.
      var asIdxActionxkeytype1 = new IndexDefinition(@"actionxkeytype1", new ColumnDefinition[] { asActionnum }, DbSpace.DRANEREL_BLOB);

			// This table and its index go in the DRANEREL_BLOB storage area, not DRANEREL_WORKFLOW like
			// actionprops.
			return new TableDefinition("actionxkeytype", new ColumnDefinition[] { asKeytypenum, asActionnum, asKeywordnum, asKeysetnum, asFlags, asKeyvaluechar }, new IndexDefinition[] { asIdxActionxkeytype1 }, DbSpace.DRANEREL_BLOB, typeof(actionxkeytype), "dranerel");
		}
	}
}
