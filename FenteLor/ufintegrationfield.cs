/*
 * Maps rows of ufintegrationfield, each pairing a ufintdefnum value with a field key string of up
 * to 75 characters. initTableDef builds the schema once, Columns exposes it as typed handles, and
 * InitializeColumns binds them by ref to the two private fields. No column is primary or tied to a
 * counter, so SetMaxnumKey does nothing.
 */
namespace FenteLor
{
  using System;
  using System.Linq.Expressions;
  using Meldanix.Data;

  [Serializable()]
  public sealed class ufintegrationfield : DataObject
  {
    public static class Columns
	{
      /// <summary>
      /// Reading either handle first runs the outer type's static initializer, so _tableDef is set
      /// before it is read here.
      /// </summary>
      public readonly static IntegerColumn UFINTDEFNUM = DatabaseColumn.Create<IntegerColumn>("ufintdefnum", _tableDef);
      public readonly static CharColumn UFFIELDKEY = DatabaseColumn.Create<CharColumn>("uffieldkey", _tableDef);

      public readonly static AllColumns All = DatabaseColumn.Create(UFINTDEFNUM, UFFIELDKEY);
	}

    public static class ColumnNames
    {
      public const string UFINTDEFNUM = "ufintdefnum";
      public const string UFFIELDKEY = "uffieldkey";
    } 

	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();
	
	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

    #region FIELDS

    /// <summary>
    /// Nothing in this class assigns ufintdefnum. It stays 0 until it is set through the property
    /// or filled by the mapper.
    /// </summary>
    private long _ufintdefnum = default(long);
    private string _uffieldkey = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

    public long ufintdefnum
    {
      get { return _ufintdefnum; }
      set { setFieldIfDifferent(ref _ufintdefnum, value, "ufintdefnum"); }
    }

    public string uffieldkey
    {
      get { return _uffieldkey; }
      set { setFieldIfDifferent(ref _uffieldkey, value, "uffieldkey"); }
    }
    #endregion

    #region TABLENAME
    private static string _tableName = default(string);

    /// <summary>
    /// Filled lazily from the type's name, which gives "ufintegrationfield".
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = typeof(ufintegrationfield).Name;
        }
        return _tableName;
      }
    }

    #endregion
    #region METHODS
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((IDataObjectMapper objectMapper) =>
      {
        objectMapper.MapColumn(ref _ufintdefnum, Columns.UFINTDEFNUM);
        objectMapper.MapColumn(ref _uffieldkey, Columns.UFFIELDKEY);
      });
    }

    /// <summary>
    /// Empty because there is no key to generate for this table.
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
		ColumnDefinition ufintdefnum = new ColumnDefinition("ufintdefnum", DataType.Integer);
			ufintdefnum.Property = "_ufintdefnum";
			ufintdefnum.IsPrimary = false;
			ufintdefnum.IsIdentity = false;
			// Both columns set MaxNumKey to 0 rather than NOT_MAXNUMKEY.
			ufintdefnum.MaxNumKey = 0;
		ColumnDefinition uffieldkey = new ColumnDefinition("uffieldkey", DataType.Char, 75);
			uffieldkey.Property = "_uffieldkey";
			uffieldkey.IsPrimary = false;
			uffieldkey.IsIdentity = false;
			uffieldkey.MaxNumKey = 0;
		// The only index, on ufintdefnum, the same column name as the generated key of
		// ufintegrationdefinition. IsUnique is not set.
		IndexDefinition ufintegrationfield1 = new IndexDefinition("ufintegrationfield1", new ColumnDefinition[] { ufintdefnum }, DbSpace.Default);
		return new TableDefinition("ufintegrationfield", new ColumnDefinition[] { ufintdefnum, uffieldkey}, new IndexDefinition[] { ufintegrationfield1}, DbSpace.Default, typeof(ufintegrationfield), "dranerel");
    }
  }
}
