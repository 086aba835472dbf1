/*
 * Maps one row of the xmldocument table to an object and describes that table for the data layer.
 * The static definition is built once by initTableDef, the Columns handles are created against it,
 * and InitializeColumns binds the six backing fields to those handles. Setters send every write
 * through setFieldIfDifferent. A row gets its single key, xmldocnum, from SetMaxnumKey whenever
 * that field is still 0.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
  [Serializable()]
  public sealed class xmldocument: DataObject
  {
    public static class Columns
    {
      public static readonly IntegerColumn XMLDOCNUM =
        DatabaseColumn.Create<IntegerColumn>("xmldocnum", _tableDef);

      public static readonly IntegerColumn ITEMNUM =
        DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);

      public static readonly IntegerColumn DOCREVNUM =
        DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);

      public static readonly IntegerColumn FILETYPENUM =
        DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);

      public static readonly IntegerColumn XMLFORMATNUM =
        DatabaseColumn.Create<IntegerColumn>("xmlformatnum", _tableDef);

      public static readonly IntegerColumn FLAGS =
        DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

      /// <summary>
      /// Holds all six columns in the same order as initTableDef, so a new column goes into both.
      /// </summary>
      public static readonly AllColumns All =
        DatabaseColumn.Create(new DatabaseColumn[] {XMLDOCNUM, ITEMNUM, DOCREVNUM, FILETYPENUM, XMLFORMATNUM, FLAGS});
    }

    /// <summary>
    /// Each constant must match the name used for that column in Columns and initTableDef.
    /// </summary>
    public static class ColumnNames
    {
      public const string XMLDOCNUM = "xmldocnum";
      public const string ITEMNUM = "itemnum";
      public const string DOCREVNUM = "docrevnum";
      public const string FILETYPENUM = "filetypenum";
      public const string XMLFORMATNUM = "xmlformatnum";
      public const string FLAGS = "flags";
    }

    /// <summary>
    /// Built during static initialization, before any Columns handle is created, because those
    /// handles read it.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();

    private static string _tableName;

    /// <summary>
    /// These fields start at 0, and a 0 in _xmldocnum is what SetMaxnumKey treats as having no key
    /// yet.
    /// </summary>
    private long _xmldocnum;
    private long _itemnum;
    private long _docrevnum;
    private long _filetypenum;
    private long _xmlformatnum;
    private long _flags;

    ///<summary>Standard constructor.</summary>
    public xmldocument()
    {
    }

    ///<summary>Provides unqualified access to the primary key field.</summary>
    public long xmldocnum
    {
      get
      {
        return _xmldocnum;
      }
      set
      {
        setFieldIfDifferent(ref _xmldocnum, value, "xmldocnum");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public long itemnum
    {
      get
      {
        return _itemnum;
      }
      set
      {
        setFieldIfDifferent(ref _itemnum, value, "itemnum");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public long docrevnum
    {
      get
      {
        return _docrevnum;
      }
      set
      {
        setFieldIfDifferent(ref _docrevnum, value, "docrevnum");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public long filetypenum
    {
      get
      {
        return _filetypenum;
      }
      set
      {
        setFieldIfDifferent(ref _filetypenum, value, "filetypenum");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public long xmlformatnum
    {
      get
      {
        return _xmlformatnum;
      }
      set
      {
        setFieldIfDifferent(ref _xmlformatnum, value, "xmlformatnum");
      }
    }

    ///<summary>Provides unqualified access to this field.</summary>
    public long flags
    {
      get
      {
        return _flags;
      }
      set
      {
        setFieldIfDifferent(ref _flags, value, "flags");
      }
    }

    ///<summary>Name of database table</summary>
    public static string TableName
    {
      get
      {
        if(_tableName == null)
        {
          // Resolves to "xmldocument" on first read and is cached after that.
          _tableName = typeof(xmldocument).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Binds each of the six backing fields, by reference, to its column handle in the same order
    /// as Columns.All.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction((objectMapper => {
        objectMapper.MapColumn(ref _xmldocnum, Columns.XMLDOCNUM);
        objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
        objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
        objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
        objectMapper.MapColumn(ref _xmlformatnum, Columns.XMLFORMATNUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      }));
    }

    /// <summary>
    /// Fills the key only when xmldocnum is 0, so a key assigned beforehand is kept. For example, a
    /// new object with xmldocnum 0 gets a value from KeyGenerator, while one already set to 42
    /// keeps 42. The assignment goes through the property setter, so it reaches setFieldIfDifferent
    /// like any other write.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      if(xmldocnum == 0)
      {
        xmldocnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.XMLDocNum);
      }
    }

    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }

    internal static TableDefinition initTableDef()
    {
      // xmldocnum is the only primary column and the only one with a nonzero MaxNumKey. The other
      // five are plain INT columns.
      var columns = new ColumnDefinition[]
                    {
                      new ColumnDefinition("xmldocnum", DataType.INT) {Property = "_xmldocnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 288},
                      new ColumnDefinition("itemnum", DataType.INT) {Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("docrevnum", DataType.INT) {Property = "_docrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("filetypenum", DataType.INT) {Property = "_filetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("xmlformatnum", DataType.INT) {Property = "_xmlformatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                      new ColumnDefinition("flags", DataType.INT) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                    };
      // xmldocument1 makes xmldocnum unique. xmldocument2, over itemnum and docrevnum, is not
      // unique, so it allows several documents for one item and revision.
      var indexes = new IndexDefinition[]
                    {
                      new IndexDefinition("xmldocument1", new ColumnDefinition[] {columns[0]}, DbSpace.DRANEREL) {IsUnique = true},
                      new IndexDefinition("xmldocument2", new ColumnDefinition[] {columns[1], columns[2]}, DbSpace.DRANEREL),
                    };
      // The table and both indexes live in the DRANEREL storage area, unlike the other two tables here,
      // which use the default area.
      return new TableDefinition("xmldocument", columns, indexes, DbSpace.DRANEREL, typeof(xmldocument), "dranerel");
    }
    /// <summary>
    /// Returns the shared static definition built during static initialization, the same object for
    /// every instance.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
  }
}
