/*
 * Maps one row of the rmfilterbaritem table onto a DataObject. Nine private fields hold the row.
 * The public properties read those fields and write through setFieldIfDifferent, and
 * InitializeColumns pairs each field with its entry in the nested Columns class. The schema is
 * built once per type by initTableDef when the static _tableDef is initialised, and
 * GetTableDefinition and every Columns entry share that one definition. Each column name is
 * written out separately in initTableDef, Columns, ColumnNames and the setter strings, so renaming
 * a column means editing all four. UseNonStandardKeyGeneration returns true and SetMaxnumKey is
 * empty, so this class never assigns its own key.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Logging;
using Common = FenteLor.Common;


namespace FenteLor
{
  #region rmfilterbaritem

  [Serializable]
  public sealed class rmfilterbaritem : DataObject
  {
    #region Properties and Variables

    private long _filterbaritemid;
    /// <summary>
    /// Both string fields start from Common.Default.ONBASE_DEFAULT_STRING instead of null, so a
    /// fresh instance that has not been loaded already holds that default in rmdescription and
    /// filterbaritemname.
    /// </summary>
    private string _rmdescription = Common.Default.ONBASE_DEFAULT_STRING;
    private long _filterbarid;
    private string _filterbaritemname = Common.Default.ONBASE_DEFAULT_STRING;
    private long _filterid;
    private long _resourceid;
    private long _sequenceid;
    private long _usernum;
    private long _flags;
    #region Schema TableDefinition

    /// <summary>
    /// Built once, when the type is first used, and shared by every instance. Static initialisers
    /// run in text order, so this line runs initTableDef before anything is assigned to _tableName,
    /// which is declared further down.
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
        // The name is filled in on first read instead of by an initialiser. The _tableDef
        // initialiser above runs first and calls TableName; a field initialiser here would not
        // have run yet, so the table definition would receive a null name.
        if (_tableName == null)
        {
          _tableName = "rmfilterbaritem";
        }

        return _tableName;
      }
    }

    #endregion

    #endregion

    #region Get TableDefinition

    /// <summary>
    /// Returns the shared static definition, so every instance reports the same schema object.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }

    #endregion
    #region Fields

    /// <summary>
    /// This is the primary key column. Every setter passes setFieldIfDifferent a column name string
    /// identical to the one used in initTableDef and ColumnNames, so a rename has to change that
    /// string as well.
    /// </summary>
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
    public string rmdescription
    {
      get
      {
        return _rmdescription;
      }
      set
      {
        this.setFieldIfDifferent(ref _rmdescription, value, "rmdescription");
      }
    }
    public long filterbarid
    {
      get
      {
        return _filterbarid;
      }
      set
      {
        this.setFieldIfDifferent(ref _filterbarid, value, "filterbarid");
      }
    }
    public string filterbaritemname
    {
      get
      {
        return _filterbaritemname;
      }
      set
      {
        this.setFieldIfDifferent(ref _filterbaritemname, value, "filterbaritemname");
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
    public long resourceid
    {
      get
      {
        return _resourceid;
      }
      set
      {
        this.setFieldIfDifferent(ref _resourceid, value, "resourceid");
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
    /// Registers a callback instead of copying values now. The lambda captures this instance, so
    /// its ref arguments reach this object's own backing fields, in the same order initTableDef
    /// lists the columns. Reading Columns inside it triggers that class's static initialiser, which
    /// reads _tableDef; the outer type has already built _tableDef by then.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
      builder.SetMapAction(objectMapper =>
      {
        objectMapper.MapColumn(ref _filterbaritemid, Columns.FILTERBARITEMID);
        objectMapper.MapColumn(ref _rmdescription, Columns.RMDESCRIPTION);
        objectMapper.MapColumn(ref _filterbarid, Columns.FILTERBARID);
        objectMapper.MapColumn(ref _filterbaritemname, Columns.FILTERBARITEMNAME);
        objectMapper.MapColumn(ref _filterid, Columns.FILTERID);
        objectMapper.MapColumn(ref _resourceid, Columns.RESOURCEID);
        objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
        objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
        objectMapper.MapColumn(ref _flags, Columns.FLAGS);
      });
    }

    #endregion
    #region Get/Set Maxnum Key

    /// <summary>
    /// The body is empty, so calling this produces no key value and leaves filterbaritemid at
    /// whatever was assigned to it.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    #endregion

    /// <summary>
    /// Returns true unconditionally. It goes with the empty SetMaxnumKey above and MaxNumKey = 0 on
    /// every column definition below.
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
    /// Builds nine column definitions, one index on the key and the table definition. Each Property
    /// string names the matching private backing field exactly, so renaming a field means updating
    /// its string here too.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
      ColumnDefinition colDef_FILTERBARITEMID = new ColumnDefinition("filterbaritemid", DataType.Integer)
      {
        Property = "_filterbaritemid",
        IsPrimary = true,
        IsIdentity = false,
        MaxNumKey = 0
      };

      // Declared as DataType.String with length 1024 and paired with a VarcharColumn in Columns.
      // The Char column filterbaritemname (length 100) is paired with a CharColumn, and each
      // Integer column with an IntegerColumn, even though the backing fields are long.
      ColumnDefinition colDef_RMDESCRIPTION = new ColumnDefinition("rmdescription", DataType.String, 1024)
      {
        Property = "_rmdescription",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };

      ColumnDefinition colDef_FILTERBARID = new ColumnDefinition("filterbarid", DataType.Integer)
      {
        Property = "_filterbarid",
        IsPrimary = false,
        IsIdentity = false,
        MaxNumKey = 0
      };

      ColumnDefinition colDef_FILTERBARITEMNAME = new ColumnDefinition("filterbaritemname", DataType.Char, 100)
      {
        Property = "_filterbaritemname",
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

      ColumnDefinition colDef_RESOURCEID = new ColumnDefinition("resourceid", DataType.Integer)
      {
        Property = "_resourceid",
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

      // The order here matches the field declarations, the mapper calls and Columns.All.
      ColumnDefinition[] columndefinitions = new ColumnDefinition[] 
      {
        colDef_FILTERBARITEMID,
        colDef_RMDESCRIPTION,
        colDef_FILTERBARID,
        colDef_FILTERBARITEMNAME,
        colDef_FILTERID,
        colDef_RESOURCEID,
        colDef_SEQUENCEID,
        colDef_USERNUM,
        colDef_FLAGS
      };

      // Index rmfilterbaritem1 covers filterbaritemid alone and is marked IsUnique.
      IndexDefinition indDef_PK_INDEX = new IndexDefinition("rmfilterbaritem1", new ColumnDefinition[] { colDef_FILTERBARITEMID }, DbSpace.Workgrp) { IsUnique = true };;

      IndexDefinition[] indexeDefinitions = new IndexDefinition[] { indDef_PK_INDEX };
      
      // The "dranerel" argument and DbSpace.Workgrp place this table in the same space as its index.
      // All four tables in this group pass the same values.
      return new TableDefinition(TableName, columndefinitions, indexeDefinitions, DbSpace.Workgrp, typeof(rmfilterbaritem), "dranerel");
    }

    #endregion

    #region Static Columns

    /// <summary>
    /// Typed column handles used to build queries. Each one is created by name against _tableDef,
    /// and every name string matches a column defined in initTableDef.
    /// </summary>
    public static class Columns
    {
      public static readonly IntegerColumn FILTERBARITEMID
        = DatabaseColumn.Create<IntegerColumn>("filterbaritemid", _tableDef);
      public static readonly VarcharColumn RMDESCRIPTION
        = DatabaseColumn.Create<VarcharColumn>("rmdescription", _tableDef);
      public static readonly IntegerColumn FILTERBARID
        = DatabaseColumn.Create<IntegerColumn>("filterbarid", _tableDef);
      public static readonly CharColumn FILTERBARITEMNAME
        = DatabaseColumn.Create<CharColumn>("filterbaritemname", _tableDef);
      public static readonly IntegerColumn FILTERID
        = DatabaseColumn.Create<IntegerColumn>("filterid", _tableDef);
      public static readonly IntegerColumn RESOURCEID
        = DatabaseColumn.Create<IntegerColumn>("resourceid", _tableDef);
      public static readonly IntegerColumn SEQUENCEID
        = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
      public static readonly IntegerColumn USERNUM
        = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      public static readonly IntegerColumn FLAGS
        = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
     
      /// <summary>
      /// All bundles the nine handles in the same order as the definition array.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(FILTERBARITEMID, RMDESCRIPTION, FILTERBARID, FILTERBARITEMNAME, FILTERID, RESOURCEID, SEQUENCEID, USERNUM, FLAGS);
    }

    #endregion

    public rmfilterbaritem() : base()
    {
    }

    #region Column Names
    
    /// <summary>
    /// The same names as compile-time constants, usable where a const is required, such as
    /// attribute arguments or switch case labels.
    /// </summary>
    public static class ColumnNames
    {
      public const string FILTERBARITEMID = "filterbaritemid";
      public const string RMDESCRIPTION = "rmdescription";
      public const string FILTERBARID = "filterbarid";
      public const string FILTERBARITEMNAME = "filterbaritemname";
      public const string FILTERID = "filterid";
      public const string RESOURCEID = "resourceid";
      public const string SEQUENCEID = "sequenceid";
      public const string USERNUM = "usernum";
      public const string FLAGS = "flags";
    }
    
    #endregion 
  }

  #endregion
}
