/*
 * Maps rows of the ufformxusergroup table, whose four integer columns pair a form number with a
 * user group number, plus flags and a permission type. The static initTableDef builds the schema
 * once per process. Columns wraps each schema column in a typed handle, and InitializeColumns
 * binds those handles by ref to the private fields. No column is primary or tied to a key counter,
 * so SetMaxnumKey leaves objects unchanged.
 */
namespace FenteLor
{
  using System;
  using System.Linq.Expressions;
  using Meldanix.Data;

  [Serializable()]
  public sealed class ufformxusergroup : DataObject
  {
    public static class Columns
	{
      /// <summary>
      /// Each handle is created from _tableDef. Reading any Columns field first runs the outer
      /// type's static initializer, so _tableDef is already built when these run.
      /// </summary>
      public readonly static IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
      public readonly static IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
      public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public readonly static IntegerColumn UFPERMISSIONTYPE = DatabaseColumn.Create<IntegerColumn>("ufpermissiontype", _tableDef);

      public readonly static AllColumns All = DatabaseColumn.Create(UFFORMNUM, USERGROUPNUM, FLAGS, UFPERMISSIONTYPE);
	}

    /// <summary>
    /// The same names as compile-time constants, usable where a const string is required, such as
    /// attribute arguments or switch labels.
    /// </summary>
    public static class ColumnNames
    {
      public const string UFFORMNUM = "ufformnum";
      public const string USERGROUPNUM = "usergroupnum";
      public const string FLAGS = "flags";
      public const string UFPERMISSIONTYPE = "ufpermissiontype";
    } 

	/// <summary>
	/// Built once when the type initializes; every instance returns this same definition from
	/// GetTableDefinition.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();
	
	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

    #region FIELDS

    /// <summary>
    /// The numeric fields start at 0. Each setter passes the new value and its column name to
    /// setFieldIfDifferent instead of assigning the field directly.
    /// </summary>
    private long _ufformnum = default(long);
    private long _usergroupnum = default(long);
    private long _flags = default(long);
    private long _ufpermissiontype = default(long);

    public long ufformnum
    {
      get { return _ufformnum; }
      set { setFieldIfDifferent(ref _ufformnum, value, "ufformnum"); }
    }

    public long usergroupnum
    {
      get { return _usergroupnum; }
      set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
    }

    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }

    public long ufpermissiontype
    {
      get { return _ufpermissiontype; }
      set { setFieldIfDifferent(ref _ufpermissiontype, value, "ufpermissiontype"); }
    }
    #endregion

    #region TABLENAME
    private static string _tableName = default(string);

    /// <summary>
    /// Filled on first read from the type's name, which gives "ufformxusergroup", the same text
    /// initTableDef passes as the table name. Concurrent first reads each compute that same string.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          _tableName = typeof(ufformxusergroup).Name;
        }
        return _tableName;
      }
    }

    #endregion
    #region METHODS
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each backing field is passed by ref with its handle, so the mapper works on the field
      // itself rather than through the property setters.
      builder.SetMapAction((IDataObjectMapper objectMapper) =>
      {
        objectMapper.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
        objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        objectMapper.MapColumn(ref _ufpermissiontype, Columns.UFPERMISSIONTYPE);
      });
    }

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
		ColumnDefinition usergroupnum = new ColumnDefinition("usergroupnum", DataType.Integer);
			usergroupnum.Property = "_usergroupnum";
			usergroupnum.IsPrimary = false;
			usergroupnum.IsIdentity = false;
			usergroupnum.MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
		ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer);
			flags.Property = "_flags";
			flags.IsPrimary = false;
			flags.IsIdentity = false;
			flags.MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
		ColumnDefinition ufpermissiontype = new ColumnDefinition("ufpermissiontype", DataType.Integer);
			ufpermissiontype.Property = "_ufpermissiontype";
			ufpermissiontype.IsPrimary = false;
			ufpermissiontype.IsIdentity = false;
			ufpermissiontype.MaxNumKey = Common.KeyInfo.NOT_MAXNUMKEY;
		// The two indexes lead with different columns: ufformxusergroup2 with usergroupnum and
		// ufformxusergroup3 with ufformnum. Neither sets IsUnique, unlike ufintegration1 and
		// ufintegrationdefinition1.
		IndexDefinition ufformxusergroup2 = new IndexDefinition("ufformxusergroup2", new ColumnDefinition[] { usergroupnum, ufformnum }, DbSpace.Default);
		IndexDefinition ufformxusergroup3 = new IndexDefinition("ufformxusergroup3", new ColumnDefinition[] { ufformnum, ufpermissiontype }, DbSpace.Default);
		return new TableDefinition("ufformxusergroup", new ColumnDefinition[] { ufformnum, usergroupnum, flags, ufpermissiontype}, new IndexDefinition[] { ufformxusergroup2,ufformxusergroup3}, DbSpace.Default, typeof(ufformxusergroup), "dranerel");
    }
  }
}
