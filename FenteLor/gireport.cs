using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// Maps one row of the gireport table, with the columns its readers use: the report number
  /// and the report name.
  /// </summary>
  [Serializable]
  public sealed class gireport : DataObject
  {
    /// Records the definition of our database table
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// Returns the TableDefinition object for this DataObject
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// gireportnum
    public long gireportnum
    {
      get { return _gireportnum; }
      set { setFieldIfDifferent(ref _gireportnum, value, "gireportnum"); }
    }
    /// gireportnum Database Column
    /// GIREPORT this is the unique key for this object
    /// [ColumnDefinition(gireportnum, INTEGER NOT NULL)]
    private long _gireportnum;

    /// gireportname
    public string gireportname
    {
      get { return _gireportname; }
      set { setFieldIfDifferent(ref _gireportname, value, "gireportname"); }
    }
    /// gireportname Database Column
    /// [ColumnDefinition(gireportname, VARCHAR(255) NOT NULL)]
    private string _gireportname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

    /// Returns the name of the database table we map this object on.
    public static string TableName
    {
      get
      {
        if ( _tableName == null )
        {
          _tableName = typeof(gireport).Name;
        }
        return _tableName;
      }
    }
    private static string _tableName;

    #region This region contains all of our housekeeping methods.

    /// Initializes our database mapper APIs
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((IDataObjectMapper objectMapper) =>
      {
        objectMapper.MapColumn(ref _gireportnum, Columns.GIREPORTNUM);
        objectMapper.MapColumn(ref _gireportname, Columns.GIREPORTNAME);
      });
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
      // Only a key of zero is replaced, so a row that already has a key keeps it.
      if (gireportnum == 0)
      {
        gireportnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIReportNum);
      }
    }

    public override bool UseNonStandardKeyGeneration => false;

    /// Table and Column schema definition
    internal static TableDefinition initTableDef() {
      ColumnDefinition[] columns = new ColumnDefinition[] {
        new ColumnDefinition("gireportnum", DataType.Integer) {Property="_gireportnum", IsPrimary=true, IsIdentity=false, MaxNumKey=(int)LegacyKeys.GIReportNum},
        new ColumnDefinition("gireportname", DataType.Varchar, 255L) {Property="_gireportname", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
      };
      return new TableDefinition("gireport", columns, new IndexDefinition[] {
          new IndexDefinition("gireport1", new ColumnDefinition[] { columns[0] }, DbSpace.system) {IsUnique=true}
      }, DbSpace.system, typeof(gireport), "dranerel");
    }

    /// Which columns do we use for this object?
    public static class Columns
    {
      public static readonly IntegerColumn GIREPORTNUM = DatabaseColumn.Create<IntegerColumn>("gireportnum", _tableDef);
      public static readonly VarcharColumn GIREPORTNAME = DatabaseColumn.Create<VarcharColumn>("gireportname", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{GIREPORTNUM, GIREPORTNAME}); // Accessor for all columns
    }
    /// For faster schema retrieval we have enabled direct access to just the column names
    public static class ColumnNames
    {
      public const string GIREPORTNUM = "gireportnum";
      public const string GIREPORTNAME = "gireportname";
    }
    #endregion
  }
}
