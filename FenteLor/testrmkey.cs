/*
 * Maps a row of the testrmkey table onto two fields handled by the DataObject base class: a
 * 40-character name and a whole-number value. The static definition built by initTableDef feeds
 * both GetTableDefinition and the column objects in Columns. InitializeColumns binds the two
 * fields to those columns by reference. Neither column is primary, no index is declared and no key
 * is generated.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{
  [Serializable]
  public sealed class testrmkey: DataObject
  {
    // fields
    private string _keyname = Default.ONBASE_DEFAULT_STRING;
    private long _keyvalue;
    private static string _tableName;

    // properties
    public string keyname
    {
      get { return _keyname; }
      set { base.setFieldIfDifferent(ref _keyname, value, "keyname"); }
    }

    public long keyvalue
    {
      get { return _keyvalue; }
      set { base.setFieldIfDifferent(ref _keyvalue, value, "keyvalue"); }
    }

    // TableName
    public static string TableName
    {
      get
      {
        if( _tableName == null )
        {
          // The name is cached on first read and comes out as "testrmkey", the same as the table
          // name given in initTableDef.
          _tableName = typeof( testrmkey ).Name;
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
            // The mapping order follows the column array, keyname first and then keyvalue.
            objectMapper.MapColumn(ref this._keyname, Columns.KEYNAME);
            objectMapper.MapColumn(ref this._keyvalue, Columns.KEYVALUE);
        });
    }

    /// <summary>
    /// There is nothing to generate here, because both columns carry MaxNumKey = 0.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration { get { return false; } }

    static internal TableDefinition initTableDef()
    {
        ColumnDefinition[] columns = new ColumnDefinition[2];
        columns[0] = new ColumnDefinition("keyname", DataType.Char, 40) { Property = "_keyname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        columns[1] = new ColumnDefinition("keyvalue", DataType.Integer) { Property = "_keyvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        return new TableDefinition("testrmkey", columns, new IndexDefinition[] {  }, DbSpace.None, typeof( testrmkey ), "dranerel");
    }

    /// <summary>
    /// Reading this field from Columns triggers this class's static initialization first, so each
    /// column object receives the finished definition.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    #region Column Names and Definitions

    /// <summary>
    ///  Class that has all the column definitions for testrmkey
    /// </summary>
	public static class Columns
    {
      public static readonly CharColumn KEYNAME = DatabaseColumn.Create<CharColumn>("keyname", _tableDef);
      public static readonly IntegerColumn KEYVALUE = DatabaseColumn.Create<IntegerColumn>("keyvalue", _tableDef);
      /// <summary>
      /// All has to stay after KEYNAME and KEYVALUE, because static initializers run in textual
      /// order and an earlier All would hold nulls.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { KEYNAME, KEYVALUE });
    }

    /// <summary>
    ///  Class that has all the column names for testrmkey
    /// </summary>
    public static class ColumnNames
    {
      public const string KEYNAME = "keyname";
      public const string KEYVALUE = "keyvalue";
    }

    #endregion    // Column Names and Definitions
}
}
