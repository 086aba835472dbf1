/*
 * Maps one row of rmclassuserposition, eight integer columns, onto a serializable object built the
 * same way as rmclasstrigger. A static definition is created once by initTableDef, typed Columns
 * are created from it, InitializeColumns maps the fields by reference, and the setters go through
 * setFieldIfDifferent. Key generation is disabled by the empty SetMaxnumKey and by
 * UseNonStandardKeyGeneration returning true.
 */
using System;
using Meldanix.Data;

namespace FenteLor 
{
  /// <summary>DataObject that represents the rmclassuserposition table.</summary>
  [Serializable]
  public sealed class rmclassuserposition : DataObject
  {
    #region Member variables

    /// <summary>
    /// Every field is a long with no initializer, so each starts at 0. classuserid is the primary
    /// key and the only column of index rmclassuserposition1.
    /// </summary>
    private long _classuserid;
    private long _appid;
    private long _classid;
    private long _height;
    private long _usernum;
    private long _width;
    private long _xpos;
    private long _ypos;
    private static string _tableName;
    
    #endregion

    #region Construction

    protected internal override TableDefinition GetTableDefinition()
    {
      // All instances share the single definition built during type initialization.
      return _tableDef;
    }

    #endregion

    #region Column Properties

    /// <summary>
    /// Setters hand the field by reference, the value and the column name to setFieldIfDifferent.
    /// That name must match initTableDef, Columns and ColumnNames.
    /// </summary>
    public long classuserid
    {
      get { return _classuserid; }
      set 
      {
          setFieldIfDifferent(ref _classuserid, value, "classuserid"); 
        }
    }

    public long appid
    {
      get { return _appid; }
      set 
      {
          setFieldIfDifferent(ref _appid, value, "appid"); 
        }
    }

    public long classid
    {
      get { return _classid; }
      set 
      {
          setFieldIfDifferent(ref _classid, value, "classid"); 
        }
    }

    public long height
    {
      get { return _height; }
      set 
      {
          setFieldIfDifferent(ref _height, value, "height"); 
        }
    }

    public long usernum
    {
      get { return _usernum; }
      set 
      {
          setFieldIfDifferent(ref _usernum, value, "usernum"); 
        }
    }

    public long width
    {
      get { return _width; }
      set 
      {
          setFieldIfDifferent(ref _width, value, "width"); 
        }
    }

    public long xpos
    {
      get { return _xpos; }
      set 
      {
          setFieldIfDifferent(ref _xpos, value, "xpos"); 
        }
    }

    public long ypos
    {
      get { return _ypos; }
      set 
      {
          setFieldIfDifferent(ref _ypos, value, "ypos"); 
        }
    }

    /// <summary>
    /// Caches the simple class name, "rmclassuserposition", on first read. It matches the literal
    /// table name only because the class is named after the table.
    /// </summary>
    public static string TableName
    {
      get
      {
          if (_tableName == null)
          {
              _tableName = typeof(rmclassuserposition).Name;
          }
          return _tableName;
        }
    }

    #endregion

    #region Initializers

