/*
 * Maps rows of the ianetwork table onto an ianetwork object through the Meldanix.Data DataObject
 * base. initTableDef builds the static definition once, and GetTableDefinition, the Columns
 * objects and the map action in InitializeColumns all read it, so the column names, field names
 * and Property strings must stay in step. Property setters route through setFieldIfDifferent with
 * the column name. SetMaxnumKey fills ianetworknum from the legacy key generator only while it is
 * still zero.
 */
namespace FenteLor {
  using System;
  using System.IO;
  using System.Collections;
  using System.Collections.Generic;
  using Meldanix.Data;

  [System.Serializable]
  public sealed class ianetwork : DataObject {
    [System.NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private long _ianetworknum;
    /// <summary>
    /// Starts at the shared default string from FenteLor.Common.Default, not at the language
    /// default for string.
    /// </summary>
    private string _ianetworkname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _obatype;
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
        // Passes the field by reference and the column name as text; the same text appears in
        // Columns, ColumnNames and initTableDef.
        setFieldIfDifferent(ref _ianetworknum, value, "ianetworknum");
      }
    }
    
    public string ianetworkname {
      get {
        return _ianetworkname;
      }
      set {
        setFieldIfDifferent(ref _ianetworkname, value, "ianetworkname");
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
        // Filled on first read from the class name, giving "ianetwork", the same text as the table
        // name passed in initTableDef.
        if (_tableName == null) { _tableName = typeof(ianetwork).Name; }
        return _tableName;
      }
    }

    public static class Columns {
      public static readonly Meldanix.Data.IntegerColumn IANETWORKNUM = DatabaseColumn.Create<IntegerColumn>("ianetworknum", _tableDef);
      public static readonly Meldanix.Data.CharColumn IANETWORKNAME = DatabaseColumn.Create<CharColumn>("ianetworkname", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn OBATYPE = DatabaseColumn.Create<IntegerColumn>("obatype", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      /// <summary>
      /// All lists the four columns in the same order as the definitions in initTableDef.
      /// </summary>
      public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { IANETWORKNUM, IANETWORKNAME, OBATYPE, FLAGS });
    }
    
    public static class ColumnNames {
      public const string IANETWORKNUM = "ianetworknum";
      public const string IANETWORKNAME = "ianetworkname";
      public const string OBATYPE = "obatype";
      public const string FLAGS = "flags";
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
        // Each field is bound by reference to its column object, so the mapper works on the
        // backing fields rather than on the properties.
        objectMapper.MapColumn(ref _ianetworknum, Columns.IANETWORKNUM);
        objectMapper.MapColumn(ref _ianetworkname, Columns.IANETWORKNAME);
        objectMapper.MapColumn(ref _obatype, Columns.OBATYPE);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    public override void SetMaxnumKey(string dataSourceName) {
      // Only a zero key is replaced: a new object, whose field starts at zero, gets a generated
      // key, while one already holding 42 keeps 42.
      if (ianetworknum == 0) {
        ianetworknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IANetworkNum);
      }
    }

    public override Boolean UseNonStandardKeyGeneration {
      get {
        return false;
      }
    }

    internal static TableDefinition initTableDef() {
      ColumnDefinition[] columns = new[] {
        new ColumnDefinition("ianetworknum", DataType.Integer) {
          // Property names the private field, not the public property; this is the only primary
          // column and the only one with a nonzero MaxNumKey.
          Property = "_ianetworknum"
          , IsPrimary = true
          , IsIdentity = false
          , MaxNumKey = 951
        },
        new ColumnDefinition("ianetworkname", DataType.Char, 255L) {
          Property = "_ianetworkname"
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
        new ColumnDefinition("flags", DataType.Integer) {
          Property = "_flags"
          , IsPrimary = false
          , IsIdentity = false
          , MaxNumKey = 0
        }
      };
      
      // The unique index refers to columns[0], so reordering the columns array would move it onto
      // another column.
      IndexDefinition[] indexes = new[] {
        new IndexDefinition("ianetwork2", new[] { columns[0] }, DbSpace.DranerelDb)
          { IsUnique = true }
      };
      
      return new TableDefinition("ianetwork", columns, indexes, DbSpace.DranerelDb, typeof(ianetwork), "dranerel");
    }
  
    public ianetwork() : base() {
    }
  }

}
