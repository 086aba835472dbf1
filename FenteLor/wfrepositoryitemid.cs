using System;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// Generated data object model for wfrepositoryitemid.
  /// </summary>
  [Serializable()]
  public sealed class wfrepositoryitemid : DataObject
  {
    /// <summary>
    /// Filled lazily by TableName from the type name, which matches the mapped table name.
    /// </summary>
    private static string _tableName;
    private long _repositoryitemtype;
    private string _repositoryid = Default.ONBASE_DEFAULT_STRING;
    private long _databaseid;
    private long _lcnum;
    /// <summary>
    /// DateTime has no null, so lastupdated starts at the library default date rather than
    /// DateTime.MinValue.
    /// </summary>
    private DateTime _lastupdated = Default.ONBASE_DEFAULT_DATETIME;
    private long _flags;
    
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();

    /// <summary>
    /// Retrieves the table definition of this object
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
      return _tableDef;
    }
    
    /// <summary>
    /// Property for repositoryitemtype
    /// </summary>
    public long repositoryitemtype
    {
      get
      {
        return _repositoryitemtype;
      }
      set
      {
        setFieldIfDifferent(ref _repositoryitemtype, value, Columns.REPOSITORYITEMTYPE.Name);
      }
    }

    /// <summary>
    /// Property for repositoryid
    /// </summary>
    public string repositoryid
    {
      get
      {
        return _repositoryid;
      }
      set
      {
        setFieldIfDifferent(ref _repositoryid, value, Columns.REPOSITORYID.Name);
      }
    }

    /// <summary>
    /// Property for databaseid
    /// </summary>
    public long databaseid
    {
      get
      {
        return _databaseid;
      }
      set
      {
        setFieldIfDifferent(ref _databaseid, value, Columns.DATABASEID.Name);
      }
    }

    /// <summary>
    /// Property for lcnum
    /// </summary>
    public long lcnum
    {
      get
      {
        return _lcnum;
      }
      set
      {
        setFieldIfDifferent(ref _lcnum, value, Columns.LCNUM.Name);
      }
    }

    /// <summary>
    /// Property for lastupdated
    /// </summary>
    public DateTime lastupdated
    {
      get
      {
        return _lastupdated;
      }
      set
      {
        setFieldIfDifferent(ref _lastupdated, value, Columns.LASTUPDATED.Name);
      }
    }

    /// <summary>
    /// Property for flags
    /// </summary>
    public long flags
    {
      get
      {
        return _flags;
      }
      set
      {
        setFieldIfDifferent(ref _flags, value, Columns.FLAGS.Name);
      }
    }

    /// <summary>
    /// Returns the table name
    /// </summary>
    public static string TableName
    {
      get
      {
        if(_tableName == null)
        {
          _tableName = typeof(wfrepositoryitemid).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Maps the fields to the columns for the wfrepositoryitemid type.
    /// </summary>
    protected override sealed void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each of the six fields must appear here. A field left out is not loaded or saved.
      builder.SetMapAction ((objectMapper) =>
        {
          objectMapper.MapColumn (ref _repositoryitemtype, Columns.REPOSITORYITEMTYPE);
          objectMapper.MapColumn (ref _repositoryid, Columns.REPOSITORYID);
          objectMapper.MapColumn (ref _databaseid, Columns.DATABASEID);
          objectMapper.MapColumn (ref _lcnum, Columns.LCNUM);
          objectMapper.MapColumn (ref _lastupdated, Columns.LASTUPDATED);
          objectMapper.MapColumn (ref _flags, Columns.FLAGS);
        });
    }

    /// <summary>
    /// This method is overridden because the object doesn't use Maxnum Keying
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    /// <summary>
    /// This is overridden because the object doesn't use non standard Keying
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }    
    internal static TableDefinition initTableDef()
    {
      // The indexes below refer to these entries by position (0 = repositoryitemtype, 1 =
      // repositoryid, 2 = databaseid, 3 = lcnum). Reordering the array changes what they cover.
      ColumnDefinition[] columns = new ColumnDefinition[6] 
        {
          new ColumnDefinition ("repositoryitemtype", DataType.INTEGER) 
          {
            Property = "_repositoryitemtype",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0		
          },
          new ColumnDefinition ("repositoryid", DataType.StringFixedLength, 40) 
          {
            Property = "_repositoryid",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0		
          },
          new ColumnDefinition ("databaseid", DataType.INTEGER) 
          {
            Property = "_databaseid",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0		
          },
          new ColumnDefinition ("lcnum", DataType.INTEGER) 
          {
            Property = "_lcnum",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0		
          },
          new ColumnDefinition ("lastupdated", DataType.DATETIME) 
          {
            Property = "_lastupdated",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0		
          },
          new ColumnDefinition ("flags", DataType.INTEGER) 
          {
            Property = "_flags",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0		
          }
        }; // Columns
      // The object initializer applies only to the second index. wfrepositoryitemid2 (type and
      // repositoryid) is non-unique, so the same repositoryid may repeat for a type.
      IndexDefinition[] indexes = new IndexDefinition[2] 
        {
          new IndexDefinition ("wfrepositoryitemid2", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Workflow),
          new IndexDefinition ("wfrepositoryitemid3", new ColumnDefinition[] { columns[0], columns[2], columns[3] }, DbSpace.Workflow)
          {
            IsUnique = true
          }
        };
      // Table and both indexes are placed in DbSpace.Workflow.
      return new TableDefinition ("wfrepositoryitemid", columns, indexes, DbSpace.Workflow, typeof(wfrepositoryitemid), "dranerel");
    } // initTableDef()
    /// <summary>
    /// Convenience class representing the table columns
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// The REPOSITORYITEMTYPE column
      /// </summary>
      public static readonly IntegerColumn REPOSITORYITEMTYPE = DatabaseColumn.Create<IntegerColumn>("repositoryitemtype", _tableDef);
      /// <summary>
      /// The REPOSITORYID column
      /// </summary>
      public static readonly CharColumn REPOSITORYID = DatabaseColumn.Create<CharColumn>("repositoryid", _tableDef);
      /// <summary>
      /// The DATABASEID column
      /// </summary>
      public static readonly IntegerColumn DATABASEID = DatabaseColumn.Create<IntegerColumn>("databaseid", _tableDef);
      /// <summary>
      /// The LCNUM column
      /// </summary>
      public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
      /// <summary>
      /// The LASTUPDATED column
      /// </summary>
      public static readonly DateTimeColumn LASTUPDATED = DatabaseColumn.Create<DateTimeColumn>("lastupdated", _tableDef);
      /// <summary>
      /// The FLAGS column
      /// </summary>
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      /// <summary>
      /// An array of all columns in the table.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(REPOSITORYITEMTYPE, REPOSITORYID, DATABASEID, LCNUM, LASTUPDATED, FLAGS);
    }
    /// <summary>
    /// Convenience class representing the table columns
    /// </summary>
    public static class  ColumnNames
    {
      /// <summary>
      /// The REPOSITORYITEMTYPE column
      /// </summary>
      public const string REPOSITORYITEMTYPE = "repositoryitemtype";
      /// <summary>
      /// The REPOSITORYID column
      /// </summary>
      public const string REPOSITORYID = "repositoryid";
      /// <summary>
      /// The DATABASEID column
      /// </summary>
      public const string DATABASEID = "databaseid";
      /// <summary>
      /// The LCNUM column
      /// </summary>
      public const string LCNUM = "lcnum";
      /// <summary>
      /// The LASTUPDATED column
      /// </summary>
      public const string LASTUPDATED = "lastupdated";
      /// <summary>
      /// The FLAGS column
      /// </summary>
      public const string FLAGS = "flags";
    }
  } // wfrepositoryitemid class
} // namespace FenteLor
