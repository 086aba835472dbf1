using System;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  /// <summary>
  /// Generated data object model for wfrepositoryproperty.
  /// </summary>
  [Serializable()]
  public sealed class wfrepositoryproperty : DataObject
  {
    private static string _tableName;
    private long _wfreppropnum;
    /// <summary>
    /// The string fields start at the library default, so none is null on a new object.
    /// </summary>
    private string _wfreppropname = Default.ONBASE_DEFAULT_STRING;
    private string _wfreppropvalue = Default.ONBASE_DEFAULT_STRING;
    private string _description = Default.ONBASE_DEFAULT_STRING;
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
    /// Property for wfreppropnum
    /// </summary>
    public long wfreppropnum
    {
      get
      {
        return _wfreppropnum;
      }
      set
      {
        setFieldIfDifferent(ref _wfreppropnum, value, Columns.WFREPPROPNUM.Name);
      }
    }

    /// <summary>
    /// Property for wfreppropname
    /// </summary>
    public string wfreppropname
    {
      get
      {
        return _wfreppropname;
      }
      set
      {
        setFieldIfDifferent(ref _wfreppropname, value, Columns.WFREPPROPNAME.Name);
      }
    }

    /// <summary>
    /// Property for wfreppropvalue
    /// </summary>
    public string wfreppropvalue
    {
      get
      {
        return _wfreppropvalue;
      }
      set
      {
        setFieldIfDifferent(ref _wfreppropvalue, value, Columns.WFREPPROPVALUE.Name);
      }
    }

    /// <summary>
    /// Property for description
    /// </summary>
    public string description
    {
      get
      {
        return _description;
      }
      set
      {
        setFieldIfDifferent(ref _description, value, Columns.DESCRIPTION.Name);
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
          _tableName = typeof(wfrepositoryproperty).Name;
        }
        return _tableName;
      }
    }

    /// <summary>
    /// Maps the fields to the columns for the wfrepositoryproperty type.
    /// </summary>
    protected override sealed void InitializeColumns(DatabaseColumnBuilder builder)
    {
      // The mapped fields must match the Property names in initTableDef, since those refer to the
      // fields by string.
      builder.SetMapAction ((objectMapper) =>
        {
          objectMapper.MapColumn (ref _wfreppropnum, Columns.WFREPPROPNUM);
          objectMapper.MapColumn (ref _wfreppropname, Columns.WFREPPROPNAME);
          objectMapper.MapColumn (ref _wfreppropvalue, Columns.WFREPPROPVALUE);
          objectMapper.MapColumn (ref _description, Columns.DESCRIPTION);
          objectMapper.MapColumn (ref _flags, Columns.FLAGS);
        });
    }

    /// <summary>
    /// This method will set the MaxnumKey for the object
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
      // Zero means unassigned. A caller-set wfreppropnum survives, and repeated calls do not
      // consume extra keys.
      if ( this.wfreppropnum == 0 )
      {
          // Draws from the legacy key sequence named WfRepPropNum, the one key source for this
          // table's primary key.
          this.wfreppropnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WfRepPropNum);
      }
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
      // Positions matter: index 1 uses columns[0] and index 2 uses columns[1].
      ColumnDefinition[] columns = new ColumnDefinition[5] 
        {
          new ColumnDefinition ("wfreppropnum", DataType.INTEGER) 
          {
            // wfreppropnum is the primary key and carries the nonzero MaxNumKey that pairs with
            // SetMaxnumKey.
            Property = "_wfreppropnum",
            IsPrimary = true,
            IsIdentity = false,
            MaxNumKey = 1414,
          },
          new ColumnDefinition ("wfreppropname", DataType.StringFixedLength, 255) 
          {
            Property = "_wfreppropname",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0		
          },
          new ColumnDefinition ("wfreppropvalue", DataType.StringFixedLength, 512) 
          {
            Property = "_wfreppropvalue",
            IsPrimary = false,
            IsIdentity = false,
            MaxNumKey = 0		
          },
          new ColumnDefinition ("description", DataType.StringFixedLength, 255) 
          {
            Property = "_description",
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
      // Both indexes are unique. Besides the key, wfreppropname must be unique, so saving a second
      // property with an existing name is rejected by the database. Lookups can treat the name as
      // an alternate key.
      IndexDefinition[] indexes = new IndexDefinition[2] 
        {
          new IndexDefinition ("wfrepositoryproperty1", new ColumnDefinition[] { columns[0] }, DbSpace.Workflow)
          {
            IsUnique = true
          },
          new IndexDefinition ("wfrepositoryproperty2", new ColumnDefinition[] { columns[1] }, DbSpace.Workflow)
          {
            IsUnique = true
          }
        };
      return new TableDefinition ("wfrepositoryproperty", columns, indexes, DbSpace.Workflow, typeof(wfrepositoryproperty), "dranerel");
    } // initTableDef()
    /// <summary>
    /// Convenience class representing the table columns
    /// </summary>
    public static class Columns
    {
      /// <summary>
      /// The WFREPPROPNUM column
      /// </summary>
      public static readonly IntegerColumn WFREPPROPNUM = DatabaseColumn.Create<IntegerColumn>("wfreppropnum", _tableDef);
      /// <summary>
      /// The WFREPPROPNAME column
      /// </summary>
      public static readonly CharColumn WFREPPROPNAME = DatabaseColumn.Create<CharColumn>("wfreppropname", _tableDef);
      /// <summary>
      /// The WFREPPROPVALUE column
      /// </summary>
      public static readonly CharColumn WFREPPROPVALUE = DatabaseColumn.Create<CharColumn>("wfreppropvalue", _tableDef);
      /// <summary>
      /// The DESCRIPTION column
      /// </summary>
      public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
      /// <summary>
      /// The FLAGS column
      /// </summary>
      public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
      /// <summary>
      /// An array of all columns in the table.
      /// </summary>
      public static readonly AllColumns All = DatabaseColumn.Create(WFREPPROPNUM, WFREPPROPNAME, WFREPPROPVALUE, DESCRIPTION, FLAGS);
    }
    /// <summary>
    /// Convenience class representing the table columns
    /// </summary>
    public static class  ColumnNames
    {
      /// <summary>
      /// The WFREPPROPNUM column
      /// </summary>
      public const string WFREPPROPNUM = "wfreppropnum";
      /// <summary>
      /// The WFREPPROPNAME column
      /// </summary>
      public const string WFREPPROPNAME = "wfreppropname";
      /// <summary>
      /// The WFREPPROPVALUE column
      /// </summary>
      public const string WFREPPROPVALUE = "wfreppropvalue";
      /// <summary>
      /// The DESCRIPTION column
      /// </summary>
      public const string DESCRIPTION = "description";
      /// <summary>
      /// The FLAGS column
      /// </summary>
      public const string FLAGS = "flags";
    }
  } // wfrepositoryproperty class
} // namespace FenteLor
