/*
 * Maps a row of the customkeytype table onto an object. The row has six integer columns and one
 * Char column, defaultkey. Each property setter calls setFieldIfDifferent with its column name,
 * and InitializeColumns binds every field by ref to the matching Columns entry. A single static
 * definition built by initTableDef backs both GetTableDefinition and the Columns objects. The
 * primary key is the pair keytypenum and cqnum, and SetMaxnumKey is empty, so callers supply both
 * parts.
 */
#pragma warning disable CS0618 // Type or member is obsolete
namespace FenteLor {
  using System;
  using System.Diagnostics.CodeAnalysis;
  using Meldanix.Data;
  using FenteLor.Common;
  
  [Serializable()]
  public sealed class customkeytype : DataObject {
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }
    
    /// <summary>
    /// First part of the composite primary key. In this property and each one below, the setter
    /// passes the same column name that initTableDef uses.
    /// </summary>
    public long keytypenum{
      get { return _keytypenum; }
      set { this.setFieldIfDifferent(ref this._keytypenum, value, "keytypenum"); } 
    }
    
    /// <summary>
    /// Second part of the primary key, and also the only column in the customkeytype1 index.
    /// </summary>
    public long cqnum{
      get { return _cqnum; }
      set { this.setFieldIfDifferent(ref this._cqnum, value, "cqnum"); } 
    }
    
    public long keysetnum{
      get { return _keysetnum; }
      set { this.setFieldIfDifferent(ref this._keysetnum, value, "keysetnum"); } 
    }
    
    public long keytypesetflags{
      get { return _keytypesetflags; }
      set { this.setFieldIfDifferent(ref this._keytypesetflags, value, "keytypesetflags"); } 
    }
    
    public long cqkeytypeflags{
      get { return _cqkeytypeflags; }
      set { this.setFieldIfDifferent(ref this._cqkeytypeflags, value, "cqkeytypeflags"); } 
    }
    
    /// <summary>
    /// The only string column. It starts at the library default string and is defined as Char, 250
    /// wide.
    /// </summary>
    public String defaultkey{
      get { return _defaultkey; }
      set { this.setFieldIfDifferent(ref this._defaultkey, value, "defaultkey"); } 
    }
    
    public long seqnum{
      get { return _seqnum; }
      set { this.setFieldIfDifferent(ref this._seqnum, value, "seqnum"); } 
    }
    
    /// <summary>
    /// Computed once; typeof(customkeytype).Name yields "customkeytype", matching the name passed
    /// in initTableDef.
    /// </summary>
    public static string TableName {
        get {
            if( _tableName == null ) {
                _tableName = typeof(customkeytype).Name;
            }
            return _tableName;
        }
    }

    /// <summary>
    /// Binds all seven fields in the same order as initTableDef and Columns.All.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
        builder.SetMapAction(objectMapper =>
      	{
 	      objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
 	      objectMapper.MapColumn(ref _cqnum, Columns.CQNUM);
 	      objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
 	      objectMapper.MapColumn(ref _keytypesetflags, Columns.KEYTYPESETFLAGS);
 	      objectMapper.MapColumn(ref _cqkeytypeflags, Columns.CQKEYTYPEFLAGS);
 	      objectMapper.MapColumn(ref _defaultkey, Columns.DEFAULTKEY);
 	      objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
      	});
    }

    /// <summary>
    /// Generates no key, so keytypenum and cqnum keep whatever values callers assign, or 0 by
    /// default.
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
    /// keytypenum and cqnum together form the primary key, and no column draws on MaxNumKey.
    /// </summary>
    internal static TableDefinition initTableDef(){
      ColumnDefinition[] columns = {
                   new ColumnDefinition("keytypenum", (DataType)DataType.Integer) { Property = "_keytypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                   new ColumnDefinition("cqnum", (DataType)DataType.Integer) { Property = "_cqnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                   new ColumnDefinition("keysetnum", (DataType)DataType.Integer) { Property = "_keysetnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                   new ColumnDefinition("keytypesetflags", (DataType)DataType.Integer) { Property = "_keytypesetflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                   new ColumnDefinition("cqkeytypeflags", (DataType)DataType.Integer) { Property = "_cqkeytypeflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                   new ColumnDefinition("defaultkey", (DataType)DataType.Char, 250) { Property = "_defaultkey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                   new ColumnDefinition("seqnum", (DataType)DataType.Integer) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
      };
      // The index covers columns[1], which is cqnum, the second key column, not keytypenum, and
      // sits in the same TCIU space as the table.
      IndexDefinition[] indices = { new IndexDefinition("customkeytype1", new ColumnDefinition[]{columns[1]}, (DbSpace)DbSpace.TCIU) };
      return new TableDefinition("customkeytype", columns, indices, (DbSpace)DbSpace.TCIU, typeof(customkeytype), "dranerel");
    }

    public customkeytype(){
    }

    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Starts at the default string rather than null.
    /// </summary>
    private String _defaultkey = Default.ONBASE_DEFAULT_STRING;
    
    /// <summary>
    /// Each column is looked up in _tableDef by name. Reading _tableDef runs customkeytype's static
    /// initialization first, so the definition already exists.
    /// </summary>
    public static class Columns {
      public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
      public static readonly IntegerColumn CQNUM = DatabaseColumn.Create<IntegerColumn>("cqnum", _tableDef);
      public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>("keysetnum", _tableDef);
      public static readonly IntegerColumn KEYTYPESETFLAGS = DatabaseColumn.Create<IntegerColumn>("keytypesetflags", _tableDef);
      public static readonly IntegerColumn CQKEYTYPEFLAGS = DatabaseColumn.Create<IntegerColumn>("cqkeytypeflags", _tableDef);
      public static readonly CharColumn DEFAULTKEY = DatabaseColumn.Create<CharColumn>("defaultkey", _tableDef);
      public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
      
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
        KEYTYPENUM, CQNUM, KEYSETNUM, KEYTYPESETFLAGS, CQKEYTYPEFLAGS, DEFAULTKEY, SEQNUM
      });
    }
    
    /// <summary>
    /// These constants must stay equal to the names used in initTableDef and Columns.
    /// </summary>
    public static class ColumnNames {
      public const string KEYTYPENUM = "keytypenum";
      public const string CQNUM = "cqnum";
      public const string KEYSETNUM = "keysetnum";
      public const string KEYTYPESETFLAGS = "keytypesetflags";
      public const string CQKEYTYPEFLAGS = "cqkeytypeflags";
      public const string DEFAULTKEY = "defaultkey";
      public const string SEQNUM = "seqnum";
    }
    
    /// <summary>
    /// Stays null until TableName is first read.
    /// </summary>
    private static string _tableName;
    private long _keytypenum;
    private long _cqnum;
    private long _keysetnum;
    private long _keytypesetflags;
    private long _cqkeytypeflags;
    private long _seqnum;
  }
}
#pragma warning restore CS0618 // Type or member is obsolete
