/*
 * Maps one row of the customer table onto an object with seven columns, each kept in a private
 * field and exposed through a property whose setter calls setFieldIfDifferent. initTableDef builds
 * one static table definition. GetTableDefinition and the Columns class both read that definition,
 * and Columns builds its column objects from it by name. InitializeColumns binds each field to its
 * column object. SetMaxnumKey fills the primary key from the legacy key generator, but only while
 * the key is still zero.
 */
#pragma warning disable CS0618 // Type or member is obsolete
namespace FenteLor {
  using System;
  using System.Diagnostics.CodeAnalysis;
  using Meldanix.Data;
  using FenteLor.Common;
  using System.Linq;
  
  [Serializable()]
  public sealed class customer : DataObject {
    /// <summary>
    /// Every instance returns the same static definition, so all customer objects describe one
    /// table.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }
    
    /// <summary>
    /// This is the primary key, and a new object holds 0 here until SetMaxnumKey or a caller sets
    /// it. In this property and each one below, the name string given to setFieldIfDifferent
    /// matches the column name in initTableDef and ColumnNames.
    /// </summary>
    public long customernum{
      get { return _customernum; }
      set { this.setFieldIfDifferent(ref this._customernum, value, "customernum"); } 
    }
    
    public String customername{
      get { return _customername; }
      set { this.setFieldIfDifferent(ref this._customername, value, "customername"); } 
    }
    
    public long customeritemnum{
      get { return _customeritemnum; }
      set { this.setFieldIfDifferent(ref this._customeritemnum, value, "customeritemnum"); } 
    }
    
    public long usernum{
      get { return _usernum; }
      set { this.setFieldIfDifferent(ref this._usernum, value, "usernum"); } 
    }
    
    public long maxcustomerusers{
      get { return _maxcustomerusers; }
      set { this.setFieldIfDifferent(ref this._maxcustomerusers, value, "maxcustomerusers"); } 
    }
    
    public long flags{
      get { return _flags; }
      set { this.setFieldIfDifferent(ref this._flags, value, "flags"); } 
    }
    
    public String extcustomerid{
      get { return _extcustomerid; }
      set { this.setFieldIfDifferent(ref this._extcustomerid, value, "extcustomerid"); } 
    }
    
    /// <summary>
    /// The name is computed on first read and then cached. typeof(customer).Name yields "customer",
    /// the same text initTableDef passes as the table name.
    /// </summary>
    public static string TableName {
        get {
            if( _tableName == null ) {
                _tableName = typeof(customer).Name;
            }
            return _tableName;
        }
    }

    /// <summary>
    /// The lambda binds each private field by ref to the Columns entry for the same column, so the
    /// mapper reads and writes the fields directly. All seven columns from initTableDef appear, in
    /// the same order.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
        builder.SetMapAction(objectMapper =>
      	{
 	      objectMapper.MapColumn(ref _customernum, Columns.CUSTOMERNUM);
 	      objectMapper.MapColumn(ref _customername, Columns.CUSTOMERNAME);
 	      objectMapper.MapColumn(ref _customeritemnum, Columns.CUSTOMERITEMNUM);
 	      objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
 	      objectMapper.MapColumn(ref _maxcustomerusers, Columns.MAXCUSTOMERUSERS);
 	      objectMapper.MapColumn(ref _flags, Columns.FLAGS);
 	      objectMapper.MapColumn(ref _extcustomerid, Columns.EXTCUSTOMERID);
      	});
    }

