/*
 * Maps a row of the customft table, four integer columns, onto an object built on the same
 * DataObject pattern as customer. It has change-tracked properties, a static definition shared by
 * GetTableDefinition and Columns, and a map action that binds fields to columns. The primary key
 * is the pair cqnum and foldertypenum, and nothing here generates it, because SetMaxnumKey is
 * empty. Both key parts therefore hold whatever callers assign, or 0 by default.
 */
#pragma warning disable CS0618 // Type or member is obsolete
namespace FenteLor {
  using System;
  using System.Diagnostics.CodeAnalysis;
  using Meldanix.Data;
  
  [Serializable()]
  public sealed class customft : DataObject {
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }
    
    public long cqnum{
      get { return _cqnum; }
      set { this.setFieldIfDifferent(ref this._cqnum, value, "cqnum"); } 
    }
    
    public long foldertypenum{
      get { return _foldertypenum; }
      set { this.setFieldIfDifferent(ref this._foldertypenum, value, "foldertypenum"); } 
    }
    
    public long seqnum{
      get { return _seqnum; }
      set { this.setFieldIfDifferent(ref this._seqnum, value, "seqnum"); } 
    }
    
    public long flags{
      get { return _flags; }
      set { this.setFieldIfDifferent(ref this._flags, value, "flags"); } 
    }
    
    public static string TableName {
        get {
            if( _tableName == null ) {
                _tableName = typeof(customft).Name;
            }
            return _tableName;
        }
    }

    /// <summary>
    /// Binds the four fields to their Columns entries, in the same order as initTableDef.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
        builder.SetMapAction(objectMapper =>
      	{
 	      objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
 	      objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
 	      objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
 	      objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      	});
    }

    /// <summary>
    /// Generates no key, so cqnum and foldertypenum stay at the values callers set.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) 
    {
    }

    /// <summary>
    /// 	Whether or not this objects uses non-standard key generation
    ///	</summary>	
    public override bool UseNonStandardKeyGeneration 
    {
      get { return false; }
    }

    /// <summary>
    /// cqnum and foldertypenum are both marked primary, so a row is identified by the pair, and no
    /// column uses MaxNumKey.
    /// </summary>
    internal static TableDefinition initTableDef(){
      ColumnDefinition[] columns = {
                   new ColumnDefinition("cqnum", (DataType)DataType.Integer) { Property = "_cqnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                   new ColumnDefinition("foldertypenum", (DataType)DataType.Integer) { Property = "_foldertypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                   new ColumnDefinition("seqnum", (DataType)DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                   new ColumnDefinition("flags", (DataType)DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
      };
      // The single index, customft1, covers only columns[0], which is cqnum, and lives in the same
      // TCIU space as the table.
      IndexDefinition[] indices = { new IndexDefinition("customft1", new ColumnDefinition[]{columns[0]}, (DbSpace)DbSpace.TCIU) };
      return new TableDefinition("customft", columns, indices, (DbSpace)DbSpace.TCIU, typeof(customft), "dranerel");
    }

    public customft(){
    }

    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    
    /// <summary>
    /// Each column is looked up in _tableDef by name. Reading _tableDef runs customft's static
    /// initialization first, so the definition already exists.
    /// </summary>
    public static class Columns {
      public static readonly IntegerColumn CQNUM = DatabaseColumn.Create<IntegerColumn>("cqnum", _tableDef);
      public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
      public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
        CQNUM, FOLDERTYPENUM, SEQNUM, FLAGS
      });
    }
    
    public static class ColumnNames {
      public const string CQNUM = "cqnum";
      public const string FOLDERTYPENUM = "foldertypenum";
      public const string SEQNUM = "seqnum";
      public const string FLAGS = "flags";
    }
    
    /// <summary>
    /// Cached by TableName on its first read.
    /// </summary>
    private static string _tableName;
    private long _cqnum;
    private long _foldertypenum;
    private long _seqnum;
    private long _flags;
  }
}
#pragma warning restore CS0618 // Type or member is obsolete
