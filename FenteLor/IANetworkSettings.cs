/*
 * Maps rows of the ianetworksettings table, three integer columns, onto an ianetworksettings
 * object through the DataObject base. The static definition from initTableDef feeds
 * GetTableDefinition, the Columns objects and the field bindings set up in InitializeColumns. No
 * column is primary, no index is defined and SetMaxnumKey assigns nothing, so the stored values
 * are exactly those set through the properties.
 */
namespace FenteLor {
  using System;
  using System.IO;
  using System.Collections;
  using System.Collections.Generic;
  using Meldanix.Data;

  [System.Serializable]
  public sealed class ianetworksettings : DataObject {
    [System.NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private long _ianetworknum;
    private long _obatype;
    private long _obasettings;
    private static string _tableName;

    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }
    
    public long ianetworknum {
      get {
        return _ianetworknum;
      }
      set {
        // Each setter hands the field by reference and the column name to the base class; the name
        // text must match the column definitions.
        setFieldIfDifferent(ref _ianetworknum, value, "ianetworknum");
      }
    }
    
    public long obatype {
      get {
        return _obatype;
      }
      set {
        setFieldIfDifferent(ref _obatype, value, "obatype");
      }
    }
    
    public long obasettings {
      get {
        return _obasettings;
      }
      set {
        setFieldIfDifferent(ref _obasettings, value, "obasettings");
      }
    }

    public static string TableName {
      get {
        // Set on first read to the class name, which equals the table name "ianetworksettings"
        // used in initTableDef.
        if (_tableName == null) { _tableName = typeof(ianetworksettings).Name; }
        return _tableName;
      }
    }

    public static class Columns {
      public static readonly Meldanix.Data.IntegerColumn IANETWORKNUM = DatabaseColumn.Create<IntegerColumn>("ianetworknum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn OBATYPE = DatabaseColumn.Create<IntegerColumn>("obatype", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn OBASETTINGS = DatabaseColumn.Create<IntegerColumn>("obasettings", _tableDef);
      public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { IANETWORKNUM, OBATYPE, OBASETTINGS });
    }
    
    public static class ColumnNames {
      public const string IANETWORKNUM = "ianetworknum";
      public const string OBATYPE = "obatype";
      public const string OBASETTINGS = "obasettings";
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
        // Binds each private field to its column object so the base class can move values between
        // rows and this object.
        objectMapper.MapColumn(ref _ianetworknum, Columns.IANETWORKNUM);
        objectMapper.MapColumn(ref _obatype, Columns.OBATYPE);
        objectMapper.MapColumn(ref _obasettings, Columns.OBASETTINGS);
      });
    }

    /// <summary>
    /// Empty: no key is generated, since no column is primary or has a MaxNumKey; ianetworknum
    /// keeps whatever value was set, including zero.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {
    }

    public override Boolean UseNonStandardKeyGeneration {
      get {
        return false;
      }
    }

    internal static TableDefinition initTableDef() {
      ColumnDefinition[] columns = new[] {
        new ColumnDefinition("ianetworknum", DataType.Integer) {
          Property = "_ianetworknum"
          , IsPrimary = false
          , IsIdentity = false
          , MaxNumKey = 0
        },
        new ColumnDefinition("obatype", DataType.Integer) {
          Property = "_obatype"
          , IsPrimary = false
          , IsIdentity = false
          , MaxNumKey = 0
        },
        new ColumnDefinition("obasettings", DataType.Integer) {
          Property = "_obasettings"
          , IsPrimary = false
          , IsIdentity = false
          , MaxNumKey = 0
        }
      };
      
      // An empty index array is passed, so this table is defined with no indexes at all.
      return new TableDefinition("ianetworksettings", columns, new IndexDefinition[] {}, DbSpace.DranerelDb, typeof(ianetworksettings), "dranerel");
    }
  
    public ianetworksettings() : base() {
    }
  }

}
