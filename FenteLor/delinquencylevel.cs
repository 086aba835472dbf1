/*
 * Maps rows of the "delinquencylevel" table onto a serializable data object with four fields: an
 * integer key, a full name, an abbreviation and an integer color. A static table definition built
 * once by initTableDef serves GetTableDefinition and the typed column objects in Columns.
 * InitializeColumns binds those columns to the backing fields through the mapper. Public setters
 * instead pass each field and its column name to setFieldIfDifferent.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Meldanix.Data;

namespace FenteLor {
  [Serializable]
  [HysysTableName("delinquencylevel")]
  public sealed class delinquencylevel : DataObject {

    /// <summary>
    /// Key value; the table definition marks this column primary and not identity.
    /// </summary>
    private long _delinqlevel;

    /// <summary>
    /// Both name fields start at ONBASE_DEFAULT_STRING rather than null until a value is set or
    /// mapped.
    /// </summary>
    private string _levelfullname = Common.Default.ONBASE_DEFAULT_STRING;

    private string _levelabbrevname = Common.Default.ONBASE_DEFAULT_STRING;

    private long _delinqlevelcolor;

    private static string _tableName;

    protected internal override TableDefinition GetTableDefinition() {
      return _tableDef;
    }

    public long delinqlevel {
      get {
        return _delinqlevel;
      }
      set {
        // The string passed here matches the ColumnNames constant for the same column.
        this.setFieldIfDifferent(ref _delinqlevel, value, "delinqlevel");
      }
    }

    public string levelfullname {
      get {
        return _levelfullname;
      }
      set {
        this.setFieldIfDifferent(ref _levelfullname, value, "levelfullname");
      }
    }

    public string levelabbrevname {
      get {
        return _levelabbrevname;
      }
      set {
        this.setFieldIfDifferent(ref _levelabbrevname, value, "levelabbrevname");
      }
    }

    public long delinqlevelcolor {
      get {
        return _delinqlevelcolor;
      }
      set {
        this.setFieldIfDifferent(ref _delinqlevelcolor, value, "delinqlevelcolor");
      }
    }

    [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
    public static string TableName {
      get {
        // Built lazily from the class name, which gives "delinquencylevel", the same text as the
        // table name in initTableDef.
        if (_tableName == null) {
          _tableName = typeof(delinquencylevel).Name;
        }
        return _tableName;
      }
    }

    public static class Columns {

      /// <summary>
      /// Reading _tableDef here runs the outer class's static initializer first, so the definition
      /// exists before the columns are created.
      /// </summary>
      public static readonly IntegerColumn DELINQLEVEL = DatabaseColumn.Create<IntegerColumn>("delinqlevel", _tableDef);

      public static readonly CharColumn LEVELFULLNAME = DatabaseColumn.Create<CharColumn>("levelfullname", _tableDef);

      public static readonly CharColumn LEVELABBREVNAME = DatabaseColumn.Create<CharColumn>("levelabbrevname", _tableDef);

      public static readonly IntegerColumn DELINQLEVELCOLOR = DatabaseColumn.Create<IntegerColumn>("delinqlevelcolor", _tableDef);

      /// <summary>
      /// Groups the four columns in the same order as the table definition.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
        DELINQLEVEL,
        LEVELFULLNAME,
        LEVELABBREVNAME,
        DELINQLEVELCOLOR
      });
    }

    public static class ColumnNames {
      public const string DELINQLEVEL = "delinqlevel";
      public const string LEVELFULLNAME = "levelfullname";
      public const string LEVELABBREVNAME = "levelabbrevname";
      public const string DELINQLEVELCOLOR = "delinqlevelcolor";
    }

    /// <summary>
    /// The mapper receives the backing fields by ref, so mapped values are written directly rather
    /// than through the property setters.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
      builder.SetMapAction((objectMapper) => {
        objectMapper.MapColumn(ref _delinqlevel, Columns.DELINQLEVEL);
        objectMapper.MapColumn(ref _levelfullname, Columns.LEVELFULLNAME);
        objectMapper.MapColumn(ref _levelabbrevname, Columns.LEVELABBREVNAME);
        objectMapper.MapColumn(ref _delinqlevelcolor, Columns.DELINQLEVELCOLOR);
      });
    }

    /// <summary>
    /// Does nothing for this table.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName) {
    }

    public override bool UseNonStandardKeyGeneration {
      get {
        // False, so standard key generation is used.
        return false;
      }
    }

    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    internal static TableDefinition initTableDef() {
      // Lengths 30 and 10 cap the two character columns, and the index list is empty.
      var ret = new TableDefinition(
        "delinquencylevel",
        new ColumnDefinition[] {
          new ColumnDefinition("delinqlevel", DataType.OBINT) { Property = "_delinqlevel", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("levelfullname", DataType.OBCHAR, 30) { Property = "_levelfullname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("levelabbrevname", DataType.OBCHAR, 10) { Property = "_levelabbrevname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
          new ColumnDefinition("delinqlevelcolor", DataType.OBINT) { Property = "_delinqlevelcolor", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
        },
        new IndexDefinition[] {
        },
        DbSpace.Default,
        typeof(delinquencylevel),
        "dranerel"
      );

      return ret;
    }
  }
}
