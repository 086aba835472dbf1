/*
 * Maps one row of the diagnosis table, a numeric key with a code and a description, to a
 * DataObject whose property setters pass each change through setFieldIfDifferent. The static
 * TableDefinition from initTableDef backs GetTableDefinition and the Columns objects.
 * InitializeColumns pairs the three fields with those columns, and SetMaxnumKey supplies a key
 * from KeyGenerator when diagnum is 0.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Meldanix.Data;

namespace FenteLor {
  /// <summary>
  /// One row of the diagnosis table. The primary key diagnum is drawn from the legacy key counter
  /// when it is still 0.
  /// </summary>
  [Serializable]
  [HysysTableName("diagnosis")]
  public sealed class diagnosis : DataObject {

    /// <summary>
    /// Primary key field. It is 0 on a new object, the value SetMaxnumKey reads as unassigned.
    /// </summary>
    private long _diagnum;

    private string _diagcode = Common.Default.ONBASE_DEFAULT_STRING;

    private string _diagdesc = Common.Default.ONBASE_DEFAULT_STRING;

    private static string _tableName;

    /// <summary>
    /// Every instance returns this same static definition object.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    public long diagnum {
      get {
        return _diagnum;
      }
      set {
        this.setFieldIfDifferent(ref _diagnum, value, "diagnum");
      }
    }

    public string diagcode {
      get {
        return _diagcode;
      }
      set {
        this.setFieldIfDifferent(ref _diagcode, value, "diagcode");
      }
    }

    public string diagdesc {
      get {
        return _diagdesc;
      }
      set {
        this.setFieldIfDifferent(ref _diagdesc, value, "diagdesc");
      }
    }

    /// <summary>
    /// Derived from the class name on first read, so it equals the table name string in
    /// initTableDef only while the class keeps its current name.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    public static string TableName {
      get {
        if (_tableName == null) {
          _tableName = typeof(diagnosis).Name;
        }
        return _tableName;
      }
    }

    public static class Columns {

      /// <summary>
      /// Reading _tableDef runs initTableDef before any column here is created.
      /// </summary>
      public static readonly IntegerColumn DIAGNUM = DatabaseColumn.Create<IntegerColumn>("diagnum", _tableDef);

      public static readonly CharColumn DIAGCODE = DatabaseColumn.Create<CharColumn>("diagcode", _tableDef);

      public static readonly CharColumn DIAGDESC = DatabaseColumn.Create<CharColumn>("diagdesc", _tableDef);

      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
        DIAGNUM,
        DIAGCODE,
        DIAGDESC
      });
    }

    /// <summary>
    /// Constant copies of the column names, kept by hand in step with Columns and initTableDef.
    /// </summary>
    public static class ColumnNames {
      public const string DIAGNUM = "diagnum";
      public const string DIAGCODE = "diagcode";
      public const string DIAGDESC = "diagdesc";
    }

    /// <summary>
    /// Registers the mapping for later use. The three fields go to the mapper by ref, so it fills
    /// them without calling the property setters.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction((objectMapper) => {
        objectMapper.MapColumn(ref _diagnum, Columns.DIAGNUM);
        objectMapper.MapColumn(ref _diagcode, Columns.DIAGCODE);
        objectMapper.MapColumn(ref _diagdesc, Columns.DIAGDESC);
      });
    }

    /// <summary>
    /// A nonzero diagnum is kept as it is. Only 0 triggers key generation, so repeated calls draw
    /// no extra keys.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {
      // For example, a new row at 0 gets whatever GenerateLegacyKey returns for LegacyKeys.DiagNum
      // in this data source. A row loaded with diagnum 12 keeps 12.
      if (diagnum == 0) {
        diagnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DiagNum);
      }
    }

    public override bool UseNonStandardKeyGeneration {
      get {
        return false;
      }
    }

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Builds a new definition on each call, and the static initializer stores the one the class
    /// uses.
    /// </summary>
    internal static TableDefinition initTableDef() {
      // The indexes below refer to columns by position: 0 diagnum, 1 diagcode. diagcode holds up
      // to 20 characters and diagdesc up to 255.
      var columns = new ColumnDefinition[] {
        new ColumnDefinition("diagnum", DataType.OBINT) { Property = "_diagnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 473 },
        new ColumnDefinition("diagcode", DataType.OBCHAR, 20) { Property = "_diagcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("diagdesc", DataType.OBCHAR, 255) { Property = "_diagdesc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
      };

      // diagnosis1 is unique on diagnum. diagnosis3 indexes diagcode without IsUnique, so this
      // definition allows two rows to share a code.
      return new TableDefinition(
        "diagnosis",
        columns,
        new IndexDefinition[] {
          new IndexDefinition("diagnosis1", new ColumnDefinition[] { columns[0] }, DbSpace.Default) { IsUnique = true },
          new IndexDefinition("diagnosis3", new ColumnDefinition[] { columns[1] }, DbSpace.Default)
        },
        DbSpace.Default,
        typeof(diagnosis),
        "dranerel"
      );
    }
  }
}
