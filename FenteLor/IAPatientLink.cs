/*
 * Maps rows of the iapatientlink table, three integers origmpinum, activempinum and
 * ialocalaccountnum, onto an iapatientlink object through the DataObject base. initTableDef builds
 * the static definition shared by GetTableDefinition, the Columns objects and the
 * InitializeColumns bindings. There is no primary column and SetMaxnumKey assigns nothing. Two
 * separate non-unique indexes let rows be found by either origmpinum or activempinum, and several
 * rows may share either value.
 */
namespace FenteLor {
  using System;
  using System.IO;
  using System.Collections;
  using System.Collections.Generic;
  using Meldanix.Data;

  [System.Serializable]
  public sealed class iapatientlink : DataObject {
    [System.NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private long _origmpinum;
    private long _activempinum;
    private long _ialocalaccountnum;
    private static string _tableName;

    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }
    
    public long origmpinum {
      get {
        return _origmpinum;
      }
      set {
        // Setters pass the backing field by reference with the column name text to the base
        // class's setFieldIfDifferent.
        setFieldIfDifferent(ref _origmpinum, value, "origmpinum");
      }
    }
    
    public long activempinum {
      get {
        return _activempinum;
      }
      set {
        setFieldIfDifferent(ref _activempinum, value, "activempinum");
      }
    }
    
    public long ialocalaccountnum {
      get {
        return _ialocalaccountnum;
      }
      set {
        setFieldIfDifferent(ref _ialocalaccountnum, value, "ialocalaccountnum");
      }
    }

    public static string TableName {
      get {
        // Filled on first read with the class name, "iapatientlink", the table name also used in
        // initTableDef.
        if (_tableName == null) { _tableName = typeof(iapatientlink).Name; }
        return _tableName;
      }
    }

    public static class Columns {
      public static readonly Meldanix.Data.IntegerColumn ORIGMPINUM = DatabaseColumn.Create<IntegerColumn>("origmpinum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn ACTIVEMPINUM = DatabaseColumn.Create<IntegerColumn>("activempinum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn IALOCALACCOUNTNUM = DatabaseColumn.Create<IntegerColumn>("ialocalaccountnum", _tableDef);
      public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { ORIGMPINUM, ACTIVEMPINUM, IALOCALACCOUNTNUM });
    }
    
    public static class ColumnNames {
      public const string ORIGMPINUM = "origmpinum";
      public const string ACTIVEMPINUM = "activempinum";
      public const string IALOCALACCOUNTNUM = "ialocalaccountnum";
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
        // The order here follows the columns array, but each field is tied to its column object,
        // not to a position.
        objectMapper.MapColumn(ref _origmpinum, Columns.ORIGMPINUM);
        objectMapper.MapColumn(ref _activempinum, Columns.ACTIVEMPINUM);
        objectMapper.MapColumn(ref _ialocalaccountnum, Columns.IALOCALACCOUNTNUM);
      });
    }

    /// <summary>
    /// Empty: all three values stay as the caller set them, zero on a new object.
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
        new ColumnDefinition("origmpinum", DataType.Integer) {
          Property = "_origmpinum"
          , IsPrimary = false
          , IsIdentity = false
          , MaxNumKey = 0
        },
        new ColumnDefinition("activempinum", DataType.Integer) {
          Property = "_activempinum"
          , IsPrimary = false
          , IsIdentity = false
          , MaxNumKey = 0
        },
        new ColumnDefinition("ialocalaccountnum", DataType.Integer) {
          Property = "_ialocalaccountnum"
          , IsPrimary = false
          , IsIdentity = false
          , MaxNumKey = 0
        }
      };
      
      // Two single-column indexes, on columns[0] and columns[1]; ialocalaccountnum has none, and
      // neither index is unique.
      IndexDefinition[] indexes = new[] {
        new IndexDefinition("iapatientlink1", new[] { columns[0] }, DbSpace.Default),
        new IndexDefinition("iapatientlink2", new[] { columns[1] }, DbSpace.Default)
      };
      
      return new TableDefinition("iapatientlink", columns, indexes, DbSpace.Default, typeof(iapatientlink), "dranerel");
    }
  
    public iapatientlink() : base() {
    }
  }

}
