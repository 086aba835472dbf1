/*
 * Maps one usermarkupsettings row (usernum, fontcolor, fontfacename, fontsize, markupthickness,
 * markuptype and flags) onto a DataObject. The static initializer builds a single TableDefinition.
 * GetTableDefinition hands that definition to every instance, and the nested Columns class reads
 * it when it creates its typed column objects. Property setters go through setFieldIfDifferent,
 * while the mapping delegate from InitializeColumns reads and writes the backing fields by
 * reference. The table has no primary key and no generated key, so SetMaxnumKey does nothing, and
 * its one index covers usernum.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
  /// <summary>Stores properties of a usermarkupsettings record.</summary>
  [Serializable]
  public sealed class usermarkupsettings : DataObject {
    private long _usernum;
    private long _fontcolor;
    /// <summary>
    /// Starts at Default.ONBASE_DEFAULT_STRING instead of null, so a new object already holds a
    /// string value before anything is loaded; in the definition the column is CHAR with width 32.
    /// </summary>
    private string _fontfacename = Default.ONBASE_DEFAULT_STRING;
    private long _fontsize;
    private long _markupthickness;
    private long _markuptype;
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
      // Every setter passes its backing field by reference together with a name string that
      // matches the ColumnNames constant for that column.
      set { this.setFieldIfDifferent(ref _usernum, value, "usernum"); }
    }

    public long fontcolor {
      get { return _fontcolor; }
      set { this.setFieldIfDifferent(ref _fontcolor, value, "fontcolor"); }
    }

    public string fontfacename {
      get { return _fontfacename; }
      set { this.setFieldIfDifferent(ref _fontfacename, value, "fontfacename"); }
    }

    public long fontsize {
      get { return _fontsize; }
      set { this.setFieldIfDifferent(ref _fontsize, value, "fontsize"); }
    }

    public long markupthickness {
      get { return _markupthickness; }
      set { this.setFieldIfDifferent(ref _markupthickness, value, "markupthickness"); }
    }

    public long markuptype {
      get { return _markuptype; }
      set { this.setFieldIfDifferent(ref _markuptype, value, "markuptype"); }
    }

    public long flags {
      get { return _flags; }
      set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
    }

    /// <summary>Gets the associated database table name.</summary>
    public static string TableName {
      get {
        // Cached on first read. typeof(...).Name yields the class name, which is the same text
        // passed as the table name in initTableDef.
        if (_tableName == null) {
          _tableName = typeof(usermarkupsettings).Name;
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
      // The delegate captures this instance, so the mapper reads and writes the private fields
      // directly by reference rather than through the property setters.
      builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
        objectMapper.MapColumn(ref _fontcolor, Columns.FONTCOLOR);
        objectMapper.MapColumn(ref _fontfacename, Columns.FONTFACENAME);
        objectMapper.MapColumn(ref _fontsize, Columns.FONTSIZE);
        objectMapper.MapColumn(ref _markupthickness, Columns.MARKUPTHICKNESS);
        objectMapper.MapColumn(ref _markuptype, Columns.MARKUPTYPE);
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
      // No column in initTableDef has a nonzero MaxNumKey, which matches the empty SetMaxnumKey
      // above.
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
      // Array positions matter: the index below refers to columns[0], so reordering these entries
      // changes which column it covers.
      ColumnDefinition[] columns = new ColumnDefinition[7];
      columns[0] = new ColumnDefinition("usernum", DataType.INTEGER);
      columns[0].Property = "_usernum";
      // Every column here is neither primary nor identity, so this table defines no primary key.
      columns[0].IsPrimary = false;
      columns[0].IsIdentity = false;
      columns[0].MaxNumKey = 0;
      columns[1] = new ColumnDefinition("fontcolor", DataType.INTEGER);
      columns[1].Property = "_fontcolor";
      columns[1].IsPrimary = false;
      columns[1].IsIdentity = false;
      columns[1].MaxNumKey = 0;
      columns[2] = new ColumnDefinition("fontfacename", DataType.CHAR, 32);
      columns[2].Property = "_fontfacename";
      columns[2].IsPrimary = false;
      columns[2].IsIdentity = false;
      columns[2].MaxNumKey = 0;
      columns[3] = new ColumnDefinition("fontsize", DataType.INTEGER);
      columns[3].Property = "_fontsize";
      columns[3].IsPrimary = false;
      columns[3].IsIdentity = false;
      columns[3].MaxNumKey = 0;
      columns[4] = new ColumnDefinition("markupthickness", DataType.INTEGER);
      columns[4].Property = "_markupthickness";
      columns[4].IsPrimary = false;
      columns[4].IsIdentity = false;
      columns[4].MaxNumKey = 0;
      columns[5] = new ColumnDefinition("markuptype", DataType.INTEGER);
      columns[5].Property = "_markuptype";
      columns[5].IsPrimary = false;
      columns[5].IsIdentity = false;
      columns[5].MaxNumKey = 0;
      columns[6] = new ColumnDefinition("flags", DataType.INTEGER);
      columns[6].Property = "_flags";
      columns[6].IsPrimary = false;
      columns[6].IsIdentity = false;
      columns[6].MaxNumKey = 0;
      IndexDefinition[] indices = new IndexDefinition[1];
      // A single index on usernum alone, held in the MAIN space like the table; IsUnique is left
      // at its default, unlike userreport1.
      indices[0] = new IndexDefinition("usermarkupsettings2", new ColumnDefinition[] { columns[0] }, DbSpace.MAIN);

      return new TableDefinition("usermarkupsettings", columns, indices, DbSpace.MAIN, typeof(usermarkupsettings), "dranerel");
    }

    public static class Columns {
      /// <summary>
      /// Each Create call binds the column name to _tableDef. Reading that field from this nested
      /// class first runs the outer class's static initializer, so the definition is already built.
      /// </summary>
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly IntegerColumn FONTCOLOR = DatabaseColumn.Create<IntegerColumn>("fontcolor", _tableDef);
      public static readonly CharColumn FONTFACENAME = DatabaseColumn.Create<CharColumn>("fontfacename", _tableDef);
      public static readonly IntegerColumn FONTSIZE = DatabaseColumn.Create<IntegerColumn>("fontsize", _tableDef);
      public static readonly IntegerColumn MARKUPTHICKNESS = DatabaseColumn.Create<IntegerColumn>("markupthickness", _tableDef);
      public static readonly IntegerColumn MARKUPTYPE = DatabaseColumn.Create<IntegerColumn>("markuptype", _tableDef);
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      /// <summary>
      /// All lists the seven columns in the same order as the ColumnDefinition array and the
      /// mapping delegate.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, FONTCOLOR, FONTFACENAME, FONTSIZE, MARKUPTHICKNESS, MARKUPTYPE, FLAGS });
    }
    public static class ColumnNames {
      public const string USERNUM = "usernum";
      public const string FONTCOLOR = "fontcolor";
      public const string FONTFACENAME = "fontfacename";
      public const string FONTSIZE = "fontsize";
      public const string MARKUPTHICKNESS = "markupthickness";
      public const string MARKUPTYPE = "markuptype";
      public const string FLAGS = "flags";
    }
  }
}
