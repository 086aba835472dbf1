/*
 * Maps one row of lcstatexruleset, which links a state number, a rule set number and an
 * institution value, onto a DataObject. initTableDef builds a static TableDefinition that is
 * shared by GetTableDefinition and by the Columns descriptors. InitializeColumns binds the three
 * backing fields by ref for the mapper. Every column in this table is part of the key, and the
 * table has no flags column.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
namespace FenteLor
{
  [Serializable]
  public sealed class lcstatexruleset : DataObject
  {
    public static class Columns
    {
      /// <summary>
      /// Reading _tableDef here triggers the outer class's static initializer, so the definition is
      /// built before any descriptor is made.
      /// </summary>
      public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATENUM, _tableDef);
      public static readonly IntegerColumn RULESETNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RULESETNUM, _tableDef);
      public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTITUTION, _tableDef);

      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {STATENUM, RULESETNUM, INSTITUTION});
    }

    public static class ColumnNames
    {
      public const string STATENUM = "statenum";
      public const string RULESETNUM = "rulesetnum";
      public const string INSTITUTION = "institution";
    }

    [NonSerialized] 
    private static TableDefinition _tableDef = initTableDef();

    protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

    public long statenum
    {
      get { return _statenum; }
      set { setFieldIfDifferent(ref _statenum, value, ColumnNames.STATENUM); }
    }
    public long rulesetnum
    {
      get { return _rulesetnum; }
      set { setFieldIfDifferent(ref _rulesetnum, value, ColumnNames.RULESETNUM); }
    }
    public long institution
    {
      get { return _institution; }
      set { setFieldIfDifferent(ref _institution, value, ColumnNames.INSTITUTION); }
    }

    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // Evaluates to "lcstatexruleset", the same name given to the TableDefinition, and is
          // computed only on the first read.
          _tableName = typeof (lcstatexruleset).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Field order matches the columns array in initTableDef: state, rule set, institution.
      builder.SetMapAction((objectMapper => {
        objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
        objectMapper.MapColumn(ref _rulesetnum, Columns.RULESETNUM);
        objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
      }));
    }

    /// <summary>
    /// Left empty. Every column has MaxNumKey 0, and UseNonStandardKeyGeneration returns false.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    

    private long _statenum;
    private long _rulesetnum;
    private long _institution;
    private static string _tableName;
    
    internal static TableDefinition initTableDef()
    {
      var columns = new ColumnDefinition[] {
              new ColumnDefinition(ColumnNames.STATENUM,DataType.Integer) { Property = "_statenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
              new ColumnDefinition(ColumnNames.RULESETNUM,DataType.Integer) { Property = "_rulesetnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
              new ColumnDefinition(ColumnNames.INSTITUTION,DataType.Integer) { Property = "_institution", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }};
      // All three columns are primary, and the unique index covers all three by position. For
      // example, rows (5, 7, 1) and (5, 7, 2) can both exist, but a second (5, 7, 1) breaks the
      // index.
      return new TableDefinition("lcstatexruleset", columns,
          new IndexDefinition[]
          {
              new IndexDefinition("lcstatexruleset1",new ColumnDefinition[] {columns[0], columns[1], columns[2]},DbSpace.DbSpace8){IsUnique=true}
          },
          DbSpace.DbSpace8, typeof (lcstatexruleset), "dranerel");
    }

    
    
    
    
    public lcstatexruleset()
    {
      
      
    }
  }
}
