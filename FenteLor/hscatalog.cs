/*
 * Maps one row of the hscatalog table to an object with ten fields, five numeric and five text.
 * The schema is built once by initTableDef when the type is first initialized and kept in
 * _tableDef, which the Columns handles and GetTableDefinition both use. Property setters send each
 * change through setFieldIfDifferent with its column name. InitializeColumns binds the private
 * fields to the column handles for the mapper. SetMaxnumKey fills in the primary key only when it
 * is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  ///     A class which represents the hscatalog table.</summary>
  [Serializable]
  public sealed class hscatalog : DataObject
  {

    #region Public Schema Definition

    /// <summary>
    ///     Defines the columns for the hscatalog table.</summary>
    public static class Columns
    {
      /// <summary>
      ///     Represents the hscatalognum column.</summary>
      public static readonly IntegerColumn HSCATALOGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HSCATALOGNUM, _tableDef);
      /// <summary>
      ///     Represents the hscatalogname column.</summary>
      public static readonly CharColumn HSCATALOGNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.HSCATALOGNAME, _tableDef);
      /// <summary>
      ///     Represents the handlertype column.</summary>
      public static readonly IntegerColumn HANDLERTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HANDLERTYPE, _tableDef);
      /// <summary>
      ///     Represents the dataproviders column.</summary>
      public static readonly IntegerColumn DATAPROVIDERS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DATAPROVIDERS, _tableDef);
      /// <summary>
      ///     Represents the catalogpath column.</summary>
      public static readonly CharColumn CATALOGPATH = DatabaseColumn.Create<CharColumn>(ColumnNames.CATALOGPATH, _tableDef);
      /// <summary>
      ///     Represents the ftserverid column.</summary>
      public static readonly IntegerColumn FTSERVERID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FTSERVERID, _tableDef);
      /// <summary>
      ///     Represents the friendlyname column.</summary>
      public static readonly CharColumn FRIENDLYNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.FRIENDLYNAME, _tableDef);
      /// <summary>
      ///     Represents the localpathforindexing column.</summary>
      public static readonly CharColumn LOCALPATHFORINDEXING = DatabaseColumn.Create<CharColumn>(ColumnNames.LOCALPATHFORINDEXING, _tableDef);
      /// <summary>
      ///     Represents the description column.</summary>
      public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>(ColumnNames.DESCRIPTION, _tableDef);
      /// <summary>
      ///     Represents the flags column.</summary>
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
      /// <summary>
      ///     Represents the aggregate of all columns.</summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HSCATALOGNUM, HSCATALOGNAME, HANDLERTYPE, DATAPROVIDERS, CATALOGPATH, FTSERVERID, FRIENDLYNAME, LOCALPATHFORINDEXING, DESCRIPTION, FLAGS });
    }

    /// <summary>
    ///     Defines the string names of the columns for the hscatalog table.</summary>
    public static class ColumnNames
    {
      /// <summary>
      ///     The string name of the hscatalognum column.</summary>
      public const string HSCATALOGNUM = "hscatalognum";
      /// <summary>
      ///     The string name of the hscatalogname column.</summary>
      public const string HSCATALOGNAME = "hscatalogname";
      /// <summary>
      ///     The string name of the handlertype column.</summary>
      public const string HANDLERTYPE = "handlertype";
      /// <summary>
      ///     The string name of the dataproviders column.</summary>
      public const string DATAPROVIDERS = "dataproviders";
      /// <summary>
      ///     The string name of the catalogpath column.</summary>
      public const string CATALOGPATH = "catalogpath";
      /// <summary>
      ///     The string name of the ftserverid column.</summary>
      public const string FTSERVERID = "ftserverid";
      /// <summary>
      ///     The string name of the friendlyname column.</summary>
      public const string FRIENDLYNAME = "friendlyname";
      /// <summary>
      ///     The string name of the localpathforindexing column.</summary>
      public const string LOCALPATHFORINDEXING = "localpathforindexing";
      /// <summary>
      ///     The string name of the description column.</summary>
      public const string DESCRIPTION = "description";
      /// <summary>
      ///     The string name of the flags column.</summary>
      public const string FLAGS = "flags";
    }

    /// <summary>
    /// Every instance returns the same static definition object; nothing here builds a new one per
    /// call.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    /// <summary>
    /// _tableDef is filled by initTableDef during static initialization of hscatalog, and the
    /// nested Columns class reads it in DatabaseColumn.Create. Touching any Columns field therefore
    /// forces hscatalog's static initializer to run first, so the definition exists before a column
    /// handle is made.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    #endregion Public Schema Definition

    #region Public Properties

    public long hscatalognum
    {
      get { return _hscatalognum; }
      // Every setter passes its backing field by reference, along with its column name, to the
      // inherited setFieldIfDifferent instead of assigning it directly. That way the base class
      // sees each change together with the column it belongs to.
      set { setFieldIfDifferent(ref _hscatalognum, value, ColumnNames.HSCATALOGNUM); }
    }

    public string hscatalogname
    {
      get { return _hscatalogname; }
      // Backs a CHAR column declared with length 255 in initTableDef.
      set { setFieldIfDifferent(ref _hscatalogname, value, ColumnNames.HSCATALOGNAME); }
    }

    public long handlertype
    {
      get { return _handlertype; }
      set { setFieldIfDifferent(ref _handlertype, value, ColumnNames.HANDLERTYPE); }
    }

    public long dataproviders
    {
      get { return _dataproviders; }
      set { setFieldIfDifferent(ref _dataproviders, value, ColumnNames.DATAPROVIDERS); }
    }

    public string catalogpath
    {
      get { return _catalogpath; }
      set { setFieldIfDifferent(ref _catalogpath, value, ColumnNames.CATALOGPATH); }
    }

    public long ftserverid
    {
      get { return _ftserverid; }
      set { setFieldIfDifferent(ref _ftserverid, value, ColumnNames.FTSERVERID); }
    }

    /// <summary>
    /// friendlyname is declared as CHAR 100 in initTableDef. It is the only text column here that
    /// is narrower than 255.
    /// </summary>
    public string friendlyname
    {
      get { return _friendlyname; }
      set { setFieldIfDifferent(ref _friendlyname, value, ColumnNames.FRIENDLYNAME); }
    }

    public string localpathforindexing
    {
      get { return _localpathforindexing; }
      set { setFieldIfDifferent(ref _localpathforindexing, value, ColumnNames.LOCALPATHFORINDEXING); }
    }

    public string description
    {
      get { return _description; }
      set { setFieldIfDifferent(ref _description, value, ColumnNames.DESCRIPTION); }
    }

    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
    }

    #endregion Public Properties

    #region Table Level Properties

    /// <summary>
    ///     The single string name of the table that is represented by this class.</summary>
    public static string TableName
    {
      get
      {
        // The name comes from typeof(hscatalog).Name, which is "hscatalog", the same string
        // initTableDef gives the table. The value is computed on first access and cached after
        // that. If two threads both see null, each stores the same string.
        if (_tableName == null)
        {
          _tableName = typeof(hscatalog).Name;
        }
        return _tableName;
      }
    }
    private static string _tableName = null;

    #endregion Table Level Properties

    #region Private Implementation

    private long _hscatalognum;
    /// <summary>
    /// The five text fields start at the shared default string from Default rather than null. A new
    /// object that has not been loaded holds that value in each text column.
    /// </summary>
    private string _hscatalogname = Default.ONBASE_DEFAULT_STRING;
    private long _handlertype;
    private long _dataproviders;
    private string _catalogpath = Default.ONBASE_DEFAULT_STRING;
    private long _ftserverid;
    private string _friendlyname = Default.ONBASE_DEFAULT_STRING;
    private string _localpathforindexing = Default.ONBASE_DEFAULT_STRING;
    private string _description = Default.ONBASE_DEFAULT_STRING;
    private long _flags;

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The lambda captures this instance's fields by reference, so the mapper can both read and
      // write them. Each of the ten columns is mapped once, in the same order as Columns.All and
      // initTableDef.
      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _hscatalognum, Columns.HSCATALOGNUM);
        objectMapper.MapColumn(ref _hscatalogname, Columns.HSCATALOGNAME);
        objectMapper.MapColumn(ref _handlertype, Columns.HANDLERTYPE);
        objectMapper.MapColumn(ref _dataproviders, Columns.DATAPROVIDERS);
        objectMapper.MapColumn(ref _catalogpath, Columns.CATALOGPATH);
        objectMapper.MapColumn(ref _ftserverid, Columns.FTSERVERID);
        objectMapper.MapColumn(ref _friendlyname, Columns.FRIENDLYNAME);
        objectMapper.MapColumn(ref _localpathforindexing, Columns.LOCALPATHFORINDEXING);
        objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
      // The key is generated only for an object whose key is still zero. For example, hscatalognum
      // 0 gets a new legacy key for the given data source, while a row already holding 42 keeps
      // 42.
      if (hscatalognum == 0)
      {
        // Assigning through the property, not the field, sends the new key through
        // setFieldIfDifferent like any other change.
        hscatalognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HSCatalogNum);
      }
    }

    /// <summary>
    ///     Returns true if nonstandard key generation is used by the table</summary>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        // This table reports standard key generation, so SetMaxnumKey above is the key path it
        // relies on.
        return false;
      }
    }

    internal static TableDefinition initTableDef()
    {
      // Each ColumnDefinition's Property string names the matching private field, such as
      // "_hscatalognum". The strings must match the field names exactly: renaming a field without
      // updating its string leaves the definition pointing at a name that no longer exists.
      ColumnDefinition[] columns = new ColumnDefinition[10];
      columns[0] = new ColumnDefinition("hscatalognum", DataType.INTEGER); // Type = 1
      columns[0].Property = "_hscatalognum";
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      // Only the primary key column carries a nonzero MaxNumKey. The other nine columns all set 0.
      columns[0].MaxNumKey = 515;
      // The third constructor argument gives the CHAR length, here 255, and the other text columns
      // set it the same way.
      columns[1] = new ColumnDefinition("hscatalogname", DataType.CHAR, 255); // Type = 3
      columns[1].Property = "_hscatalogname";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("handlertype", DataType.INTEGER); // Type = 1
      columns[2].Property = "_handlertype";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("dataproviders", DataType.INTEGER); // Type = 1
      columns[3].Property = "_dataproviders";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4] = new ColumnDefinition("catalogpath", DataType.CHAR, 255); // Type = 3
      columns[4].Property = "_catalogpath";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      columns[5] = new ColumnDefinition("ftserverid", DataType.INTEGER); // Type = 1
      columns[5].Property = "_ftserverid";
      columns[5].IsPrimary = false;
      columns[5].IsIdentity = false;
      columns[5].MaxNumKey = 0;
      columns[6] = new ColumnDefinition("friendlyname", DataType.CHAR, 100); // Type = 3
      columns[6].Property = "_friendlyname";
      columns[6].IsPrimary = false;
      columns[6].IsIdentity = false;
      columns[6].MaxNumKey = 0;
      columns[7] = new ColumnDefinition("localpathforindexing", DataType.CHAR, 255); // Type = 3
      columns[7].Property = "_localpathforindexing";
      columns[7].IsPrimary = false;
      columns[7].IsIdentity = false;
      columns[7].MaxNumKey = 0;
      columns[8] = new ColumnDefinition("description", DataType.CHAR, 255); // Type = 3
      columns[8].Property = "_description";
      columns[8].IsPrimary = false;
      columns[8].IsIdentity = false;
      columns[8].MaxNumKey = 0;
      columns[9] = new ColumnDefinition("flags", DataType.INTEGER); // Type = 1
      columns[9].Property = "_flags";
      columns[9].IsPrimary = false;
      columns[9].IsIdentity = false;
      columns[9].MaxNumKey = 0;
      // The table has a single index, on the primary key alone.
      IndexDefinition[] indexes = new IndexDefinition[1];
      indexes[0] = new IndexDefinition("hscatalog1", new ColumnDefinition[] { columns[0] }, DbSpace.Meta); // DbSpace = 8
      // The index is marked unique, so uniqueness of hscatalognum is declared at the index level
      // as well as by IsPrimary.
      indexes[0].IsUnique = true;
      // The table is placed in DbSpace.Meta, the same space as its index. The definition also
      // records typeof(hscatalog), tying the schema to this class.
      return new TableDefinition("hscatalog", columns, indexes, DbSpace.Meta, typeof(hscatalog), "dranerel");
    }

    #endregion Private Implementation

  }
}
