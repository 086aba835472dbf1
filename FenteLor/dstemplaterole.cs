/*
 * Maps one row of the dstemplaterole table to an object holding a numeric key, a template id, a
 * role name and two key type numbers. The properties send writes through setFieldIfDifferent, and
 * InitializeColumns binds each field by ref to its column. initTableDef builds the static
 * TableDefinition that backs GetTableDefinition and the nested Columns class. SetMaxnumKey takes
 * the key from the legacy key generator only when it is still 0. The template id column has the
 * same name and 50-character width as the one in dsfieldmapping.
 */
using System;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
  [Serializable]
  public sealed class dstemplaterole : DataObject
  {
    private long _dstemplaterolenum;
    /// <summary>
    /// Both strings start at the shared default string constant, so they have a defined value
    /// before mapping.
    /// </summary>
    private string _dstemplateid = Common.Default.ONBASE_DEFAULT_STRING;
    private string _dsrolename = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Two separate key type numbers with their own columns, both starting at 0 until set or
    /// mapped.
    /// </summary>
    private long _namekeytypenum;
    private long _emailkeytypenum;
    private static string _tableName = null;

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    // PROPERTIES

    public long dstemplaterolenum
    {
      get { return _dstemplaterolenum; }
      set { setFieldIfDifferent(ref _dstemplaterolenum, value, "dstemplaterolenum"); }
    }
    
    public string dstemplateid
    {
      get { return _dstemplateid; }
      set { setFieldIfDifferent(ref _dstemplateid, value, "dstemplateid"); }
    }
    
    public string dsrolename
    {
      get { return _dsrolename; }
      set { setFieldIfDifferent(ref _dsrolename, value, "dsrolename"); }
    }
    
    public long namekeytypenum
    {
      get { return _namekeytypenum; }
      set { setFieldIfDifferent(ref _namekeytypenum, value, "namekeytypenum"); }
    }
    
    public long emailkeytypenum
    {
      get { return _emailkeytypenum; }
      set { setFieldIfDifferent(ref _emailkeytypenum, value, "emailkeytypenum"); }
    }
    
    // TABLE INFORMATION
    
    public static class ColumnNames
    {
      public const string DSTEMPLATEROLENUM = "dstemplaterolenum";
      public const string DSTEMPLATEID = "dstemplateid";
      public const string DSROLENAME = "dsrolename";
      public const string NAMEKEYTYPENUM = "namekeytypenum";
      public const string EMAILKEYTYPENUM = "emailkeytypenum";
    }

    // No long keys.
    
    public static class Columns
    {
            /// <summary>
            /// Built from its name and _tableDef, so each name must match a ColumnDefinition in
            /// initTableDef; reading _tableDef runs the outer initializer first.
            /// </summary>
            public static readonly IntegerColumn DSTEMPLATEROLENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DSTEMPLATEROLENUM, _tableDef);
            public static readonly CharColumn DSTEMPLATEID = DatabaseColumn.Create<CharColumn>(ColumnNames.DSTEMPLATEID, _tableDef);
            public static readonly CharColumn DSROLENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.DSROLENAME, _tableDef);
            public static readonly IntegerColumn NAMEKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NAMEKEYTYPENUM, _tableDef);
            public static readonly IntegerColumn EMAILKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EMAILKEYTYPENUM, _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DSTEMPLATEROLENUM, DSTEMPLATEID, DSROLENAME, NAMEKEYTYPENUM, EMAILKEYTYPENUM });

    }
  
    [NonSerialized]
    private static TableDefinition _tableDef = dstemplaterole.initTableDef();

    /// <summary>
    /// The lambda binds every field by ref, in the same order as defs, so the mapper fills and
    /// reads this instance's fields directly.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _dstemplaterolenum, Columns.DSTEMPLATEROLENUM);
        objectMapper.MapColumn(ref _dstemplateid, Columns.DSTEMPLATEID);
        objectMapper.MapColumn(ref _dsrolename, Columns.DSROLENAME);
        objectMapper.MapColumn(ref _namekeytypenum, Columns.NAMEKEYTYPENUM);
        objectMapper.MapColumn(ref _emailkeytypenum, Columns.EMAILKEYTYPENUM);
      });
    }// end method ()
    public static string TableName
    {
      get
      {
        if(_tableName == null)
        {
          _tableName = typeof(dstemplaterole).Name;
        }
        return _tableName;
      }
    }// end TableName
    /// <summary>
    /// A key of 0 is replaced by the value GenerateLegacyKey returns for the given data source, and
    /// any nonzero key stays as is. For example, a new object with key 0 gets the generated value,
    /// and a second call leaves it unchanged because it is no longer 0.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      if(dstemplaterolenum == 0)
      {
        dstemplaterolenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocuSignTemplateRoleNum);
      }
    }
    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition[] defs = new ColumnDefinition[5];
      defs[0] = new ColumnDefinition("dstemplaterolenum", DataType.Integer);
      defs[0].Property = "_dstemplaterolenum";
      defs[0].IsPrimary = true;
      defs[0].IsIdentity = false;
      // Only the primary column has a nonzero MaxNumKey; the value is kept as given.
      defs[0].MaxNumKey = 1242;
      defs[1] = new ColumnDefinition("dstemplateid", DataType.Char, 50L);
      defs[1].Property = "_dstemplateid";
      defs[1].IsPrimary = false;
      defs[1].IsIdentity = false;
      defs[1].MaxNumKey = 0;
      // The role name allows up to 255 characters, while the template id above allows only 50.
      defs[2] = new ColumnDefinition("dsrolename", DataType.Char, 255L);
      defs[2].Property = "_dsrolename";
      defs[2].IsPrimary = false;
      defs[2].IsIdentity = false;
      defs[2].MaxNumKey = 0;
      defs[3] = new ColumnDefinition("namekeytypenum", DataType.Integer);
      defs[3].Property = "_namekeytypenum";
      defs[3].IsPrimary = false;
      defs[3].IsIdentity = false;
      defs[3].MaxNumKey = 0;
      defs[4] = new ColumnDefinition("emailkeytypenum", DataType.Integer);
      defs[4].Property = "_emailkeytypenum";
      defs[4].IsPrimary = false;
      defs[4].IsIdentity = false;
      defs[4].MaxNumKey = 0;

      IndexDefinition[] indexDefs = new IndexDefinition[1];
      // Unique index on the key column alone; the template id and role name aren't indexed, so
      // nothing here stops two rows from having the same pair.
      indexDefs[0] = new IndexDefinition("dstemplaterole1", new ColumnDefinition[] { defs[0] }, DbSpace.Data);
      indexDefs[0].IsUnique = true;
      return new TableDefinition("dstemplaterole", defs, indexDefs, DbSpace.Data, typeof(dstemplaterole), "dranerel");
    }
  }
}
