using System;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// Generated data object model for wfpersistfilter.
  /// </summary>
  [Serializable()]
  public sealed class wfpersistfilter : DataObject
  {
    /// <summary>
    /// Filled lazily by TableName from the type name, which matches the table name passed to
    /// TableDefinition below. Renaming the class would change TableName but not the mapped table.
    /// </summary>
    private static string _tableName;
    private long _usernum;
    private long _lcnum;
    private long _statenum;
    private long _filterid;
    private long _foldertypenum;
    private long _portfoliorelnum;
    private long _flags;
    /// <summary>
    /// String fields start at the library default rather than null, so a new object has a defined
    /// value for every column before any setter runs.
    /// </summary>
    private string _filterpostdata = Default.ONBASE_DEFAULT_STRING;
    private long _postdataid;
    private long _context;
    private long _wfcontenttype;
    
    /// <summary>
    /// Nested Columns reads this field, so it has to be built by initTableDef before any column
    /// constant or setter is used. The setters all go through Columns.*.Name.
    /// </summary>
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
    /// Property for usernum
    /// </summary>
    public long usernum
    {
      get
      {
        return _usernum;
      }
      set
      {
        // All setters route through setFieldIfDifferent with the column name, never assigning the
        // field directly. Keep that pattern for new properties so the change goes through the same
        // path.
        setFieldIfDifferent(ref _usernum, value, Columns.USERNUM.Name);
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
    /// Property for statenum
    /// </summary>
    public long statenum
    {
      get
      {
        return _statenum;
      }
      set
      {
        setFieldIfDifferent(ref _statenum, value, Columns.STATENUM.Name);
      }
    }

    /// <summary>
    /// Property for filterid
    /// </summary>
    public long filterid
    {
      get
      {
        return _filterid;
      }
      set
      {
        setFieldIfDifferent(ref _filterid, value, Columns.FILTERID.Name);
      }
    }

    /// <summary>
    /// Property for foldertypenum
    /// </summary>
    public long foldertypenum
    {
      get
      {
        return _foldertypenum;
      }
      set
      {
        setFieldIfDifferent(ref _foldertypenum, value, Columns.FOLDERTYPENUM.Name);
      }
    }

    /// <summary>
    /// Property for portfoliorelnum
    /// </summary>
    public long portfoliorelnum
    {
      get
      {
        return _portfoliorelnum;
      }
      set
      {
        setFieldIfDifferent(ref _portfoliorelnum, value, Columns.PORTFOLIORELNUM.Name);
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
    /// Property for filterpostdata
    /// </summary>
    public string filterpostdata
    {
      get
      {
        return _filterpostdata;
      }
      set
      {
        setFieldIfDifferent(ref _filterpostdata, value, Columns.FILTERPOSTDATA.Name);
      }
    }

    /// <summary>
    /// Property for postdataid
    /// </summary>
    public long postdataid
    {
      get
      {
        return _postdataid;
      }
      set
      {
        setFieldIfDifferent(ref _postdataid, value, Columns.POSTDATAID.Name);
      }
    }

    /// <summary>
    /// Property for context
    /// </summary>
    public long context
    {
      get
      {
        return _context;
      }
      set
      {
        setFieldIfDifferent(ref _context, value, Columns.CONTEXT.Name);
      }
    }

    /// <summary>
    /// Property for wfcontenttype
    /// </summary>
    public long wfcontenttype
    {
      get
      {
        return _wfcontenttype;
      }
      set
      {
        setFieldIfDifferent(ref _wfcontenttype, value, Columns.WFCONTENTTYPE.Name);
      }
    }

    /// <summary>
    /// Returns the table name
    /// </summary>
    public static string TableName
    {
      get
      {
        // Concurrent first calls may both assign, but each assigns the same string, so the result
        // does not depend on timing.
        if(_tableName == null)
        {
          _tableName = typeof(wfpersistfilter).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Maps the fields to the columns for the wfpersistfilter type.
    /// </summary>
    protected override sealed void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // Each MapColumn binds a field by ref to its column. A field left out here stays at its
      // default when loaded and is not mapped for saving.
      builder.SetMapAction ((objectMapper) =>
        {
          objectMapper.MapColumn (ref _usernum, Columns.USERNUM);
          objectMapper.MapColumn (ref _lcnum, Columns.LCNUM);
          objectMapper.MapColumn (ref _statenum, Columns.STATENUM);
          objectMapper.MapColumn (ref _filterid, Columns.FILTERID);
          objectMapper.MapColumn (ref _foldertypenum, Columns.FOLDERTYPENUM);
          objectMapper.MapColumn (ref _portfoliorelnum, Columns.PORTFOLIORELNUM);
          objectMapper.MapColumn (ref _flags, Columns.FLAGS);
          objectMapper.MapColumn (ref _filterpostdata, Columns.FILTERPOSTDATA);
          objectMapper.MapColumn (ref _postdataid, Columns.POSTDATAID);
          objectMapper.MapColumn (ref _context, Columns.CONTEXT);
          objectMapper.MapColumn (ref _wfcontenttype, Columns.WFCONTENTTYPE);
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
      // Array positions matter: the index below refers to columns by position, so inserting or
      // reordering entries silently changes which columns it covers.
      ColumnDefinition[] columns = new ColumnDefinition[11] 
        {
          new ColumnDefinition ("usernum", DataType.INTEGER) 
          {
            // Property must equal the private field name exactly. It is a string, so a rename of
            // the field is not caught by the compiler.
            Property = "_usernum",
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
          new ColumnDefinition ("statenum", DataType.INTEGER) 
          {
            Property = "_statenum",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0		
          },
          new ColumnDefinition ("filterid", DataType.INTEGER) 
          {
            Property = "_filterid",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0		
          },
          new ColumnDefinition ("foldertypenum", DataType.INTEGER) 
          {
            Property = "_foldertypenum",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0		
          },
          new ColumnDefinition ("portfoliorelnum", DataType.INTEGER) 
          {
            Property = "_portfoliorelnum",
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
          },
          new ColumnDefinition ("filterpostdata", DataType.StringFixedLength, 1000) 
          {
            Property = "_filterpostdata",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0		
          },
          new ColumnDefinition ("postdataid", DataType.INTEGER) 
          {
            Property = "_postdataid",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0		
          },
          new ColumnDefinition ("context", DataType.INTEGER) 
          {
            Property = "_context",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0		
          },
          new ColumnDefinition ("wfcontenttype", DataType.INTEGER) 
          {
            Property = "_wfcontenttype",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0		
          }
        }; // Columns
      // The table has no primary key. Rows are kept distinct only by this unique index over
      // usernum, lcnum, statenum and context (positions 0, 1, 2 and 9). filterid is not part of
      // it, so two filters differing only in filterid collide.
      IndexDefinition[] indexes = new IndexDefinition[1] 
        {
          new IndexDefinition ("wfpersistfilter2", new ColumnDefinition[] { columns[0], columns[1], columns[2], columns[9] }, DbSpace.Default)
          {
            IsUnique = true
          }
        };
      // Placed in DbSpace.Default, unlike the repository tables in this module, which use
      // DbSpace.Workflow.
      return new TableDefinition ("wfpersistfilter", columns, indexes, DbSpace.Default, typeof(wfpersistfilter), "dranerel");
    } // initTableDef()
    /// <summary>
    /// Convenience class representing the table columns
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// The USERNUM column
      /// </summary>
      public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
      /// <summary>
      /// The LCNUM column
      /// </summary>
      public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
      /// <summary>
      /// The STATENUM column
      /// </summary>
      public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
      /// <summary>
      /// The FILTERID column
      /// </summary>
      public static readonly IntegerColumn FILTERID = DatabaseColumn.Create<IntegerColumn>("filterid", _tableDef);
      /// <summary>
      /// The FOLDERTYPENUM column
      /// </summary>
      public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
      /// <summary>
      /// The PORTFOLIORELNUM column
      /// </summary>
      public static readonly IntegerColumn PORTFOLIORELNUM = DatabaseColumn.Create<IntegerColumn>("portfoliorelnum", _tableDef);
      /// <summary>
      /// The FLAGS column
      /// </summary>
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      /// <summary>
      /// The FILTERPOSTDATA column
      /// </summary>
      public static readonly CharColumn FILTERPOSTDATA = DatabaseColumn.Create<CharColumn>("filterpostdata", _tableDef);
      /// <summary>
      /// The POSTDATAID column
      /// </summary>
      public static readonly IntegerColumn POSTDATAID = DatabaseColumn.Create<IntegerColumn>("postdataid", _tableDef);
      /// <summary>
      /// The CONTEXT column
      /// </summary>
      public static readonly IntegerColumn CONTEXT = DatabaseColumn.Create<IntegerColumn>("context", _tableDef);
      /// <summary>
      /// The WFCONTENTTYPE column
      /// </summary>
      public static readonly IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>("wfcontenttype", _tableDef);
      /// <summary>
      /// An array of all columns in the table.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(USERNUM, LCNUM, STATENUM, FILTERID, FOLDERTYPENUM, PORTFOLIORELNUM, FLAGS, FILTERPOSTDATA, POSTDATAID, CONTEXT, WFCONTENTTYPE);
    }
    /// <summary>
    /// Convenience class representing the table columns
    /// </summary>
    public static class  ColumnNames
    {
      /// <summary>
      /// The USERNUM column
      /// </summary>
      public const string USERNUM = "usernum";
      /// <summary>
      /// The LCNUM column
      /// </summary>
      public const string LCNUM = "lcnum";
      /// <summary>
      /// The STATENUM column
      /// </summary>
      public const string STATENUM = "statenum";
      /// <summary>
      /// The FILTERID column
      /// </summary>
      public const string FILTERID = "filterid";
      /// <summary>
      /// The FOLDERTYPENUM column
      /// </summary>
      public const string FOLDERTYPENUM = "foldertypenum";
      /// <summary>
      /// The PORTFOLIORELNUM column
      /// </summary>
      public const string PORTFOLIORELNUM = "portfoliorelnum";
      /// <summary>
      /// The FLAGS column
      /// </summary>
      public const string FLAGS = "flags";
      /// <summary>
      /// The FILTERPOSTDATA column
      /// </summary>
      public const string FILTERPOSTDATA = "filterpostdata";
      /// <summary>
      /// The POSTDATAID column
      /// </summary>
      public const string POSTDATAID = "postdataid";
      /// <summary>
      /// The CONTEXT column
      /// </summary>
      public const string CONTEXT = "context";
      /// <summary>
      /// The WFCONTENTTYPE column
      /// </summary>
      public const string WFCONTENTTYPE = "wfcontenttype";
    }
  } // wfpersistfilter class
} // namespace FenteLor
