/*
 * Maps a row of the testsystemhist table onto four fields: two strings, a status number and a
 * creation date. initTableDef builds the table definition once. GetTableDefinition returns it, and
 * the Columns class creates its typed column objects from it, including a DateTimeColumn for
 * datecreated. InitializeColumns binds each field to its column by reference. destinationguid is
 * the only primary column, and no index or generated key is declared.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{
  [Serializable]
  public sealed class testsystemhist: DataObject
  {
    // fields
    private string _destinationguid = Default.ONBASE_DEFAULT_STRING;
    private string _destinstallid = Default.ONBASE_DEFAULT_STRING;
    private long _status;
    /// <summary>
    /// The date starts from the shared default date constant, so an unset datecreated holds that
    /// constant rather than DateTime.MinValue.
    /// </summary>
    private DateTime _datecreated = Default.ONBASE_DEFAULT_DATETIME;
    private static string _tableName;

    // properties
    public string destinationguid
    {
      get { return _destinationguid; }
      set { base.setFieldIfDifferent(ref _destinationguid, value, "destinationguid"); }
    }

    public string destinstallid
    {
      get { return _destinstallid; }
      set { base.setFieldIfDifferent(ref _destinstallid, value, "destinstallid"); }
    }

    public long status
    {
      get { return _status; }
      set { base.setFieldIfDifferent(ref _status, value, "status"); }
    }

    public DateTime datecreated
    {
      get { return _datecreated; }
      // Assignments go through the base setter like the other properties; writing _datecreated
      // directly would skip that call.
      set { base.setFieldIfDifferent(ref _datecreated, value, "datecreated"); }
    }

    // TableName
    public static string TableName
    {
      get
      {
        if( _tableName == null )
        {
          // The name is computed once and cached; it equals "testsystemhist", the name
          // initTableDef uses.
          _tableName = typeof( testsystemhist ).Name;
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
            objectMapper.MapColumn(ref this._destinationguid, Columns.DESTINATIONGUID);
            objectMapper.MapColumn(ref this._destinstallid, Columns.DESTINSTALLID);
            objectMapper.MapColumn(ref this._status, Columns.STATUS);
            // The DateTime field is mapped by reference like the others, so the mapper reads and
            // writes _datecreated in place.
            objectMapper.MapColumn(ref this._datecreated, Columns.DATECREATED);
        });
    }

    /// <summary>
    /// Kept empty because no column here has a nonzero MaxNumKey, including the primary
    /// destinationguid.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration { get { return false; } }

    static internal TableDefinition initTableDef()
    {
        ColumnDefinition[] columns = new ColumnDefinition[4];
        // The key column holds up to 100 characters, and destinstallid beside it takes up to 50.
        columns[0] = new ColumnDefinition("destinationguid", DataType.Char, 100) { Property = "_destinationguid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
        columns[1] = new ColumnDefinition("destinstallid", DataType.Char, 50) { Property = "_destinstallid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        columns[2] = new ColumnDefinition("status", DataType.Integer) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        columns[3] = new ColumnDefinition("datecreated", DataType.DateTime) { Property = "_datecreated", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        // Although destinationguid is marked primary, the index array is empty, so no index
        // definition is attached to that key here.
        return new TableDefinition("testsystemhist", columns, new IndexDefinition[] {  }, DbSpace.None, typeof( testsystemhist ), "dranerel");
    }

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    #region Column Names and Definitions

    /// <summary>
    ///  Class that has all the column definitions for testsystemhist
    /// </summary>
	public static class Columns
    {
      public static readonly CharColumn DESTINATIONGUID = DatabaseColumn.Create<CharColumn>("destinationguid", _tableDef);
      public static readonly CharColumn DESTINSTALLID = DatabaseColumn.Create<CharColumn>("destinstallid", _tableDef);
      public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
      public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);
      /// <summary>
      /// All must stay below the four fields it gathers, since static fields initialize top to
      /// bottom and an earlier All would see nulls.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { DESTINATIONGUID, DESTINSTALLID, STATUS, DATECREATED });
    }

    /// <summary>
    ///  Class that has all the column names for testsystemhist
    /// </summary>
    public static class ColumnNames
    {
      /// <summary>
      /// These constants duplicate the names in initTableDef and Columns, so renaming a column
      /// means editing all three.
      /// </summary>
      public const string DESTINATIONGUID = "destinationguid";
      public const string DESTINSTALLID = "destinstallid";
      public const string STATUS = "status";
      public const string DATECREATED = "datecreated";
    }

    #endregion    // Column Names and Definitions
}
}
