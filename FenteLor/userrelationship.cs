/*
 * Maps one userrelationship row (usernum, relateduser, orgchartnum, relationshiptype and flags)
 * onto a DataObject in the SCRATCH space. initTableDef builds the single static TableDefinition
 * with two composite indexes. Both indexes lead with orgchartnum and then take the two user
 * columns in opposite orders. Columns reads that definition to create typed column objects, and
 * the mapping delegate binds the five backing fields to them. No column is primary or
 * key-generated, so SetMaxnumKey is empty.
 */
using System;
using Meldanix.Data;

namespace FenteLor {
  /// <summary>Stores properties of a userrelationship record.</summary>
  [Serializable]
  public sealed class userrelationship : DataObject {
    /// <summary>
    /// Second column in userrelationship1 and third in userrelationship2.
    /// </summary>
    private long _usernum;
    /// <summary>
    /// Its index positions are the reverse of usernum's: third in userrelationship1, second in
    /// userrelationship2.
    /// </summary>
    private long _relateduser;
    /// <summary>
    /// Leading column of both indexes, so a lookup that fixes orgchartnum can use either index.
    /// </summary>
    private long _orgchartnum;
    private long _relationshiptype;
    private long _flags;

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

    public long usernum {
      get { return _usernum; }
      // Setters pass the field by reference with a name string equal to the matching ColumnNames
      // constant.
      set { this.setFieldIfDifferent(ref _usernum, value, "usernum"); }
    }

    public long relateduser {
      get { return _relateduser; }
      set { this.setFieldIfDifferent(ref _relateduser, value, "relateduser"); }
    }

    public long orgchartnum {
      get { return _orgchartnum; }
      set { this.setFieldIfDifferent(ref _orgchartnum, value, "orgchartnum"); }
    }

    public long relationshiptype {
      get { return _relationshiptype; }
      set { this.setFieldIfDifferent(ref _relationshiptype, value, "relationshiptype"); }
    }

    public long flags {
      get { return _flags; }
      set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
    }

    /// <summary>Gets the associated database table name.</summary>
    public static string TableName {
      get {
        if (_tableName == null) {
          _tableName = typeof(userrelationship).Name;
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
      // Binds fields by reference in table-column order, so loaded values land directly in the
      // fields without going through the setters.
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
        objectMapper.MapColumn(ref _relateduser, Columns.RELATEDUSER);
        objectMapper.MapColumn(ref _orgchartnum, Columns.ORGCHARTNUM);
        objectMapper.MapColumn(ref _relationshiptype, Columns.RELATIONSHIPTYPE);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
      // The index definitions below pick columns by array position, so the order of these five
      // entries fixes which columns the indexes cover.
      ColumnDefinition[] columns = new ColumnDefinition[5];
      columns[0] = new ColumnDefinition("usernum", DataType.INTEGER);
      columns[0].Property = "_usernum";
      columns[0].IsPrimary = false;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1] = new ColumnDefinition("relateduser", DataType.INTEGER);
      columns[1].Property = "_relateduser";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("orgchartnum", DataType.INTEGER);
      columns[2].Property = "_orgchartnum";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("relationshiptype", DataType.INTEGER);
      columns[3].Property = "_relationshiptype";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4] = new ColumnDefinition("flags", DataType.INTEGER);
      columns[4].Property = "_flags";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      IndexDefinition[] indices = new IndexDefinition[2];
      // Key order is orgchartnum, usernum, relateduser, so a query fixing orgchartnum and usernum
      // matches a prefix of this index.
      indices[0] = new IndexDefinition("userrelationship1", new ColumnDefinition[] { columns[2], columns[0], columns[1] }, DbSpace.SCRATCH);
      // The same three columns with the user columns swapped, so a query fixing orgchartnum and
      // relateduser also matches an index prefix; neither index sets IsUnique here.
      indices[1] = new IndexDefinition("userrelationship2", new ColumnDefinition[] { columns[2], columns[1], columns[0] }, DbSpace.SCRATCH);

      return new TableDefinition("userrelationship", columns, indices, DbSpace.SCRATCH, typeof(userrelationship), "dranerel");
    }

    public static class Columns {
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly IntegerColumn RELATEDUSER = DatabaseColumn.Create<IntegerColumn>("relateduser", _tableDef);
      public static readonly IntegerColumn ORGCHARTNUM = DatabaseColumn.Create<IntegerColumn>("orgchartnum", _tableDef);
      public static readonly IntegerColumn RELATIONSHIPTYPE = DatabaseColumn.Create<IntegerColumn>("relationshiptype", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      /// <summary>
      /// All lists the five columns in the same order as the definition array.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, RELATEDUSER, ORGCHARTNUM, RELATIONSHIPTYPE, FLAGS });
    }
    public static class ColumnNames {
      public const string USERNUM = "usernum";
      public const string RELATEDUSER = "relateduser";
      public const string ORGCHARTNUM = "orgchartnum";
      public const string RELATIONSHIPTYPE = "relationshiptype";
      public const string FLAGS = "flags";
    }
  }
}
