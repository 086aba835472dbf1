/*
 * Maps rows of the iaparticipantaccounts table onto an iaparticipantaccounts object through the
 * DataObject base, with a unique index on the pair of a 36-character localiaid and a remotehsinum.
 * The static definition from initTableDef supplies GetTableDefinition, the Columns objects and the
 * bindings made in InitializeColumns. No key is generated. Unlike the network tables, this table
 * and its index are placed in DbSpace.Default rather than DbSpace.DranerelDb, while still naming
 * the dranerel source.
 */
namespace FenteLor {
  using System;
  using System.IO;
  using System.Collections;
  using System.Collections.Generic;
  using Meldanix.Data;

  [System.Serializable]
  public sealed class iaparticipantaccounts : DataObject {
    [System.NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Starts at the shared default string; the column is defined below with a length of 36.
    /// </summary>
    private string _localiaid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _remotehsinum;
    private long _iatype;
    private long _flags;
    private static string _tableName;

    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }
    
    public string localiaid {
      get {
        return _localiaid;
      }
      set {
        // The column name text passed here must match the one in Columns, ColumnNames and
        // initTableDef.
        setFieldIfDifferent(ref _localiaid, value, "localiaid");
      }
    }
    
    public long remotehsinum {
      get {
        return _remotehsinum;
      }
      set {
        setFieldIfDifferent(ref _remotehsinum, value, "remotehsinum");
      }
    }
    
    public long iatype {
      get {
        return _iatype;
      }
      set {
        setFieldIfDifferent(ref _iatype, value, "iatype");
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
        // Set on first read to the class name, which is also the table name in initTableDef.
        if (_tableName == null) { _tableName = typeof(iaparticipantaccounts).Name; }
        return _tableName;
      }
    }

    public static class Columns {
      /// <summary>
      /// localiaid is a CharColumn while the other three are IntegerColumn, following the data
      /// types in initTableDef.
      /// </summary>
      public static readonly Meldanix.Data.CharColumn LOCALIAID = DatabaseColumn.Create<CharColumn>("localiaid", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn REMOTEHSINUM = DatabaseColumn.Create<IntegerColumn>("remotehsinum", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn IATYPE = DatabaseColumn.Create<IntegerColumn>("iatype", _tableDef);
      public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { LOCALIAID, REMOTEHSINUM, IATYPE, FLAGS });
    }
    
    public static class ColumnNames {
      public const string LOCALIAID = "localiaid";
      public const string REMOTEHSINUM = "remotehsinum";
      public const string IATYPE = "iatype";
      public const string FLAGS = "flags";
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction(objectMapper => {
        // Binds fields by reference, so the mapper reads and writes the backing fields directly.
        objectMapper.MapColumn(ref _localiaid, Columns.LOCALIAID);
        objectMapper.MapColumn(ref _remotehsinum, Columns.REMOTEHSINUM);
        objectMapper.MapColumn(ref _iatype, Columns.IATYPE);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    /// <summary>
    /// Does nothing: no column is primary or has a MaxNumKey, so both parts of the unique pair are
    /// left as the caller set them.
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
        new ColumnDefinition("localiaid", DataType.Char, 36L) {
          Property = "_localiaid"
          , IsPrimary = false
          , IsIdentity = false
          , MaxNumKey = 0
        },
        new ColumnDefinition("remotehsinum", DataType.Integer) {
          Property = "_remotehsinum"
          , IsPrimary = false
          , IsIdentity = false
          , MaxNumKey = 0
        },
        new ColumnDefinition("iatype", DataType.Integer) {
          Property = "_iatype"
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
      
      // Unique over columns[0] and columns[1], so only one row per pair is allowed: localiaid X
      // with remotehsinum 5 and X with 6 may coexist, but X with 5 twice may not.
      IndexDefinition[] indexes = new[] {
        new IndexDefinition("iaparticipantaccounts1", new[] { columns[0], columns[1] }, DbSpace.Default)
          { IsUnique = true }
      };
      
      return new TableDefinition("iaparticipantaccounts", columns, indexes, DbSpace.Default, typeof(iaparticipantaccounts), "dranerel");
    }
  
    public iaparticipantaccounts() : base() {
    }
  }

}
