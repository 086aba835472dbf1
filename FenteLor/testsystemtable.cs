/*
 * Maps a row of the testsystemtable table onto four fields: three 100-character identifiers and a
 * status number. initTableDef builds the definition once. GetTableDefinition shares it across
 * instances, and the Columns class creates its column objects from it. InitializeColumns binds
 * each field to its column object by reference, so the mapper fills the fields in place. No column
 * is primary, no index is declared and SetMaxnumKey generates nothing.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{
  [Serializable]
  public sealed class testsystemtable: DataObject
  {
    // fields
    private string _localguid = Default.ONBASE_DEFAULT_STRING;
    private string _destinationguid = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// All three string fields start from the shared default constant, so an unset identifier is
    /// never null.
    /// </summary>
    private string _sourceguid = Default.ONBASE_DEFAULT_STRING;
    private long _status;
    private static string _tableName;

    // properties
    public string localguid
    {
      get { return _localguid; }
      set { base.setFieldIfDifferent(ref _localguid, value, "localguid"); }
    }

    public string destinationguid
    {
      get { return _destinationguid; }
      set { base.setFieldIfDifferent(ref _destinationguid, value, "destinationguid"); }
    }

    public string sourceguid
    {
      get { return _sourceguid; }
      set { base.setFieldIfDifferent(ref _sourceguid, value, "sourceguid"); }
    }

    public long status
    {
      get { return _status; }
      // The status setter, like the others, passes the field by reference so the base class
      // performs the assignment.
      set { base.setFieldIfDifferent(ref _status, value, "status"); }
    }

    // TableName
    public static string TableName
    {
      get
      {
        if( _tableName == null )
        {
          // The name is computed on first read and cached as "testsystemtable", matching the name
          // in initTableDef.
          _tableName = typeof( testsystemtable ).Name;
        }
        return _tableName;
      }
    }

    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction(objectMapper =>
        {
            objectMapper.MapColumn(ref this._localguid, Columns.LOCALGUID);
            objectMapper.MapColumn(ref this._destinationguid, Columns.DESTINATIONGUID);
            objectMapper.MapColumn(ref this._sourceguid, Columns.SOURCEGUID);
            // The binding order matches the column array: local, destination and source
            // identifiers, then status.
            objectMapper.MapColumn(ref this._status, Columns.STATUS);
        });
    }

    /// <summary>
    /// Nothing is done here, since every column has MaxNumKey = 0.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration { get { return false; } }

    static internal TableDefinition initTableDef()
    {
        ColumnDefinition[] columns = new ColumnDefinition[4];
        // All three string columns share a length of 100 and none is primary, so the definition
        // names no key column at all.
        columns[0] = new ColumnDefinition("localguid", DataType.Char, 100) { Property = "_localguid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        columns[1] = new ColumnDefinition("destinationguid", DataType.Char, 100) { Property = "_destinationguid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        columns[2] = new ColumnDefinition("sourceguid", DataType.Char, 100) { Property = "_sourceguid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        columns[3] = new ColumnDefinition("status", DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        return new TableDefinition("testsystemtable", columns, new IndexDefinition[] {  }, DbSpace.None, typeof( testsystemtable ), "dranerel");
    }

    /// <summary>
    /// Columns reads this field, so it is built before any column object is created.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    #region Column Names and Definitions

    /// <summary>
    ///  Class that has all the column definitions for testsystemtable
    /// </summary>
	public static class Columns
    {
      public static readonly CharColumn LOCALGUID = DatabaseColumn.Create<CharColumn>("localguid", _tableDef);
      public static readonly CharColumn DESTINATIONGUID = DatabaseColumn.Create<CharColumn>("destinationguid", _tableDef);
      public static readonly CharColumn SOURCEGUID = DatabaseColumn.Create<CharColumn>("sourceguid", _tableDef);
      public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
      /// <summary>
      /// All lists the four columns in definition order and must stay below them, because an All
      /// initialized earlier would collect nulls.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { LOCALGUID, DESTINATIONGUID, SOURCEGUID, STATUS });
    }

    /// <summary>
    ///  Class that has all the column names for testsystemtable
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// These names repeat the strings in initTableDef and Columns; a rename has to touch all
      /// three.
      /// </summary>
      public const string LOCALGUID = "localguid";
      public const string DESTINATIONGUID = "destinationguid";
      public const string SOURCEGUID = "sourceguid";
      public const string STATUS = "status";
    }

    #endregion    // Column Names and Definitions
}
}
