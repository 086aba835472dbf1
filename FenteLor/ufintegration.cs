/*
 * Maps one integration row: a numeric key, a name, a token and flags. initTableDef builds the
 * schema and one unique index once per process. Columns turns that schema into typed handles, and
 * InitializeColumns binds the handles by ref to the private fields. SetMaxnumKey fills the key
 * from the LegacyKeys counter that is also recorded on the key column, but only while the key is
 * still 0.
 */
namespace FenteLor
{
  using System;
  using System.Linq.Expressions;
  using Meldanix.Data;

  /// <summary>
  /// Maps one row of the dranerel.ufintegration table. The primary key ufintegrationnum comes from a key
  /// counter, not from a database identity column.
  /// </summary>
  [Serializable()]
  public sealed class ufintegration : DataObject
  {
    public static class Columns
	{
      /// <summary>
      /// Reading any handle first forces the outer type's static initializer, so _tableDef exists
      /// before DatabaseColumn.Create reads it.
      /// </summary>
      public readonly static IntegerColumn UFINTEGRATIONNUM = DatabaseColumn.Create<IntegerColumn>("ufintegrationnum", _tableDef);
      public readonly static CharColumn UFINTEGRATIONTOKEN = DatabaseColumn.Create<CharColumn>("ufintegrationtoken", _tableDef);
      public readonly static CharColumn UFINTEGRATIONNAME = DatabaseColumn.Create<CharColumn>("ufintegrationname", _tableDef);
      public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

      /// <summary>
      /// All lists the name before the token, which follows the schema's column order rather than
      /// the declaration order of the handles above.
      /// </summary>
      public readonly static AllColumns All = DatabaseColumn.Create(UFINTEGRATIONNUM, UFINTEGRATIONNAME, UFINTEGRATIONTOKEN, FLAGS);
	}

    public static class ColumnNames
    {
      public const string UFINTEGRATIONNUM = "ufintegrationnum";
      public const string UFINTEGRATIONNAME = "ufintegrationname";
      public const string UFINTEGRATIONTOKEN = "ufintegrationtoken";
      public const string FLAGS = "flags";
    } 

	/// <summary>
	/// Shared by every instance through GetTableDefinition; it is built once, when the type
	/// initializes.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();
	
	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

    #region FIELDS

    /// <summary>
    /// The key starts at 0, which SetMaxnumKey treats as not yet assigned. The string fields start
    /// from the shared ONBASE_DEFAULT_STRING constant.
    /// </summary>
    private long _ufintegrationnum = default(long);
    private string _ufintegrationname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _ufintegrationtoken = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _flags = default(long);

    public long ufintegrationnum
    {
      get { return _ufintegrationnum; }
      set { setFieldIfDifferent(ref _ufintegrationnum, value, "ufintegrationnum"); }
    }

    public string ufintegrationname
    {
      get { return _ufintegrationname; }
      set { setFieldIfDifferent(ref _ufintegrationname, value, "ufintegrationname"); }
    }

    public string ufintegrationtoken
    {
      get { return _ufintegrationtoken; }
      set { setFieldIfDifferent(ref _ufintegrationtoken, value, "ufintegrationtoken"); }
    }

    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }
    #endregion

    #region TABLENAME
    private static string _tableName = default(string);

    /// <summary>
    /// Filled lazily from the type's name, which gives "ufintegration". This matches the table name
    /// string in initTableDef.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = typeof(ufintegration).Name;
        }
        return _tableName;
      }
    }

    #endregion
    #region METHODS
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each field is passed by ref, so the mapper works on the backing field directly and does
      // not go through setFieldIfDifferent.
      builder.SetMapAction((IDataObjectMapper objectMapper) =>
      {
        objectMapper.MapColumn(ref _ufintegrationnum, Columns.UFINTEGRATIONNUM);
        objectMapper.MapColumn(ref _ufintegrationname, Columns.UFINTEGRATIONNAME);
        objectMapper.MapColumn(ref _ufintegrationtoken, Columns.UFINTEGRATIONTOKEN);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    /// <summary>
    /// Only a zero key is replaced, so calling this again leaves an existing key alone. For
    /// example, a new object holding 0 receives the generated number, and one loaded with 42 keeps
    /// 42.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      if (ufintegrationnum == 0)
      {
        // This uses the same LegacyKeys member that initTableDef stores on the column's MaxNumKey,
        // so the schema and this method name one counter.
        ufintegrationnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UnityFormIntegrationNum);
      }
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }
    #endregion

    internal static TableDefinition initTableDef()
    {
		ColumnDefinition ufintegrationnum = new ColumnDefinition("ufintegrationnum", DataType.Integer);
			ufintegrationnum.Property = "_ufintegrationnum";
			// The only primary column, backed by the unique index ufintegration1 built below.
			ufintegrationnum.IsPrimary = true;
			ufintegrationnum.IsIdentity = false;
			ufintegrationnum.MaxNumKey = (long)LegacyKeys.UnityFormIntegrationNum;
		// The declared character widths are 80 for the name and 255 for the token.
		ColumnDefinition ufintegrationname = new ColumnDefinition("ufintegrationname", DataType.Char, 80);
			ufintegrationname.Property = "_ufintegrationname";
			ufintegrationname.IsPrimary = false;
			ufintegrationname.IsIdentity = false;
			ufintegrationname.MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
		ColumnDefinition ufintegrationtoken = new ColumnDefinition("ufintegrationtoken", DataType.Char, 255);
			ufintegrationtoken.Property = "_ufintegrationtoken";
			ufintegrationtoken.IsPrimary = false;
			ufintegrationtoken.IsIdentity = false;
			ufintegrationtoken.MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
		ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer);
			flags.Property = "_flags";
			flags.IsPrimary = false;
			flags.IsIdentity = false;
			flags.MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
		// Both this index and the table use DbSpace.Unspecified, where the other tables here use
		// DbSpace.Default.
		IndexDefinition ufintegration1 = new IndexDefinition("ufintegration1", new ColumnDefinition[] { ufintegrationnum }, DbSpace.Unspecified);
			ufintegration1.IsUnique = true;
		return new TableDefinition("ufintegration", new ColumnDefinition[] { ufintegrationnum, ufintegrationname, ufintegrationtoken, flags}, new IndexDefinition[] { ufintegration1}, DbSpace.Unspecified, typeof(ufintegration), "dranerel");
    }
  }
}
