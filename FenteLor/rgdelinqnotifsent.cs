/*
 * Maps one row of the rgdelinqnotifsent table, whose primary key is the combination of rgnotifnum,
 * usernum and rgdocumentnum, with datesent as the only non-key value. It follows the same pattern
 * as the other data objects here: a static definition from initTableDef, Columns descriptors built
 * on it, setters routed through setFieldIfDifferent, and field binding in InitializeColumns. No
 * key is generated, so the three key values are whatever the caller assigns.
 */
using System;
using System.Linq;
using Meldanix.Data;


namespace FenteLor {
  [Serializable()]
  public sealed class rgdelinqnotifsent : DataObject {

    public static class Columns
    {
      /// <summary>
      /// Uses the same column name as the key of rgdelinqnotif, though this class itself declares
      /// no link between the two tables.
      /// </summary>
      public static readonly IntegerColumn RGNOTIFNUM = DatabaseColumn.Create<IntegerColumn>( "rgnotifnum", _tableDef );
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>( "usernum", _tableDef );
      public static readonly IntegerColumn RGDOCUMENTNUM = DatabaseColumn.Create<IntegerColumn>( "rgdocumentnum", _tableDef );
      public static readonly DateTimeColumn DATESENT = DatabaseColumn.Create<DateTimeColumn>( "datesent", _tableDef );
      public static readonly AllColumns All = DatabaseColumn.Create( RGNOTIFNUM, USERNUM, RGDOCUMENTNUM, DATESENT );
    }

    public static class ColumnNames
    {
            public const string RGNOTIFNUM = "rgnotifnum";
            public const string USERNUM = "usernum";
            public const string RGDOCUMENTNUM = "rgdocumentnum";
            public const string DATESENT = "datesent";
    }

    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// All three key fields start at 0 until they are assigned.
    /// </summary>
    private long _rgnotifnum, _usernum, _rgdocumentnum;
    /// <summary>
    /// Starts at the shared Common.Default date constant instead of the default DateTime value.
    /// </summary>
    private DateTime _datesent = Common.Default.ONBASE_DEFAULT_DATETIME;
    private static string _tableName;

    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    public long rgnotifnum
    {
      get{ return _rgnotifnum;}

      set
      {
        this.setFieldIfDifferent<long>(ref _rgnotifnum, value, ColumnNames.RGNOTIFNUM);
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
    public long rgdocumentnum
    {
      get{ return _rgdocumentnum;}

      set
      {
        this.setFieldIfDifferent<long>(ref _rgdocumentnum, value, ColumnNames.RGDOCUMENTNUM);
      }
    }
    public DateTime datesent
    {
      get{ return _datesent;}

      set
      {
        this.setFieldIfDifferent<DateTime>(ref _datesent, value, ColumnNames.DATESENT);
      }
    }

    public static string TableName
    {
        get
        {
          if( _tableName == null )
          {
            _tableName = typeof(rgdelinqnotifsent).Name;
          }
          return _tableName;
        }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Fields are bound by reference, so mapped values bypass the setters.
      builder.SetMapAction(objectMapper => {
        objectMapper.MapColumn( ref _rgnotifnum, Columns.RGNOTIFNUM );
        objectMapper.MapColumn( ref _usernum, Columns.USERNUM );
        objectMapper.MapColumn( ref _rgdocumentnum, Columns.RGDOCUMENTNUM );
        objectMapper.MapColumn( ref _datesent, Columns.DATESENT );
      } );
    }

    /// <summary>
    /// Left empty: no column here has a nonzero MaxNumKey, so a new object keeps 0 in each key
    /// field unless the caller sets it.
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
    public rgdelinqnotifsent()
    {
    }
    internal static TableDefinition initTableDef()
    {
      //use this to initialize the table def. This way we can use it both to initialize the static object and to serialize the object when it's called from .net framework
  
      ColumnDefinition[] columns = new ColumnDefinition[4];
      columns[0] = new ColumnDefinition("rgnotifnum",DataType.Integer); 
      columns[0].Property = "_rgnotifnum";
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      // MaxNumKey stays 0 for every column in this table, which is consistent with SetMaxnumKey
      // generating nothing.
      columns[0].MaxNumKey = 0;
      columns[1] = new ColumnDefinition("usernum",DataType.Integer); 
      columns[1].Property = "_usernum";
      columns[1].IsPrimary = true;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("rgdocumentnum",DataType.Integer); 
      columns[2].Property = "_rgdocumentnum";
      columns[2].IsPrimary = true;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("datesent",DataType.DATETIME); 
      columns[3].Property = "_datesent";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;

      IndexDefinition[] indexes = new IndexDefinition[1];
      // A single unique index covers the whole three-column key. For example, two rows with
      // rgnotifnum 5, usernum 12 and rgdocumentnum 900 conflict even if their datesent values
      // differ.
      indexes[0] = new IndexDefinition("rgdelinqnotifsent1", new ColumnDefinition[]{columns[0],columns[1],columns[2]}, DbSpace.HSISTANDARD);
      indexes[0].IsUnique = true;

      // Placed in DbSpace.HSISTANDARD, while rgdelinqnotif and rgdoctypes use DbSpace.HSIQUEUE.
      return new TableDefinition("rgdelinqnotifsent", columns, indexes, DbSpace.HSISTANDARD, typeof(rgdelinqnotifsent), "dranerel");
    }

  }

}
