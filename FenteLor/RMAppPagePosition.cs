/*
 * Maps one row of the rmapppageposition table, seven long integer columns keyed by
 * apppagepositionid, onto a serializable DataObject. The table definition is built once by
 * initTableDef while the type's static fields are initialised. GetTableDefinition returns that
 * cached instance, and the nested Columns handles are created against it, so touching any Columns
 * member first forces the outer static initialiser to run. InitializeColumns binds each private
 * field by reference to its IntegerColumn, and each public setter writes through
 * setFieldIfDifferent. Column names are repeated as literals in the ColumnDefinition array, in
 * Columns and in ColumnNames, and all three must agree.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;

namespace FenteLor
{
  /****************************************************
   *
   * Code for class rmapppageposition.
   *
   */

  /// <summary>
  /// rmapppageposition is a generated class used to map to 
  /// the rmapppageposition table onto the rmapppageposition object.
  /// </summary>
  [Serializable]
  public sealed class rmapppageposition : DataObject
  {
    /// <summary>
    /// Backing fields for the seven columns; InitializeColumns binds them by reference and the
    /// Property strings below name them, so a rename or type change must be made in all three
    /// places.
    /// </summary>
    private long _apppagepositionid;
    private long _mobileappid;
    private long _mobileapppageid;
    private long _xpos;
    private long _ypos;
    private long _width;
    private long _height;
    /// <summary>
    /// One shared definition per type, created by initTableDef during static initialisation and
    /// used by every instance and by the Columns class.
    /// </summary>
    [NonSerializedAttribute]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Builds a new TableDefinition on every call; only the one stored in _tableDef is cached, so
    /// any other caller gets an instance distinct from what GetTableDefinition returns.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      var columns = new []
      {  // ColumnDefinition(ColumnName, DataType [, Size])
        new ColumnDefinition("apppagepositionid", DataType.Integer) 
        { 
          // Property names the private field as a plain string rather than through nameof, so
          // renaming the field leaves this string stale; only this first column is flagged
          // primary.
          Property = "_apppagepositionid", 
          IsPrimary = true, 
          IsIdentity = false, 
          MaxNumKey = 0, 
        },
        new ColumnDefinition("mobileappid", DataType.Integer) 
        { 
          Property = "_mobileappid", 
          IsPrimary = false, 
          IsIdentity = false, 
          MaxNumKey = 0, 
        },
        new ColumnDefinition("mobileapppageid", DataType.Integer) 
        { 
          Property = "_mobileapppageid", 
          IsPrimary = false, 
          IsIdentity = false, 
          MaxNumKey = 0, 
        },
        new ColumnDefinition("xpos", DataType.Integer) 
        { 
          Property = "_xpos", 
          IsPrimary = false, 
          IsIdentity = false, 
          MaxNumKey = 0, 
        },
        new ColumnDefinition("ypos", DataType.Integer) 
        { 
          Property = "_ypos", 
          IsPrimary = false, 
          IsIdentity = false, 
          MaxNumKey = 0, 
        },
        new ColumnDefinition("width", DataType.Integer) 
        { 
          Property = "_width", 
          IsPrimary = false, 
          IsIdentity = false, 
          MaxNumKey = 0, 
        },
        new ColumnDefinition("height", DataType.Integer) 
        { 
          Property = "_height", 
          IsPrimary = false, 
          IsIdentity = false, 
          MaxNumKey = 0, 
        },
      };

      // The table name comes from nameof, the same text TableName yields, and the single index is
      // built from columns[0], so reordering the array would move the index onto another column.
      var tableDef = new TableDefinition(nameof(rmapppageposition), columns,
      new[]
      {
        new IndexDefinition("rmapppageposition1",
                            new[]
                            {
                              columns[0],
                            },
                            DbSpace.Misc)
        {
          // Uniqueness covers apppagepositionid alone, so two rows both keyed 5 collide even if
          // their positions and sizes differ.
          IsUnique = true,
        },
      },
      DbSpace.Misc,
      typeof(rmapppageposition),
      "dranerel"
      );

      return tableDef;
    }

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    /// <summary>
    /// Each string must name a column declared in initTableDef; All gathers the seven handles in
    /// declaration order.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn APPPAGEPOSITIONID = DatabaseColumn.Create<IntegerColumn>("apppagepositionid",_tableDef);
      public static readonly IntegerColumn MOBILEAPPID = DatabaseColumn.Create<IntegerColumn>("mobileappid",_tableDef);
      public static readonly IntegerColumn MOBILEAPPPAGEID = DatabaseColumn.Create<IntegerColumn>("mobileapppageid",_tableDef);
      public static readonly IntegerColumn XPOS = DatabaseColumn.Create<IntegerColumn>("xpos",_tableDef);
      public static readonly IntegerColumn YPOS = DatabaseColumn.Create<IntegerColumn>("ypos",_tableDef);
      public static readonly IntegerColumn WIDTH = DatabaseColumn.Create<IntegerColumn>("width",_tableDef);
      public static readonly IntegerColumn HEIGHT = DatabaseColumn.Create<IntegerColumn>("height",_tableDef);
      public static readonly AllColumns All = DatabaseColumn.Create(
                                                                      APPPAGEPOSITIONID,
                                                                      MOBILEAPPID,
                                                                      MOBILEAPPPAGEID,
                                                                      XPOS,
                                                                      YPOS,
                                                                      WIDTH,
                                                                      HEIGHT
                                                                      );
    }

    /// <summary>
    /// The same names as compile-time constants, usable in attributes and switch labels where the
    /// readonly Columns fields are not allowed.
    /// </summary>
    public static class ColumnNames
    {
      public const string APPPAGEPOSITIONID = "apppagepositionid";
      public const string MOBILEAPPID = "mobileappid";
      public const string MOBILEAPPPAGEID = "mobileapppageid";
      public const string XPOS = "xpos";
      public const string YPOS = "ypos";
      public const string WIDTH = "width";
      public const string HEIGHT = "height";
    }

    public long apppagepositionid
    {
      get { return _apppagepositionid; }
      set
      {
        // Writes go through setFieldIfDifferent with a ref to the field and the property's name
        // instead of a direct assignment; the other six setters follow this pattern.
        this.setFieldIfDifferent(ref _apppagepositionid, value, nameof(apppagepositionid));
      }
    }

    public long mobileappid
    {
      get { return _mobileappid; }
      set
      {
        this.setFieldIfDifferent(ref _mobileappid, value, nameof(mobileappid));
      }
    }

    public long mobileapppageid
    {
      get { return _mobileapppageid; }
      set
      {
        this.setFieldIfDifferent(ref _mobileapppageid, value, nameof(mobileapppageid));
      }
    }

    public long xpos
    {
      get { return _xpos; }
      set
      {
        this.setFieldIfDifferent(ref _xpos, value, nameof(xpos));
      }
    }

    public long ypos
    {
      get { return _ypos; }
      set
      {
        this.setFieldIfDifferent(ref _ypos, value, nameof(ypos));
      }
    }

    public long width
    {
      get { return _width; }
      set
      {
        this.setFieldIfDifferent(ref _width, value, nameof(width));
      }
    }

    public long height
    {
      get { return _height; }
      set
      {
        this.setFieldIfDifferent(ref _height, value, nameof(height));
      }
    }

    /// <summary>
    /// The name of the table in the database that the data 
    /// of this class is persisted in.
    /// </summary>
    /// <value>Name of the table</value>
    private static string _tableName;
    /// <summary>
    /// Caches typeof(rmapppageposition).Name on first read; if two threads race, both store the
    /// same string, so callers see the same result either way.
    /// </summary>
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {// Cache the string
          _tableName = typeof(rmapppageposition).Name;
        }
        return _tableName;
      }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The lambda captures this instance, so the mapper works directly on this object's fields
      // through the refs; a new column needs a field, a ColumnDefinition, a Columns entry and a
      // line here.
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _apppagepositionid, Columns.APPPAGEPOSITIONID);
        objectMapper.MapColumn(ref _mobileappid, Columns.MOBILEAPPID);
        objectMapper.MapColumn(ref _mobileapppageid, Columns.MOBILEAPPPAGEID);
        objectMapper.MapColumn(ref _xpos, Columns.XPOS);
        objectMapper.MapColumn(ref _ypos, Columns.YPOS);
        objectMapper.MapColumn(ref _width, Columns.WIDTH);
        objectMapper.MapColumn(ref _height, Columns.HEIGHT);
      });
    }

    /// <summary>
    /// Empty override, so calling it has no effect for this table; every column declares MaxNumKey
    /// as 0.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return true;
      }
    }
  }
}
