/*
 * Maps one row of lcstatextasklist onto a DataObject. A row ties a state number to a task list
 * number and carries a sequence number and flags. initTableDef builds a static TableDefinition
 * that GetTableDefinition and the Columns descriptors share. InitializeColumns binds the four
 * backing fields by ref so the mapper can load and store them. Only state and task list form the
 * key; seqnum and flags are plain data.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
namespace FenteLor
{
  [Serializable]
  public sealed class lcstatextasklist : DataObject
  {
    public static class Columns
    {
      /// <summary>
      /// The first access to these descriptors reads _tableDef, which forces the outer class's
      /// static initializer to run before they are created.
      /// </summary>
      public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATENUM, _tableDef);
      public static readonly IntegerColumn TASKLISTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TASKLISTNUM, _tableDef);
      public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {STATENUM, TASKLISTNUM, SEQNUM, FLAGS});
    }

    public static class ColumnNames
    {
      public const string STATENUM = "statenum";
      public const string TASKLISTNUM = "tasklistnum";
      public const string SEQNUM = "seqnum";
      public const string FLAGS = "flags";
    }

    [NonSerialized] 
    private static TableDefinition _tableDef = initTableDef();

    protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

    public long statenum
    {
      get { return _statenum; }
      set { setFieldIfDifferent(ref _statenum, value, ColumnNames.STATENUM); }
    }
    public long tasklistnum
    {
      get { return _tasklistnum; }
      set { setFieldIfDifferent(ref _tasklistnum, value, ColumnNames.TASKLISTNUM); }
    }
    public long seqnum
    {
      get { return _seqnum; }
      // seqnum is not part of the key, so changing it only alters the row's data and never its
      // identity.
      set { setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM); }
    }
    public long flags
    {
      get { return _flags; }
      set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
    }

    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // Lazily set to the type name, "lcstatextasklist", which matches the table name in
          // initTableDef.
          _tableName = typeof (lcstatextasklist).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Four mappings in the same order as the four column definitions. A new column needs an
      // entry here as well as in Columns, ColumnNames and initTableDef.
      builder.SetMapAction((objectMapper => {
        objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
        objectMapper.MapColumn(ref _tasklistnum, Columns.TASKLISTNUM);
        objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      }));
    }

    /// <summary>
    /// Left empty, since no column sets MaxNumKey and both key columns are assigned by the caller.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    

    private long _statenum;
    private long _tasklistnum;
    private long _seqnum;
    private long _flags;
    private static string _tableName;
    
    internal static TableDefinition initTableDef()
    {
      var columns = new ColumnDefinition[] {
              new ColumnDefinition(ColumnNames.STATENUM,DataType.Integer) { Property = "_statenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
              new ColumnDefinition(ColumnNames.TASKLISTNUM,DataType.Integer) { Property = "_tasklistnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
              new ColumnDefinition(ColumnNames.SEQNUM,DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
              new ColumnDefinition(ColumnNames.FLAGS,DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
      // The index covers columns[0] and columns[1], the two primary columns. Unlike the key
      // indexes of lcstatexrole and lcstatexruleset, it is not marked IsUnique.
      return new TableDefinition("lcstatextasklist", columns,
          new IndexDefinition[]
          {
              new IndexDefinition("lcstatextasklist1",new ColumnDefinition[] {columns[0], columns[1]},DbSpace.DbSpace8)
          },
          DbSpace.DbSpace8, typeof (lcstatextasklist), "dranerel");
    }

    
    
    
    
    public lcstatextasklist()
    {
      
      
    }
  }
}
