/*
 * Maps one usermaxnumkeys row (keykeytype, maxnum, slock and usernum) onto a DataObject stored in
 * the SCRATCH space. The single static TableDefinition marks keykeytype as the primary key but
 * gives it a MaxNumKey of 0. As a result SetMaxnumKey does nothing, and this class never generates
 * its own key. Setters go through setFieldIfDifferent, and the mapping delegate binds the four
 * fields to the Columns entries in table order.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
  /// <summary>Stores properties of a usermaxnumkeys record.</summary>
  [Serializable]
  public sealed class usermaxnumkeys : DataObject {
    /// <summary>
    /// The only primary key column. Nothing in this class assigns it, so its value comes only from
    /// the setter or from the mapper.
    /// </summary>
    private long _keykeytype;
    private long _maxnum;
    private long _slock;
    private long _usernum;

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

    public long keykeytype {
      get { return _keykeytype; }
      set { this.setFieldIfDifferent(ref _keykeytype, value, "keykeytype"); }
    }

    public long maxnum {
      get { return _maxnum; }
      set { this.setFieldIfDifferent(ref _maxnum, value, "maxnum"); }
    }

    public long slock {
      get { return _slock; }
      set { this.setFieldIfDifferent(ref _slock, value, "slock"); }
    }

    public long usernum {
      get { return _usernum; }
      set { this.setFieldIfDifferent(ref _usernum, value, "usernum"); }
    }

    /// <summary>Gets the associated database table name.</summary>
    public static string TableName {
      get {
        // Cached after the first read and equal to the class name, which matches the table name
        // given to TableDefinition.
        if (_tableName == null) {
          _tableName = typeof(usermaxnumkeys).Name;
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
      // Fields are bound by reference in the same order as the ColumnDefinition array, bypassing
      // the property setters.
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
        objectMapper.MapColumn(ref _keykeytype, Columns.KEYKEYTYPE);
        objectMapper.MapColumn(ref _maxnum, Columns.MAXNUM);
        objectMapper.MapColumn(ref _slock, Columns.SLOCK);
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
      });
    }
    #endregion

    #region KeyGeneration
    /// <summary>
    /// Ensures that all fields representing primary keys that require MaxNumKey support have a
    /// value.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) { }

    /// <summary>
    /// Flags whether field/fieldLite requires non-standard key generation.
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
      // Key handling stays on the standard path even though SetMaxnumKey is empty here.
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
      ColumnDefinition[] columns = new ColumnDefinition[4];
      columns[0] = new ColumnDefinition("keykeytype", DataType.INTEGER);
      columns[0].Property = "_keykeytype";
      // keykeytype is the only column flagged primary; its MaxNumKey stays 0, so no generated
      // value is attached to it.
      columns[0].IsPrimary = true;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1] = new ColumnDefinition("maxnum", DataType.INTEGER);
      columns[1].Property = "_maxnum";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("slock", DataType.INTEGER);
      columns[2].Property = "_slock";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("usernum", DataType.INTEGER);
      columns[3].Property = "_usernum";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;

      // An empty index array: this table defines no secondary indexes, while each of the other
      // definitions here declares at least one.
      IndexDefinition[] indices = new IndexDefinition[0];

      // Placed in DbSpace.SCRATCH, whereas usermarkupsettings uses MAIN.
      return new TableDefinition("usermaxnumkeys", columns, indices, DbSpace.SCRATCH, typeof(usermaxnumkeys), "dranerel");
    }

    public static class Columns {
      public static readonly IntegerColumn KEYKEYTYPE = DatabaseColumn.Create<IntegerColumn>("keykeytype", _tableDef);
      public static readonly IntegerColumn MAXNUM = DatabaseColumn.Create<IntegerColumn>("maxnum", _tableDef);
      public static readonly IntegerColumn SLOCK = DatabaseColumn.Create<IntegerColumn>("slock", _tableDef);
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { KEYKEYTYPE, MAXNUM, SLOCK, USERNUM });
    }
    public static class ColumnNames {
      public const string KEYKEYTYPE = "keykeytype";
      public const string MAXNUM = "maxnum";
      public const string SLOCK = "slock";
      public const string USERNUM = "usernum";
    }
  }
}
