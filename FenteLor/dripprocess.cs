/*
 * Maps one row of the dripprocess table to an object with three private fields. Its properties
 * send every write through setFieldIfDifferent, and InitializeColumns binds each field by ref to
 * its column for the mapper. The static table definition is built once by initTableDef when the
 * type initializes. The nested Columns class builds its column objects from that definition, so
 * each name in ColumnNames must match a ColumnDefinition name. No key is generated here, so
 * callers supply parsefilenum.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
  [Serializable]
  public sealed class dripprocess : DataObject
  {
    private long _parsefilenum;
    /// <summary>
    /// Starts at the shared default string constant rather than null, so a new object has a defined
    /// folder name before any value is mapped in.
    /// </summary>
    private string _procfoldername = Common.Default.ONBASE_DEFAULT_STRING;
    private long _flags;
    private static string _tableName = null;

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    // PROPERTIES

    public long parsefilenum
    {
      get { return _parsefilenum; }
      // Goes through setFieldIfDifferent with the column name rather than assigning the field
      // directly, like every property in this class.
      set { setFieldIfDifferent(ref _parsefilenum, value, "parsefilenum"); }
    }
    
    public string procfoldername
    {
      get { return _procfoldername; }
      set { setFieldIfDifferent(ref _procfoldername, value, "procfoldername"); }
    }
    
    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, "flags"); }
    }
    
    // TABLE INFORMATION
    
    public static class ColumnNames
    {
      public const string PARSEFILENUM = "parsefilenum";
      public const string PROCFOLDERNAME = "procfoldername";
      public const string FLAGS = "flags";
    }

    // No long keys.
    
    public static class Columns
    {
            /// <summary>
            /// These fields read _tableDef, which is declared further down; touching it runs the
            /// outer type's initializer first, so they never see a null definition.
            /// </summary>
            public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PARSEFILENUM, _tableDef);
            public static readonly CharColumn PROCFOLDERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PROCFOLDERNAME, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PARSEFILENUM, PROCFOLDERNAME, FLAGS });

    }
  
    [NonSerialized]
    private static TableDefinition _tableDef = dripprocess.initTableDef();

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
        objectMapper.MapColumn(ref _procfoldername, Columns.PROCFOLDERNAME);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }// end method ()
    public static string TableName
    {
      get
      {
        if(_tableName == null)
        {
          _tableName = typeof(dripprocess).Name;
        }
        return _tableName;
      }
    }// end TableName
    /// <summary>
    /// Left empty: parsefilenum is the primary key but gets no generated value, so it stays 0
    /// unless the caller sets it.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }
    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] defs = new ColumnDefinition[3];
      defs[0] = new ColumnDefinition("parsefilenum", DataType.Integer);
      // Property names the private field that backs this column and must match the field that
      // MapColumn binds.
      defs[0].Property = "_parsefilenum";
      defs[0].IsPrimary = true;
      defs[0].IsIdentity = false;
      defs[0].MaxNumKey = 0;
      defs[1] = new ColumnDefinition("procfoldername", DataType.Char, 255L);
      defs[1].Property = "_procfoldername";
      defs[1].IsPrimary = false;
      defs[1].IsIdentity = false;
      defs[1].MaxNumKey = 0;
      defs[2] = new ColumnDefinition("flags", DataType.Integer);
      defs[2].Property = "_flags";
      defs[2].IsPrimary = false;
      defs[2].IsIdentity = false;
      defs[2].MaxNumKey = 0;

      IndexDefinition[] indexDefs = new IndexDefinition[1];
      // Single index over the primary key column; unlike the indexes in the other tables, IsUnique
      // isn't set here.
      indexDefs[0] = new IndexDefinition("dripprocess1", new ColumnDefinition[] { defs[0] }, DbSpace.Data);
      return new TableDefinition("dripprocess", defs, indexDefs, DbSpace.Data, typeof(dripprocess), "dranerel");
    }
  }
}
