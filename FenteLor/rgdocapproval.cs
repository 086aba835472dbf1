/*
 * Maps one row of the rgdocapproval table, keyed by the combination of rgdocumentnum,
 * approvalgroupnum and usernum, with allowone, decisiondate and status as non-key values. Like the
 * other data objects here, it builds one static table definition in initTableDef and creates its
 * Columns descriptors against it. It binds fields by reference in InitializeColumns and sends
 * every property change through setFieldIfDifferent. It has no key generation, so all three key
 * values come from the caller.
 */
using System;
using System.Linq;
using Meldanix.Data;


namespace FenteLor {
  [Serializable()]
  public sealed class rgdocapproval : DataObject {

    /// <summary>
    /// Reading any descriptor first runs this class's static initializer, so _tableDef is built
    /// before DatabaseColumn.Create uses it.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn RGDOCUMENTNUM = DatabaseColumn.Create<IntegerColumn>( "rgdocumentnum", _tableDef );
      public static readonly IntegerColumn APPROVALGROUPNUM = DatabaseColumn.Create<IntegerColumn>( "approvalgroupnum", _tableDef );
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>( "usernum", _tableDef );
      public static readonly IntegerColumn ALLOWONE = DatabaseColumn.Create<IntegerColumn>( "allowone", _tableDef );
      public static readonly DateTimeColumn DECISIONDATE = DatabaseColumn.Create<DateTimeColumn>( "decisiondate", _tableDef );
      public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>( "status", _tableDef );
      public static readonly AllColumns All = DatabaseColumn.Create( RGDOCUMENTNUM, APPROVALGROUPNUM, USERNUM, ALLOWONE, DECISIONDATE, STATUS );
    }

    /// <summary>
    /// Each constant must match the name used for the same column in Columns and in initTableDef,
    /// because the setters report changes under these strings.
    /// </summary>
    public static class ColumnNames
    {
            public const string RGDOCUMENTNUM = "rgdocumentnum";
            public const string APPROVALGROUPNUM = "approvalgroupnum";
            public const string USERNUM = "usernum";
            public const string ALLOWONE = "allowone";
            public const string DECISIONDATE = "decisiondate";
            public const string STATUS = "status";
    }

    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// No setter checks a range: any long, including negative values, is passed straight to
    /// setFieldIfDifferent, and each field starts at 0.
    /// </summary>
    private long _rgdocumentnum, _approvalgroupnum, _usernum, _allowone, _status;
    /// <summary>
    /// Starts at the shared Common.Default date constant until a decision date is assigned.
    /// </summary>
    private DateTime _decisiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
    private static string _tableName;

    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    public long rgdocumentnum
    {
      get{ return _rgdocumentnum;}

      set
      {
        this.setFieldIfDifferent<long>(ref _rgdocumentnum, value, ColumnNames.RGDOCUMENTNUM);
      }
    }
    public long approvalgroupnum
    {
      get{ return _approvalgroupnum;}

      set
      {
        this.setFieldIfDifferent<long>(ref _approvalgroupnum, value, ColumnNames.APPROVALGROUPNUM);
      }
    }
    public long usernum
    {
      get{ return _usernum;}

      set
      {
        this.setFieldIfDifferent<long>(ref _usernum, value, ColumnNames.USERNUM);
      }
    }
    public long allowone
    {
      get{ return _allowone;}

      set
      {
        this.setFieldIfDifferent<long>(ref _allowone, value, ColumnNames.ALLOWONE);
      }
    }
    public DateTime decisiondate
    {
      get{ return _decisiondate;}

      set
      {
        this.setFieldIfDifferent<DateTime>(ref _decisiondate, value, ColumnNames.DECISIONDATE);
      }
    }
    public long status
    {
      get{ return _status;}

      set
      {
        this.setFieldIfDifferent<long>(ref _status, value, ColumnNames.STATUS);
      }
    }

    public static string TableName
    {
        get
        {
          if( _tableName == null )
          {
            // Yields "rgdocapproval", matching the table name given in initTableDef.
            _tableName = typeof(rgdocapproval).Name;
          }
          return _tableName;
        }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Binding follows the same order as Columns.All; the fields are passed by reference, so
      // mapped values skip the setters.
      builder.SetMapAction(objectMapper => {
        objectMapper.MapColumn( ref _rgdocumentnum, Columns.RGDOCUMENTNUM );
        objectMapper.MapColumn( ref _approvalgroupnum, Columns.APPROVALGROUPNUM );
        objectMapper.MapColumn( ref _usernum, Columns.USERNUM );
        objectMapper.MapColumn( ref _allowone, Columns.ALLOWONE );
        objectMapper.MapColumn( ref _decisiondate, Columns.DECISIONDATE );
        objectMapper.MapColumn( ref _status, Columns.STATUS );
      } );
    }

    /// <summary>
    /// Nothing is generated, since every column here has a MaxNumKey of 0.
    /// </summary>
    public override void SetMaxnumKey( string dataSourceName )
    {
    }
    public override bool UseNonStandardKeyGeneration
    {
        get
        {
          return false;
        }
    }
    public rgdocapproval()
    {
    }
    /// <summary>
    /// Each Property string names the backing private field, so renaming a field requires changing
    /// its string here.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      //use this to initialize the table def. This way we can use it both to initialize the static object and to serialize the object when it's called from .net framework
  
      ColumnDefinition[] columns = new ColumnDefinition[6];
      columns[0] = new ColumnDefinition("rgdocumentnum",DataType.Integer); 
      columns[0].Property = "_rgdocumentnum";
      // The three columns marked IsPrimary (rgdocumentnum, approvalgroupnum and usernum) together
      // form the key.
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1] = new ColumnDefinition("approvalgroupnum",DataType.Integer); 
      columns[1].Property = "_approvalgroupnum";
      columns[1].IsPrimary = true;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("usernum",DataType.Integer); 
      columns[2].Property = "_usernum";
      columns[2].IsPrimary = true;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("allowone",DataType.Integer); 
      columns[3].Property = "_allowone";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      // Declared as DATETIME to match the DateTime field _decisiondate.
      columns[4] = new ColumnDefinition("decisiondate",DataType.DATETIME); 
      columns[4].Property = "_decisiondate";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      columns[5] = new ColumnDefinition("status",DataType.Integer); 
      columns[5].Property = "_status";
      columns[5].IsPrimary = false;
      columns[5].IsIdentity = false;
      columns[5].MaxNumKey = 0;

      IndexDefinition[] indexes = new IndexDefinition[1];
      // The index covers the three key columns, but unlike rgdelinqnotifsent1, IsUnique is not set
      // on it.
      indexes[0] = new IndexDefinition("rgdocapproval1", new ColumnDefinition[]{columns[0],columns[1],columns[2]}, DbSpace.HSISTANDARD);

      // Stored in DbSpace.HSISTANDARD, the same space as rgdelinqnotifsent.
      return new TableDefinition("rgdocapproval", columns, indexes, DbSpace.HSISTANDARD, typeof(rgdocapproval), "dranerel");
    }

  }

}
