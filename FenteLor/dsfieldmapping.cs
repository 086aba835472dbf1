/*
 * Maps one row of the dsfieldmapping table to an object holding a template id, a tab label and a
 * key type number under a numeric key. Writes go through the properties, and InitializeColumns
 * binds each field by ref to its column. The static TableDefinition built by initTableDef backs
 * both GetTableDefinition and the nested Columns class. SetMaxnumKey fills the primary key from
 * the legacy key generator only while it is still 0.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
  [Serializable]
  public sealed class dsfieldmapping : DataObject
  {
    private long _dsfieldmappingnum;
    /// <summary>
    /// Both string fields start at the shared default string constant, so they have a defined value
    /// before mapping.
    /// </summary>
    private string _dstemplateid = Common.Default.ONBASE_DEFAULT_STRING;
    private string _dstablabel = Common.Default.ONBASE_DEFAULT_STRING;
    private long _keytypenum;
    private static string _tableName = null;

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    // PROPERTIES

    public long dsfieldmappingnum
    {
      get { return _dsfieldmappingnum; }
      set { setFieldIfDifferent(ref _dsfieldmappingnum, value, "dsfieldmappingnum"); }
    }
    
    public string dstemplateid
    {
      get { return _dstemplateid; }
      set { setFieldIfDifferent(ref _dstemplateid, value, "dstemplateid"); }
    }
    
    public string dstablabel
    {
      get { return _dstablabel; }
      set { setFieldIfDifferent(ref _dstablabel, value, "dstablabel"); }
    }
    
    public long keytypenum
    {
      get { return _keytypenum; }
      set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
    }
    
    // TABLE INFORMATION
    
    public static class ColumnNames
    {
      public const string DSFIELDMAPPINGNUM = "dsfieldmappingnum";
      public const string DSTEMPLATEID = "dstemplateid";
      public const string DSTABLABEL = "dstablabel";
      public const string KEYTYPENUM = "keytypenum";
    }

    // No long keys.
    
    public static class Columns
    {
            /// <summary>
            /// Each column object is built from its name and _tableDef, so the constant in
            /// ColumnNames must match the ColumnDefinition name in initTableDef.
            /// </summary>
            public static readonly IntegerColumn DSFIELDMAPPINGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DSFIELDMAPPINGNUM, _tableDef);
            public static readonly CharColumn DSTEMPLATEID = DatabaseColumn.Create<CharColumn>(ColumnNames.DSTEMPLATEID, _tableDef);
            public static readonly CharColumn DSTABLABEL = DatabaseColumn.Create<CharColumn>(ColumnNames.DSTABLABEL, _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DSFIELDMAPPINGNUM, DSTEMPLATEID, DSTABLABEL, KEYTYPENUM });

    }
  
    [NonSerialized]
    private static TableDefinition _tableDef = dsfieldmapping.initTableDef();

    /// <summary>
    /// The map lambda passes each field by ref, so the mapper reads and writes this instance's
    /// fields directly; a column added to initTableDef also needs a MapColumn line here.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _dsfieldmappingnum, Columns.DSFIELDMAPPINGNUM);
        objectMapper.MapColumn(ref _dstemplateid, Columns.DSTEMPLATEID);
        objectMapper.MapColumn(ref _dstablabel, Columns.DSTABLABEL);
        objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
      });
    }// end method ()
    /// <summary>
    /// Lazily caches the class name, which is the same text as the table name passed to
    /// TableDefinition below.
    /// </summary>
    public static string TableName
    {
      get
      {
        if(_tableName == null)
        {
          _tableName = typeof(dsfieldmapping).Name;
        }
        return _tableName;
      }
    }// end TableName
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Only a zero key is replaced, so a key set by the caller or already generated is kept;
      // assigning through the property rather than the field sends the new value through
      // setFieldIfDifferent.
      if(dsfieldmappingnum == 0)
      {
        dsfieldmappingnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocuSignFieldMappingNum);
      }
    }
    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] defs = new ColumnDefinition[4];
      defs[0] = new ColumnDefinition("dsfieldmappingnum", DataType.Integer);
      defs[0].Property = "_dsfieldmappingnum";
      defs[0].IsPrimary = true;
      defs[0].IsIdentity = false;
      // Only the primary column has a nonzero MaxNumKey; the value is kept as given.
      defs[0].MaxNumKey = 1243;
      // The template id holds at most 50 characters, and the tab label below holds at most 255.
      defs[1] = new ColumnDefinition("dstemplateid", DataType.Char, 50L);
      defs[1].Property = "_dstemplateid";
      defs[1].IsPrimary = false;
      defs[1].IsIdentity = false;
      defs[1].MaxNumKey = 0;
      defs[2] = new ColumnDefinition("dstablabel", DataType.Char, 255L);
      defs[2].Property = "_dstablabel";
      defs[2].IsPrimary = false;
      defs[2].IsIdentity = false;
      defs[2].MaxNumKey = 0;
      defs[3] = new ColumnDefinition("keytypenum", DataType.Integer);
      defs[3].Property = "_keytypenum";
      defs[3].IsPrimary = false;
      defs[3].IsIdentity = false;
      defs[3].MaxNumKey = 0;

      IndexDefinition[] indexDefs = new IndexDefinition[1];
      indexDefs[0] = new IndexDefinition("dsfieldmapping1", new ColumnDefinition[] { defs[0] }, DbSpace.Data);
      // Unique index on dsfieldmappingnum alone, so no two rows can share a key.
      indexDefs[0].IsUnique = true;
      return new TableDefinition("dsfieldmapping", defs, indexDefs, DbSpace.Data, typeof(dsfieldmapping), "dranerel");
    }
  }
}
