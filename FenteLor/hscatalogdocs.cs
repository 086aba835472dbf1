using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  ///     A class which represents the hscatalogdocs table.</summary>
  [Serializable]
  public sealed class hscatalogdocs : DataObject
  {

    #region Public Schema Definition

    /// <summary>
    ///     Defines the columns for the hscatalogdocs table.</summary>
    public static class Columns
    {
      /// <summary>
      ///     Represents the hscatalognum column.</summary>
      public static readonly IntegerColumn HSCATALOGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HSCATALOGNUM, _tableDef);
      /// <summary>
      ///     Represents the itemnum column.</summary>
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
      /// <summary>
      ///     Represents the lastupdate column.</summary>
      public static readonly DateTimeColumn LASTUPDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LASTUPDATE, _tableDef);
      /// <summary>
      ///     Represents the ftobjectid column.</summary>
      public static readonly IntegerColumn FTOBJECTID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FTOBJECTID, _tableDef);
      /// <summary>
      ///     Represents the docrevnum column.</summary>
      public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DOCREVNUM, _tableDef);
      /// <summary>
      ///     Represents the filetypenum column.</summary>
      public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FILETYPENUM, _tableDef);
      /// <summary>
      ///     Represents the status column.</summary>
      public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATUS, _tableDef);
      /// <summary>
      ///     Represents the aggregate of all columns.</summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HSCATALOGNUM, ITEMNUM, LASTUPDATE, FTOBJECTID, DOCREVNUM, FILETYPENUM, STATUS });
    }

    /// <summary>
    ///     Defines the string names of the columns for the hscatalogdocs table.</summary>
    public static class ColumnNames
    {
      /// <summary>
      ///     The string name of the hscatalognum column.</summary>
      public const string HSCATALOGNUM = "hscatalognum";
      /// <summary>
      ///     The string name of the itemnum column.</summary>
      public const string ITEMNUM = "itemnum";
      /// <summary>
      ///     The string name of the lastupdate column.
      ///     The last time document was accessed by content server</summary>
      public const string LASTUPDATE = "lastupdate";
      /// <summary>
      ///     The string name of the ftobjectid column.</summary>
      public const string FTOBJECTID = "ftobjectid";
      /// <summary>
      ///     The string name of the docrevnum column.</summary>
      public const string DOCREVNUM = "docrevnum";
      /// <summary>
      ///     The string name of the filetypenum column.</summary>
      public const string FILETYPENUM = "filetypenum";
      /// <summary>
      ///     The string name of the status column.</summary>
      public const string STATUS = "status";
    }

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    #endregion Public Schema Definition

    #region Public Properties

    public long hscatalognum
    {
      get { return _hscatalognum; }
      set { setFieldIfDifferent(ref _hscatalognum, value, ColumnNames.HSCATALOGNUM); }
    }

    public long itemnum
    {
      get { return _itemnum; }
      set { setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM); }
    }

    /// <summary>
    ///     The last time document was accessed by content server</summary>
    public System.DateTime lastupdate
    {
      get { return _lastupdate; }
      set { setFieldIfDifferent(ref _lastupdate, value, ColumnNames.LASTUPDATE); }
    }

    public long ftobjectid
    {
      get { return _ftobjectid; }
      set { setFieldIfDifferent(ref _ftobjectid, value, ColumnNames.FTOBJECTID); }
    }

    public long docrevnum
    {
      get { return _docrevnum; }
      set { setFieldIfDifferent(ref _docrevnum, value, ColumnNames.DOCREVNUM); }
    }

    public long filetypenum
    {
      get { return _filetypenum; }
      set { setFieldIfDifferent(ref _filetypenum, value, ColumnNames.FILETYPENUM); }
    }

    public long status
    {
      get { return _status; }
      set { setFieldIfDifferent(ref _status, value, ColumnNames.STATUS); }
    }

    #endregion Public Properties

    #region Table Level Properties

    /// <summary>
    ///     The single string name of the table that is represented by this class.</summary>
    public static string TableName
    {
      // The name is computed from the class name on first use, so it matches "hscatalogdocs" only
      // while the class keeps that name.
      get
      {
        if (_tableName == null)
        {
          _tableName = typeof(hscatalogdocs).Name;
        }
        return _tableName;
      }
    }
    private static string _tableName = null;

    #endregion Table Level Properties

    #region Private Implementation

    private long _hscatalognum;
    private long _itemnum;
    /// <summary>
    /// lastupdate starts at the shared default date, not DateTime.MinValue, until a value is set or
    /// mapped.
    /// </summary>
    private System.DateTime _lastupdate = Default.ONBASE_DEFAULT_DATETIME;
    private long _ftobjectid;
    private long _docrevnum;
    private long _filetypenum;
    private long _status;

    /// <summary>
    /// Fields are mapped in the same order as Columns.All and initTableDef; keep them aligned.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _hscatalognum, Columns.HSCATALOGNUM);
        objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
        objectMapper.MapColumn(ref _lastupdate, Columns.LASTUPDATE);
        objectMapper.MapColumn(ref _ftobjectid, Columns.FTOBJECTID);
        objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
        objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
        objectMapper.MapColumn(ref _status, Columns.STATUS);
      });
    }

    /// <summary>
    /// This table has no primary key column and no generated key, so nothing is assigned here. Rows
    /// are told apart by the unique index on itemnum, docrevnum and filetypenum.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    /// <summary>
    ///     Returns true if nonstandard key generation is used by the table</summary>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }

    internal static TableDefinition initTableDef()
    {
      // Indexes below take columns by array position, so reordering here changes every index
      // definition.
      ColumnDefinition[] columns = new ColumnDefinition[7];
      columns[0] = new ColumnDefinition("hscatalognum", DataType.INTEGER); // Type = 1
      columns[0].Property = "_hscatalognum";
      columns[0].IsPrimary = false;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1] = new ColumnDefinition("itemnum", DataType.INTEGER); // Type = 1
      columns[1].Property = "_itemnum";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("lastupdate", DataType.DATETIME); // Type = 5
      columns[2].Property = "_lastupdate";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("ftobjectid", DataType.INTEGER); // Type = 1
      columns[3].Property = "_ftobjectid";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4] = new ColumnDefinition("docrevnum", DataType.INTEGER); // Type = 1
      columns[4].Property = "_docrevnum";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      columns[5] = new ColumnDefinition("filetypenum", DataType.INTEGER); // Type = 1
      columns[5].Property = "_filetypenum";
      columns[5].IsPrimary = false;
      columns[5].IsIdentity = false;
      columns[5].MaxNumKey = 0;
      columns[6] = new ColumnDefinition("status", DataType.INTEGER); // Type = 1
      columns[6].Property = "_status";
      columns[6].IsPrimary = false;
      columns[6].IsIdentity = false;
      columns[6].MaxNumKey = 0;
      IndexDefinition[] indexes = new IndexDefinition[3];
      // hscatalogdocs1 is not unique. It serves lookups of a catalog's entries by ftobjectid.
      indexes[0] = new IndexDefinition("hscatalogdocs1", new ColumnDefinition[] { columns[0], columns[3] }, DbSpace.Data); // DbSpace = 1
      // The unique index covers itemnum, docrevnum and filetypenum but not hscatalognum. A given
      // revision and file type can therefore appear in only one row across all catalogs, and
      // inserting it under a second catalog fails.
      indexes[1] = new IndexDefinition("hscatalogdocs2", new ColumnDefinition[] { columns[1], columns[4], columns[5] }, DbSpace.Data); // DbSpace = 1
      indexes[1].IsUnique = true;
      // hscatalogdocs3 orders a catalog's rows by status and then lastupdate, so status filters
      // can also be ordered by time.
      indexes[2] = new IndexDefinition("hscatalogdocs3", new ColumnDefinition[] { columns[0], columns[6], columns[2] }, DbSpace.Data); // DbSpace = 1
      // Unlike hscatalog, this table and its indexes are placed in the Data space.
      return new TableDefinition("hscatalogdocs", columns, indexes, DbSpace.Data, typeof(hscatalogdocs), "dranerel");
    }

    #endregion Private Implementation

  }
}
