/*
 * Maps one row of the rmfilterbarsubfilters table. The row ties a filter bar item id and a filter
 * id to a sequence value and a name, keyed by subfilterid. Four long fields map to Integer
 * columns, and one string field maps to a Char column of length 255 that starts at the common
 * default string. The schema is created once by initTableDef through the static _tableDef
 * initialiser, and both GetTableDefinition and each Columns handle rely on it. InitializeColumns
 * links the fields to those handles. Keys are not produced here: SetMaxnumKey has an empty body
 * and UseNonStandardKeyGeneration returns true.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Logging;
using Common = FenteLor.Common;


namespace FenteLor
{
  #region rmfilterbarsubfilters

  [Serializable]
  public sealed class rmfilterbarsubfilters : DataObject
  {
    #region Properties and Variables

    private long _subfilterid;
    private long _filterbaritemid;
    private long _filterid;
    private long _sequenceid;
    /// <summary>
    /// Starts at Common.Default.ONBASE_DEFAULT_STRING, so a new instance never holds null here
    /// until something assigns null.
    /// </summary>
    private string _subfiltername = Common.Default.ONBASE_DEFAULT_STRING;
    #region Schema TableDefinition

    /// <summary>
    /// Built on first use of the type and shared by every instance. It comes before _tableName in
    /// text order, so initTableDef runs while _tableName is still null.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    #endregion

    #region Database table

    static string _tableName;
    public static string TableName
    {
      get
      {
        if (_tableName == null)
        {
          // Assigned lazily because the _tableDef initialiser reaches TableName before any
          // initialiser on this field could have run.
          _tableName = "rmfilterbarsubfilters";
        }

        return _tableName;
      }
    }

    #endregion

    #endregion

    #region Get TableDefinition

    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #endregion
    #region Fields

    /// <summary>
    /// Primary key. Every setter's name string matches the ColumnDefinition name and the
    /// ColumnNames constant, so a rename must change all of them.
    /// </summary>
    public long subfilterid
    {
      get
      {
        return _subfilterid;
      }
      set
      {
        this.setFieldIfDifferent(ref _subfilterid, value, "subfilterid");
      }
    }
    public long filterbaritemid
    {
      get
      {
        return _filterbaritemid;
      }
      set
      {
        this.setFieldIfDifferent(ref _filterbaritemid, value, "filterbaritemid");
      }
    }
    public long filterid
    {
      get
      {
        return _filterid;
      }
      set
      {
        this.setFieldIfDifferent(ref _filterid, value, "filterid");
      }
    }
    public long sequenceid
    {
      get
      {
        return _sequenceid;
      }
      set
      {
        this.setFieldIfDifferent(ref _sequenceid, value, "sequenceid");
      }
    }
    /// <summary>
    /// The only string property. Whatever is written here goes to a Char column declared with
    /// length 255.
    /// </summary>
    public string subfiltername
    {
      get
      {
        return _subfiltername;
      }
      set
      {
        this.setFieldIfDifferent(ref _subfiltername, value, "subfiltername");
      }
    }

    #endregion

    #region Initialize

    /// <summary>
    /// The lambda captures this instance and passes each backing field by ref with its Columns
    /// handle. Touching Columns runs its initialiser, which reads the _tableDef that the outer type
    /// built first.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _subfilterid, Columns.SUBFILTERID);
        objectMapper.MapColumn(ref _filterbaritemid, Columns.FILTERBARITEMID);
        objectMapper.MapColumn(ref _filterid, Columns.FILTERID);
        objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
        objectMapper.MapColumn(ref _subfiltername, Columns.SUBFILTERNAME);
      });
    }

    #endregion
    #region Get/Set Maxnum Key

    /// <summary>
    /// Empty body, so subfilterid keeps whatever value was assigned to it.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    #endregion

    /// <summary>
    /// Always true; MaxNumKey is 0 on every column below.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return true;
      }
    }

    #region Explicit Schema TableDefinition Definition

    /// <summary>
    /// Defines five columns and one index. Each Property string names a private field exactly, for
    /// example "_subfiltername", so a field rename means editing the string here.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition colDef_SUBFILTERID = new ColumnDefinition("subfilterid", DataType.Integer)
      {
        Property = "_subfilterid",
        IsPrimary = true,
        IsIdentity = false,
        MaxNumKey = 0
      };

      ColumnDefinition colDef_FILTERBARITEMID = new ColumnDefinition("filterbaritemid", DataType.Integer)
      {
        Property = "_filterbaritemid",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };

      ColumnDefinition colDef_FILTERID = new ColumnDefinition("filterid", DataType.Integer)
      {
        Property = "_filterid",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };

      ColumnDefinition colDef_SEQUENCEID = new ColumnDefinition("sequenceid", DataType.Integer)
      {
        Property = "_sequenceid",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };

      // DataType.Char with length 255, matched by the CharColumn handle SUBFILTERNAME.
      ColumnDefinition colDef_SUBFILTERNAME = new ColumnDefinition("subfiltername", DataType.Char, 255)
      {
        Property = "_subfiltername",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };

      ColumnDefinition[] columndefinitions = new ColumnDefinition[] 
      {
        colDef_SUBFILTERID,
        colDef_FILTERBARITEMID,
        colDef_FILTERID,
        colDef_SEQUENCEID,
        colDef_SUBFILTERNAME
      };

      // Index rmfilterbarsubfilters1 covers subfilterid alone; its initialiser sets no IsUnique.
      IndexDefinition indDef_PK_INDEX = new IndexDefinition("rmfilterbarsubfilters1", new ColumnDefinition[] { colDef_SUBFILTERID }, DbSpace.Workgrp) ;;

      IndexDefinition[] indexeDefinitions = new IndexDefinition[] { indDef_PK_INDEX };
      
      return new TableDefinition(TableName, columndefinitions, indexeDefinitions, DbSpace.Workgrp, typeof(rmfilterbarsubfilters), "dranerel");
    }

    #endregion

    #region Static Columns

    /// <summary>
    /// Handles are created by column name against _tableDef; each name must exist among the
    /// definitions in initTableDef.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn SUBFILTERID
        = DatabaseColumn.Create<IntegerColumn>("subfilterid", _tableDef);
      public static readonly IntegerColumn FILTERBARITEMID
        = DatabaseColumn.Create<IntegerColumn>("filterbaritemid", _tableDef);
      public static readonly IntegerColumn FILTERID
        = DatabaseColumn.Create<IntegerColumn>("filterid", _tableDef);
      public static readonly IntegerColumn SEQUENCEID
        = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
      public static readonly CharColumn SUBFILTERNAME
        = DatabaseColumn.Create<CharColumn>("subfiltername", _tableDef);
     
      /// <summary>
      /// All gathers the five handles in definition order.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(SUBFILTERID, FILTERBARITEMID, FILTERID, SEQUENCEID, SUBFILTERNAME);
    }

    #endregion

    public rmfilterbarsubfilters() : base()
    {
    }

    #region Column Names
    
    /// <summary>
    /// Column names as const strings, usable where a compile-time constant is required.
    /// </summary>
    public static class ColumnNames
    {
      public const string SUBFILTERID = "subfilterid";
      public const string FILTERBARITEMID = "filterbaritemid";
      public const string FILTERID = "filterid";
      public const string SEQUENCEID = "sequenceid";
      public const string SUBFILTERNAME = "subfiltername";
    }
    
    #endregion 
  }

  #endregion
}
