/*
 * Maps a link row that joins an integration number to a form number under its own key,
 * ufintdefnum. initTableDef builds the schema and three indexes once. Columns wraps that schema in
 * typed handles, and InitializeColumns binds them by ref to the private fields. SetMaxnumKey
 * assigns ufintdefnum from a legacy counter, but only while it is still 0.
 */
namespace FenteLor
{
  using System;
  using System.Linq.Expressions;
  using Meldanix.Data;

  [Serializable()]
  public sealed class ufintegrationdefinition : DataObject
  {
    public static class Columns
	{
      /// <summary>
      /// Creating a handle reads _tableDef, which triggers the outer type's static initializer
      /// first, so the schema is ready.
      /// </summary>
      public readonly static IntegerColumn UFINTDEFNUM = DatabaseColumn.Create<IntegerColumn>("ufintdefnum", _tableDef);
      public readonly static IntegerColumn UFINTEGRATIONNUM = DatabaseColumn.Create<IntegerColumn>("ufintegrationnum", _tableDef);
      public readonly static IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);

      public readonly static AllColumns All = DatabaseColumn.Create(UFINTDEFNUM, UFINTEGRATIONNUM, UFFORMNUM);
	}

    public static class ColumnNames
    {
      public const string UFINTDEFNUM = "ufintdefnum";
      public const string UFINTEGRATIONNUM = "ufintegrationnum";
      public const string UFFORMNUM = "ufformnum";
    } 

	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();
	
	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

    #region FIELDS

    /// <summary>
    /// All three numbers start at 0. Only ufintdefnum is filled automatically, by SetMaxnumKey.
    /// </summary>
    private long _ufintdefnum = default(long);
    private long _ufintegrationnum = default(long);
    private long _ufformnum = default(long);

    public long ufintdefnum
    {
      get { return _ufintdefnum; }
      set { setFieldIfDifferent(ref _ufintdefnum, value, "ufintdefnum"); }
    }

    public long ufintegrationnum
    {
      get { return _ufintegrationnum; }
      set { setFieldIfDifferent(ref _ufintegrationnum, value, "ufintegrationnum"); }
    }

    public long ufformnum
    {
      get { return _ufformnum; }
      set { setFieldIfDifferent(ref _ufformnum, value, "ufformnum"); }
    }
    #endregion

    #region TABLENAME
    private static string _tableName = default(string);

    /// <summary>
    /// Filled on first read from the type's name, which gives "ufintegrationdefinition".
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = typeof(ufintegrationdefinition).Name;
        }
        return _tableName;
      }
    }

    #endregion
    #region METHODS
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each field is passed by ref with its handle, so the mapper works on the fields themselves.
      builder.SetMapAction((IDataObjectMapper objectMapper) =>
      {
        objectMapper.MapColumn(ref _ufintdefnum, Columns.UFINTDEFNUM);
        objectMapper.MapColumn(ref _ufintegrationnum, Columns.UFINTEGRATIONNUM);
        objectMapper.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
      });
    }

    /// <summary>
    /// A zero key gets the next value from the UnityFormIntegrationDefinitionNum counter; any
    /// nonzero key is kept. For example, a fresh object at 0 is numbered, and one already loaded
    /// with 7 keeps 7.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      if (ufintdefnum == 0)
      {
        ufintdefnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UnityFormIntegrationDefinitionNum);
      }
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
			ufintdefnum.IsPrimary = true;
			ufintdefnum.IsIdentity = false;
			ufintdefnum.MaxNumKey = (long)LegacyKeys.UnityFormIntegrationDefinitionNum;
		ColumnDefinition ufintegrationnum = new ColumnDefinition("ufintegrationnum", DataType.Integer);
			ufintegrationnum.Property = "_ufintegrationnum";
			ufintegrationnum.IsPrimary = false;
			ufintegrationnum.IsIdentity = false;
			// The two reference columns set MaxNumKey to 0 rather than
			// Common.KeyInfo.NOT_MAXNUMKEY. Only ufintdefnum names a counter.
			ufintegrationnum.MaxNumKey = 0;
		ColumnDefinition ufformnum = new ColumnDefinition("ufformnum", DataType.Integer);
			ufformnum.Property = "_ufformnum";
			ufformnum.IsPrimary = false;
			ufformnum.IsIdentity = false;
			ufformnum.MaxNumKey = 0;
		// A unique index on the key alone.
		IndexDefinition ufintegrationdefinition1 = new IndexDefinition("ufintegrationdefinition1", new ColumnDefinition[] { ufintdefnum }, DbSpace.Default);
			ufintegrationdefinition1.IsUnique = true;
		// A composite index leading with ufintegrationnum, plus ufformnum on its own for lookups
		// by form. Neither sets IsUnique.
		IndexDefinition ufintegrationdefinition2 = new IndexDefinition("ufintegrationdefinition2", new ColumnDefinition[] { ufintegrationnum, ufformnum }, DbSpace.Default);
		IndexDefinition ufintegrationdefinition3 = new IndexDefinition("ufintegrationdefinition3", new ColumnDefinition[] { ufformnum }, DbSpace.Default);
		return new TableDefinition("ufintegrationdefinition", new ColumnDefinition[] { ufintdefnum, ufintegrationnum, ufformnum}, new IndexDefinition[] { ufintegrationdefinition1,ufintegrationdefinition2,ufintegrationdefinition3}, DbSpace.Default, typeof(ufintegrationdefinition), "dranerel");
    }
  }
}
