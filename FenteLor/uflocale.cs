/*
 * Maps uflocale rows: a form number, a form revision number, a numeric lcid, a locale name of up
 * to 100 characters, and flags. initTableDef builds the five-column schema and two indexes once
 * per process. Columns turns that schema into typed query handles, and InitializeColumns binds
 * them by ref to the private fields. With no key counter, SetMaxnumKey is empty, and each row
 * holds whatever values the caller sets.
 */
namespace FenteLor
{
  using System;
  using System.Linq.Expressions;
  using Meldanix.Data;

  /// <summary>
  /// Maps the dranerel.uflocale table, which holds per-form-revision locale entries. No column is marked
  /// primary, so rows carry no generated key.
  /// </summary>
  [Serializable()]
  public sealed class uflocale : DataObject
  {
    /// <summary>
    /// The first read of any handle forces the outer type's static initializer, so _tableDef is
    /// already built when DatabaseColumn.Create uses it.
    /// </summary>
    public static class Columns
	{
      public readonly static IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
      public readonly static IntegerColumn FORMREVNUM = DatabaseColumn.Create<IntegerColumn>("formrevnum", _tableDef);
      public readonly static IntegerColumn LCID = DatabaseColumn.Create<IntegerColumn>("lcid", _tableDef);
      public readonly static CharColumn LOCALENAME = DatabaseColumn.Create<CharColumn>("localename", _tableDef);
      public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

      /// <summary>
      /// All follows the schema's column order, the same order InitializeColumns maps the fields
      /// in.
      /// </summary>
      public readonly static AllColumns All = DatabaseColumn.Create(UFFORMNUM, FORMREVNUM, LCID, LOCALENAME, FLAGS);
	}

    /// <summary>
    /// The column names again, as const strings for places that need compile-time values.
    /// </summary>
    public static class ColumnNames
    {
      public const string UFFORMNUM = "ufformnum";
      public const string FORMREVNUM = "formrevnum";
      public const string LCID = "lcid";
      public const string LOCALENAME = "localename";
      public const string FLAGS = "flags";
    } 

	/// <summary>
	/// One definition shared by every instance through GetTableDefinition.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();
	
	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

    #region FIELDS

    /// <summary>
    /// The integer columns are held as long and start at 0. The locale name starts from the shared
    /// ONBASE_DEFAULT_STRING constant.
    /// </summary>
    private long _ufformnum = default(long);
    private long _formrevnum = default(long);
    private long _lcid = default(long);
    private string _localename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _flags = default(long);

    /// <summary>
    /// Every setter hands the value and the column name to setFieldIfDifferent instead of writing
    /// the field directly.
    /// </summary>
    public long ufformnum
    {
      get { return _ufformnum; }
      set { setFieldIfDifferent(ref _ufformnum, value, "ufformnum"); }
    }

    public long formrevnum
    {
      get { return _formrevnum; }
      set { setFieldIfDifferent(ref _formrevnum, value, "formrevnum"); }
    }

    public long lcid
    {
      get { return _lcid; }
      set { setFieldIfDifferent(ref _lcid, value, "lcid"); }
    }

    public string localename
    {
      get { return _localename; }
      set { setFieldIfDifferent(ref _localename, value, "localename"); }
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
    /// Filled on first read from the type's name, which gives "uflocale", the same text
    /// initTableDef uses as the table name.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = typeof(uflocale).Name;
        }
        return _tableName;
      }
    }

    #endregion
    #region METHODS
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each backing field is passed by ref, so the mapper reads and fills the fields without
      // going through the property setters.
      builder.SetMapAction((IDataObjectMapper objectMapper) =>
      {
        objectMapper.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
        objectMapper.MapColumn(ref _formrevnum, Columns.FORMREVNUM);
        objectMapper.MapColumn(ref _lcid, Columns.LCID);
        objectMapper.MapColumn(ref _localename, Columns.LOCALENAME);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    /// <summary>
    /// Empty because every column is built with NOT_MAXNUMKEY, so there is no counter to draw a key
    /// from.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {

    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }
    #endregion

    internal static TableDefinition initTableDef()
    {
		ColumnDefinition ufformnum = new ColumnDefinition("ufformnum", DataType.Integer);
			ufformnum.Property = "_ufformnum";
			ufformnum.IsPrimary = false;
			ufformnum.IsIdentity = false;
			ufformnum.MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
		ColumnDefinition formrevnum = new ColumnDefinition("formrevnum", DataType.Integer);
			formrevnum.Property = "_formrevnum";
			formrevnum.IsPrimary = false;
			formrevnum.IsIdentity = false;
			formrevnum.MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
		ColumnDefinition lcid = new ColumnDefinition("lcid", DataType.Integer);
			lcid.Property = "_lcid";
			lcid.IsPrimary = false;
			lcid.IsIdentity = false;
			lcid.MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
		// The locale name is declared as a character column 100 wide.
		ColumnDefinition localename = new ColumnDefinition("localename", DataType.Char, 100);
			localename.Property = "_localename";
			localename.IsPrimary = false;
			localename.IsIdentity = false;
			localename.MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
		ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer);
			flags.Property = "_flags";
			flags.IsPrimary = false;
			flags.IsIdentity = false;
			flags.MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
		// uflocale1 leads with ufformnum, so it serves lookups by form or by form plus revision.
		// uflocale2 indexes lcid alone. Neither sets IsUnique.
		IndexDefinition uflocale1 = new IndexDefinition("uflocale1", new ColumnDefinition[] { ufformnum, formrevnum }, DbSpace.Default);
		IndexDefinition uflocale2 = new IndexDefinition("uflocale2", new ColumnDefinition[] { lcid }, DbSpace.Default);
		return new TableDefinition("uflocale", new ColumnDefinition[] { ufformnum, formrevnum, lcid, localename, flags}, new IndexDefinition[] { uflocale1,uflocale2}, DbSpace.Default, typeof(uflocale), "dranerel");
    }
  }
}
