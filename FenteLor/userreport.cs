/*
 * Maps one userreport row (reportnum, reportname, reporttypenum, archiveflags, tempoutputname,
 * itemtypenum, vbscriptnum and itemnum) onto a DataObject in the SCRATCH space. reportnum is the
 * primary key, carries a nonzero MaxNumKey and has a unique index. It is also the only key in
 * these definitions that its class fills in itself. SetMaxnumKey assigns reportnum through the
 * property setter when it is still 0. The static TableDefinition, the Columns objects and the
 * mapping delegate all follow the same eight-column order.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
  /// <summary>Stores properties of a userreport record.</summary>
  [Serializable]
  public sealed class userreport : DataObject {
    /// <summary>
    /// The primary key. A value of 0 means not yet assigned, which is what SetMaxnumKey tests
    /// before generating a number.
    /// </summary>
    private long _reportnum;
    /// <summary>
    /// Both string fields start at Default.ONBASE_DEFAULT_STRING rather than null; in the
    /// definition reportname is CHAR 80 and tempoutputname is CHAR 255.
    /// </summary>
    private string _reportname = Default.ONBASE_DEFAULT_STRING;
    private long _reporttypenum;
    private long _archiveflags;
    private string _tempoutputname = Default.ONBASE_DEFAULT_STRING;
    private long _itemtypenum;
    private long _vbscriptnum;
    private long _itemnum;

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    private static string _tableName;

    /// <summary>
    /// Acquires table definition which represents the database physical layout for this object.
    /// </summary>
    /// <returns>Static definition of the table.</returns>
    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    #region Properties

    public long reportnum {
      get { return _reportnum; }
      // Goes through setFieldIfDifferent, the same path SetMaxnumKey uses when it assigns a
      // generated number.
      set { this.setFieldIfDifferent(ref _reportnum, value, "reportnum"); }
    }

    public string reportname {
      get { return _reportname; }
      set { this.setFieldIfDifferent(ref _reportname, value, "reportname"); }
    }

    public long reporttypenum {
      get { return _reporttypenum; }
      set { this.setFieldIfDifferent(ref _reporttypenum, value, "reporttypenum"); }
    }

    public long archiveflags {
      get { return _archiveflags; }
      set { this.setFieldIfDifferent(ref _archiveflags, value, "archiveflags"); }
    }

    public string tempoutputname {
      get { return _tempoutputname; }
      set { this.setFieldIfDifferent(ref _tempoutputname, value, "tempoutputname"); }
    }

    public long itemtypenum {
      get { return _itemtypenum; }
      set { this.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
    }

    public long vbscriptnum {
      get { return _vbscriptnum; }
      set { this.setFieldIfDifferent(ref _vbscriptnum, value, "vbscriptnum"); }
    }

    public long itemnum {
      get { return _itemnum; }
      set { this.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
    }

    /// <summary>Gets the associated database table name.</summary>
    public static string TableName {
      get {
        // Cached on first read; the class name equals the table name passed to TableDefinition.
        if (_tableName == null) {
          _tableName = typeof(userreport).Name;
        }
        return _tableName;
      }
    }

    #endregion

    #region Mapping
    /// <summary>
    /// Initialize Column mapping for each property.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      // The mapper fills the private fields by reference, so loaded values, reportnum included,
      // skip the setters.
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
        objectMapper.MapColumn(ref _reportnum, Columns.REPORTNUM);
        objectMapper.MapColumn(ref _reportname, Columns.REPORTNAME);
        objectMapper.MapColumn(ref _reporttypenum, Columns.REPORTTYPENUM);
        objectMapper.MapColumn(ref _archiveflags, Columns.ARCHIVEFLAGS);
        objectMapper.MapColumn(ref _tempoutputname, Columns.TEMPOUTPUTNAME);
        objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
        objectMapper.MapColumn(ref _vbscriptnum, Columns.VBSCRIPTNUM);
        objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
      });
    }
    #endregion

    #region KeyGeneration
    /// <summary>
    /// Ensures that all fields representing primary keys that require MaxNumKey support have a
    /// value.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {
      // Only an unassigned key is replaced. A new object with reportnum 0 gets a generated number,
      // and one whose caller already set reportnum to 17 keeps 17. A second call after generation
      // does nothing, because the key is no longer 0.
      if (reportnum == 0) {
        // The key comes from the RelReport legacy counter for the given data source, so numbers
        // are sequenced per data source rather than per process.
        // This goes through the property setter, so the change is recorded like any other field
        // update.
        reportnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RelReport);
      }
    }

    /// <summary>
    /// Flags whether field/fieldLite requires non-standard key generation.
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
      // Standard key generation applies, with reportnum handled through SetMaxnumKey.
      get { return false; }
    }

    #endregion

    /// <summary>
    /// Creates the <see cref="TableDefinition"/> instance for this class.
    /// </summary>
    /// <returns>
    /// The <see cref="TableDefinition"/> instance created for this class.
    /// </returns>
    internal static TableDefinition initTableDef() {
      ColumnDefinition[] columns = new ColumnDefinition[8];
      columns[0] = new ColumnDefinition("reportnum", DataType.INTEGER);
      columns[0].Property = "_reportnum";
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      // The only nonzero MaxNumKey in these definitions, placed on the primary key column that
      // SetMaxnumKey fills.
      columns[0].MaxNumKey = 54;
      // Text columns carry an explicit width as the third argument; integer columns have none.
      columns[1] = new ColumnDefinition("reportname", DataType.CHAR, 80);
      columns[1].Property = "_reportname";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("reporttypenum", DataType.INTEGER);
      columns[2].Property = "_reporttypenum";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("archiveflags", DataType.INTEGER);
      columns[3].Property = "_archiveflags";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4] = new ColumnDefinition("tempoutputname", DataType.CHAR, 255);
      columns[4].Property = "_tempoutputname";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      columns[5] = new ColumnDefinition("itemtypenum", DataType.INTEGER);
      columns[5].Property = "_itemtypenum";
      columns[5].IsPrimary = false;
      columns[5].IsIdentity = false;
      columns[5].MaxNumKey = 0;
      columns[6] = new ColumnDefinition("vbscriptnum", DataType.INTEGER);
      columns[6].Property = "_vbscriptnum";
      columns[6].IsPrimary = false;
      columns[6].IsIdentity = false;
      columns[6].MaxNumKey = 0;
      columns[7] = new ColumnDefinition("itemnum", DataType.INTEGER);
      columns[7].Property = "_itemnum";
      columns[7].IsPrimary = false;
      columns[7].IsIdentity = false;
      columns[7].MaxNumKey = 0;
      IndexDefinition[] indices = new IndexDefinition[1];
      // An index on reportnum alone, in the same SCRATCH space as the table.
      indices[0] = new IndexDefinition("userreport1", new ColumnDefinition[] { columns[0] }, DbSpace.SCRATCH);
      // Marked unique on reportnum, the only index in these definitions with IsUnique set.
      indices[0].IsUnique = true;

      return new TableDefinition("userreport", columns, indices, DbSpace.SCRATCH, typeof(userreport), "dranerel");
    }

    public static class Columns {
      /// <summary>
      /// Created from _tableDef, so the first access to any of these runs the outer static
      /// initializer if it has not already run.
      /// </summary>
      public static readonly IntegerColumn REPORTNUM = DatabaseColumn.Create<IntegerColumn>("reportnum", _tableDef);
      public static readonly CharColumn REPORTNAME = DatabaseColumn.Create<CharColumn>("reportname", _tableDef);
      public static readonly IntegerColumn REPORTTYPENUM = DatabaseColumn.Create<IntegerColumn>("reporttypenum", _tableDef);
      public static readonly IntegerColumn ARCHIVEFLAGS = DatabaseColumn.Create<IntegerColumn>("archiveflags", _tableDef);
      public static readonly CharColumn TEMPOUTPUTNAME = DatabaseColumn.Create<CharColumn>("tempoutputname", _tableDef);
      public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
      public static readonly IntegerColumn VBSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>("vbscriptnum", _tableDef);
      public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
      /// <summary>
      /// All lists the eight columns in the order of the ColumnDefinition array and the mapping
      /// delegate.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { REPORTNUM, REPORTNAME, REPORTTYPENUM, ARCHIVEFLAGS, TEMPOUTPUTNAME, ITEMTYPENUM, VBSCRIPTNUM, ITEMNUM });
    }
    public static class ColumnNames {
      /// <summary>
      /// Plain string constants for the same names, usable where a compile-time constant is
      /// required, such as attribute arguments or switch cases.
      /// </summary>
      public const string REPORTNUM = "reportnum";
      public const string REPORTNAME = "reportname";
      public const string REPORTTYPENUM = "reporttypenum";
      public const string ARCHIVEFLAGS = "archiveflags";
      public const string TEMPOUTPUTNAME = "tempoutputname";
      public const string ITEMTYPENUM = "itemtypenum";
      public const string VBSCRIPTNUM = "vbscriptnum";
      public const string ITEMNUM = "itemnum";
    }
  }
}
