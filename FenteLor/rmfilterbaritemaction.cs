/*
 * Maps one row of the rmfilterbaritemaction table: four long fields, each mapped to an Integer
 * column. The columns link an action id to a filter bar item id and carry a sequence value. The
 * static schema, the lazily named table, the typed Columns handles and the ColumnNames constants
 * are laid out as in rmfilterbaritem. filterbaritemid carries the same column name as the key of
 * the rmfilterbaritem table. The empty SetMaxnumKey and the true UseNonStandardKeyGeneration again
 * leave key assignment out of this class.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Logging;
using Common = FenteLor.Common;


namespace FenteLor
{
  #region rmfilterbaritemaction

  [Serializable]
  public sealed class rmfilterbaritemaction : DataObject
  {
    #region Properties and Variables

    private long _filterbaritemactionid;
    private long _actionid;
    private long _filterbaritemid;
    private long _sequenceid;
    #region Schema TableDefinition

    /// <summary>
    /// Created when the type is first used, before _tableName has a value, because this initialiser
    /// comes first in text order.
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
        // Lazy assignment lets initTableDef, which runs from the _tableDef initialiser, still get
        // the table name.
        if (_tableName == null)
        {
          _tableName = "rmfilterbaritemaction";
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
    /// Primary key. Like every setter here, it passes setFieldIfDifferent the column name string
    /// used in initTableDef.
    /// </summary>
    public long filterbaritemactionid
    {
      get
      {
        return _filterbaritemactionid;
      }
      set
      {
        this.setFieldIfDifferent(ref _filterbaritemactionid, value, "filterbaritemactionid");
      }
    }
    public long actionid
    {
      get
      {
        return _actionid;
      }
      set
      {
        this.setFieldIfDifferent(ref _actionid, value, "actionid");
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

    #endregion

    #region Initialize

    /// <summary>
    /// The lambda binds each backing field by ref to its Columns handle on this instance. Reaching
    /// Columns starts its static initialiser, which reads the already built _tableDef.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _filterbaritemactionid, Columns.FILTERBARITEMACTIONID);
        objectMapper.MapColumn(ref _actionid, Columns.ACTIONID);
        objectMapper.MapColumn(ref _filterbaritemid, Columns.FILTERBARITEMID);
        objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
      });
    }

    #endregion
    #region Get/Set Maxnum Key

    /// <summary>
    /// Empty, so calling it leaves filterbaritemactionid unchanged.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    #endregion

    /// <summary>
    /// Returns true for every instance; all four column definitions also set MaxNumKey = 0.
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
    /// Property strings must spell the private field names exactly, for example
    /// "_filterbaritemactionid" for the key column, so renaming a field means updating them.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition colDef_FILTERBARITEMACTIONID = new ColumnDefinition("filterbaritemactionid", DataType.Integer)
      {
        Property = "_filterbaritemactionid",
        IsPrimary = true,
        IsIdentity = false,
        MaxNumKey = 0
      };

      ColumnDefinition colDef_ACTIONID = new ColumnDefinition("actionid", DataType.Integer)
      {
        Property = "_actionid",
        IsPrimary = false,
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

      ColumnDefinition colDef_SEQUENCEID = new ColumnDefinition("sequenceid", DataType.Integer)
      {
        Property = "_sequenceid",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };

      ColumnDefinition[] columndefinitions = new ColumnDefinition[] 
      {
        colDef_FILTERBARITEMACTIONID,
        colDef_ACTIONID,
        colDef_FILTERBARITEMID,
        colDef_SEQUENCEID
      };

      // Index rmfilterbaritemaction1 spans the key column filterbaritemactionid alone; its
      // initialiser block sets no IsUnique.
      IndexDefinition indDef_PK_INDEX = new IndexDefinition("rmfilterbaritemaction1", new ColumnDefinition[] { colDef_FILTERBARITEMACTIONID }, DbSpace.Workgrp) ;;

      IndexDefinition[] indexeDefinitions = new IndexDefinition[] { indDef_PK_INDEX };
      
      return new TableDefinition(TableName, columndefinitions, indexeDefinitions, DbSpace.Workgrp, typeof(rmfilterbaritemaction), "dranerel");
    }

    #endregion

    #region Static Columns

    /// <summary>
    /// Each handle looks up its column by name in _tableDef, so the strings here must match the
    /// ColumnDefinition names above.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn FILTERBARITEMACTIONID
        = DatabaseColumn.Create<IntegerColumn>("filterbaritemactionid", _tableDef);
      public static readonly IntegerColumn ACTIONID
        = DatabaseColumn.Create<IntegerColumn>("actionid", _tableDef);
      public static readonly IntegerColumn FILTERBARITEMID
        = DatabaseColumn.Create<IntegerColumn>("filterbaritemid", _tableDef);
      public static readonly IntegerColumn SEQUENCEID
        = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
     
      /// <summary>
      /// All holds the four handles in definition order.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(FILTERBARITEMACTIONID, ACTIONID, FILTERBARITEMID, SEQUENCEID);
    }

    #endregion

    public rmfilterbaritemaction() : base()
    {
    }

    #region Column Names
    
    /// <summary>
    /// Const copies of the names, for places that need a compile-time constant.
    /// </summary>
    public static class ColumnNames
    {
      public const string FILTERBARITEMACTIONID = "filterbaritemactionid";
      public const string ACTIONID = "actionid";
      public const string FILTERBARITEMID = "filterbaritemid";
      public const string SEQUENCEID = "sequenceid";
    }
    
    #endregion 
  }

  #endregion
}
