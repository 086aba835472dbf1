/*
 * Maps one row of the rmfilterbaritemusersettings table. The row ties a filter bar item id and a
 * user number to a flags value, keyed by fbisettingsid. All four fields are long and are stored in
 * Integer columns. The single static TableDefinition, created on first use, is returned by
 * GetTableDefinition and used to create every Columns handle, and InitializeColumns joins the
 * fields to those handles. The class itself leaves the key unassigned: SetMaxnumKey is empty and
 * UseNonStandardKeyGeneration is true.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Logging;
using Common = FenteLor.Common;


namespace FenteLor
{
  #region rmfilterbaritemusersettings

  [Serializable]
  public sealed class rmfilterbaritemusersettings : DataObject
  {
    #region Properties and Variables

    private long _fbisettingsid;
    private long _filterbaritemid;
    private long _usernum;
    private long _flags;
    #region Schema TableDefinition

    /// <summary>
    /// Shared by all instances. Its initialiser precedes _tableName in the file, so it runs while
    /// that field is still null.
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
        // Assigned on first read so that initTableDef, which is reached from the _tableDef
        // initialiser, receives the name rather than null.
        if (_tableName == null)
        {
          _tableName = "rmfilterbaritemusersettings";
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
    /// The key column. Setters name their column with the same string as initTableDef, so a rename
    /// must touch both.
    /// </summary>
    public long fbisettingsid
    {
      get
      {
        return _fbisettingsid;
      }
      set
      {
        this.setFieldIfDifferent(ref _fbisettingsid, value, "fbisettingsid");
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
    public long usernum
    {
      get
      {
        return _usernum;
      }
      set
      {
        this.setFieldIfDifferent(ref _usernum, value, "usernum");
      }
    }
    /// <summary>
    /// Both this table and rmfilterbaritem have usernum and flags columns; here they sit beside
    /// filterbaritemid in a separate row.
    /// </summary>
    public long flags
    {
      get
      {
        return _flags;
      }
      set
      {
        this.setFieldIfDifferent(ref _flags, value, "flags");
      }
    }

    #endregion

    #region Initialize

    /// <summary>
    /// The callback links each backing field of this instance by ref to its Columns handle. Columns
    /// is first touched here, and its initialiser reads _tableDef, which the outer type has already
    /// built.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _fbisettingsid, Columns.FBISETTINGSID);
        objectMapper.MapColumn(ref _filterbaritemid, Columns.FILTERBARITEMID);
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    #endregion
    #region Get/Set Maxnum Key

    /// <summary>
    /// Does nothing, so fbisettingsid keeps its assigned value.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    #endregion

    /// <summary>
    /// Fixed at true, alongside MaxNumKey = 0 on each column definition.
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
    /// Every Property string equals a private field name, with "_fbisettingsid" for the key, so a
    /// field rename must update it here.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition colDef_FBISETTINGSID = new ColumnDefinition("fbisettingsid", DataType.Integer)
      {
        Property = "_fbisettingsid",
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

      ColumnDefinition colDef_USERNUM = new ColumnDefinition("usernum", DataType.Integer)
      {
        Property = "_usernum",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };

      ColumnDefinition colDef_FLAGS = new ColumnDefinition("flags", DataType.Integer)
      {
        Property = "_flags",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };

      ColumnDefinition[] columndefinitions = new ColumnDefinition[] 
      {
        colDef_FBISETTINGSID,
        colDef_FILTERBARITEMID,
        colDef_USERNUM,
        colDef_FLAGS
      };

      // Index rmfilterbaritemusersettings1 covers fbisettingsid only and is marked IsUnique.
      IndexDefinition indDef_PK_INDEX = new IndexDefinition("rmfilterbaritemusersettings1", new ColumnDefinition[] { colDef_FBISETTINGSID }, DbSpace.Workgrp) { IsUnique = true };;

      IndexDefinition[] indexeDefinitions = new IndexDefinition[] { indDef_PK_INDEX };
      
      return new TableDefinition(TableName, columndefinitions, indexeDefinitions, DbSpace.Workgrp, typeof(rmfilterbaritemusersettings), "dranerel");
    }

    #endregion

    #region Static Columns

    /// <summary>
    /// Handles are resolved by column name from _tableDef, so the names here have to be ones
    /// defined in initTableDef.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn FBISETTINGSID
        = DatabaseColumn.Create<IntegerColumn>("fbisettingsid", _tableDef);
      public static readonly IntegerColumn FILTERBARITEMID
        = DatabaseColumn.Create<IntegerColumn>("filterbaritemid", _tableDef);
      public static readonly IntegerColumn USERNUM
        = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly IntegerColumn FLAGS
        = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
     
      /// <summary>
      /// All lists the four handles in the same order as the definitions.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(FBISETTINGSID, FILTERBARITEMID, USERNUM, FLAGS);
    }

    #endregion

    public rmfilterbaritemusersettings() : base()
    {
    }

    #region Column Names
    
    /// <summary>
    /// The names again as const strings, for contexts that accept only compile-time constants.
    /// </summary>
    public static class ColumnNames
    {
      public const string FBISETTINGSID = "fbisettingsid";
      public const string FILTERBARITEMID = "filterbaritemid";
      public const string USERNUM = "usernum";
      public const string FLAGS = "flags";
    }
    
    #endregion 
  }

  #endregion
}
