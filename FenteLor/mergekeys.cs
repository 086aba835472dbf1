/*
 * Maps a row of the mergekeys table, seven integer columns keyed by mergenum, onto a sealed data
 * object. The static initializer builds one shared TableDefinition through initTableDef.
 * GetTableDefinition, the Columns handles and the field map registered in InitializeColumns all
 * rest on that definition. Every property setter passes its backing field by reference to
 * setFieldIfDifferent along with the column's name. No key is generated here, so mergenum has to
 * be given by the caller before a row is stored.
 */
using System;
using Meldanix.ADCU;
using FenteLor.Common;
using Meldanix.Data;
using Microsoft.Extensions.Logging;

namespace FenteLor
{
  [Serializable]
  public sealed class mergekeys : DataObject
  {
    private long _mergenum;
    private long _keynum;
    private long _keykeytype;
    private long _locationx;
    private long _locationy;
    private long _width;
    private long _height;
    private static string _tableName;

    /// <summary>
    /// Every instance returns the same static definition, which is built once for the type.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    



    /// <summary>
    /// Primary key column. SetMaxnumKey leaves it alone, so a new row keeps whatever value was
    /// assigned, zero included.
    /// </summary>
    public long mergenum
    {
      get { return _mergenum; }
      set { setFieldIfDifferent(ref _mergenum, value, "mergenum"); }
    }

    /// <summary>internal key number</summary>
    public long keynum
    {
      get { return _keynum; }
      set { setFieldIfDifferent(ref _keynum, value, "keynum"); }
    }

    public long keykeytype
    {
      get { return _keykeytype; }
      set { setFieldIfDifferent(ref _keykeytype, value, "keykeytype"); }
    }

    /// <summary>x (left) coordinates</summary>
    public long locationx
    {
      get { return _locationx; }
      set { setFieldIfDifferent(ref _locationx, value, "locationx"); }
    }

    /// <summary>y (top) coordinates</summary>
    public long locationy
    {
      get { return _locationy; }
      set { setFieldIfDifferent(ref _locationy, value, "locationy"); }
    }

    public long width
    {
      get { return _width; }
      set { setFieldIfDifferent(ref _width, value, "width"); }
    }

    public long height
    {
      get { return _height; }
      set { setFieldIfDifferent(ref _height, value, "height"); }
    }




    /// <summary>
    /// Filled on first read from the class name, so it yields "mergekeys", the same string
    /// initTableDef passes as the table name. Renaming the class would change this value but not
    /// the definition's name.
    /// </summary>
    public static string TableName
    {
      get
      {
        if(_tableName == null)
        {
          _tableName = typeof(mergekeys).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Pairs each backing field, by reference, with its Columns handle, in the same order as the
    /// column definitions. A column added to initTableDef also needs a line here, in Columns and in
    /// ColumnNames.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {      builder.SetMapAction((objectMapper) =>
      {
        objectMapper.MapColumn(ref _mergenum, Columns.MERGENUM);
        objectMapper.MapColumn(ref _keynum, Columns.KEYNUM);
        objectMapper.MapColumn(ref _keykeytype, Columns.KEYKEYTYPE);
        objectMapper.MapColumn(ref _locationx, Columns.LOCATIONX);
        objectMapper.MapColumn(ref _locationy, Columns.LOCATIONY);
        objectMapper.MapColumn(ref _width, Columns.WIDTH);
        objectMapper.MapColumn(ref _height, Columns.HEIGHT);      });

    }

    /// <summary>
    /// Empty, and the primary column's MaxNumKey is zero. Nothing in this class ever produces a
    /// mergenum value.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
      get { return false; }
    }

    /// <summary>
    /// Columns are described only by name strings, never through the Columns class. Columns itself
    /// reads _tableDef, so touching it from here while _tableDef is still being assigned would hand
    /// it a null definition.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      var tableColumns = new ColumnDefinition[]
      {
        new ColumnDefinition("mergenum", DataType.Integer)
          { Property = "_mergenum", IsPrimary = (true), IsIdentity = (false), MaxNumKey = (0)},
        new ColumnDefinition("keynum", DataType.Integer)
          { Property = "_keynum", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)},
        new ColumnDefinition("keykeytype", DataType.Integer)
          { Property = "_keykeytype", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)},
        new ColumnDefinition("locationx", DataType.Integer)
          { Property = "_locationx", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)},
        new ColumnDefinition("locationy", DataType.Integer)
          { Property = "_locationy", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)},
        new ColumnDefinition("width", DataType.Integer)
          { Property = "_width", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)},
        new ColumnDefinition("height", DataType.Integer)
          { Property = "_height", IsPrimary = (false), IsIdentity = (false), MaxNumKey = (0)}
      };
      // The single index covers mergenum alone and, unlike the indexes that set IsUnique, is not
      // flagged unique.
      var tableIndexes = new IndexDefinition[]
      {
        new IndexDefinition("mergekeys1", new[]
                             {
                                 tableColumns[0]
                            }        , DbSpace.BhsiIndex1)
      };

      // Bundles table name, columns, indexes, storage space and the mapped type into one
      // definition. The type argument ties rows of "mergekeys" back to this class.
      return new TableDefinition("mergekeys", tableColumns,
                                                     tableIndexes, DbSpace.MhsiData1, typeof(mergekeys), "dranerel");
    }

    /// <summary>
    /// Typed handles are looked up by name in _tableDef, so each string must match a
    /// ColumnDefinition name exactly. All lists the handles in definition order.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn MERGENUM = DatabaseColumn.Create<IntegerColumn>("mergenum", _tableDef);
      public static readonly IntegerColumn KEYNUM = DatabaseColumn.Create<IntegerColumn>("keynum", _tableDef);
      public static readonly IntegerColumn KEYKEYTYPE = DatabaseColumn.Create<IntegerColumn>("keykeytype", _tableDef);
      public static readonly IntegerColumn LOCATIONX = DatabaseColumn.Create<IntegerColumn>("locationx", _tableDef);
      public static readonly IntegerColumn LOCATIONY = DatabaseColumn.Create<IntegerColumn>("locationy", _tableDef);
      public static readonly IntegerColumn WIDTH = DatabaseColumn.Create<IntegerColumn>("width", _tableDef);
      public static readonly IntegerColumn HEIGHT = DatabaseColumn.Create<IntegerColumn>("height", _tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(MERGENUM, KEYNUM, KEYKEYTYPE, LOCATIONX, LOCATIONY, WIDTH, HEIGHT);
    }

    /// <summary>
    /// Compile-time constants equal to the column names, usable where a constant expression is
    /// required, such as attribute arguments or switch labels.
    /// </summary>
    public static class ColumnNames
    {
      public const string MERGENUM = "mergenum";
      public const string KEYNUM = "keynum";
      public const string KEYKEYTYPE = "keykeytype";
      public const string LOCATIONX = "locationx";
      public const string LOCATIONY = "locationy";
      public const string WIDTH = "width";
      public const string HEIGHT = "height";
    }

    /// <summary>
    /// Although declared last, it is initialized no later than the first read of the field.
    /// GetTableDefinition and Columns therefore see the built definition.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    public mergekeys() : base()
    {}


  }
}
