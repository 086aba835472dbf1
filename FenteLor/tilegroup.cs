/*
 * Maps a row of the tilegroup table onto a number and a title of up to 255 characters. The
 * definition built by initTableDef makes tilegroupnum the primary column, gives it a unique index
 * named tilegroup1, and makes it the only column with a nonzero MaxNumKey. SetMaxnumKey fills that
 * number from KeyGenerator when it is still zero, so it has to run before the number is relied on.
 * GetTableDefinition, Columns and InitializeColumns use the one shared definition.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{
  [Serializable]
  public sealed class tilegroup: DataObject
  {
    // fields
    private long _tilegroupnum;
    private string _tilegrouptitle = Default.ONBASE_DEFAULT_STRING;
    private static string _tableName;

    // properties
    public long tilegroupnum
    {
      get { return _tilegroupnum; }
      set { base.setFieldIfDifferent(ref _tilegroupnum, value, "tilegroupnum"); }
    }

    public string tilegrouptitle
    {
      get { return _tilegrouptitle; }
      set { base.setFieldIfDifferent(ref _tilegrouptitle, value, "tilegrouptitle"); }
    }

    // TableName
    public static string TableName
    {
      get
      {
        if( _tableName == null )
        {
          // The name is computed once and cached as "tilegroup", the table name initTableDef uses.
          _tableName = typeof( tilegroup ).Name;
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
            objectMapper.MapColumn(ref this._tilegroupnum, Columns.TILEGROUPNUM);
            objectMapper.MapColumn(ref this._tilegrouptitle, Columns.TILEGROUPTITLE);
        });
    }

    /*
    ** Assigns a newly generated legacy key to tilegroupnum when it is not set yet.
    */
    public override void SetMaxnumKey(string dataSourceName)
    {
        // Zero is the field's starting value, so it marks a number that was never assigned: a new
        // tilegroup with tilegroupnum 0 gets a generated key, while one already holding 42 keeps
        // 42.
        if (this.tilegroupnum == 0)
        {
            // The key is written through the property rather than _tilegroupnum, so the base
            // setter also handles it; the generator receives the data source and the
            // LegacyKeys.TileGroupNum entry.
            this.tilegroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TileGroupNum);
        }
    }

    public override bool UseNonStandardKeyGeneration { get { return false; } }

    static internal TableDefinition initTableDef()
    {
        ColumnDefinition[] columns = new ColumnDefinition[2];
        // This primary column is the only one with a nonzero MaxNumKey, which matches the key that
        // SetMaxnumKey fills in.
        columns[0] = new ColumnDefinition("tilegroupnum", DataType.Integer) { Property = "_tilegroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 899 };
        columns[1] = new ColumnDefinition("tilegrouptitle", DataType.Char, 255) { Property = "_tilegrouptitle", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        IndexDefinition[] indexes = new IndexDefinition[1];
        // The unique index covers only tilegroupnum, matching its role as the primary column.
        indexes[0] = new IndexDefinition("tilegroup1", new ColumnDefinition[] { columns[0] }, DbSpace.None) { IsUnique = true } ;
        return new TableDefinition("tilegroup", columns, indexes, DbSpace.None, typeof( tilegroup ), "dranerel");
    }

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    #region Column Names and Definitions

    /// <summary>
    ///  Class that has all the column definitions for tilegroup
    /// </summary>
	public static class Columns
    {
      public static readonly IntegerColumn TILEGROUPNUM = DatabaseColumn.Create<IntegerColumn>("tilegroupnum", _tableDef);
      public static readonly CharColumn TILEGROUPTITLE = DatabaseColumn.Create<CharColumn>("tilegrouptitle", _tableDef);
      /// <summary>
      /// All must follow TILEGROUPNUM and TILEGROUPTITLE, since static fields initialize in textual
      /// order.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { TILEGROUPNUM, TILEGROUPTITLE });
    }

    /// <summary>
    ///  Class that has all the column names for tilegroup
    /// </summary>
    public static class ColumnNames
    {
      public const string TILEGROUPNUM = "tilegroupnum";
      public const string TILEGROUPTITLE = "tilegrouptitle";
    }

    #endregion    // Column Names and Definitions
}
}
