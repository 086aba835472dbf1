/*
 * Maps a row of the customit table, three integer columns, onto a change-tracked object with the
 * same DataObject pattern as the other table classes. The static definition from initTableDef
 * backs both GetTableDefinition and the Columns objects, and InitializeColumns binds each field to
 * its column. The primary key is the pair itemtypenum and cqnum, and SetMaxnumKey leaves both
 * untouched.
 */
#pragma warning disable CS0618 // Type or member is obsolete
namespace FenteLor {
  using System;
  using System.Diagnostics.CodeAnalysis;
  using Meldanix.Data;
  
  [Serializable()]
  public sealed class customit : DataObject {
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }
    
    public long itemtypenum{
      get { return _itemtypenum; }
      set { this.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum"); } 
    }
    
    public long cqnum{
      get { return _cqnum; }
      set { this.setFieldIfDifferent(ref this._cqnum, value, "cqnum"); } 
    }
    
    public long seqnum{
      get { return _seqnum; }
      set { this.setFieldIfDifferent(ref this._seqnum, value, "seqnum"); } 
    }
    
    public static string TableName {
        get {
            if( _tableName == null ) {
                _tableName = typeof(customit).Name;
            }
            return _tableName;
        }
    }

    /// <summary>
    /// Binds the three fields to their Columns entries, in the order they are defined.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
        builder.SetMapAction(objectMapper =>
      	{
 	      objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
 	      objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
 	      objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
      	});
    }

    /// <summary>
    /// Generates no key, so both primary columns keep the values callers set, or 0 by default.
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
    /// itemtypenum comes first among the key columns, so columns[1] below is cqnum, the second part
    /// of the primary key.
    /// </summary>
    internal static TableDefinition initTableDef(){
      ColumnDefinition[] columns = {
                   new ColumnDefinition("itemtypenum", (DataType)DataType.Integer) { Property = "_itemtypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                   new ColumnDefinition("cqnum", (DataType)DataType.Integer) { Property = "_cqnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                   new ColumnDefinition("seqnum", (DataType)DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
      };
      // customit1 indexes only cqnum, not the full pair, in the TCIU space that also holds the
      // table.
      IndexDefinition[] indices = { new IndexDefinition("customit1", new ColumnDefinition[]{columns[1]}, (DbSpace)DbSpace.TCIU) };
      return new TableDefinition("customit", columns, indices, (DbSpace)DbSpace.TCIU, typeof(customit), "dranerel");
    }

    public customit(){
    }

    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    
    /// <summary>
    /// Each column is looked up in _tableDef by name, and the names must match initTableDef.
    /// </summary>
    public static class Columns {
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
      public static readonly IntegerColumn CQNUM = DatabaseColumn.Create<IntegerColumn>("cqnum", _tableDef);
      public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
      
      /// <summary>
      /// Holds the three columns in definition order.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
        ITEMTYPENUM, CQNUM, SEQNUM
      });
    }
    
    public static class ColumnNames {
      public const string ITEMTYPENUM = "itemtypenum";
      public const string CQNUM = "cqnum";
      public const string SEQNUM = "seqnum";
    }
    
    private static string _tableName;
    private long _itemtypenum;
    private long _cqnum;
    private long _seqnum;
  }
}
#pragma warning restore CS0618 // Type or member is obsolete