    /// <summary>
    /// Pairs all eight fields with their Columns entries, in the same order as the column array in
    /// initTableDef. A new column needs a line here as well.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper => 
      {
          objectMapper.MapColumn(ref _classuserid, Columns.CLASSUSERID);
          objectMapper.MapColumn(ref _appid, Columns.APPID);
          objectMapper.MapColumn(ref _classid, Columns.CLASSID);
          objectMapper.MapColumn(ref _height, Columns.HEIGHT);
          objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
          objectMapper.MapColumn(ref _width, Columns.WIDTH);
          objectMapper.MapColumn(ref _xpos, Columns.XPOS);
          objectMapper.MapColumn(ref _ypos, Columns.YPOS);
        });
    }
    /// <summary>
    /// This method does nothing, as 'rmclassuserposition' uses non-standard key generation.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }
    /// <summary>
    /// Returns true unconditionally, consistent with the empty SetMaxnumKey and MaxNumKey = 0 on
    /// every column.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get { return true; }
    }

    #endregion

    #region TableDefinition Construction

    /// <summary>
    /// Builds the TableDefinition that describes the columns and indexes of the table.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      #region Column Definitions
      // The indexes below refer to columns by position, so reordering this array changes what they
      // cover. For example, col[2] is classid and col[4] is usernum.
      ColumnDefinition[] col =
      {
        new ColumnDefinition("classuserid", DataType.INTEGER)
        {
          Property = "_classuserid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("appid", DataType.INTEGER)
        {
          Property = "_appid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("classid", DataType.INTEGER)
        {
          Property = "_classid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("height", DataType.INTEGER)
        {
          Property = "_height", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("usernum", DataType.INTEGER)
        {
          Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("width", DataType.INTEGER)
        {
          Property = "_width", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("xpos", DataType.INTEGER)
        {
          Property = "_xpos", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
        new ColumnDefinition("ypos", DataType.INTEGER)
        {
          Property = "_ypos", IsPrimary = false, IsIdentity = false, MaxNumKey = 0
        },
      };
#endregion // Column Definitions

      #region Index Definitions
      // The first index covers classuserid and, unlike rmclasstrigger1, sets no IsUnique. The
      // second is a composite over classid then usernum, in that order.
      IndexDefinition[] xmi =
      {
        new IndexDefinition("rmclassuserposition1", new [] {col[0]}, DbSpace.RMTABLES),
        new IndexDefinition("rmclassuserposition2", new [] {col[2], col[4]}, DbSpace.RMTABLES),
      };
      #endregion // Index Definitions

      // The table name here is a literal, independent of TableName.
      return new TableDefinition(
        "rmclassuserposition"
        , col
        , xmi
        , DbSpace.RMTABLES
        , typeof(rmclassuserposition)
        , "dranerel"
        );
    }
    /// <summary>
    /// A static variable that contains the TableDefinition for the rmclassuserposition table.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    #endregion

    /// <summary>Column names as static properties.</summary>
    public static class Columns
    {
      /// <summary>
      /// Built from _tableDef by name. Touching this class runs the outer static initialization
      /// first, so initTableDef must not reference Columns.
      /// </summary>
      public static readonly IntegerColumn CLASSUSERID = 
        DatabaseColumn.Create<IntegerColumn>("classuserid", _tableDef);
      public static readonly IntegerColumn APPID = 
        DatabaseColumn.Create<IntegerColumn>("appid", _tableDef);
      public static readonly IntegerColumn CLASSID = 
        DatabaseColumn.Create<IntegerColumn>("classid", _tableDef);
      public static readonly IntegerColumn HEIGHT = 
        DatabaseColumn.Create<IntegerColumn>("height", _tableDef);
      public static readonly IntegerColumn USERNUM = 
        DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly IntegerColumn WIDTH = 
        DatabaseColumn.Create<IntegerColumn>("width", _tableDef);
      public static readonly IntegerColumn XPOS = 
        DatabaseColumn.Create<IntegerColumn>("xpos", _tableDef);
      /// <summary>
      /// All is initialized after these fields in textual order. New columns must be declared above
      /// All and added to its argument list.
      /// </summary>
      public static readonly IntegerColumn YPOS = 
        DatabaseColumn.Create<IntegerColumn>("ypos", _tableDef);

      /// <summary>Allows you to pick all Columns in the TableDefinition.</summary>
      public static readonly AllColumns All = DatabaseColumn.Create(CLASSUSERID, APPID, 
                                                                    CLASSID, HEIGHT, 
                                                                    USERNUM, 
                                                                    WIDTH, XPOS, YPOS);
    }

    /// <summary>Column names as constants.</summary>
    public static class ColumnNames
    {
      /// <summary>
      /// Const values are compiled into callers and repeat the names used elsewhere in this class.
      /// </summary>
      public const string CLASSUSERID = "classuserid";
      public const string APPID = "appid";
      public const string CLASSID = "classid";
      public const string HEIGHT = "height";
      public const string USERNUM = "usernum";
      public const string WIDTH = "width";
      public const string XPOS = "xpos";
      public const string YPOS = "ypos";
    }
  }
}
