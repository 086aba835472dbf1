/*
 * Maps rows of the ianetworkxprovider table, pairing an ianetworknum with a providerhsinum plus a
 * flags value, onto an ianetworkxprovider object. initTableDef builds the static definition that
 * GetTableDefinition, the Columns objects and the InitializeColumns bindings share. No column is
 * primary and SetMaxnumKey does nothing, so both numbers come from the caller; the only index
 * spans the pair and is not unique, so the same pair can be stored more than once.
 */
namespace FenteLor {
  using System;
  using System.IO;
  using System.Collections;
  using System.Collections.Generic;
  using Meldanix.Data;

  [System.Serializable]
  public sealed class ianetworkxprovider : DataObject {
    [System.NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private long _ianetworknum;
    private long _providerhsinum;
    private long _flags;
    private static string _tableName;

    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }
    
    public long ianetworknum {
      get {
        return _ianetworknum;
      }
      set {
        // Each setter passes the field by reference and the column name text to
        // setFieldIfDifferent in the base class.
        setFieldIfDifferent(ref _ianetworknum, value, "ianetworknum");
      }
    }
    
    public long providerhsinum {
      get {
        return _providerhsinum;
      }
      set {
        setFieldIfDifferent(ref _providerhsinum, value, "providerhsinum");
      }
    }
    
    public long flags {
      get {
        return _flags;
      }
      set {
        setFieldIfDifferent(ref _flags, value, "flags");
      }
    }

    public static string TableName {
      get {
        // Computed on first read from the class name, "ianetworkxprovider", matching the table
        // name in initTableDef.
        if (_tableName == null) { _tableName = typeof(ianetworkxprovider).Name; }
        return _tableName;
      }
    }

    public static class Columns {
      public static readonly Meldanix.Data.IntegerColumn IANETWORKNUM = DatabaseColumn.Create<IntegerColumn>("ianetworknum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn PROVIDERHSINUM = DatabaseColumn.Create<IntegerColumn>("providerhsinum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      /// <summary>
      /// All lists the three columns in definition order.
      /// </summary>
      public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { IANETWORKNUM, PROVIDERHSINUM, FLAGS });
    }
    
    public static class ColumnNames {
      public const string IANETWORKNUM = "ianetworknum";
      public const string PROVIDERHSINUM = "providerhsinum";
      public const string FLAGS = "flags";
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
        objectMapper.MapColumn(ref _ianetworknum, Columns.IANETWORKNUM);
        objectMapper.MapColumn(ref _providerhsinum, Columns.PROVIDERHSINUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    /// <summary>
    /// Empty body: this table generates no key, so a new object keeps the values it was given.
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
        new ColumnDefinition("providerhsinum", DataType.Integer) {
          Property = "_providerhsinum"
          , IsPrimary = false
          , IsIdentity = false
          , MaxNumKey = 0
        },
        new ColumnDefinition("flags", DataType.Integer) {
          Property = "_flags"
          , IsPrimary = false
          , IsIdentity = false
          , MaxNumKey = 0
        }
      };
      
      // Non-unique composite index over columns[0] and columns[1], ianetworknum then
      // providerhsinum; reordering the columns array changes which columns it covers.
      IndexDefinition[] indexes = new[] {
        new IndexDefinition("ianetworkxprovider1", new[] { columns[0], columns[1] }, DbSpace.DranerelDb)
      };
      
      return new TableDefinition("ianetworkxprovider", columns, indexes, DbSpace.DranerelDb, typeof(ianetworkxprovider), "dranerel");
    }
  
    public ianetworkxprovider() : base() {
    }
  }

}