    /// <summary>
    /// 	Sets the PK value from the legacy key generator when the PK field value is zero.
    /// </summary>		
    public override void SetMaxnumKey(string dataSourceName) 
    {
      // Zero is the default value of a long, so a newly constructed customer gets a generated key.
      // One that already carries a key, say 42, keeps it.
      if ( customernum == 0 ) 
      {
          customernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.Customer);
      }
    }

    /// <summary>
    /// 	Whether or not this objects uses non-standard key generation
    ///	</summary>	
    public override bool UseNonStandardKeyGeneration 
    {
      get { return false; }
    }

    /// <summary>
    /// The columns are listed in the same order as InitializeColumns and Columns.All. Only
    /// customernum is marked primary, and the two Char columns are capped at 200 and 10 characters.
    /// </summary>
    internal static TableDefinition initTableDef(){
      ColumnDefinition[] columns = {
                   new ColumnDefinition("customernum", (DataType)DataType.Integer) { Property = "_customernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 117 },
                   new ColumnDefinition("customername", (DataType)DataType.Char, 200) { Property = "_customername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                   new ColumnDefinition("customeritemnum", (DataType)DataType.Integer) { Property = "_customeritemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                   new ColumnDefinition("usernum", (DataType)DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                   new ColumnDefinition("maxcustomerusers", (DataType)DataType.Integer) { Property = "_maxcustomerusers", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                   new ColumnDefinition("flags", (DataType)DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                   new ColumnDefinition("extcustomerid", (DataType)DataType.Char, 10) { Property = "_extcustomerid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
      };
      // The single index, customer1, covers columns[0], which is the customernum primary key, and
      // is placed in the same space as the table.
      IndexDefinition[] indices = { new IndexDefinition("customer1", new ColumnDefinition[]{columns[0]}, (DbSpace)DbSpace.MAIN) };
      return new TableDefinition("customer", columns, indices, (DbSpace)DbSpace.MAIN, typeof(customer), "dranerel");
    }

    public customer(){
    }

    /// <summary>
    /// initTableDef builds this once, when the class's static fields are first initialized.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// The string fields start at the library's default string rather than null, so a fresh object
    /// reports that value until a caller assigns another.
    /// </summary>
    private String _customername = Default.ONBASE_DEFAULT_STRING;
    private String _extcustomerid = Default.ONBASE_DEFAULT_STRING;
    
    /// <summary>
    /// Each column object is looked up in _tableDef by name, so every name here must match a
    /// ColumnDefinition. Reading _tableDef runs customer's static initialization first, so the
    /// definition already exists.
    /// </summary>
    public static class Columns {
      public static readonly IntegerColumn CUSTOMERNUM = DatabaseColumn.Create<IntegerColumn>("customernum", _tableDef);
      public static readonly CharColumn CUSTOMERNAME = DatabaseColumn.Create<CharColumn>("customername", _tableDef);
      public static readonly IntegerColumn CUSTOMERITEMNUM = DatabaseColumn.Create<IntegerColumn>("customeritemnum", _tableDef);
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly IntegerColumn MAXCUSTOMERUSERS = DatabaseColumn.Create<IntegerColumn>("maxcustomerusers", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly CharColumn EXTCUSTOMERID = DatabaseColumn.Create<CharColumn>("extcustomerid", _tableDef);
      
      /// <summary>
      /// Holds all seven columns in definition order.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
        CUSTOMERNUM, CUSTOMERNAME, CUSTOMERITEMNUM, USERNUM, MAXCUSTOMERUSERS, FLAGS, EXTCUSTOMERID
      });
    }
    
    /// <summary>
    /// These constants must stay equal to the names used in initTableDef and Columns.
    /// </summary>
    public static class ColumnNames {
      public const string CUSTOMERNUM = "customernum";
      public const string CUSTOMERNAME = "customername";
      public const string CUSTOMERITEMNUM = "customeritemnum";
      public const string USERNUM = "usernum";
      public const string MAXCUSTOMERUSERS = "maxcustomerusers";
      public const string FLAGS = "flags";
      public const string EXTCUSTOMERID = "extcustomerid";
    }
    
    /// <summary>
    /// Stays null until TableName is first read.
    /// </summary>
    private static string _tableName;
    private long _customernum;
    private long _customeritemnum;
    private long _usernum;
    private long _maxcustomerusers;
    private long _flags;
  }
}
#pragma warning restore CS0618 // Type or member is obsolete
