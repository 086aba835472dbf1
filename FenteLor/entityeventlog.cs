/*
 * Maps one row of the entityeventlog table to an object. A static table definition built once by
 * initTableDef supplies nine columns and three indexes, and the Columns class builds typed column
 * handles against it. InitializeColumns then binds each backing field to its handle so a mapper
 * can move values between rows and fields. Property writes go through setFieldIfDifferent with the
 * column name. SetMaxnumKey fills the primary key eteventnum from the legacy key generator while
 * it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor {
  [Serializable]
  public sealed class entityeventlog : DataObject {
    /// <summary>
    /// Columns reads this field, so any first use of Columns forces this type's static initializer
    /// to run first, and the definition exists before any handle is created.
    /// </summary>
    [NonSerialized] static TableDefinition _tableDef = initTableDef();

    public static class Columns {
      public static readonly IntegerColumn ETEVENTNUM = DatabaseColumn.Create<IntegerColumn>("eteventnum", _tableDef);
      public static readonly IntegerColumn ENTITYTYPENUM = DatabaseColumn.Create<IntegerColumn>("entitytypenum", _tableDef);
      public static readonly IntegerColumn ETITEMID = DatabaseColumn.Create<IntegerColumn>("etitemid", _tableDef);
      public static readonly DateTimeColumn ETEVENTDATE = DatabaseColumn.Create<DateTimeColumn>("eteventdate", _tableDef);
      public static readonly IntegerColumn ETEVENTTYPE = DatabaseColumn.Create<IntegerColumn>("eteventtype", _tableDef);
      public static readonly IntegerColumn ETSUBTYPE = DatabaseColumn.Create<IntegerColumn>("etsubtype", _tableDef);
      public static readonly IntegerColumn ETAPPTYPE = DatabaseColumn.Create<IntegerColumn>("etapptype", _tableDef);
      public static readonly CharColumn USERNAME = DatabaseColumn.Create<CharColumn>("username", _tableDef);
      public static readonly CharColumn ETDESCRIPTION = DatabaseColumn.Create<CharColumn>("etdescription", _tableDef);

      /// <summary>
      /// All lists the nine handles in the same order as the table definition and the map action,
      /// so keep all three in step when adding a column.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(
        new DatabaseColumn[] { ETEVENTNUM, ENTITYTYPENUM, ETITEMID, ETEVENTDATE, ETEVENTTYPE, ETSUBTYPE, ETAPPTYPE, USERNAME, ETDESCRIPTION });
    }

    /// <summary>
    /// These repeat the column names as compile-time constants for places that need a plain string
    /// rather than a column object.
    /// </summary>
    public static class ColumnNames {
      public const string ETEVENTNUM = "eteventnum";
      public const string ENTITYTYPENUM = "entitytypenum";
      public const string ETITEMID = "etitemid";
      public const string ETEVENTDATE = "eteventdate";
      public const string ETEVENTTYPE = "eteventtype";
      public const string ETSUBTYPE = "etsubtype";
      public const string ETAPPTYPE = "etapptype";
      public const string USERNAME = "username";
      public const string ETDESCRIPTION = "etdescription";
    }

    /// <summary>
    /// Numeric fields start at 0, and for eteventnum a 0 is what SetMaxnumKey reads as no key
    /// assigned yet.
    /// </summary>
    private long _eteventnum;
    private long _entitytypenum;
    private long _etitemid;
    /// <summary>
    /// Date and string fields start at shared defaults from Common.Default rather than at
    /// DateTime.MinValue or null.
    /// </summary>
    private DateTime _eteventdate = global::FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _eteventtype;
    private long _etsubtype;
    private long _etapptype;
    private string _username = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _etdescription = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Each setter passes its backing field by reference, together with the column name, to
    /// setFieldIfDifferent.
    /// </summary>
    public long eteventnum { get { return _eteventnum; } set { setFieldIfDifferent(ref _eteventnum, value, "eteventnum"); } }
    public long entitytypenum { get { return _entitytypenum; } set { setFieldIfDifferent(ref _entitytypenum, value, "entitytypenum"); } }
    public long etitemid { get { return _etitemid; } set { setFieldIfDifferent(ref _etitemid, value, "etitemid"); } }
    public DateTime eteventdate { get { return _eteventdate; } set { setFieldIfDifferent(ref _eteventdate, value, "eteventdate"); } }
    public long eteventtype { get { return _eteventtype; } set { setFieldIfDifferent(ref _eteventtype, value, "eteventtype"); } }
    public long etsubtype { get { return _etsubtype; } set { setFieldIfDifferent(ref _etsubtype, value, "etsubtype"); } }
    public long etapptype { get { return _etapptype; } set { setFieldIfDifferent(ref _etapptype, value, "etapptype"); } }
    public string username { get { return _username; } set { setFieldIfDifferent(ref _username, value, "username"); } }
    public string etdescription { get { return _etdescription; } set { setFieldIfDifferent(ref _etdescription, value, "etdescription"); } }

    static string _tableName;
    /// <summary>
    /// The value is cached on first read from the type name, giving "entityeventlog", which is the
    /// same name initTableDef passes to TableDefinition.
    /// </summary>
    public static string TableName {
      get {
        if (_tableName == null) {
          _tableName = typeof(entityeventlog).Name;
        }
        return _tableName;
      }
    }

    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      // The map action binds each backing field by reference to its column handle, so the mapper
      // can fill or read the fields directly, and it covers all nine columns.
      builder.SetMapAction((IDataObjectMapper objectMapper) => {
        objectMapper.MapColumn(ref _eteventnum, Columns.ETEVENTNUM);
        objectMapper.MapColumn(ref _entitytypenum, Columns.ENTITYTYPENUM);
        objectMapper.MapColumn(ref _etitemid, Columns.ETITEMID);
        objectMapper.MapColumn(ref _eteventdate, Columns.ETEVENTDATE);
        objectMapper.MapColumn(ref _eteventtype, Columns.ETEVENTTYPE);
        objectMapper.MapColumn(ref _etsubtype, Columns.ETSUBTYPE);
        objectMapper.MapColumn(ref _etapptype, Columns.ETAPPTYPE);
        objectMapper.MapColumn(ref _username, Columns.USERNAME);
        objectMapper.MapColumn(ref _etdescription, Columns.ETDESCRIPTION);
      });
    }

    public override void SetMaxnumKey(string dataSourceName) {
      // Only a zero key is replaced, so a record given an explicit key keeps it. A second call
      // leaves the first generated key in place.
      if (eteventnum == 0) {
        eteventnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EtEventNum);
      }
    }

    public override bool UseNonStandardKeyGeneration {
      get { return false; }
    }

    internal static TableDefinition initTableDef() {
      // The index definitions below pick columns by array position, so reordering this array
      // changes which columns they cover. Only eteventnum is primary. username holds up to 75
      // characters and etdescription up to 255.
      var columns = new ColumnDefinition[] {
        new ColumnDefinition("eteventnum", DataType.Integer) { Property = "_eteventnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 555 },
        new ColumnDefinition("entitytypenum", DataType.Integer) { Property = "_entitytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("etitemid", DataType.Integer) { Property = "_etitemid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("eteventdate", DataType.DateTime) { Property = "_eteventdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("eteventtype", DataType.Integer) { Property = "_eteventtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("etsubtype", DataType.Integer) { Property = "_etsubtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("etapptype", DataType.Integer) { Property = "_etapptype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("username", DataType.Char, 75) { Property = "_username", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
        new ColumnDefinition("etdescription", DataType.Char, 255) { Property = "_etdescription", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
      };
      // entityeventlog1 allows one row per eteventnum, entityeventlog2 is a composite on
      // entitytypenum then etitemid, and entityeventlog3 covers eteventdate.
      var indexes = new IndexDefinition[] {
        new IndexDefinition("entityeventlog1", new ColumnDefinition[] { columns[0] }, DbSpace.Default) { IsUnique = true },
        new IndexDefinition("entityeventlog2", new ColumnDefinition[] { columns[1], columns[2] }, DbSpace.Default),
        new IndexDefinition("entityeventlog3", new ColumnDefinition[] { columns[3] }, DbSpace.Default)
      };
      // The definition is tied to this type and the default space, and the final argument is
      // passed through as given.
      return new TableDefinition("entityeventlog", columns, indexes, DbSpace.Default, typeof(entityeventlog), "dranerel");
    }
  }
}
